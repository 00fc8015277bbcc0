using UnityEngine;

namespace TapjoyUnity.Internal
{
    // You only need to use this script if you wish to automatically install Tapjoy API bindings
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        void Awake()
        {
            ApiBindingAndroid.Install();
        }
    }
}
