// Stand-in for the Unity engine's serializer: a script's serialized fields of plain [Serializable]
// class types (UnityEvent and the like) are never null, and each copy made by Instantiate gets its own
// copy of them (listeners set on the original stand for the listeners a scene file holds).
using System;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static void NewSerializedFields(Component c, bool copy)
        {
            foreach (var f in FieldsOf(c.GetType()))
            {
                var t = f.FieldType;
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || !t.IsClass || t.IsArray || t.IsAbstract
                    || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)
                    || t.GetConstructor(Type.EmptyTypes) == null) continue;
                var value = f.GetValue(c);
                if (value == null) f.SetValue(c, Activator.CreateInstance(t));
                else if (copy) f.SetValue(c, memberwiseClone.Invoke(value, null));
            }
        }
    }
}
