// Only named in `using Localization;` lines; Localize and Local themselves are the global ones.
namespace Localization
{
}
