using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in holds one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds, in a fresh scene, the objects a job looks up, named and tagged as the scripts expect.</summary>
static class World
{
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Input.touches = new Touch[0];
    }

    /// <summary>An object with what a moving, animated, sounding body holds; a new scene object unless one is given.</summary>
    public static GameObject Body(string name, string tag, float x, float y, GameObject obj = null)
    {
        obj ??= new GameObject(name);
        obj.tag = tag;
        obj.transform.position = new Vector3(x, y, 0);
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<Animator>();
        obj.AddComponent<AudioSource>();
        obj.AddComponent<Collider2D>();
        return obj;
    }

    public static MonoBehaviour Bug(Type type, GameObject obj, float maxSpeed = 100)
    {
        var bug = (MonoBehaviour)obj.AddComponent(type);
        Set(bug, "maxForce", 1f);
        Set(bug, "maxSpeed", maxSpeed);
        Set(bug, "aiLevel", 0.5f);
        Set(bug, "splash", new AudioClip("splash"));
        return bug;
    }

    public static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

    public static Collider2D Collider(string name, string tag) => new GameObject(name) { tag = tag }.AddComponent<Collider2D>();
}
