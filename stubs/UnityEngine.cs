// Stand-in for the Unity engine (UnityEngine), which does not run on this machine: only the
// members that src/ and the host example use. The host plays the engine's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class GameObject
    {
        // The objects of the loaded scene, which Find searches.
        static readonly List<GameObject> scene = new List<GameObject>();

        readonly List<object> components = new List<object>();

        public string name;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        // Stand-in only: the host unloads the old scene before it builds a new one.
        public static void UnloadScene() => scene.Clear();

        public static GameObject Find(string name) => scene.Find(o => o.name == name);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : new()
        {
            var component = new T();
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => (T)components.Find(c => c is T);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        // Rotation by z degrees about z, then x about x, then y about y: q = qy * qx * qz.
        public static Quaternion Euler(float x, float y, float z)
        {
            double h = Math.PI / 360;
            double cx = Math.Cos(x * h), sx = Math.Sin(x * h);
            double cy = Math.Cos(y * h), sy = Math.Sin(y * h);
            double cz = Math.Cos(z * h), sz = Math.Sin(z * h);
            return new Quaternion
            {
                x = (float)(cy * sx * cz + sy * cx * sz),
                y = (float)(sy * cx * cz - cy * sx * sz),
                z = (float)(cy * cx * sz - sy * sx * cz),
                w = (float)(cy * cx * cz + sy * sx * sz),
            };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // Stand-in only: the host reads it to stop after a quit was asked for.
        public static bool QuitRequested;

        public static void Quit() => QuitRequested = true;
    }
}
