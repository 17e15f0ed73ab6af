// Stand-in for the Unity Ads namespace (UnityEngine.Advertisements): the game imports it but uses none of its
// types (no Advertisement/ShowOptions call anywhere), so only the namespace exists.
namespace UnityEngine.Advertisements
{
    internal static class NamespaceMarker { }
}
