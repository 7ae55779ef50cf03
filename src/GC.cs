/// <summary>
/// Shorthand returning the GameController singleton, as used by GC.I().Save().
/// </summary>
public class GC {

    public static GameController I() {
        return Singleton<GameController>.I;
    }

}
