/*
 * Edits one active ability in the scenario creator: it binds the panel's variable setters to the
 * ability, shows the ability's icon and lets the user pick an atlas icon, upload a PNG or clear
 * the icon. The ability's aaGraphicPc name is the shared key for icons. It names either an atlas
 * sprite or a user-uploaded icon held in the export data. Every icon change therefore first
 * removes the uploaded icon stored under the old name. Initialise must run before any callback,
 * since the callbacks use the stored ability and table.
 */
using UnityEngine;
using System.Collections.Generic;

public class AAPanel : MonoBehaviour
{
	public List<VariableSetter> variables = new List<VariableSetter>();
    public IconSelection aaIconSelection;
    public UIAtlas iconAtlas;

    private bool uploadingCustomIcon;

    public UILabelAutotranslate aaTitleLabel;
    public UIToggledObjectStates statesToggle;

    private UITable containerTable;

    private ActiveAbility ability;

    /// <summary>
    /// The preview falls back in order: first a user-uploaded icon with this name, then an atlas
    /// sprite with this name, then the Picture_Frame placeholder.
    /// </summary>
    public void Initialise(ActiveAbility aa, UITable table)
	{
        for (int i = 0; i < variables.Count; ++i)
        {
            variables[i].Initialise(aa);
        }

        aaTitleLabel.SetInitialText(aa.aaTitle);
        statesToggle.table = table;
        ability = aa;
        containerTable = table;

        string graphicAssetName = aa.aaGraphicPc;
        if (ScenarioCreatorAPI.Instance.ExportData.HasUserDefinedIcon(graphicAssetName))
        {
            aaIconSelection.preview.mainTexture = ScenarioCreatorAPI.Instance.ExportData.TryGetUserUploadedIcon(graphicAssetName);
        }
        else if (iconAtlas.GetSprite(graphicAssetName) != null)
        {
            aaIconSelection.preview.mainTexture = GUIUtils.GetTextureFromAtlasSprite(iconAtlas, graphicAssetName);
        }
        else
        {
            aaIconSelection.preview.mainTexture = GUIUtils.GetTextureFromAtlasSprite(iconAtlas, "Picture_Frame");
        }

        aaIconSelection.Initialise(OnAAIconSelected, AAIconUploadDialogue, OnAAIconRemoved);

        // Removing before adding leaves a single ToggleChange registration however often
        // Initialise runs.
        EventDelegate.Remove(aaIconSelection.tween.onFinished, ToggleChange);
        EventDelegate.Add(aaIconSelection.tween.onFinished, ToggleChange);
    }


    public void AddCallbacks()
    {
        aaIconSelection.AddDelegates();
        EventDelegate.Add(aaIconSelection.tween.onFinished, ToggleChange);
    }

    public void RemoveCallbacks()
    {
        aaIconSelection.RemoveDelegates();
        EventDelegate.Remove(aaIconSelection.tween.onFinished, ToggleChange);
    }

    void ToggleChange()
    {
        // Runs when the icon selector's tween finishes, so the containing table repositions its
        // children after the selector has animated.
        containerTable.repositionNow = true;
    }

    protected delegate void WriteIconToScenarioData(Texture2D icon, string fileName);

    protected void OnAAIconSelected()
    {
        // This flag is set only while AAIconUploadDialogue clears the selection, so selection
        // callbacks fired by that clearing return here.
        if (uploadingCustomIcon)
            return;

        // Only a toggle being switched on picks an icon; the matching switch-off is ignored.
        if (!UIToggle.current.value)
            return;

        // The sprite name on the toggle's Tech_Icon_ON child becomes the ability's icon name and
        // the preview texture.
        string graphicAssetName = ((UIToggle.current.transform.Find("Tech_Icon_ON")).GetComponent<UISprite>()).spriteName;
        ScenarioCreatorAPI.Instance.ExportData.RemoveUserUploadedIcon(ability.aaGraphicPc);
        ability.aaGraphicPc = graphicAssetName;
        aaIconSelection.preview.mainTexture = GUIUtils.GetTextureFromAtlasSprite(iconAtlas, graphicAssetName);
    }

    protected void AAIconUploadDialogue()
    {
        BlockerModal.Instance.Show();
        UniFileBrowser.use.SetFileExtensions(new string[] { ".png" });
        UniFileBrowser.use.SendWindowCloseMessage(() => { BlockerModal.Instance.Hide(); });
        UniFileBrowser.use.OpenFileWindow((string pathToFile) =>
        {
            BlockerModal.Instance.Hide();
            StartCoroutine(GetUploadedIcon(pathToFile, aaIconSelection, OnAAIconUploaded));

        });
        // The file window reports back later through its callback; the flag only spans clearing
        // the current selection here.
        uploadingCustomIcon = true;
        aaIconSelection.Selected = null;
        uploadingCustomIcon = false;
    }

    protected void OnAAIconRemoved()
    {
        aaIconSelection.preview.mainTexture = GUIUtils.GetTextureFromAtlasSprite(iconAtlas, "Picture_Frame");
        ScenarioCreatorAPI.Instance.ExportData.RemoveUserUploadedIcon(ability.aaGraphicPc);
        ability.aaGraphicPc = "";
        aaIconSelection.Selected = null;
    }

    protected void OnAAIconUploaded(Texture2D icon, string fileName)
    {
        if (uploadingCustomIcon)
            return;

        // The previous upload, keyed by the old name, is dropped before the new texture is stored
        // under its file name.
        ScenarioCreatorAPI.Instance.ExportData.RemoveUserUploadedIcon(ability.aaGraphicPc);
        ability.aaGraphicPc = fileName;
        aaIconSelection.preview.mainTexture = icon;
        ScenarioCreatorAPI.Instance.ExportData.AddUserUploadedIcon(fileName, icon);
    }


    System.Collections.IEnumerator GetUploadedIcon(string filePath, IconSelection selection, WriteIconToScenarioData onComplete, int maxWidth = 78, int maxHeight = 78, TextureFormat format = TextureFormat.ARGB32)
    {


        WWW newTexture = new WWW("file:///" + filePath);
        yield return newTexture;

        if (newTexture.texture != null)
        {
            char dirSeperator = '/';
            // Only the backslash is used as separator. For C:\icons\flu.png the last backslash is
            // at index 8, giving flu.png; with no backslash the index is -1 and the whole path is
            // kept.
            dirSeperator = '\\';

            int seperatorIndex = filePath.LastIndexOf(dirSeperator);
            string fileName = filePath.Substring(seperatorIndex + 1, filePath.Length - seperatorIndex - 1);


            // The defaults allow at most 78 by 78 pixels in ARGB32. Smaller images pass, while
            // larger ones or any other format show the warning modal and stop without storing
            // anything.
            if (newTexture.texture.width > maxWidth || newTexture.texture.height > maxHeight || newTexture.texture.format != format)
            {
                Debug.Log("Error loading Image - Not correct format (78x78 ARGB32)");
                ErrorModal.Instance.ForceShow("UI_Icon_Warning_Title", "UI_Icon_Warning_Text_Disease", "UI_OK");
                yield break;
            }

            // onComplete records the icon for the ability, then the selector preview shows it.
            onComplete(newTexture.texture, fileName);
            selection.preview.mainTexture = newTexture.texture;
        }

        newTexture.Dispose();
    }
}
