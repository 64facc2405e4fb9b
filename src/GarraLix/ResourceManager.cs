/*
 * Holds the pooled sprites, audio clips and colour settings for the game scene. Initialize must
 * run before any Get or SetColors call: it stores the parent transform and audio source, then
 * builds pools from the prefab lists. Callers borrow digit views, hint digits, arrows and
 * selection markers through the Get methods. SetColors recolours every pool and the background
 * material from the night-mode setting, and the Play methods gate sound and vibration on
 * SettingsStateAsset.
 */
namespace GarraLix {
    using System.Collections.Generic;
    using UnityEngine;

    public class ResourceManager : MonoSingleton<ResourceManager> {
        /// <summary>
        /// Prefab indexes used: 0 to 9 for the number pools (0 with the cell colour), 10 and 11 for
        /// the selection markers, 12 and 13 for the up and down arrows. The list therefore needs at
        /// least 14 entries.
        /// </summary>
        [SerializeField] private List<GameObject> _createdSprites;
        /// <summary>
        /// Needs at least nine prefabs, one per hint digit 1 to 9.
        /// </summary>
        [SerializeField] private GameObject[] _helpSprites;
        [SerializeField] private ObjectPool _downArrowsPool;
        [SerializeField] private ObjectPool _upArrowsPool;
        [SerializeField] private ObjectPool[] _helpNumbersPool;
        [SerializeField] private ObjectPool[] _numbersPool;
        /// <summary>
        /// Index of the selection marker handed out last. Starting at 0 means the first
        /// GetNextSelection returns marker 1.
        /// </summary>
        private int _lastSelection = 0;
        [SerializeField] private SpriteBaseView[] _selection;

        public GameStateAsset GameStateAsset;
        public SettingsStateAsset SettingsStateAsset;
        public Material BackgroundMaterial;

        public Transform GameCameraTransform;
        public AudioClip ClickSound;
        public AudioClip NewGameSound;
        public AudioClip TadaSound;

        private AudioSource _audioSource;

        private Transform _numbersParent;

        /// <summary>
        /// Store numbersParent before CreatePools, because the digit, hint and selection objects
        /// are parented under it.
        /// </summary>
        public void Initialize(Transform numbersParent) {
            Debug.Log("06 ResourceManager Initialize");
            _numbersParent = numbersParent;
            _audioSource = GetComponent<AudioSource>();
            CreatePools();
        }

        public void CreatePools() {
            _numbersPool = new ObjectPool[10];
            // The counts passed differ by pool: 1000 for index 0, 250 for each digit 1 to 9, 10
            // for each hint digit and 2 for each arrow direction.
            _numbersPool[0] = new ObjectPool(_createdSprites[0], _numbersParent, GameConstants.CellsColor, 1000);
            for (int i = 1; i != 10; ++i) {
                _numbersPool[i] = new ObjectPool(_createdSprites[i], _numbersParent, GameConstants.NumbersColor, 250);
            }

            _helpNumbersPool = new ObjectPool[9];
            for (int i = 0; i != 9; ++i) {
                _helpNumbersPool[i] = new ObjectPool(_helpSprites[i], _numbersParent, GameConstants.HelpColor, 10);
            }


            // Arrows are parented to the camera transform rather than the numbers parent.
            _upArrowsPool = new ObjectPool(_createdSprites[12], GameCameraTransform, GameConstants.ArrowsColor, 2);
            _downArrowsPool = new ObjectPool(_createdSprites[13], GameCameraTransform, GameConstants.ArrowsColor, 2);

            _selection = new SpriteBaseView[2];
            int total = _selection.Length;
            for (int i = 0; i != total; ++i) {
                // i % 2 alternates the prefab, so marker 0 comes from prefab 10 and marker 1 from
                // prefab 11.
                int digits = 10 + (i % 2);
                GameObject go = GameObject.Instantiate<GameObject>(_createdSprites[digits]);
                // A failed instantiate or a missing SpriteBaseView stops the loop and leaves the
                // later markers null.
                if (go == null) {
                    break;
                }
                _selection[i] = go.GetComponent<SpriteBaseView>();
                if (_selection[i] == null) {
                    break;
                }
                _selection[i].Transform.parent = _numbersParent;
                // Markers start hidden; GetNextSelection shows one as it is handed out.
                _selection[i].SetActive(false);
            }
        }

        public NumberView GetNumber(int digit) {
            // digit 0 to 9 indexes the pool directly. The cast gives null if the pooled object is
            // not a NumberView.
            return _numbersPool[digit].GetNext() as NumberView;
        }

        public CellView GetHelpNumber(int digit) {
            // Hint digits 1 to 9 map to pool indexes 0 to 8, so digit 0 would index -1 and throw.
            return _helpNumbersPool[digit - 1].GetNext() as CellView;
        }

        public SpriteArrow GetUpArrow() {
            return _upArrowsPool.GetNext() as SpriteArrow;
        }

        public SpriteArrow GetDownArrow() {
            return _downArrowsPool.GetNext() as SpriteArrow;
        }

        public SpriteBaseView GetNextSelection() {
            // Round robin over the markers: with two markers the index goes 0 to 1, then 1 to 0.
            // The previously returned marker is not hidden here.
            _lastSelection = (_lastSelection + 1) % _selection.Length;
            SpriteBaseView view = _selection[_lastSelection];
            view.Show();
            return view;
        }

        /// <summary>
        /// A click can both vibrate and play a sound, each switched on or off by its own setting.
        /// </summary>
        public void PlayTick() {
            if (SettingsStateAsset.Vibration) {
                Vibration.Vibrate(30);
            }
            if (SettingsStateAsset.Sounds) {
                _audioSource.PlayOneShot(ClickSound);
            }
        }

        public void PlayNew() {
            if (!SettingsStateAsset.Sounds) {
                return;
            }
            _audioSource.PlayOneShot(NewGameSound);
        }

        public void PlayTada() {
            if (!SettingsStateAsset.Sounds) {
                return;
            }
            _audioSource.PlayOneShot(TadaSound);
        }

        public void SetColors() {
            // Index 0 selects the day colour and 1 the night colour in every GameConstants colour
            // array read below.
            int index = SettingsStateAsset.NightMode ? 1 : 0;

            BackgroundMaterial.color = GameConstants.BackgroundColor[index];

            Color col_num = GameConstants.NumbersColor[index];
            Color col_help = GameConstants.HelpColor[index];
            Color col_cell = GameConstants.CellsColor[index];
            Color col_arrow = GameConstants.ArrowsColor[index];

            int total = _selection.Length;
            for (int i = 0; i != total; ++i) {
                _selection[i].SetColor(col_num);
            }
            _upArrowsPool.SetColor(col_arrow);
            _downArrowsPool.SetColor(col_arrow);

            total = _helpNumbersPool.Length;
            for (int i = 0; i != total; ++i) {
                _helpNumbersPool[i].SetColor(col_help);
            }
            // As in CreatePools, pool 0 takes the cell colour and digits 1 to 9 take the number
            // colour.
            _numbersPool[0].SetColor(col_cell);
            for (int i = 1; i != 10; ++i) {
                _numbersPool[i].SetColor(col_num);
            }
        }
    }
}
