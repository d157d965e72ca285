/*
 * Turns one scenario JSON object into a metadata object through the static FromJson factory, which
 * reads each field by key into public fields. A non-numeric uniqId makes the whole call throw. The
 * two dates use a fixed invariant-culture format and are only logged when they fail to parse. Two
 * static lists pair category tags by position, and the visibility number is cast onto the enum
 * declared below.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Lightweight metadata wrapper for community scenario JSON payloads.
/// </summary>
public class CustomScenarioMetadata
{
    public long Id;
    public string Title;
    public string Description;
    public string IconUrl;
    public string[] Tags;
    public string Author;
    /// <summary>
    /// Stays at default(DateTime), which is DateTime.MinValue, when the JSON date is empty or fails
    /// to parse; DateUpdated behaves the same way.
    /// </summary>
    public DateTime DateCreated;
    public DateTime DateUpdated;
    public float Score;
    public int VoteUps;
    public int VoteDowns;
    public bool IsFeatured;
    public string UploadReason;
    public CustomScenarioVisibility Visibility;

    /// <summary>
    /// The month comes before the day and hours run 00 to 23, so day-first or 12-hour text fails
    /// ParseExact.
    /// </summary>
    public const string JsonDateFormat = "MM/dd/yyyy HH:mm:ss";

    /// <summary>
    /// Holds six entries in the same order as CategoryTagStrings, so index 2 is "Sci-Fi" here and
    /// "FE_Tag_Scifi" there.
    /// </summary>
    public static readonly List<string> CategoryTags = new List<string>
    {
        "Real Disease",
        "Horror",
        "Sci-Fi",
        "Humour",
        "Fantasy",
        "Unusual"
    };

    public static readonly List<string> CategoryTagStrings = new List<string>
    {
        "FE_Tag_Real_Disease",
        "FE_Tag_Horror",
        "FE_Tag_Scifi",
        "FE_Tag_Humour",
        "FE_Tag_Fantasy",
        "FE_Tag_Unusual"
    };

    public static CustomScenarioMetadata FromJson(JSONNode json)
    {
        var metadata = new CustomScenarioMetadata();

        // long.Parse throws on non-numeric text and nothing here catches it, so one bad identifier
        // fails the whole conversion.
        metadata.Id = long.Parse((string)json["uniqId"]);
        metadata.Title = json["title"];
        metadata.Description = json["description"];
        metadata.IconUrl = json["iconUrl"];

        var tagArray = json["tags"].AsArray;
        metadata.Tags = new string[tagArray.Count];
        for (var i = 0; i < tagArray.Count; i++)
        {
            metadata.Tags[i] = tagArray[i];
        }

        metadata.Author = json["author"];

        string dateCreatedString = json["dateCreated"];
        string dateUpdatedString = json["dateUpdated"];

        if (!string.IsNullOrEmpty(dateCreatedString))
        {
            try
            {
                metadata.DateCreated = DateTime.ParseExact(
                    dateCreatedString,
                    JsonDateFormat,
                    CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                Debug.LogError($"Could not parse DateCreated: '{dateCreatedString}' with format '{JsonDateFormat}' {e}");
            }
        }

        if (!string.IsNullOrEmpty(dateUpdatedString))
        {
            try
            {
                metadata.DateUpdated = DateTime.ParseExact(
                    dateUpdatedString,
                    JsonDateFormat,
                    CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                Debug.LogError($"Could not parse DateUpdated: '{dateUpdatedString}' with format '{JsonDateFormat}' {e}");
            }
        }

        metadata.Score = json["score"].AsFloat;
        metadata.VoteUps = json["voteUps"].AsInt;
        metadata.VoteDowns = json["voteDowns"].AsInt;
        // Any nonzero number counts as featured, so both 1 and 2 give true.
        metadata.IsFeatured = json["featured"].AsInt != 0;
        metadata.UploadReason = json["uploadReason"];
        // Enum members are numbered from 0 in declaration order, so 0 is Public, 1 is FriendsOnly
        // and 2 is Private.
        metadata.Visibility = (CustomScenarioVisibility)json["visibility"].AsInt;

        return metadata;
    }
}

/// <summary>Who the scenario server shows a scenario to (its "visibility" number).</summary>
public enum CustomScenarioVisibility
{
    Public,
    FriendsOnly,
    Private
}
