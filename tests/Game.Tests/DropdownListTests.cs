/*
 * Checks lists that fill a UIDropdownPopupList on start: Fill makes the filling component, sets
 * its public list field by reflection because T is known only as a Component, and steps one frame
 * so the filling runs before the asserts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DropdownListTests : Scene
{
    private static UIDropdownPopupList Fill<T>() where T : Component, new()
    {
        UIDropdownPopupList list = new GameObject("List").AddComponent<UIDropdownPopupList>();
        Make<T>(c => typeof(T).GetField("list").SetValue(c, list));
        Engine.Step();
        return list;
    }

    /// <summary>
    /// Default rows are 20 apart going down, so the fourth sits at -60; choosing a row logs it
    /// after "This is cool: ".
    /// </summary>
    [Fact]
    public void GameModeListFillsOnStartAndLogsTheChoice()
    {
        UIDropdownPopupList list = Fill<ListGameModeTypes>();

        Assert.Equal(new[] { "Main Game", "Speed Run", "Official Scenarios", "Custom Scenarios" }, list.items.Select(i => i.text));
        Assert.Equal(new[] { 0f, -20f, -40f, -60f }, list.items.Select(i => i.y));

        Assert.True(list.Select(2));
        Assert.Equal("Official Scenarios", list.value);
        Assert.Contains("This is cool: Official Scenarios", log.ToString());
    }

    /// <summary>
    /// Rows 0 and 2 cannot be chosen, so Select returns false, the value stays null and nothing is
    /// logged.
    /// </summary>
    [Fact]
    public void HeadersAndUnselectableElementsCannotBeChosen()
    {
        UIDropdownPopupList list = Fill<ListBugCategories>();

        Assert.False(list.Select(0));
        Assert.False(list.Select(2));
        Assert.Null(list.value);
        Assert.DoesNotContain("This is cool", log.ToString());

        Assert.True(list.Select(1));
        Assert.Equal("Choice 1", list.value);
    }

    /// <summary>
    /// With itemHeight 10 the tenth row sits at -90, nine rows of 10 below the first, once the
    /// single frame has been stepped.
    /// </summary>
    [Fact]
    public void ListsWaitForTheEndOfTheFrameToReposition()
    {
        UIDropdownPopupList list = new GameObject("List").AddComponent<UIDropdownPopupList>();
        list.itemHeight = 10f;
        Make<ListResolutions>(c => c.list = list);
        Engine.Step();

        Assert.Equal(10, list.items.Count);
        Assert.Equal(new[] { "16:9", "1920x1080" }, list.items.Take(2).Select(i => i.text));
        Assert.Equal(-90f, list.items[9].y);
    }

    [Fact]
    public void PlagueAndRankListsShowLocalisedChoices()
    {
        Assert.Equal("Bacteria", Fill<ListPlagueTypes>().items[0].text);
        Assert.Equal(new[] { "Local", "Global", "Friends" }, Fill<ListRankTypes>().items.Select(i => i.text));
    }
}
