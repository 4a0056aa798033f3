using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Portals;
using Xunit;

// The app's statics (MIVIZO_SERVER, Xamarin.Forms' Application) are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace miviZo.Tests
{
    /// <summary>
    /// One stubs/Portals for the whole run, on a free loopback port, with MIVIZO_SERVER pointing at it.
    /// </summary>
    public static class PortalsFixture
    {
        private static readonly Lazy<string> address = new Lazy<string>(() =>
        {
            var app = PortalsServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            app.Use((context, next) =>
            {
                Interlocked.Increment(ref requests);
                answering.Wait(TimeSpan.FromSeconds(5));
                return next(context);
            });
            app.StartAsync().GetAwaiter().GetResult();
            var url = app.Urls.First();
            Environment.SetEnvironmentVariable("MIVIZO_SERVER", url);
            // The phone's preferences go to a folder of this run, not the user's.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("miviZo.Tests").FullName);
            return url;
        });

        private static int requests;

        private static readonly ManualResetEventSlim answering = new ManualResetEventSlim(true);

        public static string Start() => address.Value;

        /// <summary>How many requests the portals have had so far.</summary>
        public static int Requests => Volatile.Read(ref requests);

        /// <summary>A slow network: the portals hold their answers until Answer, for 5 seconds at most.</summary>
        public static void Hold() => answering.Reset();

        public static void Answer() => answering.Set();
    }
}
