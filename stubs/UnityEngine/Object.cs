// Stand-in for Unity's Object: the base of everything the engine holds. Names, instance ids,
// Instantiate (a deep copy of the serialized state), Destroy at the end of the frame, and
// Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceID;

		int m_InstanceID;
		string m_Name;
		HideFlags m_HideFlags;
		internal bool m_Destroyed;

		public Object()
		{
			m_InstanceID = --lastInstanceID;
		}

		public string name
		{
			// A destroyed object still gives its stored name here, whereas Unity throws when the
			// name of a destroyed object is read.
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return m_Name;
		}

		internal virtual void SetName(string value)
		{
			m_Name = value;
		}

		public HideFlags hideFlags
		{
			get { return m_HideFlags; }
			set { m_HideFlags = value; }
		}

		public int GetInstanceID()
		{
			if (m_InstanceID == 0)
			{
				m_InstanceID = --lastInstanceID;
			}
			return m_InstanceID;
		}

		public override int GetHashCode()
		{
			return GetInstanceID();
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
			{
				return false;
			}
			return CompareBaseObjects(this, o);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = (object)lhs == null || lhs.m_Destroyed;
			bool rhsNull = (object)rhs == null || rhs.m_Destroyed;
			if (lhsNull || rhsNull)
			{
				return lhsNull && rhsNull;
			}
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !CompareBaseObjects(exists, null);
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}
			Player.QueueDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (obj == null)
			{
				return;
			}
			// This stub ignores allowDestroyingAssets, whereas Unity refuses to destroy an asset
			// unless it is true.
			Player.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			// This stub flags any game object, root or child, whereas Unity applies this only to
			// root game objects and logs a warning for others.
			if (go != null)
			{
				go.m_KeepOnLoad = true;
			}
		}

		// ---- Find ----

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjects(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return FindObjects(type, false);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		static Object[] FindObjects(Type type, bool first)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in Player.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					result.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					{
						result.Add(c);
					}
				}
				if (first && result.Count > 0)
				{
					break;
				}
			}
			return result.ToArray();
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (comp != null)
			{
				go = comp.gameObject;
			}
			if (go == null)
			{
				return CloneAsset(original);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
			GameObject copy = CloneHierarchy(go, null, map);
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = go.transform.position;
			copy.transform.localRotation = go.transform.rotation;
			copy.transform.localScale = go.transform.localScale;
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				Component source = pair.Key as Component;
				if (source != null && !(source is Transform))
				{
					CopyFields(source, pair.Value, map, IsBuiltIn(source.GetType()));
				}
			}
			Player.Refresh(copy);
			return comp != null ? (Object)map[comp] : copy;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object result = Instantiate(original);
			GameObject go = result as GameObject;
			if (go == null && result is Component)
			{
				go = ((Component)result).gameObject;
			}
			if (go != null)
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return result;
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)CreateInstance(original.GetType());
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
			map[original] = copy;
			CopyFields(original, copy, map, true);
			copy.m_InstanceID = --lastInstanceID;
			copy.m_Destroyed = false;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.hideFlags = source.hideFlags;
			copy.m_ActiveSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.hideFlags = source.transform.hideFlags;
			if (parent != null)
			{
				copy.transform.SetParentRaw(parent);
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component componentCopy = (Component)CreateInstance(c.GetType());
				componentCopy.hideFlags = c.hideFlags;
				if (c is Behaviour)
				{
					((Behaviour)componentCopy).m_Enabled = ((Behaviour)c).m_Enabled;
				}
				copy.Attach(componentCopy);
				map[c] = componentCopy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				CloneHierarchy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		internal static object CreateInstance(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			object instance = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
			if (instance is MonoBehaviour)
			{
				FillSerializedDefaults(instance);
			}
			return instance;
		}

		// As Unity's serializer does, a script's serialized array, list or plain class field is never null.
		static void FillSerializedDefaults(object target)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType) || !IsSerialized(f) || f.GetValue(target) != null)
					{
						continue;
					}
					f.SetValue(target, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : CreateInstance(f.FieldType));
				}
			}
		}

		// Built-in (engine) types keep all their state; scripts only their serialized fields.
		static bool IsBuiltIn(Type type)
		{
			return type.Assembly == typeof(Object).Assembly && type.Namespace == "UnityEngine" && !typeof(MonoBehaviour).IsAssignableFrom(type);
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, bool allFields)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (allFields ? f.IsLiteral : !IsSerialized(f))
					{
						continue;
					}
					f.SetValue(target, CloneValue(f.GetValue(source), f.FieldType, map, allFields));
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
			{
				return false;
			}
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0]);
			}
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine")
			{
				return true;
			}
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CloneValue(object value, Type fieldType, Dictionary<object, object> map, bool builtIn)
		{
			if (value == null)
			{
				return null;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is Type || value is Delegate || value is MemberInfo)
			{
				return value;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (t.IsValueType)
			{
				return value;
			}
			if (map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			if (t.IsArray)
			{
				Array a = (Array)value;
				if (a.Rank != 1)
				{
					return a.Clone();
				}
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[value] = copy;
				for (int i = 0; i < a.Length; i++)
				{
					copy.SetValue(CloneValue(a.GetValue(i), t.GetElementType(), map, builtIn), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				map[value] = list;
				foreach (object item in (IList)value)
				{
					list.Add(CloneValue(item, t.GetGenericArguments()[0], map, builtIn));
				}
				return list;
			}
			if (builtIn && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				map[value] = dict;
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					dict[e.Key] = CloneValue(e.Value, t.GetGenericArguments()[1], map, builtIn);
				}
				return dict;
			}
			bool engineClass = t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine";
			if (engineClass || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType))
			{
				object copy = CreateInstance(t);
				map[value] = copy;
				CopyFields(value, copy, map, builtIn || engineClass);
				return copy;
			}
			return value;
		}

		sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			public new bool Equals(object x, object y)
			{
				return ReferenceEquals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return RuntimeHelpers.GetHashCode(obj);
			}
		}
	}
}
