// Stand-in for UniRx (package not available here): the code only names the namespace in using directives,
// so it is declared with an internal placeholder.
namespace UniRx
{
    internal static class UniRxNamespace
    {
    }
}
