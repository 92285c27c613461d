// Stand-in for the MelonLoader mod loader: the mod base class and the attribute that registers a mod.
using System;

namespace MelonLoader
{
    public abstract class MelonMod
    {
        public virtual void OnSceneWasLoaded(int buildIndex, string sceneName)
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnFixedUpdate()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class MelonInfoAttribute : Attribute
    {
        // The host creates the mod from this type; name, version and author are only shown by the real loader.
        public readonly Type SystemType;

        public MelonInfoAttribute(Type type, string name, string version, string author)
        {
            SystemType = type;
        }
    }
}
