// Only targets of `using X = RPGConstants.X;` aliases, which nothing uses.
namespace RPGConstants.Life
{
}

namespace RPGConstants.Battle
{
}

namespace RPGConstants.Range
{
}
