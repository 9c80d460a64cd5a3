// Stand-in for the Unity engine (UnityEngine), written from the game's calls. Minimal core; being fleshed out.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
    }
    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return default(T); }
    }
    public class Behaviour : Component { public bool enabled { get; set; } }
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return null; }
        public void StopAllCoroutines() { }
    }
    public class GameObject : Object
    {
        public Transform transform;
        public GameObject() { }
        public GameObject(string name) { this.name = name; }
        public void SetActive(bool value) { }
        public bool activeSelf { get { return true; } }
        public T GetComponent<T>() { return default(T); }
        public T AddComponent<T>() where T : Component, new() { return null; }
    }
    public class Transform : Component
    {
        public Vector3 position, localPosition, localScale;
        public Quaternion rotation;
        public Transform parent;
    }
    public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }
    public struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }
    public struct Quaternion { public float x, y, z, w; }
    public struct Color { public float r, g, b, a; public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; } }
    public static class Mathf { }
    public static class Time { public static float deltaTime; }
    public static class Debug { public static void Log(object m) { Console.WriteLine(m); } }
    public enum KeyCode { None }
    public sealed class Coroutine { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
}
