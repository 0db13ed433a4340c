/*
 * Escapes the characters ')' and ':' in a path name as a backslash plus their three-digit decimal
 * code, and reverses that; for example "A:B)" becomes "A\058B\041", and GetOrigPathName turns it
 * back into "A:B)".
 */
using TCatSysManagerLib;
using TwinCAT.TypeSystem;

namespace TwinCAT.BACnet.ExtensionHelper
{
    public class PlcHelper
    {
        // Chars which are not allowed in Name of TwinCat Symbols in PLC
        static char[] invalidChars = { ')', ':' };

        public static string GetPlcCommentPathName(string origPathName)
        {
            foreach (char c in invalidChars)
            {
                origPathName = origPathName.Replace(c.ToString(), string.Format("\\{0:d3}", (int)c));
            }
            return origPathName;
        }

        public static string GetOrigPathName(string commentPathName)
        {
            foreach (char c in invalidChars)
            {
                // Only these exact escape sequences are reversed; any other backslash in the text
                // passes through unchanged.
                commentPathName = commentPathName.Replace(string.Format("\\{0:d3}", (int)c), c.ToString());
            }
            return commentPathName;
        }
    }
}
