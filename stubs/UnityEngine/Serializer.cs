// Stand-in for the Unity engine's serializer: a script's serialized fields of plain [Serializable]
// class types (UnityEvent and the like) are never null, and each copy made by Instantiate gets its own.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static void NewSerializedFields(Component c, bool copy)
        {
            foreach (var f in FieldsOf(c.GetType()))
            {
                var t = f.FieldType;
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || !t.IsClass || t.IsArray || t.IsAbstract
                    || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)
                    || t.GetConstructor(Type.EmptyTypes) == null) continue;
                if (copy || f.GetValue(c) == null) f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }
}
