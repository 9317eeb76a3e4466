// Stand-in for the Firebase Unity SDK (App, Analytics, Remote Config, Messaging): no network. The dependency check
// answers Available; analytics calls are printed; Remote Config serves the flat {"key":"value"} JSON file named by env
// REMOTE_CONFIG_FILE (no keys when unset); Messaging records topics and lets a host/test raise a message.
// Task continuations (ContinueWith, ContinueWithOnMainThread) run where the engine stand-in runs them: at once, inside
// the frame, which is the main thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation) { return task.ContinueWith(continuation); }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void SetAnalyticsCollectionEnabled(bool enabled) { Debug.Log("Firebase analytics collection: " + enabled); }
        public static void SetUserId(string userId) { Debug.Log("Firebase user id: " + userId); }
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }
    public enum FetchFailureReason { Invalid, Throttled, Error }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; }
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
    }

    public struct ConfigValue
    {
        string value;
        internal ConfigValue(string value) { this.value = value; }
        public string StringValue { get { return value ?? ""; } }
        public long LongValue { get { return StringValue == "" ? 0 : long.Parse(StringValue, CultureInfo.InvariantCulture); } }
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> fetched, active = new Dictionary<string, string>();
        static ConfigInfo info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static ConfigInfo Info { get { return info; } }

        /// <summary>
        /// cacheExpiration is ignored and the file is read on every call, whereas Firebase fetches
        /// only when its cached values are older than that span.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            string file = RemoteSettings.ConfigFile;
            Dictionary<string, string> values;
            try {
                values = string.IsNullOrEmpty(file) ? new Dictionary<string, string>() : RemoteSettings.ReadConfig(file);
            }
            catch (Exception e) {
                info.LastFetchStatus = LastFetchStatus.Failure;
                info.LastFetchFailureReason = FetchFailureReason.Error;
                return Task.FromException(e);
            }
            fetched = values;
            info.LastFetchStatus = LastFetchStatus.Success;
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            if (fetched == null) return false;
            active = fetched;
            fetched = null;
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            string v;
            return new ConfigValue(active.TryGetValue(key, out v) ? v : "");
        }

        public static IEnumerable<string> GetKeysByPrefix(string prefix)
        {
            var keys = new List<string>();
            foreach (string k in active.Keys) if (k.StartsWith(prefix, StringComparison.Ordinal)) keys.Add(k);
            return keys;
        }

        // For a host "restart": forget fetched and active values.
        public static void Reset()
        {
            fetched = null;
            active = new Dictionary<string, string>();
            info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage msg) { Message = msg; }
        public FirebaseMessage Message { get; private set; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; private set; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        /// <summary>
        /// Never raised in this stub; Firebase raises it when the app receives its messaging
        /// registration token.
        /// </summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static List<string> topics = new List<string>();

        public static Task SubscribeAsync(string topic)
        {
            if (!topics.Contains(topic)) topics.Add(topic);
            Debug.Log("Firebase messaging subscribed: " + topic);
            return Task.CompletedTask;
        }

        public static Task UnsubscribeAsync(string topic)
        {
            topics.Remove(topic);
            Debug.Log("Firebase messaging unsubscribed: " + topic);
            return Task.CompletedTask;
        }

        // Host/test hook: deliver a push message (its data payload) to the subscribed handlers.
        public static void RaiseMessageReceived(IDictionary<string, string> data)
        {
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(new FirebaseMessage { Data = data }));
        }

        // For a host "restart": forget handlers and topics.
        public static void Reset() { MessageReceived = null; TokenReceived = null; topics.Clear(); }
    }
}
