using System;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// Helper class for beautiful TreeItemNames
    /// </summary>
    class TComHelper
    {
        /// <summary>
        /// Fixes the TreeItemName
        /// </summary>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public static string FixTreeItemName(string itemName)
        {
            // Keeps the text before the last "_Obj" and the part from the last "(" on; "AI_Obj1
            // (3)" becomes "AI (3)". A name with "_Obj" but no "(" is kept as it is.
            if (itemName.LastIndexOf("_Obj") == -1 || itemName.LastIndexOf("(") == -1)
                return itemName;
            else
                return itemName.Substring(0, itemName.LastIndexOf("_Obj")) + " " + itemName.Substring(itemName.LastIndexOf("("));
        }
    }
}
