// The main page carousels, level select, unlock with gems.
using System;
using System.Collections;
using Xunit;

namespace Game.Tests
{
    public class MainTests
    {
        // A finished first run whose save files get gems, unlocked contents and a Moon level 1 record through the
        // game's own MyDataManager; a second start on that folder, then the main page.
        static Play MainPage(int gems, string[] unlocked, int score = 0, int stars = 0)
        {
            Play first = Play.FirstRun();
            // Values go into MyDataManager's static fields by reflection. The game's own save
            // calls then write them, so the restart loads them as it would a real save.
            Type data = first.Session.Type("MyDataManager");
            object resources = data.GetField("playerResources").GetValue(null);
            resources.GetType().GetField("gems").SetValue(resources, gems);
            var contents = (IList)Field(data.GetField("unlockedContentList").GetValue(null), "contentList");
            // Each unlocked entry is a two-string array: the content ID, then the current UTC time
            // as text.
            foreach (string id in unlocked) contents.Add(new[] { id, DateTime.UtcNow.ToString() });
            // A record is made only for a positive score, so the default 0 leaves the high-score
            // list empty.
            if (score > 0)
            {
                // Fills a Moon level-index-0 record at 100% complete with the given score and
                // stars.
                object record = Activator.CreateInstance(first.Session.Type("ActualScore"));
                foreach (var (name, value) in new (string, object)[] { ("PlanetName", "Moon"), ("LevelNumber", 0), ("score", score), ("levelStars", stars), ("percentComplete", 100f) })
                    record.GetType().GetField(name).SetValue(record, value);
                ((IList)Field(data.GetField("highScore").GetValue(null), "HighScoreList")).Add(record);
            }
            // All three saves must run before Restart, or the second session would start without
            // these values.
            first.Do("call MyDataManager.SavePlayerResources", "call MyDataManager.SaveUnlockedContentListData", "call MyDataManager.SaveHighscore");
            Play p = first.Restart();
            p.Do("wait 5", "call m_AppController.BTN_MainMenu MainPageState", "wait 3");
            return p;
        }

        /// <summary>
        /// Reads a public instance field by name. GetField gives null for an unknown name, so a
        /// misspelt name fails with a NullReferenceException.
        /// </summary>
        static object Field(object o, string name) => o.GetType().GetField(name).GetValue(o);

        /// <summary>
        /// Counts non-overlapping occurrences by splitting: "a[X]b[X]" split on "[X]" gives three
        /// parts, so 2.
        /// </summary>
        static int Count(string text, string part) => text.Split(part).Length - 1;

        [Fact]
        public void MainPageShowsTheCarouselsAndPlaysTheLastUnlockedLevelOfThePlanet()
        {
            // A 500 score with 2 stars on Moon level index 0, ring Avatar@1 and level indexes 1
            // and 2 unlocked, and no gems.
            var p = MainPage(0, new[] { "Avatar@1", "PlanetLevel@0_1", "PlanetLevel@0_2" }, 500, 2);
            string page = p.Do("show");
            Assert.Contains("PlanetName: Moon", page);
            Assert.Contains("RingName: Comet", page);
            Assert.Contains("ScoreText: 500", page);
            Assert.DoesNotContain("error", p.Do("call PlanetsScrollingItemsGenerator.UpdateScrollingItems", "call AvatarsScrollingItemsGenerator.UpdateScrollingItems"));
            Assert.Equal("0.1", p.Get("UIScrollingItemSlot.FillPercentage"));
            Assert.Contains("GetPlanetPrefabByStringID = null", p.Do("call mPlanetsList.GetPlanetPrefabByStringID Planet_2"));
            // Two RingNext clicks move from ring slot 0 to slot 2, which is not unlocked and shows
            // its price of 38,400.
            Assert.Contains("RingPrice: 38,400", p.Do("click RingNext", "click RingNext", "wait 1", "show"));

            // With a locked ring shown, PlayButton stays on the main page and brings the carousel
            // back to slot 1, whose ring is unlocked.
            p.Do("click PlayButton", "wait 1");
            Assert.Equal("MainPageState", p.Get("AppStatesManager.currentState"));
            Assert.Equal("1", p.Get("MainGameSceneController.SelectedRingSlot"));

            // The second click starts level index 2, the last unlocked Moon level, with ring 1,
            // and picks the Moon's level asset bundle.
            p.Do("click PlayButton", "wait 1");
            Assert.Equal("GamePageState", p.Get("AppStatesManager.currentState"));
            Assert.Equal("2", p.Get("AppStatesManager.gamePageState.ActualLevelNumber"));
            Assert.Equal("1", p.Get("AppStatesManager.gamePageState.SelectedAvatarIndex"));
            Assert.Equal("AssetBundle moonlevelsassets", p.Get("AppStatesManager.levelSelectPageState.PlanetLevelsAssetBundle"));
            // The selected ring slot was saved, so the new session reads 1 back.
            Play again = p.Restart();
            again.Do("wait 2");
            Assert.Equal("1", again.Get("MyDataManager.playerData.AvatarSlotSelected"));
        }

        [Fact]
        public void LevelSelectListsTheLevelsAndUnlocksRingsAndLevelsWithGems()
        {
            // Starts with 13,100 gems, nothing unlocked, and a 1,234 score with 3 stars on level
            // index 0.
            var p = MainPage(13100, new string[0], 1234, 3);
            // The ring costs 12,800, which leaves 13,100 - 12,800 = 300 gems. Buying it also
            // selects it.
            Assert.Contains("GemsToUnlock: 12,800", p.Do("click RingLock", "wait 1", "show"));
            p.Do("click UnlockButton", "wait 4");
            Assert.Equal("300", p.Get("MyDataManager.playerResources.gems"));
            Assert.Equal("1", p.Get("MyDataManager.playerData.AvatarSlotSelected"));
            Assert.Contains("RingName: Nova", p.Do("show"));

            // All 10 levels are listed, but only the first has a play button. It shows its score
            // with a thousands separator and its 3 stars.
            string levels = p.Do("click PlanetLevels", "wait 3", "show");
            Assert.Equal("LevelSelectPageState", p.Get("AppStatesManager.currentState"));
            Assert.Equal(10, Count(levels, "LevelNumber_TMP"));
            Assert.Equal(1, Count(levels, "[PlayLevelButton]"));
            Assert.Contains("LevelScoreText_TMP: 1,234", levels);
            Assert.Equal("3", p.Get("PlayLevelItemManager.totalStars"));
            Assert.Equal("True", p.Get("PlayLevelItemManager.Star_3.gameObject.activeSelf"));

            // Level 2 (index 1) costs 100, and buying it adds a second play button.
            string window = p.Do("click UnlockLevelButton", "wait 1", "show");
            Assert.Contains("GemsToUnlock: 100", window);
            Assert.Contains("Unlock level 2 now with gems.", window);
            Assert.Equal(2, Count(p.Do("click UnlockButton", "wait 4", "show"), "[PlayLevelButton]"));
            p.Do("call LevelSelectSceneController.PlayLevel_BTN 1", "wait 1");
            Assert.Equal("GamePageState", p.Get("AppStatesManager.currentState"));
            Assert.Equal("1", p.Get("AppStatesManager.gamePageState.ActualLevelNumber"));

            // After the restart the level is still unlocked and 300 - 100 = 200 gems remain, so
            // both changes were saved.
            Play again = p.Restart();
            Assert.Contains("= True", again.Do("wait 2", "call ArcadeLockedContentsManager.isUnlocked PlanetLevel@0_1"));
            Assert.Equal("200", again.Get("MyDataManager.playerResources.gems"));
        }

        [Fact]
        public void UnlockPricesGrowWithEachLevelAndTooFewGemsLeadToTheShop()
        {
            // Starts with 400 gems and nothing unlocked.
            var p = MainPage(400, new string[0]);
            // The planet costs 16,200, more than 400, so its UnlockButton is not interactable.
            string window = p.Do("click PlanetLock", "wait 1", "show");
            Assert.Contains("GemsToUnlock: 16,200", window);
            Assert.Contains("not interactable", p.Do("click UnlockButton", "click CloseButton", "wait 1"));

            // Level 2 costs 100, leaving 300, and level 3 then costs exactly those 300.
            p.Do("click PlanetLevels", "wait 3", "click UnlockLevelButton", "wait 1", "click UnlockButton", "wait 4");
            Assert.Contains("GemsToUnlock: 300", p.Do("click UnlockLevelButton", "wait 1", "show"));
            p.Do("click UnlockButton", "wait 4");
            Assert.Equal("0", p.Get("MyDataManager.playerResources.gems"));
            // Level 4 costs 900. So far each price is three times the one before: 100, 300, 900.
            Assert.Contains("GemsToUnlock: 900", p.Do("click UnlockLevelButton", "wait 1", "show"));
            // With 0 gems the button is disabled, and ShopButton opens ShopPageState without
            // changing the gems.
            Assert.Contains("not interactable", p.Do("click UnlockButton", "click ShopButton", "wait 1"));
            Assert.Equal("ShopPageState", p.Get("AppStatesManager.currentState"));
            Assert.Equal("0", p.Get("MyDataManager.playerResources.gems"));
        }
    }
}
