/// <summary>
/// Same shortcuts for the exterior tutorial step: Current reads it, and IsActive is true unless the
/// step is NONE.
/// </summary>
public static class TUT_EXTERIOR {
    public static GameController.TUTORIAL_EXTERIOR_STEP Current() {
        return Singleton<GameController>.I.currentTutorialExteriorStep;
    }

    public static bool IsActive() {
        return !(Singleton<GameController>.I.currentTutorialExteriorStep == GameController.TUTORIAL_EXTERIOR_STEP.NONE);
    }
}
