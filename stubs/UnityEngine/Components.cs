// Stand-in for Unity's camera, audio, rendering, animation and particle components and named assets
// (AudioClip, Material, Sprite): plain code, not Unity. Nothing is drawn or heard; each keeps the
// state the scripts set, for the host to show.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float fieldOfView = 60f;

        /// <summary>
        /// The first camera in the scene.
        /// </summary>
        public static Camera main {
            get { return Object.FindObjectOfType<Camera>(); }
        }
    }

    public class Canvas : Behaviour {
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    /// <summary>
    /// A named asset, with no content.
    /// </summary>
    public class Asset : Object {
        public Asset(string name) {
            this.name = name;
        }
    }

    public class AudioClip : Asset {
        public AudioClip(string name) : base(name) {
        }
    }

    public class Material : Asset {
        public Material(string name) : base(name) {
        }
    }

    public class Sprite : Asset {
        public Sprite(string name) : base(name) {
        }
    }

    public class Renderer : Component {
        public Material material;
    }

    public class SkinnedMeshRenderer : Renderer {
    }

    public class ParticleSystem : Component {
    }

    /// <summary>
    /// An animation clip event: when the trigger is set, the function is sent with the argument to
    /// the Animator's object.
    /// </summary>
    [Serializable]
    public struct ClipEvent {
        public string trigger;
        public string function;
        public int argument;
    }

    /// <summary>
    /// Keeps its parameters; the last trigger set or state played is what the host shows.
    /// </summary>
    public class Animator : Behaviour {
        public ClipEvent[] clipEvents = new ClipEvent[0];
        public string lastTriggerOrState;
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// The value moves toward its target, reaching it over about dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) {
            floats[name] = Mathf.Lerp(GetFloat(name), value, deltaTime / dampTime);
        }

        public float GetFloat(string name) {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }

        public void SetBool(string name, bool value) {
            bools[name] = value;
        }

        public void SetTrigger(string name) {
            lastTriggerOrState = name;
            foreach (ClipEvent clipEvent in clipEvents) {
                if (clipEvent.trigger == name) {
                    gameObject.SendMessage(clipEvent.function, clipEvent.argument);
                }
            }
        }

        public void Play(string stateName) {
            lastTriggerOrState = stateName;
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Behaviour {
        public Color color = Color.white;
        [SerializeField] private float fill = 1f;

        /// <summary>
        /// Clamped to 0 to 1.
        /// </summary>
        public float fillAmount {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems {
    public interface ICancelHandler {
    }
}
