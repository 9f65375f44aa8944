// Stands in for the Unity engine: the orthographic camera, the screen, renderers, texts, blank
// sprites and silent sounds.
using System.Linq;

namespace UnityEngine {

    public static class Screen {
        /// <summary>
        /// The sizes are fixed at 480 by 800 unless the host sets them. Unity reports the real
        /// screen or window.
        /// </summary>
        public static int width { get; internal set; } = 480;
        public static int height { get; internal set; } = 800;
    }

    public class Camera : Behaviour {
        public bool orthographic = true;
        public float orthographicSize = 5;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main {
            get { return EngineHost.cameras.FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")); }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) {
            // This is always an orthographic projection, since the orthographic field is never
            // read. Unity projects with perspective when that field is false.
            Vector3 local = new Vector3((v.x * 2 - 1) * orthographicSize * aspect, (v.y * 2 - 1) * orthographicSize, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 w) {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * Screen.width,
                (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
        }
    }

    public class Sprite : Object { }

    public class Renderer : Component {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component {
        public string text;
        public Color color = Color.white;
    }

    public class AudioClip : Object {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays nothing aloud; it keeps time so that a sound ends when its clip would.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        float _startTime;
        bool _playing;

        public bool isPlaying {
            get { return _playing && clip != null && (loop || (Time.time - _startTime) * pitch < clip.length); }
        }

        public void Play() {
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop() { _playing = false; }
    }
}

namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text;
    }
}
