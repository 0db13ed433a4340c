// Stand-in for the ActiveX site that the COM runtime gives an AxHost wrapper on Windows: there it
// creates the control object, hands it to the wrapper (AttachInterfaces: ocx = GetOcx()) and
// advises the wrapper's event sink on the object (CreateSink). Mono's AxHost does none of this.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TcEventLoggerObjects
{
    public static class AxSite
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Attaches control to host as its ActiveX object and connects each event of control to the
        /// method of the same name on the wrapper's event multicaster, as Advise would.
        /// </summary>
        public static void Attach(AxHost host, object control)
        {
            Type type = host.GetType();
            type.GetField("ocx", Private).SetValue(host, control);
            // A wrapper with events builds its multicaster in CreateSink and advises it through a
            // ConnectionPointCookie, which needs COM (on Mono even its finalizer throws), so the
            // multicaster is built here.
            FieldInfo field = type.GetField("eventMulticaster", Private);
            if (field == null)
            {
                return;
            }
            object sink = Activator.CreateInstance(field.FieldType, host);
            field.SetValue(host, sink);
            foreach (EventInfo e in control.GetType().GetEvents())
            {
                MethodInfo method = sink.GetType().GetMethod(e.Name);
                if (method != null)
                {
                    e.AddEventHandler(control, Delegate.CreateDelegate(e.EventHandlerType, sink, method));
                }
            }
        }
    }
}
