// Plain stand-in of the Unity engine (stubs/UnityEngine): particle systems and legacy emitters keep
// their play/emit state; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; } = true;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
        public void Simulate(float t) { isPlaying = false; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public Vector3 worldVelocity { get; set; }
    }
}
