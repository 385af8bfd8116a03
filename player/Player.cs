// The player: the host's part of the engine. It reads commands, one a line, that build a scene
// from the game's scripts, set their fields, load it, run frames, feed input and gestures, and
// print the state asked about (see DESIGN.md, "The player"). Debug.Log lines go to standard output
// as they happen; the player's own answers and errors go to its writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed partial class Player
{
	/// <summary>
	/// Runs a text script of commands, one per line, against the engine's static state. Each line
	/// is split into words, and the first word chooses a command that builds objects, adds and
	/// fills components through reflection, loads JSON assets, steps frames, feeds input and
	/// plug-in events, or prints state. A failing line prints one error line, and the run continues
	/// with the next line. Objects must exist before `add` or `set` can name them. `play`, or the
	/// first `frames`, fills unset script references and then loads the scene. Components added
	/// after that get their references filled before they are woken. The name map and asset list
	/// are shared by every command.
	/// </summary>
	private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	/// <summary>
	/// An empty or null list or array field of a type FillPlaceholders can make gets exactly this
	/// many fresh entries.
	/// </summary>
	private const int PlaceholderCount = 20;
	private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
	/// <summary>
	/// Loaded by name when the class is first used. TryFindType searches it before the engine's
	/// assembly, and FillPlaceholders fills only scripts whose type comes from it.
	/// </summary>
	private static readonly Assembly GameAssembly = Assembly.Load(new AssemblyName("Game"));
	private static readonly Assembly StubsAssembly = typeof(GameObject).Assembly;

	/// <summary>
	/// Receives command answers, `show` and `get` output, handler calls and error lines.
	/// </summary>
	private readonly TextWriter m_output;
	// Objects by the names given in `new`; others are found in the scene by name.
	private readonly Dictionary<string, GameObject> m_objects = new Dictionary<string, GameObject>();
	// Clips and blank assets made by commands, found by name.
	private readonly List<Object> m_assets = new List<Object>();
	// Where relative asset files are looked for when not found from the working folder.
	internal string BaseDirectory = "";

	public Player(TextWriter output)
	{
		m_output = output;
	}

	/// <summary>
	/// With no argument, commands come from standard input. With one, the script file is run and
	/// its folder becomes BaseDirectory. The return value is 1 only when that file is missing;
	/// command errors still return 0.
	/// </summary>
	public static int Main(string[] args)
	{
		// Reset runs before the first command, so the script starts from the engine's initial
		// state.
		Engine.Reset();
		Player player = new Player(Console.Out);
		if (args.Length == 0)
		{
			player.Run(Console.In);
			return 0;
		}
		if (!File.Exists(args[0]))
		{
			Console.Error.WriteLine("no such script: " + args[0]);
			return 1;
		}
		// LoadAsset falls back to this folder for relative asset paths that do not exist from the
		// working folder.
		player.BaseDirectory = Path.GetDirectoryName(Path.GetFullPath(args[0]));
		using (StreamReader reader = File.OpenText(args[0])) player.Run(reader);
		return 0;
	}

	/// <summary>
	/// Stops only at end of input, since Execute turns every failure into an output line.
	/// </summary>
	public void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null) Execute(line);
	}

	// Runs one command line; an error prints one line and is not thrown.
	public void Execute(string line)
	{
		try
		{
			// A blank line or a comment-only line yields no words and is skipped.
			List<string> words = Split(line);
			if (words.Count > 0) Command(words);
		}
		catch (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// The player's own errors print their bare message. Any other exception is prefixed
			// with its type name, as in "error: FormatException: ...", after the reflection
			// wrapper has been peeled off above.
			string message = e is PlayerError ? e.Message : e.GetType().Name + ": " + e.Message;
			// Line breaks are flattened so each error takes exactly one output line.
			m_output.WriteLine("error: " + message.Replace("\r", "").Replace('\n', ' '));
		}
	}

	/// <summary>
	/// Marks errors the player raises itself, so Execute prints their message without a type name.
	/// </summary>
	private sealed class PlayerError : Exception
	{
		public PlayerError(string message) : base(message)
		{
		}
	}

	// Words split on blanks; "quoted text" is one word; # starts a comment.
	internal static List<string> Split(string line)
	{
		// Worked example: `set a "b c" # x` gives ["set", "a", "b c"]. Quoted text joins its
		// neighbours, so ab"c d" is the single word "abc d", and "" is an empty word.
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool inWord = false, quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				// Inside quotes only \" is an escape; any other backslash is kept as written.
				if (c == '\\' && i + 1 < line.Length && line[i + 1] == '"') word.Append(line[++i]);
				else if (c == '"') quoted = false;
				else word.Append(c);
			}
			else if (c == '"')
			{
				quoted = true;
				// Setting inWord here is what lets an empty pair of quotes still produce a word.
				inWord = true;
			}
			else if (char.IsWhiteSpace(c))
			{
				if (inWord) words.Add(word.ToString());
				word.Clear();
				inWord = false;
			}
			else if (c == '#' && !inWord)
			{
				// # starts a comment only at the start of a word, so a#b stays one word.
				break;
			}
			else
			{
				word.Append(c);
				inWord = true;
			}
		}
		// The whole line fails, and no command runs.
		if (quoted) throw new PlayerError("unclosed quote");
		if (inWord) words.Add(word.ToString());
		return words;
	}

	private static void Need(List<string> words, int count, string usage)
	{
		// The count includes the command word itself, so "new" needs at least two words.
		if (words.Count < count) throw new PlayerError("usage: " + usage);
	}

	private void Command(List<string> w)
	{
		// Command names are matched case-insensitively; their arguments keep their case.
		switch (w[0].ToLowerInvariant())
		{
			case "new":
				Need(w, 2, "new NAME [PARENT]");
				New(w[1], w.Count > 2 ? w[2] : null);
				break;
			case "add":
				Need(w, 3, "add NAME TYPE");
				Add(Find(w[1]), ComponentType(w[2]));
				break;
			case "set":
				Need(w, 4, "set NAME TYPE.FIELD VALUE");
				Set(w[1], w[2], w[3]);
				break;
			case "asset":
				Need(w, 4, "asset NAME TYPE FILE");
				LoadAsset(w[1], FindType(w[2]), w[3]);
				break;
			case "clip":
				Need(w, 4, "clip NAME CLIP SECONDS");
				Clip(Find(w[1]), w[2], ParseFloat(w[3]));
				break;
			case "play":
				Play();
				break;
			case "frames":
				Need(w, 2, "frames N [DT]");
				// Loads the scene first if it is not already playing. The step defaults to 0.033
				// s, so "frames 30" advances about 0.99 s.
				Play();
				int count = int.Parse(w[1], Invariant);
				float deltaTime = w.Count > 2 ? ParseFloat(w[2]) : 0.033f;
				// Each iteration is one engine step of the same deltaTime.
				for (int i = 0; i < count; i++) Engine.Step(deltaTime);
				break;
			case "send":
				Need(w, 3, "send NAME METHOD [ARG]");
				Send(Find(w[1]), w[2], w.Count > 3 ? w[3] : null);
				break;
			case "tap":
				Need(w, 2, "tap NAME | tap X Y");
				Tap(w);
				break;
			case "key":
				Need(w, 2, "key CODE");
				// The code name is parsed case-insensitively and turned back into its enum name,
				// so "key space" presses "key:Space" for one frame.
				Input.Press("key:" + Enum.Parse(typeof(KeyCode), w[1], true), 1);
				break;
			case "button":
				Need(w, 2, "button NAME [FRAMES]");
				// The press lasts the given number of frames, one by default.
				Input.Press(w[1], w.Count > 2 ? int.Parse(w[2], Invariant) : 1);
				break;
			case "axis":
				Need(w, 3, "axis NAME VALUE");
				Input.SetAxis(w[1], ParseFloat(w[2]));
				break;
			case "gesture":
				Need(w, 2, "gesture EVENT ARGS...");
				// Every word after the event name becomes one argument of the event, in order.
				Raise("FingerGestures", w[1], w.GetRange(2, w.Count - 2));
				break;
			case "prompt":
				Need(w, 2, "prompt TEXT");
				// Only an open text prompt takes an answer (a plain alert has no text field).
				EtceteraAndroidManager.Raise("promptFinishedWithTextEvent", string.Join(" ", w.GetRange(1, w.Count - 1)));
				break;
			case "active":
				Need(w, 3, "active NAME true/false");
				// bool.Parse accepts true or false in any case; any other text fails the line.
				Find(w[1]).SetActive(bool.Parse(w[2]));
				break;
			case "show":
				Need(w, 2, "show NAME");
				Show(Find(w[1]));
				break;
			case "get":
				Need(w, 3, "get NAME TYPE.MEMBER [ARGS...]");
				Get(w[1], w[2], w.GetRange(3, w.Count - 3));
				break;
			case "gui":
				foreach (string text in Engine.GuiLines) m_output.WriteLine(text);
				break;
			case "prefs":
				// Keys are printed in ordinal order, so the output does not depend on how the
				// prefs were stored.
				List<string> keys = new List<string>(PlayerPrefs.All.Keys);
				keys.Sort(StringComparer.Ordinal);
				foreach (string key in keys)
				{
					JsonElement value = PlayerPrefs.All[key];
					// String values print without quotes; numbers and other JSON values print as
					// their raw JSON text.
					m_output.WriteLine(key + "=" + (value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText()));
				}
				break;
			default:
				throw new PlayerError("unknown command " + w[0]);
		}
	}

	// ---- Objects, types and values -------------------------------------------------------------

	private void New(string name, string parent)
	{
		// The parent is resolved first, so an unknown parent fails the line before any object is
		// made.
		Transform parentTransform = parent == null ? null : Find(parent).transform;
		GameObject go = new GameObject(name);
		if (parentTransform != null) go.transform.SetParentKeepingLocal(parentTransform);
		// Reusing a name repoints it to the new object; the earlier object stays in the scene,
		// reachable only by a scene search.
		m_objects[name] = go;
	}

	// An object by its `new` name, by its name in the scene, or by a path "Parent/Child".
	internal GameObject Find(string name)
	{
		GameObject go;
		// The engine's null test also rejects a destroyed object, which then falls through to the
		// scene search.
		if (m_objects.TryGetValue(name, out go) && go != null) return go;
		// The first scene object with exactly this name wins.
		foreach (GameObject o in Engine.AllObjects())
		{
			if (o.name == name) return o;
		}
		int slash = name.IndexOf('/');
		// A leading slash is not treated as a path. The first segment is resolved by Find itself,
		// so it may fail with its own "no object" error, and the rest is passed to Transform.Find.
		if (slash > 0)
		{
			Transform child = Find(name.Substring(0, slash)).transform.Find(name.Substring(slash + 1));
			if (child != null) return child.gameObject;
		}
		throw new PlayerError("no object " + name);
	}

	// A type by simple or full name: the game's first, then the stand-ins'.
	internal static Type TryFindType(string name)
	{
		// A match in the game assembly is returned before the engine's assembly is searched at
		// all.
		foreach (Assembly assembly in new Assembly[] { GameAssembly, StubsAssembly })
		{
			Type found = null;
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				// When some types cannot load, the ones that did still get searched; the null
				// entries are skipped below.
				types = e.Types;
			}
			foreach (Type t in types)
			{
				// Matches the simple name or the full name with nested-type '+' read as '.', so
				// "Outer.Inner" finds Outer+Inner.
				if (t == null || (t.Name != name && t.FullName.Replace('+', '.') != name)) continue;
				// A type with no namespace or in UnityEngine wins at once. A match in another
				// namespace is kept only if nothing better turns up in the same assembly.
				if (t.Namespace == null || t.Namespace == "UnityEngine") return t;
				if (found == null) found = t;
			}
			if (found != null) return found;
		}
		return null;
	}

	private static Type FindType(string name)
	{
		Type type = TryFindType(name);
		if (type == null) throw new PlayerError("no type " + name);
		return type;
	}

	private static Type ComponentType(string name)
	{
		Type type = FindType(name);
		// Only concrete component types can be added with `add`.
		if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new PlayerError(name + " is not a component");
		return type;
	}

	private static float ParseFloat(string text)
	{
		// Parsed with the invariant culture, so "0.5" reads the same on every locale.
		return float.Parse(text, NumberStyles.Float, Invariant);
	}

	// "Type.Member": the type and the member's name.
	private static Type SplitMember(string text, out string member)
	{
		// Splits at the last dot, so "SageInternal.SageBaseLibrary.GlobalSpeed" names type
		// SageInternal.SageBaseLibrary and member GlobalSpeed. A missing dot, or one at the start,
		// is rejected.
		int dot = text.LastIndexOf('.');
		if (dot <= 0) throw new PlayerError("expected TYPE.MEMBER, not " + text);
		member = text.Substring(dot + 1);
		return FindType(text.Substring(0, dot));
	}

	// A field or property by name, public or not, from the type up.
	private static MemberInfo FindMember(Type type, string name)
	{
		// Walks up the base types so private base members are found too. At each level a field
		// beats a property of the same name, and indexers are skipped.
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(name, Declared);
			if (field != null) return field;
			PropertyInfo property = t.GetProperty(name, Declared);
			if (property != null && property.GetIndexParameters().Length == 0) return property;
		}
		return null;
	}

	private static bool IsStatic(MemberInfo member)
	{
		FieldInfo field = member as FieldInfo;
		if (field != null) return field.IsStatic;
		// A property with only a setter is judged by its setter.
		MethodInfo accessor = ((PropertyInfo)member).GetGetMethod(true) ?? ((PropertyInfo)member).GetSetMethod(true);
		return accessor.IsStatic;
	}

	// What a member of TYPE is read from on NAME: the object, its component, or an asset.
	private object Target(string name, Type type)
	{
		// Engine objects that are neither GameObjects nor components are assets, looked up by name
		// rather than in the scene.
		if (typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
		{
			return FindAsset(name, type);
		}
		GameObject go = Find(name);
		if (type == typeof(GameObject)) return go;
		Component component = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		// This also catches plain, non-component types, since they give no component to read from.
		if (component == null) throw new PlayerError(name + " has no " + type.Name);
		return component;
	}

	// An asset by name: one made by a command, one in the engine's assets, else a blank clip,
	// material or texture of that name.
	private Object FindAsset(string name, Type type)
	{
		// Assets made by commands come first, then the engine's assets. A blank is made only when
		// neither has one, and it is kept, so the same name gives the same object next time.
		foreach (Object asset in m_assets)
		{
			if (asset.name == name && type.IsInstanceOfType(asset)) return asset;
		}
		foreach (Object asset in Engine.Assets)
		{
			if (asset.name == name && type.IsInstanceOfType(asset)) return asset;
		}
		Object blank = BlankAsset(type, name);
		if (blank == null) throw new PlayerError("no " + type.Name + " " + name);
		m_assets.Add(blank);
		return blank;
	}

	/// <summary>
	/// Only these four asset kinds can be made blank. Any other type gives null, which Placeable
	/// relies on.
	/// </summary>
	private static Object BlankAsset(Type type, string name)
	{
		Object made = null;
		if (type == typeof(AnimationClip)) made = new AnimationClip();
		else if (type == typeof(AudioClip)) made = new AudioClip();
		else if (type == typeof(Material)) made = new Material();
		else if (type == typeof(Texture) || type == typeof(Texture2D)) made = new Texture2D(256, 256);
		if (made != null) made.name = name;
		return made;
	}

	// A command's text as a value of the type (see DESIGN.md, `set`).
	internal object ToValue(string text, Type type)
	{
		// Strings and object-typed members take the raw text, so "null" stays the text "null" for
		// them.
		if (type == typeof(string) || type == typeof(object)) return text;
		if (text == "null" && !type.IsValueType) return null;
		if (type == typeof(bool)) return bool.Parse(text);
		if (type.IsEnum) return Enum.Parse(type, text, true);
		// Numbers go through double and Convert, which rounds to the nearest even integer, so
		// "2.5" set on an int gives 2.
		if (type.IsPrimitive) return System.Convert.ChangeType(double.Parse(text, NumberStyles.Float, Invariant), type, Invariant);
		Type element = ElementType(type);
		if (element != null)
		{
			// Elements are separated by ';' and converted one by one. Empty text gives an empty
			// list, and "a;;b" gives three elements with an empty middle one.
			string[] parts = text.Length == 0 ? new string[0] : text.Split(';');
			IList items = type.IsArray ? Array.CreateInstance(element, parts.Length) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < parts.Length; i++)
			{
				object item = ToValue(parts[i], element);
				if (type.IsArray) items[i] = item;
				else items.Add(item);
			}
			return items;
		}
		// References to scene objects and components are given by object name.
		if (type == typeof(GameObject)) return Find(text);
		if (typeof(Component).IsAssignableFrom(type))
		{
			Component component = Find(text).GetComponent(type);
			if (component == null) throw new PlayerError(text + " has no " + type.Name);
			return component;
		}
		if (typeof(Object).IsAssignableFrom(type)) return FindAsset(text, type);
		// A delegate argument becomes a handler that prints its name and its arguments when
		// called.
		if (typeof(Delegate).IsAssignableFrom(type)) return Handler(text, type);
		if (type == typeof(Hashtable))
		{
			Hashtable table = MiniJSON.JsonDecode(text) as Hashtable;
			// Text that decodes to anything other than a JSON object fails the line.
			if (table == null) throw new PlayerError("not a JSON object: " + text);
			return table;
		}
		if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Quaternion))
		{
			// Missing numbers stay 0 and anything past the fourth is ignored. Color alpha defaults
			// to 1 when only three numbers are given. A Quaternion takes four numbers as x,y,z,w,
			// or three as Euler angles, so "0,90,0" is a 90-degree turn about y.
			string[] parts = text.Split(',');
			float[] n = new float[4];
			for (int i = 0; i < parts.Length && i < 4; i++) n[i] = ParseFloat(parts[i]);
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], parts.Length > 3 ? n[3] : 1f);
			return parts.Length > 3 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(new Vector3(n[0], n[1], n[2]));
		}
		throw new PlayerError("cannot make a " + type.Name + " of " + text);
	}

	// A handler for a delegate argument (a caller's callback): it prints its NAME and the arguments
	// it is called with, as "NAME(a, b)".
	private Delegate Handler(string name, Type type)
	{
		// Builds a lambda with the delegate's own parameters, boxes each one to object, and calls
		// Handled with the name and those values. For example, a handler named onDone for a bool
		// callback prints "onDone(true)".
		MethodInfo invoke = type.GetMethod("Invoke");
		List<ParameterExpression> parameters = new List<ParameterExpression>();
		List<Expression> boxed = new List<Expression>();
		foreach (ParameterInfo parameter in invoke.GetParameters())
		{
			ParameterExpression p = Expression.Parameter(parameter.ParameterType, parameter.Name);
			parameters.Add(p);
			boxed.Add(Expression.Convert(p, typeof(object)));
		}
		// Handled is found by name as a non-public instance method, so renaming it or changing its
		// access breaks every handler.
		MethodInfo print = typeof(Player).GetMethod("Handled", BindingFlags.Instance | BindingFlags.NonPublic);
		Expression body = Expression.Call(Expression.Constant(this), print, Expression.Constant(name), Expression.NewArrayInit(typeof(object), boxed));
		// A delegate that returns a value gets its type's default, such as false or null.
		if (invoke.ReturnType != typeof(void)) body = Expression.Block(body, Expression.Default(invoke.ReturnType));
		return Expression.Lambda(type, body, parameters).Compile();
	}

	private void Handled(string name, object[] args)
	{
		List<string> parts = new List<string>();
		foreach (object arg in args) parts.Add(Format(arg));
		m_output.WriteLine(name + "(" + string.Join(", ", parts) + ")");
	}

	// A value as printed: numbers to 4 places, engine objects by name, lists in brackets, tables
	// in braces by key.
	internal static string Format(object value)
	{
		Object obj = value as Object;
		// An engine object can be non-null as a reference yet compare equal to null through the
		// engine's ==. Such an object prints as "null".
		if (value == null || (!ReferenceEquals(obj, null) && obj == null)) return "null";
		// A component prints as the name of the object it sits on.
		if (obj is Component) return ((Component)obj).gameObject.name;
		if (!ReferenceEquals(obj, null)) return obj.name;
		if (value is string) return (string)value;
		if (value is bool) return (bool)value ? "true" : "false";
		if (value is float || value is double || value is decimal)
		{
			// At most four decimals, with trailing zeros dropped: 1.23456 prints "1.2346" and 2.0
			// prints "2". A tiny negative that rounds to "-0" prints "0".
			string text = System.Convert.ToDouble(value, Invariant).ToString("0.####", Invariant);
			return text == "-0" ? "0" : text;
		}
		Type type = value.GetType();
		// Enums are not primitive; they fall through to ToString at the end and print by name.
		if (type.IsPrimitive) return System.Convert.ToString(value, Invariant);
		if (type.IsValueType && !type.IsEnum && type.Namespace == "UnityEngine")
		{
			List<string> fields = new List<string>();
			// An engine struct prints as its public instance fields in parentheses, such as "(1,
			// 2, 3)" for a Vector3.
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) fields.Add(Format(field.GetValue(value)));
			return "(" + string.Join(", ", fields) + ")";
		}
		IDictionary table = value as IDictionary;
		if (table != null)
		{
			List<string> pairs = new List<string>();
			foreach (DictionaryEntry entry in table) pairs.Add(Format(entry.Key) + ": " + Format(entry.Value));
			// Pairs are sorted by their printed text, so a table always prints in the same order.
			pairs.Sort(StringComparer.Ordinal);
			return "{" + string.Join(", ", pairs) + "}";
		}
		IEnumerable items = value as IEnumerable;
		if (items != null)
		{
			List<string> parts = new List<string>();
			// Strings were handled above, so they are never printed as lists of characters.
			foreach (object item in items) parts.Add(Format(item));
			return "[" + string.Join(", ", parts) + "]";
		}
		return value.ToString();
	}

	// ---- Building the scene --------------------------------------------------------------------

	private void Add(GameObject go, Type type)
	{
		// Before the scene plays, adding is plain; references are filled later by Play.
		if (!Engine.Playing)
		{
			go.AddComponent(type);
			return;
		}
		// Once the scene runs, a new script gets its placeholders before it wakes, as a prefab's
		// instance comes with its references.
		List<Component> added = new List<Component>();
		// Playing is turned off while the component is added and filled. The finally block turns
		// it back on even if filling throws, but OnInstantiated runs only when everything
		// succeeded.
		Engine.Playing = false;
		try
		{
			go.AddComponent(type);
			foreach (Component c in go.m_components)
			{
				// Every component on the object that has not yet been woken is filled, not only
				// the new one.
				if (!c.m_awoken) added.Add(c);
			}
			FillPlaceholders(added);
		}
		finally
		{
			Engine.Playing = true;
		}
		Engine.OnInstantiated(go);
	}

	// What grants a purchase is the billing's and the game's own business: the player neither sets
	// nor calls it, so no command passes a purchase check.
	private static readonly string[] PurchaseGrants =
	{
		"InAppPurchasingManager.m_PurchaseRequired", "InAppPurchasingManager.m_dictPurchases",
		"InAppPurchasingManager.VerifyPurchase", "InAppPurchasingManager.ReceiptValidationSucceeded",
		"InAppPurchasingManager.TestPurchaseWait", "IABTordarelAndroidEventListener.purchaseSucceededEvent",
		"PlayerPrefs.SetInt", "PlayerPrefs.SetString", "LoginManager.UUIDResponseHandler",
	};

	/// <summary>
	/// The check walks up the base types, so a subclass does not escape a listed member. Matching
	/// uses simple type names plus the member name.
	/// </summary>
	private static void RefusePurchaseGrant(Type type, string memberName)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			if (Array.IndexOf(PurchaseGrants, t.Name + "." + memberName) >= 0) throw new PlayerError(t.Name + "." + memberName + " grants purchases; the player leaves it to billing");
		}
	}

	private void Set(string name, string memberText, string text)
	{
		string memberName;
		Type type = SplitMember(memberText, out memberName);
		// The refusal comes before the member lookup, so a listed name is refused even where no
		// such member exists.
		RefusePurchaseGrant(type, memberName);
		MemberInfo member = FindMember(type, memberName);
		if (member == null) throw new PlayerError("no field or property " + memberText);
		// A static member needs no target, though NAME must still be given.
		object target = IsStatic(member) ? null : Target(name, type);
		FieldInfo field = member as FieldInfo;
		if (field != null)
		{
			field.SetValue(target, ToValue(text, field.FieldType));
			return;
		}
		PropertyInfo property = (PropertyInfo)member;
		// Non-public setters count, so private-set properties can be set.
		MethodInfo setter = property.GetSetMethod(true);
		if (setter == null) throw new PlayerError(memberText + " cannot be set");
		setter.Invoke(target, new object[] { ToValue(text, property.PropertyType) });
	}

	private void LoadAsset(string name, Type type, string file)
	{
		if (!typeof(ScriptableObject).IsAssignableFrom(type)) throw new PlayerError(type.Name + " is not a ScriptableObject");
		// The path is used as given if it exists or if there is no base folder; otherwise it is
		// taken relative to BaseDirectory.
		string path = File.Exists(file) || BaseDirectory.Length == 0 ? file : Path.Combine(BaseDirectory, file);
		// A non-public constructor is allowed. Fields the JSON lacks keep the values that
		// constructor gave them.
		ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
		FromJson(File.ReadAllText(path), asset);
		asset.name = name;
		// Added to the engine's assets, so later `set` and `get` commands find it by name.
		Engine.Assets.Add(asset);
	}

	private void Clip(GameObject go, string name, float seconds)
	{
		Animation animation = go.GetComponent<Animation>();
		// The object gets an Animation if it has none, so `clip` can be the first command on an
		// object.
		if (animation == null) animation = (Animation)go.AddComponent(typeof(Animation));
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.m_length = seconds;
		animation.AddClip(clip, name);
		// Kept in the asset list so fields can name the clip. With two clips of one name,
		// FindAsset returns the earlier one.
		m_assets.Add(clip);
	}

	// Scene load: unset references get blank placeholders, then Awake and OnEnable on all.
	private void Play()
	{
		// Loads only once; later `play` and `frames` commands do not load again.
		if (Engine.Playing) return;
		List<Component> components = new List<Component>();
		// Collects the components of every object present now; FillPlaceholders may add more to
		// the list.
		foreach (GameObject go in Engine.AllObjects()) components.AddRange(go.m_components);
		FillPlaceholders(components);
		Engine.Load();
	}

	// Fills the unset serialized reference fields of the game's scripts in the list; scripts made
	// as placeholders join the list.
	private void FillPlaceholders(List<Component> components)
	{
		// The count is read on every pass because made components join the list, so their own
		// fields are filled in the same loop.
		for (int i = 0; i < components.Count; i++)
		{
			Component owner = components[i];
			// Only the game's own scripts get filled; engine components are left as they are.
			if (!(owner is MonoBehaviour) || owner.GetType().Assembly != GameAssembly) continue;
			foreach (FieldInfo field in SerializedFields(owner.GetType()))
			{
				Type element = ElementType(field.FieldType);
				if (element != null)
				{
					IList old = field.GetValue(owner) as IList;
					// A list that already has entries is left alone. Otherwise it gets fresh
					// entries named after the field, such as targets_0 to targets_19.
					if ((old != null && old.Count > 0) || !Placeable(element)) continue;
					IList items = field.FieldType.IsArray ? Array.CreateInstance(element, PlaceholderCount) : (IList)Activator.CreateInstance(field.FieldType);
					for (int n = 0; n < PlaceholderCount; n++)
					{
						// List entries are always made new rather than taken from the scene.
						object item = Placeholder(owner, element, field.Name + "_" + n, true, components);
						if (field.FieldType.IsArray) items[n] = item;
						else items.Add(item);
					}
					field.SetValue(owner, items);
				}
				else if (Placeable(field.FieldType) && (field.GetValue(owner) as Object) == null)
				{
					// A single reference may reuse a matching component from the scene before a
					// new one is made.
					object value = Placeholder(owner, field.FieldType, field.Name, false, components);
					// Null means the type could not be made, and the field stays unset.
					if (value != null) field.SetValue(owner, value);
				}
			}
		}
	}

	private static bool Placeable(Type type)
	{
		// Objects and components can always be made; assets only when BlankAsset knows their type.
		return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || BlankAsset(type, "") != null;
	}

	// A blank stand-in for missing art: an object with the usual parts, a component (the scene's
	// own unless `fresh`), or a blank clip, material or texture.
	private object Placeholder(Component owner, Type type, string name, bool fresh, List<Component> components)
	{
		if (type == typeof(GameObject) || type == typeof(Transform))
		{
			// The child is named after the field and parented under the owner's transform.
			GameObject child = Child(owner, name);
			child.AddComponent(typeof(Animation));
			child.AddComponent(typeof(AudioSource));
			// MeshRenderer and BoxCollider are used when the type search finds them; otherwise the
			// base Renderer and Collider are added.
			Renderer renderer = (Renderer)child.AddComponent(TryFindType("MeshRenderer") ?? typeof(Renderer));
			renderer.sharedMaterial = (Material)BlankAsset(typeof(Material), name);
			child.AddComponent(TryFindType("BoxCollider") ?? typeof(Collider));
			return type == typeof(GameObject) ? (object)child : child.transform;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			if (!fresh)
			{
				// The owner's own object is searched first, then the first object in scene order
				// that has a matching component.
				Component found = owner.gameObject.GetComponent(type);
				foreach (GameObject go in Engine.AllObjects())
				{
					if (found == null) found = go.GetComponent(type);
				}
				if (found != null) return found;
			}
			// Abstract and base types cannot be added as components, so the field is left unset.
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			GameObject holder = Child(owner, name);
			Component made = holder.AddComponent(type);
			// The new object's components join the list, so a new game script gets its own
			// references filled later in the same loop.
			components.AddRange(holder.m_components);
			return made;
		}
		return BlankAsset(type, name);
	}

	private static GameObject Child(Component owner, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParentKeepingLocal(owner.transform);
		return child;
	}

	// ---- Running and input ---------------------------------------------------------------------

	// SendMessage, with ARG made into what the receiver takes (text by default).
	private void Send(GameObject go, string method, string arg)
	{
		object value = arg;
		// Every component type on the object is checked, so a listed method is refused before
		// anything is sent.
		foreach (Component c in go.m_components) RefusePurchaseGrant(c.GetType(), method);
		if (arg != null)
		{
			foreach (Component c in go.m_components)
			{
				// The first script with a one-argument receiver of that name decides the
				// argument's type. For example, "send Door SetOpen true" to SetOpen(bool) sends
				// the bool true; with no receiver found, the text itself is sent.
				MethodInfo receiver = c is MonoBehaviour ? Messages.Find(c.GetType(), method, 1) : null;
				if (receiver == null) continue;
				value = ToValue(arg, receiver.GetParameters()[0].ParameterType);
				break;
			}
		}
		// The message must have a receiver; without one the call fails and the line reports an
		// error.
		go.SendMessage(method, value, SendMessageOptions.RequireReceiver);
	}

	private void Tap(List<string> w)
	{
		Vector3 point;
		if (w.Count > 2)
		{
			// Two numbers are read as screen coordinates.
			point = new Vector3(ParseFloat(w[1]), ParseFloat(w[2]), 0f);
		}
		else
		{
			GameObject target = Find(w[1]);
			Camera camera = Camera.main;
			if (camera == null) throw new PlayerError("no camera to tap through");
			// A single name is projected through the main camera to the screen, and its depth is
			// dropped.
			point = camera.WorldToScreenPoint(target.transform.position);
			point.z = 0f;
		}
		Input.s_mousePosition = point;
		// The primary mouse button is held for one frame at that point.
		Input.Press("mouse:0", 1);
	}

	// Raises a static event of a plug-in's type by name, with the words as its arguments.
	private void Raise(string typeName, string eventName, List<string> args)
	{
		Type type = TryFindType(typeName);
		if (type == null) throw new PlayerError("no " + typeName + " here");
		// The event name is tried as given and then with "On" in front, so "X" also finds "OnX".
		FieldInfo field = EventField(type, eventName) ?? EventField(type, "On" + eventName);
		if (field == null) throw new PlayerError("no event " + typeName + "." + eventName);
		ParameterInfo[] parameters = field.FieldType.GetMethod("Invoke").GetParameters();
		// The number of arguments must match the event's parameter count exactly; optional
		// parameters are not filled in.
		if (parameters.Length != args.Count) throw new PlayerError(eventName + " takes " + parameters.Length + " arguments");
		object[] values = new object[args.Count];
		for (int i = 0; i < args.Count; i++) values[i] = ToValue(args[i], parameters[i].ParameterType);
		Delegate handlers = (Delegate)field.GetValue(null);
		// An event with no subscribers does nothing and prints nothing.
		if (handlers != null) handlers.DynamicInvoke(values);
	}

	private static FieldInfo EventField(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			// Only static fields of a delegate type are found, searching from the given type up
			// through its base types.
			FieldInfo field = t.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (field != null && typeof(Delegate).IsAssignableFrom(field.FieldType)) return field;
		}
		return null;
	}

	// ---- Looking -------------------------------------------------------------------------------

	private void Show(GameObject go)
	{
		string active = Format(go.activeSelf);
		// An object that is active itself but sits under an inactive parent is marked as such.
		if (go.activeSelf && !go.activeInHierarchy) active += " (parent inactive)";
		m_output.WriteLine("active=" + active);
		if (go.transform.parent != null) m_output.WriteLine("parent=" + go.transform.parent.gameObject.name);
		m_output.WriteLine("position=" + Format(go.transform.position));
		// Rotation is printed as Euler angles.
		m_output.WriteLine("rotation=" + Format(go.transform.rotation.eulerAngles));
		m_output.WriteLine("scale=" + Format(go.transform.localScale));
		// The loop runs over a copy, so it is not disturbed if the component list changes while
		// members are read.
		foreach (Component c in go.m_components.ToArray())
		{
			StringBuilder line = new StringBuilder(c.GetType().Name);
			if (c is Behaviour) line.Append(" enabled=" + Format(((Behaviour)c).enabled));
			if (c is Renderer) line.Append(" enabled=" + Format(((Renderer)c).enabled));
			if (c is Collider) line.Append(" enabled=" + Format(((Collider)c).enabled));
			AudioSource audio = c as AudioSource;
			if (audio != null)
			{
				line.Append(" clip=" + Format(audio.clip) + " playing=" + Format(audio.m_playing) + " pitch=" + Format(audio.pitch) + " loop=" + Format(audio.loop));
				if (audio.m_lastOneShot != null) line.Append(" oneShot=" + Format(audio.m_lastOneShot));
			}
			Renderer renderer = c as Renderer;
			if (renderer != null)
			{
				Material material = renderer.sharedMaterial;
				Texture texture = material == null ? null : material.mainTexture;
				line.Append(" material=" + Format(material) + " texture=" + Format(texture) + (texture == null ? "" : " " + texture.width + "x" + texture.height));
			}
			// A component's string "text" is shown in quotes, whether it is a readable property or
			// an instance field.
			MemberInfo text = FindMember(c.GetType(), "text");
			if (text is PropertyInfo && ((PropertyInfo)text).PropertyType == typeof(string) && ((PropertyInfo)text).GetGetMethod(true) != null)
			{
				line.Append(" text=\"" + ((PropertyInfo)text).GetValue(c) + "\"");
			}
			else if (text is FieldInfo && ((FieldInfo)text).FieldType == typeof(string) && !((FieldInfo)text).IsStatic)
			{
				line.Append(" text=\"" + ((FieldInfo)text).GetValue(c) + "\"");
			}
			m_output.WriteLine(line.ToString());
			Animation animation = c as Animation;
			if (animation == null) continue;
			foreach (AnimationState state in animation.States)
			{
				// Only enabled animation states are listed, indented under their component.
				if (state.enabled) m_output.WriteLine("  " + state.m_name + " weight=" + Format(state.weight) + " time=" + Format(state.time) + " speed=" + Format(state.speed));
			}
			List<string> queued = new List<string>(animation.Queued);
			if (queued.Count > 0) m_output.WriteLine("  queued " + string.Join(" ", queued));
		}
	}

	// Prints a field or property, or calls a method (the overload taking that many arguments that
	// they convert to, optional ones left out taking their defaults) and prints what it returns.
	private void Get(string name, string memberText, List<string> args)
	{
		string memberName;
		Type type = SplitMember(memberText, out memberName);
		RefusePurchaseGrant(type, memberName);
		// Arguments always mean a method call. Without arguments, a field or property is tried
		// first; if none exists, a method taking no arguments is looked for.
		MemberInfo member = args.Count == 0 ? FindMember(type, memberName) : null;
		if (member != null)
		{
			object target = IsStatic(member) ? null : Target(name, type);
			FieldInfo field = member as FieldInfo;
			if (field != null)
			{
				m_output.WriteLine(Format(field.GetValue(target)));
				return;
			}
			MethodInfo getter = ((PropertyInfo)member).GetGetMethod(true);
			if (getter == null) throw new PlayerError(memberText + " cannot be read");
			m_output.WriteLine(Format(getter.Invoke(target, null)));
			return;
		}
		// An overload taking exactly that many arguments first, else one whose further
		// parameters are optional (they take their defaults, as the caller's compiler fills them).
		for (int pass = 0; pass < 2; pass++)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(Declared))
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (method.Name != memberName || parameters.Length < args.Count || method.ContainsGenericParameters) continue;
					// The first pass takes exact parameter counts only. The second also takes
					// overloads whose first extra parameter is optional; for example, with one
					// argument, Foo(int a, bool b = true) matches there with b = true.
					if (parameters.Length > args.Count && (pass == 0 || !parameters[args.Count].IsOptional)) continue;
					object[] values = new object[parameters.Length];
					try
					{
						// An overload whose arguments fail to convert is skipped, and the next one
						// is tried.
						for (int i = 0; i < args.Count; i++) values[i] = ToValue(args[i], parameters[i].ParameterType);
					}
					catch (Exception)
					{
						continue;
					}
					for (int i = args.Count; i < parameters.Length; i++) values[i] = parameters[i].DefaultValue;
					// The target is looked up only for instance methods. An exception thrown by
					// the method reaches Execute, which unwraps it.
					object result = method.Invoke(method.IsStatic ? null : Target(name, type), values);
					// A call returning nothing prints "ok" and the tables it was handed, as it left them.
					string shown = method.ReturnType == typeof(void) ? "ok" : Format(result);
					foreach (object value in values)
					{
						// Tables passed to a method returning nothing are printed after "ok",
						// showing what it wrote into them, as in "ok {a: 1}".
						if (method.ReturnType == typeof(void) && value is Hashtable) shown += " " + Format(value);
					}
					m_output.WriteLine(shown);
					return;
				}
			}
		}
		// Reached when no overload in either pass took the arguments.
		throw new PlayerError("no " + memberText + " taking " + args.Count + " arguments");
	}
}
