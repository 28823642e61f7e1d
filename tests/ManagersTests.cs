// Daily gift and rank, ads and the rewarded chest, remote settings and update check, notifications, share, rate, analytics.
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class ManagersTests
    {
        /// <summary>
        /// The queue of new-content notices. Get returns it as text, which the tests match whole or
        /// by pattern.
        /// </summary>
        const string Notices = "MyDataManager.newContentsAvailableList.contentList";

        [Fact]
        public void DailyGiftComesOnceADayWithItsMultiplierAndARankUpQueuesAPrize()
        {
            var play = Play.FirstRun();
            // The last-gift time is written as the long from DateTime.ToBinary for a moment a day
            // back, while paused. Resuming then queues one GemGiftBox notice.
            play.Do("pause", "call PlayerPrefs.SetString Gift_DateTimeLastDailyGiftGet " + DateTime.UtcNow.AddDays(-1).ToBinary(), "wait 10", "resume", "wait 4");
            Assert.Equal("[{type: GemGiftBox, IDArray: [0, 90, 2], Content_Params: , Reason: Unlocked}]", play.Get(Notices));
            // The notice survives the restart. Adding 1500 achievement points then appends a
            // newUserRank notice after it, keeping the queue's order.
            play = play.Restart();
            play.Do("wait 5", "call ArcadeScoreManager.AddAchievementsScore 1500");
            Assert.Equal("[{type: GemGiftBox, IDArray: [0, 90, 2], Content_Params: , Reason: Unlocked}, {type: newUserRank, IDArray: [1, 50], Content_Params: null, Reason: Unlocked}]", play.Get(Notices));
        }

        [Fact]
        public void RemoteValuesAreAppliedCachedAndANewerReleaseQueuesTheUpdateNotice()
        {
            // The remote values come from a temporary JSON file passed to Play. The two ACCEPT
            // answers close the two alerts the first start opens.
            string remote = Path.GetTempFileName();
            File.WriteAllText(remote, "{\"LatestAppReleaseNumber_Android\": 2, \"IsUpdateMandatory_Android\": false, \"Gift_GemsStep\": 60, \"Gift_DailyIntervalMinutes\": 0, \"CheckPointGemsStep\": 20, \"ADSManager_interstitialsShowIndex\": 3}");
            var play = new Play(remote: remote);
            play.Do("wait 1", "alert ACCEPT", "alert ACCEPT", "wait 4");
            // The gift step and interstitial index are taken from the file, and release number 2
            // queues the update notice.
            Assert.Equal("60", play.Get("GiftsManager.DailyGiftGemsStep"));
            Assert.Equal("3", play.Get("AdvertisingManager.interstitialsShowIndex"));
            Assert.Equal("[{type: newAppVersion, IDArray: [0], Content_Params: null, Reason: RemoteNews}]", play.Get(Notices));
            // After the gift is taken and the game restarts, the checkpoint step 20 is read back
            // from the cache and the gift-given flag reads 1.
            play.Do("call GiftsManager.GetDailyGift");
            play = play.Restart();
            play.Do("wait 5");
            Assert.Equal("20", play.Get("RemoteCommunicationsManager.CheckPointGemsStep"));
            Assert.Equal("1", play.Get("GiftsManager.hasDailyGiftBeenGiven"));
        }

        [Fact]
        public void AMandatoryUpdateNoticeOpensTheStoreAndKeepsTheUserOnIt()
        {
            string remote = Path.GetTempFileName();
            File.WriteAllText(remote, "{\"LatestAppReleaseNumber_Android\": 2, \"IsUpdateMandatory_Android\": true}");
            var play = new Play(remote: remote);
            play.Do("wait 1", "alert ACCEPT", "alert ACCEPT", "wait 4", "click English", "click Confirm", "wait 2",
                "call m_AppController.BTN_MainMenu MainPageState", "wait 3");
            // With the update marked mandatory, collecting the notice opens the store URL, and
            // escape does not leave NewContentAvailableState.
            Assert.Contains("OpenURL https://play.google.com", play.Do("click DefaultCollectButton", "wait 3", "key escape", "wait 3"));
            Assert.Equal("NewContentAvailableState", play.Get("AppStatesManager.currentState"));
        }

        [Fact]
        public void NotificationsFromTheThirdCountedLaunchOrResumeShareRateAndAnalytics()
        {
            // A start counts once, and so does a resume: the fourth count schedules.
            var play = new Play();
            // The first start is the first count, so no notification is scheduled.
            Assert.DoesNotContain("Notification scheduled", play.Do("wait 1", "alert ACCEPT", "alert ACCEPT", "wait 5"));
            play = play.Restart();
            // The second start and the resume make counts two and three, so still nothing is
            // scheduled.
            Assert.DoesNotContain("Notification scheduled", play.Do("wait 5", "pause", "wait 1", "resume"));
            play = play.Restart();
            // The third start is the fourth count. It schedules notifications for tomorrow and the
            // day after, and the second date is followed by a space in the log.
            string log = play.Do("wait 5");
            Assert.Contains("Notification scheduled: " + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), log);
            Assert.Contains("Notification scheduled: " + DateTime.Now.AddDays(2).ToString("yyyy-MM-dd") + " ", log);
            // After the fourth count, each resume schedules again.
            Assert.Contains("Notification scheduled: " + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), play.Do("pause", "wait 1", "resume"));
            // The share button logs its text and an analytics event, and the rate button asks for
            // a review.
            log = play.Do("call m_AppController.BTN_OpenGeneralMenu", "wait 1", "click BTN_Share", "wait 1", "click BTN_Rate");
            Assert.Contains("SHARE: I'm playing Asterings!", log);
            Assert.Contains("Analytics: Share_MenuOpened", log);
            Assert.Contains("RATE MY APP: review requested", log);
        }
    
        [Fact]
        public void InterstitialsComeEveryEighthRequestAndTheChestRewardsOnceThenWaits()
        {
            var play = Play.FirstRun();
            // The language is chosen and the orientation set to auto in settings before the main
            // page opens.
            play.Do("click English", "click Confirm", "wait 2", "call m_AppController.OpenSettingsScene", "wait 2", "click OrientationAuto_BTN",
                "call m_AppController.BTN_MainMenu MainPageState", "wait 3");
            // Requests 1 to 7 answer False, and the eighth shows an interstitial.
            for (int i = 1; i < 8; i++)
                Assert.Contains("ShowInterstitialADS = False", play.Do("call AdvertisingManager.ShowInterstitialADS"));
            Assert.Contains("MoPub: show interstitial", play.Do("call AdvertisingManager.ShowInterstitialADS"));
            // The next one loads while this one is shown, and comes at the new count: the step and its random offset.
            int next = 8 + int.Parse(play.Get("AdvertisingManager.interstitialRandomOffset"));
            play.Do("wait 1");
            // The next next - 1 requests answer False, and the request after them shows one again.
            for (int i = 1; i < next; i++)
                Assert.Contains("ShowInterstitialADS = False", play.Do("call AdvertisingManager.ShowInterstitialADS"));
            Assert.Contains("MoPub: show interstitial", play.Do("call AdvertisingManager.ShowInterstitialADS"));
            // The phone turns while the chest offers its video: the banner view is made anew, the video is not ready, a later try pays once.
            play.Do("call FBAudienceNetwork_ADV_Provider.ShowBottomBanner", "call FBAudienceNetwork_ADV_Provider.ShowBottomBanner", "click ChestButton", "call EngineHost.SetScreen LandscapeLeft");
            // One more ShowBottomBanner call after the turn logs a hide of the banner.
            Assert.Contains("AudienceNetwork: hide banner", play.Do("call FBAudienceNetwork_ADV_Provider.ShowBottomBanner"));
            // Two video tries while nothing is ready. On the third, this Do's log must show the
            // rewarded video and exactly one gem reward.
            play.Do("click \"Watch video\"", "wait 1", "click ChestButton", "click \"Watch video\"", "wait 1");
            string log = play.Do("click ChestButton", "click \"Watch video\"", "wait 2");
            Assert.Contains("MoPub: show rewarded", log);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "REWARD USER GIVE GEMS"));
            // Once the reward is given, the chest offer no longer has an active Watch video
            // button.
            Assert.Contains("no active button Watch video", play.Do("click \"Watch video\""));
            // Group 1 captures the middle number of a GemGiftBox notice with IDArray [1, n, 0]. If
            // no such notice exists, the value is empty and the Equal below fails.
            string prize = System.Text.RegularExpressions.Regex.Match(play.Get(Notices), @"GemGiftBox, IDArray: \[1, (\d+), 0\]").Groups[1].Value;
            // After the prize is collected, the gems equal the prize amount.
            play.Do("click CollectPrizeButton", "wait 4");
            Assert.Equal(prize, play.Get("MyDataManager.playerResources.gems"));
            Assert.Contains("The chest is not ready yet", play.Do("click ChestButton", "show"));
            // In the game the banner unit follows the orientation; double gems whose video was not ready at first pay once.
            log = play.Do("click PlayButton", "wait 3", "click TapToContinue_BTN", "click TapToContinue_BTN", "tap", "wait 2", "trigger LevelCompleteTrigger AvatarVolumeTrigger", "wait 4",
                "call EngineHost.SetScreen Portrait", "click DoubleGems_BTN", "wait 1", "click DoubleGems_BTN", "wait 1", "click DoubleGems_BTN", "wait 2");
            // After SetScreen Portrait the portrait banner unit is used. Of three DoubleGems_BTN
            // clicks, only one logs the reward.
            Assert.Contains("MoPub: show banner YOUR_BANNER_PORTRAIT_AD_UNIT_ID", log);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "DoubleGemsWithAD_BTN_Actions: OK REWARD"));
        }
    }
}
