// The game's own namespace for its server data; three files still import it, and nothing in it is left.
namespace Priverio.WokaDB
{
}
