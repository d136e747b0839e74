// Stand-in for the CRT camera effect (namespaces CRT and BrewedInk.CRT; package not available here).
// Nothing is drawn: the effect is a component that can be switched on and off.
namespace CRT
{
    // Only named in a using directive; this keeps the namespace declared.
    internal static class CRTNamespace
    {
    }
}

namespace BrewedInk.CRT
{
    public class CRTCameraBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
