// Stand-in for the System Manager's automation interface (COM interop TCatSysManagerLib): creating
// a class by its ProgId, as COM does for the host when an extension names a ProgId.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TCatSysManagerLib
{
    public class ProgIdRegistry
    {
        private readonly Dictionary<string, Type> classes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Registers every class of the assembly that carries a [ProgId].</summary>
        public void Register(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
                foreach (ProgIdAttribute attr in type.GetCustomAttributes(typeof(ProgIdAttribute), false))
                    classes[attr.Value] = type;
        }

        /// <summary>Creates an instance of the class registered under the ProgId; an unknown ProgId fails like an invalid class string.</summary>
        public object CreateInstance(string progId)
        {
            if (!classes.TryGetValue(progId, out Type type))
                throw new COMException("Invalid class string " + progId, unchecked((int)0x800401F3));
            return Activator.CreateInstance(type);
        }
    }
}
