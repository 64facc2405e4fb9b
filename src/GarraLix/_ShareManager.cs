/*
 * Captures a square snapshot from a dedicated share camera, shows it on a share screen and keeps a
 * JPEG copy for writing to device storage. Initialize must run first: it creates a render texture
 * whose side is the screen width capped at 600 and deactivates the share camera. PrepareTexture is
 * a coroutine that waits for the end of the frame, renders through Render, swaps the result onto
 * ShareMaterial and encodes it. ShareScreenshot writes those bytes to a timestamped file and moves
 * the file into a gallery folder.
 */
namespace GarraLix {
    using System.Collections;
    using System.IO;
    using UnityEngine;

    public class _ShareManager : MonoSingleton<_ShareManager> {
        public Camera ShareCamera;
        public Camera GUICamera;
        public RenderTexture Texture;
        public Material ShareMaterial;
        public GameObject ShareScreen;

        private bool _initialized;

        /// <summary>
        /// Set true at the start of ShareScreenshot and false at its end.
        /// </summary>
        private bool _isProcessing;
        /// <summary>
        /// JPEG bytes from the last PrepareTexture. ShareScreenshot writes them, so a
        /// PrepareTexture run must finish before it.
        /// </summary>
        private byte[] _screenData;

        private GameManager _gameManager;

        public void Initialize() {
            if (_initialized) {
                return;
            }
            _gameManager = MonoSingleton<GameManager>.Instance;
            Debug.Log("01 ShareManager Initialize");
            _initialized = true;
            _isProcessing = false;

            // Example: a 1080-wide screen gives a 600x600 texture, and a 480-wide screen gives
            // 480x480.
            int bothSides = Mathf.Min(Screen.width, 600);
            // Aspect 1 matches the square texture, so the capture is not stretched.
            ShareCamera.aspect = 1;
            Texture = new RenderTexture(bothSides, bothSides, 24, RenderTextureFormat.Default, RenderTextureReadWrite.sRGB);
            ShareCamera.targetTexture = Texture;
            // Kept inactive so it does not render every frame; Render draws it on demand.
            ShareCamera.gameObject.SetActive(false);
        }

        public IEnumerator PrepareTexture() {
            Debug.Log("WAITING END OF FRAME");
            // Waiting for the end of the frame lets the frame finish rendering before the capture.
            yield return new WaitForEndOfFrame();
            Debug.Log("END OF FRAME");
            Texture2D texture = Render();
            // The texture of the previous share is destroyed, so each share holds only one.
            if (ShareMaterial.mainTexture != null) {
                Destroy(ShareMaterial.mainTexture);
            }
            ShareMaterial.mainTexture = texture;
            ShareScreen.SetActive(true);
            // Quality 100 is the highest JPEG setting.
            _screenData = texture.EncodeToJPG(100);
            Debug.Log("_screenData created " + _screenData);
        }

        private Texture2D Render() {
            // The active render texture is saved here and restored after the read, so other
            // rendering keeps its target.
            RenderTexture oldTargetTexture = RenderTexture.active;
            RenderTexture.active = ShareCamera.targetTexture;
            ShareCamera.Render();

            Texture2D socialSharingTexture = new Texture2D(ShareCamera.targetTexture.width, ShareCamera.targetTexture.height, TextureFormat.RGB24, false);
            // ReadPixels copies from whichever render texture is active, which is why the share
            // target is made active first. Apply then uploads the pixels to the texture.
            socialSharingTexture.ReadPixels(new Rect(0f, 0f, ShareCamera.targetTexture.width, ShareCamera.targetTexture.height), 0, 0);
            socialSharingTexture.Apply();
            RenderTexture.active = oldTargetTexture;
            return socialSharingTexture;
        }

        public void Share() {
        }

        private void ShareScreenshot() {

            _isProcessing = true;
            // The file name is the local time, to the second, with a .jpg extension.
            string date = (System.DateTime.Now).ToString("yyyy-MM-dd-HHmmss") + ".jpg";
            string sourcePath = Path.Combine(Application.persistentDataPath, date);
            // Fixed Android shared-storage path for the gallery folder.
            string targetPath = "/storage/emulated/0/DCIM/TakeTen/";
            string fullTargetPath = Path.Combine(targetPath, date);

            // CreateDirectory is attempted only when the folder is missing.
            if (!Directory.Exists(targetPath)) {
                if (Directory.CreateDirectory(targetPath).Exists) {
                    Debug.Log("Directory created");
                }
            }

            Debug.Log("Destination: " + sourcePath);
            // The file is written first under the app's own data folder, then moved into the
            // gallery folder.
            File.WriteAllBytes(sourcePath, _screenData);
            File.Move(sourcePath, fullTargetPath);

            Debug.Log("File written: " + sourcePath);
            Debug.Log("File moved: " + fullTargetPath);
            _isProcessing = false;
        }
    }
}
