// Every run of the app gets a fresh domain, as on a device: the game and the engine load anew, statics and all.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace Host
{
    public sealed class Launcher : AssemblyLoadContext
    {
        /// <summary>
        /// Only these assemblies are loaded anew for each run. Every other name resolves in the
        /// default context, so framework types like Action and Func are shared and the casts below
        /// hold.
        /// </summary>
        static readonly string[] Own = { "Host", "Game", "UnityStubs", "System.Runtime.Serialization.Formatters" };
        readonly Action<string> exec;
        readonly Func<bool> quit;

        public Launcher(string data, int seed, string remote, float frame, TextWriter output) : base("run")
        {
            // Contextual reflection makes loads by name during Open resolve in this context rather
            // than the default one.
            using (EnterContextualReflection())
            {
                Type session = LoadFromAssemblyName(new AssemblyName("Host")).GetType("Host.Session");
                // Open returns two delegates: index 0 executes one command line, index 1 reports
                // whether the session has quit.
                var run = (object[])session.GetMethod("Open").Invoke(null, new object[] { data, seed, remote, frame, output });
                exec = (Action<string>)run[0];
                quit = (Func<bool>)run[1];
            }
        }

        /// <summary>
        /// Returning null hands the name back to the default context.
        /// </summary>
        protected override Assembly Load(AssemblyName name) =>
            Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;

        public bool Quit => quit();

        public void Exec(string line)
        {
            // Each command runs under this context too, so loads by name inside it still find this
            // run's copies.
            using (EnterContextualReflection()) exec(line);
        }

        public void Run(TextReader input)
        {
            string line;
            // Quit is checked before each read, so nothing after a quitting command is read.
            while (!Quit && (line = input.ReadLine()) != null)
                Exec(line);
            // Input that ends without quitting still gets a final "quit", so the session always
            // closes.
            if (!Quit) Exec("quit");
        }

        // A static member of this run's game or engine, for a test's own call.
        public Type Type(string fullName) =>
            Assemblies.Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null) ?? throw new ArgumentException("no type " + fullName);
    }
}
