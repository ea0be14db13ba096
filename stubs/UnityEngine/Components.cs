// Stand-in for Unity's scene components: an orthographic Camera, SpriteRenderer, Sprite,
// Material, Animator (the state is the last played name), AudioSource (a clip that plays prints
// its name unless the source is muted) and Canvas. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>The first active camera.</summary>
        public static Camera main
        {
            // Unity's Camera.main needs the MainCamera tag; this stub ignores tags and takes
            // whatever FindObjectOfType returns.
            get { return (Camera)FindObjectOfType(typeof(Camera)); }
        }

        private float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            // Unity projects through the camera's rotation too; this stub ignores rotation and
            // only offsets by position.
            Vector3 c = transform.position;
            return new Vector3((world.x - c.x) / (2 * HalfWidth) + 0.5f, (world.y - c.y) / (2 * orthographicSize) + 0.5f, world.z - c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (screen.x / Screen.width - 0.5f) * 2 * HalfWidth,
                c.y + (screen.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + screen.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Vector2 size = Vector2.one;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class AnimationClip : Object
    {
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private string m_State = string.Empty;

        public string State
        {
            get { return m_State; }
        }

        public void Play(string stateName)
        {
            m_State = stateName;
        }

        public void SetBool(string name, bool value)
        {
            // Unity's SetBool only sets a parameter; here it replaces the state with name=value.
            m_State = name + "=" + value;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = m_State } } };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip audioClip)
        {
            if (!mute && audioClip != null)
                Console.WriteLine("play: " + audioClip.name);
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName = "UI";
    }
}
