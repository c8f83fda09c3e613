// Stand-in for the engine's UnityEngine.SocialPlatforms namespace, which GameOverController imports
// and does not use, so it is empty. It is compiled into the game itself (see src/Game.csproj),
// since an empty namespace does not cross an assembly boundary.
namespace UnityEngine.SocialPlatforms
{
}
