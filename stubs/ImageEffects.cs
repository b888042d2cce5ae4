// Stand-in for Unity's standard-asset image effect ScreenSpaceAmbientOcclusion: a renderer effect
// that is only switched on and off here; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
    public class ScreenSpaceAmbientOcclusion : UnityEngine.MonoBehaviour
    {
    }
}
