// Start and first run.
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Follows a first launch from the agreement and consent alerts to the language page and checks
    /// the save files it writes. It then halves one save file and checks that the next launch still
    /// reaches the language page.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstRunAsksTermsAndConsentThenGoesToTheLanguagePage()
        {
            var play = new Play();
            string log = play.Do("wait 1");
            Assert.Contains("ALERT Asterings Agreement", log);
            Assert.Contains("ALERT GDPR Consent", play.Do("alert ACCEPT"));
            log = play.Do("alert ACCEPT", "wait 4");
            // Accepting both alerts boots the managers, logs the unlocked content they save, and
            // writes the player and planet stats files.
            Assert.Contains("UnlockedContent: stringToSave[0]: PlanetLevel@0_0", log);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(play.Data, "PlayerData.dat")));
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(play.Data, "PlanetsStatsData.dat")));
            Assert.Equal("LanguageSelectState", play.Get("AppStatesManager.currentState"));

            // A save file cut short reads as a new one; the other files load and the start goes on.
            string gems = System.IO.Path.Combine(play.Data, "PlayerResourcesData.dat");
            byte[] bytes = System.IO.File.ReadAllBytes(gems);
            System.IO.File.WriteAllBytes(gems, bytes[..(bytes.Length / 2)]);
            play = play.Restart();
            play.Do("wait 5");
            Assert.Equal("LanguageSelectState", play.Get("AppStatesManager.currentState"));
        }
    }
}
