using System.Collections.Generic;
using UnityEngine;

/*
 * Label that has autotranslate with multiple context options based on a game type mask.
 */

[System.Serializable]
public class AutotranslateContext {
    public IGame.GameType gameTypeMask;
    public string tag;
    public int binary;
}

public class UILabelAutotranslateContext : UILabelAutotranslate  {

    public List<AutotranslateContext> contexts;

    private IGame.GameType currentGameType;
    private Dictionary<IGame.GameType, string> contextMappings;
    private UILabelAutoupper autoUpper;

    protected override void Awake() {
        base.Awake();

        contextMappings = new Dictionary<IGame.GameType, string>();
        foreach(AutotranslateContext context in contexts) {
            foreach(int gameType in System.Enum.GetValues(typeof(IGame.GameType))) {
                // Bit n of binary selects game type n, e.g. binary 5 maps types 0 and 2 to this
                // tag. Two contexts sharing a type make Add throw.
                if((context.binary & (int)Mathf.Pow(2, gameType)) > 0) {
                    contextMappings.Add((IGame.GameType)gameType, context.tag);
                }
            }
        }
    }

    protected override void OnEnable() {
        // Re-applies upper-casing after the base OnEnable has translated the text, since that
        // would otherwise override it.
        autoUpper = gameObject.GetComponent<UILabelAutoupper>();    // To solve the auto translate overriding the OnEnable of the upper.

        currentGameType = CGameManager.gameType;
        if (contextMappings.ContainsKey(currentGameType)) {
            SetInitialText(contextMappings[currentGameType]);
        }

        // Runs after SetInitialText so the base translates the context tag rather than the
        // default.
        base.OnEnable();

        if(autoUpper)
            autoUpper.AutoUpper();
    }
}
