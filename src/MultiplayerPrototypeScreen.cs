/*
 * Prototype multiplayer setup screen. It wires lobby buttons and game-parameter popups, and each
 * frame enables those buttons from the Steam network's state. Popup choices are parsed into
 * gameParameters, and the random-start toggle goes to the MultiplayerGame. When the lobby fills
 * and this machine is the server, Update starts the game session itself. The friends table is kept
 * in step with the network's friend list by a coroutine that reuses, adds and pools
 * MPFriendTableCell rows, and clicking a friend invites them to the lobby.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using System.Collections;

public class MultiplayerPrototypeScreen : IGameSubScreen
{
    private CUIManager uiManager;
    private GameParameters gameParameters;

    [Header("Buttons")]
    public UIButton createLobbyButton;
    public UIButton exitLobbyButton;
    public UIButton findLobbyButton;
    public UIButton cancelFindLobbyButton;
    public UIButton startGameButton;
    public UIButton backButton;

    // gameplay parameters popup lists
    [Header("Popup lists")]
    public UIPopupList diseaseModePopupList;
    public UIPopupList friendModePopupList;
    public UIPopupList winConditionPopupList;
    public UIPopupList countryStartChoicePopupList;
    public UIPopupList numberOfPlayersPopupList;
    public UIToggle randomCountryStatToggle;

    // friends and friend buttons row
    [Header("Tables")]
    public UITable friendsTable;
    public MPFriendTableCell friendTableCell;
    /// <summary>
    /// Holds one cell per friend, matched by index to the list last given to SpawnFriendsButtons.
    /// </summary>
    private IList<MPFriendTableCell> friendButtons;

    public GameObject creatingLobbyOverlayPrefab;

    public override void Initialise()
    {
        base.Initialise();
        uiManager = CUIManager.instance;

        // Lobby menu
        // Add event delegates to buttons
        EventDelegate.Set(createLobbyButton.onClick, OnCreateLobbyButtonClick);
        EventDelegate.Set(exitLobbyButton.onClick, OnExitLobbyButtonClick);
        EventDelegate.Set(findLobbyButton.onClick, OnSearchLobbyButtonClick);
        EventDelegate.Set(cancelFindLobbyButton.onClick, OnAbortLobbySearchButtonClick);
        EventDelegate.Set(backButton.onClick, OnGoBack);
        EventDelegate.Set(startGameButton.onClick, OnStartGameButtonClick);

        // Game parameters
        // Add event delegates to popup lists
        EventDelegate.Set(diseaseModePopupList.onChange, OnDiseaseModeSelection);
        EventDelegate.Set(friendModePopupList.onChange, OnFriendModeSelection);
        EventDelegate.Set(winConditionPopupList.onChange, OnWinConditionSelection);
        EventDelegate.Set(countryStartChoicePopupList.onChange, OnCountryChoiceSelection);
        EventDelegate.Set(numberOfPlayersPopupList.onChange, OnNumberOfPlayersSelection);
        EventDelegate.Set(randomCountryStatToggle.onChange, OnStartRandomValueChange);


        friendButtons = new List<MPFriendTableCell>();

    }

    public override void SetActive(bool b)
    {
        base.SetActive(b);
    }

    public void Update()
    {
        // Only a Steam network drives this screen; with any other network, or none, Update leaves
        // the buttons as they are.
        CNetworkSteam network = CNetworkManager.network as CNetworkSteam;
        if (network != null)
        {
            CNetworkManager.ENetworkState networkState = network.NetworkState;

            createLobbyButton.isEnabled = network.NetworkState == CNetworkManager.ENetworkState.Idle;
            exitLobbyButton.isEnabled = network.NetworkState == CNetworkManager.ENetworkState.InLobby;
            cancelFindLobbyButton.isEnabled = network.NetworkState == CNetworkManager.ENetworkState.SearchingLobbies;
            // Start is allowed only in a lobby that holds exactly the chosen number of players,
            // and only on the server.
            startGameButton.isEnabled = network.NetworkState == CNetworkManager.ENetworkState.InLobby
                                        && network.NumberOfConnectedPlayers == gameParameters.numberOfPlayers
                                        && network.IsServer;
            backButton.isEnabled = network.NetworkState != CNetworkManager.ENetworkState.InGame;

            // Uses the same test as the start button, so a full lobby on the server starts the
            // session without a click.
            if (network.NetworkState == CNetworkManager.ENetworkState.InLobby
                && network.NumberOfConnectedPlayers == gameParameters.numberOfPlayers
                && network.IsServer)
            {
                OnStartGameButtonClick();
            }
        }
    }

    //
    // Main screen and Lobby menu button functions
    //

    public void OnGoBack()
    {
        uiManager.GoBack();
    }

    public void OnCreateLobbyButtonClick()
    {
    }

    public void OnExitLobbyButtonClick()
    {
        Debug.Log("Exit lobby button clicked");
    }

    public void OnSearchLobbyButtonClick()
    {
        Debug.Log("Search lobby button clicked");
    }

    public void OnAbortLobbySearchButtonClick()
    {
        Debug.Log("Abort lobby search button clicked");
    }

    public void OnStartGameButtonClick()
    {
        Debug.Log("Start game button clicked");
        MultiplayerGame mpGame = CGameManager.game as MultiplayerGame;
        mpGame.ConnectGameSession();
    }

    //
    // Parameters taken care of
    //

    public void OnDiseaseModeSelection()
    {
    }

    public void OnFriendModeSelection()
    {
        Debug.Log("Friend mode selection selection made :" + friendModePopupList.value);
        try
        {
            // Parses the popup's text as a FriendMode member name. Only an OverflowException is
            // caught and logged; any other exception from the parse leaves this method.
            INetwork.FriendMode selectedFriendMode = (INetwork.FriendMode)System.Enum.Parse(typeof(INetwork.FriendMode), friendModePopupList.value);
            gameParameters.friendMode = selectedFriendMode;
        }
        catch(System.OverflowException ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public void OnWinConditionSelection()
    {
    }

    public void OnCountryChoiceSelection()
    {
    }

    public void OnNumberOfPlayersSelection()
    {
        Debug.Log("Number of players selection made :" + numberOfPlayersPopupList.value);
        try
        {
            // As above, only an OverflowException is caught; text that is not a number makes
            // int.Parse throw a different exception, which is not handled here.
            int parsedIntValue = int.Parse(numberOfPlayersPopupList.value);
            gameParameters.numberOfPlayers = parsedIntValue;
        }
        catch (System.OverflowException ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public void OnStartRandomValueChange()
    {
        var network = CNetworkManager.network;
        bool newVal = randomCountryStatToggle.value;
        MultiplayerGame mpGame = CGameManager.game as MultiplayerGame;
        mpGame.WantRandomGame = newVal;
    }

    private void UpdateFriendsTable()
    {
        CNetworkSteam network = CNetworkManager.network as CNetworkSteam;
        if (network != null)
        {
            List<CPlayerInfoSteam> friends = network.GetAllFriends();
            // Builds the buttons over several frames in a coroutine rather than all at once.
            StartCoroutine(SpawnFriendsButtons(friends));
        }
    }

    /// <summary>
    /// Walks up to the longer of the two lists, reusing existing cells, adding missing ones and
    /// pooling extras. Example: 3 friends and 5 cells repopulate cells 0 to 2, then pool cell 3
    /// twice as the later cell shifts down, leaving 3 cells.
    /// </summary>
    public IEnumerator SpawnFriendsButtons(List<CPlayerInfoSteam> friends)
    {
        //short delay before attempting to spawn friend buttons
        yield return new WaitForSeconds(0.25f);

        int count = 0;
        for (int i = 0; i < friends.Count || i < friendButtons.Count; i++)
        {
            //every 2 tablecells, we wait a frame and allow a reposition
            if (++count == 2)
            {
                count = 0;
                friendsTable.repositionNow = true;
                friendsTable.Reposition();
                yield return null;
            }

            //some friends disconnected and we need to remove their UI buttons
            if (i >= friends.Count)
            {
                MPFriendTableCell.PoolObject(friendButtons[i]);
                friendButtons.RemoveAt(i);
                // Steps back so the cell that shifted into this index is checked on the next pass.
                --i;
            }
            else
            {
                //friendButtons.Count is the AMOUNT of friendbuttons existing, not the index of the last friendbutton
                if (i >= friendButtons.Count)
                {
                    MPFriendTableCell cell = MPFriendTableCell.CreateObject(friendTableCell);
                    cell.name = "Friend_" + i;
                    cell.transform.parent = friendsTable.transform;
                    // Position is reset because the table's Reposition sets the final layout.
                    cell.transform.localPosition = Vector3.zero;
                    cell.transform.localScale = Vector3.one;
                    friendButtons.Add(cell);
                }

                CPlayerInfoSteam friend = friends[i];
                friendButtons[i].Populate(friend.steamID, friend.name, friend.avatar, friend.isOnline, OnFriendTableCellSelect);

            }
        }

        // Lays out whatever cells were added or removed after the last in-loop reposition.
        friendsTable.repositionNow = true;
        friendsTable.Reposition();
    }

    private void OnFriendTableCellSelect(CSteamID selectedSteamID)
    {
        Debug.Log("Friend : " + selectedSteamID + " clicked");

        CNetworkSteam steamNetwork = CNetworkManager.network as CNetworkSteam;

        //The CNetworkSteamLobbyHandler should store lobby state so we don't have to track this ourself
        if (steamNetwork != null && steamNetwork.LobbyHandler != null)
        {
            steamNetwork.LobbyHandler.InviteUserToLobby(selectedSteamID);
        }
    }
}
