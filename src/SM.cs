/*
 * Shortcut to the one SoundManager instance, found or created by Singleton.
 */
using EazyTools.SoundManager;

public class SM {

    public static SoundManager I() {
        return Singleton<SoundManager>.I;
    }

}
