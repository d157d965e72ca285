/*
 * Save-slot button that fills its labels from save metadata and reports clicks to one shared
 * static subScreen. Buttons are pooled in two static lists, one for cure-mode buttons and one for
 * the rest: Recycle deactivates a button and queues it, and Create reuses the oldest queued one
 * before instantiating a copy of the template. Awake wires the click handler once per instance, so
 * reused buttons keep it. SetSave with null shows a new-save entry with every detail label
 * blanked.
 */
using System.Collections.Generic;
using UnityEngine;

public class CMainLoadGameButton : MonoBehaviour
{
    /// <summary>
    /// Pools are shared by all instances; the template's isCure picks which list Create draws from.
    /// </summary>
    private static List<CMainLoadGameButton> mBuffer = new List<CMainLoadGameButton>();
    private static List<CMainLoadGameButton> mBufferCure = new List<CMainLoadGameButton>();

    public bool isCure = false;
    /// <summary>
    /// Receives every button's clicks, so it must be assigned before any button is clicked.
    /// </summary>
    public static CLoadSaveSubScreen subScreen;

    public UILabel gameName;
    public UILabel diseaseType;
    public UILabel difficulty;
    public UILabel diseaseName;
    public UILabel saveDate;
    public UILabel saveTime;
    public UILabel gameType;
    public UILabel textDash1;
    public UILabel textDash2;
    public UILabel textDash3;
    public ISaves.SaveMetaData save;

    public CControllerCursorAnchor cursorAnchor;

    protected UIButton uiButton;
    internal UIToggle toggle;

    public static void Recycle(CMainLoadGameButton button)
    {
        if (button == null)
            return;

        // Deactivated rather than destroyed so Create can hand it out again; Create does not
        // reactivate it.
        button.gameObject.SetActive(false);

        if (button.isCure)
            mBufferCure.Add(button);
        else
            mBuffer.Add(button);
    }

    public static CMainLoadGameButton Create(CMainLoadGameButton template)
    {
        CMainLoadGameButton button = null;
        // A null template falls to the non-cure branch and returns a pooled button if there is
        // one, otherwise null.
        if (template != null && template.isCure)
        {
            if (mBufferCure.Count > 0)
            {
                // Takes from the front, so buttons are reused in the order they were recycled.
                button = mBufferCure[0];
                mBufferCure.RemoveAt(0);
            }
            else if (template != null)
                button = Instantiate(template);
        }
        else
        {
            if (mBuffer.Count > 0)
            {
                button = mBuffer[0];
                mBuffer.RemoveAt(0);
            }
            else if (template != null)
                button = Instantiate(template);
        }
        return button;
    }

    void Awake()
    {
        uiButton = GetComponent<UIButton>();
        toggle = GetComponent<UIToggle>();
        // Awake runs once per instance, so pooled buttons do not gain duplicate click handlers.
        EventDelegate.Add(uiButton.onClick, OnClick);
    }

    public void SetSave(ISaves.SaveMetaData metaData)
    {
        save = metaData;
        if (save == null)
        {
            gameName.text = CLocalisationManager.GetText("FE_Options_New_Save", CLocalisationManager.ETextType.EAllText);
            diseaseType.text = "";
            difficulty.text = "";
            diseaseName.text = "";
            saveDate.text = "";
            saveTime.text = "";
            textDash1.text = "";
            textDash2.text = "";
            textDash3.text = "";
        }
        else
        {
            textDash1.text = "-";
            textDash2.text = "-";
            textDash3.text = "-";
            // The title is the localised word for Save, a space and the slot number, e.g. slot 3
            // ends in " 3".
            gameName.text = CLocalisationManager.GetText("Save", CLocalisationManager.ETextType.EAllText) + " " + save.saveSlot;
            // Cure saves derive the shown type from the scenario, going scenario to cure scenario
            // type to disease type to name; a Disease X save then replaces that text.
            if (save.diseaseType == Disease.EDiseaseType.CURE)
            {
                diseaseType.text = CLocalisationManager.GetText(CGameManager.GetDiseaseName(CGameManager.GetCureDiseaseType(CGameManager.GetCureScenarioType(save.scenario))),
                    CLocalisationManager.ETextType.EAllText);
                if (save.isDiseaseX)
                {
                    diseaseType.text = CLocalisationManager.GetText("Disease X",
                        CLocalisationManager.ETextType.EAllText);
                }
            }
            else
            {
                diseaseType.text = CLocalisationManager.GetText(CGameManager.GetDiseaseName(save.diseaseType), CLocalisationManager.ETextType.EAllText);
            }
            // The difficulty enum value indexes DifficultyNames directly, so their orders must
            // match.
            difficulty.text = CLocalisationManager.GetText(CGameManager.DifficultyNames[(int)save.difficulty], CLocalisationManager.ETextType.EAllText);
            diseaseName.text = save.diseaseName;
            saveDate.text = save.date.ToShortDateString();
            saveTime.text = save.date.ToShortTimeString();
        }
    }

    void OnClick()
    {
        subScreen.OnSelectGameButtonClicked(this);
    }
}
