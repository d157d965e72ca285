/*
 * Wraps the Steamworks workshop calls for this game's items. Each query builds a handle,
 * optionally narrowed by search text and required tags, and Send dispatches it; its completion
 * copies each result's details, metadata and preview address into dictionaries keyed by published
 * file id, and the GetCached members read those, so they return defaults until a query has
 * returned the item. Initialise must run first: it sets the preview folder and, when Steam is
 * initialised, registers the download-result callback that DownloadFile depends on. Pending
 * downloads are held by id until that callback fires or CancelDownloads drops them.
 */
namespace BravoVel.UGC
{
    using Steamworks;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;

    /// <summary>
    /// The workshop's scenarios: queries of them (their details are kept, by id, for the
    /// GetCached... members), their previews (kept in the cache folder) and their downloads.
    /// </summary>
    public class SteamUGCHandler
    {
        /// <summary>
        /// The arrays are parallel, with index i describing the same item in each; totalResults
        /// counts the matches across all pages, not the array length.
        /// </summary>
        public delegate void OnUGCSteamDetailsQueryCompleted(ulong[] publishFileIds, string[] titles, string[] descriptions, uint[] voteUps, uint[] voteDowns, float[] scores, bool[] subscriptionStatuses, uint totalResults);

        /// <summary>
        /// Gets the results of the three Query...Content methods, which pass no callback of their
        /// own; when it is unset, those results are only cached.
        /// </summary>
        public OnUGCSteamDetailsQueryCompleted onUGCSteamDetailsQueryCompleted;

        /// <summary>
        /// Set by Initialise; DownloadPreviewFile keeps each preview here as the id followed by
        /// ".png".
        /// </summary>
        private string cachedPath;

        /// <summary>
        /// Written only in Send's completion, so an id queried twice keeps its latest result;
        /// Cached gives a default struct for ids not present here.
        /// </summary>
        private readonly Dictionary<ulong, SteamUGCDetails_t> cachedDetails = new Dictionary<ulong, SteamUGCDetails_t>();
        private readonly Dictionary<ulong, string> cachedMetaData = new Dictionary<ulong, string>();
        /// <summary>
        /// Holds only the items whose preview address could be read, which is what
        /// GetCachedPreviewHandle tests.
        /// </summary>
        private readonly Dictionary<ulong, string> cachedPreviewURLs = new Dictionary<ulong, string>();

        /// <summary>The downloads asked for and not yet done, with what to call when each is.</summary>
        private readonly Dictionary<ulong, Action<string, ulong, bool>> downloads = new Dictionary<ulong, Action<string, ulong, bool>>();

        /// <summary>
        /// Each CallResult stays referenced here until its completion runs and removes it, so it
        /// cannot be collected before the result arrives.
        /// </summary>
        private readonly List<CallResult<SteamUGCQueryCompleted_t>> queries = new List<CallResult<SteamUGCQueryCompleted_t>>();
        /// <summary>
        /// Kept in a field for the same reason; it stays null when Steam was not initialised, and
        /// then no download result ever arrives.
        /// </summary>
        private Callback<DownloadItemResult_t> downloadItemResult;

        /// <summary>Starts the platform where it is not yet, and keeps the previews in the folder.</summary>
        public void Initialise(string cachedPath)
        {
            this.cachedPath = cachedPath;
            Directory.CreateDirectory(cachedPath);
            if (SteamManager.Initialized)
            {
                downloadItemResult = Callback<DownloadItemResult_t>.Create(OnDownloadItemResult);
            }
        }

        /// <summary>
        /// Passed as both the creator and the consumer app id, so the queries match only this
        /// game's items.
        /// </summary>
        private static AppId_t AppId
        {
            get { return SteamUtils.GetAppID(); }
        }

        /// <summary>A page of the user's own items (with the search text and tags, where given).</summary>
        public void QueryFilteredUGCContent(EUserUGCList listType, EUserUGCListSortOrder sortOrder, string searchText, List<string> tags, uint page)
        {
            // The cast keeps the low 32 bits of the 64-bit Steam id, which is the account id the
            // user query needs.
            AccountID_t account = new AccountID_t((uint)SteamUser.GetSteamID().m_SteamID);
            Send(Filter(SteamUGC.CreateQueryUserUGCRequest(account, listType, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, sortOrder, AppId, AppId, page), searchText, tags), null);
        }

        /// <summary>A page of everyone's public items.</summary>
        public void QueryAllUGCContent(EUGCQuery queryType, string searchText, List<string> tags, bool matchAnyTag, uint page)
        {
            UGCQueryHandle_t handle = SteamUGC.CreateQueryAllUGCRequest(queryType, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, AppId, AppId, page);
            // With matchAnyTag set, the tags that Filter adds as required match an item that has
            // any of them; otherwise the item needs all of them.
            SteamUGC.SetMatchAnyTag(handle, matchAnyTag);
            Send(Filter(handle, searchText, tags), null);
        }

        public void QuerySelectedUGCContent(List<ulong> publishIds)
        {
            // An empty list sends a details query for zero items.
            PublishedFileId_t[] ids = publishIds.Select(id => new PublishedFileId_t(id)).ToArray();
            Send(SteamUGC.CreateQueryUGCDetailsRequest(ids, (uint)ids.Length), null);
        }

        /// <summary>The item's details are read again; done gets its id and metadata (none if it is gone).</summary>
        public void QueryItemMetaData(ulong publishId, Action<ulong[], string[], uint> done)
        {
            Send(SteamUGC.CreateQueryUGCDetailsRequest(new[] { new PublishedFileId_t(publishId) }, 1), done);
        }

        private static UGCQueryHandle_t Filter(UGCQueryHandle_t handle, string searchText, List<string> tags)
        {
            if (!string.IsNullOrEmpty(searchText))
            {
                SteamUGC.SetSearchText(handle, searchText);
            }
            // A null tag list adds no tags.
            foreach (string tag in tags ?? new List<string>())
            {
                SteamUGC.AddRequiredTag(handle, tag);
            }
            return handle;
        }

        /// <summary>
        /// Sends the query; its results are kept, then go to metaDataDone where given, else to
        /// onUGCSteamDetailsQueryCompleted. A failed query gives no results.
        /// </summary>
        private void Send(UGCQueryHandle_t handle, Action<ulong[], string[], uint> metaDataDone)
        {
            CallResult<SteamUGCQueryCompleted_t> query = CallResult<SteamUGCQueryCompleted_t>.Create();
            queries.Add(query);
            query.Set(SteamUGC.SendQueryUGCRequest(handle), (result, ioFailure) =>
            {
                queries.Remove(query);
                // On an I/O failure or any result other than OK the count is 0, so the loop is
                // skipped and the callback gets empty arrays and a total of 0.
                uint count = ioFailure || result.m_eResult != EResult.k_EResultOK ? 0 : result.m_unNumResultsReturned;
                List<SteamUGCDetails_t> found = new List<SteamUGCDetails_t>();
                List<string> metaData = new List<string>();
                for (uint i = 0; i < count; i++)
                {
                    SteamUGCDetails_t details;
                    string itemMetaData, previewURL;
                    // A result index that cannot be read is skipped, so the arrays may hold fewer
                    // entries than count.
                    if (SteamUGC.GetQueryUGCResult(result.m_handle, i, out details))
                    {
                        ulong id = details.m_nPublishedFileId.m_PublishedFileId;
                        // Metadata is read into a buffer of up to 5000 characters.
                        SteamUGC.GetQueryUGCMetadata(result.m_handle, i, out itemMetaData, 5000);
                        cachedDetails[id] = details;
                        cachedMetaData[id] = itemMetaData;
                        if (SteamUGC.GetQueryUGCPreviewURL(result.m_handle, i, out previewURL, 1024))
                        {
                            cachedPreviewURLs[id] = previewURL;
                        }
                        found.Add(details);
                        metaData.Add(itemMetaData);
                    }
                }
                // Released once every result has been read, since the results cannot be read
                // through the handle afterwards.
                SteamUGC.ReleaseQueryUGCRequest(result.m_handle);
                ulong[] ids = found.Select(d => d.m_nPublishedFileId.m_PublishedFileId).ToArray();
                // A page that returns no items reports a total of 0 even when the query succeeded,
                // for example a page past the last one.
                uint total = count == 0 ? 0 : result.m_unTotalMatchingResults;
                if (metaDataDone != null)
                {
                    metaDataDone(ids, metaData.ToArray(), total);
                }
                else if (onUGCSteamDetailsQueryCompleted != null)
                {
                    // Only the search-style callback receives titles, descriptions, votes and
                    // scores; the metadata callback receives ids and metadata only.
                    onUGCSteamDetailsQueryCompleted(ids, found.Select(d => d.m_rgchTitle).ToArray(), found.Select(d => d.m_rgchDescription).ToArray(),
                        found.Select(d => d.m_unVotesUp).ToArray(), found.Select(d => d.m_unVotesDown).ToArray(), found.Select(d => d.m_flScore).ToArray(),
                        ids.Select(IsInstalled).ToArray(), total);
                }
            });
        }

        /// <summary>
        /// True when GetItemInstallInfo finds the item on disk; this is the value passed as each
        /// item's subscription status.
        /// </summary>
        private static bool IsInstalled(ulong publishId)
        {
            ulong size;
            string folder;
            uint timeStamp;
            return SteamUGC.GetItemInstallInfo(new PublishedFileId_t(publishId), out size, out folder, 1024, out timeStamp);
        }

        /// <summary>The item's preview picture, from the cache folder or else from its address; nothing is called for an item without one.</summary>
        public void DownloadPreviewFile(ulong publishId, int priority, Action<byte[], ulong> done)
        {
            // For example, id 12345 is read from and written to "12345.png" in the cache folder.
            string cached = Path.Combine(cachedPath, publishId + ".png");
            string url;
            // The file is fetched only when it is not already cached and a query has supplied its
            // address; WebClient.DownloadFile waits until the file is written.
            if (!File.Exists(cached) && cachedPreviewURLs.TryGetValue(publishId, out url))
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(url, cached);
                }
            }
            if (File.Exists(cached))
            {
                // done runs before this method returns, with the whole file's bytes.
                done(File.ReadAllBytes(cached), publishId);
            }
        }

        /// <summary>Downloads the item; done gets the folder of its files once they are there, or null when the download fails (legacy items are not made any more).</summary>
        public void DownloadFile(ulong publishId, int priority, Action<string, ulong, bool> done)
        {
            // Registered before DownloadItem so that the result callback can find it; a second
            // request for the same id replaces the earlier callback.
            downloads[publishId] = done;
            // When Steam refuses to start the download, the entry is removed and done is not
            // called.
            if (!SteamUGC.DownloadItem(new PublishedFileId_t(publishId), true))
            {
                downloads.Remove(publishId);
            }
        }

        private void OnDownloadItemResult(DownloadItemResult_t result)
        {
            ulong id = result.m_nPublishedFileId.m_PublishedFileId;
            Action<string, ulong, bool> done;
            // Results for ids that were never requested here, or were cancelled, are ignored.
            if (!downloads.TryGetValue(id, out done))
            {
                return;
            }
            downloads.Remove(id);
            ulong size;
            string folder;
            uint timeStamp;
            // A failed download, or an item that is not found installed afterwards, gives done a
            // null folder; the bool passed to done is false in every case.
            if (result.m_eResult != EResult.k_EResultOK || !SteamUGC.GetItemInstallInfo(result.m_nPublishedFileId, out size, out folder, 1024, out timeStamp))
            {
                folder = null;
            }
            done(folder, id, false);
        }

        public void CancelDownloads()
        {
            // Only the pending callbacks are dropped and no Steam call is made, so later results
            // for these ids find no entry and are ignored.
            downloads.Clear();
        }

        /// <summary>The item's download done as a whole: 1 once it is all there, 0 before; null while nothing of it is known.</summary>
        public int? ItemDownloadProgress(ulong publishId)
        {
            ulong downloaded, total;
            // A total of 0 returns null rather than dividing; for example, 300 of 1000 bytes gives
            // 300 / 1000 = 0 in integer division, and 1000 of 1000 gives 1.
            if (!SteamUGC.GetItemDownloadInfo(new PublishedFileId_t(publishId), out downloaded, out total) || total == 0)
            {
                return null;
            }
            return (int)(downloaded / total);
        }

        /// <summary>
        /// Unknown ids give a default struct with null strings and zero numbers, which the getters
        /// below turn into empty strings, empty dates, an empty tag list, owner 0 or zero votes.
        /// </summary>
        private SteamUGCDetails_t Cached(ulong publishId)
        {
            SteamUGCDetails_t details;
            cachedDetails.TryGetValue(publishId, out details);
            return details;
        }

        private static string Date(uint time)
        {
            // A time of 0 counts as unknown; any other value is read as Unix seconds, converted to
            // local time and written as day/month/year hours:minutes.
            return time == 0 ? string.Empty : DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        public string GetCachedUGCFileTitle(ulong publishId)
        {
            return Cached(publishId).m_rgchTitle ?? string.Empty;
        }

        public string GetCachedUGCFileDescription(ulong publishId)
        {
            return Cached(publishId).m_rgchDescription ?? string.Empty;
        }

        public string GetCachedUGCFileCreatedDate(ulong publishId)
        {
            return Date(Cached(publishId).m_rtimeCreated);
        }

        public string GetCachedUGCFileUpdatedDate(ulong publishId)
        {
            return Date(Cached(publishId).m_rtimeUpdated);
        }

        /// <summary>None for an item that no query has found.</summary>
        public VisibilityStatus GetCachedUGCFileVisibility(ulong publishId)
        {
            // This check is needed because a default struct's visibility would otherwise fall into
            // one of the cases below.
            if (!cachedDetails.ContainsKey(publishId))
            {
                return VisibilityStatus.None;
            }
            switch (Cached(publishId).m_eVisibility)
            {
                case ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic:
                    return VisibilityStatus.Public;
                case ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityFriendsOnly:
                    return VisibilityStatus.FriendsOnly;
                default:
                    return VisibilityStatus.Private;
            }
        }

        public IList<string> GetCachedUGCTags(ulong publishId)
        {
            string tags = Cached(publishId).m_rgchTags;
            // Tags arrive as one comma-separated string and are split without trimming spaces.
            return string.IsNullOrEmpty(tags) ? new List<string>() : tags.Split(',').ToList();
        }

        public string GetCachedUGCMetaData(ulong publishId)
        {
            string metaData;
            return cachedMetaData.TryGetValue(publishId, out metaData) ? metaData : string.Empty;
        }

        /// <summary>The handle of the item's preview: 0 when it has none.</summary>
        public ulong GetCachedPreviewHandle(ulong publishId)
        {
            // A nonzero handle is the item's own id, since previews are cached and fetched by id.
            return cachedPreviewURLs.ContainsKey(publishId) ? publishId : 0;
        }

        public void GetCachedUGCFileAuthorName(ulong publishId, Action<string, ulong> done)
        {
            // done is called at once; an item no query has returned asks for the name of owner id
            // 0.
            done(SteamFriends.GetFriendPersonaName(new CSteamID(Cached(publishId).m_ulSteamIDOwner)), publishId);
        }

        /// <summary>done gets the id, the votes up and down, the reports (none are kept) and the score.</summary>
        public void GetCachedUGCPublishedItemVoteAndScoreDetails(ulong publishId, Action<ulong, int, int, int, float> done)
        {
            SteamUGCDetails_t details = Cached(publishId);
            // The unsigned vote counts are cast to int, and the reports argument is always 0.
            done(publishId, (int)details.m_unVotesUp, (int)details.m_unVotesDown, 0, details.m_flScore);
        }
    }
}
