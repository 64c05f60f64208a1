// Stand-in for the Unity engine's Object, MonoBehaviour and GameObject: just what the library,
// its tests and its example call. The engine's part (calling Update and OnGUI each frame) is
// played by whoever drives these objects.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static readonly List<Object> liveObjects = new List<Object>();

        public string name { get; set; }

        /// <summary>
        /// There are no scenes here, so there is nothing to keep alive across them.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return liveObjects.OfType<T>().ToArray();
        }

        protected static void Keep(Object obj)
        {
            liveObjects.Add(obj);
        }
    }

    public class MonoBehaviour : Object
    {
        /// <summary>
        /// Calls this behaviour's method of that name, public or not, as the engine calls Update and OnGUI.
        /// </summary>
        public void SendMessage(string methodName)
        {
            MethodInfo method = this.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }
    }

    public class GameObject : Object
    {
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            Keep(component);
            return component;
        }
    }
}
