// Stand-in for Unity's UnityEngine.EventSystems namespace: MenuCamera imports it but uses nothing
// from it, so it holds only an empty marker. (UnityEngine.SocialPlatforms is opened by Services/Social.cs.)
namespace UnityEngine.EventSystems
{
    internal static class EventSystemsNamespace
    {
    }
}
