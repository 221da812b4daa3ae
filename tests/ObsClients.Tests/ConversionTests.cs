using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class ConversionTests
{
    [Fact]
    public void FindItemBySourceNameIgnoresCaseAndTakesTheFirstMatch()
    {
        SceneItem first = new SceneItem { SourceName = "Cam", ItemId = 1 };
        SceneItemList list = new SceneItemList { Items = new List<SceneItem> { first, new SceneItem { SourceName = "cam", ItemId = 2 } } };

        Assert.Same(first, list.FindItemBySourceName("CAM"));
        Assert.Null(list.FindItemBySourceName("Mic"));
        Assert.Null(new SceneItemList().FindItemBySourceName("Cam"));
    }

    [Fact]
    public void ASceneItemListBecomesASessionWithGroupChildrenNestedAndScaleDefaultingToOne()
    {
        SceneItem child = new SceneItem { SourceName = "Logo", ItemId = 3, SceneItemTransform = new Transform { Width = 10 } };
        SceneItem group = new SceneItem
        {
            SourceName = "Overlay", GroupFlag = true, ItemId = 2, SourceNameValue = "Live",
            SceneItemTransform = new Transform { Alignment = 5, ScaleX = 2 },
            ChildItems = new List<SceneItem> { child },
        };
        SceneItemList list = new SceneItemList { Items = new List<SceneItem> { group } };

        SessionState state = list.ToSessionState("Live");

        EntryData entry = state.Entries.Single();
        Assert.Equal("Live", state.Name);
        Assert.Equal("Overlay", entry.SourceName);
        Assert.Equal("Live", entry.ParentGroupName);
        Assert.Equal(5, entry.Transform.Alignment);
        Assert.Equal(2d, entry.Transform.ScaleX);
        Assert.Equal(1d, entry.Transform.ScaleY);
        Assert.Equal("Logo", entry.GroupChildren.Single().SourceName);
        Assert.Equal(10d, entry.GroupChildren.Single().Transform.Width);
    }

    [Fact]
    public void AVersion4SceneBecomesASessionWithGroupChildrenAlsoListedFlat()
    {
        PageResult page = new PageResult(JObject.Parse(
            "{\"name\":\"Live\",\"sources\":[{\"name\":\"Overlay\",\"type\":\"group\",\"id\":2,\"cx\":100,\"cy\":50,\"render\":true," +
            "\"groupChildren\":[{\"name\":\"Logo\",\"type\":\"image_source\",\"id\":3,\"locked\":true}]}]}"));

        SessionState state = page.ToSceneTreeFromCollection();

        Assert.Equal(new[] { "Overlay", "Logo" }, state.Entries.Select(e => e.SourceName));
        EntryData group = state.Entries[0];
        Assert.Equal("group", group.InputKind);
        Assert.Equal(100d, group.Transform.Width);
        Assert.True(group.Enabled);
        Assert.Same(state.Entries[1], group.GroupChildren.Single());
        Assert.Equal("Overlay", state.Entries[1].ParentGroupName);
        Assert.True(state.Entries[1].Locked);
        Assert.Equal(3, state.Entries[1].ItemId);
    }

    [Fact]
    public void AFilterBecomesARecord()
    {
        FilterInfo filter = new FilterInfo { FilterName = "Blur", FilterEnabled = true, FilterKind = "blur_filter", FilterSettings = new JObject { ["size"] = 4 } };

        Record record = filter.ToSourceInfo();

        Assert.Equal("Blur", record.Name);
        Assert.True(record.Enabled);
        Assert.Equal("blur_filter", record.Type);
        Assert.Equal(4, record.Settings.Value<int>("size"));
    }
}
