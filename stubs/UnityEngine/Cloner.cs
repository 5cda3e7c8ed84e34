// Stand-in for Unity's Instantiate: a deep copy of an object tree, references inside it pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// A field value that holds references to remap when its owner is copied (UnityEvent listeners).
	internal interface IRemappable { object CloneRemapped(Func<object, object> map); }

	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		public static Object Clone(Object original, Transform parent, Action<Transform> place)
		{
			// A ScriptableObject comes back as the same object in this stub, whereas Unity's
			// Instantiate returns a new copy of it.
			if (original is ScriptableObject) return original;
			var srcGo = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			bool wasBuilding = Engine.BuildingAssets;
			Engine.BuildingAssets = true;
			GameObject copy;
			try { copy = CopyTree(srcGo, map); }
			finally { Engine.BuildingAssets = wasBuilding; }
			foreach (var pair in map.ToList()) if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
			copy.name = srcGo.name + "(Clone)";
			place?.Invoke(copy.transform);
			foreach (var c in copy.GetComponentsInChildren<Component>(true)) if (!(c is Transform)) Engine.ComponentAdded(c);
			if (parent != null) copy.transform.SetParent(parent, false);
			else if (!Engine.BuildingAssets) copy.transform.SetParent(null, false);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			var st = src.transform; var dt = go.transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			if (st is RectTransform sr && dt is RectTransform dr) { dr.sizeDelta = sr.sizeDelta; dr.anchorMin = sr.anchorMin; dr.anchorMax = sr.anchorMax; dr.pivot = sr.pivot; }
			map[st] = dt;
			foreach (var c in src.components.Skip(1))
			{
				if (c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.Attach(go);
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in st.children.ToArray())
			{
				if (child.destroyed) continue;
				var cc = CopyTree(child.gameObject, map);
				cc.transform.parentValue = dt;
				dt.children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Transform) return;
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (value is IRemappable r) return r.CloneRemapped(v => Remap(v, map));
			if (value is Array a && !a.GetType().GetElementType().IsValueType)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is Array va) return va.Clone();
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference, such as an instance of a serializable class, is shared with the
			// original in this stub, where Unity's Instantiate gives the copy its own instance.
			return value;
		}
	}
}
