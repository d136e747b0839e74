// Stand-in for UnityEngine.Animations, UnityEngine.Assertions, UnityEngine.Audio and UnityEngine.Windows (engine not available here):
// the code only names them in using directives, so each namespace is declared with an internal placeholder.
namespace UnityEngine.Animations
{
    internal static class AnimationsNamespace
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespace
    {
    }
}

namespace UnityEngine.Audio
{
    internal static class AudioNamespace
    {
    }
}

namespace UnityEngine.Windows
{
    internal static class WindowsNamespace
    {
    }
}
