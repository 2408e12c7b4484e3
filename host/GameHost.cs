// The start: plays the Unity player's part. It builds the objects that the first scene
// (GameStartScene) holds, runs the engine stand-in's frames, and carries out the typed
// commands of the player's finger and eye (see README). The tests drive this same class.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Owns the frame clock and turns typed commands into presses, clicks, text and frames. Start must
/// run before any other call, because it builds the scene that the other methods look in.
/// </summary>
public class GameHost
{
	// the CDN that the shipped gameconfigure names, mapped to the server stand-in on this machine
	public const string CdnHost = "update.gamecdn.example";

	/// <summary>
	/// Receives the output of show, the error lines and the unknown-command notices.
	/// </summary>
	readonly TextWriter output;
	/// <summary>
	/// Starts when the host is constructed; every frame's delta and every wait's deadline is read
	/// from it.
	/// </summary>
	readonly Stopwatch clock = Stopwatch.StartNew();
	/// <summary>
	/// Clock time of the last frame that ran. Frame reads and updates it, so each delta covers only
	/// the time since the previous frame.
	/// </summary>
	double lastFrame;

	public GameHost(TextWriter output)
	{
		this.output = output;
	}

	// GameStartScene: GameApp with its child "Manager", SDKManager, AssetUpdate, FileDownloader, UIGameStart
	public void Start()
	{
		EngineHost.Reset();
		// The CDN host is mapped only when HostMap has no entry for it, so a mapping set
		// beforehand is kept.
		if (!EngineHost.HostMap.ContainsKey(CdnHost))
			EngineHost.HostMap[CdnHost] = "127.0.0.1:8090";
		PublisherSdk.Register();
		// Decides for each script type whether a prefab's window is kept inactive until it is
		// shown.
		EngineHost.PrefabSavedInactive = HiddenUntilShown;
		UILabel.Localize = id => UnitySingleton<DataManager>.Instance.GetString(id);
		EngineHost.ResourceFolders["animationController"] = typeof(RuntimeAnimatorController);
		EngineHost.ResourceFolders["Material"] = typeof(Material);
		EngineHost.ResourceScripts["UIWorldWarActive"] = typeof(UIWorldWard);	//the world-tree war's invitation (UIMainController.ShowWorldWarActive)
		// Only scripts from the game's own assembly get their prefab references filled; engine and
		// library scripts are left as they were added.
		EngineHost.PlaceholderScriptAdded = script =>
		{
			if (script.GetType().Assembly == typeof(GameApp).Assembly)
				EngineHost.FillPrefabReferences(script);
		};
		EngineHost.PlaceholderScriptAdding = FillPrefab;
		// Removing the handler before adding it keeps FillMap subscribed only once, even when
		// Start runs again in the same process.
		EngineHost.SceneLoaded -= FillMap;
		EngineHost.SceneLoaded += FillMap;
		GameObject app = new GameObject("GameApp");
		new GameObject("Manager").transform.parent = app.transform;
		new GameObject("SDKManager").AddComponent<SDKManager>();
		// Unlike the other components built here, AssetUpdate gets its prefab references filled as
		// soon as it is added.
		EngineHost.FillPrefabReferences(new GameObject("AssetUpdate").AddComponent<AssetUpdate>());
		new GameObject("FileDownloader").AddComponent<FileDownloader>();
		new GameObject("UIGameStart").AddComponent<UIGameStart>();
		// GameApp is added last, after its Manager child and the sibling objects already exist.
		app.AddComponent<GameApp>();
		// Setting lastFrame here keeps the setup time out of the first frame's delta.
		lastFrame = clock.Elapsed.TotalSeconds;
		Frame();
	}

	// the game's prefabs hold a window hidden until UIWindow.Show sets it up, unless it sets itself up
	// on Awake or Start (those are live from the start)
	static bool HiddenUntilShown(Type type)
	{
		// Types that are not windows are never hidden. Example: a UIWindow subclass that declares
		// only Show, with no Awake or Start, returns true.
		if (!typeof(UIWindow).IsAssignableFrom(type) || type == typeof(BuriedItem))	//the treasure window's cards stand shown in it (their Show starts a timer first)
			return false;
		if (type == typeof(UIBottom))	//the HUD's bottom bar stands shown in the map's HUD (nothing Shows it; the arena hides only its parts)
			return false;
		if (type == typeof(ItemStorage))	//the warehouse's slots stand shown in it (UIStorage fills them; nothing Shows them)
			return false;
		// Walks from the type up to UIWindow, without including it. A parameterless instance Awake
		// or Start declared anywhere on the way makes the window live.
		for (Type t = type; t != typeof(UIWindow); t = t.BaseType)
			if (t.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				|| t.GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
				return false;
		return true;
	}

	// the children a window's prefab holds that its code counts rather than finds: the express window's envoy slots;
	// what it saved in them: the area map's picture panel clips the room that UIMap.InitComponent reads (its code's own 640 x 500);
	// and the wiring it saved: a treasure card's position tween, stopped until the card plays it, calls the card's MoveEnd
	static void FillPrefab(GameObject go, Type type)
	{
		// Adds UIEnvoy to Envoy0 through Envoy9 under Envoys.
		if (type == typeof(UIExpress))
			for (int i = 0; i < 10; i++)
				go.transform.Find("Envoys/Envoy" + i).gameObject.AddComponent<UIEnvoy>();
		if (type == typeof(UIMap))
			go.transform.Find("CurMap/UIMAP").gameObject.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 640f, 500f);
		if (type == typeof(BuriedItem))
		{
			TweenPosition move = go.AddComponent<TweenPosition>();
			// Stays disabled so the tween does not move until the card plays it; the card's own
			// object receives its finish call.
			move.enabled = false;
			move.eventReceiver = go;
			move.callWhenFinished = "MoveEnd";
		}
	}

	// a map scene holds its camera (perspective, tagged MainCamera) and its walkable ground (layer "Walk")
	static void FillMap(string scene)
	{
		// Only scenes whose name starts with map get a camera and ground.
		if (!scene.StartsWith("map"))
			return;
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = false;
		GameObject ground = new GameObject("Terrain");
		ground.layer = LayerMask.NameToLayer("Walk");
		BoxCollider box = ground.AddComponent<BoxCollider>();
		// A centre of -0.5 with a height of 1 puts the box between y -1 and 0, so the walkable top
		// face is at y = 0 and is 100000 units wide each way.
		box.center = new Vector3(0f, -0.5f, 0f);
		box.size = new Vector3(100000f, 1f, 100000f);
	}

	// a finger on the screen at (x, y), pixels from the bottom-left, held for some seconds (else one frame):
	// Input reports it, and its press goes where it lands: the HUD's joystick (Btn_Dir, its press wired to
	// the HUD) within the joystick's reach, the open area map's picture (its script hands the press to
	// UIManager.TouchEvent as "UIMAP"), else the scene behind the HUD (the full-screen "UIOther", whose
	// missing script hands the press to UIManager.TouchEvent)
	public void Tap(float x, float y, double seconds)
	{
		Vector2 pos = new Vector2(x, y);
		UIMainController hud = UnitySingleton<UIManager>.Instance.uiMainController;
		BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
		// movTran, movTranCenter and movWidth are private fields of the HUD, read by reflection.
		// With no HUD or no ring, the joystick is skipped.
		Transform ring = hud == null ? null : (Transform)typeof(UIMainController).GetField("movTran", own).GetValue(hud);
		GameObject dir = ring == null ? null : ring.gameObject;
		// Example: with a centre of (100, 100) and a width of 80, a tap at (150, 140) is 64 away
		// and goes to the joystick; a tap at (190, 100) is 90 away and falls through.
		if (dir != null && dir.activeInHierarchy && Vector3.Distance(new Vector3(x, y, 0f), (Vector3)typeof(UIMainController).GetField("movTranCenter", own).GetValue(hud)) <= (float)typeof(UIMainController).GetField("movWidth", own).GetValue(hud))
		{
			UIEventSend send = dir.GetComponent<UIEventSend>();
			// The joystick's UIEventSend is wired to the HUD as an OnPress sender only once; a
			// sender that is already wired is left alone.
			if (send.uiController == null)
			{
				send.uiEvent = EUIEvent.OnPress;
				send.uiController = hud;
			}
		}
		else
			dir = null;
		// The area map is tested only when the joystick did not take the press.
		string target = dir == null && OnAreaMap(hud, pos) ? "UIMAP" : "UIOther";
		// Input reports the finger before the press is sent, so code that reads touches during the
		// press sees it in the Began phase.
		UnityEngine.Input.Touches = new Touch[] { new Touch { position = pos, phase = TouchPhase.Began } };
		try
		{
			if (dir != null)
				dir.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			else
				UnitySingleton<UIManager>.Instance.TouchEvent(target, "OnPress", true, pos);
			Frame();
			// The touch is Stationary while held. Wait runs at least one frame, so even zero
			// seconds gives a press frame, one held frame and a release frame.
			UnityEngine.Input.Touches[0].phase = TouchPhase.Stationary;
			Wait(seconds);
			UnityEngine.Input.Touches[0].phase = TouchPhase.Ended;
			if (dir != null)
				dir.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			else
				UnitySingleton<UIManager>.Instance.TouchEvent(target, "OnPress", false, pos);
			Frame();
		}
		finally
		{
			// Cleared in finally, so a handler that throws still leaves no finger for later
			// frames.
			UnityEngine.Input.Touches = new Touch[0];
		}
	}

	// the point lands on the open area map's picture (UIMap's "UIMAP/UIMAP", turned by the map's angle as UIMap.ClickMap reads it)
	static bool OnAreaMap(UIMainController hud, Vector2 pos)
	{
		BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
		UIMap map = hud == null ? null : (UIMap)typeof(UIMainController).GetField("uiMap", own).GetValue(hud);
		GameObject pic = map == null ? null : (GameObject)typeof(UIMap).GetField("uiMapObj", own).GetValue(map);
		if (pic == null || !pic.activeInHierarchy)
			return false;
		// The picture's centre in screen pixels, taken through the UI camera. The point is turned
		// about this centre by rotationY through Helper.RotatePoint, then made relative to it.
		Vector2 center = UnitySingleton<UIManager>.Instance.uiCamera.WorldToScreenPoint(pic.transform.position);
		Vector2 local = Helper.RotatePoint(center, (float)typeof(UIMap).GetField("rotationY", own).GetValue(map), pos) - center;
		// The half-size is localScale halved, times ScreenScale. Example: a scale of (640, 500) at
		// ScreenScale 1 gives (320, 250), so an offset of (300, -260) misses on y.
		Vector3 half = pic.transform.localScale / 2 * UnitySingleton<GameApp>.Instance.ScreenScale;
		return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y;
	}

	void Frame()
	{
		double now = clock.Elapsed.TotalSeconds;
		// The delta is at least 0.001 s, so two frames run back to back never pass zero or a
		// negative time.
		EngineHost.Frame((float)Math.Max(now - lastFrame, 0.001));
		lastFrame = now;
	}

	// frames run in real time, so that what the network answers arrives as it would on the phone
	public void Wait(double seconds)
	{
		double end = clock.Elapsed.TotalSeconds + seconds;
		// A do-while runs at least one frame, even for zero or negative seconds. Each turn sleeps
		// 10 ms, and the loop stops early once a quit is requested.
		do
		{
			Thread.Sleep(10);
			Frame();
		} while (clock.Elapsed.TotalSeconds < end && !EngineHost.QuitRequested);
	}

	// waits until the condition holds (true) or the time is up (false)
	public bool WaitUntil(Func<bool> condition, double seconds)
	{
		double end = clock.Elapsed.TotalSeconds + seconds;
		// The condition is tested before any frame runs, so a condition that already holds returns
		// true without advancing time. The deadline is checked only between 0.02 s waits, so the
		// wait can run slightly past it.
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds >= end)
				return false;
			Wait(0.02);
		}
		return true;
	}

	// the active object at PATH, or null; looking creates nothing (Transform.Find makes placeholders)
	public static GameObject Find(string path)
	{
		// Leading and trailing slashes are dropped, and the first part must name an active root.
		string[] parts = path.Trim('/').Split('/');
		foreach (GameObject root in EngineHost.Roots)
		{
			if (root == null || !root.activeInHierarchy || root.name != parts[0])
				continue;
			Transform t = root.transform;
			for (int i = 1; i < parts.Length && t != null; i++)
			{
				// Among active children with the same name, the last one wins because the loop
				// keeps going after a match; inactive children are skipped.
				Transform next = null;
				foreach (Transform child in t)
					if (child.name == parts[i] && child.gameObject.activeInHierarchy)
						next = child;
				t = next;
			}
			// When a root's path breaks off, the search goes on to the next root, which may have
			// the same name.
			if (t != null)
				return t.gameObject;
		}
		return null;
	}

	// NGUI's OnClick, as UICamera sends it; a button without its UIEventSend gets it wired first, as
	// the window's prefab holds it: to the window whose code takes its name, else its nearest window
	public void Click(string path)
	{
		GameObject go = Need(path);
		// Wiring happens only when the button has no sender or its sender has no controller. Once
		// wired, later clicks keep the window chosen here.
		if (go.GetComponent<UIEventSend>() == null || go.GetComponent<UIEventSend>().uiController == null)
		{
			// the window whose code takes this button's name: an ancestor, else any shown; else the nearest
			UIController ctrl = null, nearest = null;
			for (Transform t = go.transform; t != null && ctrl == null; t = t.parent)
			{
				UIController c = FindController(t.gameObject);
				// The first controller met while going up is kept as the fallback.
				if (c != null && nearest == null)
					nearest = c;
				if (c != null && Names(c.GetType(), go.name))
					ctrl = c;
			}
			if (ctrl == null)
				foreach (UIController c in UnityEngine.Object.FindObjectsOfType<UIController>())
					if (ctrl == null && c.gameObject.activeInHierarchy && Names(c.GetType(), go.name))
						ctrl = c;
			// else the button itself when it is an item window whose code takes every click, naming none (Item_ActiveDymic;
			// not the quest tracker's row, whose own code serves only its goods button: the row's click is UIQuestTrack's)
			UIController own = FindController(go);
			// Names is called with an empty name first, so the type's set is cached before s_names
			// is indexed. The class must also declare its own OnUIEvent rather than inherit
			// UIController's.
			if (ctrl == null && own != null && !(own is Item_QuestTrack) && !Names(own.GetType(), "") && s_names[own.GetType()].Count == 0
				&& own.GetType().GetMethod("OnUIEvent").DeclaringType != typeof(UIController))
				ctrl = own;
			// else an ancestor, then any shown window, whose code takes the names that start so (name.StartsWith("ItemSkill_"))
			for (Transform t = go.transform; t != null && ctrl == null; t = t.parent)
				if (FindController(t.gameObject) != null && Names(FindController(t.gameObject).GetType(), "^" + go.name))
					ctrl = FindController(t.gameObject);
			// Prefix queries carry a leading ^. Example: a stored ^ItemSkill_ matches a button
			// named ItemSkill_3, which is queried as ^ItemSkill_3.
			if (ctrl == null)
				foreach (UIController c in UnityEngine.Object.FindObjectsOfType<UIController>())
					if (ctrl == null && c.gameObject.activeInHierarchy && Names(c.GetType(), "^" + go.name))
						ctrl = c;
			// When no search matched, the controller of the nearest ancestor takes the click.
			ctrl = ctrl ?? nearest;
			UIEventSend send = go.GetComponent<UIEventSend>();
			send.uiEvent = EUIEvent.OnClick;
			send.uiController = ctrl;
		}
		// Sends press, release and then OnClick, the order NGUI's camera uses, and runs one frame
		// so the click's effects take place.
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Frame();
	}

	/// <summary>
	/// Caches, per type, the names found in a class's code. An entry is filled on the first query
	/// and is never cleared.
	/// </summary>
	static readonly Dictionary<Type, HashSet<string>> s_names = new Dictionary<Type, HashSet<string>>();

	// the names a window class's own code compares a clicked name with
	static bool Names(Type type, string name)
	{
		HashSet<string> names;
		if (!s_names.TryGetValue(type, out names))
		{
			names = new HashSet<string>();
			// Scans every method declared on the type and on its bases up to UIController: static
			// and instance, public and private.
			for (Type t = type; t != null && t != typeof(UIController); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					MethodBody body = m.GetMethodBody();
					// The scan window is ten bytes: a string-load byte, a four-byte string token,
					// a call byte and a four-byte method token. A hit preceded by an 11-byte run
					// (one byte, then two five-byte calls to get_gameObject and get_name) is
					// skipped.
					byte[] il = body == null ? null : body.GetILAsByteArray();
					// ldstr "name" then call string.op_Equality / Equals: a case of the window's switch on button names
					// (not a test of its own name: ldarg.0, gameObject, name before it, as BuriedItem's "Item_Reward0")
					for (int i = 0; il != null && i + 9 < il.Length; i++)
						if (il[i] == 0x72 && il[i + 4] == 0x70 && (il[i + 5] == 0x28 || il[i + 5] == 0x6F)
							&& !(i >= 11 && il[i - 11] == 0x02 && Called(m, il, i - 10) == "get_gameObject" && Called(m, il, i - 5) == "get_name"))
							try
							{
								// A byte that only looks like a string load can carry a token that
								// does not resolve; the ArgumentException from resolving it drops
								// that hit.
								string called = m.Module.ResolveMethod(BitConverter.ToInt32(il, i + 6)).Name;
								if (called == "op_Equality" || called == "Equals")
									names.Add(m.Module.ResolveString(BitConverter.ToInt32(il, i + 1)));
								else if (called == "StartsWith" || called == "IndexOf" && il[i + 10] == 0x15)	//name.IndexOf("Box_PackageItem") != -1 (UIStorage)
									names.Add("^" + m.Module.ResolveString(BitConverter.ToInt32(il, i + 1)));
							}
							catch (ArgumentException) { }
				}
			s_names[type] = names;
		}
		// A ^ query matches when it starts with a stored prefix. Otherwise, and as a last try for
		// a ^ query, the exact name must be in the set.
		if (name.StartsWith("^"))
			foreach (string n in names)
				if (n.StartsWith("^") && name.StartsWith(n))
					return true;
		return names.Contains(name);
	}

	// the method a call or callvirt at il[at] calls, else null
	static string Called(MethodInfo m, byte[] il, int at)
	{
		try
		{
			// A call spans five bytes, the call byte and then a four-byte method token; any other
			// byte gives null.
			return il[at] == 0x28 || il[at] == 0x6F ? m.Module.ResolveMethod(BitConverter.ToInt32(il, at + 1)).Name : null;
		}
		catch (ArgumentException)
		{
			return null;
		}
	}

	static UIController FindController(GameObject go)
	{
		// Returns the first UIController component on the object, or null.
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			if (mb is UIController)
				return (UIController)mb;
		return null;
	}

	public void Input(string path, string text)
	{
		UIInput input = Need(path).GetComponent<UIInput>();
		// Sets the text directly without sending key events, then runs one frame.
		input.text = text;
		Frame();
	}

	// a finger pressed on the object at PATH, moved by (dx, dy) and lifted: NGUI's OnPress, OnDrag, OnPress(false)
	public void Drag(string path, float dx, float dy)
	{
		GameObject go = Need(path);
		// Sends one drag by the whole offset between the press and the release; there are no
		// intermediate steps.
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Frame();
	}

	public void Check(string path)
	{
		UICheckbox box = Need(path).GetComponent<UICheckbox>();
		// Flips the box's state instead of pressing it, then runs a frame.
		box.isChecked = !box.isChecked;
		Frame();
	}

	// the object the player acts on: a button or field of a window's prefab that the code never looked
	// up stands as a blank placeholder under the window (Transform.Find creates it, as the prefab held it)
	GameObject Need(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		// Example: for UIBag/Panel/Btn_Close where only UIBag/Panel is active, that prefix is
		// found and Btn_Close is looked up under it with Transform.Find.
		for (int n = parts.Length; n > 0; n--)
		{
			GameObject found = Find(string.Join("/", parts, 0, n));
			if (found != null)
				return n == parts.Length ? found : found.transform.Find(string.Join("/", parts, n, parts.Length - n)).gameObject;
		}
		// Thrown only when even the first part names no active root; Run prints it as an error
		// line.
		throw new ArgumentException("no active object at " + path);
	}

	// what the screen would show: the active objects with their labels, inputs, checkboxes, sprites
	public string Show(string path)
	{
		StringBuilder sb = new StringBuilder();
		// With no path, every active root is printed in the order of EngineHost.Roots.
		if (string.IsNullOrEmpty(path))
		{
			foreach (GameObject root in EngineHost.Roots)
				if (root != null && root.activeInHierarchy)
					Show(root.transform, "", sb);
		}
		else
		{
			Show(Need(path).transform, "", sb);
		}
		return sb.ToString();
	}

	static void Show(Transform t, string indent, StringBuilder sb)
	{
		// Inactive objects are left out together with their whole subtree; each level is indented
		// two more spaces.
		if (!t.gameObject.activeInHierarchy)
			return;
		sb.Append(indent).Append(t.name);
		// GetComponents: looking must not add what the object lacks
		foreach (UILabel label in t.GetComponents<UILabel>())
			if (!string.IsNullOrEmpty(label.text)) sb.Append(" label=\"").Append(label.text).Append('"');
		// Inputs and checkboxes are listed even when empty or unchecked; labels and sprites are
		// listed only when they have text or a name.
		foreach (UIInput input in t.GetComponents<UIInput>())
			sb.Append(" input=\"").Append(input.text).Append('"');
		foreach (UICheckbox box in t.GetComponents<UICheckbox>())
			sb.Append(" checkbox=").Append(box.isChecked);
		foreach (UISprite sprite in t.GetComponents<UISprite>())
			if (!string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" sprite=").Append(sprite.spriteName);
		sb.AppendLine();
		foreach (Transform child in t)
			Show(child, indent + "  ", sb);
	}

	// one typed command; false on quit
	public bool Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		// Splits into at most three words so that input keeps the spaces in its text: input
		// Chat/Field hello world gives the text hello world.
		string[] w = line.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w[0])
			{
				case "click": Click(w[1]); break;
				case "input": Input(w[1], w.Length > 2 ? w[2] : ""); break;
				case "check": Check(w[1]); break;
				case "drag":
					{
						// drag and tap split again with no limit, because their numbers follow the
						// path or each other.
						string[] a = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						// Uses the invariant culture so that 1.5 parses the same whatever the
						// machine's locale.
						Drag(a[1], float.Parse(a[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(a[3], System.Globalization.CultureInfo.InvariantCulture));
						break;
					}
				case "tap":
					{
						string[] a = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						Tap(float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(a[2], System.Globalization.CultureInfo.InvariantCulture),
							a.Length > 3 ? double.Parse(a[3], System.Globalization.CultureInfo.InvariantCulture) : 0);
						break;
					}
				case "show": output.Write(Show(w.Length > 1 ? w[1] : null)); break;
				case "wait": Wait(double.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
				case "quit": return false;
				default: output.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e)
		{
			// Any failure, such as a missing word, a bad number or a path with no active object,
			// prints its message and the session carries on.
			output.WriteLine("error: " + e.Message);
		}
		// The session also ends when the game itself asks to quit, even after an ordinary command.
		return !EngineHost.QuitRequested;
	}
}
