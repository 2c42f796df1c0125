// Stand-in for UnityEngine, the game's engine: only the members that the plugins, the example and
// the tests call. Not the engine.
using System;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object => (T)original.MemberwiseClone();
    }

    public class GameObject : Object
    {
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; } = new GameObject();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
