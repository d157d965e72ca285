using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BravoVel.UGC;
using Newtonsoft.Json;
using Steamworks;
using UnityEngine;

/// <summary>
/// Publishing: a local scenario's publish data (kept beside it, in "ScenarioData/&lt;file name&gt;/publish.json"),
/// its item on the workshop (its files, title, description, metadata, tags and visibility) and the
/// studio's upload of a public scenario to the scenario server, from which the game's community
/// scenarios list reads it.
/// </summary>
public partial class ScenarioCreatorAPI
{
	public delegate void VoidDelegate();

	/// <summary>Called after each successful publish or republish.</summary>
	public VoidDelegate onScenarioUpdated;

	/// <summary>Called after each failed publish or republish.</summary>
	public VoidDelegate onScenarioPublishFailed;

	/// <summary>Called after a publish with whether the user must first accept the workshop's legal agreement.</summary>
	public Action<bool> onUGCWorkshopLegalAgreement;

	/// <summary>The visibility a scenario gets when it is first published.</summary>
	public VisibilityStatus defaultPublishVisibility = VisibilityStatus.Public;

	/// <summary>The file and workshop item of the latest publish, unpublish or visibility change, which the studio's upload sends.</summary>
	private string publishingFileName;
	private ulong publishingId;

	private SteamUGCHandler ugcHandler;
	private readonly List<object> pendingCalls = new List<object>();

	public SteamUGCHandler steamUGCHandler
	{
		get
		{
			if (ugcHandler == null)
			{
				ugcHandler = new SteamUGCHandler();
				ugcHandler.Initialise(ImportScenarioScreen.SteamUGCCachedPath);
			}
			return ugcHandler;
		}
	}

	#region Local publish data

	private string PublishFile(string fileName)
	{
		return Path.Combine(GetScenarioDataPath(), fileName, "publish.json");
	}

	public PublishData DefaultPublishData()
	{
		return new PublishData();
	}

	/// <summary>The local scenario's publish data (the default for one never published); null if there is no such scenario.</summary>
	public PublishData LocalLoadPublish(string fileName)
	{
		if (!LocalExists(fileName))
		{
			return null;
		}
		string path = PublishFile(fileName);
		return File.Exists(path) ? JsonConvert.DeserializeObject<PublishData>(File.ReadAllText(path)) : DefaultPublishData();
	}

	public void LocalSavePublish(string fileName, PublishData data)
	{
		string path = PublishFile(fileName);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonConvert.SerializeObject(data));
		if (fileName == currentlyEditingScenarioFileName)
		{
			exportPublishData = data;
		}
	}

	public bool IsLocalFilePublished(string fileName)
	{
		PublishData data = LocalLoadPublish(fileName);
		return data != null && !string.IsNullOrEmpty(data.publishId);
	}

	public bool IsLocalFileVisibility(string fileName, VisibilityStatus status)
	{
		PublishData data = LocalLoadPublish(fileName);
		return data != null && data.visibility == status;
	}

	/// <summary>A local scenario's files; path is the folder that holds it, empty for the local scenarios.</summary>
	public ExportData LocalLoadExport(string fileName, string path)
	{
		return ReadFolder(string.IsNullOrEmpty(path) ? LocalFolder(fileName) : Path.Combine(path, fileName));
	}

	#endregion

	#region Workshop

	private static ulong PublishId(PublishData data)
	{
		ulong id;
		return data != null && ulong.TryParse(data.publishId, out id) ? id : 0;
	}

	/// <summary>Waits for a call's result, kept until it comes.</summary>
	private void Await<T>(SteamAPICall_t call, Action<T, bool> done)
	{
		CallResult<T> result = CallResult<T>.Create();
		pendingCalls.Add(result);
		result.Set(call, (param, ioFailure) =>
		{
			pendingCalls.Remove(result);
			done(param, ioFailure);
		});
	}

	/// <summary>
	/// Puts the local scenario on the workshop: a new item the first time (made public), else its
	/// item is updated with the change note. done gets the item's id, whether it worked and whether
	/// the item is the user's own.
	/// </summary>
	public void RemotePublishAndUpdate(string fileName, ExportData data, string comment, Action<ulong, bool, bool> done)
	{
		PublishData publish = LocalLoadPublish(fileName) ?? DefaultPublishData();
		if (!SteamManager.Initialized)
		{
			PublishFinished(PublishId(publish), false, true, done);
			return;
		}
		if (PublishId(publish) != 0)
		{
			UpdateItem(fileName, publish, data, comment, done);
			return;
		}
		Await<CreateItemResult_t>(SteamUGC.CreateItem(SteamUtils.GetAppID(), EWorkshopFileType.k_EWorkshopFileTypeCommunity), (result, ioFailure) =>
		{
			if (ioFailure || result.m_eResult != EResult.k_EResultOK)
			{
				PublishFinished(0, false, true, done);
				return;
			}
			publish.publishId = result.m_nPublishedFileId.m_PublishedFileId.ToString();
			publish.ownerID = SteamUser.GetSteamID().m_SteamID;
			publish.visibility = defaultPublishVisibility;
			publish.isDeleted = false;
			LocalSavePublish(fileName, publish);
			UpdateItem(fileName, publish, data, comment, done);
		});
	}

	private void UpdateItem(string fileName, PublishData publish, ExportData data, string comment, Action<ulong, bool, bool> done)
	{
		ulong id = PublishId(publish);
		ScenarioInformation info = ScenarioInformation.Parse(data.scenarioDataText, LocalFolder(fileName));
		UGCUpdateHandle_t handle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), new PublishedFileId_t(id));
		SteamUGC.SetItemTitle(handle, info.scenTitle ?? fileName);
		SteamUGC.SetItemDescription(handle, info.scenDescription ?? "");
		SteamUGC.SetItemMetadata(handle, data.metaDataText ?? "");
		SteamUGC.SetItemTags(handle, Tags(publish));
		SteamUGC.SetItemVisibility(handle, WorkshopVisibility(publish.visibility));
		SteamUGC.SetItemContent(handle, LocalFolder(fileName));
		string[] icons = Directory.GetFiles(LocalFolder(fileName), "*.png");
		if (icons.Length > 0)
		{
			SteamUGC.SetItemPreview(handle, icons[0]);
		}
		Await<SubmitItemUpdateResult_t>(SteamUGC.SubmitItemUpdate(handle, comment), (result, ioFailure) =>
		{
			bool worked = !ioFailure && result.m_eResult == EResult.k_EResultOK;
			if (worked)
			{
				publish.hasPublished = 1;
				LocalSavePublish(fileName, publish);
				publishingFileName = fileName;
				publishingId = id;
				if (publish.onDataUpdated != null)
				{
					publish.onDataUpdated(publish);
				}
				if (onUGCWorkshopLegalAgreement != null)
				{
					onUGCWorkshopLegalAgreement(result.m_bUserNeedsToAcceptWorkshopLegalAgreement);
				}
			}
			PublishFinished(id, worked, publish.ownerID == SteamUser.GetSteamID().m_SteamID, done);
		});
	}

	private void PublishFinished(ulong id, bool worked, bool isMyFile, Action<ulong, bool, bool> done)
	{
		done(id, worked, isMyFile);
		VoidDelegate finished = worked ? onScenarioUpdated : onScenarioPublishFailed;
		if (finished != null)
		{
			finished();
		}
	}

	/// <summary>The scenario's category tag, then its languages.</summary>
	private static List<string> Tags(PublishData publish)
	{
		List<string> tags = new List<string>();
		if (!string.IsNullOrEmpty(publish.categoryTag) && publish.categoryTag != "None")
		{
			tags.Add(publish.categoryTag);
		}
		tags.AddRange(publish.languageTags);
		return tags;
	}

	private static ERemoteStoragePublishedFileVisibility WorkshopVisibility(VisibilityStatus status)
	{
		switch (status)
		{
			case VisibilityStatus.Public:
				return ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic;
			case VisibilityStatus.FriendsOnly:
				return ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityFriendsOnly;
			default:
				return ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate;
		}
	}

	/// <summary>The metadata of the published scenario's workshop item (none if it is gone).</summary>
	public void RemoteMetaDataImport(string fileName, Action<ulong[], string[], uint> done)
	{
		steamUGCHandler.QueryItemMetaData(PublishId(LocalLoadPublish(fileName)), done);
	}

	/// <summary>Changes the workshop item's visibility; done as for RemotePublishAndUpdate.</summary>
	public void RemoteUpdateVisibility(string fileName, VisibilityStatus status, ExportData data, Action<ulong, bool, bool> done)
	{
		PublishData publish = LocalLoadPublish(fileName);
		ulong id = PublishId(publish);
		UGCUpdateHandle_t handle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), new PublishedFileId_t(id));
		SteamUGC.SetItemVisibility(handle, WorkshopVisibility(status));
		Await<SubmitItemUpdateResult_t>(SteamUGC.SubmitItemUpdate(handle, ""), (result, ioFailure) =>
		{
			bool worked = !ioFailure && result.m_eResult == EResult.k_EResultOK;
			if (worked)
			{
				publish.visibility = status;
				LocalSavePublish(fileName, publish);
				publishingFileName = fileName;
				publishingId = id;
			}
			done(id, worked, publish.ownerID == SteamUser.GetSteamID().m_SteamID);
		});
	}

	/// <summary>Deletes the workshop item; the scenario is then unpublished (its tags and translation dates stay).</summary>
	public void RemoteUnpublish(string fileName, Action<ulong, bool, bool> done)
	{
		PublishData publish = LocalLoadPublish(fileName);
		ulong id = PublishId(publish);
		Await<DeleteItemResult_t>(SteamUGC.DeleteItem(new PublishedFileId_t(id)), (result, ioFailure) =>
		{
			bool worked = !ioFailure && result.m_eResult == EResult.k_EResultOK;
			if (worked)
			{
				publish.publishId = "";
				publish.visibility = VisibilityStatus.None;
				publish.isDeleted = true;
				LocalSavePublish(fileName, publish);
				publishingFileName = fileName;
				publishingId = id;
			}
			done(id, worked, publish.ownerID == SteamUser.GetSteamID().m_SteamID);
		});
	}

	#endregion

	#region Scenario server

	/// <summary>Sends the latest published scenario to the scenario server; done gets whether it took it.</summary>
	public void ElvotixPublishAndUpdate(MonoBehaviour runner, Action<bool> done)
	{
		runner.StartCoroutine(ElvotixUpload(done));
	}

	/// <summary>Tells the scenario server the latest changed scenario's visibility: only public ones stay in its list.</summary>
	public void ElvotixUpdateVisibility(MonoBehaviour runner, Action done)
	{
		runner.StartCoroutine(ElvotixUpload(delegate (bool worked) { done(); }));
	}

	/// <summary>
	/// The upload: the scenario's id and visibility and, for a public one, its metadata and its
	/// files zipped in the form the game plays them (scenario, disease, events and strings, with its icons).
	/// </summary>
	private IEnumerator ElvotixUpload(Action<bool> done)
	{
		PublishData publish = LocalExists(publishingFileName) ? LocalLoadPublish(publishingFileName) : null;
		VisibilityStatus visibility = publish == null ? VisibilityStatus.None : publish.visibility;
		WWWForm form = new WWWForm();
		form.AddField("id", publishingId.ToString());
		form.AddField("visibility", visibility.ToString());
		if (visibility == VisibilityStatus.Public)
		{
			ExportData data = ReadLocal(publishingFileName);
			ScenarioInformation info = ScenarioInformation.Parse(data.scenarioDataText, LocalFolder(publishingFileName));
			Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
			AddFile(files, Scenario.ScenarioFileName, data.scenarioDataText);
			AddFile(files, Scenario.DiseaseFileName, DiseaseValuesText(data.diseaseDataText));
			AddFile(files, Scenario.EventsFileName, data.eventDataText);
			AddFile(files, Scenario.StringsFileName, data.uiStringsDataText);
			foreach (string icon in Directory.GetFiles(LocalFolder(publishingFileName), "*.png"))
			{
				files[Path.GetFileName(icon)] = File.ReadAllBytes(icon);
			}
			form.AddField("metadata", JsonConvert.SerializeObject(new Dictionary<string, object>
			{
				{ "title", info.scenTitle ?? publishingFileName }, { "description", info.scenDescription ?? "" },
				{ "author", SteamFriends.GetPersonaName() }, { "tags", Tags(publish) },
			}));
			form.AddField("file", Convert.ToBase64String(ZipUtils.ZipFiles(files)));
		}
		WWW upload = new WWW(CustomScenarioClient.BaseUrl + "_publish", form);
		yield return upload;
		done(string.IsNullOrEmpty(upload.error));
	}

	/// <summary>
	/// The disease's own values of a diseaseDataText, without its traits: the game reads a
	/// scenario's disease file as the disease's "key:value" lines, and its traits from the disease type.
	/// </summary>
	private static string DiseaseValuesText(string text)
	{
		int traits = text == null ? -1 : text.IndexOf(":\n");
		return traits < 0 ? text : text.Substring(0, text.LastIndexOf('\n', traits) + 1);
	}

	private static void AddFile(Dictionary<string, byte[]> files, string name, string text)
	{
		if (text != null)
		{
			files[name + ".txt"] = Encoding.UTF8.GetBytes(text);
		}
	}

	#endregion
}
