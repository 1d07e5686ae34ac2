// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, prefabs and input, run by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
			public bool done;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroying = new List<Object>();
		internal static readonly Dictionary<string, List<GameObject>> resources = new Dictionary<string, List<GameObject>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal static int loading = -1;

		// Scenes are built in code; the order of registration is the build index.
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		// An object built for instantiation only: out of the scene, no Awake, no Update.
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.prefab = true;
			return prefab;
		}

		public static void AddResource(string path, GameObject prefab)
		{
			if (!resources.ContainsKey(path)) resources[path] = new List<GameObject>();
			resources[path].Add(prefab);
		}

		// Starts the game anew: every scene object goes, kept ones too, and the first scene loads.
		public static void Start()
		{
			foreach (GameObject g in objects.ToList()) if (!g.root.prefab) Kill(g);
			routines.Clear();
			destroying.Clear();
			loading = -1;
			Load(0);
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.activeInHierarchy && !g.root.prefab).ToList(); }

		static void Load(int index)
		{
			foreach (GameObject g in objects.ToList()) if (!g.root.prefab && !g.root.kept) Kill(g);
			List<GameObject> survivors = objects.Where(g => !g.root.prefab).ToList();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			scenes[index].Value();
			foreach (GameObject g in survivors) g.SendMessage("OnLevelWasLoaded", index);
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			g.transform.parent = null;
			objects.Remove(g);
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			List<Routine> waiting = routines.ToList();
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) if (b) Send(b, "Update");
			foreach (Routine r in waiting)
			{
				object wait = r.body.Current;
				// Only a destroyed owner ends a routine here. In Unity, deactivating the owner's
				// GameObject also stops its coroutines.
				if (r.owner == null) routines.Remove(r);
				else if (!(wait is WaitForSeconds && Time.time < r.until || wait is WWW && !((WWW)wait).isDone)) Step(r);
			}
			foreach (Object o in destroying.ToList())
			{
				if (o is GameObject) Kill((GameObject)o);
				else if (o is Component) { o.destroyed = true; ((Component)o).gameObject.components.Remove((Component)o); }
			}
			destroying.Clear();
			if (loading >= 0)
			{
				int index = loading;
				loading = -1;
				Load(index);
			}
			Input.down = Input.up = false;
		}

		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			try
			{
				r.done = !r.body.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				r.done = true;
			}
			if (r.done) routines.Remove(r);
			else if (r.body.Current is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)r.body.Current).seconds;
		}

		// Unity messages are methods found by name, private ones included; an exception is printed and the loop goes on.
		internal static void Send(Component c, string name, params object[] args)
		{
			string key = c.GetType().FullName + "." + name + args.Length;
			MethodInfo m;
			if (!messages.TryGetValue(key, out m))
			{
				m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				messages[key] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		// Instantiate: copies the object, its children and its components' fields; references inside the copy point at the copy.
		internal static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(original, map);
			copy.name = original.name + "(Clone)";
			List<Component> copies = map.Values.OfType<Component>().ToList();
			foreach (Component c in copies)
			{
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					Object value = f.GetValue(c) as Object;
					if ((object)value != null && map.ContainsKey(value)) f.SetValue(c, map[value]);
				}
			}
			// Awake goes to every copied component, even on an inactive copy. Unity delays Awake
			// until the object is activated.
			foreach (Component c in copies) Send(c, "Awake");
			return copy;
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component dst = c is Transform ? copy.transform : copy.Attach(c.GetType());
				// Every field not marked NonSerialized is copied, private ones too. Unity's
				// Instantiate copies only the fields it serializes.
				foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(dst, f.GetValue(c));
				map[c] = dst;
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
				}
			}
		}

		// A click reaches OnMouseUpAsButton only on an active object whose collider is enabled.
		public static bool Click(GameObject g)
		{
			BoxCollider2D box = g.GetComponent<BoxCollider2D>();
			if (!g.activeInHierarchy || box == null || !box.enabled) return false;
			g.SendMessage("OnMouseUpAsButton");
			return true;
		}

		// Presses at the first point, moves over ten frames and releases at the second.
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			const int steps = 10;
			for (int i = 0; i <= steps + 1; i++)
			{
				float k = Math.Min(i, steps) / (float)steps;
				Input.mousePosition = new Vector3(x1 + (x2 - x1) * k, y1 + (y2 - y1) * k, 0);
				Input.down = i == 0;
				Input.held = i <= steps;
				Input.up = i == steps + 1;
				Frame();
			}
		}
	}
}
