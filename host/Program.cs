// The console host: loads LoadingScene, then runs one typed command a line (the commands are listed in README.md), each followed by a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		SceneTable.RegisterAll();
		bool echo = Console.IsInputRedirected;
		bool started = false;
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			List<string> w = Words(line);
			if (w.Count == 0) continue;
			if (echo) Console.WriteLine("> " + line.Trim());
			// The game starts at the first command, so a leading `offline` or `online` holds from its first frame.
			if (!started && w[0] != "offline" && w[0] != "online")
			{
				EngineHost.LoadFirstScene("LoadingScene");
				started = true;
			}
			if (w[0] == "quit") break;
			try
			{
				if (w[0] == "wait") { EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); continue; }
				Run(w);
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + e.Message);
			}
			EngineHost.Frame();
		}
	}

	static void Run(List<string> w)
	{
		switch (w[0])
		{
			case "screen": PrintScreen(); break;
			case "click": Click(Find(w[1])); break;
			case "call": Call(w[1], w.Skip(2).ToList()); break;
			case "type": TypeText(Find(w[1]), string.Join(" ", w.Skip(2))); break;
			case "tap": Input.HostTap(Find(w[1])); break;
			case "touch": Input.HostTouch(w.Count > 2 ? new Vector2(Num(w[1]), Num(w[2])) : new Vector2(Screen.width / 2f, Screen.height / 2f)); break;
			case "key": Input.HostKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
			case "hit": Physics2D.HostContact(Find(w[1]), Find(w[2])); break;
			case "pause": EngineHost.Pause(); break;
			case "resume": EngineHost.Resume(); break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			default: Console.WriteLine("? commands: screen, click NAME, call TYPE.METHOD [ARGS], type NAME TEXT, tap NAME, touch [X Y], key KEY, hit A B, wait SECONDS, pause, resume, offline, online, quit"); break;
		}
	}

	// Words split at spaces; "a quoted text" is one word.
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char ch in line.Trim())
		{
			if (ch == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
			else if (ch == ' ' && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
			else (word = word ?? new StringBuilder()).Append(ch);
		}
		if (word != null) words.Add(word.ToString());
		return words;
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Active scene objects, depth first in sibling order.
	static List<GameObject> Active()
	{
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in EngineHost.Roots.ToArray()) AddActive(root, all);
		return all;
	}

	static void AddActive(GameObject go, List<GameObject> all)
	{
		if (go == null || !go.activeInHierarchy) return;
		all.Add(go);
		foreach (Transform child in go.transform) AddActive(child.gameObject, all);
	}

	static string PathOf(GameObject go)
	{
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	// A NAME is a path from a root, an object's name, or the end of a path; NAME#N is the Nth object it finds
	// (of clones that share a name).
	static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#'), n = 1;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash); else n = 1;
		List<GameObject> all = Active();
		return all.Where(g => PathOf(g) == name).Concat(all.Where(g => g.name == name)).Concat(all.Where(g => PathOf(g).EndsWith("/" + name)))
			.Distinct().Skip(n - 1).FirstOrDefault() ?? throw new ArgumentException("no active object " + name + (n > 1 ? "#" + n : ""));
	}

	// GetComponents never adds a component, not even on a placeholder.
	static T Get<T>(GameObject go) where T : Component { return go.GetComponents<T>().FirstOrDefault(); }

	// The scene's name, then each shown object with text, buttons and input fields, by path.
	static void PrintScreen()
	{
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
		foreach (GameObject root in EngineHost.Roots.ToArray()) Show(root);
	}

	static void Show(GameObject go)
	{
		CanvasGroup group = Get<CanvasGroup>(go);
		if (!go.activeInHierarchy || (group != null && group.alpha <= 0)) return;
		Button button = Get<Button>(go);
		InputField input = Get<InputField>(go);
		Text text = Get<Text>(go);
		if (button != null && button.enabled)
		{
			string label = string.Join(" | ", go.GetComponentsInChildren<Text>().Where(Shown).Select(t => Line(t.text)));
			Console.WriteLine("  " + PathOf(go) + (Interactable(button) ? " [button]" : " [button, off]") + (label == "" ? "" : ": " + label));
			return;
		}
		if (input != null && input.enabled)
		{
			Console.WriteLine("  " + PathOf(go) + " [input]: " + Line(input.text));
			return;
		}
		if (text != null && Shown(text)) Console.WriteLine("  " + PathOf(go) + ": " + Line(text.text));
		// A picture the code chose (a sprite it loaded, a Spine animation it plays), by its name; a filled
		// bar with how full it is. A transparent image is not seen.
		Image img = Get<Image>(go);
		Sprite sprite = img != null && img.enabled && img.color.a > 0 ? img.sprite : Get<SpriteRenderer>(go) is SpriteRenderer r && r.enabled ? r.sprite : null;
		string picture = sprite != null ? sprite.name + (img != null && img.fillAmount < 1 ? " " + Mathf.RoundToInt(img.fillAmount * 100) + "%" : "") : Get<Spine.Unity.SkeletonAnimation>(go)?.AnimationName;
		if (!string.IsNullOrEmpty(picture)) Console.WriteLine("  " + PathOf(go) + " (" + picture + ")");
		foreach (Transform child in go.transform) Show(child.gameObject);
	}

	static bool Shown(Text t) { return t.enabled && t.text != "" && t.color.a > 0; }

	static string Line(string s) { return s.Replace("\n", "\\n"); }

	// As in Unity, a button inside a canvas group that is not interactable takes no clicks.
	static bool Interactable(Button b)
	{
		if (!b.interactable) return false;
		for (Transform t = b.transform; t != null; t = t.parent)
		{
			CanvasGroup g = Get<CanvasGroup>(t.gameObject);
			if (g != null && !g.interactable) return false;
		}
		return true;
	}

	// The Button on NAME, or on its nearest parent (a click on a button's label).
	static void Click(GameObject go)
	{
		Button b = null;
		for (Transform t = go.transform; t != null && b == null; t = t.parent) b = Get<Button>(t.gameObject);
		if (b == null) throw new ArgumentException(go.name + " is not a button");
		if (!b.enabled || !Interactable(b)) { Console.WriteLine(PathOf(b.gameObject) + " is not interactable"); return; }
		b.onClick.Invoke();
	}

	static void TypeText(GameObject go, string text)
	{
		InputField f = Get<InputField>(go) ?? go.GetComponentsInChildren<InputField>().FirstOrDefault() ?? throw new ArgumentException(go.name + " is not an input field");
		f.text = text;
	}

	// TYPE.METHOD on the active component of that type, else on the singleton's instance (or a static method).
	static void Call(string spec, List<string> args)
	{
		int dot = spec.LastIndexOf('.');
		if (dot < 0) throw new ArgumentException("call TYPE.METHOD [ARGS]");
		string typeName = spec.Substring(0, dot), name = spec.Substring(dot + 1);
		Type type = new[] { typeof(SceneTable).Assembly, typeof(Singleton<>).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => t.Name == typeName || t.FullName == typeName) ?? throw new ArgumentException("no type " + typeName);
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional) <= args.Count && x.GetParameters().Length >= args.Count)
			?? throw new ArgumentException("no public method " + spec + " taking " + args.Count + " argument(s)");
		object target = m.IsStatic ? null : Target(type);
		ParameterInfo[] ps = m.GetParameters();
		object[] values = ps.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		object result;
		try { result = m.Invoke(target, values); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
		if (m.ReturnType != typeof(void)) Console.WriteLine(Describe(result));
	}

	static object Target(Type type)
	{
		foreach (GameObject go in Active())
		{
			Component c = go.GetComponents(type).FirstOrDefault();
			if (c != null) return c;
		}
		PropertyInfo instance = type.GetProperty("I", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
		// Else a hidden one of the scene (a popup that a caller opens).
		return instance?.GetValue(null) ?? EngineHost.Roots.ToArray().SelectMany(r => r.GetComponentsInChildren(type, true)).FirstOrDefault()
			?? throw new ArgumentException("no " + type.Name);
	}

	static object Convert(string s, Type type)
	{
		if (type == typeof(string)) return s;
		if (type.IsEnum) return Enum.Parse(type, s, true);
		if (typeof(Delegate).IsAssignableFrom(type)) return Callback(s, type);
		return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
	}

	// A callback argument (a UnityAction of any arity): when called, it prints its word and what it got.
	static Delegate Callback(string word, Type type)
	{
		ParameterExpression[] ps = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
		Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
		return Expression.Lambda(type, Expression.Call(typeof(Program).GetMethod(nameof(Report), BindingFlags.NonPublic | BindingFlags.Static), Expression.Constant(word), args), ps).Compile();
	}

	static void Report(string word, object[] args)
	{
		Console.WriteLine(word + (args.Length == 0 ? "" : " " + string.Join(" ", args.Select(Describe))));
	}

	static string Describe(object o)
	{
		if (o == null) return "null";
		if (o is IEnumerable e && !(o is string)) return "[" + string.Join(", ", e.Cast<object>().Select(Describe)) + "]";
		return System.Convert.ToString(o, CultureInfo.InvariantCulture);
	}
}
