// Stand-in for the game engine's serialization as used by Instantiate (UnityEngine): copies a component's fields to
// its clone. The game's scripts copy what the engine serializes (public or [SerializeField] fields, not
// [NonSerialized]/static/readonly, of a serializable type: primitives, enums, strings, engine objects and values,
// [Serializable] classes and arrays or Lists of those); the stand-ins' own components copy all their fields.
// References to objects inside the cloned hierarchy point at their clones; classes, lists and arrays are copied
// by value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Walks the runtime type and then each base type up to the engine's Object, copying each field
    /// that Copied admits. CopyValue leaves strings and value types as they are and swaps mapped
    /// engine objects for their clones. It rebinds delegate targets found in the map, and rebuilds
    /// arrays, Lists and serializable classes field by field. A class more than eight levels down,
    /// or one without a parameterless constructor, keeps the original reference, which the clone
    /// then shares.
    /// </summary>
    static class FieldCopier
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Copied(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static bool Copied(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serialized(f.FieldType);
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly) return true;
            return t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Uri).Assembly;
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (depth > 8) return value;
            var d = value as Delegate;
            if (d != null)
            {
                Delegate result = null;
                foreach (Delegate one in d.GetInvocationList())
                    result = Delegate.Combine(result, one.Target != null && map.TryGetValue(one.Target, out mapped)
                        ? Delegate.CreateDelegate(one.GetType(), mapped, one.Method) : one);
                return result;
            }
            Type type = value.GetType();
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (type.Assembly == typeof(object).Assembly || type.Assembly == typeof(Uri).Assembly) return value;
            if (!type.IsSerializable && type.Assembly != typeof(Object).Assembly) return value;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return value;
            object clone = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Copied(f)) f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
            return clone;
        }
    }
}
