using BravoVel;
using System.Runtime.CompilerServices;
using UnityEngine;

[RequireComponent(typeof(UIEventListener))]
public class MinimapDoubleClick : MonoBehaviour
{
    public RenderTexSlice minimapRender;

    public TooltipMinimapObject minimapTooltip;

    private Camera MinimapCamera { get; set; }

    private MiniMapController Minimap { get; set; }

    private void Start()
    {
        // Looked up by scene path; if either object is renamed or moved, Find returns null and
        // this throws.
        this.MinimapCamera = GameObject.Find("/RenderCameras/MiniMapCamera").GetComponent<Camera>();
        this.Minimap = GameObject.Find("/RenderCameras/MiniMapCamera/MiniMap").GetComponent<MiniMapController>();
        base.GetComponent<UIEventListener>().onDoubleClick += new UIEventListener.VoidDelegate(this.DoubleClicked);
    }

    private void DoubleClicked(GameObject object_)
    {
        // Double-clicks are ignored during the tutorial's World/Cure section.
        if (CGameManager.IsTutorialGame && TutorialSystem.IsModuleSectionActive("World/Cure"))
        {
            return;
        }
        Vector3 hit = this.minimapTooltip.TraceHit();
        Vector4 aspectRatios = this.minimapRender.AspectRatios;
        float width = (float)this.MinimapCamera.pixelWidth;
        float height = (float)this.MinimapCamera.pixelHeight;
        // Scales the hit by camera size and xy, then offsets by zw: width 200, x 0.5, scale 1,
        // offset 0 gives 100.
        Vector3 point = new Vector3(hit.x * width * aspectRatios.x + width * aspectRatios.z, hit.y * height * aspectRatios.y + height * aspectRatios.w);
        Country selected;
        if (this.Minimap.CountryUnderPoint(point, out selected))
        {
            CUIManager.instance.OpenCountryScreen(selected, null);
        }
    }
}
