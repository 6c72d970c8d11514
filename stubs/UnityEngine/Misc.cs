// Stand-in of the Unity engine (not the engine itself): Debug, Screen, SleepTimeout, SystemInfo, NetworkReachability,
// SendMessageOptions and UnityEngine.Analytics, own code written from the callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void ResetState() { sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public static class SystemInfo
    {
        // The host may set deviceModel to try a particular device.
        public static string deviceModel { get; set; } = "Stand-in Device";
        public static string deviceName { get { return "stand-in"; } }
        public static string graphicsDeviceName { get { return "Stand-in Graphics"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static string processorType { get { return "Stand-in Processor"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int systemMemorySize { get { return 4096; } }

        internal static void ResetState() { deviceModel = "Stand-in Device"; }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        InvalidData,
    }

    public static class Analytics
    {
        // For the host: every custom event sent, in order, with a copy of its parameters.
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData)));
            return AnalyticsResult.Ok;
        }

        internal static void ResetState() { events.Clear(); }
    }
}
