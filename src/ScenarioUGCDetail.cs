/*
 * Holds one workshop scenario's details for display and JSON storage. Set fills most fields from
 * the handler's cached data at once, while the author name and vote figures arrive through
 * callbacks that call onUpdate; displayText formats a summary line and calls onComplete once title
 * and author are known.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using System.Linq;
using BravoVel.UGC;

[JsonObject(MemberSerialization.OptOut)]
public class ScenarioUGCDetail {

	public ulong id;
	public string title;
	public int voteUps;
	public int voteDowns;
	public float score;
	public VisibilityStatus visibility;
	public string dateUpdated;
	public ulong previewImageId;
	public string author;
	public IDictionary<string, string> metaData;
	public IList<string> tags;
	public string description;
	/// <summary>
	/// Returns the first tag found in CSCategoryTags.categoryTags, or null when none matches.
	/// </summary>
	[JsonIgnore] public string categoryTag { get { return tags.FirstOrDefault(t => CSCategoryTags.categoryTags.Any (c => c == t)); } }
	[JsonIgnore] public Action onUpdate;
	[JsonIgnore] public Action onComplete;


	[JsonIgnore]
	public string displayText {
		get {
			// This fires on every read while both strings are non-empty, not just the first.
			if (onComplete != null && !string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(author)) {
				onComplete();
			}
			// An id of 0 omits the publishID part, leaving only title and author.
			return (id == 0 ? string.Empty : "<b>publishID:</b> " + id) + "  <b>title:</b> " + title + "  <b>author:</b> " + author;
		}
	}

	public void Set(SteamUGCHandler steamUGCHandler, ulong publishId, uint priority = 0) {
		id = publishId;
		title = steamUGCHandler.GetCachedUGCFileTitle(publishId);
		visibility = steamUGCHandler.GetCachedUGCFileVisibility(publishId);
		dateUpdated = steamUGCHandler.GetCachedUGCFileUpdatedDate(publishId);
		tags = steamUGCHandler.GetCachedUGCTags(publishId) as List<string>;
		description = steamUGCHandler.GetCachedUGCFileDescription(publishId);
		metaData = MetaDataManager.StringToMetaData(steamUGCHandler.GetCachedUGCMetaData(publishId));
		previewImageId = steamUGCHandler.GetCachedPreviewHandle(publishId);
		author = string.Empty;
		steamUGCHandler.GetCachedUGCFileAuthorName(publishId, delegate (string _author, ulong _publishId) {
			// Ignores a reply for an id other than the current one, in case Set was called again
			// before this callback ran.
			if (id != _publishId) { return; }
			author = _author;
    		if(onUpdate != null) onUpdate();
		});
		voteUps = 0;
		voteDowns = 0;
		score = 0f;
		steamUGCHandler.GetCachedUGCPublishedItemVoteAndScoreDetails(publishId, delegate (ulong _publishId, int _voteUps, int _voteDowns, int _reports, float _score) {
			if (id != _publishId) { return; }
			voteUps = _voteUps;
			voteDowns = _voteDowns;
			score = _score;
			if(onUpdate != null) onUpdate();
		});
	}

}
