namespace TapjoyUnity.Internal
{
    using UnityEngine;

    /// <summary>
    /// Just to call <see cref="ApiBindingAndroid.Install"/>. This is done
    /// in this way so the developer can easily disable/change this behaviour
    /// in the inspector.
    /// </summary>
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        /// <summary>
        /// Awake runs before any Start in the scene, so the Android binding is installed before
        /// other scripts' Start methods reach Tapjoy.
        /// </summary>
        private void Awake()
        {
            ApiBindingAndroid.Install();
        }
    }
}
