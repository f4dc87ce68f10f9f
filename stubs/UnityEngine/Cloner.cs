// Stand-in for Unity's Instantiate: clones a GameObject (or a component's GameObject) with its
// children and components, copies serialized fields (public or [SerializeField]; every field of
// the engine's own components) and points references inside the clone at the clone's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Type[] bookkeeping = { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(GameObject) };

		public static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				// An Object that is neither a GameObject nor a Component is copied with
				// MemberwiseClone here, so every field is copied, serialized or not, and
				// reference-type fields share their targets with the original. Unity instead
				// copies such an object through its serializer, so only serialized fields carry
				// over.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.NewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = null;
			bool wasPrefab = Engine.BuildingPrefab;
			Engine.BuildingPrefab = false;
			try {
				Engine.Build(() => {
					clone = CreateTree(source, null, map);
					foreach (var pair in map.ToList()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
					clone.name = source.name + "(Clone)";
					if (position.HasValue) clone.transform.position = position.Value;
					if (rotation.HasValue) clone.transform.rotation = rotation.Value;
				});
			} finally { Engine.BuildingPrefab = wasPrefab; }
			return original is GameObject ? clone : map[original];
		}

		static GameObject CreateTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.activeSelfFlag = src.activeSelfFlag;
			go.tag = src.tag;
			go.layer = src.layer;
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform ch in src.transform.children) CreateTree(ch.gameObject, go.transform, map);
			return go;
		}

		static readonly object Skip = new object();

		static bool EngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				if (bookkeeping.Contains(t) || t == typeof(Transform)) continue;
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (f.IsInitOnly || f.IsLiteral) continue;
					bool serialized = EngineType(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized);
					if (!serialized) continue;
					object v = Map(f.GetValue(from), f.FieldType, map, EngineType(t));
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static object Map(object v, Type declared, Dictionary<Object, Object> map, bool engineOwned) {
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return v;
			if (t.IsArray) {
				Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), t.GetElementType(), map, engineOwned), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Map(e, t.GetGenericArguments()[0], map, engineOwned));
				return l;
			}
			// A serializable class value is copied as its runtime type, and a null one stays null.
			// Unity's serializer copies such a field as its declared type and fills a null one
			// with a fresh instance.
			if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && !EngineType(t)) {
				object copy = Activator.CreateInstance(t);
				CopyFields(v, copy, map);
				return copy;
			}
			if (EngineType(t)) return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			return engineOwned ? v : Skip;
		}
	}
}
