// Stand-in for ProMouse, the plug-in that moves the operating system's mouse cursor: the engine's mouse is put there.
using UnityEngine;

public partial class ProMouse
{
	private static readonly ProMouse s_instance = new ProMouse();

	public static ProMouse Instance
	{
		get { return s_instance; }
	}

	/// <summary>True while a cursor move is in progress; moves complete at once here.</summary>
	public bool MouseBusy
	{
		get { return false; }
	}

	/// <summary>Screen position (pixels, origin bottom-left) last given to SetCursorPosition.</summary>
	public Vector2 CursorPosition { get; private set; }

	public void SetCursorPosition(int x, int y)
	{
		CursorPosition = new Vector2(x, y);
		EngineHost.MoveMouse(CursorPosition);
	}
}
