// Stand-in for Unity's engine: what its serialization does for Object.Instantiate and AddComponent.
// Written from the project's calls, not from Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Copies GameObject hierarchies, remapping references into the copy; fills serialized fields.</summary>
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static T Instantiate<T>(T original, Transform parent, bool worldStays, bool posed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (Object.IsDead(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return (T)original.ShallowCopy();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                    Fill(pair.Value, pair.Value.GetType(), 0);
                }
            }
            Transform from = source.transform, to = copy.transform;
            parent = Object.IsDead(parent) ? null : parent;
            to.SetParentRaw(parent);
            if (posed || parent == null || worldStays)
            {
                to.position = posed ? position : from.position;
                to.rotation = posed ? rotation : from.rotation;
                if (!posed && parent != null)
                {
                    to.localScale = Transform.Unscale(from.lossyScale, parent.lossyScale);
                }
            }
            copy.ActivateTree();
            return (T)map[original];
        }

        /// <summary>New GameObjects with the same names, flags, transform values, components and child order.</summary>
        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = GameObject.CreateRaw(source.name, source.activeSelf);
            RectTransform from = source.rect, to = copy.rect;
            map[source] = copy;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(made);
                    map[c] = made;
                }
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.gameObject, map).transform.SetParentRaw(to);
            }
            return copy;
        }

        /// <summary>Copies every instance field of type and its bases that is not [NonSerialized].</summary>
        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    // Copies every instance field, including private ones without [SerializeField]
                    // and readonly ones. Unity's Instantiate copies only serialized fields (public
                    // or [SerializeField]) and leaves the rest as the new component's constructor
                    // set them.
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false) && TryCopy(field.GetValue(from), field.FieldType, map, depth, out object value))
                    {
                        field.SetValue(to, value);
                    }
                }
            }
        }

        /// <summary>The copy of a value; false when a field holding it is left as the copy's constructor made it.</summary>
        private static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            Type type = value?.GetType();
            if (typeof(Delegate).IsAssignableFrom(declared) || value is Delegate)
            {
                return false;
            }
            if (value == null || type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return true;
            }
            if (value is UnityEventBase)
            {
                // The copy gets a fresh UnityEvent with no listeners. Unity instead copies the
                // listeners set in the inspector (its serialized persistent calls) and drops only
                // those added at run time.
                copy = Activator.CreateInstance(type, true);
            }
            else if (value is Object o)
            {
                copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            else if (value is Array array)
            {
                Array items = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    items.SetValue(Element(array.GetValue(i), type.GetElementType(), map, depth), i);
                }
                copy = items;
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList items = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    items.Add(Element(item, type.GetGenericArguments()[0], map, depth));
                }
                copy = items;
            }
            else if (IsCustom(type) && depth < MaxDepth)
            {
                copy = type.IsValueType ? RuntimeHelpers.GetObjectValue(value) : Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map, depth + 1);
            }
            else
            {
                return type.IsValueType;
            }
            return true;
        }

        private static object Element(object item, Type declared, Dictionary<Object, Object> map, int depth)
        {
            return TryCopy(item, declared, map, depth, out object copy) ? copy : item;
        }

        /// <summary>As Unity's serialization, leaves no serialized field (public or [SerializeField], not readonly
        /// or [NonSerialized]) null: a string gets "", an array or List of a serializable type an empty one, a
        /// [Serializable] class a new instance, filled the same way. Object references stay null.</summary>
        internal static void Fill(object target, Type type, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)
                        || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    Type ft = field.FieldType;
                    object value = field.GetValue(target);
                    if (ft == typeof(string) && value == null)
                    {
                        field.SetValue(target, "");
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && IsSerializable(ft.GetElementType()))
                    {
                        field.SetValue(target, value ?? Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(ft.GetGenericArguments()[0]))
                    {
                        field.SetValue(target, value ?? Activator.CreateInstance(ft));
                    }
                    else if (IsCustom(ft) && depth < MaxDepth)
                    {
                        value = value ?? Activator.CreateInstance(ft, true);
                        Fill(value, ft, depth + 1);
                        field.SetValue(target, value);
                    }
                }
            }
        }

        /// <summary>A [Serializable] class or struct of the project (not of System) that can be made empty.</summary>
        private static bool IsCustom(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && !type.IsEnum && !type.IsAbstract
                && !typeof(Delegate).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal)
                && (type.IsValueType || type.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null);
        }

        private static bool IsSerializable(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Namespace == "UnityEngine") || IsCustom(type);
        }
    }
}
