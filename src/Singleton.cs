using UnityEngine;

// One instance of T for the whole game: found in the scene or created, and kept across scenes.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    static T instance;

    public static T I {
        get {
            if (instance == null) {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null) {
                    GameObject singleton = new GameObject(typeof(T).Name);
                    instance = singleton.AddComponent<T>();
                }
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public virtual void ResetSingleton() {
    }
}
