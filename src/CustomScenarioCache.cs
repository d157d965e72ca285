/*
 * Downloads custom scenarios into one folder per ID on disk and loads them as Scenario objects.
 * The coroutine Load gets a download or update request from CustomScenarioClient, follows the URL
 * in the JSON reply to a zip, unpacks it through SaveDownloadedScenario into the GetPath folder,
 * and then passes the loaded Scenario, or null, to its callback. _Cache lives only in memory for
 * the session, while GetCachedIDs reads the folders on disk.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

/* Downloading new scenarios to client device. Also manages local cache. */
public static class CustomScenarioCache {
    /// <summary>
    /// Maps a scenario ID to the dateUpdated value from the server, stored after a successful save;
    /// an entry makes Load send an update request instead of a download request.
    /// </summary>
    private static Dictionary<long, string> _Cache = new Dictionary<long, string>();
    private static Dictionary<int, byte[]> _IconCache = new Dictionary<int, byte[]>();


    /// <summary>
    /// Only folder names that parse as a long are counted, so other folders are skipped; the set is
    /// empty if the root folder does not exist.
    /// </summary>
    public static HashSet<long> GetCachedIDs() {
        HashSet<long> Result = new HashSet<long>();
        string Directory = GetDirectory();
        if(System.IO.Directory.Exists(Directory)) {
            string[] IDs = System.IO.Directory.GetDirectories(Directory);
            for(int i = 0; i < IDs.Length; ++i) {
                long id = 0;
                if(long.TryParse(Path.GetFileName(IDs[i]), out id)) {
                    Result.Add(id);
                }
            }
        }
        return Result;
    }

    public static void Delete(long scenarioId) {
        System.IO.Directory.Delete(GetPath(scenarioId), true);
    }

    public static IEnumerator Load(long scenarioId, System.Action<Scenario> onLoaded) {
        string BasePath = GetPath(scenarioId);

        bool IsCached = _Cache.ContainsKey(scenarioId);

        UnityWebRequest Request;
        if(IsCached) {
            Request = CustomScenarioClient.MakeUpdateRequest(scenarioId, _Cache[scenarioId]);
        }
        else {
            Request = CustomScenarioClient.MakeDownloadRequest(scenarioId);
        }

        yield return Request.SendWebRequest();

        if(Request.isDone && string.IsNullOrEmpty(Request.error)) {
            JSONNode Json = JSON.Parse(Request.downloadHandler.text);
            // The update reply is read for updateUrl and the first-download reply for downloadUrl;
            // if the value is empty or missing, no zip is fetched.
            string DownloadUrl = Json[IsCached ? "updateUrl" : "downloadUrl"];
            if(!string.IsNullOrEmpty(DownloadUrl)) {
                Request = UnityWebRequest.Get(DownloadUrl);

                yield return Request.SendWebRequest();

                // The date is recorded only after the zip has unpacked to at least one file, so a
                // failed first download leaves IsCached false and onLoaded receives null.
                if(Request.isDone && string.IsNullOrEmpty(Request.error) && SaveDownloadedScenario(BasePath, Request.downloadHandler.data)) {
                    _Cache[scenarioId] = Json["dateUpdated"];
                    IsCached = true;
                }
            }
        }

        Scenario Result = null;
        if(IsCached) {
            string ScenarioId_str = scenarioId.ToString();
            Result = Scenario.LoadScenario(ScenarioId_str, false, true, BasePath);
            if(Result != null) {
                Result.scenarioInformation.id = ScenarioId_str;
                Result.isOfficial = false;

                // Yields one frame at a time, so onLoaded is not called while iconsLoading is
                // above zero.
                while(Result.iconsLoading > 0) {
                    yield return null;
                }
            }
        }

        onLoaded(Result);
    }

    public static byte[] GetIcon(string url) {
        int Key = url.GetHashCode();
        if(_IconCache.ContainsKey(Key)) {
            return _IconCache[Key];
        }
        else {
            return null;
        }
    }

    public static void CacheIcon(byte[] icon, string url) {
        _IconCache[url.GetHashCode()] = icon;
    }

    /// <summary>
    /// Writes each entry flat into BasePath because Path.GetFileName drops folder parts, so entries
    /// with the same name overwrite each other. Returns true only if at least one file was written;
    /// errors are logged rather than thrown.
    /// </summary>
    private static bool SaveDownloadedScenario(string BasePath, byte[] zipData) {
        bool Result = false;
        try {
            System.IO.Directory.CreateDirectory(BasePath);

            bool Extracted = false;
            foreach(KeyValuePair<string, byte[]> fileInfo in ZipUtils.UnzipFiles(zipData)) {
                Extracted = true;
                File.WriteAllBytes(Path.Combine(BasePath, Path.GetFileName(fileInfo.Key)), fileInfo.Value);
            }
            Result = Extracted;
        }
        catch(IOException e) {
            Debug.LogError("IO error saving custom scenario: " + e.Message);
        }
        catch(SharpZipBaseException e) {
            Debug.LogError("Zip error saving custom scenario: " + e.Message);
        }
        catch(System.UnauthorizedAccessException e) {
            Debug.LogError("Zip error saving custom scenario: " + e.Message);
        }
        catch(System.Exception e) {
            Debug.LogError("Other exception: " + e);
        }
        return Result;
    }

    public static string GetDirectory() {
        return Path.Combine(Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Elvotix Creations"), "Plague Inc. Evolved"), "Scenario Cache Mobile");
    }

    public static string GetPath(long scenarioId) {
        // The trailing separator lets callers append file names directly; for example, ID 42 gives
        // the cache root, then 42, then a separator.
        return Path.Combine(GetDirectory(), scenarioId.ToString()) + Path.DirectorySeparatorChar;
    }

    /// <summary>
    /// Finds matching local files in a scenario's save folder.
    /// </summary>
    /// <param name="savename">A scenario name.</param>
    /// <param name="extension">File extension (".png" or ".txt").</param>
    /// <returns>Filenames matching the extension.</returns>
    public static string[] GetLocalFiles(string savename, string extension = ".txt") {
        // Keeps only the last path part, so the search stays one level below the cache root; that
        // folder must exist or GetFileSystemEntries throws.
        savename = Path.GetFileName(savename);

        string[] localFiles = Directory.GetFileSystemEntries(Path.Combine(GetDirectory(), savename), "*" + extension);
        for(int i = 0; i < localFiles.Length; ++i) {
            localFiles[i] = Path.GetFileName(localFiles[i]);
        }
        return localFiles;
    }
}
