using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace IxleVia
{
    /// <summary>
    /// Provides application-specific behavior to supplement the .NET Multi-platform App UI (.NET MAUI).
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Loads the merged colour and style dictionaries, which later pages look up by key.
            InitializeComponent();
        }

        protected override Window CreateWindow(IActivationState? activationState)
        {
            // Each new window gets its own AppShell; activation state is ignored.
            return new Window(new AppShell());
        }
    }
}
