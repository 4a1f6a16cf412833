/*
 * Builds single UI components on bare GameObjects and checks their behaviour. It covers AlphaPanel
 * clamping, which AuthorityIconController badge is shown, and ScrollbarAutoHide toggling its bar
 * as content size changes across Engine.Step calls. It also covers which CountryCamera becomes the
 * instance and whether TooltipObject's tag property writes its serialized field.
 */
using UnityEngine;
using Xunit;

public class WidgetTests : Scene
{
    [Fact]
    public void AlphaPanelKeepsThePanelAlphaWithinZeroAndOne()
    {
        var go = new GameObject("Panel");
        UIPanel panel = go.AddComponent<UIPanel>();
        AlphaPanel alphaPanel = go.AddComponent<AlphaPanel>();

        // Clamping happens on set. 1.4 reaches the panel as 1, -0.2 reads back from the AlphaPanel
        // itself as 0, and 0.5 passes through unchanged.
        alphaPanel.alpha = 1.4f;
        Assert.Equal(1f, panel.alpha);
        alphaPanel.alpha = -0.2f;
        Assert.Equal(0f, alphaPanel.alpha);
        alphaPanel.alpha = 0.5f;
        Assert.Equal(0.5f, panel.alpha);
    }

    /// <summary>
    /// Both 5 and -1 are expected to show index 1, the Normal badge. Every other badge is hidden,
    /// and exactly one Rotate trigger is sent to the Animator.
    /// </summary>
    [Theory]
    [InlineData(5, 1)]
    [InlineData(-1, 1)]
    public void AuthorityIconShowsTheBadgeOfTheDifficultyModuloFour(int difficulty, int shown)
    {
        var go = new GameObject("Authority");
        Animator animator = go.AddComponent<Animator>();
        var badges = new[] { new GameObject("Casual"), new GameObject("Normal"), new GameObject("Brutal"), new GameObject("MegaBrutal") };
        AuthorityIconController icon = Make<AuthorityIconController>(c =>
        {
            c.CasualBadge = badges[0];
            c.NormalBadge = badges[1];
            c.BrutalBadge = badges[2];
            c.MegaBrutalBadge = badges[3];
        }, go);

        icon.UpdateSelectedDifficulty(difficulty);

        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i == shown, badges[i].activeSelf);
        }
        Assert.Equal(new[] { "Rotate" }, animator.mTriggers);
    }

    /// <summary>
    /// The bar watches the draggable on the content object. The child label is returned so a test
    /// can resize it, and the panel is returned so a test can inspect its onChange.
    /// </summary>
    private static (ScrollbarAutoHide, UIPanel, UILabel, GameObject) ScrollList(bool vertical, bool horizontal)
    {
        var content = new GameObject("Content");
        UIPanel panel = content.AddComponent<UIPanel>();
        UIDraggablePanel draggable = content.AddComponent<UIDraggablePanel>();
        UILabel item = new GameObject("Item").AddComponent<UILabel>();
        item.transform.parent = content.transform;
        var bar = new GameObject("ScrollBar");
        ScrollbarAutoHide autoHide = Make<ScrollbarAutoHide>(c =>
        {
            c.contents = draggable;
            c.scrollbarElements = new[] { bar };
            c.vertical = vertical;
            c.horizontal = horizontal;
        });
        return (autoHide, panel, item, bar);
    }

    [Fact]
    public void ScrollbarShowsOnlyWhileTheContentOverflowsAWatchedAxis()
    {
        var (_, panel, item, bar) = ScrollList(vertical: true, horizontal: false);

        // A 300-high item overflows the vertically watched list and shows the bar, and shrinking
        // it to 50 hides the bar again.
        item.height = 300;
        Engine.Step();
        Assert.True(bar.activeSelf);

        item.height = 50;
        Engine.Step();
        Assert.False(bar.activeSelf);

        // Overflow on the axis the bar does not watch keeps it hidden.
        item.width = 500;
        Engine.Step();
        Assert.False(bar.activeSelf);
    }

    [Fact]
    public void ScrollbarStopsListeningWhenDestroyed()
    {
        var (autoHide, panel, item, bar) = ScrollList(vertical: true, horizontal: false);
        Engine.Step();
        Assert.False(bar.activeSelf);

        // After destruction the panel's onChange is expected to be null, so the component no
        // longer listens. An overflowing item then leaves the bar hidden.
        Object.Destroy(autoHide);
        item.height = 300;
        Engine.Step();

        Assert.Null(panel.onChange);
        Assert.False(bar.activeSelf);
    }

    [Fact]
    public void CountryCameraIsTheLastOneAwakened()
    {
        CountryCamera first = new GameObject("First").AddComponent<CountryCamera>();
        Assert.Same(first, CountryCamera.instance);

        GameObject later = new GameObject("Later");
        // Unity does not run Awake on an inactive object until it is activated, so the second
        // camera only takes over instance when its object is switched on.
        later.SetActive(false);
        CountryCamera second = later.AddComponent<CountryCamera>();
        Assert.Same(first, CountryCamera.instance);

        later.SetActive(true);
        Assert.Same(second, CountryCamera.instance);
    }

    [Fact]
    public void TooltipTagIsTheSerializedField()
    {
        TooltipObject tooltip = new GameObject("Tooltip").AddComponent<TooltipObject>();
        TooltipBase asBase = tooltip;

        // A value set through the base-class property must land in the serialized localisationTag
        // field and read back the same through the base.
        asBase.LocalisationTag = "IG_Days";

        Assert.Equal("IG_Days", tooltip.localisationTag);
        Assert.Equal("IG_Days", asBase.LocalisationTag);
    }
}
