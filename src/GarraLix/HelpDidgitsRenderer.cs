/*
 * Keeps up to nine hint-digit sprites in step with a byte array of values. Each sprite is borrowed
 * from ResourceManager's help-number pools and returned with PutBack when its value changes or on
 * Hide. _helpValues mirrors what is on screen, so Set only touches slots whose value differs, and
 * zero means an empty slot.
 */
namespace GarraLix {
    using UnityEngine;

    public class HelpDidgitsRenderer {
        private SpriteBaseView[] _helpSprites;
        private byte[] _helpValues;
        private Transform _parentTransform;
        private ResourceManager _resourceManager;

        public HelpDidgitsRenderer(Transform parent) {
            _parentTransform = parent;
            // Both arrays have 18 slots. Set uses only indices 0 to 8, while Hide clears all 18.
            _helpSprites = new SpriteBaseView[18];
            _helpValues = new byte[18];

            _resourceManager = MonoSingleton<ResourceManager>.Instance;
        }

        public void Hide() {
            int total = _helpSprites.Length;
            for (int i = 0; i != total; ++i) {
                if (_helpSprites[i] != null) {
                    _helpSprites[i].PutBack();
                    _helpSprites[i] = null;
                }
                _helpValues[i] = 0;
            }
        }

        /// <summary>
        /// values needs at least nine entries. Each nonzero entry must be a digit 1 to 9, because
        /// GetHelpNumber indexes its pools by digit - 1.
        /// </summary>
        public void Set(byte[] values) {
            for (int i = 0; i != 9; ++i) {
                // Example: slot 3 shows 5 and values[3] is 7, so the 5 sprite is put back and a 7
                // sprite is fetched. If values[3] is 0, the slot stays empty.
                if (_helpValues[i] != values[i]) {
                    if (_helpSprites[i] != null) {
                        _helpSprites[i].PutBack();
                        _helpSprites[i] = null;
                    }
                    _helpValues[i] = values[i];
                    if (values[i] != 0) {
                        _helpSprites[i] = _resourceManager.GetHelpNumber(values[i]);
                    }
                }
            }

            for (int i = 0; i != 9; ++i) {
                if (_helpValues[i] != values[i]) {
                    if (_helpSprites[i] != null) {
                        _helpSprites[i].PutBack();
                    }
                    _helpValues[i] = values[i];
                    if (values[i] != 0) {
                        _helpSprites[i] = _resourceManager.GetHelpNumber(values[i]);
                    }
                }
            }
        }
    }
}
