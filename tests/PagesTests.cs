// Shop, achievements, leaderboards and game services, new contents and rewards.
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Checks the shop, achievements, leaderboards and launch notices through the game's billing
    /// and game-services bindings. Billing answers a plain buy as failed, so StoreReportsPaid is
    /// how a test gets a paid purchase, by invoking TestFinishPurchase through reflection.
    /// ThreeMeows is shared by three tests to earn one achievement, and several tests restart on
    /// the same data folder to check what was saved or queued.
    /// </summary>
    public class PagesTests
    {
        // The test's own call: the store reports a paid, verified purchase (nothing in the app can).
        static void StoreReportsPaid(Play p, string productId)
        {
            // Billing is a static property read off the type found by name, so the call reaches
            // the instance of the running session.
            object billing = p.Session.Type("NPBinding").GetProperty("Billing").GetValue(null);
            billing.GetType().GetMethod("TestFinishPurchase").Invoke(billing, new object[] { productId });
        }

        [Fact]
        public void ShopBuysThroughBillingThatAnswersUnpaidAndGivesOnlyWhatTheStoreReportsPaid()
        {
            var p = Play.FirstRun();
            p.Do("call m_AppController.BTN_MainMenu ShopPageState", "wait 2");
            // The click alone gets a failure from billing and a retry message. Restore then finds
            // nothing, and no gems or pro flag are given.
            string log = p.Do("click €0.99", "wait 1", "show");
            Assert.Contains("STORE: purchase com.asterings.gems500 failed", log);
            Assert.Contains("MessageTextUI: The purchase failed. Please try again.", log);
            Assert.Contains("STORE: restore purchases: none", p.Do("click Retry", "wait 2", "click Restore_BTN", "wait 2"));
            Assert.Equal("0", p.Get("MyDataManager.playerResources.gems"));
            Assert.Equal("False", p.Get("MyDataManager.playerData.isProVersion"));

            // Each purchase is started with a click and then reported paid. The noads purchase
            // sets the pro flag and leaves the list, while the gem bag adds 500 gems and stays
            // listed.
            p.Do("click €2.99");
            StoreReportsPaid(p, "com.asterings.noads");
            p.Do("wait 2", "click €0.99");
            StoreReportsPaid(p, "com.asterings.gems500");
            log = p.Do("wait 2", "show");
            Assert.Equal("True", p.Get("MyDataManager.playerData.isProVersion"));
            Assert.Equal("500", p.Get("MyDataManager.playerResources.gems"));
            Assert.DoesNotContain("ItemTitle_TMP: Pro version, no ads", log);
            Assert.Contains("ItemTitle_TMP: Bag of gems", log);
        }

        // The shop gives an outside purchase by the product the store reports, not by RequestedProductToBuy, null in a freshly opened shop.
        [Fact]
        public void APurchaseFinishedOutsideTheShopIsQueuedAndGivenWhenTheShopOpens()
        {
            var p = Play.FirstRun();
            StoreReportsPaid(p, "com.asterings.gems2000");
            // No exception may be printed in the five seconds. The queued purchase must move the
            // app to the shop, add 2000 gems and empty the external list.
            Assert.DoesNotContain("Exception", p.Do("wait 5"));
            Assert.Equal("ShopPageState", p.Get("AppStatesManager.currentState"));
            Assert.Equal("2000", p.Get("MyDataManager.playerResources.gems"));
            Assert.Equal("0", p.Get("AppStatesManager.shopPageState.ExternalTransactionsList.Count"));
        }

        /// <summary>
        /// Opens the general menu and meows three times, with 2.1 s between clicks.
        /// </summary>
        static readonly string[] ThreeMeows = { "call m_AppController.BTN_OpenGeneralMenu", "click MeowButton", "wait 2.1", "click MeowButton", "wait 2.1", "click MeowButton" };

        [Fact]
        public void ThreeMeowsGainTheAchievementOnceReportedQueuedAndListedWithTheLockedOnes()
        {
            var p = Play.FirstRun();
            Assert.Contains("GetAchHowTOFromStringID = Meow 3 times.", p.Do("call AchievementsManager.GetAchHowTOFromStringID Meows3"));
            // The third meow finishes the achievement, which stays queued as new content until its
            // prize is collected on the achievements page.
            Assert.Contains("achievement with GID= Meows3 finished successfully", p.Do(ThreeMeows));
            Assert.Contains("Content_Params: Meows3", p.Get("MyDataManager.newContentsAvailableList.contentList"));
            p.Do("wait 3", "call m_AppController.BTN_MainMenu AchievementsPageState", "wait 2", "click CollectPrizeButton", "wait 3");
            string log = p.Do("show", "click OpenGameServiceAchievements_BTN");
            Assert.Contains("TotalAchivementsUnlockedText: 1", log);
            Assert.Contains("AchHowToText_TM: You meowed 3 times.", log);
            Assert.Contains("AchHowToText_TM: Unlock 5 levels.", log);
            Assert.Contains("Meows3: 100%", log);
            // A fourth meow reports nothing, so the achievement is given only once.
            Assert.DoesNotContain("GID= Meows3", p.Do("call GeneralMenuManager.BTN_Meow", "wait 2.1"));
        }

        [Fact]
        public void ARecordIsReportedSyncResendsAHigherLocalScoreAndTheLeaderboardsShowIt()
        {
            var p = Play.FirstRun();
            Assert.Equal("True", p.Get("NPBinding.GameServices.LocalUser.IsAuthenticated"));
            // Completing a level through the trigger reports a score to two leaderboards.
            string log = p.Do("call m_AppController.BTN_MainMenu MainPageState", "wait 2", "click PlayButton", "wait 4", "click TapToContinue_BTN",
                "click TapToContinue_BTN", "click TapToStart_BTN", "tap", "trigger AvatarVolumeTrigger LevelCompleteTrigger", "wait 3");
            Assert.Contains("GID= LeadAsteringsChampion finished successfully", log);
            Assert.Contains("GID= LeadMoon finished successfully", log);
            p.Do(ThreeMeows);
            p.Do("wait 3", "click CollectPrizeButton", "wait 3");
            // Keeps the text after " = " in the printed result as the total score.
            string total = p.Do("call ArcadeScoreManager.GetTotalScore").Split(" = ")[1].Trim();
            // The next launch signs in, finds the service's score lower than the local total and sends the total.
            p = p.Restart();
            Assert.Contains("New score= " + total, p.Do("wait 5"));
            p.Do("call m_AppController.BTN_MainMenu LeaderboardsPageState", "wait 2");
            Assert.Equal("LeaderboardsPageState", p.Get("AppStatesManager.currentState"));
            Assert.Contains("LeadAsteringsChampion: " + total, p.Do("call m_AppController.ShowLeaderboardsUI"));
        }

        [Fact]
        public void NoticesKeptAcrossARestartAreShownOneByOneWithTheirPrizeThenThePageAskedFor()
        {
            var p = Play.FirstRun();
            p.Do(ThreeMeows);
            // A remote file with a higher Android release number, not marked mandatory, is passed
            // to the restart, so an update notice is queued after the achievement one.
            string remote = Path.Combine(p.Data, "remote.json");
            File.WriteAllText(remote, "{\"LatestAppReleaseNumber_Android\": 2, \"IsUpdateMandatory_Android\": false}");
            p = p.Restart(remote);
            string log = p.Do("wait 5", "call m_AppController.BTN_MainMenu AchievementsPageState", "wait 2", "show");
            Assert.Contains("DescriptionText: Cat friend", log);
            log = p.Do("click \"Collect prize\"", "wait 3", "show");
            // Collecting the Cat friend prize gives 20 gems and shows the update notice. Its
            // button opens the store page, and only then is the achievements page current, with no
            // notices left.
            Assert.Equal("20", p.Get("MyDataManager.playerResources.gems"));
            Assert.Contains("TitleText: New version", log);
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app", p.Do("click DefaultCollectButton", "wait 2"));
            Assert.Equal("AchievementsPageState", p.Get("AppStatesManager.currentState"));
            Assert.Equal("[]", p.Get("MyDataManager.newContentsAvailableList.contentList"));
        }
    }
}
