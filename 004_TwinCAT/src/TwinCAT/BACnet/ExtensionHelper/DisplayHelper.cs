using System;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// Helper class for beautiful GUI
    /// </summary>
    class DisplayHelper
    {
        /// <summary>
        /// Resolves object type enum
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static object GetObjectTypeEnum(uint val)
        {
            // Values past the number of defined enum members become a readable name, so raw device
            // values can still be shown. This assumes the members are numbered 0..n-1 without
            // gaps.
            if (val >= Enum.GetValues(typeof(BACnetDefinitions.BACnetObjectType)).Length)
                return "BACnetObjectType_" + val.ToString();
            return Enum.GetValues(typeof(BACnetDefinitions.BACnetObjectType)).GetValue((int)val);
        }
    }
}
