/*
 * Static helpers: scene lookup, time, random points and IDs, MD5 hashing, countdown text, colour
 * conversion, sprite lookup from Resources, and a reflection copy into a derived type. None keep
 * state between calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;

public class Util : MonoBehaviour
{
    public static MainSceneController GetMainSceneController()
    {
        return FindObjectOfType<MainSceneController>();
    }

    public static GameObject GetMainScene()
    {
        return GameObject.Find("MainSceneController");
    }

    public static double LocalTime(){
		// Uses local clock time, so the result moves with the device's time zone and clock
		// changes.
		return System.DateTime.Now.Subtract(new System.DateTime(1900,1,1)).TotalSeconds;
	}
    
	public static Vector3 RandomPointInRect(Vector2 center, Vector2 size)
	{
		// Each axis is offset by a uniform value in [-size/2, size/2]; the Vector2 sum becomes a
		// Vector3 with z = 0.
		return center + new Vector2((UnityEngine.Random.value - 0.5f) * size.x, (UnityEngine.Random.value - 0.5f) * size.y);
	}

	/// <summary>
	/// The random string is only hash input, so the returned ID is always 32 lowercase hex
	/// characters whatever len is.
	/// </summary>
	public static string GetNewUID(int len = 1024){
        var str = string.Empty;

        for (int i = 0; i < len; i++)
        {
            if (i > 0 && i % 6 == 0)
            {
                str += "-";
            }
            str += "abcdefghijklmnpqrstuvwxyz123456789"[UnityEngine.Random.Range(0, "abcdefghijklmnpqrstuvwxyz123456789".Length)];
        }

        return GetMD5(str);
	}

	public static float RemapBy0_100(float a, float b, float min, float max, float value){
		// Linear map from [min, max] to [a, b]: with a = 10, b = 20, min = 0, max = 100, a value
		// of 25 gives 12.5. Values outside the range extrapolate, and min equal to max divides by
		// zero.
		return (b - a) * (value - min) / (max - min) + a;
    }
    
    public static string GetMD5(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so MD5's 16 bytes give exactly 32
            // characters.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        var res = hashString.PadLeft(32, '0');

        return res;
    }

    public static void SecondsToCountdown(double timeInSeconds ,Text textToUpdate, string completeText)
    {
        var ts = TimeSpan.FromSeconds(timeInSeconds);

        // Shows only the largest units: 90061 seconds is "1d 1h", 3725 is "1h 2m 5s", and zero or
        // less shows completeText.
        if (timeInSeconds <= 0){
            textToUpdate.text = completeText;
        } else if (ts.Days > 0){
            textToUpdate.text = string.Format("{0}d {1}h", ts.Days, ts.Hours);
        } else if (ts.Hours > 0){
            textToUpdate.text = string.Format("{0}h {1}m {2}s", ts.Hours, ts.Minutes, ts.Seconds);
        } else if (ts.Minutes > 0){
            textToUpdate.text = string.Format("{0}m {1}s", ts.Minutes, ts.Seconds);
        } else {
            textToUpdate.text = string.Format("{0}s", ts.Seconds);
        }
    }

    public static Color GetColorByRGBColor(int r, int g, int b, int a = 255)
    {
        var color = new Color((float)r / 255f, (float)g / 255f, (float)b / 255f, (float)a / 255f);
        return color;
    }

    public static string ColorToHex(Color32 color)
    {

        // Output is uppercase RRGGBB with no '#' and no alpha, a form HexToColor reads back.
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    public static Color HexToColor(string hex)
    {
        hex = hex.Replace("0x", "");//in case the string is formatted 0xFFFFFF
        hex = hex.Replace("#", "");//in case the string is formatted #FFFFFF
        byte a = 255;//assume fully visible unless specified in hex
        // Fewer than six characters left after stripping make Substring throw.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        //Only use alpha if the string has enough characters
        if(hex.Length == 8){
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }

    public static Sprite GetSprite(string name)
    {
        if (name == null) return null;

        // All sprites under Resources/Sprites are loaded on each call and compared ignoring case;
        // the first match wins, a null entry ends the search, and a miss logs a warning and
        // returns null.
        var sprites = Resources.LoadAll<Sprite>("Sprites");

        foreach (var img in sprites)
        {
            if (img == null) break;
            if(img.name.ToLower() == name.ToLower()) return img;
        }

        Debug.LogWarningFormat("[Cant get icon] name: {0}", name);
        return null;
    }

    public static Sprite GetSprite(string atlasName, string name)
    {
        if (name == null) return null;

        // Same search, limited to the atlas folder named by atlasName.
        var sprites = Resources.LoadAll<Sprite>("Sprites/Atlas/" + atlasName);

        foreach (var img in sprites)
        {
            if (img == null) break;
            if (img.name.ToLower() == name.ToLower()) return img;
        }

        Debug.LogWarningFormat("[Cant get icon] name: {0}", name);
        return null;
    }


    public static TDerived ToDerived<TBase, TDerived>(TBase tBase)
        where TDerived : TBase, new()
    {
        if (tBase == null)
        {
            throw new System.ArgumentNullException("tBase");
        }

        TDerived tDerived = new TDerived();

        // Only public fields of TBase are copied, by name; properties keep the defaults of a new
        // TDerived.
        FieldInfo[] fields = typeof(TBase).GetFields();

        foreach (FieldInfo field in fields)
        {
            typeof(TDerived).GetField(field.Name).SetValue(tDerived, field.GetValue(tBase));
        }

        return tDerived;
    }
}
