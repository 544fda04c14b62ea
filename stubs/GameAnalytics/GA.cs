// A stand-in of the analytics SDK, not the SDK itself: only the classes and members that GA_User calls.
// The analytics server is not rebuilt: queued items stay in GA_Queue.Items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GA
{
    public static void LogWarning(string message) => Debug.Log(message);
}

public static class GA_Submit
{
    public enum CategoryType { GA_User }
}

public static class GA_ServerFieldTypes
{
    public enum FieldType
    {
        Gender, Birth_year, Friend_Count, Ios_id, Android_id, Platform, Device, Os, OsVersion, Sdk,
        InstallPublisher, InstallSite, InstallCampaign, InstallAdgroup, InstallAd, InstallKeyword, FacebookID, AndroidAdID
    }

    /// <summary>Each field's key: its name in lower case.</summary>
    public static readonly Dictionary<FieldType, string> Fields = Enum.GetValues<FieldType>().ToDictionary(f => f, f => f.ToString().ToLowerInvariant());
}

public static class GA_Queue
{
    public static readonly Queue<(Hashtable item, GA_Submit.CategoryType category)> Items = new Queue<(Hashtable, GA_Submit.CategoryType)>();

    /// <summary>Queues the item with its category; the caller's flag has no server to go to.</summary>
    public static void AddItem(Hashtable item, GA_Submit.CategoryType category, bool flag) => Items.Enqueue((item, category));
}
