// A stand-in for the camera's lens-flare image effect, a renderer effect that is not rebuilt here:
// a plain component whose only use is being switched on and off.
using UnityEngine;

public class DirtyLensFlare : MonoBehaviour
{
}
