/*
 * Sprite kinds with no explicit values, so each takes its declaration position starting from Cell
 * at 0. Inserting a member shifts the number of every later member.
 */
namespace GarraLix {
    public enum SpriteType {
        Cell,
        GUI,
        GUINew,
        GUIUndo,
        GUIHelp,
        GUIAdd,
        GUITip,
        GUIPause,
        GUIPlay,
        GUIRate,
        GUISettings,
        GUISettingsRandomNumbers,
        GUISettingsNight,
        GUISettingsSounds,
        GUIYesExitPlease,
        GUIEasy,
        GUILanguageRu,
        GUILanguageEn,
		GUIResults,
		GUISettingsHints,
		GUISettingsRandomOrder
    }
}
