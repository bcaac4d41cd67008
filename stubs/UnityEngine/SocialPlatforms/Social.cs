// Stands in for Unity's UnityEngine.SocialPlatforms namespace (imported, no type used).
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}
