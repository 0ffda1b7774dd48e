// Stand-in for the MAUI platform host (WinUI on Windows, Android), which can't run on this machine.
// It does the platform's part and no more: it plays the WinUI platform, starts the app from
// MauiProgram.CreateMauiApp(), gives the window and its pages stand-in handlers, shows alerts, opens
// addresses for the system launcher and passes typed commands on as taps.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Platform;

namespace IxleVia.Host
{
    public class PlatformHost
    {
        // MAUI looks this key up in the window's services to show an alert.
        const string DisplayAlertKey = "Microsoft.Maui.Controls.DisplayAlert";

        readonly TextWriter output;
        TaskCompletionSource<bool>? openAlert;

        readonly Window window;

        public Shell Shell => (Shell)window.Page!;

        public MainPage Page => (MainPage)((IShellContentController)Shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();

        public PlatformHost(bool browser, TextWriter output)
        {
            this.output = output;
            // The app is written for Windows first, so the host plays the WinUI platform.
            SetInternal(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
            // With no browser nothing can open an address, so Launcher.OpenAsync throws.
            SetInternal(typeof(Launcher), "SetDefault", browser ? new HostLauncher(output) : null);

            MauiApp app = MauiProgram.CreateMauiApp();
            var handlers = app.Services.GetRequiredService<IMauiHandlersFactory>().GetCollection();
            handlers.AddHandler<Window, HostWindowHandler>();
            handlers.AddHandler<Page, HostViewHandler>();
            var context = new MauiContext(new HostServices(app.Services, ShowAlert));

            window = (Window)app.Services.GetRequiredService<IApplication>().CreateWindow(null);
            window.ToHandler(context);
            Shell.ToHandler(context);
            Page.ToHandler(context);
            Show();
        }

        /// <summary>
        /// Carries out one typed line and prints what the window shows; returns false to stop.
        /// An open alert takes the line as a tap on its button.
        /// </summary>
        public bool Command(string line)
        {
            if (openAlert != null)
            {
                var alert = openAlert;
                openAlert = null;
                alert.SetResult(false);
            }
            else if (line == "quit")
            {
                return false;
            }
            else if (line == "prev" || line == "next")
            {
                var button = Page.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == (line == "prev" ? "◀" : "▶"));
                ((IButtonController)button).SendClicked();
            }
            else if (line == "menu")
            {
                Shell.FlyoutIsPresented = true;
            }
            else if (FlyoutItems().FirstOrDefault(item => item.Title == line) is BaseShellItem item)
            {
                ((IShellController)Shell).OnFlyoutItemSelected(item);
            }
            if (openAlert == null)
            {
                Show();
            }
            return true;
        }

        void Show()
        {
            var image = (FileImageSource)Page.FindByName<Image>("CurrentImage").Source;
            output.WriteLine($"[{Shell.Title}] image: {image.File}; flyout {(Shell.FlyoutIsPresented ? "open" : "closed")}: "
                + string.Join(", ", FlyoutItems().Select(i => i.Title)) + $"; menu text {Shell.GetForegroundColor(Shell).ToHex()}");
        }

        BaseShellItem[] FlyoutItems() =>
            ((IShellController)Shell).GenerateFlyoutGrouping().SelectMany(g => g).OfType<BaseShellItem>().ToArray();

        Task<bool> ShowAlert(Page page, AlertArguments alert)
        {
            output.WriteLine($"== {alert.Title} ==\n{alert.Message}\n[{alert.Cancel}] (press Enter)");
            openAlert = new TaskCompletionSource<bool>();
            return openAlert.Task;
        }

        // MAUI's net10.0 build lets a platform set its services only through internal setters.
        static void SetInternal(Type type, string method, object? value) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, new[] { value });

        /// <summary>
        /// The window's services: the host's alert under MAUI's key, all else from the app.
        /// </summary>
        class HostServices : IKeyedServiceProvider
        {
            readonly IServiceProvider app;
            readonly Func<Page, AlertArguments, Task<bool>> alert;

            public HostServices(IServiceProvider app, Func<Page, AlertArguments, Task<bool>> alert)
            {
                this.app = app;
                this.alert = alert;
            }

            public object? GetService(Type serviceType) => app.GetService(serviceType);

            public object? GetKeyedService(Type serviceType, object? serviceKey) =>
                DisplayAlertKey.Equals(serviceKey) ? alert : ((IKeyedServiceProvider)app).GetKeyedService(serviceType, serviceKey);

            public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
                GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} under {serviceKey}");
        }

        class HostLauncher : ILauncher
        {
            readonly TextWriter output;

            public HostLauncher(TextWriter output) => this.output = output;

            public Task<bool> OpenAsync(Uri uri)
            {
                output.WriteLine("opened " + uri);
                return Task.FromResult(true);
            }

            public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

            public Task<bool> OpenAsync(OpenFileRequest request) => Task.FromResult(false);

            public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
        }

        class HostDeviceInfo : IDeviceInfo
        {
            public string Model => "IxleVia.Host";

            public string Manufacturer => "IxleVia.Host";

            public string Name => Environment.MachineName;

            public string VersionString => Environment.OSVersion.VersionString;

            public Version Version => Environment.OSVersion.Version;

            public DevicePlatform Platform => DevicePlatform.WinUI;

            public DeviceIdiom Idiom => DeviceIdiom.Desktop;

            public DeviceType DeviceType => DeviceType.Physical;
        }
    }

    // The platform's window and pages: MAUI's net10.0 build has no handlers, so plain objects stand in.
    public class HostWindowHandler : ElementHandler<IWindow, object>
    {
        public HostWindowHandler() : base(ElementHandler.ElementMapper)
        {
        }

        protected override object CreatePlatformElement() => new object();
    }

    public class HostViewHandler : ViewHandler<IView, object>
    {
        public HostViewHandler() : base(ViewHandler.ViewMapper)
        {
        }

        protected override object CreatePlatformView() => new object();
    }
}
