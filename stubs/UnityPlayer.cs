// Stand-in for the Java class com.unity3d.player.UnityPlayer: the current activity, and the way a
// native plugin's replies reach a GameObject's script, as Unity delivers them.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static object currentActivity = new object();

        public static void UnitySendMessage(string szGameObject, string szMethod, string szMessage)
        {
            GameObject kObject = GameObject.Find(szGameObject);
            if (kObject != null)
                kObject.SendMessage(szMethod, szMessage);
        }
    }
}
