// Only named in `using Soldato;` lines; nothing in it is used.
namespace Soldato
{
}
