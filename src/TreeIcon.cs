/*
 * Picks the tree-line sprite for one row of an NGUI UITable every frame, based on whether the row
 * should join the rows above and below it. Refresh reads the parent table's child order, looks at
 * the TreeIcon on each neighbour and compares their divider flags. It then chooses one of four
 * sprite names. When bridging is on, it also keeps a connector sprite anchored between the
 * previous row's icon and its own.
 */
using UnityEngine;

public class TreeIcon : MonoBehaviour
{
    [Header("Sprite")]
    [SerializeField] protected UISprite sprite;
    [SerializeField] protected bool pixelPerfect;

    [Tooltip("Does the element this is attached to divide the table into multiple groups.")]
    [SerializeField] protected bool divider;
    public bool Divider { get { return divider; } }


    [Header("Sprite Names")]
    [SerializeField] protected string singleElement;
    [SerializeField] protected string firstElement;
    [SerializeField] protected string middleElement;
    [SerializeField] protected string lastElement;
    [SerializeField] protected string connector;

    [Header("Options")]
    [Tooltip("Should the first element be connected to an imaginary element above it?")]
    [SerializeField] protected bool connectFirst;

    [Tooltip("Should this generate an extra connector sprite bridge the gap the above icon?")]
    [Comment("Attach this script directly to the objects that are children of the table.")]
    [SerializeField] protected bool bridgeConnectors;

    protected UITable table;

    /// <summary>
    /// Created on the first read of Bridge and parented to the nearest UIPanel ancestor rather than
    /// to this object. Its edges are anchored so it stretches to the targets Refresh assigns.
    /// </summary>
    private UISprite bridge_;
    protected UISprite Bridge
    {
        get
        {
            if (bridge_ == null)
            {
                GameObject go = new GameObject("TreeIcon Connector");
                go.transform.parent = transform.FindAncestor<UIPanel>().transform;
                go.transform.ResetToParent();
                UISprite s = go.AddComponent<UISprite>();
                s.atlas = sprite.atlas;
                s.spriteName = connector;
                s.type = UIBasicSprite.Type.Advanced;
                s.topType = UIBasicSprite.AdvancedType.Sliced;
                s.bottomType = UIBasicSprite.AdvancedType.Sliced;
                s.leftType = UIBasicSprite.AdvancedType.Sliced;
                s.rightType = UIBasicSprite.AdvancedType.Sliced;
                s.centerType = UIBasicSprite.AdvancedType.Tiled;
                // Relative 0 on top and 1 on bottom put the top edge at the target's bottom and
                // the bottom edge at the target's top. With the targets set in Refresh, the sprite
                // fills the vertical gap between the previous icon and this one, as wide as this
                // icon.
                s.topAnchor.Set(0, 0);
                s.bottomAnchor.Set(1, 0);
                s.leftAnchor.Set(0, 0);
                s.rightAnchor.Set(1, 0);

                bridge_ = s;
            }
            return bridge_;
        }
    }

    public void Update()
    {
        Refresh();
    }

    public void Refresh()
    {
        // The table is cached on the first call, so this object must sit directly under a UITable.
        if (table == null) table = transform.parent.GetComponent<UITable>();

        // Update existing connectors.
        int index = table.children.IndexOf(this.transform);

        bool firstChild = (index == 0);
        bool lastChild = (index == table.children.Count - 1);



        TreeIcon preceding = firstChild ? null : table.children[index - 1].GetComponent<TreeIcon>();
        TreeIcon following = lastChild ? null : table.children[index + 1].GetComponent<TreeIcon>();

        if (bridgeConnectors)
        {
            Bridge.gameObject.SetActive(preceding != null);

            if (preceding != null)
            {
                Bridge.topAnchor.target = preceding.sprite.transform;
                Bridge.bottomAnchor.target = sprite.transform;
                Bridge.leftAnchor.target = sprite.transform;
                Bridge.rightAnchor.target = sprite.transform;
                Bridge.ResetAnchors();
            }
        }

        // Work out whether we need to connect to what comes before or after us,
        // and use the appropriate sprite accordingly.
        string spriteName = "";
        bool connectPrev = !firstChild || connectFirst;
        bool connectFollowing = !lastChild;


        if (preceding != null)
        {
            // A normal row right after a divider joins upward only if connectFirst is set, and a
            // divider after a normal row never joins upward. A row joins downward only when it and
            // the next row have the same divider flag. Example: a normal middle row followed by a
            // divider gets connectPrev true and connectFollowing false, so it uses lastElement.
            if (!Divider && preceding.Divider) connectPrev = connectFirst;
            else if (Divider && !preceding.Divider) connectPrev = false;
        }
        if (following != null)
        {
            if ((!Divider && following.Divider) || Divider && !following.Divider) connectFollowing = false;
        }

        if (!connectPrev && !connectFollowing) spriteName = singleElement;
        else if (!connectPrev && connectFollowing) spriteName = firstElement;
        else if (connectPrev && connectFollowing) spriteName = middleElement;
        else if (connectPrev && !connectFollowing) spriteName = lastElement;

        // Comparing first avoids resetting the sprite and calling MakePixelPerfect on every frame.
        if (spriteName != sprite.spriteName)
        {
            sprite.spriteName = spriteName;
            if (pixelPerfect) sprite.MakePixelPerfect();
        }
    }

    public virtual void OnDestroy()
    {
        // The bridge lives under the panel, not under this object, so it has to be destroyed by
        // hand.
        if(bridgeConnectors) Destroy(Bridge.gameObject);
    }
}
