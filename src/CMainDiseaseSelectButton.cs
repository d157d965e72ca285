/*
 * Drives one disease-choice tile: SetDisease fills its name, icon and locked-message text,
 * SetScore fills a row of star sprites, and SetSelected and SetLocked show or hide child objects.
 * OnEnable re-reads the localised strings only after SetDisease has run once, so a tile that was
 * never given a disease keeps the text it already had.
 */
using UnityEngine;

public class CMainDiseaseSelectButton : MonoBehaviour
{
    /// <summary>
    /// Set by SetDisease, and stops OnEnable from localising before diseaseType holds an assigned
    /// value.
    /// </summary>
    private bool hasInitialised = false;

    public UILabel diseaseName;
    public UISprite diseaseSprite;
    public UISprite selectedSprite;
    public UISprite lockSprite;
    public UIButton uiButton;

    public UILabel unlockText;

    public GameObject rankingsParent;
    public UISprite[] scoreSprites;

    public Disease.EDiseaseType diseaseType;
    public long score;
    public int stars;

    public bool locked = false;

    public CControllerCursorAnchor cursorAnchor;

    private void OnEnable()
    {
        if (hasInitialised)
        {
            diseaseName.text = CGameManager.GetDiseaseNameLoc(diseaseType);
            unlockText.text = CLocalisationManager.GetText("FE_Speedrun_Locked_Message", CLocalisationManager.ETextType.EAllText).Replace("%s", CGameManager.GetDiseaseNameLoc(diseaseType));
        }
    }

    public void SetDisease(Disease.EDiseaseType type)
    {
        hasInitialised = true;

        diseaseType = type;
        diseaseName.text = CGameManager.GetDiseaseNameLoc(type);
        string n = type.ToString();
        // The sprite name is the enum name with only its first letter upper-case, e.g. a value
        // named BACTERIA gives the sprite Bacteria.
        n = n.Substring(0, 1).ToUpper() + n.Substring(1).ToLower();
        diseaseSprite.spriteName = n;
        unlockText.text = CLocalisationManager.GetText("FE_Speedrun_Locked_Message", CLocalisationManager.ETextType.EAllText).Replace("%s", CGameManager.GetDiseaseNameLoc(type));
    }

    public void SetScore(long sc, int st)
    {
        score = sc;
        stars = st;
        // Lights the first `stars` sprites: with stars = 2 and five sprites, indices 0 and 1 get
        // Full and 2 to 4 get Empty, and a count above the array length fills them all.
        for (int i = 0; i < scoreSprites.Length; ++i)
        {
            scoreSprites[i].spriteName = "Bio_Hazard_Small_" + (i < stars ? "Full" : "Empty");
        }
    }

    public void SetSelected(bool b)
    {
        NGUITools.SetActive(selectedSprite.gameObject, b);
    }

    /// <summary>
    /// Locked hides the icon and rankings and shows the lock icon and unlock text; unlocked does
    /// the reverse.
    /// </summary>
    public void SetLocked(bool b)
    {
        locked = b;
        NGUITools.SetActive(diseaseSprite.gameObject, !b);
        NGUITools.SetActive(lockSprite.gameObject, b);
        NGUITools.SetActive(unlockText.gameObject, b);
        NGUITools.SetActive(rankingsParent, !b);
    }
}
