/*
 * Treats usage tracking as on unless a file named DisableUsageHistory.txt exists in the directory
 * of the executing assembly. The file system is checked on every call, so adding or removing the
 * file takes effect without a restart.
 */
using System.IO;
using System.Reflection;

namespace Symenex.IQ.Build.UsageTracking
{
    public class UsageTrackingSettings : IUsageTrackingSettings
    {
        public bool IsUsageTrackingEnabled()
        {
            return !IsDisableFileExist();
        }

        private bool IsDisableFileExist()
        {
            // CodeBase is a file URI, so Uri.LocalPath turns it into a local path before the
            // directory name is taken.
            var currentAssemblyPath = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            var disableFilePath = Path.Combine(currentAssemblyPath, "DisableUsageHistory.txt");
            return File.Exists(disableFilePath);
        }
    }
}
