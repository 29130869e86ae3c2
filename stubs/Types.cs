// A stand-in for the Unity engine, not the engine: vectors, bodies, colliders, animation, sound,
// sprites and UI text, holding what the game's scripts set and read.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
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

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    /// <summary>Moved by its velocity each frame; angularVelocity is only held.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal Vector2 centre
        {
            get
            {
                Vector3 position = transform.position, scale = transform.lossyScale;
                return new Vector2(position.x + offset.x * scale.x, position.y + offset.y * scale.y);
            }
        }

        internal Vector2 worldSize
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y));
            }
        }
    }

    public class AreaEffector2D : Behaviour
    {
        public float forceAngle;
        public float forceMagnitude;
        public float drag;
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    /// <summary>Keeps the state last played; every clip is 1 s long.</summary>
    public class Animator : Behaviour
    {
        public string state;
        public System.Collections.Generic.Dictionary<string, int> integers = new System.Collections.Generic.Dictionary<string, int>();

        /// <summary>
        /// The layer argument is ignored and the name is stored unchecked, where Unity plays the
        /// named state on the given layer.
        /// </summary>
        public void Play(string stateName, int layer = -1)
        {
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { length = 1f };
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Unity's isPlaying is read-only and turns false when a non-looping clip ends; this field
        /// stays true until Stop.
        /// </summary>
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>Art is not kept: a sprite is only its name.</summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor and is made with Sprite.Create; here a name
        /// alone makes one.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
