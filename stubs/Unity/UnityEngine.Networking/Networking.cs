// Stand-in for Unity's UnityEngine.Networking namespace: the game imports it but uses none of its types
// (its HTTP goes through UnityEngine.WWW, see UnityEngine/Web.cs). The marker only makes the namespace exist.
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}
