// The info pages of the earlier app, placed with `add`.
using Xunit;

namespace Game.Tests
{
    public class InfoTests
    {
        [Fact]
        public void MarkersItinerariesAndTheUnlockListComeFromTheResources()
        {
            var play = Play.FirstRun();
            // The first-run unlocks are made before the parser is added, and those unlocks are
            // what the restart below reads back.
            play.Do("add LockedContentManager", "call LockedContentManager.UnlockContentsAtFirstRun", "add mKMLParser");
            Assert.Contains("GetNodeByName = [E001SP, 41.1683, 14.8862]", play.Do("call mKMLParser.GetNodeByName E001SP"));
            // The list controller is added after the itinerary manager, and one second later shows
            // a total of 7 with 6 on the slider.
            string page = play.Do("add mItinerariManager", "add InfoCircleListController", "wait 1", "show");
            Assert.Contains("TotalCounterLabel: Tot. 7", page);
            Assert.Contains("SliderCounterLabel: 6", page);
            Assert.Contains("UXProgressBarDescription: 12 to the next level", play.Do("add MainSceneController", "wait 4", "show"));

            // The restart runs on the same save folder, so E010GI is still unlocked once the
            // manager is added again.
            play = play.Restart();
            play.Do("wait 5", "add LockedContentManager");
            Assert.Contains("IsUnlockedContentItem = True", play.Do("call LockedContentManager.IsUnlockedContentItem E010GI"));
        }
    }
}
