// Only named in `using` lines; nothing in them is used.
namespace Defines.Map
{
}

namespace Defines.Privavo.Audio
{
}
