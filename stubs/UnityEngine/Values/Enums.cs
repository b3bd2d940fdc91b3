// Stand-in for Unity's small enums KeyCode, NetworkReachability and ScreenOrientation (engine stand-in).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum ScreenOrientation
    {
        Portrait,
        LandscapeLeft
    }
}
