namespace IxleVia
{
    /// <summary>
    /// Provides application-specific behavior to supplement the .NET Multi-platform App UI (.NET MAUI).
    /// </summary>
    public partial class App : global::Microsoft.Maui.Controls.Application
    {
        public App()
        {
            // Loads the merged colour and style dictionaries, which later pages look up by key.
            InitializeComponent();
        }

        protected override global::Microsoft.Maui.Controls.Window CreateWindow(global::Microsoft.Maui.IActivationState? activationState)
        {
            // Each new window gets its own AppShell; activation state is ignored.
            return new global::Microsoft.Maui.Controls.Window(new AppShell());
        }
    }
}
