/*
 * Overrides the runtime callbacks to report an empty user ID string.
 */
using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId()
        {
            return "";
        }
    }
}
