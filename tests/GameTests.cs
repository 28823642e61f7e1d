// Play a level, continue from a checkpoint, the unlock notice; the rules they rest on: stars, continue price, unlocks at index 8 and 9.
using System;
using System.Globalization;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test drives a fresh Play by passing command strings to Do, then checks the text Do
    /// returns or single values that Get reads by a dotted path.
    /// </summary>
    public class GameTests
    {
        // A first run, then the game page from the main page: the first level of the Moon, with its tips.
        static Play Game(string enter = "call m_AppController.BTN_MainMenu GamePageState")
        {
            Play p = Play.FirstRun();
            // The enter command runs between the two waits. The default opens the game page
            // straight from the main page; callers can pass a click or another call instead.
            p.Do("call m_AppController.BTN_MainMenu MainPageState", "wait 2", enter, "wait 3");
            return p;
        }

        /// <summary>
        /// Parses text of the form "(x, y, z)". The parentheses are trimmed, the second
        /// comma-separated part is taken and parsed with the invariant culture, which matches the
        /// dot decimal separator. For example, "(0.0, -3.5, 0.0)" gives -3.5.
        /// </summary>
        static float VelocityY(Play p) =>
            float.Parse(p.Get("FlappyRingController.RingRigidBody.velocity").Trim('(', ')').Split(',')[1], CultureInfo.InvariantCulture);

        [Fact]
        public void ALevelIsPlayedFromTheMainPageToLevelComplete()
        {
            // The enter step clicks PlayButton on the main page instead of calling BTN_MainMenu.
            Play p = Game("click PlayButton");
            Assert.Contains("TipText: Hold your finger down", p.Do("show"));
            // The tip shows before any input, and two TapToContinue_BTN clicks pass it before the
            // HUD shows the level label.
            Assert.Contains("LevelLabel: Level 1", p.Do("click TapToContinue_BTN", "click TapToContinue_BTN", "show"));

            p.Do("tap", "wait 0.5");
            // Samples the vertical velocity after a tap and half a second without input; the next
            // tap must raise it above this sample.
            float falling = VelocityY(p);
            p.Do("tap");
            Assert.True(VelocityY(p) > falling);

            // Each pickup is reached by firing its triggers, not by flying: where listed, a
            // VisibilityTrigger comes first, then the exit of the avatar volume trigger.
            p.Do("trigger GemWire VisibilityTrigger", "trigger CubeNodeStart AvatarVolumeTrigger exit",
                "trigger Bomb VisibilityTrigger", "trigger BombGem AvatarVolumeTrigger exit",
                "trigger PowerUp VisibilityTrigger", "trigger PowerUp AvatarVolumeTrigger exit",
                "trigger Candy AvatarVolumeTrigger exit", "wait 1");
            // Together these pickups must come to 36 gems, and the level timer must have moved off
            // zero.
            string hud = p.Do("show");
            Assert.Contains("GemsValue: 36", hud);
            Assert.DoesNotContain("TimerValue: 00:00:000", hud);

            // Completing the level posts to the Moon leaderboard, unlocks PlanetLevel@0_1, records
            // a new best and, with every gem taken, gives the third star.
            string done = p.Do("trigger LevelCompleteTrigger AvatarVolumeTrigger", "wait 4", "show");
            Assert.Contains("leaderboard with GID= LeadMoon", done);
            Assert.Contains("UnlockedContent: stringToSave[0]: PlanetLevel@0_1", done);
            Assert.Contains("New record!", done);
            Assert.Contains("gemsValue: 36", done);
            Assert.Contains("Star03: *", done);
            // The 36 gems are kept both in the player's resources and in the total-gems
            // achievement value in ObscuredPrefs.
            Assert.Equal("36", p.Get("MyDataManager.playerResources.gems"));
            Assert.Contains("= 36", p.Do("call ObscuredPrefs.GetInt Achievement_TotalGems 0"));
            // The first DoubleGems_BTN click plays a rewarded video and the second finds the
            // button not interactable, so 36 becomes 72 exactly once.
            Assert.Contains("MoPub: show rewarded", p.Do("click DoubleGems_BTN", "wait 2"));
            Assert.Contains("not interactable", p.Do("click DoubleGems_BTN", "wait 2"));
            Assert.Equal("72", p.Get("MyDataManager.playerResources.gems"));

            // Next_BTN goes through a prize screen, which CollectPrizeButton closes before level 2
            // starts.
            p.Do("click Next_BTN", "wait 3", "click CollectPrizeButton", "wait 5");
            Assert.Contains("LevelLabel: Level 2", p.Do("show"));
        }

        [Fact]
        public void ACrashOffersAContinueFromTheCheckpointThenEndsInGameOver()
        {
            Play p = Game();
            // Firing CheckCollider sets the checkpoint, and its time is kept for the check after
            // the continue.
            p.Do("click TapToContinue_BTN", "click TapToContinue_BTN", "tap", "wait 2", "trigger CheckCollider AvatarVolumeTrigger");
            TimeSpan passed = TimeSpan.Parse(p.Get("AppStatesManager.gamePageState.CheckPointTime"), CultureInfo.InvariantCulture);

            // A collision of CubeCake with RingContainer is the crash. This first one offers a
            // continue with a countdown of 5 and a price of 0.
            string offer = p.Do("wait 1", "collide CubeCake RingContainer", "wait 2", "show");
            Assert.Contains("ContinueTitle: Continue from checkpoint?", offer);
            Assert.Contains("CountDown: 5", offer);
            Assert.Contains("ContinuePrice: 0", offer);
            p.Do("click RestartWithGems_BTN", "wait 3");
            // Continuing with gems puts the player model back at (0, 0.5, 0), compared as the
            // one-decimal text.
            Assert.Equal("(0.0, 0.5, 0.0)", p.Get("PlayerModelManager.transform.position"));
            p.Do("tap", "wait 1");
            // One second after the continue, the elapsed time must exceed the checkpoint time by
            // more than 0.9 s. So the timer resumes from the checkpoint time rather than from
            // zero.
            Assert.True(TimeSpan.Parse(p.Get("LevelTimerManager.ElapsedTime"), CultureInfo.InvariantCulture) > passed + TimeSpan.FromSeconds(0.9));

            // The second crash is continued by watching a video.
            Assert.Contains("CanRestartWithAds: OK", p.Do("collide CubeCake RingContainer", "wait 2", "click RestartWithADS_BTN", "wait 3"));
            // After one continue with gems and one with a video, a third crash shows no continue
            // offer and, after 8 s, the game-over page with 20.12% completed and a retry button.
            string over = p.Do("tap", "wait 1", "collide CubeCake RingContainer", "wait 8", "show");
            Assert.DoesNotContain("ContinueTitle", over);
            Assert.Contains("CompletedValue: 20.12%", over);
            Assert.Contains("[Retry_BTN]", over);
            // Going home from game over enters NewContentAvailableState, because a Deaths3
            // achievement notice was queued after these three crashes.
            p.Do("click Home_BTN", "wait 3");
            Assert.Equal("NewContentAvailableState", p.Get("AppStatesManager.currentState"));
            Assert.Contains("{type: Achievement, IDArray: [0], Content_Params: Deaths3", p.Get("MyDataManager.newContentsAvailableList.contentList"));
        }

        // Stars: below 32% of the level's gems one, below all of them two. The continue costs the player's rank times the step.
        [Fact]
        public void StarsFollowTheGemRatioAndTheContinuePriceTheRank()
        {
            Play p = Game();
            // Level 1 is finished with no gem picked up, which gives one star.
            p.Do("click TapToContinue_BTN", "click TapToContinue_BTN", "tap", "wait 2", "trigger LevelCompleteTrigger AvatarVolumeTrigger", "wait 4");
            Assert.Equal("1", p.Get("LevelCompletedCanvasManager.CurrentScore.levelStars"));
            // No gem has been picked up so far, so the 50 gems come from the prize collected after
            // Next_BTN.
            p.Do("click Next_BTN", "wait 3", "click CollectPrizeButton", "wait 5");
            Assert.Equal("50", p.Get("MyDataManager.playerResources.gems"));

            // On level 2 the bomb gem is picked up before the checkpoint is set. The continue
            // price is now 10, where the first run's first crash showed 0.
            p.Do("tap", "trigger Bomb VisibilityTrigger", "trigger BombGem AvatarVolumeTrigger exit", "wait 1", "trigger CheckCollider AvatarVolumeTrigger");
            Assert.Contains("ContinuePrice: 10", p.Do("collide CubeCake RingContainer", "wait 2", "show"));
            // Finishing after a paid continue gives two stars, since some gems but not all were
            // taken. The gems come to 45: 50 minus the 10 paid, with the other 5 from the pickups.
            p.Do("click RestartWithGems_BTN", "wait 3", "tap", "trigger LevelCompleteTrigger AvatarVolumeTrigger", "wait 4");
            Assert.Equal("2", p.Get("LevelCompletedCanvasManager.CurrentScore.levelStars"));
            Assert.Equal("45", p.Get("MyDataManager.playerResources.gems"));
        }

        // On the easy setting a slow touch leaves a big gem whole; a door switched back mid-move closes; a lift destroyed
        // under the ring lets it go though a next lift follows; a level past the planet's last goes to the main page.
        [Fact]
        public void GemsDoorsAndLiftsAnswerTheRing()
        {
            // The enter step sets difficulty setup 2 and opens no page, so the game page is opened
            // on the next line.
            Play p = Game("call AppSettingsGeneralManager.SetDifficultySetUp 2");
            p.Do("call m_AppController.BTN_MainMenu GamePageState", "wait 3", "click TapToContinue_BTN", "click TapToContinue_BTN", "tap");
            // The bomb gem is touched by a collision with RingContainer, not by the avatar volume
            // exit, and its geometry must stay active.
            p.Do("trigger Bomb VisibilityTrigger", "collide BombGem RingContainer", "wait 0.5");
            Assert.Equal("True", p.Get("BombPrefabManager.GeometryObj.activeSelf"));

            // The switch fires twice, half a second apart, so the door is sent back while it is
            // still moving; after 2 s its moving part must sit at the local origin.
            p.Do("trigger DoorSwitch AvatarVolumeTrigger exit", "wait 0.5", "trigger DoorSwitch AvatarVolumeTrigger exit", "wait 2");
            Assert.Equal("(0.0, 0.0, 0.0)", p.Get("DoorObjectManager.ObjToMove.transform.localPosition"));

            // The ring enters the lift through the start exit, and one second after the lift's
            // collision with RingContainer the in-lift flag must be False.
            p.Do("trigger SpaceLiftStart AvatarVolumeTrigger exit", "wait 0.5", "collide SpaceLiftStart RingContainer", "wait 1");
            Assert.Equal("False", p.Get("GameController.isRingInSpaceLift"));

            // The level select lists 10 levels, so index 10 is one past the last. The request must
            // log no exception and end on MainPageState.
            Assert.DoesNotContain("Exception", p.Do("wait 6", "call mLevelsManager.RequestLevel 10", "wait 4"));
            Assert.Equal("MainPageState", p.Get("AppStatesManager.currentState"));
        }

        // Unlocking level index 8 unlocks the next ring, index 9 the next planet and its first level.
        [Fact]
        public void FinishingLevels8And9UnlocksTheNextRingAndPlanet()
        {
            Play p = Game("call MainGameSceneController.PlanetLevelSelect_BTN");
            // PlayLevel_BTN takes a level index, as PlayLevel_BTN 1 giving level number 1 for
            // "level 2" in the level-select test shows. Finishing index 7 unlocks index 8.
            p.Do("call LevelSelectSceneController.PlayLevel_BTN 7", "wait 3", "tap", "trigger LevelCompleteTrigger AvatarVolumeTrigger", "wait 4");
            // Unlocking index 8 adds ring Avatar@1 but not yet Planet@1.
            string unlocked = p.Get("MyDataManager.unlockedContentList.contentList");
            Assert.Contains("Avatar@1", unlocked);
            Assert.DoesNotContain("Planet@1", unlocked);

            // Next_BTN shows the notice for the newly unlocked ring before the next level.
            string notice = p.Do("click Next_BTN", "wait 3", "show");
            Assert.Contains("TitleText: Ring unlocked: Nova", notice);
            Assert.Contains("ItemStringID_Text: Avatar@1", notice);
            // UseNowButton selects ring slot 1, both in the saved player data and in the game
            // page's avatar index.
            p.Do("click UseNowButton", "wait 4");
            Assert.Equal("1", p.Get("MyDataManager.playerData.AvatarSlotSelected"));
            Assert.Equal("1", p.Get("AppStatesManager.gamePageState.SelectedAvatarIndex"));
            // Finishing index 8 unlocks index 9, which brings Planet@1 and that planet's first
            // level, PlanetLevel@1_0.
            p.Do("tap", "trigger LevelCompleteTrigger AvatarVolumeTrigger", "wait 4");
            unlocked = p.Get("MyDataManager.unlockedContentList.contentList");
            Assert.Contains("Planet@1", unlocked);
            Assert.Contains("PlanetLevel@1_0", unlocked);
        }
    }
}
