using System.Resources;
using System.Globalization;
using System.Threading;
using System.Reflection;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// Helper class for language settings and the resource manager
    /// </summary>
    class LangHelper
    {
        public static ResourceManager ResMan;
        /// <summary>
        /// Static Language helper for global language settings and resource manager
        /// </summary>
        static LangHelper()
        {
            // The resource manager exists before any other member is used; the UI culture of the
            // thread that first touches this class is set to English.
            SetLanguage("en-us");
        }
        /// <summary>
        /// Sets the resource manager to the desired resource file
        /// </summary>
        /// <param name="langID"></param>
        public static void SetLanguage(string langID)
        {
            CultureInfo ci = new CultureInfo(langID);
            // Only the calling thread's UI culture changes; resource lookups on other threads keep
            // their own culture.
            Thread.CurrentThread.CurrentUICulture = ci;
            ResMan = new ResourceManager("TwinCAT.BACnet.Resources.ResStrings", typeof(LangHelper).Assembly);
            // Loading the set up front makes a missing satellite culture fall back to the neutral
            // strings now instead of on the first lookup.
            ResMan.GetResourceSet(new CultureInfo(langID), true, true);
        }
    }
}
