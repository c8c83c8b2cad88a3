// Stand-in for the Unity engine: the components the game's scripts use. There are no collision
// shapes, animation clips or sound device: these keep the state the scripts set, for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    /// <summary>Moved by velocity x step at each physics step; no gravity, drag or collisions.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public float mass { get; set; } = 1;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
    }

    public class Collider2D : Component { }

    /// <summary>Keeps its named bools; there is no controller asset, so any name is taken.</summary>
    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        /// <summary>The names of the bools that are true.</summary>
        public override string ToString() => string.Join(" ", bools.Where(b => b.Value).Select(b => b.Key));
    }

    /// <summary>Keeps what it was asked to play, in order.</summary>
    public class AudioSource : Component
    {
        public readonly List<(AudioClip clip, float volume)> played = new List<(AudioClip, float)>();

        public bool mute { get; set; }

        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add((clip, volumeScale));
    }

    /// <summary>A blank, named placeholder: no sound data.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) => this.type = type;

        public Type type { get; }
    }
}
