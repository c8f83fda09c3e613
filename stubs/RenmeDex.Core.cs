// Stand-in for the maker's core library: three game files import this namespace and use
// nothing from it, so it is empty. It is compiled into the game itself (see src/Game.csproj),
// since an empty namespace does not cross an assembly boundary.
namespace RenmeDex.Core
{
}
