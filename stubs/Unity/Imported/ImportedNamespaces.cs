// Stand-ins for libraries the game imports with `using` but does not use (no type or extension method of theirs
// is called): DOTween (DG.Tweening), Thread Ninja (CielaSpike), MiniJSON, and Unity's Standard Assets image effects
// (UnityStandardAssets.ImageEffects). Each namespace only has to exist; the markers are internal.
namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace CielaSpike { internal static class NamespaceMarker { } }
namespace MiniJSON { internal static class NamespaceMarker { } }
namespace UnityStandardAssets.ImageEffects { internal static class NamespaceMarker { } }
