// Stand-in for Fabric Crashlytics (crash reporting): reports are printed.
namespace Fabric.Crashlytics
{
    public class Crashlytics
    {
        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            UnityEngine.Debug.Log("Crashlytics: " + name + " | " + reason + " | " + stackTraceString);
        }
    }
}
