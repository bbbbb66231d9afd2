// Plain stand-in of the Unity engine (stubs/UnityEngine): the device side of Input, the location
// service and the accelerometer, both set by the host's "location" and "acceleration" input.
namespace UnityEngine
{
    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    // Start begins initializing from Stopped; the host then says Running or Failed, and where.
    public class LocationService
    {
        public LocationServiceStatus status { get; internal set; }
        public LocationInfo lastData { get; internal set; }
        public void Start() { if (status == LocationServiceStatus.Stopped) status = LocationServiceStatus.Initializing; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    public static partial class Input
    {
        public static LocationService location { get; private set; } = new LocationService();
        public static Vector3 acceleration { get; internal set; }

        internal static void ResetDevice() { location = new LocationService(); acceleration = Vector3.zero; }
    }
}
