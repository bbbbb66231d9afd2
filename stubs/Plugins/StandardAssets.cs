// Stand-ins of the Unity Pro Standard Assets that the scripts call: the BlurEffect and
// BloomAndLensFlares image effects and the Water script. Nothing is drawn: plain state.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
    public void SetEnabled(bool on) { enabled = on; }
}

public class BloomAndLensFlares : MonoBehaviour { }

public class Water : MonoBehaviour
{
    public enum WaterMode { Simple, Reflective, Refractive }

    public WaterMode m_WaterMode = WaterMode.Refractive;
}
