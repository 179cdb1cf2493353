// Stand-in for UnityEngine (Unity engine): the namespace UnityEngineInternal, which a file of the project
// imports without using any of its types; it holds one small real member of Unity.
namespace UnityEngineInternal
{
    public static class APIUpdaterRuntimeServices
    {
        // AddComponent by class name, as Unity's script updater rewrites GameObject.AddComponent(string).
        public static UnityEngine.Component AddComponent(UnityEngine.GameObject go, string sourceInfo, string name)
        {
            return go.AddComponent(name);
        }
    }
}
