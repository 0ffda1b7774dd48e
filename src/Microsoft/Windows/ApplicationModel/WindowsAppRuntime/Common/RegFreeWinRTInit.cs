using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Storage;

namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common
{
    /// <summary>
    /// Runs when the module loads, before any code that uses Windows runtime types.
    /// </summary>
    internal class AutoInitialize
    {
        // ModuleInitializer.ModuleInitialize allows the assembly to be initialized when the module is loaded.
        [ModuleInitializer]
        internal static void InitializeWindowsAppSDK()
        {
            Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS.AutoInitialize.AccessWindowsAppSDK();
        }
    }
}
namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    internal class AutoInitialize
    {
        internal static void AccessWindowsAppSDK()
        {
            // The runtime reads this variable to locate its files, so it must be set to the app's
            // base directory before the load call below.
            Environment.SetEnvironmentVariable("MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY", AppContext.BaseDirectory);
            NativeMethods.WindowsAppRuntime_EnsureIsLoaded();
        }
    }

    /// <summary>
    /// The Windows App Runtime's own start-up export, in Microsoft.WindowsAppRuntime.dll.
    /// </summary>
    internal static class NativeMethods
    {
        // Returns an HRESULT.
        [DllImport("Microsoft.WindowsAppRuntime.dll")]
        internal static extern int WindowsAppRuntime_EnsureIsLoaded();
    }
}
