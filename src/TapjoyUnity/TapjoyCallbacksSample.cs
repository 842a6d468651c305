/*
 * Runtime callbacks subclass whose user-id override returns an empty string.
 */
using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId() { return string.Empty; }
    }
}
