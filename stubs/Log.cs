// Stand-in for the Lib.Log logging library, which no registry here serves: writes to
// System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Lib.Log
{
    public static class Log
    {
        public static void Info(string message, object data)
        {
            Trace.TraceInformation(data == null ? message : message + " " + data);
        }

        public static void Error(string message, Exception ex)
        {
            Trace.TraceError(message + Environment.NewLine + ex);
        }
    }
}
