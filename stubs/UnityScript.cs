// Stand-in for the UnityScript and Boo runtimes that the converted scripts call
// (UnityScript.Lang.Array, UnityRuntimeServices; Boo.Lang.Hash, DuckTypedAttribute;
// Boo.Lang.Runtime.RuntimeServices). No registry serves them; only the called members are here.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable array of objects.</summary>
    public class Array : CollectionBase
    {
        public Array()
        {
        }

        public Array(IEnumerable items)
        {
            foreach (object item in items)
                InnerList.Add(item);
        }

        public int length => InnerList.Count;

        public object this[int index]
        {
            get => InnerList[index];
            set => InnerList[index] = value;
        }

        public void Add(object item) => InnerList.Add(item);

        public void Push(object item) => InnerList.Add(item);

        public void Sort() => InnerList.Sort();

        public void Reverse() => InnerList.Reverse();

        /// <summary>A .NET array of the given element type holding the same items.</summary>
        public System.Array ToBuiltin(Type type) => InnerList.ToArray(type);
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object collection) => ((IEnumerable)collection).GetEnumerator();
    }
}

namespace Boo.Lang
{
    public class Hash : Hashtable
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DuckTypedAttribute : Attribute
    {
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static int UnboxInt32(object value) => Convert.ToInt32(value);

        /// <summary>Converts a value to the type: a list becomes a UnityScript array, anything else goes through Convert.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value))
                return value;
            if (toType == typeof(UnityScript.Lang.Array) && value is IEnumerable items)
                return new UnityScript.Lang.Array(items);
            return Convert.ChangeType(value, toType);
        }

        public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);
    }
}
