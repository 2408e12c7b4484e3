// Stand-in for the Unity engine (UnityEngine): the player's inner loop (objects, scripts' life cycle,
// coroutines, invokes, destroy queue, scene loads). Internal; the host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		// scene objects (not assets), in creation order
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<PendingLoad> s_Loads = new List<PendingLoad>();
		static readonly Queue<string[]> s_Messages = new Queue<string[]>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static int s_CloneDepth;
		static float s_FixedAccum;
		internal static string s_LoadedLevelName = "";
		internal static int s_LoadedLevel;

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Next;
			public float Rate;
			public bool Removed;
		}

		sealed class PendingLoad
		{
			public string Name;
			public bool Additive;
			public AsyncOperation Op;
		}

		// ---------------- objects ----------------

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static void ParentChanged(Transform t)
		{
		}

		internal static GameObject[] AllObjects()
		{
			return s_Objects.ToArray();
		}

		internal static GameObject[] Roots()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) list.Add(go);
			return list.ToArray();
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static GameObject FindByName(string name, bool activeOnly)
		{
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed && go.name == name && (!activeOnly || go.activeInHierarchy)) return go;
			return null;
		}

		internal static GameObject FindRoot(string name)
		{
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.name == name) return go;
			return null;
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found != null) break;
			}
			s_Types[name] = found;
			return found;
		}

		internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (go == null || go.m_Destroyed) yield break;
			foreach (Component c in go.m_Components.ToArray())
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (!includeInactive && !child.m_GameObject.m_ActiveSelf) continue;
				foreach (Component c in ComponentsInChildren(child.m_GameObject, type, includeInactive)) yield return c;
			}
		}

		// go and its descendants; with activeOnly, descendants switched off themselves (and theirs) are left out
		static void CollectHierarchy(GameObject go, List<GameObject> into, bool activeOnly)
		{
			into.Add(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (!activeOnly || child.m_GameObject.m_ActiveSelf) CollectHierarchy(child.m_GameObject, into, activeOnly);
		}

		internal static Object CreateBlank(Type type, string name)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject) || type.IsAbstract || type.IsInterface)
			{
				if (type != null && type != typeof(Object) && type != typeof(GameObject) && !typeof(GameObject).IsAssignableFrom(type)) return null;
				return new GameObject(name, true);
			}
			if (typeof(Component).IsAssignableFrom(type))
				return new GameObject(name, true).GetComponent(type);
			Object o;
			try { o = (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
			o.name = name;
			if (o is ScriptableObject) EmptySerializedFields(o);
			return o;
		}

		// Unity's serializer never leaves a serialized array, list or string of an asset null
		static void EmptySerializedFields(object o)
		{
			foreach (System.Reflection.FieldInfo f in o.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			{
				if (f.GetValue(o) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeFieldAttribute), false))) continue;
				if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType == typeof(string)) f.SetValue(o, "");
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(f.FieldType));
			}
		}

		// ---------------- life cycle ----------------

		static bool IsLive(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_GameObject != null && !mb.m_GameObject.m_Destroyed && !mb.m_GameObject.m_IsAsset;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || s_CloneDepth > 0 || !IsLive(mb) || !mb.m_GameObject.activeInHierarchy) return;
			Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.m_Awoken) return;
			mb.m_Awoken = true;
			CallMessage(mb, "Awake");
			if (mb.m_Enabled && IsLive(mb) && mb.m_GameObject.activeInHierarchy) DoEnable(mb);
		}

		static void DoEnable(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled) return;
			mb.m_OnEnableCalled = true;
			CallMessage(mb, "OnEnable");
		}

		static void DoDisable(MonoBehaviour mb)
		{
			if (!mb.m_OnEnableCalled) return;
			mb.m_OnEnableCalled = false;
			CallMessage(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.m_IsAsset || s_CloneDepth > 0) return;
			List<GameObject> list = new List<GameObject>();
			CollectHierarchy(go, list, true);
			foreach (GameObject g in list)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !IsLive(mb)) continue;
					if (nowActive)
					{
						if (!g.activeInHierarchy) continue;
						if (!mb.m_Awoken) Awake(mb);
						else if (mb.m_Enabled) DoEnable(mb);
					}
					else
					{
						DoDisable(mb);
						StopCoroutines(mb, null, null);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !IsLive(mb) || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled) DoEnable(mb); else DoDisable(mb);
		}

		// ---------------- messages ----------------

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		// Calls the method named so on the script (any access level, base classes too). False when it has none.
		internal static bool TryCall(object target, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			foreach (MethodInfo m in ms)
			{
				int n = m.GetParameters().Length;
				if (hasArg && n == 1) { Type pt = m.GetParameters()[0].ParameterType; if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg)) { pick = m; break; } }
				if (!hasArg && n == 0) { pick = m; break; }
			}
			if (pick == null)
				foreach (MethodInfo m in ms)
					if (m.GetParameters().Length == 0) { pick = m; break; }
			if (pick == null)
			{
				pick = ms[0];
				Type pt = pick.GetParameters()[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture); }
					catch (Exception) { arg = pt.IsValueType ? Activator.CreateInstance(pt) : null; }
				}
				else if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
			}
			try
			{
				result = pick.Invoke(target, pick.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			object result;
			if (!TryCall(mb, name, arg, hasArg, out result))
				Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist.");
			return result;
		}

		static void CallMessage(MonoBehaviour mb, string name)
		{
			object result;
			// Any message run here, Awake and OnDestroy included, becomes a coroutine when it
			// returns an IEnumerator, whereas Unity lets Start do so but not Awake.
			if (TryCall(mb, name, null, false, out result) && result is IEnumerator && IsLive(mb))
				StartCoroutine(mb, (IEnumerator)result, name);
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			if (go == null || go.m_Destroyed || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				object result;
				if (TryCall(mb, name, arg, arg != null, out result))
				{
					any = true;
					if (result is IEnumerator && IsLive(mb)) StartCoroutine(mb, (IEnumerator)result, name);
				}
			}
			return any;
		}

		static List<MonoBehaviour> LiveScripts(bool needStarted)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && (!needStarted || mb.m_Started)) list.Add(mb);
				}
			}
			return list;
		}

		static void Broadcast(string name, bool needStarted)
		{
			foreach (MonoBehaviour mb in LiveScripts(needStarted))
			{
				if (!IsLive(mb) || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
				object result;
				TryCall(mb, name, null, false, out result);
			}
		}

		internal static void BroadcastAll(string name, object arg)
		{
			foreach (MonoBehaviour mb in LiveScripts(false))
			{
				if (!IsLive(mb)) continue;
				object result;
				TryCall(mb, name, arg, arg != null, out result);
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 20; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in LiveScripts(false))
				{
					if (mb.m_Started || !IsLive(mb) || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
					mb.m_Started = true;
					any = true;
					CallMessage(mb, "Start");
				}
				if (!any) break;
			}
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!IsLive(mb) || !mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = mb;
			co.m_MethodName = name;
			co.m_Routine = routine;
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.m_LastStepFrame = Time.s_FrameCount;
			co.m_Wait = null;
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (co.m_Done) return;
				if (!moved) { co.m_Stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator) { co.m_Stack.Push((IEnumerator)cur); continue; }
				if (cur is Coroutine && ((Coroutine)cur).m_Done) continue;
				co.m_Wait = cur;
				if (cur is WaitForSeconds) co.m_WaitUntil = Time.s_Time + ((WaitForSeconds)cur).m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.m_Wait;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.s_Time >= co.m_WaitUntil;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			// Any other yielded value resumes in the next frame's coroutine pass after Update,
			// whereas Unity resumes a WaitForEndOfFrame at the end of the frame and a
			// WaitForFixedUpdate after the physics step.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_LastStepFrame == Time.s_FrameCount) continue;
				if (!IsLive(co.m_Owner) || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
				if (Ready(co)) Step(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static string IteratorName(IEnumerator e)
		{
			string n = e.GetType().Name;
			int a = n.IndexOf('<'), b = n.IndexOf('>');
			return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.m_Owner != (object)mb || co.m_Done) continue;
				if (name == null && routine == null) co.m_Done = true;
				else if (routine != null && co.m_Routine == routine) co.m_Done = true;
				else if (name != null && (co.m_MethodName == name || IteratorName(co.m_Routine) == name)) co.m_Done = true;
			}
		}

		// ---------------- invokes ----------------

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			InvokeEntry e = new InvokeEntry();
			e.Owner = mb;
			e.Method = name;
			e.Next = Time.s_Time + time;
			e.Rate = rate;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (e.Owner == (object)mb && (name == null || e.Method == name)) e.Removed = true;
			s_Invokes.RemoveAll(e => e.Removed);
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (!e.Removed && e.Owner == (object)mb && (name == null || e.Method == name)) return true;
			return false;
		}

		static void RunInvokes()
		{
			float now = Time.s_Time;
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Removed) continue;
				if (!IsLive(e.Owner)) { e.Removed = true; continue; }
				if (now < e.Next) continue;
				if (e.Rate <= 0f) e.Removed = true;
				else { e.Next += e.Rate; if (e.Next <= now) e.Next = now + e.Rate; }
				Call(e.Owner, e.Method, null, false);
			}
			s_Invokes.RemoveAll(e => e.Removed);
		}

		// ---------------- destroy ----------------

		internal static void QueueDestroy(Object obj, float t)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject) { DestroyGameObject((GameObject)obj); return; }
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			Component c = obj as Component;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && IsLive(mb))
				{
					if (mb.m_GameObject.activeInHierarchy) DoDisable(mb);
					if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
					StopCoroutines(mb, null, null);
					CancelInvoke(mb, null);
				}
				if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
			}
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(go, all, false);
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && IsLive(mb)) DoDisable(mb);
				}
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !IsLive(mb)) continue;
					if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
					StopCoroutines(mb, null, null);
					CancelInvoke(mb, null);
				}
			Transform t = go.m_Transform;
			if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				s_Objects.Remove(g);
			}
		}

		static void RunDestroyQueue(bool all)
		{
			if (s_DestroyQueue.Count == 0) return;
			float now = Time.s_Time;
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
			foreach (KeyValuePair<Object, float> kv in s_DestroyQueue)
				if (all || kv.Value <= now) due.Add(kv);
			foreach (KeyValuePair<Object, float> kv in due) s_DestroyQueue.Remove(kv);
			foreach (KeyValuePair<Object, float> kv in due)
				if (!kv.Key.m_Destroyed) DestroyNow(kv.Key);
		}

		// ---------------- instantiate ----------------

		internal static Object Clone(Object original)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (go == null) go = comp.m_GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			s_CloneDepth++;
			try
			{
				root = CopyObject(go, null, map, pairs);
				root.name = go.name + "(Clone)";
				Transform rt = root.m_Transform, st = go.m_Transform;
				rt.m_LocalPosition = st.position;
				rt.m_LocalRotation = st.rotation;
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			}
			finally
			{
				s_CloneDepth--;
			}
			if (root.activeInHierarchy)
			{
				List<GameObject> list = new List<GameObject>();
				CollectHierarchy(root, list, true);
				foreach (GameObject g in list)
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && IsLive(mb) && g.activeInHierarchy) Awake(mb);
					}
			}
			return comp == null ? (Object)root : (Object)map[comp];
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, false);
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			Transform s = src.m_Transform, d = dst.m_Transform;
			d.m_LocalPosition = s.m_LocalPosition;
			d.m_LocalRotation = s.m_LocalRotation;
			d.m_LocalScale = s.m_LocalScale;
			if (parent != null) { d.m_Parent = parent; parent.m_Children.Add(d); }
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = dst;
				dst.m_Components.Add(n);
				Behaviour sb = c as Behaviour;
				if (sb != null) ((Behaviour)n).m_Enabled = sb.m_Enabled;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in s.m_Children.ToArray()) CopyObject(child.m_GameObject, d, map, pairs);
			return dst;
		}

		static FieldInfo[] CopyableFields(Type type)
		{
			FieldInfo[] found;
			if (s_Fields.TryGetValue(type, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			found = list.ToArray();
			s_Fields[type] = found;
			return found;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in CopyableFields(src.GetType()))
			{
				try { f.SetValue(dst, CopyValue(f.GetValue(src), map)); }
				catch (Exception) { }
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Array arr = v as Array;
			if (arr != null)
			{
				if (arr.Rank != 1) return arr.Clone();
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) list.Add(CopyValue(o, map));
				return list;
			}
			// A serializable class or any other reference object ends up shared with the original,
			// whereas Unity gives the clone its own copy.
			return v;
		}

		// ---------------- scenes ----------------

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			PendingLoad p = new PendingLoad();
			p.Name = name;
			p.Additive = additive;
			p.Op = new AsyncOperation();
			s_Loads.Add(p);
			return p.Op;
		}

		static void RunLoads()
		{
			while (s_Loads.Count > 0)
			{
				PendingLoad p = s_Loads[0];
				if (!p.Op.allowSceneActivation) { p.Op.m_Progress = 0.9f; return; }
				s_Loads.RemoveAt(0);
				if (!p.Additive)
					foreach (GameObject go in Roots())
						if (!go.m_DontDestroyOnLoad) DestroyGameObject(go);
				int level = EngineHost.Scenes.IndexOf(p.Name);
				if (level < 0) { EngineHost.Scenes.Add(p.Name); level = EngineHost.Scenes.Count - 1; }
				if (!p.Additive) { s_LoadedLevelName = p.Name; s_LoadedLevel = level; }
				EngineHost.RaiseSceneLoaded(p.Name);
				p.Op.m_Progress = 1f;
				p.Op.m_IsDone = true;
				BroadcastAll("OnLevelWasLoaded", level);
			}
		}

		// ---------------- frame ----------------

		internal static void PostMessage(string objectName, string method, string arg)
		{
			lock (s_Messages) s_Messages.Enqueue(new string[] { objectName, method, arg });
		}

		static void RunMessages()
		{
			while (true)
			{
				string[] m;
				lock (s_Messages)
				{
					if (s_Messages.Count == 0) return;
					m = s_Messages.Dequeue();
				}
				GameObject go = FindByName(m[0], true);
				if (go == null) { Debug.LogWarning("UnitySendMessage: object " + m[0] + " not found"); continue; }
				go.SendMessage(m[1], m[2]);
			}
		}

		internal static void Frame(float dt)
		{
			if (dt < 0f) dt = 0f;
			Time.Advance(dt);
			RunLoads();
			RunMessages();
			RunStarts();
			float step = Time.fixedDeltaTime, frameDelta = Time.s_DeltaTime;
			s_FixedAccum += Time.deltaTime;
			int n = 0;
			Time.s_DeltaTime = step;	// as in Unity, deltaTime read in FixedUpdate is the fixed step
			while (step > 0f && s_FixedAccum >= step && n < 20)
			{
				Broadcast("FixedUpdate", true);
				s_FixedAccum -= step;
				n++;
			}
			Time.s_DeltaTime = frameDelta;
			// After 20 steps in one frame the rest of the backlog is dropped, whereas Unity bounds
			// the catch-up through Time.maximumDeltaTime instead.
			if (n == 20) s_FixedAccum = 0f;
			Broadcast("Update", true);
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate", true);
			RunDestroyQueue(false);
		}

		internal static void Reset()
		{
			foreach (GameObject go in Roots())
			{
				try { DestroyGameObject(go); } catch (Exception e) { Debug.LogException(e); }
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_DestroyQueue.Clear();
			s_Loads.Clear();
			lock (s_Messages) s_Messages.Clear();
			s_FixedAccum = 0f;
			s_LoadedLevelName = "";
			s_LoadedLevel = 0;
			Time.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
		}
	}
}
