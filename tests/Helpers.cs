using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;

namespace Tests
{
    /// <summary>
    /// What the tests of several parts do alike: read an item's XML, reach a control's private
    /// fields and handlers as its own code does, find a control by name.
    /// </summary>
    internal static class Helpers
    {
        /// <summary>The item's XML, its children's included.</summary>
        public static XmlDocument Xml(ITcSmTreeItem item)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml(true));
            return doc;
        }

        /// <summary>A field of the object, private ones of its base classes too.</summary>
        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>A non-public method of the object, private ones of its base classes too, called with the arguments given.</summary>
        public static object Call(object o, string method, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
                if (m != null)
                    return m.Invoke(o, args);
            }
            throw new MissingMethodException(method);
        }

        /// <summary>
        /// What a click on the control runs: the handler with the sender given and empty event
        /// arguments, also one whose control neither the designer part nor an older version holds,
        /// or one that runs on a modifier key (Shift + click).
        /// </summary>
        public static void Click(object o, string handler, object sender = null)
        {
            Call(o, handler, sender, EventArgs.Empty);
        }

        /// <summary>The one control of the name among the parent's.</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
