// Stand-in for the Unity engine: resources, sounds, animation and scene loading, keeping what was asked of them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// The type is ignored, so any asset under the path returns, unlike Unity, which returns
        /// only an asset of that type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) => assets.GetValueOrDefault(path);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public static List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip;
        public float volume = 1, pitch = 1;

        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Animator : Component
    {
        public Dictionary<string, float> values = new Dictionary<string, float>();

        public void SetTrigger(string name) => values[name] = 1;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class Animation : Component { }

    public class Rigidbody : Component { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string asked;

        public static void LoadScene(string sceneName) => asked = sceneName;
    }
}
