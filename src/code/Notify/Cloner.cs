/*
 * Copies the public writable properties of one object onto another by reflection, either into an
 * existing destination or into a new instance made with a public parameterless constructor. Values
 * are assigned as they are, so a reference-typed property ends up pointing at the same object in
 * source and copy.
 */
using System;
using System.Reflection;

namespace _pelriRix.code.Notify
{
    class Cloner
    {
        /// <summary>
        /// Reads the property list of the compile-time type T, not the runtime type, so properties
        /// declared only on a derived class are not copied.
        /// </summary>
        public static void Copy<T>(T Source, T Destination)
        {
            Type type = typeof(T);
            foreach (PropertyInfo propInfo in type.GetProperties())
            {
                if (propInfo.CanWrite)
                {
                    object val = propInfo.GetValue(Source, null);
                    propInfo.SetValue(Destination, val, null);
                }
            }
        }

        /// <summary>
        /// Uses the runtime type of Source, so it throws if Source is null or if that type has no
        /// public parameterless constructor.
        /// </summary>
        public static object Clone(object Source)
        {
            Type type = Source.GetType();
            object Destination = Activator.CreateInstance(type);
            // Like the generic overload, get-only properties are skipped.
            foreach (PropertyInfo propInfo in type.GetProperties())
            {
                if (propInfo.CanWrite)
                {
                    object value = propInfo.GetValue(Source, null);
                    propInfo.SetValue(Destination, value, null);
                }
            }
            return Destination;
        }

        /// <summary>
        /// Like Copy, this sees only the properties of T itself.
        /// </summary>
        public static T Clone<T>(T Source)
        {
            Type type = typeof(T);
            T Destination = Activator.CreateInstance<T>();
            foreach (PropertyInfo propInfo in type.GetProperties())
            {
                if (propInfo.CanWrite)
                {
                    object val = propInfo.GetValue(Source, null);
                    propInfo.SetValue(Destination, val, null);
                }
            }
            return Destination;
        }
    }
}
