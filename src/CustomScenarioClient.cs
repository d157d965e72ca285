/*
 * Builds GET requests for the scenario server: download, update check, rating, paged list queries,
 * and a paged list of given IDs. The requests are returned unsent, and callers such as
 * CustomScenarioCache.Load send them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/* Basic requests to the scenario server for scenario downloads and votes. */
public static class CustomScenarioClient {
    public const string BaseUrl = "http://s.ndemiccreations.com/plague/scenarios";

    public static UnityWebRequest MakeDownloadRequest(long scenarioId) {
        return UnityWebRequest.Get("http://s.ndemiccreations.com/plague/scenarios_download?id=" + scenarioId);
    }

    public static UnityWebRequest MakeUpdateRequest(long scenarioId, string dateUpdated) {
        return UnityWebRequest.Get("http://s.ndemiccreations.com/plague/scenarios_play?id=" + scenarioId + "&dateUpdated=" + UnityWebRequest.EscapeURL(dateUpdated));
    }

    public static UnityWebRequest MakeVoteRequest(long scenarioId, int vote) {
        return UnityWebRequest.Get("http://s.ndemiccreations.com/plague/scenarios_rate?id=" + scenarioId + "&rating=" + vote);
    }

    public static UnityWebRequest MakeQueryRequest(CustomScenarioBrowserMode mode, int currentPage, int pageSize, string search = null, string category = null, string language = null) {
        // The query string is built by concatenation; search, category and language are
        // URL-escaped and left out when null or empty.
        string key = BaseUrl;
        key += "?count=" + pageSize;

        if(!string.IsNullOrEmpty(search)) {
            key += "&search=" + UnityWebRequest.EscapeURL(search);
        }

        // The offset skips earlier pages: page 3 with pageSize 20 gives from=40, and page 1 or
        // lower adds no from at all.
        if(currentPage > 1) {
            key += "&from=" + ((currentPage - 1) * pageSize);
        }

        string platform = "windows";
        key += "&platform=" + platform;

        switch(mode) {
            case CustomScenarioBrowserMode.Featured:
                key += "&tab=featured";
                break;
            case CustomScenarioBrowserMode.New:
                key += "&tab=new";
                break;
            case CustomScenarioBrowserMode.All:
                key += "&tab=all";
                break;
        }

        if(!string.IsNullOrEmpty(category)) {
            key += "&category=" + UnityWebRequest.EscapeURL(category);
        }

        if(!string.IsNullOrEmpty(language)) {
            key += "&language=" + UnityWebRequest.EscapeURL(language);
        }

        return UnityWebRequest.Get(key);
    }

    public static UnityWebRequest MakeFixedListRequest(int currentPage, int pageSize, IEnumerable<long> ids) {
        string key = BaseUrl;
        key += "?count=" + pageSize;

        if(currentPage > 1) {
            key += "&from=" + ((currentPage - 1) * pageSize);
        }

        // IDs are joined with commas and the last comma is trimmed, so 5 and 7 give ids=5,7; an
        // empty sequence leaves ids empty.
        key += "&ids=";
        foreach(long id in ids) {
            key += id.ToString() + ",";
        }
        key = key.TrimEnd(',');

        return UnityWebRequest.Get(key);
    }
}

/// <summary>The scenario server's lists: the ones it features, the newest first, or all of them.</summary>
public enum CustomScenarioBrowserMode {
    Featured,
    New,
    All
}
