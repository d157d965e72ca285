/*
 * Fills the panel that describes one selected scenario: title, description, author, icon, vote
 * toggles and three tables of tag labels, plus a description tab and a tag tab. Initialize must
 * run first, because it creates the lists that track spawned tag labels and wires the tab buttons.
 * SetState switches between a loading layout and the loaded layout. Each SetScenarioDetails
 * overload destroys the previous tag labels, spawns new ones from a prefab and chains table
 * repositions so each table lays out after the one before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Steamworks;

public class UIScenarioDetails : MonoBehaviour
{
    public UILabel scenarioNameTitleLabel;
    public UILabel authorNameLabel;
    public UILabel versionNumberLabel;
    public UILabel dateLabel;
    public UISprite scenarioIconSprite;
    public UITexture scenarioIconTexture;
    public UITable settingsTable;
    public UILabel scenarioDescriptionLabel;
    public GameObject settingsListPanel;
    public UIToggle rateDownToggle;
    public UIToggle rateUpToggle;
    public UIDraggablePanel scrollPanel;

    /// <summary>
    /// Shown when SetState is given false and hidden while refreshing; enabledObjects does the
    /// opposite.
    /// </summary>
    public List<GameObject> disabledObjects;
    public List<GameObject> enabledObjects;

    public ulong publishID;
    public bool isSubscribed;

    internal string authorName;                    // Author of the current selected scenario
    internal string scenarioTitle;                    // Current Scenario title

    [Header("Description and Tag tabs")]
    public GameObject tabDescriptionGameObject;
    public GameObject tagTabGameObject;
    public UITable tagMainTable; 
    public UITable languageTagsSubTable;
    public UITable categoryTagsSubTable;
    public UITable otherSubTable;

    public GameObject tagLabelPrefab;

    public UIButton showDescriptionTabButton;
    public UIButton showTagsTabButton;
    
    private List<GameObject> categoryTagObjects;                    // Which tags have been added to the categoryTagsSubTable
    private List<GameObject> languageTagObjects;                    // Which tags have been added to the languageTagsSubTable
    private List<GameObject> otherTagObjects;                       // Which tags have been added to the otherSubTable

    // Used to setup any default settings for the UI.
    public void Initialize()
    {
        // SetScenarioDetails iterates these lists whenever tags are passed, so calling it before
        // Initialize would fail on a null list.
        categoryTagObjects = new List<GameObject>();
        languageTagObjects = new List<GameObject>();
        otherTagObjects = new List<GameObject>();

        tagTabGameObject.SetActive(false);
        tabDescriptionGameObject.SetActive(false);

        // EventDelegate.Set replaces any handlers already on the button, so calling Initialize
        // again does not add a second click handler.
        EventDelegate.Set(showDescriptionTabButton.onClick, OnDescriptionTabButtonClick);
        EventDelegate.Set(showTagsTabButton.onClick, OnTagsTabButtonClick);

    }

    public void SetVote(int vote)
    {
        // Only the sign counts: 3 behaves like 1, turning up on and down off, and 0 clears both.
        if (vote > 0)
        {
            rateUpToggle.Set(true);
            rateDownToggle.Set(false);
        }
        else if (vote < 0)
        {
            rateDownToggle.Set(true);
            rateUpToggle.Set(false);
        }
        else
        {
            rateUpToggle.Set(false);
            rateDownToggle.Set(false);
        }
    }

    public void SetSubscribed(bool subscribed)
    {
        isSubscribed = subscribed;
    }

    public void SetState(bool refreshing = true)
    {
        foreach (GameObject obj in disabledObjects)
        {
            obj.SetActive(!refreshing);
        }
        foreach (GameObject obj in enabledObjects)
        {
            obj.SetActive(refreshing);
        }

        // While refreshing, both tabs stay hidden. Once loading is done, the description tab opens
        // and the tag tab stays closed until its button is clicked.
        if (refreshing)
        {
            tagTabGameObject.SetActive(false);
            tabDescriptionGameObject.SetActive(false);
        }
        else
        {
            tabDescriptionGameObject.SetActive(true);
            tagTabGameObject.SetActive(false);
        }
    }

    public void SetAuthorName(string authorName)
    {
        this.authorName = authorName;
        authorNameLabel.text = authorName;
    }

    /// <summary>
    /// This overload always fills the texture slot, even with a null icon, and hides the version,
    /// the date and the fallback sprite. Tags are split by their text into category, language and
    /// other groups.
    /// </summary>
    public void SetScenarioDetails(string scenarioName, string scenarioDetails, string versionNumber, string date, Texture scenarioIcon, bool isLocal, bool isElvotix,
        IList<string> tags = null)
    {
        scenarioTitle = scenarioName;

        // Set the selected scenario's details.
        scenarioNameTitleLabel.text = scenarioName;
        scenarioDescriptionLabel.text = scenarioDetails;
        scrollPanel.verticalScrollBar.value = 0.0f;

        versionNumberLabel.gameObject.SetActive(false);
        dateLabel.gameObject.SetActive(false);
        scenarioIconSprite.gameObject.SetActive(false);

        scenarioIconTexture.mainTexture = scenarioIcon;

        // Vote toggles are hidden for local scenarios and when isElvotix is set.
        rateUpToggle.gameObject.SetActive(!isLocal && !isElvotix);
        rateDownToggle.gameObject.SetActive(!isLocal && !isElvotix);

        if (tags != null)
        {
            var languageTags = CLocalisationManager.GetLanguages().ToList();

            // Both groups match case-insensitively under the current culture and keep the
            // scenario's own spelling and any repeats.
            List<string> categoryTagz = tags
                .Where(t => CustomScenarioMetadata.CategoryTags.Contains(t, StringComparer.CurrentCultureIgnoreCase))
                .ToList();

            List<string> languageTagz = tags
                .Where(t => languageTags.Contains(t, StringComparer.CurrentCultureIgnoreCase))
                .ToList();

            List<string> testTags = new List<string>();
            testTags.AddRange(categoryTagz);
            testTags.AddRange(languageTagz);

            // Except compares with the default case-sensitive comparer and also drops repeats. Two
            // copies of an unmatched tag therefore become one label, while repeated category or
            // language tags each keep a label.
            var otherTags = tags.Except(testTags).ToList();

            // Empty or null tags are removed only after the split, so they never become labels.
            languageTagz.RemoveAll(s => string.IsNullOrEmpty(s));
            otherTags.RemoveAll(s => string.IsNullOrEmpty(s));
            categoryTagz.RemoveAll(s => string.IsNullOrEmpty(s));

            // DestroyImmediate removes the old labels at once rather than later in the frame, so
            // they are gone before the new ones are spawned under the same tables.
            foreach (GameObject obj in categoryTagObjects)
            {
                DestroyImmediate(obj);
            }
            foreach (GameObject obj in languageTagObjects)
            {
                DestroyImmediate(obj);
            }
            foreach (GameObject obj in otherTagObjects)
            {
                DestroyImmediate(obj);
            }

            categoryTagObjects.Clear();
            languageTagObjects.Clear();
            otherTagObjects.Clear();

            foreach (string tag in categoryTagz)
            {
                // Setting transform.parent keeps the world scale, so localScale is reset to one to
                // stop the table's own scale from resizing the label.
                GameObject obj = GameObject.Instantiate(tagLabelPrefab);
                obj.transform.parent = categoryTagsSubTable.transform;
                obj.transform.localScale = Vector3.one;
                categoryTagObjects.Add(obj);

                // The prefab must carry a UILabel. Tags in this overload are shown as written,
                // without localisation.
                obj.GetComponent<UILabel>().SetText(tag);
            }

            foreach (string tag in languageTagz)
            {
                GameObject obj = GameObject.Instantiate(tagLabelPrefab);
                obj.transform.parent = languageTagsSubTable.transform;
                obj.transform.localScale = Vector3.one;
                languageTagObjects.Add(obj);

                obj.GetComponent<UILabel>().SetText(tag);
            }

            foreach (string tag in otherTags)
            {
                GameObject obj = GameObject.Instantiate(tagLabelPrefab);
                obj.transform.parent = otherSubTable.transform;
                obj.transform.localScale = Vector3.one;
                otherTagObjects.Add(obj);

                obj.GetComponent<UILabel>().SetText(tag);
            }
        }


        // Each sub-table's onReposition starts the next one, in the order category, language,
        // other. The last one repositions the main table, so it stacks the three only after all of
        // them have laid out.
        categoryTagsSubTable.repositionNow = true;

        categoryTagsSubTable.onReposition = () =>
        {
            languageTagsSubTable.repositionNow = true;
        };

        languageTagsSubTable.onReposition = () =>
        {
            otherSubTable.repositionNow = true;
        };

        otherSubTable.onReposition = () =>
        {
            tagMainTable.repositionNow = true;
        };

    }

    /// <summary>
    /// This overload takes its text and tags from the metadata and shows the update time as
    /// year-month-day hour:minute. It falls back to the sprite when there is no icon texture.
    /// Category tags become localised names and language tags localised language names; other tags
    /// get no labels here.
    /// </summary>
    public void SetScenarioDetails(CustomScenarioMetadata scenario, Texture scenarioIcon)
    {
        // Set the selected scenario's details.
        scenarioNameTitleLabel.text = scenario.Title;
        scenarioDescriptionLabel.text = scenario.Description;
        scrollPanel.verticalScrollBar.value = 0.0f;
        dateLabel.text = scenario.DateUpdated.ToString("yyyy-MM-dd HH:mm");
        if (scenarioIcon == null)
        {
            scenarioIconSprite.gameObject.SetActive(true);
            scenarioIconTexture.gameObject.SetActive(false);
        }
        else
        {
            scenarioIconSprite.gameObject.SetActive(false);
            scenarioIconTexture.gameObject.SetActive(true);
            // The icon goes on the texture's material rather than on UITexture.mainTexture as in
            // the other overload.
            scenarioIconTexture.material.mainTexture = scenarioIcon;
        }

        if (scenario.Tags != null)
        {
            List<string> languageTags = new List<string>(CLocalisationManager.GetLanguages());
            List<int> categoryTags = new List<int>();

            // Populate category tags.
            foreach (string tag in scenario.Tags)
            {
                // The position in CategoryTags indexes CategoryTagStrings, so the two must list
                // categories in the same order. An unmatched tag gives -1 and is skipped.
                int categoryTagID = CustomScenarioMetadata.CategoryTags.IndexOf(tag);
                if (categoryTagID != -1)
                {
                    categoryTags.Add(categoryTagID);
                }
            }

            // Populate language tags.
            List<string> languageTagz = new List<string>();
            foreach (string curTag in scenario.Tags)
            {

                // The stored string is the entry from GetLanguages, not the scenario's spelling,
                // so a tag written in another case still reaches GetLanguageNameLocalised in the
                // form that list uses.
                string cacheTag = languageTags.Find(L => L.Equals(curTag, StringComparison.InvariantCultureIgnoreCase));
                if (cacheTag != null)
                {
                    languageTagz.Add(cacheTag);
                }
            }

            // Delete previously instantiated tag prefabs if necessary.
            foreach (GameObject obj in categoryTagObjects)
            {
                DestroyImmediate(obj);
            }
            foreach (GameObject obj in languageTagObjects)
            {
                DestroyImmediate(obj);
            }

            // Other-tag labels left by the string overload are removed too, though this overload
            // spawns none.
            foreach (GameObject obj in otherTagObjects)
            {
                DestroyImmediate(obj);
            }

            categoryTagObjects.Clear();
            languageTagObjects.Clear();
            otherTagObjects.Clear();

            foreach (int tagIndex in categoryTags)
            {
                GameObject obj = GameObject.Instantiate(tagLabelPrefab);
                obj.transform.parent = categoryTagsSubTable.transform;
                obj.transform.localScale = Vector3.one;
                categoryTagObjects.Add(obj);

                obj.GetComponent<UILabel>().SetText(CLocalisationManager.GetText(CustomScenarioMetadata.CategoryTagStrings[tagIndex], CLocalisationManager.ETextType.EAllText));
            }

            foreach (string tag in languageTagz)
            {
                GameObject obj = GameObject.Instantiate(tagLabelPrefab);
                obj.transform.parent = languageTagsSubTable.transform;
                obj.transform.localScale = Vector3.one;
                languageTagObjects.Add(obj);

                obj.GetComponent<UILabel>().SetText(CLocalisationManager.GetLanguageNameLocalised(tag));
            }
        }

        // Here the chain runs category, then language, then the main table, and otherSubTable is
        // not part of it. These assignments replace the callbacks the other overload set on the
        // same two tables.
        categoryTagsSubTable.repositionNow = true;

        categoryTagsSubTable.onReposition = () =>
        {
            // This line of code forces a reposition of the tags table.
            languageTagsSubTable.repositionNow = true;
        };

        languageTagsSubTable.onReposition = () =>
        {
            tagMainTable.repositionNow = true;
        };
    }

    /// <summary>
    /// The two tab handlers keep exactly one of the two tabs visible.
    /// </summary>
    private void OnDescriptionTabButtonClick()
    {
        tagTabGameObject.SetActive(false);
        tabDescriptionGameObject.SetActive(true);

    }

    private void OnTagsTabButtonClick()
    {
        tagTabGameObject.SetActive(true);
        tabDescriptionGameObject.SetActive(false);
    }
}
