/*
 * Defines the data model for tutorial content read with XmlSerializer. A Tutorials root holds
 * Module elements, each Module holds Popup elements, and each Popup holds Button elements. The
 * enums give the allowed values for their type fields. Enum fields are matched by member name in
 * the XML, and members marked XmlIgnore are filled at runtime rather than read from the file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace BravoVel.Tutorial
{
	public enum PopupType
	{
		Major,
		Minor,
		Description,
		Feeding,
		Cure,
		Quiz,
		Disease,
		Feed,
		Chat,
		Treat,
		MoveToSleep,
		Start,
		Havens,
		Dead,
		FavouriteUX,
		FavouriteDone,
		Exiting,
		Nomination,
		CureNotice,
		ControllerInput,
		ControllerTitle,
		ControllerPopup,
		NaturalCure,
		MinorBlue,
		MinorRed
	}

	public enum ButtonType
	{
		Ok,
		Close,
		Cancel,
		Fill,
		Patch,
		Textbook,
		Invalid,
		Students,
		Patches,
		Enrol,
		Gift,
		AddFavourite,
		Yes,
		No,
		Exit
	}

	/// <summary>
	/// Members carry explicit numbers, so int casts map 0 to Start through 3 to Nudge.
	/// </summary>
	public enum ModuleType
	{
		Start = 0,
		Complete = 1,
		FirstTime = 2,
		Nudge = 3
	}

	public enum ModuleOrder
	{
		Global,
		Local,
		Popup
	}

	public enum PopupClick
	{
		Trigger,
		Close
	}

	public enum LinkType
	{
		Link,
		Section,
		HiddenAchievement,
		DismissAll,
		ReSync,
		Next,
		Tutorial
	}

	[XmlRoot("Tutorials")]
	public class Tutorials
	{
		/// <summary>
		/// Each repeated Module element under the root becomes one list entry, in document order.
		/// </summary>
		[XmlElement("Module")] public List<Module> modules;
	}

	public class Module
	{
		[XmlElement("SectionName")] public string SectionName { get; set; }
		[XmlElement("Name")] public string Name { get; set; }
		[XmlElement("ModuleOrder")] public ModuleOrder Order { get; set; }
		[XmlElement("Link")] public LinkType LinkType { get; set; }
		[XmlElement("ModuleType")] public ModuleType Type { get; set; }
		/// <summary>
		/// XmlElement on a list means Popup elements repeat directly inside Module with no wrapping
		/// list element; Button inside Popup works the same way.
		/// </summary>
		[XmlElement("Popup")] public List<Popup> Popup { get; set; }
		/// <summary>
		/// Nullable, so a module with no Achievement element keeps null.
		/// </summary>
		[XmlElement("Achievement")] public EAchievement? Achievement { get; set; }

		/// <summary>
		/// Runtime-only progress value that the serializer never reads from or writes to the XML.
		/// </summary>
		[XmlIgnore] public int Complete { get; set; }

		/// <summary>
		/// Runtime-only text lookup; the serializer must skip it because XmlSerializer cannot
		/// handle Dictionary types.
		/// </summary>
		[XmlIgnore] public Dictionary<string, string> LocalisedDictionary { get; set; }

		/// <summary>
		/// States of the tutorial, as int constants so TutorialSystem.TutorialState (an int) compares with both.
		/// </summary>
		public static class EModuleState
		{
			public const int eNotStarted = 0;
			public const int eInProgress = 1;
			public const int eComplete = 2;
		}
	}

	public class Popup
	{
		[XmlElement("PopupType")] public PopupType PopupType { get; set; }
		[XmlElement("Description")] public string Description { get; set; }
		[XmlElement("SCDescription")] public string SCDescription { get; set; }
		[XmlElement("ControllerDigitalAction1")] public string ControllerDigitalAction1 { get; set; }
		[XmlElement("ControllerDigitalAction2")] public string ControllerDigitalAction2 { get; set; }
		[XmlElement("ControllerDigitalAction3")] public string ControllerDigitalAction3 { get; set; }
		[XmlElement("ControllerDigitalAction4")] public string ControllerDigitalAction4 { get; set; }
		[XmlElement("ControllerAnalogAction")] public string ControllerAnalogAction { get; set; }
		[XmlElement("Title")] public string Title { get; set; }
		[XmlElement("Button")] public List<Button> Buttons { get; set; }
		/// <summary>
		/// A missing DismissTimeout element leaves this at 0.
		/// </summary>
		[XmlElement("DismissTimeout")] public int DismissTimeout { get; set; }
	}

	public class Button
	{
		[XmlElement("Description")] public string Description { get; set; }
		[XmlElement("ButtonType")] public ButtonType ButtonType { get; set; }
	}
}
