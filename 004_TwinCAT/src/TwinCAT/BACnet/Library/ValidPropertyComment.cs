/*
 * Formats one property tag as "BACnet_Name:value:desc", removing characters that would break the
 * surrounding PLC comment.
 */
using System;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TCatSysManagerLib;
using TwinCAT.Ads;

namespace TwinCAT.BACnet.Library
{
    public static class ValidPropertyComment
    {
        public static string GetComment(string propName, string propValue, string propDesc)
        {
            // The name loses comment delimiters, colons, brackets and spaces; value and
            // description lose only comment delimiters and colons.
            propName = propName.Replace("(*", "").Replace("*)", "").Replace(":", "").Replace("(", "").Replace(")", "").Replace("{", "").Replace("}", "").Replace(" ", "");
            propValue = propValue.Replace("(*", "").Replace("*)", "").Replace(":", "");
            propDesc = propDesc.Replace("(*", "").Replace("*)", "").Replace(":", "");

            string s = (propName.StartsWith("BACnet_") ? propName : "BACnet_" + propName) + ":" + propValue + ":" + propDesc;
            
            // Any bracket left in the value or description makes the tag use braces, e.g.
            // "{BACnet_ObjectName:Pump (A):NOLINK}".
            if (s.Contains("(") || s.Contains(")"))
            {
                s = "{" + s + "}";
            }
            else
            {
                s = "(" + s + ")";
            }
             
            return s;
        }

        public static string GetComment(BACnetPropertyIdentifier propId, string propValue, string propDesc)
        {
            // "G" gives the enum member name, e.g. "ObjectName".
            return GetComment(propId.ToString("G"), propValue, propDesc);
        }
    }
}
