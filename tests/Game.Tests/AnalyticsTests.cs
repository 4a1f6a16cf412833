/*
 * Wires Analytics to a GoogleAnalytics component and an options version of 1.2.3, then checks that
 * a screen and two events are sent with the PC prefix and that system info is logged.
 */
using UnityEngine;
using Xunit;

public class AnalyticsTests : Scene
{
    [Fact]
    public void EventsAreSentWithThePlatformPrefixAndTheGameVersion()
    {
        Make<COptionsManager>(c => c.version = "1.2.3");
        GoogleAnalytics ga = new GameObject("GA").AddComponent<GoogleAnalytics>();
        Make<Analytics>(c => c.ga = ga);

        Analytics.Event("MainMenu");
        Analytics.Event("Click", "Classic");
        Analytics.Event("Score", 42);

        Assert.Equal("1.2.3", ga.appVersion);
        Assert.Contains("System Info:", log.ToString());
        Assert.Equal(new[] { "screen PC MainMenu", "event PC Click = Classic", "event PC Score = 42" }, ga.mHits);
    }
}
