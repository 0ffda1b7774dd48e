using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;

namespace IxleVia
{
    public static class MauiProgram
    {
        /// <summary>
        /// The entry point each platform host calls to build the app.
        /// </summary>
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>();
            return builder.Build();
        }
    }
}
