// Starts the game through the host, as `dotnet run --project host` does, on a data folder of its own.
using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class Play
    {
        public readonly string Data;
        public Launcher Session;
        StringWriter log;

        public Play(string data = null, string remote = null, float frame = 1f / 30f)
        {
            // Without a folder each session gets a new temp folder, so nothing saved by another
            // test is read.
            Data = data ?? Path.Combine(Path.GetTempPath(), "asterings-" + Guid.NewGuid().ToString("N"));
            log = new StringWriter();
            Session = new Launcher(Data, 1, remote, frame, log);
        }

        // Runs the commands and gives what they printed.
        public string Do(params string[] commands)
        {
            // The log is cleared first, so the result holds only this call's output. Get depends
            // on that.
            log.GetStringBuilder().Clear();
            foreach (string c in commands) Session.Exec(c);
            return log.ToString();
        }

        public string Get(string path)
        {
            string text = Do("get " + path);
            // This is an ordinal search for "path = ", and the value runs to the end of that line.
            // For example, "AppStatesManager.currentState = MainPageState\r\n" gives
            // "MainPageState". With no match, the assert fails showing the whole output.
            int at = text.IndexOf(path + " = ", StringComparison.Ordinal);
            Assert.True(at >= 0, text);
            return text.Substring(at + path.Length + 3).Split('\n')[0].TrimEnd('\r');
        }

        // First run: both alerts accepted, the managers boot, the language page is current.
        public static Play FirstRun(string data = null)
        {
            var p = new Play(data);
            p.Do("wait 1", "alert ACCEPT", "alert ACCEPT", "wait 4");
            return p;
        }

        // The app is closed and started again on the same data folder.
        public Play Restart(string remote = null)
        {
            // Quit runs before the next launcher opens the same folder. The restarted session uses
            // the default frame step.
            Do("quit");
            return new Play(Data, remote);
        }
    }
}
