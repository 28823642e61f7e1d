// Language, tutorial, settings, sound and haptics, graphics quality and device adaptation.
using System.Reflection;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drives the game through Play sessions and checks menu behaviour from end to end. Each test
    /// clicks, waits and calls methods by command string, then reads state with Get or searches the
    /// printed text. Choices made in one session are checked again after Restart, which quits and
    /// opens a new session on the same data folder, so every assertion after a restart depends on
    /// what the earlier session saved. The sound and frame-time tests also reach into live objects
    /// by reflection between commands, to shorten a clip or to disable the sound manager.
    /// </summary>
    public class MenusTests
    {
        [Fact]
        public void LanguageIsConfirmedInTheMessageWindowSavedAndChangedAgainFromSettings()
        {
            var p = Play.FirstRun();
            Assert.Contains("MessageTextUI: ITALIANO", p.Do("click Italiano", "show"));
            // Cancel must leave the language at EN and keep the language page current, as the next
            // two lines check.
            p.Do("click Cancel");
            Assert.Equal("EN", p.Get("MyLocalizedStrings.selectedLanguage"));
            Assert.Equal("LanguageSelectState", p.Get("AppStatesManager.currentState"));
            // Confirm is what stores the choice, and the two-second wait lets the state machine
            // reach the tutorial.
            p.Do("click Italiano", "click Confirm", "wait 2");
            Assert.Equal("TutorialSceneState", p.Get("AppStatesManager.currentState"));
            p.Do("call m_AppController.OpenSettingsScene", "wait 2");
            Assert.Contains("Text: Italiano", p.Do("show"));
            // The language page opened from settings shows its buttons in Italian, so the confirm
            // click uses the Italian label.
            p.Do("click BTN_Language", "wait 2", "click Deutsch", "click Conferma", "wait 2");
            Assert.Equal("AppSettingsState", p.Get("AppStatesManager.currentState"));
            // The restarted session must read back the saved DE choice and show the settings label
            // in German.
            p = p.Restart();
            p.Do("wait 5");
            Assert.Equal("DE", p.Get("MyLocalizedStrings.selectedLanguage"));
            Assert.Contains("BTN_SettingsLabel: Einstellungen", p.Do("show"));
        }

        [Fact]
        public void TutorialSlidesTogglesAreSavedAndTheLastSlideGoesToTheMainPage()
        {
            var p = Play.FirstRun();
            p.Do("click Italiano", "click Confirm", "wait 2", "click BTN_Next");
            Assert.Equal("1", p.Get("mCanvasSlider.currentSlide"));
            p.Do("click BTN_Prev");
            Assert.Equal("0", p.Get("mCanvasSlider.currentSlide"));
            Assert.Contains("Label: Mostra tutorial", p.Do("click BTN_Next", "click BTN_Next", "show"));
            // Both toggles are flipped on the third slide before Play. After the restart the
            // tutorial comes up again, with difficulty 2 and a skip button.
            p.Do("click ShowTutorialToggle", "click DifficultyToggle", "click BTN_Play", "wait 2");
            Assert.Equal("MainPageState", p.Get("AppStatesManager.currentState"));
            p = p.Restart();
            p.Do("wait 5");
            Assert.Equal("TutorialSceneState", p.Get("AppStatesManager.currentState"));
            Assert.Equal("2", p.Get("AppSettingsGeneralManager.DifficultyLevel"));
            Assert.Contains("[BTN_Skip]", p.Do("show"));
        }

        [Fact]
        public void SettingsAreShownAppliedAndKeptAfterARestart()
        {
            var p = Play.FirstRun();
            p.Do("click English", "click Confirm", "wait 2", "call m_AppController.OpenSettingsScene", "wait 2");
            // Before any change the frame rate reads 60. After Low is chosen and the app restarts,
            // it reads 30 and the fixed step reads 0.0333333, which is 1/30 s.
            Assert.Equal("60", p.Get("Application.targetFrameRate"));
            p.Do("click QualitySettingsBTN_Low", "click DifficultyBTN_2", "click OrientationLandscape_BTN",
                "click MusicOFF_BTN", "click SFXOFF_BTN", "click HapticOFF_BTN", "click TutorialON_BTN");
            // The chosen Low button gets a tint, while High stays at plain white, RGBA(1, 1, 1,
            // 1).
            Assert.Equal("RGBA(1.000, 0.780, 0.000, 1.000)", p.Get("SettingsSceneController.QualitySettingsBTN_Low.image.color"));
            Assert.Equal("RGBA(1.000, 1.000, 1.000, 1.000)", p.Get("SettingsSceneController.QualitySettingsBTN_High.image.color"));
            p = p.Restart();
            p.Do("wait 5");
            Assert.Equal("TutorialSceneState", p.Get("AppStatesManager.currentState"));
            Assert.Equal("LowestQuality", p.Get("AppSettingsGeneralManager.currentQualitySetup"));
            Assert.Equal("30", p.Get("Application.targetFrameRate"));
            Assert.Equal("0.0333333", p.Get("Time.fixedDeltaTime"));
            Assert.Equal("2", p.Get("AppSettingsGeneralManager.DifficultyLevel"));
            Assert.Equal("LandscapeLeft", p.Get("Screen.orientation"));
            // With music and effects both off, each reads back as the mix weights [0, 1].
            Assert.Equal("[0, 1]", p.Get("AppSettingsGeneralManager.musicMixSnapshootsWeights"));
            Assert.Equal("[0, 1]", p.Get("AppSettingsGeneralManager.sfxMixSnapshootsWeights"));
            Assert.Equal("False", p.Get("AppSettingsGeneralManager.HapticFeedback"));
        }

        [Fact]
        public void MenuMusicPlaysEffectsPlayByNameAndHapticsFollowTheSetting()
        {
            var p = Play.FirstRun();
            p.Do("call m_AppController.OpenSettingsScene", "wait 2", "call mSoundsManager.PlayAppSound Coin1");
            Assert.Equal("True", p.Get("mSoundsManager.isMusicPlaying"));
            Assert.Equal("True", p.Get("mSoundsManager.Coin1.isPlaying"));
            // Stopped and started again within a track: one loop goes on, and its first track plays its whole length.
            p.Do("call mSoundsManager.StopMusic", "call mSoundsManager.PlayMusic", "wait 0.9");
            Assert.Equal("True", p.Get("mSoundsManager.MenuMusicSource00.isPlaying"));
            // The fifth track comes in turn too and plays its own length; disabled and enabled again, the manager plays music on request.
            object sounds = p.Session.Type("mSoundsManager").GetField("current").GetValue(null);
            object fifth = sounds.GetType().GetField("MenuMusicSource04", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sounds);
            object clip = fifth.GetType().GetProperty("clip").GetValue(fifth);
            clip.GetType().GetField("length").SetValue(clip, 3f);
            // Polls in 0.25 s steps, at most 200 times (50 s of game time), until the fifth source
            // starts.
            for (int i = 0; i < 200 && p.Get("mSoundsManager.MenuMusicSource04.isPlaying") == "False"; i++) p.Do("wait 0.25");
            p.Do("wait 1.5");
            Assert.Equal("True", p.Get("mSoundsManager.MenuMusicSource04.isPlaying"));
            // The component is disabled for 4 s and then enabled again, after which PlayMusic must
            // start over from the first source.
            sounds.GetType().GetProperty("enabled").SetValue(sounds, false);
            p.Do("wait 4");
            sounds.GetType().GetProperty("enabled").SetValue(sounds, true);
            p.Do("call mSoundsManager.PlayMusic", "wait 0.5");
            Assert.Equal("True", p.Get("mSoundsManager.MenuMusicSource00.isPlaying"));
            // With haptics on, a heavy impact prints its event. After HapticOFF_BTN, neither the
            // impact nor a vibration request prints anything.
            Assert.Contains("Haptic HeavyImpact", p.Do("call HapticSystemInternalManager.DoFeedback ImpactHeavy false"));
            string off = p.Do("click HapticOFF_BTN", "call HapticSystemInternalManager.DoFeedback ImpactHeavy false",
                "call HapticSystemInternalManager.DoFeedback DefaultVibration true");
            Assert.DoesNotContain("Haptic HeavyImpact", off);
            Assert.DoesNotContain("Vibrate", off);
        }

        [Fact]
        public void SlowFramesLowerTheResolutionAndThePresetWhileOrientationReachesTheDeviceAdaptation()
        {
            // Each frame lasts 0.1 s, so the game runs at 10 frames per second, and these slow
            // frames drive the dynamic quality checks below.
            var p = new Play(frame: 0.1f);
            p.Do("wait 1", "alert ACCEPT", "alert ACCEPT", "wait 4");
            // In portrait the safe-area top reads 1920. After the switch to landscape, the device
            // adaptation reports Horizontal and the value reads 0.
            Assert.Equal("1920", p.Get("DeviceAdaptationSystemManager.SafeYmax"));
            p.Do("call m_AppController.OpenSettingsScene", "wait 2", "click OrientationLandscape_BTN", "wait 1.5");
            Assert.Equal("Horizontal", p.Get("DeviceAdaptationSystemManager.mInternalDeviceOrientation"));
            Assert.Equal("0", p.Get("DeviceAdaptationSystemManager.SafeYmax"));

            p.Do("call m_AppController.BTN_MainMenu MainPageState", "wait 2", "click PlayButton", "wait 3");
            // On entering a level the resolution multiplier is 0.55. Two seconds of slow play
            // lower it to 0.4, and four more drop the preset to LowestQuality.
            Assert.Equal("0.55", p.Get("DynamicQualitySystemManager.ActualResolutionMultiplier"));
            Assert.Equal("True", p.Get("MidGroundEnabler.MidGroundObj.activeSelf"));
            Assert.Equal("True", p.Get("AmplifyColorEffect.enabled"));
            p.Do("click TapToContinue_BTN", "click TapToContinue_BTN", "tap", "wait 2");
            Assert.Equal("0.4", p.Get("DynamicQualitySystemManager.ActualResolutionMultiplier"));
            p.Do("wait 4");
            Assert.Equal("LowestQuality", p.Get("AppSettingsGeneralManager.currentQualitySetup"));
            Assert.Contains("ActualFrameTime: 0.1", p.Do("get FPSManager.averageFPS.text"));
            // A collision ends the run, and after Retry the parallax container is off under the
            // lowered preset.
            p.Do("collide CubeCake RingContainer", "wait 8", "click Retry_BTN", "wait 3");
            Assert.Equal("False", p.Get("ParallaxGroundManager.ParallaxContainer.activeSelf"));

            // Leaving the game gives the user's preset back; the lowest one chosen in settings turns the midground and the color effect off.
            p.Do("collide CubeCake RingContainer", "wait 8", "click Home_BTN", "wait 3");
            Assert.Equal("HighQuality", p.Get("AppSettingsGeneralManager.currentQualitySetup"));
            p.Do("call m_AppController.OpenSettingsScene", "wait 2", "click QualitySettingsBTN_Low",
                "call m_AppController.BTN_MainMenu MainPageState", "wait 2", "click PlayButton", "wait 3");
            Assert.Equal("False", p.Get("MidGroundEnabler.MidGroundObj.activeSelf"));
            // With the effect switched off, get finds no active instance and prints that message
            // instead of a value.
            Assert.Contains("no active AmplifyColorEffect", p.Do("get AmplifyColorEffect.enabled"));
        }
    }
}
