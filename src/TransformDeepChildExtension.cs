/*
 * Extension helpers for finding descendants by name and for printing dictionaries. FindDeepChild
 * checks direct children before recursing into each child in turn, returning the first match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TransformDeepChildExtension {
    
    public static Transform FindDeepChild(this Transform parent, string name) {

        Transform result = parent.Find(name);
        if (result != null) { 
            return result;
        }
        foreach (Transform child in parent) {
            result = child.FindDeepChild(name);
            if (result != null) { 
                return result;
            }
        }
        return null;
    }

    public static GameObject FindObject(this GameObject parent, string name) {
        // The true argument includes inactive objects, and the result also contains the parent
        // itself, so it can match its own name.
        var trs = parent.GetComponentsInChildren(typeof(Transform), true);
        foreach (Transform item in trs) {
            if (item.name == name) {
                return item.gameObject;
            }
        }
        return null;
    }


    public static string ToDebugString<TKey, TValue>(
         this IDictionary<TKey, TValue> dictionary) {
        // Example output for keys a and b with values 1 and 2: {a=1,b=2}.
        return "{" + string.Join(",", dictionary.Select(kv => kv.Key + "=" + kv.Value).ToArray()) + "}";
    }
}
