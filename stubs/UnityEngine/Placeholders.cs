// Stand-ins for Unity components the core refers to (Unity engine); the device stand-ins fill them in.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }
}
