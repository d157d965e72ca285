/*
 * Drives Steam lobby matchmaking for a two-player game: searching, joining, creating, inviting and
 * tracking who is in the current lobby. FindLobby turns the player's rating, the time already
 * waited and a checksum of an event data file into Steam filters, stores the game parameters and
 * calls RequestLobbyList. The match-list result either enters the first returned lobby that is not
 * the current one or, when nothing is entered and no lobby is held, creates a lobby from the
 * stored parameters. Creation publishes the parameters and the same checksum as lobby data, and
 * entering accepts only a lobby that holds exactly two members. Initialize creates the member list
 * and Steam callbacks, and Terminate drops subscribers, cancels pending requests and leaves the
 * lobby.
 */
namespace BravoVel.Matchmaking
{
    using Steamworks;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class SteamLobbyHandler
    {
        /// <summary>
        /// Public delegate fields that callers assign. Each is raised from a Steam result or
        /// callback handler below and is checked for null first, so an unassigned one is skipped.
        /// </summary>
        public OnSteamLobbyCreated onSteamLobbyCreated;
        public OnSteamLobbyEntered onSteamLobbyEntered;
        public OnSteamGameVersionMismatch onSteamGameVersionMismatch;
        public OnSteamLobbiesFound onSteamLobbiesFound;
        public OnSteamLobbyDataUpdated onSteamLobbyDataUpdated;
        public OnSteamLobbyInvite onSteamLobbyInvite;
        public OnSteamLobbyConnectionError onSteamLobbyConnectionError;
        /// <summary>
        /// One entry becomes one AddRequestLobbyListStringFilter call in RequestLobbyList, matching
        /// lobby data under key against value with the given comparison.
        /// </summary>
        public class StringFilterDesc
        {
            public string key;
            public string value;
            public ELobbyComparison comparisonType;
        }
        /// <summary>
        /// One entry becomes one AddRequestLobbyListNumericalFilter call. Two entries with the same
        /// key and opposite comparisons bound a range, as FindLobby does for playerRating.
        /// </summary>
        public class NumericalFilterDesc
        {
            public string key;
            public int value;
            public ELobbyComparison comparisonType;
        }
        public delegate void OnSteamLobbyCreated(CSteamID steamLobbyID);
        public delegate void OnSteamLobbyEntered(CSteamID joinedSteamLobbyID, bool isLocked, uint chatPermissions);
        public delegate void OnSteamGameVersionMismatch(bool isOlder);
        public delegate void OnSteamLobbiesFound(IList<CSteamID> lobbies);
        public delegate void OnSteamLobbyDataUpdated(CSteamID steamLobbyID, CSteamID dataUpdatedSteamID);
        public delegate void OnSteamLobbyInvite(CSteamID InviterSteamID, CSteamID toSteamLobbyID);
        public delegate void OnSteamLobbyConnectionError();

        /// <summary>
        /// Returns the field itself, so callers see later additions and removals made by creation,
        /// entry and chat updates.
        /// </summary>
        public IList<CSteamID> ConnectedLobbyMembers { get { return connectedLobbyMembers; } }
        
        /// <summary>
        /// False when no lobby is held; otherwise compares the local Steam user with the owner
        /// Steam reports for the current lobby.
        /// </summary>
        public bool IsOwner
        {
            get { return currentLobbyID != CSteamID.Nil && SteamUser.GetSteamID() == SteamMatchmaking.GetLobbyOwner(currentLobbyID); }
        }

        public CSteamID CurrentLobbyID { get { return currentLobbyID; } }

        /// <summary>
        /// Each CallResult delivers the answer to one SteamAPICall_t. The request methods cancel an
        /// active one before binding a new handle, so only the answer to the latest request reaches
        /// its handler.
        /// </summary>
        private CallResult<LobbyCreated_t> lobbyCreatedCallResult;
        private CallResult<LobbyEnter_t> lobbyEnterCallResult;
        private CallResult<LobbyMatchList_t> lobbyMatchListCallResult;

        /// <summary>
        /// Callbacks receive Steam events that are not answers to a request made here: data
        /// changes, invites and members entering or leaving.
        /// </summary>
        private Callback<LobbyDataUpdate_t> lobbyDataUpdateCallback;
        private Callback<LobbyInvite_t> lobbyInviteCallback;
        private Callback<LobbyChatUpdate_t> lobbyChatUpdateCallback;

        /// <summary>
        /// Written by FindLobby and CreateLobby. SteamLobbyMatchList passes it to CreateLobby, and
        /// SteamLobbyCreated publishes it as lobby data and uses its version for the checksum.
        /// </summary>
        private GameParameters currentLobbyGameParameters;

        private int currentRatingDifferential = 0;

        /// <summary>
        /// Nil means no lobby is held. Set only when creation or entry succeeds, and reset by
        /// LeaveLobby and Terminate.
        /// </summary>
        private CSteamID currentLobbyID;
        private float lobbyWaitTime;
        /// <summary>
        /// Seeded with the local user when a lobby is created, replaced by Steam's full member list
        /// on entry, and adjusted by chat updates.
        /// </summary>
        private IList<CSteamID> connectedLobbyMembers;

        /// <summary>
        /// The create, enter and list CallResults are also built on demand by the request methods,
        /// so only the enter result is prepared here.
        /// </summary>
        public void Initialize()
        {
            lobbyEnterCallResult = CallResult<LobbyEnter_t>.Create(SteamLobbyEntered);
            lobbyDataUpdateCallback = Callback<LobbyDataUpdate_t>.Create(SteamLobbyUpdated);
            lobbyDataUpdateCallback.Register(SteamLobbyUpdated);
            lobbyInviteCallback = Callback<LobbyInvite_t>.Create(SteamLobbyInvite);
            lobbyInviteCallback.Register(SteamLobbyInvite);
            lobbyChatUpdateCallback = Callback<LobbyChatUpdate_t>.Create(SteamLobbyChatUpdate);
            lobbyChatUpdateCallback.Register(SteamLobbyChatUpdate);

            // Nil marks that no lobby is held, which LeaveLobby, IsOwner and the match-list
            // handler test.
            currentLobbyID = CSteamID.Nil;
            connectedLobbyMembers = new List<CSteamID>();
        }

        /// <summary>
        /// Pending requests are cancelled so their handlers do not run after shutdown, and the
        /// callbacks are unregistered and nulled. After this, Initialize must run again before
        /// Steam events reach this object.
        /// </summary>
        public void Terminate()
        {
            onSteamLobbyCreated = null;
            onSteamLobbyEntered = null;
            onSteamGameVersionMismatch = null;
            onSteamLobbiesFound = null;
            onSteamLobbyDataUpdated = null;
            onSteamLobbyConnectionError = null;

            if (lobbyCreatedCallResult != null)
            {
                lobbyCreatedCallResult.Cancel();
                lobbyCreatedCallResult = null;
            }

            if (lobbyEnterCallResult != null)
            {
                lobbyEnterCallResult.Cancel();
                lobbyEnterCallResult = null;
            }

            if (lobbyMatchListCallResult != null)
            {
                lobbyMatchListCallResult.Cancel();
                lobbyMatchListCallResult = null;
            }

            if (lobbyDataUpdateCallback != null)
            {
                lobbyDataUpdateCallback.Unregister();
                lobbyDataUpdateCallback = null;
            }

            if (lobbyInviteCallback != null)
            {
                lobbyInviteCallback.Unregister();
                lobbyInviteCallback = null;
            }

            if (lobbyChatUpdateCallback != null)
            {
                lobbyChatUpdateCallback.Unregister();
                lobbyChatUpdateCallback = null;
            }

            if (currentLobbyID != CSteamID.Nil)
            {
                // The member list must exist here, so Terminate needs a prior Initialize.
                SteamMatchmaking.LeaveLobby(currentLobbyID);
            }

            currentLobbyID = CSteamID.Nil;
            connectedLobbyMembers.Clear();
        }

        /// <summary>
        /// Rating window example: a playerRating of 0 becomes 900, and with ratingDifferential 100
        /// the filters accept 800 to 1000. Once waitTime reaches the ignore-rank threshold, in a
        /// coop game, or when the version equals the ignore-rating version, the window widens to 0
        /// through 9999999. The last opponent is excluded only until the ignore-last-player wait is
        /// reached, and the distance filter widens as waitTime grows.
        /// </summary>
        public void FindLobby(GameParameters gameParameters, int ratingDifferential, float waitTime, string lastPlayerIDPlayed, bool isSilent = false)
        {
            CNetworkSteam network = CNetworkManager.network as CNetworkSteam;

            // With isSilent true the visible network state is left as it is, while the search
            // itself still runs.
            if(isSilent == false)
            {
                network.NetworkState = CNetworkManager.ENetworkState.SearchingLobbies;
            }

            int playerRating = gameParameters.playerRating;

            // If 0, set it to the default value of 900
            if(playerRating == 0)
            {
                playerRating = 900;
            }

            int minPlayerRating = playerRating - ratingDifferential;
            int maxPlayerRating = playerRating + ratingDifferential;

            // Any one of the three conditions opens the rating window to every value.
            if(waitTime >= CGameManager.multiplayerIgnoreRankWaitTime || gameParameters.multiplayerGameVersion == CGameManager.multiplayerIgnoreRatingOnVersion || CGameManager.IsCoopMPGame)
            {
                minPlayerRating = 0;
                maxPlayerRating = 9999999;
            }

            List<StringFilterDesc> withStringFilters = new List<StringFilterDesc>();
            
            // Excludes lobbies whose host id equals lastPlayerIDPlayed, until waitTime reaches the
            // threshold.
            if (waitTime < CGameManager.multiplayerIgnoreLastPlayerWaitTime)
            {
                withStringFilters.Add(new StringFilterDesc() { key = "hostPlayerID", value = lastPlayerIDPlayed, comparisonType = ELobbyComparison.k_ELobbyComparisonNotEqual });
            }
            
            // The coop or multiplayer event file is chosen the same way SteamLobbyCreated chooses
            // it, so both sides hash the same bytes.
            TextAsset csvData = CGameManager.IsCoopMPGame ? EncodedResources.Load($"Data/Cooperative/Events/standard_normal_mp", null) : EncodedResources.Load($"Data/Multiplayer/Events/standard_normal_mp", null);
            // Lobbies match only when their host hashed the same file bytes with the same
            // version-based key, which SteamLobbyCreated publishes under the same key name.
            withStringFilters.Add(new StringFilterDesc() { key = "checksum", value = HashGenerator.GenerateHash(HashingAlgorithm.MD5, csvData.bytes, "mp-check-" + gameParameters.multiplayerGameVersion), comparisonType = ELobbyComparison.k_ELobbyComparisonEqual });
            
            Debug.Log("MD5: " + HashGenerator.GenerateHash(HashingAlgorithm.MD5, csvData.bytes, "mp-check-" + gameParameters.multiplayerGameVersion));

            // The two playerRating entries form an inclusive range. The version and game-type
            // entries require exact equality with this player's values.
            List<NumericalFilterDesc> withNumericalFilters = new List<NumericalFilterDesc>
            {
                new NumericalFilterDesc() { key = "playerRating", value = minPlayerRating, comparisonType = ELobbyComparison.k_ELobbyComparisonEqualToOrGreaterThan },
                new NumericalFilterDesc() { key = "playerRating", value = maxPlayerRating, comparisonType = ELobbyComparison.k_ELobbyComparisonEqualToOrLessThan },
                new NumericalFilterDesc() { key = "multiplayerGameVersion", value = gameParameters.multiplayerGameVersion, comparisonType = ELobbyComparison.k_ELobbyComparisonEqual },
                new NumericalFilterDesc() { key = "multiplayerGameType", value = (int)gameParameters.gameType, comparisonType = ELobbyComparison.k_ELobbyComparisonEqual }
            };
            
            MultiplayerLobbyScreen.instance.LobbyDebug("FIND LOBBY between " + minPlayerRating + " and " + maxPlayerRating + " with version " + gameParameters.multiplayerGameVersion + " after waiting for " + waitTime + " seconds");

            List<KeyValuePair<string, int>> withNearValueFilters = null;
            // The near-value filter sorts results by how close their playerRating is to this
            // player's. Coop leaves it null, which RequestLobbyList skips.
            if (!CGameManager.IsCoopMPGame)
            {
                withNearValueFilters = new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>("playerRating", playerRating)
                };
            }

            ELobbyDistanceFilter tempDistanceFilter = ELobbyDistanceFilter.k_ELobbyDistanceFilterDefault;
            
            // The longer threshold is tested first. A wait above both thresholds gives worldwide,
            // a wait above only the first gives far, and anything else keeps the default.
            if(waitTime > CGameManager.multiplayerLobbyDistanceWait2)
            {
                tempDistanceFilter = ELobbyDistanceFilter.k_ELobbyDistanceFilterWorldwide;
            }
            else if(waitTime > CGameManager.multiplayerLobbyDistanceWait1)
            {
                tempDistanceFilter = ELobbyDistanceFilter.k_ELobbyDistanceFilterFar;
            }

            currentRatingDifferential = ratingDifferential;
            // Kept so that SteamLobbyMatchList can create a lobby with these parameters when no
            // match is entered.
            currentLobbyGameParameters = gameParameters;

            RequestLobbyList(withStringFilters, withNumericalFilters, withNearValueFilters, tempDistanceFilter);
        }

        /// <summary>
        /// Cancels only a pending lobby-list request. A join or creation already under way
        /// continues.
        /// </summary>
        public void CancelFindLobby()
        {
            if (lobbyMatchListCallResult != null && lobbyMatchListCallResult.IsActive())
            {
                lobbyMatchListCallResult.Cancel();
            }
        }

        /// <summary>
        /// The lobby starts private. SteamLobbyCreated switches it to public when friendMode is
        /// Public. The parameters are stored even when the method returns early for fewer than one
        /// player, and in that case the network state is not changed.
        /// </summary>
        public void CreateLobby(GameParameters gameParameters)
        {
            Debug.Log("SteamLobbyHandler.CreateLobby");
            currentLobbyGameParameters = gameParameters;
            ELobbyType lobbyType = ELobbyType.k_ELobbyTypePrivate;
            int maxPlayers = gameParameters.numberOfPlayers;

            if (maxPlayers < 1)
            {
                Debug.Log("Not creating lobby as max members is 0");
                return;
            }

            var network = CNetworkManager.network as CNetworkSteam;
            network.NetworkState = CNetworkManager.ENetworkState.CreatingLobby;

            // Cancelling first means only the newest creation request reaches SteamLobbyCreated.
            if (lobbyCreatedCallResult != null && lobbyCreatedCallResult.IsActive())
            {
                lobbyCreatedCallResult.Cancel();
                MultiplayerLobbyScreen.instance.LobbyDebug("Lobby creation query alreadyin process therefore cancelling before new query");
            }

            // Create binds the handler, and Set attaches it to the handle of this specific
            // CreateLobby call.
            lobbyCreatedCallResult = CallResult<LobbyCreated_t>.Create(SteamLobbyCreated);
            SteamAPICall_t handle = SteamMatchmaking.CreateLobby(lobbyType, maxPlayers);
            lobbyCreatedCallResult.Set(handle, null);

            MultiplayerLobbyScreen.instance.LobbyDebug("Creating lobby. Type : " + lobbyType + " MaxMembers :" + maxPlayers + " by user: " + SteamUser.GetSteamID());
        }

        /// <summary>
        /// Requires a held, valid lobby id and a non-Nil invitee. A false return from Steam is only
        /// logged, and the caller gets no result.
        /// </summary>
        public void InviteUserToLobby(CSteamID inviteeSteamID)
        {
            if (currentLobbyID != CSteamID.Nil && currentLobbyID.IsLobby() && currentLobbyID.IsValid() && inviteeSteamID != CSteamID.Nil)
            {
                Analytics.Event("MP Attempted Friend Invite", true);

                if (!SteamMatchmaking.InviteUserToLobby(currentLobbyID, inviteeSteamID))
                {
                    Debug.Log("Could not invite user :" + inviteeSteamID + " to lobby. As your not connected to steamservers");
                }
            }
            else
            {
                Debug.Log("Could not invite user :" + inviteeSteamID + " to lobby. Ensure your lobby owner and  whether current lobby is valid");
            }
        }

        /// <summary>
        /// The current lobby is left first, so currentLobbyID stays Nil until SteamLobbyEntered
        /// succeeds. A host that joins another lobby gives up its own.
        /// </summary>
        public void EnterLobby(CSteamID lobbyID)
        {
            LeaveLobby();

            CNetworkManager.network.NetworkState = CNetworkManager.ENetworkState.JoiningLobby;

            Debug.Log("EnterLobby - lobbyID:" + lobbyID);

            if (lobbyEnterCallResult != null && lobbyEnterCallResult.IsActive())
            {
                lobbyEnterCallResult.Cancel();
                Debug.Log("Lobby joining query alreadyin process therefore cancelling before new query");
            }

            lobbyEnterCallResult = CallResult<LobbyEnter_t>.Create(SteamLobbyEntered);
            SteamAPICall_t handle = SteamMatchmaking.JoinLobby(lobbyID);
            lobbyEnterCallResult.Set(handle, null);

            Debug.Log("Joining lobby. LobbyID: " + lobbyID);
        }

        /// <summary>
        /// Does nothing when no lobby is held. Otherwise Steam is told to leave, and the local
        /// member list and id are reset.
        /// </summary>
        public void LeaveLobby()
        {
            Debug.Log("SteamLobbyHandler.LeaveLobby - currentLobbyID:" + currentLobbyID);

            if (currentLobbyID != CSteamID.Nil)
            {
                Debug.Log("Leaving lobby. LobbyID: " + currentLobbyID);
                SteamMatchmaking.LeaveLobby(currentLobbyID);
                connectedLobbyMembers.Clear();
                currentLobbyID = CSteamID.Nil;
            }
        }

        /// <summary>
        /// Steam applies filters added before RequestLobbyList to that next request, so every Add
        /// call must come before the request. Null filter lists are skipped. Distance and result
        /// count are always set, with up to 50 results by default.
        /// </summary>
        public void RequestLobbyList(IList<StringFilterDesc> withStringFilters = null, IList<NumericalFilterDesc> withNumericalFilters = null, IList<KeyValuePair<string, int>> withNearValueFilters = null, ELobbyDistanceFilter withDistanceFilter = ELobbyDistanceFilter.k_ELobbyDistanceFilterDefault, int maxResults = 50)
        {
            string debugResult = "";

            if (withStringFilters != null)
            {
                foreach (var curFilter in withStringFilters)
                {
                    debugResult += "STR [" + curFilter.key + "]: " + curFilter.value + ", comp:" + curFilter.comparisonType + ", ";
                    SteamMatchmaking.AddRequestLobbyListStringFilter(curFilter.key, curFilter.value, curFilter.comparisonType);
                }
            }

            if (withNumericalFilters != null)
            {
                foreach (var curFilter in withNumericalFilters)
                {
                    debugResult += "NUM [" + curFilter.key + "]: " + curFilter.value + ", comp:" + curFilter.comparisonType + ", ";
                    SteamMatchmaking.AddRequestLobbyListNumericalFilter(curFilter.key, curFilter.value, curFilter.comparisonType);
                }
            }

            if (withNearValueFilters != null)
            {
                foreach (var curFilter in withNearValueFilters)
                {
                    debugResult += "NEAR [" + curFilter.Key + "]: " + curFilter.Value + ", ";
                    SteamMatchmaking.AddRequestLobbyListNearValueFilter(curFilter.Key, curFilter.Value);
                }
            }


            debugResult += "DIST: " + withDistanceFilter + ", ";
            SteamMatchmaking.AddRequestLobbyListDistanceFilter(withDistanceFilter);

            debugResult += "MAX RES: " + maxResults + ", ";
            SteamMatchmaking.AddRequestLobbyListResultCountFilter(maxResults);

            MultiplayerLobbyScreen.instance.LobbyDebug(debugResult);

            // Filters for the new request are already added at this point. Cancelling only stops
            // an older pending answer from reaching SteamLobbyMatchList.
            if (lobbyMatchListCallResult != null && lobbyMatchListCallResult.IsActive())
            {
                lobbyMatchListCallResult.Cancel();
                MultiplayerLobbyScreen.instance.LobbyDebug("Lobby list request query alreadyin process therefore cancelling before new query");
            }

            lobbyMatchListCallResult = CallResult<LobbyMatchList_t>.Create(SteamLobbyMatchList);
            SteamAPICall_t handle = SteamMatchmaking.RequestLobbyList();
            lobbyMatchListCallResult.Set(handle, null);
        }

        public GameParameters GetLobbyParameters()
        {
            return GetLobbyParameters(currentLobbyID);
        }

        /// <summary>
        /// Fetches values only for the keys in the empty template, then parses the ones present. A
        /// value that fails to parse throws and is caught, which also skips every later key. For
        /// example, an unreadable multiplayerGameVersion leaves playerRating and gameType at their
        /// defaults.
        /// </summary>
        public GameParameters GetLobbyParameters(CSteamID lobbyID)
        {
            var lobbyProperties = GameParameters.GetEmptyLobbyData();
            GetLobbyData(lobbyID, ref lobbyProperties);

            GameParameters retGameParameters = new GameParameters();

            try
            {
                if (lobbyProperties.ContainsKey("hostPlayerID"))
                {
                    retGameParameters.hostPlayerID = lobbyProperties["hostPlayerID"];
                }

                if (lobbyProperties.ContainsKey("friendMode"))
                {
                    retGameParameters.friendMode = (INetwork.FriendMode)Enum.Parse(typeof(INetwork.FriendMode), lobbyProperties["friendMode"]);
                }

                if (lobbyProperties.ContainsKey("multiplayerGameVersion"))
                {
                    retGameParameters.multiplayerGameVersion = int.Parse(lobbyProperties["multiplayerGameVersion"]);
                }

                if (lobbyProperties.ContainsKey("playerRating"))
                {
                    retGameParameters.playerRating = int.Parse(lobbyProperties["playerRating"]);
                }

                if (lobbyProperties.ContainsKey("multiplayerGameType"))
                {
                    retGameParameters.gameType = (IGame.GameType)int.Parse(lobbyProperties["multiplayerGameType"]);
                }
            }
            catch(Exception ex)
            {
                Debug.LogError("Cannot parse diseaseMode: " + ex);
            }

            return retGameParameters;
        }

        public void AbortLobbyListRequest()
        {
            if (lobbyMatchListCallResult != null && lobbyMatchListCallResult.IsActive())
            {
                lobbyMatchListCallResult.Cancel();
                Debug.Log("Lobby list request query alreadyin process therefore cancelling");
            }
        }

        /// <summary>
        /// Overwrites the value of each key already in queryData with the lobby's value for that
        /// key. Keys not in the dictionary are never fetched, and a null dictionary leaves the
        /// method with nothing to fill.
        /// </summary>
        public void GetLobbyData(CSteamID forSteamLobbyID, ref IDictionary<string, string> queryData)
        {
            var numMembers = SteamMatchmaking.GetNumLobbyMembers(forSteamLobbyID);

            for (int index = 0; index < numMembers; index++)
            {
                var member = SteamMatchmaking.GetLobbyMemberByIndex(forSteamLobbyID, index);

                if (SteamUser.GetSteamID() == member)
                {
                    break;
                }
            }

            if (queryData != null)
            {
                //Assign dictionary to temp one as we cannot modify a dictionary while it's being iterated (as it's values change which invalidates the iterator).
                var keys = new Dictionary<string, string>(queryData);

                foreach (var pair in keys)
                {
                    queryData[pair.Key] = SteamMatchmaking.GetLobbyData(forSteamLobbyID, pair.Key);
                }
            }
        }

        /// <summary>
        /// Only the owner may change the type. This uses the same test as IsOwner, and it logs an
        /// error when no lobby is held or the user is not the owner.
        /// </summary>
        public void SetCurrentLobbyScope(ELobbyType lobbyType)
        {
            if (currentLobbyID != CSteamID.Nil && SteamUser.GetSteamID() == SteamMatchmaking.GetLobbyOwner(currentLobbyID))
            {
                SteamMatchmaking.SetLobbyType(currentLobbyID, lobbyType);
            }
            else
            {
                Debug.LogError("Could not change lobby scope");
            }
        }

        /// <summary>
        /// Asks Steam for the member list on each call instead of reading connectedLobbyMembers.
        /// </summary>
        public bool IsUserInLobby(CSteamID userSteamID)
        {
            for (int index = 0; index < SteamMatchmaking.GetNumLobbyMembers(currentLobbyID); index++)
            {
                if (SteamMatchmaking.GetLobbyMemberByIndex(currentLobbyID, index) == userSteamID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Success requires no IO failure, an OK result and a non-Nil lobby id. The lobby data and
        /// checksum are written before onSteamLobbyCreated is raised. Any failure raises
        /// onSteamLobbyConnectionError instead and leaves currentLobbyID unchanged.
        /// </summary>
        private void SteamLobbyCreated(LobbyCreated_t result, bool ioFailure)
        {
            if (!ioFailure && result.m_eResult == EResult.k_EResultOK && result.m_ulSteamIDLobby != CSteamID.Nil.m_SteamID)
            {
                MultiplayerLobbyScreen.instance.LobbyDebug("Lobby created successfully. LobbyID :" + result.m_ulSteamIDLobby);
                currentLobbyID = new CSteamID(result.m_ulSteamIDLobby);

                // The creator is the first member, and members who join later arrive through
                // SteamLobbyChatUpdate.
                connectedLobbyMembers.Add(SteamUser.GetSteamID());

                if (currentLobbyGameParameters != null)
                {
                    if (currentLobbyGameParameters.friendMode == INetwork.FriendMode.Public)
                    {
                        MultiplayerLobbyScreen.instance.LobbyDebug("Set to public lobby");
                        SetCurrentLobbyScope(ELobbyType.k_ELobbyTypePublic);
                    }

                    // Set lobby data.
                    foreach (KeyValuePair<string, string> curLobbyEntry in currentLobbyGameParameters.GetLobbyData())
                    {
                        MultiplayerLobbyScreen.instance.LobbyDebug("Setting lobby data for Lobby : " + result.m_ulSteamIDLobby + " Key: " + curLobbyEntry.Key + " Value: " + curLobbyEntry.Value);

                        if (!SteamMatchmaking.SetLobbyData(new CSteamID(result.m_ulSteamIDLobby), curLobbyEntry.Key, curLobbyEntry.Value))
                        {
                            Debug.LogError("Error Setting lobby data for Lobby : " + result.m_ulSteamIDLobby + " Key: " + curLobbyEntry.Key + " Value: " + curLobbyEntry.Value);
                        }
                    }
                }

                TextAsset csvData = CGameManager.IsCoopMPGame ? EncodedResources.Load($"Data/Cooperative/Events/standard_normal_mp", null) : EncodedResources.Load($"Data/Multiplayer/Events/standard_normal_mp", null);
                // Computed the same way FindLobby builds its checksum filter, so searchers on the
                // same file and version can match this lobby.
                string checksum = HashGenerator.GenerateHash(HashingAlgorithm.MD5, csvData.bytes, "mp-check-" + currentLobbyGameParameters.multiplayerGameVersion);

                if (!SteamMatchmaking.SetLobbyData(new CSteamID(result.m_ulSteamIDLobby), "checksum", checksum))
                {
                    Debug.LogError("Error Setting lobby data for Lobby : " + result.m_ulSteamIDLobby + " Key: checksum Value: " + HashGenerator.GenerateHash(HashingAlgorithm.MD5, csvData.bytes, "mp-check-" + currentLobbyGameParameters.multiplayerGameVersion));
                }

                if(onSteamLobbyCreated != null)
                {
                    onSteamLobbyCreated.Invoke(currentLobbyID);
                }
            }
            else
            {
                Debug.Log("Lobby creation failed. Reason :" + result.m_eResult);

                if (onSteamLobbyConnectionError != null)
                {
                    onSteamLobbyConnectionError();
                }
            }
        }

        /// <summary>
        /// After a successful entry, the lobby's game type is applied to the lobby screen. The
        /// entry is then accepted only when Steam reports exactly two members: with one member or
        /// three, the lobby is left and the state becomes JoinLobbyFailed. The version comparison
        /// here is only logged.
        /// </summary>
        private void SteamLobbyEntered(LobbyEnter_t result, bool ioFailure)
        {
            MultiplayerLobbyScreen.instance.LobbyDebug("SteamLobbyEntered - ioFailure:" + ioFailure + ", res:" + (EChatRoomEnterResponse)result.m_EChatRoomEnterResponse);

            if (!ioFailure && result.m_EChatRoomEnterResponse == (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
            {
                currentLobbyID = new CSteamID(result.m_ulSteamIDLobby);

                MultiplayerLobbyScreen.instance.LobbyDebug("Joined lobby - owner: " + SteamMatchmaking.GetLobbyOwner(currentLobbyID));

                var lobbyProperties = GetLobbyParameters();
                MultiplayerLobbyScreen.instance.SetGameType(lobbyProperties.gameType);
                MultiplayerLobbyScreen.instance.CreateGame();

                // Check if game versions are the same
                Debug.Log("----LOBBY GAME VERIONS:" + lobbyProperties.multiplayerGameVersion + ", my game version:" + (CNetworkManager.network as CNetworkSteam).GameNetworkVersion);

                int numMembers = SteamMatchmaking.GetNumLobbyMembers(currentLobbyID); 

                // With two members, the local list is replaced with both ids in Steam's index
                // order before onSteamLobbyEntered is raised.
                if (numMembers == 2)
                {
                    connectedLobbyMembers.Clear();
                    
                    for (int index = 0; index < numMembers; index++)
                    {
                        connectedLobbyMembers.Add(SteamMatchmaking.GetLobbyMemberByIndex(currentLobbyID, index));
                    }

                    if (onSteamLobbyEntered != null)
                    {
                        onSteamLobbyEntered.Invoke(currentLobbyID, result.m_bLocked, result.m_rgfChatPermissions);
                    }
                }
                else // Something isn't right, leave the lobby.
                {
                    Debug.Log("Lobby enter failed. Reason: not enough members in lobby");
                    // LeaveLobby resets currentLobbyID to Nil, so a later match-list result with
                    // no usable lobby creates one.
                    LeaveLobby();
                    CNetworkManager.network.NetworkState = CNetworkManager.ENetworkState.JoinLobbyFailed;
                }
            }
            else
            {
                // Any failure response sets JoinLobbyFailed and shows an error overlay. Only the
                // doesn't-exist response selects a specific body text key.
                var reason = (EChatRoomEnterResponse)result.m_EChatRoomEnterResponse;
                Debug.Log("Lobby enter failed. Reason :" + reason);
                CNetworkManager.network.NetworkState = CNetworkManager.ENetworkState.JoinLobbyFailed;
                string bodyText = "";
                if(reason == EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist) {
                    bodyText = "MP_PopUp_Lobby_Error_No_Longer_Exists";
                }
                else {
                    bodyText = "";
                }
                var overlay = CUIManager.instance.redSingleButtonConfirmOverlay;

                CUIManager.instance.LocalisedConfirmOverlay(overlay, "MP_PopUp_Lobby_Error_Title", 
                                                            bodyText, 
                                                            "OK",null,
                                                            () => {CUIManager.instance.HideOverlay(overlay);});
            }
        }

        /// <summary>
        /// Example: results A and B with current lobby A enter B, and that entry leaves A first. No
        /// results with no lobby held create a lobby from the stored parameters. Results of only A
        /// while A is held do nothing. On an IO failure nothing is entered or created.
        /// </summary>
        private void SteamLobbyMatchList(LobbyMatchList_t result, bool ioFailure)
        {
            if (!ioFailure)
            {
                MultiplayerLobbyScreen.instance.LobbyDebug("SteamLobbyMatchList.result.m_nLobbiesMatching:" + result.m_nLobbiesMatching);

                bool hasFoundLobby = false;

                if (result.m_nLobbiesMatching > 0)
                {
                    // Invalid ids are dropped, so the list given to onSteamLobbiesFound can be
                    // shorter than m_nLobbiesMatching.
                    IList<CSteamID> lobbies = new List<CSteamID>();

                    for (int i = 0; i < result.m_nLobbiesMatching; i++)
                    {
                        CSteamID lobby = SteamMatchmaking.GetLobbyByIndex(i);

                        if (lobby.IsValid())
                        {
                            lobbies.Add(lobby);
                        }
                    }

                    if (onSteamLobbiesFound != null)
                    {
                        onSteamLobbiesFound.Invoke(lobbies);
                    }

                    foreach (var curLobby in lobbies)
                    {
                        MultiplayerLobbyScreen.instance.LobbyDebug("----currentLobbyID:" + currentLobbyID + ", lobby id[" + curLobby + "]");
                        if (currentLobbyID != curLobby)
                        {
                            EnterLobby(curLobby);
                            hasFoundLobby = true;
                            break; // Find first lobby that isn't ours.
                        }
                    }
                }

                // Create new lobby if one couldn't be found.
                if (!hasFoundLobby && currentLobbyID == CSteamID.Nil)
                {
                    CreateLobby(currentLobbyGameParameters);
                }
            }
            else
            {
                Debug.Log("Failed whilst retrieving match list. ioFailure : " + ioFailure);
            }
        }

        /// <summary>
        /// A zero m_bSuccess is only logged and raises nothing.
        /// </summary>
        private void SteamLobbyUpdated(LobbyDataUpdate_t result)
        {
            if (result.m_bSuccess != 0)
            {
                if (onSteamLobbyDataUpdated != null)
                {
                    onSteamLobbyDataUpdated(new CSteamID(result.m_ulSteamIDLobby), new CSteamID(result.m_ulSteamIDMember));
                }
            }
            else
            {
                Debug.Log("Tried to request lobby data from invalid lobby");
            }
        }

        /// <summary>
        /// The invite is forwarded only when the lobby id is valid, with the inviter first and the
        /// lobby second.
        /// </summary>
        private void SteamLobbyInvite(LobbyInvite_t result)
        {
            CSteamID lobbyID = new CSteamID(result.m_ulSteamIDLobby);

            if (lobbyID.IsValid())
            {
                if(onSteamLobbyInvite != null)
                {
                    onSteamLobbyInvite(new CSteamID(result.m_ulSteamIDUser), lobbyID);
                }
            }
            else
            {
                Debug.Log("Invitation recieved from " + result.m_ulSteamIDUser + " however inviter lobby is invalid");
            }
        }

        /// <summary>
        /// The flag tests run in this order: entered, left, disconnected, kicked, banned. Only the
        /// first flag that is set is applied. Entered appends the user. Every other handled change
        /// removes the first matching entry and closes the Steam P2P session with that user.
        /// </summary>
        private void SteamLobbyChatUpdate(LobbyChatUpdate_t result)
        {
            CSteamID lobbyID = new CSteamID(result.m_ulSteamIDLobby);

            if (lobbyID.IsValid() && lobbyID.IsLobby())
            {
                MultiplayerLobbyScreen.instance.LobbyDebug("Lobby chat update. Lobby ID: " + lobbyID + " " + (EChatMemberStateChange)result.m_rgfChatMemberStateChange);

                int stateChange = (int)result.m_rgfChatMemberStateChange;

                if ((stateChange & (int)EChatMemberStateChange.k_EChatMemberStateChangeEntered) == (int)EChatMemberStateChange.k_EChatMemberStateChangeEntered)
                {
                    connectedLobbyMembers.Add(new CSteamID(result.m_ulSteamIDUserChanged));
                }
                else if ((stateChange & (int)EChatMemberStateChange.k_EChatMemberStateChangeLeft) == (int)EChatMemberStateChange.k_EChatMemberStateChangeLeft)
                {
                    connectedLobbyMembers.Remove(new CSteamID(result.m_ulSteamIDUserChanged));
                    SteamNetworking.CloseP2PSessionWithUser(new CSteamID(result.m_ulSteamIDUserChanged));
                }
                else if ((stateChange & (int)EChatMemberStateChange.k_EChatMemberStateChangeDisconnected) == (int)EChatMemberStateChange.k_EChatMemberStateChangeDisconnected)
                {
                    connectedLobbyMembers.Remove(new CSteamID(result.m_ulSteamIDUserChanged));
                    SteamNetworking.CloseP2PSessionWithUser(new CSteamID(result.m_ulSteamIDUserChanged));
                }
                else if ((stateChange & (int)EChatMemberStateChange.k_EChatMemberStateChangeKicked) == (int)EChatMemberStateChange.k_EChatMemberStateChangeKicked)
                {
                    connectedLobbyMembers.Remove(new CSteamID(result.m_ulSteamIDUserChanged));
                    SteamNetworking.CloseP2PSessionWithUser(new CSteamID(result.m_ulSteamIDUserChanged));
                }
                else if ((stateChange & (int)EChatMemberStateChange.k_EChatMemberStateChangeBanned) == (int)EChatMemberStateChange.k_EChatMemberStateChangeBanned)
                {
                    connectedLobbyMembers.Remove(new CSteamID(result.m_ulSteamIDUserChanged));
                    SteamNetworking.CloseP2PSessionWithUser(new CSteamID(result.m_ulSteamIDUserChanged));
                }

                // Raised with currentLobbyID rather than the event's lobby id, after the member
                // list has been updated.
                if (onSteamLobbyDataUpdated != null)
                {
                    onSteamLobbyDataUpdated(currentLobbyID, new CSteamID(result.m_ulSteamIDUserChanged));
                }
            }
        }

        /// <summary>
        /// Reads friendMode from the current lobby's data. When the key is absent or parsing fails,
        /// this is the GameParameters default.
        /// </summary>
        public INetwork.FriendMode GetCurrentLobbyType()
        {
            return GetLobbyParameters().friendMode;
        }
    }
}
