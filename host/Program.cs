// Unity's part for the game's scripts. Reads typed commands from stdin or from a file.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Without arguments the session reads the "playerdata" directory, uses seed 0,
            // connects no remote and takes commands from stdin.
            string data = "playerdata", remote = null, file = null;
            int seed = 0;
            // The default frame step is one thirtieth of a second.
            float frame = 1f / 30f;
            // Each flag takes the argument after it. Any other argument is taken as the command
            // file, and the last such argument wins.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--remote": remote = args[++i]; break;
                    // Parsing with the invariant culture reads "0.05" the same way whatever the
                    // machine's locale is.
                    case "--frame": frame = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
                    default: file = args[i]; break;
                }
            }
            var session = new Launcher(data, seed, remote, frame, Console.Out);
            using (TextReader input = file == null ? Console.In : new StreamReader(file))
                session.Run(input);
            return 0;
        }
    }
}
