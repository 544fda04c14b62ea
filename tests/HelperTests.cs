using System.Collections;
using Xunit;

/// <summary>The calls that need no scene: the MD5 helper and the analytics new-user record.</summary>
public class HelperTests
{
    [Fact]
    public void Md5SumGivesTheKnownDigest() => Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));

    [Fact]
    public void NewUserQueuesOnlyTheFieldsSuppliedAndNothingWhenNoneIs()
    {
        GA_Queue.Items.Clear();
        new GA_User().NewUser(GA_User.Gender.Unknown, null, null);
        Assert.Empty(GA_Queue.Items);

        // A birth year of 0 is left out; a friend count of 0 and an empty platform are kept.
        new GA_User().NewUser(GA_User.Gender.Female, 0, 0, null, null, "", null, null, null, null, null);
        (Hashtable item, GA_Submit.CategoryType category) = Assert.Single(GA_Queue.Items);
        Assert.Equal(GA_Submit.CategoryType.GA_User, category);
        Assert.Equal(3, item.Count);
        Assert.Equal('F', item[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender]]);
        Assert.Equal("0", item[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count]]);
        Assert.Equal("", item[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform]]);
    }
}
