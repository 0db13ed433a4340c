/*
 * Builds and applies display names for BACnet items in the TwinCAT tree, based on a naming mode
 * stored in the device's extension XML under TREEITEMNAMINGMODE. InitTreeItemNamingMode loads that
 * setting into the shared static treeNameMode, which the overloads without a mode argument use as
 * their default. SetTreeItemNamingMode and SetAndApplyNamingMode walk the device subtree through
 * ApplyNamingMode. For each item it reaches, the walk reads the item's own XML to choose between
 * the local and remote suffix style, then rebuilds the name from the trimmed current name.
 */
using System;
using TCatSysManagerLib;
using System.Xml;
using TwinCAT.Ads;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Extension
{
    public class TreeItemNaming
    {
        /// <summary>
        /// Shared by every caller in the process. It holds whatever InitTreeItemNamingMode or
        /// SetAndApplyNamingMode last stored, and the overloads that take no mode read it.
        /// </summary>
        public static TreeItemNameMode treeNameMode;

        public static void InitTreeItemNamingMode(ITcSmTreeItem ipDevice)
        {
            XmlDocument xmlDoc = XmlHelper.ProduceExtensionXml((ITcSmExtension)null, ipDevice as ITcSmExtensionOwner);
            treeNameMode = GetTreeItemNamingMode(xmlDoc);
        }
        public static TreeItemNameMode GetTreeItemNamingMode(XmlDocument doc)
        {
            uint deviceNameMode = ExtensionHelper.XmlHelper.ReadExtensionParaUInt(doc, "TREEITEMNAMINGMODE");

            // The stored number is used as a position in the enum's value list, which is sorted by
            // underlying value, rather than being cast directly. So 0 picks the lowest-valued
            // mode, and a number at or past the member count throws IndexOutOfRangeException.
            return (TreeItemNameMode)Enum.GetValues(typeof(TreeItemNameMode)).GetValue((long)deviceNameMode);
        }

        public static void SetTreeItemNamingMode(ITcSmTreeItem ipDevice, TreeItemNameMode newNameMode)
        {
            XmlDocument xmlDoc = ExtensionHelper.XmlHelper.ProduceExtensionXml((ITcSmExtension)null, ipDevice as ITcSmExtensionOwner);
            // Nothing is written or renamed when the stored mode already matches. The static
            // treeNameMode is not changed here.
            if (newNameMode != GetTreeItemNamingMode(xmlDoc))
            {
                ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "TREEITEMNAMINGMODE", (uint)newNameMode);
                // The edited XML is handed back to the device so the stored setting changes.
                // Renaming then starts at depth 0 with the device item itself.
                ExtensionHelper.XmlHelper.ConsumeExtensionXml(null, ipDevice as ITcSmExtensionOwner, xmlDoc);
                ApplyNamingMode(ipDevice, newNameMode, 0);
            }
        }

        public static string GetTreeItemName(string namePrefix, BACnetObjectIdentifier objid)
        {
            return (GetTreeItemName(namePrefix, objid, TreeItemNaming.treeNameMode));
        }

        public static string GetTreeItemName(string namePrefix, BACnetObjectIdentifier objid, TreeItemNameMode mode)
        {
            switch (mode)
            {
                case TreeItemNameMode.SHORTTYPENAME:
                    // The short type name is the BACnetObjectTypeShort name at the position equal
                    // to the numeric object type. For prefix "Temp" the result is "Temp (<short
                    // name>)", and SHORTID adds the instance, giving "Temp (<short name>:5)" for
                    // instance 5.
                    return (namePrefix + " (" + (Enum.GetNames(typeof(BACnetObjectTypeShort))).GetValue(Convert.ToUInt32(objid.GetObjType())).ToString() + ")");
                case TreeItemNameMode.SHORTID:
                    return (namePrefix + " (" + (Enum.GetNames(typeof(BACnetObjectTypeShort))).GetValue(Convert.ToUInt32(objid.GetObjType())).ToString() + ":" + objid.GetInstanceId().ToString() + ")");
                case TreeItemNameMode.NONE:
                    return (namePrefix);
                default:
                    // Any mode not listed above falls through to the long descriptive suffix.
                    return (namePrefix + GetObjSuffix(objid.GetObjType()));
            }
        }

        public static string GetRemoteTreeItemName(string namePrefix, BACnetObjectIdentifier objid)
        {
            return (GetRemoteTreeItemName(namePrefix, objid, TreeItemNaming.treeNameMode));
        }

        /// <summary>
        /// Same as GetTreeItemName, except that the default branch uses the remote suffix text.
        /// </summary>
        public static string GetRemoteTreeItemName(string namePrefix, BACnetObjectIdentifier objid, TreeItemNameMode mode)
        {
            switch (mode)
            {
                case TreeItemNameMode.SHORTTYPENAME:
                    return (namePrefix + " (" + (Enum.GetNames(typeof(BACnetObjectTypeShort))).GetValue(Convert.ToUInt32(objid.GetObjType())).ToString() + ")");
                case TreeItemNameMode.SHORTID:
                    return (namePrefix + " (" + (Enum.GetNames(typeof(BACnetObjectTypeShort))).GetValue(Convert.ToUInt32(objid.GetObjType())).ToString() + ":" + objid.GetInstanceId().ToString() + ")");
                case TreeItemNameMode.NONE:
                    return (namePrefix);
                default:
                    return (namePrefix + GetRemoteObjSuffix(objid.GetObjType()));
            }
        }

        public static void UpdateTreeItemName(ITcSmTreeItem ipItem, TreeItemNameMode newMode)
        {
            XmlDocument xmlDoc = BACnetExtension.GetXml(ipItem);
            // The IsRemoteObj flag in the item's own XML picks the remote or local suffix style.
            // The object identifier used for the suffix also comes from that XML, not from the
            // current name.
            if (ExtensionHelper.XmlHelper.ReadParameterValueBoolean(xmlDoc, "IsRemoteObj"))
            {
                // The new name is TrimObjectName applied to the current name, followed by the
                // suffix for newMode.
                ipItem.Name = GetRemoteTreeItemName(ExtensionHelper.XmlHelper.TrimObjectName(ipItem.Name), BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(xmlDoc, BACnetPropertyIdentifier.ObjectIdentifier), newMode);                
            }
            else
            {
                ipItem.Name = GetTreeItemName(ExtensionHelper.XmlHelper.TrimObjectName(ipItem.Name), BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(xmlDoc, BACnetPropertyIdentifier.ObjectIdentifier), newMode);
            }
        }

        public static void ApplyNamingMode(ITcSmTreeItem ipItem, TreeItemNameMode newMode, int depthLvl)
        {
            // Depth 0 is the item the walk started from and depth 1 is its direct children. Only
            // items at depth 2 or deeper are renamed, but the walk still descends through the
            // first two levels.
            if (depthLvl > 1)
            {
                UpdateTreeItemName(ipItem, newMode);
            }
            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                // Tree children are addressed starting from 1, hence i + 1.
                ApplyNamingMode(ipItem.get_Child(i + 1), newMode, depthLvl + 1);
            }
        }

        public static void SetAndApplyNamingMode(ITcSmTreeItem ipDeviceItem, TreeItemNameMode newMode)
        {
            // Items are renamed with newMode passed explicitly, so storing the static default
            // afterwards does not affect this pass.
            ApplyNamingMode(ipDeviceItem, newMode, 0);
            TreeItemNaming.treeNameMode = newMode;
        }

        public static string GetRemoteObjSuffix(BACnetObjectType objType)
        {
            // Spaces are inserted before known words in the enum name; a type named AnalogInput
            // would yield " (Remote BACnet Analog Input Object)". Unlike GetObjSuffix, this leaves
            // MultiState unchanged.
            string output = " (Remote BACnet " + objType.ToString() + " Object)";
            output = output.Replace("Value", " Value");
            output = output.Replace("Input", " Input");
            output = output.Replace("Output", " Output");
            output = output.Replace("Class", " Class");
            output = output.Replace("StructuredView", "Structured View");
            output = output.Replace("PulseConverter", "Pulse Converter");
            output = output.Replace("TrendLog", "Trend Log");
            return output;
        }

        public static string GetObjSuffix(BACnetObjectType objType)
        {
            string output = " (BACnet " + objType.ToString() + " Object)";
            output = output.Replace("Value", " Value");
            output = output.Replace("Input", " Input");
            output = output.Replace("Output", " Output");
            output = output.Replace("Class", " Class");
            output = output.Replace("StructuredView", "Structured View");
            output = output.Replace("PulseConverter", "Pulse Converter");
            // This runs after the Value, Input and Output splits, so a name like MultiStateValue
            // becomes "Multistate Value".
            output = output.Replace("MultiState", "Multistate");
            output = output.Replace("TrendLog", "Trend Log");
            return output;
        }
    }
}
