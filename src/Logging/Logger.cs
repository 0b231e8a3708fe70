using System.Diagnostics;

namespace Symenex.Logging
{
    /// <summary>
    /// Writes the library's log lines to the trace listeners of the host's configuration.
    /// </summary>
    public static class Logger
    {
        public static void Write(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
