// 대역(stand-in): Tapjoy 오퍼월(광고) 플러그인. 받은 요청을 출력만 한다.
using UnityEngine;

namespace TapjoyUnity
{
    public abstract class TapjoyRuntimeCallbacks : MonoBehaviour
    {
        public virtual string GetFyberUserId() { return null; }
    }
}

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        /// <summary>
        /// Only logs here; no native Tapjoy binding is installed.
        /// </summary>
        public static void Install() { Debug.Log("Tapjoy: Android binding installed"); }
    }
}

public class PlacementExample : MonoBehaviour
{
    public void OfferWall() { Debug.Log("Tapjoy: offer wall opened"); }
}
