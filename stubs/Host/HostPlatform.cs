// Stand-in for the phone's platform services (what Xamarin.Forms.Platform.Android gives the app):
// one main thread with a queue, to which BeginInvokeOnMainThread, timers and the
// SynchronizationContext post. No renderer: sizes are nominal and nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace miviZo.Host
{
    public class HostPlatform : SynchronizationContext, IPlatformServices
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly ConcurrentDictionary<Timer, bool> timers = new ConcurrentDictionary<Timer, bool>();

        public int MainThreadId { get; set; }

        /// <summary>Runs queued work on the calling thread, the main one, for up to the timeout.</summary>
        public bool RunOne(TimeSpan timeout)
        {
            if (!queue.TryTake(out var action, timeout))
                return false;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[error] {ex}");
            }
            return true;
        }

        /// <summary>What a restart of the app does: its queued work and timers are gone.</summary>
        public void Reset()
        {
            foreach (var timer in timers.Keys)
                timer.Dispose();
            timers.Clear();
            while (queue.TryTake(out _))
            {
            }
        }

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (!IsInvokeRequired)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            queue.Add(() => { d(state); done.Set(); });
            done.Wait();
        }

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != MainThreadId;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, while Android reports the phone's setting, so App always merges
        /// LightTheme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => queue.Add(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => queue.Add(() =>
            {
                if (!timers.ContainsKey(timer))
                    return;
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else if (timers.TryRemove(timer, out var _))
                    timer.Dispose();
            }), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            timers[timer] = true;
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public Ticker CreateTicker() => new HostTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 12,
            NamedSize.Large => 20,
            NamedSize.Title => 24,
            _ => 14
        };

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => await new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

        /// <summary>
        /// Prints the address instead of opening it in another app as Android does.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[launcher] open {uri}");

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>
        /// Every view measures 100 by 40 whatever the constraints; Android measures the native
        /// view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

        private class HostTicker : Ticker
        {
            /// <summary>
            /// Empty, so the ticker never fires and Xamarin.Forms animations do not advance, unlike
            /// on Android.
            /// </summary>
            protected override void DisableTimer()
            {
            }

            protected override void EnableTimer()
            {
            }
        }
    }

    /// <summary>The app's private storage (Xamarin.Forms caches images there): a temporary folder.</summary>
    public class Store : IIsolatedStorageFile
    {
        private static string Full(string path) => Path.Combine(Path.GetTempPath(), "miviZo.Host", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>The phone's theme resources: none beyond the app's own.</summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
