// Only targets of `using X = CsvConstants.X;` aliases, which nothing uses.
namespace CsvConstants.Settings
{
}

namespace CsvConstants.Data
{
}

namespace CsvConstants.Dungeon
{
}
