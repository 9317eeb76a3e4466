// Starts the game through the example's host as a player would, in a fresh process state: a new profile folder for a new
// player, or the same folder for a restart.
using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Launch
    {
        public static GameHost NewPlayer(string remoteConfigJson = null)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            string remote = null;
            if (remoteConfigJson != null) {
                remote = Path.Combine(dir, "remote.json");
                File.WriteAllText(remote, remoteConfigJson);
            }
            Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", remote);
            return Restart();
        }

        // What a new process would have: no objects, no handlers on static events, no singletons; the profile stays.
        public static GameHost Restart()
        {
            EngineHost.Reset();
            IronSourceEvents.Reset();
            Firebase.Messaging.FirebaseMessaging.Reset();
            Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
            UnityEngine.Purchasing.StandInBilling.payNextPurchase = false;
            Assets.SimpleAndroidNotifications.NotificationManager.scheduled.Clear();
            foreach (Type t in typeof(GameManager).Assembly.GetTypes())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly && (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(bool)))
                        f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
            var host = new GameHost();
            host.Boot();
            return host;
        }
    }
}
