// Stand-in for the game engine's UnityEngine.SocialPlatforms namespace: one file imports it and uses none of its
// members; this type only makes the namespace exist.
namespace UnityEngine.SocialPlatforms
{
    public enum UserScope { Global, FriendsOnly }
}
