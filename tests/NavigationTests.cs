// Navigation between pages, back along the breadcrumb, the quit alert, and notices first.
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Walks the page stack with menu calls and the escape key. Each escape pops one page off the
    /// breadcrumb, and on the main page it opens a quit alert instead. The test also checks that a
    /// pending notice is shown before the page asked for.
    /// </summary>
    public class NavigationTests
    {
        [Fact]
        public void MenusLoadPagesEscapeGoesBackAndOnTheMainPageAsksToQuit()
        {
            var p = Play.FirstRun();
            p.Do("click English", "click Confirm", "wait 2", "call m_AppController.BTN_MainMenu MainPageState", "wait 3", "click BTN_Shop", "wait 3");
            Assert.Equal("ShopPageState", p.Get("AppStatesManager.currentState"));
            Assert.Contains("scenes: ShopScene", p.Do("show"));
            p.Do("call m_AppController.BTN_OpenGeneralMenu", "wait 1", "click BTN_Settings", "wait 3");
            Assert.Equal("AppSettingsState", p.Get("AppStatesManager.currentState"));
            // Escape leads from the language page back to settings, then to the shop settings was
            // opened from, then to the main page.
            p.Do("click BTN_Language", "wait 3", "key escape", "wait 3");
            Assert.Equal("AppSettingsState", p.Get("AppStatesManager.currentState"));
            p.Do("key escape", "wait 3");
            Assert.Equal("ShopPageState", p.Get("AppStatesManager.currentState"));
            p.Do("key escape", "wait 3");
            Assert.Equal("MainPageState", p.Get("AppStatesManager.currentState"));
            Assert.Contains("MessageTextUI: Do you want to quit Asterings?", p.Do("key escape", "wait 1", "show"));
            // Cancel closes the alert, so the Quit button is no longer there and the session keeps
            // running.
            Assert.Contains("no active button Quit", p.Do("click Cancel", "wait 1", "click Quit"));
            Assert.False(p.Session.Quit);
            // Adding 1500 achievement points queues new content, so the achievements request first
            // lands on the notice state. Collecting the prize then goes on to the page.
            p.Do("call ArcadeScoreManager.AddAchievementsScore 1500", "call m_AppController.BTN_MainMenu AchievementsPageState", "wait 3");
            Assert.Equal("NewContentAvailableState", p.Get("AppStatesManager.currentState"));
            p.Do("click CollectPrizeButton", "wait 4");
            Assert.Equal("AchievementsPageState", p.Get("AppStatesManager.currentState"));
            p.Do("key escape", "wait 3", "key escape", "wait 1", "click Quit");
            Assert.True(p.Session.Quit);
        }
    }
}
