/*
 * Runs the app end to end through PlatformHost and checks what the host prints and what the shell
 * and page state become after typed commands. Start builds a fresh host for each test and replays
 * commands in order, and every host writes into the same per-test StringWriter, so assertions on
 * output.ToString() see everything printed since startup, including the first view.
 */
using System.IO;
using System.Linq;
using System.Threading;
using IxleVia.Host;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Xunit;

// Application.Current, Shell.Current and the launcher are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxleVia.Tests
{
    /// <summary>
    /// Each test starts the app on the stand-in host and taps as a person would.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own empty
        /// writer.
        /// </summary>
        readonly StringWriter output = new StringWriter();

        /// <summary>
        /// Command's return value is ignored here, so a "quit" in the list would not end the loop
        /// early.
        /// </summary>
        PlatformHost Start(bool browser = true, params string[] commands)
        {
            // The host runs on a console thread with no synchronization context; xunit's would wait
            // for the app's async handlers, which stay paused while an alert is open.
            SynchronizationContext.SetSynchronizationContext(null);
            var host = new PlatformHost(browser, output);
            foreach (var command in commands)
            {
                host.Command(command);
            }
            return host;
        }

        string Image(PlatformHost host) => ((FileImageSource)host.Page.FindByName<Image>("CurrentImage").Source).File;

        [Fact]
        public void StartShowsShellWithMainPageAndFlyoutItems()
        {
            var host = Start();

            Assert.Equal(2, Application.Current!.Resources.MergedDictionaries.Count);
            Assert.IsType<AppShell>(host.Shell);
            Assert.Contains("[Selbetec календарь] image: logo.png; flyout closed: Главная, Макс, Настройки", output.ToString());
        }

        [Fact]
        public void SlideshowStepsAndWrapsBothWays()
        {
            // Starting at logo.png, next gives img1.jpg; two prevs go back past logo.png to
            // img12.jpg; next from img12.jpg returns to logo.png, so the images form a ring in
            // both directions.
            var host = Start(true, "next");
            Assert.Equal("img1.jpg", Image(host));

            host.Command("prev");
            host.Command("prev");
            Assert.Equal("img12.jpg", Image(host));

            host.Command("next");
            Assert.Equal("logo.png", Image(host));
        }

        [Fact]
        public void MainPageItemClosesFlyout()
        {
            var host = Start(true, "menu", "Главная");

            Assert.False(host.Shell.FlyoutIsPresented);
        }

        [Fact]
        public void MaxItemOpensChannelThenClosesFlyout()
        {
            var host = Start(true, "menu", "Макс");

            Assert.Contains("opened https://messenger.example/channel/sample-channel", output.ToString());
            Assert.False(host.Shell.FlyoutIsPresented);
        }

        [Fact]
        public void MaxItemFailedLaunchShowsErrorAndKeepsFlyoutOpen()
        {
            // With browser false the host registers no launcher, so opening the channel throws and
            // the app shows its error alert instead.
            var host = Start(false, "menu", "Макс");

            Assert.Contains("== Ошибка ==\nНе удалось открыть канал", output.ToString());
            Assert.True(host.Shell.FlyoutIsPresented);
        }

        [Fact]
        public void SettingsItemClosesFlyoutOnlyAfterAlertIsDismissed()
        {
            var host = Start(true, "menu", "Настройки");

            Assert.Contains("== Настройки ==\nПолитика конфиденциальности", output.ToString());
            Assert.True(host.Shell.FlyoutIsPresented);

            // While an alert is open, any line, even an empty one, taps its button; the paused
            // handler then resumes and closes the flyout.
            host.Command("");
            Assert.False(host.Shell.FlyoutIsPresented);
        }

        [Fact]
        public void WindowsHidesNavBarAndMenuTextIsBlackUnlessFlyoutIsOpen()
        {
            var host = Start();
            // The host reports the WinUI platform, which is the case this checks.
            Assert.False(Shell.GetNavBarIsVisible(host.Shell));
            Assert.Equal(Colors.Black, Shell.GetForegroundColor(host.Shell));

            host.Command("menu");
            Assert.Equal(Colors.White, Shell.GetForegroundColor(host.Shell));

            host.Command("Главная");
            Assert.Equal(Colors.Black, Shell.GetForegroundColor(host.Shell));
        }
    }
}
