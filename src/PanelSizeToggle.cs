/*
 * Expands and collapses a clipped NGUI panel to fit the active rows of a grid, animating the clip
 * range with SpringPanelSize. Awake stores the starting clip and wires every open and close
 * button. Opening works out a clip tall enough for the visible grid children and activates the
 * panel; closing springs back to the stored clip and deactivates the panel when the spring
 * finishes. The open and close buttons are always shown as opposites, and SetOpen does the same
 * work but leaves the panel active when closing.
 */
using UnityEngine;

public class PanelSizeToggle : MonoBehaviour 
{
	public UIButton[] buttonOpen;
	public UIButton[] buttonClose;
	public UIPanel panelResize;
	public UIGrid grid;

	private Vector4 initialClip;
	private Vector4 openClip;

	private void Awake()
	{
		// Recorded once; every close springs back to this value.
		initialClip = panelResize.clipRange;

		for(int i = 0 ; i < buttonOpen.Length ; i++)
		{
			EventDelegate.Add(buttonOpen[i].onClick, OpenPanel);
		}
	
		for(int i = 0 ; i < buttonClose.Length ; i++)
		{
			EventDelegate.Add(buttonClose[i].onClick, ClosePanel);
		}
	}

    public bool IsOpen
    {
        // Reports the panel's active state; ClosePanel clears it only when the spring finishes, so
        // it stays true during the closing animation.
        get { return panelResize.isActiveAndEnabled; }
    }

    private void CalculateOpenClip()
    {
        // Only active children count, each adding one cellHeight.
        float h = 0;
        for (int c = 0; c < grid.transform.childCount; c++)
        {
            if (grid.transform.GetChild(c).gameObject.activeSelf)
            {
                h += grid.cellHeight;
            }
        }

        // y moves down by half the extra height, so the clip keeps its top edge and grows
        // downward. Example: initial y 0 and w 100 with three rows of 50 give h 150 and y -25, and
        // the top edge stays at 50.
        openClip = new Vector4(initialClip.x, initialClip.y - (h - initialClip.w) / 2, initialClip.z, h);

    }
	private void OpenPanel()
	{

        CalculateOpenClip();
        // The panel is activated before the spring starts so the resize can be seen.
        panelResize.gameObject.SetActive(true);
        SpringPanelSize.Begin(panelResize.gameObject, openClip, 10);

		for(int i = 0 ; i < buttonOpen.Length ; i++)
		{
			NGUITools.SetActive(buttonOpen[i].gameObject, false);
		}
		
		for(int i = 0 ; i < buttonClose.Length ; i++)
		{
			NGUITools.SetActive(buttonClose[i].gameObject, true);
		}
	}

	private void ClosePanel()
	{
        SpringPanelSize.Begin(panelResize.gameObject, initialClip, 10);
        // Begin returns the spring component, so setting onFinished afterwards deactivates the
        // panel once it has shrunk back.
        panelResize.GetComponent<SpringPanelSize>().onFinished = () => panelResize.gameObject.SetActive(false);

        for (int i = 0 ; i < buttonOpen.Length ; i++)
		{
			NGUITools.SetActive(buttonOpen[i].gameObject, true);
		}
		
		for(int i = 0 ; i < buttonClose.Length ; i++)
		{
			NGUITools.SetActive(buttonClose[i].gameObject, false);
		}
	}

    public void SetOpen(bool state)
    {
        if(state)
        {
            panelResize.gameObject.SetActive(true);
        }

        if(state)
        {
            // openClip is only recalculated when opening; closing springs to initialClip.
            CalculateOpenClip();
        }

        for (int i = 0; i < buttonOpen.Length; i++)
        {
            NGUITools.SetActive(buttonOpen[i].gameObject, !state);
        }

        for (int i = 0; i < buttonClose.Length; i++)
        {
            NGUITools.SetActive(buttonClose[i].gameObject, state);
        }

        // When state is false, the panel only springs back; unlike ClosePanel, it stays active.
        SpringPanelSize.Begin(panelResize.gameObject, state ? openClip : initialClip , 10);
        // Forces the panel to redraw with the new clip and state.
        panelResize.Refresh(true);
    }

}
