// Stand-in for the phone's platform under Xamarin.Forms: the services Device asks for, the
// device's screen, the system resources, and the main thread's loop.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// The main thread's loop. It counts the async void handlers that are running, so that the
    /// phone can tell when a page has settled.
    /// </summary>
    class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new();
        int running;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        public override SynchronizationContext CreateCopy() => this;

        public void RunUntilSettled(Func<bool> waitingForUser)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (queue.Count > 0 || (running > 0 && !waitingForUser()))
            {
                if (queue.TryTake(out var work, 100))
                    work.Callback(work.State);
                else if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("The page did not settle.");
            }
        }
    }

    class PhonePlatform : IPlatformServices
    {
        readonly MainLoop loop;
        readonly Action<Uri> openUri;

        public PhonePlatform(MainLoop loop, Action<Uri> openUri)
        {
            this.loop = loop;
            this.openUri = openUri;
        }

        public bool IsInvokeRequired => SynchronizationContext.Current != loop;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

        public void OpenUriAction(Uri uri) => openUri(uri);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Every named size is 14 here, while Android gives each NamedSize its own font size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Views are never measured here. An empty SizeRequest comes back where Android measures
        /// the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public void QuitApplication() { }

        /// <summary>
        /// From here on each service throws, so animations and Device.StartTimer fail here, though
        /// Android runs them.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }

    class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// The dictionary is empty, so none of the system styles that Android supplies are present.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
