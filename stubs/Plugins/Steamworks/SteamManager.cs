// Stand-in for SteamManager, the SDK's companion component that starts the Steam API, runs its callbacks every frame and shuts it down.
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Created on first use (a kept-alive "SteamManager" object); its Update delivers queued Steam
/// results and callbacks, and its OnDestroy runs the cleanup callbacks and shuts the API down.
/// </summary>
public partial class SteamManager : MonoBehaviour
{
	public delegate void SteamManagerCleanup();

	private static SteamManager s_instance;
	private static readonly List<SteamManagerCleanup> s_cleanupCallbacks = new List<SteamManagerCleanup>();

	private bool m_bInitialized;

	private static SteamManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject managerObject = new GameObject("SteamManager");
				DontDestroyOnLoad(managerObject);
				managerObject.AddComponent<SteamManager>().Initialize();
			}
			return s_instance;
		}
	}

	public static bool Initialized
	{
		get { return Instance.m_bInitialized; }
	}

	public static void AddCleanupCallback(SteamManagerCleanup cleanup)
	{
		s_cleanupCallbacks.Add(cleanup);
	}

	private void Initialize()
	{
		if (s_instance == this)
		{
			return;
		}
		s_instance = this;
		m_bInitialized = SteamAPI.Init();
	}

	private void Awake()
	{
		if (s_instance != null && s_instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Initialize();
	}

	private void Update()
	{
		if (m_bInitialized)
		{
			SteamAPI.RunCallbacks();
		}
	}

	private void OnDestroy()
	{
		if (s_instance != this)
		{
			return;
		}
		s_instance = null;
		if (m_bInitialized)
		{
			foreach (SteamManagerCleanup cleanup in s_cleanupCallbacks.ToArray())
			{
				cleanup();
			}
			s_cleanupCallbacks.Clear();
			SteamAPI.Shutdown();
			m_bInitialized = false;
		}
	}
}
