/*
 * Shortcuts reading GameController's tutorial step; IsActive is true for any step except NONE.
 */
using UnityEngine;

public static class TUT {
    public static GameController.TUTORIAL_STEP Current() {
        return Singleton<GameController>.I.currentTutorialStep;
    }

    public static bool IsActive() {
        return !(Singleton<GameController>.I.currentTutorialStep == GameController.TUTORIAL_STEP.NONE);
    }
}
