// Stand-in for Unity's built-in components (stubs/UnityEngine): Camera, AudioSource, Animation, colliders, AnimationCurve; they hold their values, nothing is drawn or heard.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabled); } }
        /// <summary>No projection here: screen and world points are the same.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float panLevel;
        public bool loop;
        float startedAt = -1;
        public bool isPlaying { get { return startedAt >= 0 && clip && (loop || Time.unscaledTime - startedAt < clip.length); } }
        public void Play() { startedAt = Time.unscaledTime; }
        public void Stop() { startedAt = -1; }
    }

    public class Animation : Behaviour
    {
        string playing;
        public bool Play() { playing = ""; return true; }
        /// <summary>
        /// Both Play overloads report true and nothing plays, while Unity returns false when there
        /// is no clip by that name, or no default clip.
        /// </summary>
        public bool Play(string name) { playing = name; return true; }
        public void Stop(string name) { if (playing == name) playing = null; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        /// <summary>Cubic Hermite between the keys, clamped at the ends.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                var a = keys[i - 1]; var b = keys[i];
                if (t > b.time) continue;
                float d = b.time - a.time, u = (t - a.time) / d, u2 = u * u, u3 = u2 * u;
                return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * d * a.outTangent + (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * d * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>Unity 4's network player: only its address is read.</summary>
    public struct NetworkPlayer
    {
        /// <summary>
        /// A fixed loopback address in this stub, where Unity reports the player's own address.
        /// </summary>
        public string ipAddress { get { return "127.0.0.1"; } }
    }
}
