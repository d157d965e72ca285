// Stand-in for the Steamworks SDK's workshop interface (SteamUGC): items kept in the shared folder's workshop/
// (SteamBackend.WorkshopFolder): <id>.json holds an item's details, <id>/ its content and <id>.png its preview.
// Queries page 50 items at a time; a download copies an item's content into the player's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
	public partial struct PublishedFileId_t
	{
		public ulong m_PublishedFileId;

		public PublishedFileId_t(ulong value) { m_PublishedFileId = value; }
	}

	public partial struct UGCUpdateHandle_t
	{
		public ulong m_UGCUpdateHandle;
	}

	public partial struct UGCQueryHandle_t
	{
		public ulong m_UGCQueryHandle;
	}

	public partial struct AccountID_t
	{
		public uint m_AccountID;

		public AccountID_t(uint value) { m_AccountID = value; }
	}

	public enum ERemoteStoragePublishedFileVisibility
	{
		k_ERemoteStoragePublishedFileVisibilityPublic = 0,
		k_ERemoteStoragePublishedFileVisibilityFriendsOnly = 1,
		k_ERemoteStoragePublishedFileVisibilityPrivate = 2,
	}

	public enum EWorkshopFileType
	{
		/// <summary>
		/// Only the community file type is defined here; the Steamworks enum has further workshop
		/// file types.
		/// </summary>
		k_EWorkshopFileTypeCommunity = 0,
	}

	public enum EUGCMatchingUGCType
	{
		/// <summary>
		/// Only item matching is defined here; the Steamworks enum has further matching types.
		/// </summary>
		k_EUGCMatchingUGCType_Items = 0,
	}

	public partial struct CreateItemResult_t
	{
		public EResult m_eResult;
		public PublishedFileId_t m_nPublishedFileId;
		public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;
	}

	public partial struct SubmitItemUpdateResult_t
	{
		public EResult m_eResult;
		public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;
		public PublishedFileId_t m_nPublishedFileId;
	}

	public partial struct DeleteItemResult_t
	{
		public EResult m_eResult;
		public PublishedFileId_t m_nPublishedFileId;
	}

	public partial struct SteamUGCQueryCompleted_t
	{
		public UGCQueryHandle_t m_handle;
		public EResult m_eResult;
		public uint m_unNumResultsReturned;
		public uint m_unTotalMatchingResults;
	}

	public partial struct DownloadItemResult_t
	{
		public AppId_t m_unAppID;
		public PublishedFileId_t m_nPublishedFileId;
		public EResult m_eResult;
	}

	public partial struct SteamUGCDetails_t
	{
		public PublishedFileId_t m_nPublishedFileId;
		public EResult m_eResult;
		public string m_rgchTitle;
		public string m_rgchDescription;
		public ulong m_ulSteamIDOwner;
		public uint m_rtimeCreated;
		public uint m_rtimeUpdated;
		public ERemoteStoragePublishedFileVisibility m_eVisibility;
		/// <summary>The tags, comma separated.</summary>
		public string m_rgchTags;
		public uint m_unVotesUp;
		public uint m_unVotesDown;
		public float m_flScore;
	}

	public static partial class SteamUGC
	{
		private const int PageSize = 50;

		private sealed class ItemRecord
		{
			public ulong Id { get; set; }
			public ulong Owner { get; set; }
			public string Title { get; set; } = "";
			public string Description { get; set; } = "";
			public string Metadata { get; set; } = "";
			public ERemoteStoragePublishedFileVisibility Visibility { get; set; } = ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate;
			public List<string> Tags { get; set; } = new List<string>();
			public uint Created { get; set; }
			public uint Updated { get; set; }
			public uint VotesUp { get; set; }
			public uint VotesDown { get; set; }
			public List<string> ChangeNotes { get; set; } = new List<string>();
		}

		/// <summary>An update being made: the item and the changes set on it, until it is submitted.</summary>
		private sealed class Update
		{
			public ulong Id;
			public List<Action<ItemRecord>> Changes = new List<Action<ItemRecord>>();
			public string Content, Preview;
		}

		private static ulong s_lastHandle;
		private static readonly Dictionary<ulong, Update> s_updates = new Dictionary<ulong, Update>();
		private static readonly Dictionary<ulong, Func<IEnumerable<ItemRecord>, IEnumerable<ItemRecord>>> s_queries = new Dictionary<ulong, Func<IEnumerable<ItemRecord>, IEnumerable<ItemRecord>>>();
		private static readonly Dictionary<ulong, List<ItemRecord>> s_results = new Dictionary<ulong, List<ItemRecord>>();
		private static readonly Dictionary<ulong, uint> s_pages = new Dictionary<ulong, uint>();
		private static readonly Dictionary<ulong, List<string>> s_anyTags = new Dictionary<ulong, List<string>>();

		private static string ItemFile(ulong id, string extension = ".json")
		{
			return Path.Combine(SteamBackend.WorkshopFolder, id + extension);
		}

		private static ItemRecord Read(ulong id)
		{
			return SteamBackend.SignedIn ? SteamBackend.ReadJson<ItemRecord>(ItemFile(id)) : null;
		}

		private static uint Now()
		{
			return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		private static string InstallFolder(ulong id)
		{
			return Path.Combine(Application.persistentDataPath, "workshop", id.ToString());
		}

		/// <summary>
		/// Both arguments are ignored. The id is not assigned by Steam's servers: it is the number
		/// of item files plus one, stepped past any file already taken, so a deleted item's id can
		/// be handed out again.
		/// </summary>
		public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType)
		{
			if (!SteamBackend.SignedIn)
			{
				return SteamAPI.QueueCallResult(new CreateItemResult_t { m_eResult = EResult.k_EResultFail }, true);
			}
			ulong id = SteamBackend.Locked(() =>
			{
				ulong next = (ulong)Directory.GetFiles(SteamBackend.WorkshopFolder, "*.json").Length + 1;
				while (File.Exists(ItemFile(next)))
				{
					next++;
				}
				SteamBackend.WriteJson(ItemFile(next), new ItemRecord { Id = next, Owner = SteamBackend.User.m_SteamID, Created = Now(), Updated = Now() });
				return next;
			});
			return SteamAPI.QueueCallResult(new CreateItemResult_t { m_eResult = EResult.k_EResultOK, m_nPublishedFileId = new PublishedFileId_t(id) });
		}

		public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID)
		{
			ulong handle = ++s_lastHandle;
			s_updates[handle] = new Update { Id = nPublishedFileID.m_PublishedFileId };
			return new UGCUpdateHandle_t { m_UGCUpdateHandle = handle };
		}

		private static bool Change(UGCUpdateHandle_t handle, Action<ItemRecord> change)
		{
			Update update;
			if (!s_updates.TryGetValue(handle.m_UGCUpdateHandle, out update))
			{
				return false;
			}
			update.Changes.Add(change);
			return true;
		}

		public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle)
		{
			return Change(handle, item => item.Title = pchTitle);
		}

		public static bool SetItemDescription(UGCUpdateHandle_t handle, string pchDescription)
		{
			return Change(handle, item => item.Description = pchDescription);
		}

		public static bool SetItemMetadata(UGCUpdateHandle_t handle, string pchMetaData)
		{
			return Change(handle, item => item.Metadata = pchMetaData);
		}

		public static bool SetItemVisibility(UGCUpdateHandle_t handle, ERemoteStoragePublishedFileVisibility eVisibility)
		{
			return Change(handle, item => item.Visibility = eVisibility);
		}

		public static bool SetItemTags(UGCUpdateHandle_t updateHandle, IList<string> pTags)
		{
			List<string> tags = pTags.ToList();
			return Change(updateHandle, item => item.Tags = tags);
		}

		/// <summary>The folder whose files become the item's content when the update is submitted.</summary>
		public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder)
		{
			Update update;
			if (!s_updates.TryGetValue(handle.m_UGCUpdateHandle, out update) || !Directory.Exists(pszContentFolder))
			{
				return false;
			}
			update.Content = pszContentFolder;
			return true;
		}

		public static bool SetItemPreview(UGCUpdateHandle_t handle, string pszPreviewFile)
		{
			Update update;
			if (!s_updates.TryGetValue(handle.m_UGCUpdateHandle, out update) || !File.Exists(pszPreviewFile))
			{
				return false;
			}
			update.Preview = pszPreviewFile;
			return true;
		}

		/// <summary>Writes the changes of an item the user owns; it fails for another user's item or one that is gone.</summary>
		public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote)
		{
			// Steam uploads an update in the background; here the changes, content folder and
			// preview are written before this call returns.
			Update update;
			s_updates.TryGetValue(handle.m_UGCUpdateHandle, out update);
			s_updates.Remove(handle.m_UGCUpdateHandle);
			ItemRecord item = update == null ? null : Read(update.Id);
			if (item == null || item.Owner != SteamBackend.User.m_SteamID)
			{
				return SteamAPI.QueueCallResult(new SubmitItemUpdateResult_t { m_eResult = EResult.k_EResultFail, m_nPublishedFileId = new PublishedFileId_t(update == null ? 0 : update.Id) });
			}
			foreach (Action<ItemRecord> change in update.Changes)
			{
				change(item);
			}
			if (!string.IsNullOrEmpty(pchChangeNote))
			{
				item.ChangeNotes.Add(pchChangeNote);
			}
			item.Updated = Now();
			if (update.Content != null)
			{
				string content = ItemFile(item.Id, "");
				if (Directory.Exists(content))
				{
					Directory.Delete(content, true);
				}
				CopyFolder(update.Content, content);
			}
			if (update.Preview != null)
			{
				File.Copy(update.Preview, ItemFile(item.Id, ".png"), true);
			}
			SteamBackend.WriteJson(ItemFile(item.Id), item);
			return SteamAPI.QueueCallResult(new SubmitItemUpdateResult_t { m_eResult = EResult.k_EResultOK, m_nPublishedFileId = new PublishedFileId_t(item.Id) });
		}

		/// <summary>Deletes an item the user owns, with its content.</summary>
		public static SteamAPICall_t DeleteItem(PublishedFileId_t nPublishedFileID)
		{
			ItemRecord item = Read(nPublishedFileID.m_PublishedFileId);
			if (item == null || item.Owner != SteamBackend.User.m_SteamID)
			{
				return SteamAPI.QueueCallResult(new DeleteItemResult_t { m_eResult = EResult.k_EResultFail, m_nPublishedFileId = nPublishedFileID });
			}
			File.Delete(ItemFile(item.Id));
			File.Delete(ItemFile(item.Id, ".png"));
			if (Directory.Exists(ItemFile(item.Id, "")))
			{
				Directory.Delete(ItemFile(item.Id, ""), true);
			}
			return SteamAPI.QueueCallResult(new DeleteItemResult_t { m_eResult = EResult.k_EResultOK, m_nPublishedFileId = nPublishedFileID });
		}

		// Queries: a filter over the items, run when the query is sent.

		private static UGCQueryHandle_t Query(uint page, Func<IEnumerable<ItemRecord>, IEnumerable<ItemRecord>> filter)
		{
			ulong handle = ++s_lastHandle;
			s_queries[handle] = filter;
			s_pages[handle] = Math.Max(page, 1);
			return new UGCQueryHandle_t { m_UGCQueryHandle = handle };
		}

		/// <summary>The items the account published, the newest first.</summary>
		public static UGCQueryHandle_t CreateQueryUserUGCRequest(AccountID_t unAccountID, EUserUGCList eListType, EUGCMatchingUGCType eMatchingUGCType, EUserUGCListSortOrder eSortOrder, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
		{
			// In Steamworks the list type, sort order, matching type and app ids choose the list
			// and its order; this stub ignores them. It always gives the account's own items,
			// matched on the low 32 bits of the owner id, newest first.
			return Query(unPage, items => items.Where(i => (uint)i.Owner == unAccountID.m_AccountID).OrderByDescending(i => i.Created));
		}

		/// <summary>The public items, the best voted first.</summary>
		public static UGCQueryHandle_t CreateQueryAllUGCRequest(EUGCQuery eQueryType, EUGCMatchingUGCType eMatchingeMatchingUGCTypeFileType, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
		{
			// The query type sets the ranking in Steamworks but is ignored here. Only public items
			// are kept, ordered by share of up votes: one with 3 up and 1 down (0.75) comes before
			// one with no votes (0).
			return Query(unPage, items => items.Where(i => i.Visibility == ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic).OrderByDescending(Score));
		}

		public static UGCQueryHandle_t CreateQueryUGCDetailsRequest(PublishedFileId_t[] pvecPublishedFileID, uint unNumPublishedFileIDs)
		{
			List<ulong> ids = pvecPublishedFileID.Take((int)unNumPublishedFileIDs).Select(p => p.m_PublishedFileId).ToList();
			return Query(1, items => items.Where(i => ids.Contains(i.Id)));
		}

		public static bool AddRequiredTag(UGCQueryHandle_t handle, string pTagName)
		{
			Func<IEnumerable<ItemRecord>, IEnumerable<ItemRecord>> filter;
			List<string> anyTags;
			if (s_anyTags.TryGetValue(handle.m_UGCQueryHandle, out anyTags))
			{
				anyTags.Add(pTagName);
				return true;
			}
			if (!s_queries.TryGetValue(handle.m_UGCQueryHandle, out filter))
			{
				return false;
			}
			s_queries[handle.m_UGCQueryHandle] = items => filter(items).Where(i => i.Tags.Contains(pTagName));
			return true;
		}

		/// <summary>With true, the query's required tags keep an item that carries any one of them.</summary>
		public static bool SetMatchAnyTag(UGCQueryHandle_t handle, bool bMatchAnyTag)
		{
			Func<IEnumerable<ItemRecord>, IEnumerable<ItemRecord>> filter;
			if (!s_queries.TryGetValue(handle.m_UGCQueryHandle, out filter))
			{
				return false;
			}
			if (!bMatchAnyTag)
			{
				return true;
			}
			List<string> anyTags = new List<string>();
			s_anyTags[handle.m_UGCQueryHandle] = anyTags;
			// Tags added before this call stay required one by one, and passing false never undoes
			// any-tag matching. In Steamworks the flag covers all required tags, whatever the
			// order of calls.
			s_queries[handle.m_UGCQueryHandle] = items => filter(items).Where(i => anyTags.Count == 0 || i.Tags.Any(anyTags.Contains));
			return true;
		}

		public static bool SetSearchText(UGCQueryHandle_t handle, string pSearchText)
		{
			Func<IEnumerable<ItemRecord>, IEnumerable<ItemRecord>> filter;
			if (!s_queries.TryGetValue(handle.m_UGCQueryHandle, out filter))
			{
				return false;
			}
			s_queries[handle.m_UGCQueryHandle] = items => filter(items).Where(i => (i.Title + " " + i.Description).IndexOf(pSearchText, StringComparison.OrdinalIgnoreCase) >= 0);
			return true;
		}

		public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t handle)
		{
			Func<IEnumerable<ItemRecord>, IEnumerable<ItemRecord>> filter;
			if (!SteamBackend.SignedIn || !s_queries.TryGetValue(handle.m_UGCQueryHandle, out filter))
			{
				return SteamAPI.QueueCallResult(new SteamUGCQueryCompleted_t { m_handle = handle, m_eResult = EResult.k_EResultFail }, true);
			}
			List<ItemRecord> all = filter(Directory.GetFiles(SteamBackend.WorkshopFolder, "*.json").Select(f => SteamBackend.ReadJson<ItemRecord>(f)).Where(i => i != null)).ToList();
			List<ItemRecord> page = all.Skip((int)(s_pages[handle.m_UGCQueryHandle] - 1) * PageSize).Take(PageSize).ToList();
			s_results[handle.m_UGCQueryHandle] = page;
			return SteamAPI.QueueCallResult(new SteamUGCQueryCompleted_t { m_handle = handle, m_eResult = EResult.k_EResultOK, m_unNumResultsReturned = (uint)page.Count, m_unTotalMatchingResults = (uint)all.Count });
		}

		private static ItemRecord Result(UGCQueryHandle_t handle, uint index)
		{
			List<ItemRecord> results;
			return s_results.TryGetValue(handle.m_UGCQueryHandle, out results) && index < results.Count ? results[(int)index] : null;
		}

		private static float Score(ItemRecord item)
		{
			return item.VotesUp + item.VotesDown > 0 ? (float)item.VotesUp / (item.VotesUp + item.VotesDown) : 0f;
		}

		public static bool GetQueryUGCResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t pDetails)
		{
			ItemRecord item = Result(handle, index);
			pDetails = item == null ? new SteamUGCDetails_t { m_eResult = EResult.k_EResultFail } : new SteamUGCDetails_t
			{
				m_nPublishedFileId = new PublishedFileId_t(item.Id), m_eResult = EResult.k_EResultOK, m_rgchTitle = item.Title,
				m_rgchDescription = item.Description, m_ulSteamIDOwner = item.Owner, m_rtimeCreated = item.Created, m_rtimeUpdated = item.Updated,
				m_eVisibility = item.Visibility, m_rgchTags = string.Join(",", item.Tags), m_unVotesUp = item.VotesUp, m_unVotesDown = item.VotesDown, m_flScore = Score(item),
			};
			return item != null;
		}

		public static bool GetQueryUGCMetadata(UGCQueryHandle_t handle, uint index, out string pchMetadata, uint cchMetadatasize)
		{
			ItemRecord item = Result(handle, index);
			// cchMetadatasize is ignored, so the text is never cut to the buffer size as it is in
			// Steamworks.
			pchMetadata = item == null ? "" : item.Metadata;
			return item != null;
		}

		/// <summary>The address of the item's preview (a file address here); false if it has none.</summary>
		public static bool GetQueryUGCPreviewURL(UGCQueryHandle_t handle, uint index, out string pchURL, uint cchURLSize)
		{
			ItemRecord item = Result(handle, index);
			// The address is a file URI of the local .png rather than a web address, and
			// cchURLSize is ignored.
			pchURL = item != null && File.Exists(ItemFile(item.Id, ".png")) ? new Uri(ItemFile(item.Id, ".png")).AbsoluteUri : "";
			return pchURL.Length > 0;
		}

		public static bool ReleaseQueryUGCRequest(UGCQueryHandle_t handle)
		{
			s_pages.Remove(handle.m_UGCQueryHandle);
			s_results.Remove(handle.m_UGCQueryHandle);
			s_anyTags.Remove(handle.m_UGCQueryHandle);
			return s_queries.Remove(handle.m_UGCQueryHandle);
		}

		// Downloads: the content is copied into the player's data folder; DownloadItemResult_t follows.

		public static bool DownloadItem(PublishedFileId_t nPublishedFileID, bool bHighPriority)
		{
			// Steam only starts a download and reports DownloadItemResult_t when it ends. Here the
			// content is copied before returning, and bHighPriority is ignored.
			ItemRecord item = Read(nPublishedFileID.m_PublishedFileId);
			if (item == null || !Directory.Exists(ItemFile(item.Id, "")))
			{
				return false;
			}
			string folder = InstallFolder(item.Id);
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			CopyFolder(ItemFile(item.Id, ""), folder);
			SteamAPI.QueueCallback(new DownloadItemResult_t { m_unAppID = SteamUtils.GetAppID(), m_nPublishedFileId = nPublishedFileID, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
		{
			pchFolder = InstallFolder(nPublishedFileID.m_PublishedFileId);
			bool installed = Directory.Exists(pchFolder);
			punSizeOnDisk = installed ? (ulong)new DirectoryInfo(pchFolder).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
			// The timestamp is the install folder's last write time, where Steamworks gives the
			// item's last update time. pchFolder is set even when nothing is installed.
			punTimeStamp = installed ? (uint)new DateTimeOffset(Directory.GetLastWriteTimeUtc(pchFolder)).ToUnixTimeSeconds() : 0;
			return installed;
		}

		public static bool GetItemDownloadInfo(PublishedFileId_t nPublishedFileID, out ulong punBytesDownloaded, out ulong punBytesTotal)
		{
			uint time;
			string folder;
			bool installed = GetItemInstallInfo(nPublishedFileID, out punBytesTotal, out folder, 260, out time);
			// No download is ever in progress here: both counts are the installed size, or 0 when
			// nothing is installed.
			punBytesDownloaded = punBytesTotal;
			return installed;
		}

		private static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
			}
			foreach (string dir in Directory.GetDirectories(from))
			{
				CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
			}
		}
	}
}
