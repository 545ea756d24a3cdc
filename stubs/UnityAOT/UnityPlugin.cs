// Stand-in of the console plug-in framework's helpers (namespace UnityPlugin): reads the UTF-16 strings,
// URIs and file-time dates that the native library hands back, caching each once read, and logs the
// exceptions thrown by plug-in callbacks to standard error.
using System;
using System.Runtime.InteropServices;

namespace UnityPlugin
{
    public class Utils
    {
        public delegate IntPtr GetStringDelegate();
        public delegate ulong GetUInt64Delegate();

        internal static string MarshalString(IntPtr str)
        {
            return str == IntPtr.Zero ? null : Marshal.PtrToStringUni(str);
        }

        public static Uri MarshalUri(GetStringDelegate getString)
        {
            string uri = MarshalString(getString());
            return uri == null ? null : new Uri(uri);
        }

        /// <summary>
        /// Reads the string from native code only while the cached one is still unset.
        /// </summary>
        public static string MarshalCachedString(ref string res, GetStringDelegate getString)
        {
            if (res == null)
            {
                res = MarshalString(getString());
            }
            return res;
        }

        /// <summary>
        /// Native dates are file times (100 ns steps since 1601, UTC); an unset cached date is default(DateTime).
        /// </summary>
        public static DateTime MarshalCachedDateTime(ref DateTime res, GetUInt64Delegate getTime)
        {
            if (res == default(DateTime))
            {
                res = DateTime.FromFileTimeUtc((long)getTime());
            }
            return res;
        }

        public static string FormatException(Exception e)
        {
            return e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace;
        }
    }

    public class ConsoleUtilsLog
    {
        public static void LogCallbackException(string message)
        {
            Console.Error.WriteLine("ConsoleUtils: exception in a callback: " + message);
        }
    }
}
