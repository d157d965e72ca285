using System;
using System.Collections.Generic;
using BravoVel.Tutorial;
using UnityEngine;

namespace BravoVel
{
	/// <summary>
	/// Base of the tutorial: loads the tutorial modules from the data file, keeps their state and the
	/// active module, and tells the registered ITutorial objects when a module begins, completes, is
	/// skipped, is suspended or resumed, and when tutorial mode is left. A subclass shows the modules
	/// (OnModuleUpdate). The static calls are safe in every game, also before the system exists.
	/// </summary>
	public abstract class TutorialSystem : MonoBehaviour
	{
		/// <summary>
		/// The tutorial module data (BravoVel.Tutorial.Tutorials XML), read through EncodedResources.
		/// </summary>
		private const string TutorialDataPath = "Data/Tutorial/tutorial";

		public static TutorialSystem Instance { get; protected set; }

		/// <summary>
		/// True while the active module is hidden (pause screen open).
		/// </summary>
		public static bool isSuspended;

		/// <summary>
		/// Registered objects, kept across Initialize, and also for those that register before the
		/// system exists.
		/// </summary>
		private static readonly List<ITutorial> registeredInterfaces = new List<ITutorial>();

		/// <summary>
		/// The modules by name, in data file order.
		/// </summary>
		protected Dictionary<string, Module> modules = new Dictionary<string, Module>();

		/// <summary>
		/// Name of the module on show; empty when none is.
		/// </summary>
		public string currentModuleName = string.Empty;

		/// <summary>
		/// Section of the module on show. It stays set between two modules of the same section.
		/// </summary>
		public string currentModuleSectionName = string.Empty;

		private string lastCompletedModuleName = string.Empty;

		/// <summary>
		/// A Module.EModuleState value: eNotStarted while the tutorial is off, eInProgress while it
		/// runs, eComplete once every module is complete.
		/// </summary>
		public int TutorialState { get; protected set; }

		/// <summary>
		/// The tutorial runs on its own (Initialize starts it). DisableTutorial clears it.
		/// </summary>
		public bool StandaloneTutorialMode { get; set; }

		/// <summary>
		/// In the tutorials a module on show pauses the simulation; completing it unpauses.
		/// </summary>
		public bool CureTutorialModulesPauseSimulation
		{
			get { return CGameManager.IsTutorialGame; }
		}

		protected List<ITutorial> tutorialInterfaces
		{
			get { return registeredInterfaces; }
		}

		protected virtual void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Loads the modules afresh from the data file (none complete, no active module) and, in
		/// standalone mode, starts the tutorial.
		/// </summary>
		public void Initialize()
		{
			modules = LoadModules();
			currentModuleName = string.Empty;
			currentModuleSectionName = string.Empty;
			lastCompletedModuleName = string.Empty;
			isSuspended = false;
			TutorialState = StandaloneTutorialMode ? Module.EModuleState.eInProgress : Module.EModuleState.eNotStarted;
		}

		/// <summary>
		/// Turns the tutorial off: registered objects get OnTutorialModeExit with the module on show
		/// (null if none), and the active module is cleared.
		/// </summary>
		public void DisableTutorial()
		{
			Module current = GetModule(currentModuleName);
			foreach (ITutorial tutorialInterface in GetInterfaces())
			{
				tutorialInterface.OnTutorialModeExit(current);
			}

			currentModuleName = string.Empty;
			currentModuleSectionName = string.Empty;
			isSuspended = false;
			StandaloneTutorialMode = false;
			TutorialState = Module.EModuleState.eNotStarted;
		}

		/// <summary>
		/// Starts the tutorial again from the beginning.
		/// </summary>
		public virtual void ResetAndRewind()
		{
			DisableTutorial();
			StandaloneTutorialMode = true;
			Initialize();
		}

		/// <summary>
		/// Takes in the completion of the module on show: it becomes the last completed module, and
		/// once every module is complete the tutorial is complete.
		/// </summary>
		public void Refresh()
		{
			Module current = GetModule(currentModuleName);
			if (current != null && current.Complete != 0)
			{
				lastCompletedModuleName = current.Name;
			}

			if (TutorialState == Module.EModuleState.eInProgress && modules.Count > 0)
			{
				foreach (Module module in modules.Values)
				{
					if (module.Complete == 0)
					{
						return;
					}
				}
				TutorialState = Module.EModuleState.eComplete;
			}
		}

		/// <summary>
		/// Called when a module begins: tells the registered objects, and pauses the tutorial game.
		/// Subclasses show the module, then call this.
		/// </summary>
		protected virtual void OnModuleUpdate(Module module)
		{
			if (CureTutorialModulesPauseSimulation && CGameManager.game != null)
			{
				CGameManager.SetPaused(true, true);
			}

			foreach (ITutorial tutorialInterface in GetInterfaces())
			{
				tutorialInterface.OnTutorialBegin(module);
			}
		}

		/// <summary>
		/// Registers an object for the tutorial callbacks (once).
		/// </summary>
		public static void RegisterInterface(ITutorial tutorialInterface)
		{
			if (tutorialInterface != null && !registeredInterfaces.Contains(tutorialInterface))
			{
				registeredInterfaces.Add(tutorialInterface);
			}
		}

		/// <summary>
		/// Starts the module if the tutorial runs and the condition holds. With onlyIfIncomplete a
		/// module already complete is not shown again. A module already on show is left as it is;
		/// another module on show is skipped for this one.
		/// </summary>
		public static void CheckModule(Func<bool> condition, string moduleName, bool onlyIfIncomplete = true)
		{
			TutorialSystem system = Instance;
			if (system == null || system.TutorialState != Module.EModuleState.eInProgress)
			{
				return;
			}

			Module module = system.GetModule(moduleName);
			if (module == null)
			{
				Debug.LogWarning("Tutorial module not found: " + moduleName);
				return;
			}

			if ((onlyIfIncomplete && module.Complete != 0) || system.currentModuleName == moduleName)
			{
				return;
			}

			if (condition != null && !condition())
			{
				return;
			}

			Module previous = system.GetModule(system.currentModuleName);
			if (previous != null)
			{
				foreach (ITutorial tutorialInterface in system.GetInterfaces())
				{
					tutorialInterface.OnTutorialSkip(previous);
				}
			}

			system.currentModuleName = module.Name;
			system.currentModuleSectionName = module.SectionName ?? string.Empty;
			system.OnModuleUpdate(module);
		}

		/// <summary>
		/// With an empty name: whether any module is on show. Otherwise whether that module is.
		/// </summary>
		public static bool IsModuleActive(string moduleName)
		{
			if (Instance == null)
			{
				return false;
			}

			if (string.IsNullOrEmpty(moduleName))
			{
				return !string.IsNullOrEmpty(Instance.currentModuleName);
			}
			return Instance.currentModuleName == moduleName;
		}

		public static bool IsModuleComplete(string moduleName)
		{
			Module module = Instance != null ? Instance.GetModule(moduleName) : null;
			return module != null && module.Complete != 0;
		}

		/// <summary>
		/// Whether the section of the module on show (or of the last one, between two modules of a
		/// section) is this one.
		/// </summary>
		public static bool IsModuleSectionActive(string sectionName)
		{
			return Instance != null && !string.IsNullOrEmpty(sectionName) && Instance.currentModuleSectionName == sectionName;
		}

		/// <summary>
		/// Whether the section has modules and all of them are complete.
		/// </summary>
		public static bool IsModuleSectionComplete(string sectionName)
		{
			if (Instance == null)
			{
				return false;
			}

			bool found = false;
			foreach (Module module in Instance.modules.Values)
			{
				if (module.SectionName == sectionName)
				{
					if (module.Complete == 0)
					{
						return false;
					}
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// Completes a module without showing it, and records it in PlayerPrefs under its name.
		/// </summary>
		public static void MarkModuleComplete(string moduleName)
		{
			Module module = Instance != null ? Instance.GetModule(moduleName) : null;
			if (module == null)
			{
				return;
			}

			module.Complete = 1;
			PlayerPrefs.SetInt(module.Name, module.Complete);
			Instance.lastCompletedModuleName = module.Name;
		}

		/// <summary>
		/// Sets the values ("%name" in the module's texts) the module's popup text is filled with.
		/// </summary>
		public static void SetLocalisedDictionary(string moduleName, Dictionary<string, string> dictionary)
		{
			Module module = Instance != null ? Instance.GetModule(moduleName) : null;
			if (module != null)
			{
				module.LocalisedDictionary = dictionary;
			}
		}

		/// <summary>
		/// Name of the module completed last; empty if none.
		/// </summary>
		public static string GetLastCompletedModule()
		{
			return Instance != null ? Instance.lastCompletedModuleName : string.Empty;
		}

		/// <summary>
		/// Name of the module on show; empty if none.
		/// </summary>
		public static string GetActiveModuleName()
		{
			return Instance != null ? Instance.currentModuleName : string.Empty;
		}

		private Module GetModule(string moduleName)
		{
			Module module = null;
			if (!string.IsNullOrEmpty(moduleName))
			{
				modules.TryGetValue(moduleName, out module);
			}
			return module;
		}

		/// <summary>
		/// A copy of the registered objects, without destroyed components, so callbacks may register.
		/// </summary>
		private List<ITutorial> GetInterfaces()
		{
			registeredInterfaces.RemoveAll(t => t is UnityEngine.Object && (UnityEngine.Object)t == null);
			return new List<ITutorial>(registeredInterfaces);
		}

		private static Dictionary<string, Module> LoadModules()
		{
			Dictionary<string, Module> loaded = new Dictionary<string, Module>();
			TextAsset asset = EncodedResources.instance != null ? EncodedResources.Load(TutorialDataPath) : null;
			if (asset == null)
			{
				Debug.LogError("Tutorial data not found: " + TutorialDataPath);
				return loaded;
			}

			Tutorials data = XMLManager.LoadXMLData<Tutorials>(asset.text);
			if (data != null && data.modules != null)
			{
				foreach (Module module in data.modules)
				{
					if (module.Popup == null)
					{
						module.Popup = new List<Popup>();
					}
					foreach (Popup popup in module.Popup)
					{
						if (popup.Buttons == null)
						{
							popup.Buttons = new List<Button>();
						}
					}
					loaded[module.Name] = module;
				}
			}
			return loaded;
		}
	}
}
