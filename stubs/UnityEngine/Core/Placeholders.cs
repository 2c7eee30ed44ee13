// Stand-in for Unity's asset/prefab data (engine stand-in; not Unity): blank placeholder parts and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// The placeholder rule: a placeholder GameObject answers lookups with blank parts, made on first ask and kept.
    internal static class Placeholders
    {
        static int s_Depth;

        /// A blank placeholder child; inside a prefab asset it is part of the asset.
        internal static GameObject NewChild(GameObject parent, string name)
        {
            GameObject go = new GameObject(name, true) { IsPlaceholder = true };
            go.m_Transform.m_Parent = parent.m_Transform;
            parent.m_Transform.m_Children.Add(go.m_Transform);
            go.m_IsAsset = false;
            return go;
        }

        internal static Transform MakePath(Transform t, string path)
        {
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = t.FindPath(part);
                if (next == null)
                {
                    next = NewChild(t.m_GameObject, part).m_Transform;
                    EngineLoop.RefreshTree(next.m_GameObject);
                }
                t = next;
            }
            return t;
        }

        /// A blank component of the type (or a concrete subtype) added to the placeholder; null for interfaces.
        internal static Component AddBlank(GameObject go, Type type)
        {
            Type concrete = Concrete(type);
            if (concrete == null || !typeof(Component).IsAssignableFrom(concrete))
                return null;
            if (typeof(Transform).IsAssignableFrom(concrete))
                return EngineLoop.SwapTransform(go, concrete);
            return go.AddComponent(concrete);
        }

        internal static Component AddBlankChild(GameObject go, Type type, string name)
        {
            if (Concrete(type) == null)
                return null;
            GameObject child = NewChild(go, name);
            Component c = AddBlank(child, type);
            EngineLoop.RefreshTree(child);
            return c;
        }

        static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();

        /// The type itself when it can be made; for an abstract one the first concrete subtype by name.
        internal static Type Concrete(Type type)
        {
            if (type != typeof(Object) && type.IsAssignableFrom(typeof(Texture2D)))
                return typeof(Texture2D);
            if (!type.IsAbstract && !type.IsInterface)
                return type;
            if (type.IsInterface || !typeof(Object).IsAssignableFrom(type) || type.Assembly != typeof(Object).Assembly)
                return null;
            if (!s_Concrete.TryGetValue(type, out Type found))
            {
                found = typeof(Object).Assembly.GetTypes()
                    .Where(t => !t.IsAbstract && type.IsAssignableFrom(t) && !t.IsGenericTypeDefinition)
                    .OrderBy(t => t.Name, StringComparer.Ordinal).FirstOrDefault();
                s_Concrete[type] = found;
            }
            return found;
        }

        /// A blank non-scene object (texture, material, sprite, asset...) of the type.
        internal static Object NewAsset(Type type)
        {
            type = Concrete(type);
            if (type == null)
                return null;
            if (type == typeof(GameObject))
                return new GameObject("", true) { IsPlaceholder = true };
            if (type == typeof(Texture2D))
                return new Texture2D(64, 64);
            if (type == typeof(Sprite))
            {
                Object s = Resources.SpriteFrom(new Texture2D(64, 64));
                if (s != null)
                    return s;
            }
            ConstructorInfo ctor = type.GetConstructor(EngineLoop.AnyInstance, null, Type.EmptyTypes, null);
            if (ctor != null)
                return (Object)ctor.Invoke(null);
            foreach (ConstructorInfo c in type.GetConstructors(EngineLoop.AnyInstance).OrderBy(c => c.GetParameters().Length))
            {
                try
                {
                    object[] args = c.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                    return (Object)c.Invoke(args);
                }
                catch (Exception)
                {
                }
            }
            Object blank = (Object)RuntimeHelpers.GetUninitializedObject(type);
            blank.m_InstanceId = Object.NewId();
            return blank;
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                return false;
            return f.IsPublic || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField");
        }

        /// Fields of the game's (non-engine) classes between the object's type and the engine base.
        internal static IEnumerable<FieldInfo> GameFields(Type t)
        {
            for (; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(EngineLoop.AnyInstance | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// Fills a component's null serialized object fields with blanks; null arrays and lists become empty.
        internal static void FillBlanks(Component c)
        {
            if (s_Depth >= 3)
                return;
            s_Depth++;
            try
            {
                foreach (FieldInfo f in GameFields(c.GetType()))
                {
                    if (!IsSerializedField(f) || f.GetValue(c) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft == typeof(GameObject))
                        f.SetValue(c, NewLiveChild(c.m_GameObject, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft))
                        f.SetValue(c, AddBlankChild(c.m_GameObject, ft, f.Name));
                    else if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(Object))
                        f.SetValue(c, NewAsset(ft));
                }
            }
            finally
            {
                s_Depth--;
            }
        }

        static GameObject NewLiveChild(GameObject parent, string name)
        {
            GameObject go = NewChild(parent, name);
            EngineLoop.RefreshTree(go);
            return go;
        }
    }

    /// Object.Instantiate: clones a hierarchy (or a single asset) and points references into the clone.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                Object copy = CloneAsset(original);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject go = CloneTree(srcGo, map);
            go.m_Name = srcGo.m_Name + "(Clone)";
            var seen = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map, seen);

            Transform t = go.m_Transform, src = srcGo.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else
            {
                EngineLoop.s_Roots.Add(go);
            }
            if (pos.HasValue)
            {
                t.position = pos.Value;
                t.rotation = rot.Value;
            }
            else if (worldSpace)
            {
                t.position = src.position;
                t.rotation = src.rotation;
            }
            EngineLoop.RefreshTree(go);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.m_Name, true)
            {
                m_IsAsset = false,
                IsPlaceholder = src.IsPlaceholder,
                m_ActiveSelf = src.m_ActiveSelf,
                m_Tag = src.m_Tag,
                layer = src.layer
            };
            map[src] = go;
            Transform st = src.m_Transform;
            if (st.GetType() != typeof(Transform))
                EngineLoop.SwapTransform(go, st.GetType());
            Transform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                    continue;
                Component nc = EngineLoop.CreateComponentObject(c.GetType(), go);
                go.m_Components.Add(nc);
                EngineLoop.Register(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cgo = CloneTree(child.m_GameObject, map);
                cgo.m_Transform.m_Parent = t;
                t.m_Children.Add(cgo.m_Transform);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            Type type = original.GetType();
            Object copy = (Object)RuntimeHelpers.GetUninitializedObject(type);
            copy.m_InstanceId = Object.NewId();
            CopyFields(original, copy, new Dictionary<Object, Object>(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            return copy;
        }

        /// Engine types (the stand-in's own classes) copy all their fields; game types copy the fields
        /// Unity would serialize. Collections are copied; object references are remapped through map.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                    continue;
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(EngineLoop.AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsLiteral)
                        continue;
                    if (!engine && !(Placeholders.IsSerializedField(f) && Serializable(f.FieldType)))
                        continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, seen));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            // Nested element types are followed without limit, so jagged arrays, multidimensional
            // arrays and lists of lists count as serializable here. Unity's serializer does not
            // serialize any of these, so in Unity such fields are not copied into the clone.
            if (t.IsArray)
                return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsGenericType)
                return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0 || t.Assembly == typeof(Object).Assembly;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            // A null field stays null in the copy. Unity's serializer cannot store null for a
            // field of a serializable class type, so in Unity's clone such a field holds a new
            // default instance.
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out Object m) ? m : o;
            // A plain object reached from two fields maps to one shared copy through seen, and a
            // cycle closes on that copy. Unity's serializer treats such classes like structs and
            // gives each field its own separate copy.
            if (seen.TryGetValue(v, out object done))
                return done;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array na = (Array)a.Clone();
                seen[v] = na;
                if (a.Rank == 1 && !t.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++)
                        na.SetValue(CopyValue(a.GetValue(i), map, seen), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                seen[v] = nl;
                foreach (object e in (IList)v)
                    nl.Add(CopyValue(e, map, seen));
                return nl;
            }
            if (v is IDictionary)
            {
                try
                {
                    return seen[v] = Activator.CreateInstance(t, v);
                }
                catch (Exception)
                {
                    return v;
                }
            }
            if (v is IEnumerable || !((t.Attributes & TypeAttributes.Serializable) != 0 || t.Assembly == typeof(Object).Assembly))
                return v;
            ConstructorInfo ctor = t.GetConstructor(EngineLoop.AnyInstance, null, Type.EmptyTypes, null);
            object copy = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            seen[v] = copy;
            CopyFields(v, copy, map, seen);
            return copy;
        }
    }
}
