/*
 * Loads BACnet revision descriptions from XML into static lookup tables and tracks which revision
 * the rest of the extension treats as current.
 * BACnetRevisionVendorTable.AddRevisionVendorDescription builds one BACnetDescription per revision
 * element. That description builds object descriptions, which build property descriptions, and it
 * is stored under a key with the vendor id in the high 32 bits and the revision in the low 32. The
 * static curRevVend is set by the SetCurrentRevision overloads or SetCurrentClientRevision, and it
 * selects which loaded description GetCurOnlineDesc, GetObjDescEx and IsObjTypeSupportedByRev
 * consult, so descriptions should be added and the revision set before those lookups. Two further
 * helpers walk a tree item recursively, one rewriting its XML from revision 6 to revision 9
 * identifiers and one shortening item names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// 
    /// </summary>
    public class BACnetPropertyDescriptionEx
    {
        public BACnetPropertyIdentifier propId;
        public string propName;
        public bool bIsWriteable;
        public bool bIsPdIn;
        public bool bIsPdOut;
        public BACnetDataTypes dataType;
        public bool bIsDynamic;
        public string optLvl = "";
        public string unitTxt = "";

        /// <summary>
        /// The ID, Name and DataType children are read unconditionally, so a missing one throws
        /// NullReferenceException and non-numeric ID or DataType text throws FormatException. Every
        /// other child is optional; when it is absent, the flag stays false and optLvl or unitTxt
        /// stays empty.
        /// </summary>
        public BACnetPropertyDescriptionEx(XmlNode node)
        {
            propId = (BACnetPropertyIdentifier)uint.Parse(node.SelectSingleNode("ID").InnerText);
            propName = node.SelectSingleNode("Name").InnerText;
            dataType = (BACnetDataTypes)uint.Parse(node.SelectSingleNode("DataType").InnerText);

            // bool.Parse accepts only true or false text in any letter case, so a value such as 1
            // throws FormatException.
            if (node.SelectSingleNode("IsPdIn") != null)
                this.bIsPdIn = bool.Parse(node.SelectSingleNode("IsPdIn").InnerText);
            if (node.SelectSingleNode("IsPdOut") != null)
                this.bIsPdOut = bool.Parse(node.SelectSingleNode("IsPdOut").InnerText);
            if (node.SelectSingleNode("IsWriteable") != null)
                this.bIsWriteable = bool.Parse(node.SelectSingleNode("IsWriteable").InnerText);
            if (node.SelectSingleNode("OptLvl") != null)
                this.optLvl = node.SelectSingleNode("OptLvl").InnerText;
            if (node.SelectSingleNode("UnitTxt") != null)
                this.unitTxt = node.SelectSingleNode("UnitTxt").InnerText;
            if (node.SelectSingleNode("Dynamic") != null)
                this.bIsDynamic = bool.Parse(node.SelectSingleNode("Dynamic").InnerText);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class BACnetObjectDescriptionEx
    {
        public BACnetObjectType objType;
        public string objTypeName = "";

        // min.required props need for TwinCAT (needed for TCIoBACnetObjStateCfg class factory)        
        public Dictionary<BACnetPropertyIdentifier, BACnetPropertyDescriptionEx> props = new Dictionary<BACnetPropertyIdentifier, BACnetPropertyDescriptionEx>();
        public Dictionary<string, string> optTxts = new Dictionary<string, string>();

        /// <summary>
        /// optTxts maps each option level to its text, and props maps property id to description.
        /// Both are filled with Add, so a repeated Lvl or a repeated property ID within one object
        /// throws ArgumentException.
        /// </summary>
        public BACnetObjectDescriptionEx(XmlNode node)
        {
            this.objType = (BACnetObjectType)uint.Parse(node.SelectSingleNode("ID").InnerText);
            this.objTypeName = node.SelectSingleNode("Name").InnerText;

            foreach (XmlNode optLvlNode in node.SelectNodes("BACnetOptLvls/BACnetOptLvl"))
            {
                optTxts.Add(optLvlNode.SelectSingleNode("Lvl").InnerText, optLvlNode.SelectSingleNode("Text").InnerText);
            }

            foreach (XmlNode propNode in node.SelectNodes("BACnetProperties/BACnetProperty"))
            {
                BACnetPropertyDescriptionEx propDescEx = new BACnetPropertyDescriptionEx(propNode);
                props.Add(propDescEx.propId, propDescEx);
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class BACnetDescription
    {
        // FW version <rev>.<ver>.<buildnr>.<build>
        public uint version;
        public uint revId;
        public uint vendorId;
        public string vendorName;

        public uint maxPropId = 0; // max available property id

        // Object Type ID starts at 0, all props
        public Dictionary<BACnetObjectType, BACnetObjectDescriptionEx> objs = new Dictionary<BACnetObjectType, BACnetObjectDescriptionEx>();
        public Dictionary<BACnetPropertyIdentifier, PropEntryDesc> generalPropTable = new Dictionary<BACnetPropertyIdentifier, PropEntryDesc>();
        /// <summary>
        /// Key of the selected description, packed like GetHashKey: the high 32 bits hold 415 and
        /// the low 32 bits the revision. It starts at revision 6 until SetCurrentRevision or
        /// SetCurrentClientRevision changes it.
        /// </summary>
        static ulong curRevVend = ((ulong)415 << 32) + 6;
        /// <summary>
        /// Fallback key that GetCurOnlineDesc uses when nothing is loaded under curRevVend; no code
        /// in this class reassigns it.
        /// </summary>
        static ulong defaultRevVend = ((ulong)415 << 32) + 6; // default of default is r6

        /// <summary>
        /// The Revision, Version, VendorId and VendorName attributes are required, and a missing
        /// one throws NullReferenceException. Each object description is parsed fully and merged
        /// into generalPropTable before it is added to objs.
        /// </summary>
        public BACnetDescription(XmlNode node)
        {
            this.revId = uint.Parse(node.Attributes["Revision"].Value);
            this.version = uint.Parse(node.Attributes["Version"].Value);
            this.vendorId = uint.Parse(node.Attributes["VendorId"].Value);
            this.vendorName = node.Attributes["VendorName"].Value;

            foreach (XmlNode objNode in node.SelectNodes("BACnetObjectDescriptions/BACnetObjectDescription"))
            {
                BACnetObjectDescriptionEx bObj = new BACnetObjectDescriptionEx(objNode);

                // as dictionary is used to store go over ALL prop entries
                foreach (BACnetPropertyDescriptionEx propEx in bObj.props.Values)
                {
                    // First occurrence wins: when two object types list the same property id, the
                    // name and data type from the object parsed first are kept, and every entry
                    // gets an empty string as its second argument.
                    if (!generalPropTable.ContainsKey(propEx.propId))
                    {
                        generalPropTable.Add(propEx.propId, 
                            new PropEntryDesc(propEx.propName, "", propEx.dataType, propEx.propId));
                    }
                }

                // A duplicate object type ID throws here, after its properties have already been
                // merged into generalPropTable.
                this.objs.Add(bObj.objType, bObj);
            }

            this.maxPropId = 0;

            uint propId;
            // Scans every collected id for the largest one; if no object lists any property,
            // maxPropId stays 0. Example: ids 75, 77 and 85 leave 85.
            foreach (BACnetPropertyIdentifier propKey in generalPropTable.Keys)
            {
                propId = (uint)propKey;
                if (propId > this.maxPropId) this.maxPropId = propId;
            }
        }

        /// <summary>
        /// Vendor in the high half and revision in the low half. Vendor 415 with revision 9 and
        /// vendor 415 with revision 6 therefore differ only in the low 32 bits.
        /// </summary>
        public ulong GetHashKey()
        {
            return ((ulong)this.vendorId << 32) + this.revId;
        }

        /// <summary>
        /// set current revision without vendor id - used by BACnetExtension to figure out which 
        /// BACnetDescriptionEx to choose. reads input from XmlDocument
        /// </summary>
        /// <param name="doc"></param>
        public static void SetCurrentRevision(XmlDocument doc)
        {
            // is it a BACnet TCIO terminal?
            uint classId = XmlHelper.GetCLSID(doc) >> 16;

            // The class id is the upper 16 bits of the document's CLSID. 0x030A selects revision 9
            // and any other value resets to revision 6; the vendor half is 415 in both cases,
            // whatever the document contains.
            if (classId == 0x030A)
            {
                curRevVend = ((ulong)415 << 32) + 9;
                return;
            }
            curRevVend = ((ulong)415 << 32) + 6;
        }

        public static void SetCurrentRevision(uint rev, uint vend)
        {
            // Here the caller chooses both halves, so a pair with no loaded description makes
            // GetCurOnlineDesc fall back to the default key.
            curRevVend = ((ulong)vend << 32) + rev;
        }

        public static uint GetCurrentRevision()
        {
            // Masks off the vendor half: a key with vendor 415 and revision 9 returns 9.
            return (uint)(curRevVend & 0xFFFFFFFF);
        }

        /// <summary>
        /// Takes the lower of the client revision and the terminal revision. A client at 6 on a
        /// 0x030A terminal (9) gives 6, and a client at 9 on any other terminal (6) also gives 6.
        /// </summary>
        public static void SetCurrentClientRevision(XmlDocument doc, uint rev, uint vend)
        {
            // sets current revis on to use, rev is max supported ClientRev, so if a client BACnetNIc is supporting
            // BACnet R6, use r6 devices, in other case r9 is used
            curRevVend = ((ulong)vend << 32) + Math.Min(rev, BACnetDescription.GetRevision(doc));
        }

        /// <summary>
        /// Uses the same class id test as SetCurrentRevision(XmlDocument) but only returns the
        /// revision, leaving curRevVend unchanged.
        /// </summary>
        public static uint GetRevision(XmlDocument doc)
        {
            // is it a BACnet TCIO terminal?
            uint classId = XmlHelper.GetCLSID(doc) >> 16;
            if (classId == 0x030A)
            {
                return 9;
            }
            return 6;
        }

        /// <summary>
        /// gets the revission, only reading the self devices revision, not if a router port is above
        /// </summary>
        /// <param name="ipItem"></param>
        /// <returns></returns>
        public static uint GetRevision(TCatSysManagerLib.ITcSmTreeItem ipItem)
        {
            return GetRevision(BACnetExtension.GetXml(ipItem));
        }

        /// <summary>
        /// gets online description
        /// </summary>
        /// <returns></returns>
        public static BACnetDescription GetCurOnlineDesc()
        {
            // Tries the current key first and then the default revision 6 key; the result is null
            // when neither has been loaded.
            if (BACnetRevisionVendorTable.onlineDescs.ContainsKey(BACnetDescription.curRevVend))
            {
                return BACnetRevisionVendorTable.onlineDescs[BACnetDescription.curRevVend];
            }
            else if (BACnetRevisionVendorTable.onlineDescs.ContainsKey(BACnetDescription.defaultRevVend))
            {
                return BACnetRevisionVendorTable.onlineDescs[BACnetDescription.defaultRevVend];
            }
            return null;
        }

        /// <summary>
        /// True only for the exact key of vendor 415 with revision 9; revision 9 under any other
        /// vendor value returns false.
        /// </summary>
        public static bool ExtStringEncodingSupp()
        {
            // r9 only
            if (BACnetDescription.curRevVend == ((ulong)415 << 32) + 9)
            {
                return true;
            }
            return false;
        }

        public static BACnetObjectDescriptionEx GetObjDescEx(BACnetObjectType objType)
        {
            BACnetDescription bDesc = GetCurOnlineDesc();
            // Returns null both when no description is loaded and when the loaded one has no entry
            // for the object type.
            if (bDesc != null && bDesc.objs.ContainsKey(objType))
            {
                return bDesc.objs[objType];
            }
            return null;
        }

        /// <summary>
        /// .
        /// </summary>
        /// <param name="objType"></param>
        /// <returns></returns>
        public static bool IsObjTypeSupportedByRev(BACnetObjectType objType)
        {
            // Checks run in order: StructuredView is refused at revision 6, any type whose enum
            // value is above 37 is refused, and only then is the current online description's
            // object table consulted. The revision test reads only the low 32 bits, so the vendor
            // half is ignored.
            if (objType == BACnetObjectType.StructuredView && BACnetDescription.GetCurrentRevision() == 6)
            {
                return false;
            }
            else if ((int)objType > 37)
            {
                return false; // external 
            }

            BACnetDescription bDesc = BACnetDescription.GetCurOnlineDesc();
            if (bDesc.objs.ContainsKey(objType))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class BACnetRevisionVendorTable
    {
        // key is derived by vendor id << 32 + revision
        public static Dictionary<ulong, BACnetDescription> onlineDescs      = new Dictionary<ulong, BACnetDescription>();
        public static Dictionary<ulong, BACnetDescription> offlineDescs     = new Dictionary<ulong, BACnetDescription>();

        /// <summary>
        /// On an XmlDocument, this relative path matches only the root element and only when it has
        /// this name, so each call loads at most one description. Add throws if the same vendor and
        /// revision pair is loaded again, including by a later call.
        /// </summary>
        public static void AddRevisionVendorDescription(XmlDocument doc)
        {
            foreach (XmlNode revNode in doc.SelectNodes("BACnetRevisionVendorDescription"))
            {
                BACnetDescription newDesc = new BACnetDescription(revNode);
                onlineDescs.Add(newDesc.GetHashKey(), newDesc);
            }
        }
    }

    /// <summary>
    /// Switches a tree item and all its children from R6 to R9: the CTCID and the
    /// (child) categories are renamed to their R9 counterparts, then the xml is consumed.
    /// </summary>
    public class BACnetVersionSwitch
    {
        public static void SwitchToR9(TCatSysManagerLib.ITcSmTreeItem ipItem)
        {
            XmlDocument xmlDoc = BACnetExtension.GetXml(ipItem);

            // Each Replace runs on the whole serialized XML, and each assignment reparses it. The
            // CTCID text is rewritten first so that its class factory name changes together with
            // the id; the next Replace then converts every remaining #x0306 anywhere in the text.
            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("<CTCID ClassFactory=\"TCIOBACNET\">#x0306", "<CTCID ClassFactory=\"TCIOBACNETR9\">#x030A");
            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("#x0306", "#x030A");                 // set to bacnet c++ CID 

            // Each pattern matches the full element including its closing tag, so a category that
            // already ends in Rev9 is not matched and gets no second suffix.
            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("<Category>BacNet Box</Category>", "<Category>BacNet Box Rev9</Category>");
            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("<Category>BacNet Data</Category>", "<Category>BacNet Data Rev9</Category>");
            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("<Category>BacNet RData</Category>", "<Category>BacNet RData Rev9</Category>");

            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("<ChildCategory>BacNet Box</ChildCategory>", "<ChildCategory>BacNet Box Rev9</ChildCategory>");
            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("<ChildCategory>BacNet Data</ChildCategory>", "<ChildCategory>BacNet Data Rev9</ChildCategory>");
            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("<ChildCategory>BacNet RData</ChildCategory>", "<ChildCategory>BacNet RData Rev9</ChildCategory>");
            // A ChildCategory of None is mapped to a dedicated revision 9 no-child category
            // instead of being kept as None.
            xmlDoc.InnerXml = xmlDoc.InnerXml.Replace("<ChildCategory>None</ChildCategory>", "<ChildCategory>BacNet NoChild Rev9</ChildCategory>");
            
            // iterate child items
            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                // Child indices are 1-based, hence i + 1. Each child is switched, including its
                // own ConsumeAll, before this item's notification check and ConsumeAll below.
                BACnetVersionSwitch.SwitchToR9(ipItem.get_Child(i + 1));
            }
            
            // objects with a notification class get their event message texts disabled
            if (XmlHelper.ValueParameterExists(xmlDoc, "TcIoBACnetPropCfg_PropNotificationClass"))
            {
                // The object type is read from this item's already rewritten XML and passed along
                // with EventMessageTexts.
                PropertyDescriptions.DisableProperty(xmlDoc, ipItem,
                   BACnetObjectConfiguration.ReadProperty<BACnetObjectType>(xmlDoc, BACnetPropertyIdentifier.ObjectType), 
                   BACnetPropertyIdentifier.EventMessageTexts);
            }

            XmlHelper.ConsumeAll(ipItem, xmlDoc);
        }
    }

    // shorten names on R6/R9 TwinCAT 3 conversion, or otherwise too long strings, so they
    // persist after closing & reopening
    public class BACnetShortifyNames
    {
        public static void ShortifyNames(ITcSmTreeItem ipItem)
        {
            // The item is renamed before its children, so the tree is walked depth-first in
            // pre-order; get_Child uses 1-based indices.
            ipItem.Name = XmlHelper.TrimObjectName(ipItem.Name);

            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                BACnetShortifyNames.ShortifyNames(ipItem.get_Child(i + 1));
            }
        }
    }
}
