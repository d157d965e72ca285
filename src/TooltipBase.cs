/*
 * Base for tooltip components: Text asks Refresh whether content is available and, if so,
 * localises LocalisationTag with Variables; otherwise it returns an empty string. Each instance
 * registers with the options manager on Awake and unregisters when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TooltipBase : MonoBehaviour
{
    public bool ignoreOptionsSettings;

    [Tooltip("Controls how quickly a tooltip is displayed when the element is hovered over.")]
    public UITooltip.DisplaySpeed displaySpeed = UITooltip.DisplaySpeed.Normal;

    #region public properties

    public virtual string Text
    {
        get
        {
            if (Refresh())
                return CLocalisationManager.GetLocalisedText(LocalisationTag, Variables);
            else
                return "";
        }
    }

    public virtual string LocalisationTag
    {
        get;
        set;
    }

    public virtual Dictionary<string, string> Variables
    {
        get;
        set;
    }

    #endregion

    #region  virtual functions
    public virtual void Awake()
    {
        // Variables exists only after Awake, so a subclass that overrides Awake has to call this
        // version before writing to it.
        Variables = new Dictionary<string, string>();
        COptionsManager.instance.RegisterTooltip(this);
    }

    void OnDestroy()
    {
        COptionsManager.instance.UnregisterTooltip(this);
    }

    public virtual bool Refresh()
    {
        return true;
    }

    #endregion

    #region protected

    /// <summary>
    /// Localised looks up a plain tag; LocalisedParameters also fills in variables.
    /// </summary>
    protected string Localised(string tag)
    {
        return CLocalisationManager.GetText(tag, CLocalisationManager.ETextType.EAllText);
    }
    
    protected string LocalisedParameters(string tag, Dictionary<string,string> variables)
    {
        return CLocalisationManager.GetLocalisedText(tag, variables);
    }

    #endregion
}
