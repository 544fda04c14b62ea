/*
 * Builds a new-user analytics event from whichever fields are given. Each NewUser overload passes
 * its arguments to CreateNewUser and fills the fields it does not take with null. CreateNewUser
 * puts each present value into a Hashtable, keyed by the server name that
 * GA_ServerFieldTypes.Fields gives for its field type. It queues the table with GA_Queue under the
 * GA_User category. If no field is present, it logs a warning and queues nothing.
 */
using System.Collections;

public class GA_User
{
    public enum Gender {Unknown = 0, Male = 1, Female = 2}

    /// <summary>
    /// Sends only gender, birth year and friend count; every other field is null.
    /// </summary>
    public void NewUser(GA_User.Gender gender, int? birth_year, int? friend_count)
    {
        CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// The install fields and facebookID are null here, and android_adID is passed in the last
    /// slot.
    /// </summary>
    public void NewUser(GA_User.Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string android_adID)
    {
        CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, null, null, null, null, null, null, null, android_adID);
    }

    /// <summary>
    /// Takes every field and passes them through unchanged.
    /// </summary>
    public void NewUser(GA_User.Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID)
    {
        CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, installPublisher, installSite, installCampaign, installAdgroup, installAd, installKeyword, facebookID, android_adID);
    }

    private void CreateNewUser(GA_User.Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID)
    {
        Hashtable hashtable = new Hashtable();

        // Gender is stored as the char 'M' or 'F'. Unknown adds no gender entry at all.
        if (gender.Equals(Gender.Male))
        {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
        }
        else if (gender.Equals(Gender.Female))
        {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
        }

        // A birth year of 0 counts as missing, so it is left out.
        if (birth_year.HasValue && birth_year.Value != 0) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
        }
        // A friend count of 0 is still sent, unlike a birth year of 0. The value goes in as its
        // decimal text.
        if (friend_count.HasValue) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
        }
        // This and the following checks add a string field only when it is not null. An empty
        // string is still added.
        if (ios_id != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
        }
        if (android_id != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
        }
        if (platform != null) { 
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
        }
        if (device != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
        }
        if (os != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
        }
        if (osVersion != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
        }
        if (sdk != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
        }
        if (installPublisher != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);
        }
        if (installSite != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);
        }
        if (installCampaign != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);
        }
        if (installAdgroup != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);
        }
        if (installAd != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);
        }
        if (installKeyword != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);
        }
        if (facebookID != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], facebookID);
        }
        if (android_adID != null) {
            hashtable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID], android_adID);
        }

        // If the gender is Unknown and every other field is missing, the table is empty and the
        // method returns without queueing.
        if (hashtable.Count == 0) {
            GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
            return;
        }

        GA_Queue.AddItem(hashtable, GA_Submit.CategoryType.GA_User, false);
    }
}
