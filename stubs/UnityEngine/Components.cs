// Stand-in for the Unity components and assets the scripts hold: cameras, sprites, colliders,
// sound, materials and textures. Nothing is drawn or played; a sound played is logged.
namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize;
        public float aspect;
        public RenderTexture targetTexture;

        /// <summary>
        /// Unity renders the view into targetTexture here; this stub leaves it untouched.
        /// </summary>
        public void Render() {
        }
    }

    public class SpriteRenderer : Behaviour {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class BoxCollider : Component {
    }

    public class RectTransform : Component {
        public Vector2 anchoredPosition;
    }

    public struct LayerMask {
        public int value;
    }

    public class AudioClip : Object {
        public AudioClip(string name) {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip) {
            Debug.Log("Sound " + clip.name);
        }
    }

    public class Material : Object {
        public Color color;
        public Texture mainTexture;
    }

    public class Texture : Object {
        public int width;
        public int height;
    }

    public enum RenderTextureFormat {
        Default
    }

    public enum RenderTextureReadWrite {
        sRGB
    }

    public enum TextureFormat {
        RGB24
    }

    public class RenderTexture : Texture {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Unity copies the pixels from RenderTexture.active here; the stub copies none, so the
        /// texture stays blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) {
        }

        public void Apply() {
        }

        /// <summary>
        /// Blank art: an empty image.
        /// </summary>
        public byte[] EncodeToJPG(int quality) {
            return new byte[0];
        }
    }

    public class WaitForEndOfFrame {
    }
}
