// Stand-in for UniFileBrowser, the plug-in's open/save file window: there is no window here; a host can supply the path the user would pick.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Open/SaveFileWindow "show" the window; on the next frame it closes. If a host set StandInNextPath,
/// that path is picked (for Save, a folder gets defaultFileName and a path without extension the first
/// file extension); otherwise the window is closed without a pick. Either way the close message is sent.
/// </summary>
public partial class UniFileBrowser : MonoBehaviour
{
	private static UniFileBrowser s_use;

	/// <summary>The path the next file window picks; null means the user closes the window.</summary>
	public static string StandInNextPath;

	public string defaultFileName = "";

	private string[] m_Extensions = new string[0];
	private Action m_CloseMessage;
	private Action<string> m_PendingPick;
	private bool m_PendingSave;
	private bool m_WindowOpen;

	public static UniFileBrowser use
	{
		get
		{
			if (s_use == null)
			{
				GameObject browserObject = new GameObject("UniFileBrowser");
				DontDestroyOnLoad(browserObject);
				s_use = browserObject.AddComponent<UniFileBrowser>();
			}
			return s_use;
		}
	}

	public void SetFileExtensions(string[] extensions)
	{
		m_Extensions = extensions ?? new string[0];
	}

	public void SendWindowCloseMessage(Action closeMessage)
	{
		m_CloseMessage = closeMessage;
	}

	public void OpenFileWindow(Action<string> onFilePicked)
	{
		ShowWindow(onFilePicked, false);
	}

	public void SaveFileWindow(Action<string> onFilePicked)
	{
		ShowWindow(onFilePicked, true);
	}

	private void ShowWindow(Action<string> onFilePicked, bool save)
	{
		m_PendingPick = onFilePicked;
		m_PendingSave = save;
		m_WindowOpen = true;
	}

	private void Update()
	{
		if (!m_WindowOpen)
		{
			return;
		}
		m_WindowOpen = false;
		string path = StandInNextPath;
		StandInNextPath = null;
		if (string.IsNullOrEmpty(path))
		{
			if (m_CloseMessage != null)
			{
				m_CloseMessage();
			}
			return;
		}
		if (m_PendingSave && Directory.Exists(path))
		{
			path = Path.Combine(path, defaultFileName);
		}
		if (m_PendingSave && !Path.HasExtension(path) && m_Extensions.Length > 0)
		{
			path += m_Extensions[0];
		}
		if (m_PendingPick != null)
		{
			m_PendingPick(path);
		}
		// The window closes after a pick too.
		if (m_CloseMessage != null)
		{
			m_CloseMessage();
		}
	}
}
