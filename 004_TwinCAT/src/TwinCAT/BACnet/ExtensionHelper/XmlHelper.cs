/*
 * Reads and rewrites the XML that TwinCAT system-manager tree items produce through ProduceXml and
 * take back through ConsumeXml. Callers load an item's XML into an XmlDocument and edit nodes
 * under /TreeItem/TcModuleInstance/Module with the category, parameter, symbol or
 * extension-parameter helpers. They then hand the document back through ConsumeAll,
 * ConsumeParameters or ConsumeParameterValues, which stamp NoCompare, ReCalc and SetModifiedFlag
 * on the tree root before calling ConsumeXml. String parameters switch between a STRING
 * declaration and a BYTE-array hex-bin declaration, steered by the shared static fields
 * DefaultEncoder and bUseUtf8HexBinStrings. Data-area symbols get their bit offsets recomputed
 * from the start of the area on every add or remove. Extension XML travels either through the
 * extension owner or through the TcSmExtension node inside the item's own XML.
 */
using System;
using TCatSysManagerLib;
using System.Xml;
using TwinCAT.BACnet.Extension;
using System.Collections.Generic;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// Public class with static helper methods 
    /// </summary>
    public static class XmlHelper
    {
        //for untf-8 datatypes it is important to use the same encoding type cross AddOns T3HmiSrv, BACnet used HEXBIN
        //for all strings with using HEXBIN it is necessary to know OID && BACnetProperty 
        public static System.Text.Encoding DefaultEncoder = System.Text.Encoding.UTF8;
        /// <summary>
        /// Encoding tag put on BACnetCharacterString results read from a STRING entry, or from hex
        /// data that doesn't start with a zero byte. It is public, static and mutable, so a change
        /// affects every later read in the process.
        /// </summary>
        public static StringEncodingTypes DefaultEncoding = StringEncodingTypes.ASCII_UTF8;

        /// <summary>
        /// When true, WriteParameterStringValue stores text whose encoded byte count differs from
        /// its character count as hex-bin, and turns a hex-bin declaration back into STRING for
        /// other text. When false, only the STRING form is written.
        /// </summary>
        public static bool bUseUtf8HexBinStrings = true;

        /// <summary>
        /// Parses two hex digits per output byte, so an odd trailing character is dropped because
        /// s.Length / 2 truncates. Each digit maps by subtracting '0' below '@', '7' below 'G' (so
        /// 'A' is 65 - 55 = 10) and 'W' otherwise (so 'a' is 97 - 87 = 10). Both cases are
        /// accepted, which lets it read the lowercase output of ByteArrToString and upper-case text
        /// alike.
        /// </summary>
        public static byte[] StringToByteArr(string s)
        {
            byte[] b = new byte[s.Length / 2];
            for (int i = 0; i < s.Length / 2; i++)
            {
                char c = s[i * 2];
                // The first digit of each pair is the high nibble. For "1a" it gives ('1' - '0')
                // << 4 = 16, and the next line adds 'a' - 'W' = 10, so the byte is 26 = 0x1A.
                b[i] = (byte)(((c < '@') ? (c - '0') : ((c < 'G') ? (c - '7') : (c - 'W')))<<4);
                c = s[i * 2 + 1];
                b[i] += (byte)((c < '@') ? (c - '0') : ((c < 'G') ? (c - '7') : (c - 'W')));
            }
            return b;
        }

        /// <summary>
        /// Inverse of StringToByteArr: two lowercase hex digits per byte, with the builder
        /// pre-sized to twice the byte count. {0x1A, 0xF0} gives "1af0", and an empty array gives
        /// "".
        /// </summary>
        public static string ByteArrToString(byte[] arrData)
        {
            int i = arrData.Length << 1;
            var sb = new System.Text.StringBuilder(i);
            for (int j = 0; j < arrData.Length; j++)
                sb.Append(arrData[j].ToString("x2"));
            return sb.ToString();
        }

        /// <summary>
        /// Cuts everything from the last '(' onward and trims the rest. "AI 1 (Analog Input)"
        /// becomes "AI 1". Text without '(' is only trimmed.
        /// </summary>
        public static string TrimObjectName(string s)
        {
            if (s.Contains("("))
                s = s.Substring(0, s.LastIndexOf("("));
            return s.Trim();
        }

        /// <summary>
        /// Strips a trailing parenthesised part only when both brackets are present and the last
        /// '(' is not the first character. It also drops the one character before that '(',
        /// expecting a separating space, and does no trimming. For "Temp (AI)" the last '(' is at
        /// index 5, so Substring(0, 4) gives "Temp".
        /// </summary>
        public static string GetObjectName(string s, BACnetObjectType objType)
        {
            if(s.Contains("(") && s.Contains(")") && s.LastIndexOf("(")>0 )
                return s.Substring(0, s.LastIndexOf("(")-1);
            return s;
        }

        #region Category
        //BACnetClientCategory
        //BACnetServerCategory
        public static void RemoveCategory(ITcSmTreeItem ipItem, string cat)
        {
            // Removes the category in both layouts the item may use: Category elements inside
            // Module/Categories, and Property entries named Category whose Value equals cat. It
            // then writes the whole document back through ConsumeAll so the item sees both
            // removals.
            XmlDocument xmlDoc = BACnetExtension.GetXml(ipItem);
            XmlNodeList xmlNl = xmlDoc.SelectNodes("//Category");
            foreach (XmlNode n in xmlNl)
            {
                if (n.InnerText == cat)
                {
                    // Each matched Category must be a direct child of Module/Categories, because
                    // XmlNode.RemoveChild throws ArgumentException for a node that isn't its
                    // child.
                    xmlDoc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/Categories").RemoveChild(n);
                }
            }
            // Matching properties are gathered first and removed in a second loop, so the node
            // list being walked is not changed while it is walked.
            List<XmlNode> catProps = new List<XmlNode>();
            foreach (XmlNode p in xmlDoc.SelectNodes("/TreeItem/TcModuleInstance/Module/Properties/Property[./Name='Category']"))
                if (p.SelectSingleNode("./Value") != null && p.SelectSingleNode("./Value").InnerText == cat)
                    catProps.Add(p);
            foreach (XmlNode p in catProps)
                p.ParentNode.RemoveChild(p);
            ConsumeAll(ipItem, xmlDoc);
        }

        /// <summary>
        /// A module with no Categories node counts as TC3, the same test AddCategory uses to pick
        /// its layout. A document with no Module at all also returns true.
        /// </summary>
        public static bool IsTc3Object(XmlDocument doc)
        {
            XmlNode categories = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/Categories");
            return (categories == null);
        }
        
        /// <summary>
        /// Loads the item's XML, adds the category and consumes the document with ConsumeAll. The
        /// document is consumed even when the inner AddCategory added nothing.
        /// </summary>
        public static void AddCategory(ITcSmTreeItem ipItem, string cat)
        {
            XmlDocument xmlDoc = BACnetExtension.GetXml(ipItem);
            AddCategory(xmlDoc, cat);
            ConsumeAll(ipItem, xmlDoc);
        }

        /// <summary>
        /// Returns true when a node was added. With a Categories node (TC2), a Category element is
        /// appended without any duplicate check. Otherwise a Name/Value Property is added under
        /// Properties, but only if no Property has that Value yet. It returns false when neither
        /// container exists or when the TC3 value is already present.
        /// </summary>
        public static bool AddCategory(XmlDocument doc, string cat)
        {
            XmlNode node = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/Categories");
            if (node != null) //TC2 Object
            {
                var newCat = doc.CreateElement("Category");
                newCat.InnerText = cat;
                node.AppendChild(newCat);
                return true;
            }
            else //TC3 Object
            {
                XmlNode node_TC3 = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/Properties");
                // The duplicate test uses "//Property" and compares only Value. So a Property
                // anywhere in the document whose Value equals cat blocks the add, whatever its
                // Name.
                if (node_TC3 != null && node_TC3.SelectNodes("//Property[./Value='" + cat + "']").Count==0)
                {
                    var newProperty = doc.CreateElement("Property");
                    node_TC3.AppendChild(newProperty);
                    var newCat1 = doc.CreateElement("Name");
                    newCat1.InnerText = "Category";
                    newProperty.AppendChild(newCat1);
                    var newCat2 = doc.CreateElement("Value");
                    newCat2.InnerText = cat;
                    newProperty.AppendChild(newCat2);
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Parameter && Symbols

        /// <summary>
        /// Makes sure MAX_OBJECTS on the device is at least the device's object count rounded down
        /// to a hundred plus one hundred. When the parameter is absent, 1000 is assumed. The limit
        /// is only ever raised, and the document is consumed only when it changes.
        /// </summary>
        public static void CheckAndIncrementMaxObjectsDev(ITcSmTreeItem ipDevice)
        {
            XmlDocument doc = new XmlDocument();
            string xml = ipDevice.ProduceXml(true);
            doc.LoadXml(xml);
            // Integer division rounds down before the hundred is added. 250 objects give 200 + 100
            // = 300, 300 give 400 and 0 give 100, so the target always lies strictly above the
            // count.
            int objectCount = ExtHelper.GetDeviceObjectCount(ipDevice) / 100 * 100 + 100;
            UInt32 maxObj=1000;
            if (ValueParameterExists(doc, "MAX_OBJECTS"))
                maxObj = ReadParameterValueUInt32(doc, "MAX_OBJECTS");
            if (maxObj < objectCount)
            {
                // The parameter is declared just before the write, because WriteParameterValue
                // changes only an existing Value child and silently does nothing otherwise.
                if (!ValueParameterExists(doc, "MAX_OBJECTS")) //Hidden from OnlineParameter
                    AddParameterUlong(doc, "MAX_OBJECTS", GetRevCLSID(doc, 0x0306002E));
                // The cast picks the UInt32 overload, which writes the count as decimal text into
                // the Value child that AddParameterUlong seeded with "0".
                WriteParameterValue(doc, "MAX_OBJECTS", (UInt32) objectCount);
                ConsumeParameters(ipDevice, doc);
            }
        }

        /// <summary>
        /// Runs the check on the parent tree item, so the object limit of a client or server node
        /// is kept on its parent device.
        /// </summary>
        public static void CheckAndIncrementMaxObjects(ITcSmTreeItem ipClientServer)
        {
            CheckAndIncrementMaxObjectsDev(ipClientServer.Parent);
        }

        /// <summary>
        /// Data of at least four bytes whose first byte is zero is loaded as a serialized
        /// BACnetCharacterString with SetStreamData. Anything else is decoded as plain text with
        /// DefaultEncoder, so the bytes 0x41 0x42 become "AB". ReadParameterValueStringEx uses the
        /// same test.
        /// </summary>
        public static BACnetCharacterString DecodeCharacterString(byte[] strData)
        {
            BACnetCharacterString newString = new BACnetCharacterString();
            if (strData.Length >= 4 && strData[0] == 0)
                newString.SetStreamData(strData);
            else
                newString.stringData = DefaultEncoder.GetString(strData);
            return newString;
        }
        
        /// <summary>
        /// Same steps as ConsumeParameters, callable as an extension method. The passed document is
        /// changed in place: after the call it has lost DataAreas, Interfaces, Categories and
        /// TreeImageData16x14 and carries the added attributes.
        /// </summary>
        public static void ConsumeParameterValues(this ITcSmTreeItem ipItem, XmlDocument doc)
        {
            XmlNode node = null;
            XmlNode nodeRoot = doc.SelectSingleNode("//Module");
            if (nodeRoot != null)
            {
                // KeepActivePage is added only when missing, so a value already on the Module is
                // kept.
                if (nodeRoot.Attributes["KeepActivePage"] == null)
                {
                    XmlAttribute attrib = doc.CreateAttribute("KeepActivePage");
                    attrib.InnerText = "true";
                    nodeRoot.Attributes.Append(attrib);
                }
                // The relative paths match only direct children of Module, so a DataAreas,
                // Interfaces or Categories node deeper in the tree stays.
                node = nodeRoot.SelectSingleNode("DataAreas");
                if (node != null)
                    nodeRoot.RemoveChild(node);
                node = nodeRoot.SelectSingleNode("Interfaces");
                if (node != null)
                    nodeRoot.RemoveChild(node);
                node = nodeRoot.SelectSingleNode("Categories");
                if (node != null)
                    nodeRoot.RemoveChild(node);
            }
            // XmlAttributeCollection.Append replaces an attribute of the same name, so consuming a
            // document twice doesn't duplicate NoCompare, ReCalc or SetModifiedFlag.
            XmlNode nodeTreeRoot = doc.SelectSingleNode("//TreeItem");
            if (nodeTreeRoot != null)
            {
                AddNoCompareOption(doc, nodeTreeRoot);
                // The image node is found anywhere in the document but removed as a child of
                // TreeItem, so it must sit directly under TreeItem or RemoveChild throws.
                node = doc.SelectSingleNode("//TreeImageData16x14");
                if (node != null)
                    nodeTreeRoot.RemoveChild(node);
            }
            ipItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Strips DataAreas, Interfaces and Categories from the Module so that only the parameter
        /// sections are consumed, then adds the page and compare attributes and drops the tree
        /// image before ConsumeXml. CheckAndIncrementMaxObjectsDev uses it after writing
        /// MAX_OBJECTS.
        /// </summary>
        public static void ConsumeParameters(ITcSmTreeItem ipItem, XmlDocument doc)
        {
            XmlNode node = null;
            XmlNode nodeRoot = doc.SelectSingleNode("//Module");
            if (nodeRoot != null)
            {
                if (nodeRoot.Attributes["KeepActivePage"] == null)
                {
                    XmlAttribute attrib = doc.CreateAttribute("KeepActivePage");
                    attrib.InnerText = "true";
                    nodeRoot.Attributes.Append(attrib);
                }
                node = nodeRoot.SelectSingleNode("DataAreas");
                if (node != null)
                    nodeRoot.RemoveChild(node);
                node = nodeRoot.SelectSingleNode("Interfaces");
                if (node != null)
                    nodeRoot.RemoveChild(node);
                node = nodeRoot.SelectSingleNode("Categories");
                if (node != null)
                    nodeRoot.RemoveChild(node);
            }
            XmlNode nodeTreeRoot = doc.SelectSingleNode("//TreeItem");
            if (nodeTreeRoot != null)
            {
                AddNoCompareOption(doc, nodeTreeRoot);
                node = doc.SelectSingleNode("//TreeImageData16x14");
                if (node != null)
                    nodeTreeRoot.RemoveChild(node);
            }
            ipItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Unlike ConsumeParameters, it keeps DataAreas, Interfaces and Categories, so category and
        /// symbol changes reach the item. It only adds KeepActivePage and the compare attributes
        /// and drops the tree image.
        /// </summary>
        public static void ConsumeAll(ITcSmTreeItem ipItem, XmlDocument doc)
        {
            XmlNode nodeTreeRoot = doc.SelectSingleNode("//TreeItem");
            XmlNode nodeRoot = doc.SelectSingleNode("//Module");
            if (nodeRoot!=null) 
            {
                if (nodeRoot.Attributes["KeepActivePage"] == null)
                {
                    XmlAttribute attrib = doc.CreateAttribute("KeepActivePage");
                    attrib.InnerText = "true";
                    nodeRoot.Attributes.Append(attrib);
                }
            };
            if (nodeTreeRoot != null)
            {
                AddNoCompareOption(doc, nodeTreeRoot);
                var node = doc.SelectSingleNode("//TreeImageData16x14");
                if (node != null)
                    nodeTreeRoot.RemoveChild(node);
            }
            ipItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Sets NoCompare, ReCalc and SetModifiedFlag to "1" on the given node, replacing
        /// same-named attributes. ConsumeExtensionXml sets the same attributes itself but with
        /// ReCalc "0".
        /// </summary>
        private static void AddNoCompareOption(XmlDocument doc, XmlNode node)
        {
            XmlAttribute attNoCompare = doc.CreateAttribute("NoCompare");
            attNoCompare.InnerText = "1";
            node.Attributes.Append(attNoCompare);
            XmlAttribute attReCalc = doc.CreateAttribute("ReCalc");
            attReCalc.InnerText = "1";
            node.Attributes.Append(attReCalc);
            XmlAttribute attSetModifiedFlag = doc.CreateAttribute("SetModifiedFlag");
            attSetModifiedFlag.InnerText = "1";
            node.Attributes.Append(attSetModifiedFlag);
        }

        /// <summary>
        /// Removes the value entry and the declaration for varName, each only if it is found, so an
        /// unknown name is a no-op. The string and hex-bin conversions call it and then re-declare
        /// the parameter under the same PTCID.
        /// </summary>
        public static void RemoveParameter(XmlDocument doc, string varName)
        {
            XmlNode nodeParaValue = doc.SelectSingleNode("//ParameterValues");
            XmlNode nodeParaValueEntry = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']");
            if (nodeParaValueEntry != null)
                nodeParaValue.RemoveChild(nodeParaValueEntry);

            XmlNode nodePara = doc.SelectSingleNode("//Parameters");
            XmlNode nodeParaEntry = doc.SelectSingleNode("//Parameter[./Name='" + varName + "']");
            // The declaration is searched anywhere with "//Parameter" but removed from the first
            // Parameters node, so both must be the same parent or RemoveChild throws.
            if (nodeParaEntry != null)
                nodePara.RemoveChild(nodeParaEntry);
        }

        /// <summary>
        /// Appends a REAL declaration (Name, BaseType, PTCID) and a value entry holding Value "0".
        /// There is no duplicate check: a second call creates second entries, and then the readers
        /// and writers that require exactly one match treat the parameter as missing.
        /// </summary>
        public static void AddParameterReal(XmlDocument doc, string varName, UInt64 ioffs)
        {
            // The Parameters and ParameterValues nodes must both exist, or AppendChild is called
            // on null.
            XmlNode nodePara = doc.SelectSingleNode("//Parameters");

            XmlNode nNew = doc.CreateElement("Parameter");

            XmlNode nNodeName = doc.CreateElement("Name");
            XmlNode nBaseType = doc.CreateElement("BaseType");
            XmlNode nPTCID = doc.CreateElement("PTCID");

            nNodeName.InnerText = varName;
            nBaseType.InnerText = "REAL";
            // PTCID is written as "#x" plus at least eight upper-case hex digits, so an offset of
            // 46 becomes "#x0000002E". The string-to-hex-bin conversions parse it back after
            // stripping "#x".
            nPTCID.InnerText = String.Format("#x{0:X8}", ioffs);

            nNew.AppendChild(nNodeName);
            nNew.AppendChild(nBaseType);
            nNew.AppendChild(nPTCID);

            nodePara.AppendChild(nNew);

            XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
            XmlNode nNewPVal = doc.CreateElement("Value");
            nodeParaVal.AppendChild(nNewPVal);

            XmlNode nNodeName2 = doc.CreateElement("Name");

            nNodeName2.InnerText = varName;
            nNewPVal.AppendChild(nNodeName2);

            XmlNode nNewVal2 = doc.CreateElement("Value");
            nNewVal2.InnerText = "0";
            nNewPVal.AppendChild(nNewVal2);
        }

        /// <summary>
        /// Same layout as AddParameterReal with BaseType DWORD. CheckAndIncrementMaxObjectsDev
        /// declares MAX_OBJECTS with it and then overwrites the seeded "0".
        /// </summary>
        public static void AddParameterUlong(XmlDocument doc, string varName, UInt64 ioffs)
        {
            XmlNode nodePara = doc.SelectSingleNode("//Parameters");

            XmlNode nNew = doc.CreateElement("Parameter");

            XmlNode nNodeName = doc.CreateElement("Name");
            XmlNode nBaseType = doc.CreateElement("BaseType");
            XmlNode nPTCID = doc.CreateElement("PTCID");

            nNodeName.InnerText = varName;
            nBaseType.InnerText = "DWORD";
            nPTCID.InnerText = String.Format("#x{0:X8}", ioffs);

            nNew.AppendChild(nNodeName);
            nNew.AppendChild(nBaseType);
            nNew.AppendChild(nPTCID);

            nodePara.AppendChild(nNew);

            XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
            XmlNode nNewPVal = doc.CreateElement("Value");
            nodeParaVal.AppendChild(nNewPVal);

            XmlNode nNodeName2 = doc.CreateElement("Name");

            nNodeName2.InnerText = varName;
            nNewPVal.AppendChild(nNodeName2);

            XmlNode nNewVal2 = doc.CreateElement("Value");
            nNewVal2.InnerText = "0";
            nNewPVal.AppendChild(nNewVal2);
        }

        /// <summary>
        /// Same layout as AddParameterReal with BaseType WORD and Value "0".
        /// </summary>
        public static void AddParameterWord(XmlDocument doc, string varName, UInt64 ioffs)
        {
            XmlNode nodePara = doc.SelectSingleNode("//Parameters");

            XmlNode nNew = doc.CreateElement("Parameter");

            XmlNode nNodeName = doc.CreateElement("Name");
            XmlNode nBaseType = doc.CreateElement("BaseType");
            XmlNode nPTCID = doc.CreateElement("PTCID");

            nNodeName.InnerText = varName;
            nBaseType.InnerText = "WORD";
            nPTCID.InnerText = String.Format("#x{0:X8}", ioffs);

            nNew.AppendChild(nNodeName);
            nNew.AppendChild(nBaseType);
            nNew.AppendChild(nPTCID);

            nodePara.AppendChild(nNew);

            XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
            XmlNode nNewPVal = doc.CreateElement("Value");
            nodeParaVal.AppendChild(nNewPVal);

            XmlNode nNodeName2 = doc.CreateElement("Name");

            nNodeName2.InnerText = varName;
            nNewPVal.AppendChild(nNodeName2);

            XmlNode nNewVal2 = doc.CreateElement("Value");
            nNewVal2.InnerText = "0";
            nNewPVal.AppendChild(nNewVal2);
        }

        /// <summary>
        /// Same layout as AddParameterReal with BaseType BYTE and Value "0".
        /// </summary>
        public static void AddParameterByte(XmlDocument doc, string varName, UInt64 ioffs)
        {
            XmlNode nodePara = doc.SelectSingleNode("//Parameters");

            XmlNode nNew = doc.CreateElement("Parameter");

            XmlNode nNodeName = doc.CreateElement("Name");
            XmlNode nBaseType = doc.CreateElement("BaseType");
            XmlNode nPTCID = doc.CreateElement("PTCID");

            nNodeName.InnerText = varName;
            nBaseType.InnerText = "BYTE";
            nPTCID.InnerText = String.Format("#x{0:X8}", ioffs);

            nNew.AppendChild(nNodeName);
            nNew.AppendChild(nBaseType);
            nNew.AppendChild(nPTCID);

            nodePara.AppendChild(nNew);

            XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
            XmlNode nNewPVal = doc.CreateElement("Value");
            nodeParaVal.AppendChild(nNewPVal);

            XmlNode nNodeName2 = doc.CreateElement("Name");

            nNodeName2.InnerText = varName;
            nNewPVal.AppendChild(nNodeName2);

            XmlNode nNewVal2 = doc.CreateElement("Value");
            nNewVal2.InnerText = "0";
            nNewPVal.AppendChild(nNewVal2);
        }

        /// <summary>
        /// Same layout as AddParameterReal with BaseType OTCID and Value "0".
        /// </summary>
        public static void AddParameterOTCID(XmlDocument doc, string varName, UInt64 ioffs)
        {
            XmlNode nodePara = doc.SelectSingleNode("//Parameters");

            XmlNode nNew = doc.CreateElement("Parameter");

            XmlNode nNodeName = doc.CreateElement("Name");
            XmlNode nBaseType = doc.CreateElement("BaseType");
            XmlNode nPTCID = doc.CreateElement("PTCID");

            nNodeName.InnerText = varName;
            nBaseType.InnerText = "OTCID";
            nPTCID.InnerText = String.Format("#x{0:X8}", ioffs);

            nNew.AppendChild(nNodeName);
            nNew.AppendChild(nBaseType);
            nNew.AppendChild(nPTCID);

            nodePara.AppendChild(nNew);

            XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
            XmlNode nNewPVal = doc.CreateElement("Value");
            nodeParaVal.AppendChild(nNewPVal);

            XmlNode nNodeName2 = doc.CreateElement("Name");

            nNodeName2.InnerText = varName;
            nNewPVal.AppendChild(nNodeName2);

            XmlNode nNewVal2 = doc.CreateElement("Value");
            nNewVal2.InnerText = "0";
            nNewPVal.AppendChild(nNewVal2);
        }

        /// <summary>
        /// Declares STRING(0) and gives the value entry an empty String child instead of Value.
        /// WriteParameterStringValue later rewrites the length in BaseType, and the STRING prefix
        /// is what WriteParameterStringBinValue tests to decide on conversion.
        /// </summary>
        public static void AddParameterString(XmlDocument doc, string varName, UInt64 ioffs)
        {
            XmlNode nodePara = doc.SelectSingleNode("//Parameters");

            XmlNode nNew = doc.CreateElement("Parameter");

            XmlNode nNodeName = doc.CreateElement("Name");
            XmlNode nBaseType = doc.CreateElement("BaseType");
            XmlNode nPTCID = doc.CreateElement("PTCID");

            nNodeName.InnerText = varName;
            nBaseType.InnerText = "STRING(0)";
            nPTCID.InnerText = String.Format("#x{0:X8}", ioffs);

            nNew.AppendChild(nNodeName);
            nNew.AppendChild(nBaseType);
            nNew.AppendChild(nPTCID);

            nodePara.AppendChild(nNew);

            XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
            XmlNode nNewPVal = doc.CreateElement("Value");
            nodeParaVal.AppendChild(nNewPVal);

            XmlNode nNodeName2 = doc.CreateElement("Name");

            nNodeName2.InnerText = varName;
            nNewPVal.AppendChild(nNodeName2);

            XmlNode nNewVal2 = doc.CreateElement("String");
            nNewPVal.AppendChild(nNewVal2);
        }

        /// <summary>
        /// The BOOL value is held as EnumText "FALSE". ReadParameterValueBoolean parses it with
        /// bool.Parse, which ignores case, and WriteParameterEnumValue writes it back in upper
        /// case.
        /// </summary>
        public static void AddParameterBool(XmlDocument doc, string varName, UInt64 ioffs)
        {
            XmlNode nodePara = doc.SelectSingleNode("//Parameters");

            XmlNode nNew = doc.CreateElement("Parameter");

            XmlNode nNodeName = doc.CreateElement("Name");
            XmlNode nBaseType = doc.CreateElement("BaseType");
            XmlNode nPTCID = doc.CreateElement("PTCID");

            nNodeName.InnerText = varName;
            nBaseType.InnerText = "BOOL";
            nPTCID.InnerText = String.Format("#x{0:X8}", ioffs);

            nNew.AppendChild(nNodeName);
            nNew.AppendChild(nBaseType);
            nNew.AppendChild(nPTCID);

            nodePara.AppendChild(nNew);

            XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
            XmlNode nNewPVal = doc.CreateElement("Value");

            nodeParaVal.AppendChild(nNewPVal);

            XmlNode nNodeName2 = doc.CreateElement("Name");

            nNodeName2.InnerText = varName;
            nNewPVal.AppendChild(nNodeName2);

            XmlNode nNewVal2 = doc.CreateElement("EnumText");
            nNewVal2.InnerText="FALSE";

            nNewPVal.AppendChild(nNewVal2);
        }

        /// <summary>
        /// Builds only a declaration, with no value entry, and appends it to the caller's
        /// paraRootNode, marked CreateSymbol and OnlineParameter and given a ContextId of 1. A base
        /// type ending in "[]" becomes an empty BYTE array (LBound 0, Elements 0) with HideSubItems
        /// on Name, whatever the element type, so "INT[]" and "BYTE[]" give the same declaration.
        /// Children end up ordered ArrayInfo (arrays only), ContextId, Name, BaseType, PTCID.
        /// </summary>
        public static void AddOnlineSymbolParameter(XmlDocument doc, XmlNode paraRootNode, string varName, UInt64 ioffs, string baseType)
        {

            XmlNode newOnlineSymbolParameter = doc.CreateElement("Parameter");
            XmlNode newName = doc.CreateElement("Name");
            XmlNode newBaseType = doc.CreateElement("BaseType");
            XmlNode newPTCID = doc.CreateElement("PTCID");

            newName.InnerText = varName;
            newPTCID.InnerText = String.Format("#x{0:X8}", ioffs);
            if (baseType.EndsWith("[]"))
            {
                newName.Attributes.Append(doc.CreateAttribute("HideSubItems"));
                newName.Attributes["HideSubItems"].Value = "true";

                //The ONLINE symbol array definition in case of byte arrays
                XmlNode newArrInfoS = doc.CreateElement("ArrayInfo");
                XmlNode newLB = doc.CreateElement("LBound");
                XmlNode newEl = doc.CreateElement("Elements");

                newName.InnerText = varName;
                newBaseType.InnerText = "BYTE";
                newPTCID.InnerText = String.Format("#x{0:X8}", ioffs);
                newLB.InnerText = "0";
                newEl.InnerText = "0";
                // ArrayInfo is appended before ContextId and Name are, so it becomes the first
                // child of the declaration.
                newOnlineSymbolParameter.AppendChild(newArrInfoS);
                newArrInfoS.AppendChild(newLB);
                newArrInfoS.AppendChild(newEl);
            }
            else
            {
                newBaseType.InnerText = baseType;
            }
            XmlAttribute createSympolAttribute = doc.CreateAttribute("CreateSymbol");
            createSympolAttribute.InnerText = "true";
            newOnlineSymbolParameter.Attributes.Append(createSympolAttribute);
            //ContextId missed in Online Parameters
            XmlNode contextId = doc.CreateElement("ContextId");
            contextId.InnerText="1";
            newOnlineSymbolParameter.AppendChild(contextId);
            XmlAttribute onLineParameterA = doc.CreateAttribute("OnlineParameter");
            onLineParameterA.InnerText = "true";
            newOnlineSymbolParameter.Attributes.Append(onLineParameterA);
            newOnlineSymbolParameter.AppendChild(newName);
            newOnlineSymbolParameter.AppendChild(newBaseType);
            newOnlineSymbolParameter.AppendChild(newPTCID);
            paraRootNode.AppendChild(newOnlineSymbolParameter);
        }

        /// <summary>
        /// A parameter counts as hex-bin when any declaration of that name has an ArrayInfo child.
        /// That covers those made by AddParameterHexBin and the array case of
        /// AddOnlineSymbolParameter. The value entry is not looked at.
        /// </summary>
        public static bool IsHexBinParameter(XmlDocument doc, string varName)
        {
            XmlNodeList nodeV = doc.SelectNodes("//Parameter[./Name='" + varName + "']/ArrayInfo");
            if (nodeV.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Declares an empty BYTE array (Elements 0, BitSize 0) with HideSubItems and a GUID
        /// attribute on BaseType, plus a value entry holding an empty Data child.
        /// WriteParameterHexData later fills Data and sets Elements and BitSize from the byte
        /// count. Children are ordered Name, BaseType, PTCID, ArrayInfo, BitSize.
        /// </summary>
        public static void AddParameterHexBin(XmlDocument doc, string varName, UInt64 ioffs)
        {
            XmlNode nodePara = doc.SelectSingleNode("//Parameters");

            XmlNode nNew = doc.CreateElement("Parameter");

            XmlNode nNodeName = doc.CreateElement("Name");
            XmlNode nBitSize = doc.CreateElement("BitSize");
            nBitSize.InnerText = "0";
            nNodeName.Attributes.Append(doc.CreateAttribute("HideSubItems"));
            nNodeName.Attributes["HideSubItems"].Value = "true";

            XmlNode nBaseType = doc.CreateElement("BaseType");
            XmlAttribute gid = doc.CreateAttribute("GUID");
            // WriteParameterStringValue removes this GUID attribute and the BitSize node again
            // when the parameter returns to the STRING form.
            gid.InnerText = "{18071995-0000-0000-0000-000000000001}";
            nBaseType.Attributes.Append(gid);

            XmlNode nPTCID = doc.CreateElement("PTCID");

            XmlNode nInfo = doc.CreateElement("ArrayInfo");
            XmlNode nLBound = doc.CreateElement("LBound");
            XmlNode nElements = doc.CreateElement("Elements");

            nNodeName.InnerText = varName;
            nBaseType.InnerText = "BYTE";
            nPTCID.InnerText = String.Format("#x{0:X8}", ioffs);
            nLBound.InnerText = "0";
            nElements.InnerText = "0";


            nNew.AppendChild(nNodeName);
            nNew.AppendChild(nBaseType);
            nNew.AppendChild(nPTCID);
            nNew.AppendChild(nInfo);
            nNew.AppendChild(nBitSize);

            nInfo.AppendChild(nLBound);
            nInfo.AppendChild(nElements);

            nodePara.AppendChild(nNew);

            XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
            XmlNode nNewPVal = doc.CreateElement("Value");
            nodeParaVal.AppendChild(nNewPVal);

            XmlNode nNodeName2 = doc.CreateElement("Name");

            nNodeName2.InnerText = varName;
            nNewPVal.AppendChild(nNodeName2);

            XmlNode nNewVal2 = doc.CreateElement("Data");
            nNewPVal.AppendChild(nNewVal2);
        }

        /// <summary>
        /// Makes sure the value entry has a Data child, first creating an entry holding only a Name
        /// when none exists. The bytes are written only when exactly one Data, one
        /// ArrayInfo/Elements and one BitSize are found; otherwise nothing is written. For {0xC3,
        /// 0xA4} it writes Data "c3a4", Elements "2" and BitSize "16".
        /// </summary>
        public static void WriteParameterHexData(this XmlDocument doc, string varName, byte[] arrData)
        {
            XmlNodeList nodV = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Data");
            if (nodV.Count == 0)
            {
                XmlNode vNode = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']");
                if (vNode == null)
                {
                    XmlNode vRoot = doc.SelectSingleNode("//ParameterValues");
                    vNode = doc.CreateElement("Value");
                    vRoot.AppendChild(vNode);

                    var vName = doc.CreateElement("Name");
                    vName.InnerText = varName;
                    vNode.AppendChild(vName);
                }
                // A leftover Value child is removed because ReadParameterHexData reads Value
                // before Data, so it would hide the new bytes.
                if (vNode.SelectSingleNode("./Value") != null)
                    vNode.RemoveChild(vNode.SelectSingleNode("./Value"));
                vNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "Data", ""));

                // Selected again so the list includes the Data node just created.
                nodV = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Data");
            }
            XmlNodeList nodS = doc.SelectNodes("//Parameter[./Name='" + varName + "']/ArrayInfo/Elements");
            XmlNodeList nodB = doc.SelectNodes("//Parameter[./Name='" + varName + "']/BitSize");
            // A declaration without ArrayInfo or BitSize, such as a STRING one, makes this test
            // fail, leaving the new Data child empty.
            if (nodV.Count == 1 && nodS.Count==1 && nodB.Count==1)
            {
                nodV[0].InnerText = ByteArrToString(arrData);
                nodS[0].InnerText = arrData.Length.ToString();
                nodB[0].InnerText = (arrData.Length*8).ToString();
            }
        }

        /// <summary>
        /// Each scalar WriteParameterValue overload writes only when exactly one Value child exists
        /// for varName. With none or with duplicates it silently does nothing, so a parameter must
        /// be declared before it is written.
        /// </summary>
        public static void WriteParameterValue(this XmlDocument doc, string varName, UInt16 data)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                nod[0].InnerText = data.ToString();
            }
        }

        /// <summary>
        /// Decimal text. ReadParameterValueUInt32 reads it back, and CheckAndIncrementMaxObjectsDev
        /// uses it for MAX_OBJECTS.
        /// </summary>
        public static void WriteParameterValue(this XmlDocument doc, string varName, UInt32 data)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                nod[0].InnerText = data.ToString();
            }
        }

        /// <summary>
        /// A negative number is written with a minus sign, which ReadParameterValueUInt32 turns
        /// back into the same 32-bit pattern.
        /// </summary>
        public static void WriteParameterValue(this XmlDocument doc, string varName, Int32 data)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                nod[0].InnerText = data.ToString();
            }
        }

        /// <summary>
        /// The UInt64 overload writes to Data when present and otherwise to Value. Data gets hex
        /// text of its present length, so it keeps its bytes, which ReadParameterValueUInt64
        /// parses back, and Value gets decimal text.
        /// </summary>
        public static void WriteParameterValue(this XmlDocument doc, string varName, UInt64 data)
        {
            // The format "X" plus the current Data length keeps the digit count. With Data
            // "00000000", 42 becomes "0000002A", and with an empty Data the format is "X0", giving
            // just "2A".
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Data");
            if (nod.Count == 1)
            {
                nod[0].InnerText = data.ToString("X" + nod[0].InnerText.Length);
            }
            else
            {
                nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
                if (nod.Count == 1)
                    nod[0].InnerText = data.ToString();
            }
        }

        /// <summary>
        /// ToString follows the current culture, and replacing ',' with '.' keeps the decimal
        /// separator a dot, so 1.5 written under a comma culture is stored as "1.5".
        /// </summary>
        public static void WriteParameterValue(this XmlDocument doc, string varName, Single data)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                nod[0].InnerText = data.ToString().Replace(",", ".");
            }
        }

        /// <summary>
        /// Same dot-separator rule as the Single overload.
        /// </summary>
        public static void WriteParameterValue(this XmlDocument doc, string varName, Double data)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                nod[0].InnerText = data.ToString().Replace(",", ".");
            }
        }

        /// <summary>
        /// Writes into a Value child, not a String child. For STRING parameters
        /// WriteParameterStringValue is the writer that finds the String node.
        /// </summary>
        public static void WriteParameterValue(this XmlDocument doc, string varName, string data)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                nod[0].InnerText = data;
            }
        }

        /// <summary>
        /// A STRING parameter is turned into a hex-bin one under the same PTCID before the bytes
        /// are written. A value entry with only a Name is added afterwards when none exists, and
        /// WriteParameterHexData gives it a Data child if needed. This assumes a declaration exists, because nodeT is not
        /// checked for null.
        /// </summary>
        public static void WriteParameterStringBinValue(XmlDocument doc, string varName, byte[] strData)
        {
            XmlNode nodeT = doc.SelectSingleNode("//Parameter[./Name='" + varName + "']/BaseType");
            if (nodeT.InnerText.StartsWith("STRING"))
            {
                XmlNode nodeP = doc.SelectSingleNode("//Parameter[./Name='" + varName + "']/PTCID");
                // The PTCID text "#x0000002E" loses its "#x" prefix and is parsed as hex to 0x2E,
                // so the new hex-bin declaration keeps the old id.
                UInt32 ioffs =UInt32.Parse(nodeP.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
                // RemoveParameter drops both the declaration and the value entry, so the value
                // entry must be rebuilt after AddParameterHexBin.
                RemoveParameter(doc, varName);
                AddParameterHexBin(doc, varName, ioffs);
                XmlNode nodeParaVal = doc.SelectSingleNode("//ParameterValues");
                XmlNode nNewPVal = doc.CreateElement("Value");
                XmlNode nNodeName2 = doc.CreateElement("Name");
                nNodeName2.InnerText = varName;
                nNewPVal.AppendChild(nNodeName2);
                if (!HexBinParameterExists(doc, varName))
                    nodeParaVal.AppendChild(nNewPVal);
            } 
            // Also runs when the declaration is already hex-bin, in which case the bytes are
            // written straight into the existing Data.
            WriteParameterHexData(doc, varName, strData);
        }

        /// <summary>
        /// Writes text, choosing the storage form first when bUseUtf8HexBinStrings is set. With the
        /// UTF-8 encoder, "Temp" is 4 bytes for 4 characters and stays STRING, while "Temp°C" is 7
        /// bytes for 6 characters and goes to hex-bin. Text that fits STRING but whose declaration
        /// is hex-bin is turned back into STRING(0) under the same PTCID before the String child is
        /// written.
        /// </summary>
        public static void WriteParameterStringValue(this XmlDocument doc, string varName, string data)
        {
            if (bUseUtf8HexBinStrings) //to save UTF-8 symbols and UNICODE, use HEXBIN instead of STRING
            {
                // Only a length mismatch switches to hex-bin. All-ASCII text always keeps the
                // STRING form.
                if (DefaultEncoder.GetBytes(data).Length != data.Length)
                {
                    //SWITCH TO HEX BIN -- ENABLE UTF-8 STRINGS --
                    byte[] arrStr = DefaultEncoder.GetBytes(data);
                    WriteParameterStringBinValue(doc, varName, arrStr);
                    return;
                }
                else if (IsHexBinParameter(doc, varName))
                {
                    XmlNode nodeP = doc.SelectSingleNode("//Parameter[./Name='" + varName + "']/PTCID");
                    UInt32 ioffs = UInt32.Parse(nodeP.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
                    RemoveParameter(doc, varName);
                    // The PTCID is carried over exactly as in WriteParameterStringBinValue, only
                    // in the reverse direction.
                    AddParameterString(doc, varName, ioffs);
                }
            }
            XmlNodeList nodV = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/String");
            XmlNodeList nodT = doc.SelectNodes("//Parameter[./Name='" + varName + "']/BaseType");
            // If the String child is missing, the value entry for varName must already exist,
            // because vNode is used without a null check.
            if (nodV.Count == 0)
            {
                XmlNode vNode = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']");
                vNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "String", ""));
                nodV = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/String");
            }
            if (nodT.Count == 1)
            {
                // GUID and BitSize belong to the hex-bin form and are removed in case the
                // declaration still carries them.
                if (nodT[0].Attributes["GUID"] != null)
                {
                    XmlAttribute gid = nodT[0].Attributes["GUID"];
                    nodT[0].Attributes.Remove(gid);
                }
                // The length counts characters, so "Pump 1" gives STRING(6).
                nodT[0].InnerText = "STRING(" + data.Length.ToString() + ")";

                XmlNode nodB = doc.SelectSingleNode("//Parameter[./Name='" + varName + "']/BitSize");
                if (nodB != null)
                {
                    nodB.ParentNode.RemoveChild(nodB);
                }
            }
            if (nodV.Count == 1)
            {
                nodV[0].InnerText = data;
            }
        }

        /// <summary>
        /// Always stores the serialized BACnetCharacterString stream as hex-bin, whatever
        /// bUseUtf8HexBinStrings says. ReadParameterValueStringEx recognises that stream by its
        /// leading zero byte and length of at least four.
        /// </summary>
        public static void WriteParameterStringValueEx(XmlDocument doc, string varName, BACnetCharacterString str)
        {
            WriteParameterStringBinValue(doc, varName, str.GetStreamData());
        }

        /// <summary>
        /// Upper-cases the text, so "true" is stored as "TRUE", the form AddParameterBool seeds. It
        /// writes only when exactly one EnumText child exists.
        /// </summary>
        public static void WriteParameterEnumValue(this XmlDocument doc, string varName, string data)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/EnumText");
            if (nod.Count == 1)
            {
                nod[0].InnerText = data.ToUpper();
            }
        }

        /// <summary>
        /// True only for exactly one EnumText child, so duplicated entries count as missing.
        /// </summary>
        public static bool EnumParameterExists(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/EnumText");
            if (nod.Count == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for exactly one Value child, the same test the scalar readers and writers
        /// apply.
        /// </summary>
        public static bool ValueParameterExists(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for exactly one String child.
        /// </summary>
        public static bool StringParameterExists(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/String");
            if (nod.Count == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for either a String child or any single value entry, because HexBinParameterExists
        /// doesn't check for Data.
        /// </summary>
        public static bool StringParameterExistsEx(XmlDocument doc, string varName)
        {
            return (StringParameterExists(doc, varName) || HexBinParameterExists(doc, varName));
        }

        /// <summary>
        /// Counts only value entries named varName, whatever child they hold. A STRING or scalar
        /// parameter therefore yields true as well, provided there is exactly one entry.
        /// </summary>
        public static bool HexBinParameterExists(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']");
            if (nod.Count == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the declaration side instead: any number of Parameter elements with that name
        /// above zero gives true.
        /// </summary>
        public static bool HexBinParameterExistsEx(XmlDocument doc, string varName)
        {
            XmlNodeList nodP = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/Parameters/Parameter[./Name='" + varName + "']");
            if (nodP.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert.ToUInt16 throws on non-numeric or out-of-range text. A missing or duplicated
        /// entry gives 0.
        /// </summary>
        public static UInt16 ReadParameterValueUInt16(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                return Convert.ToUInt16(nod[0].InnerText);
            }
            return 0;
        }

        /// <summary>
        /// Negative text is reinterpreted as a two's-complement bit pattern. "-1" parses to Int32
        /// -1, prints as "FFFFFFFF" and is parsed as hex into 4294967295. Non-negative text is
        /// converted directly, and a missing or duplicated entry gives 0.
        /// </summary>
        public static UInt32 ReadParameterValueUInt32(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                if (nod[0].InnerText.Contains("-"))
                    return UInt32.Parse(Int32.Parse(nod[0].InnerText).ToString("X"), System.Globalization.NumberStyles.HexNumber);
                return Convert.ToUInt32(nod[0].InnerText);
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 for a missing or duplicated entry. Convert.ToInt32 throws on text it can't
        /// parse.
        /// </summary>
        public static Int32 ReadParameterValueInt32(XmlDocument doc, string varName)
        {
            Int32 val = 0;
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                val = Convert.ToInt32(nod[0].InnerText);
            }
            return val;
        }

        /// <summary>
        /// Parse errors are swallowed, so a missing, duplicated or unreadable value all come back
        /// as 0.
        /// </summary>
        public static Single ReadParameterValueSingle(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                try 
                {
                    return ParseHelper.ParseSingle(nod[0].InnerText);
                }
                catch (Exception)
                {
                }
            }
            return 0;

        }

        /// <summary>
        /// Same fallback as the Single reader: any failure gives 0.
        /// </summary>
        public static double ReadParameterValueDouble(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
            if (nod.Count == 1)
            {
                try
                {
                    return ParseHelper.ParseDouble(nod[0].InnerText);
                }
                catch (Exception)
                {
                }               
            }
            return 0;
        }

        /// <summary>
        /// Reads the Data child, not Value, as hex, so "0000002A" gives 42. This matches the Data
        /// branch of the UInt64 writer, and an entry that only has a Value child reads as 0.
        /// </summary>
        public static UInt64 ReadParameterValueUInt64(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Data");
            if (nod.Count == 1)
            {
                return UInt64.Parse(nod[0].InnerText, System.Globalization.NumberStyles.HexNumber);
            }
            return 0;
        }

        /// <summary>
        /// A String child wins. Otherwise the hex-bin bytes are decoded with DefaultEncoder, and
        /// when neither form exists ReadParameterHexData returns an empty array, which decodes to
        /// "".
        /// </summary>
        public static string ReadParameterValueString(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/String");
            if (nod.Count == 1)
            {
                return nod[0].InnerText;
            }
            //HEXBIN substitute originally a previous TC STRING DATATYPE not supporting UTF-8
            byte[] byteList = ReadParameterHexData(doc, varName);
            return DefaultEncoder.GetString(byteList);
        }

        /// <summary>
        /// Handles three cases in order: a STRING entry gives its text tagged with DefaultEncoding;
        /// hex data of at least four bytes starting with zero is loaded as a serialized stream; and
        /// any other hex data is decoded as text tagged with DefaultEncoding.
        /// </summary>
        public static BACnetCharacterString ReadParameterValueStringEx(XmlDocument doc, string varName)
        {
            BACnetCharacterString str = new BACnetCharacterString();
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/String");
            if (nod.Count == 1) //Backpatching to previous STRING DATATYPES
            {
                str.encoding = DefaultEncoding;
                str.stringData = nod[0].InnerText;
                return str;
            }
            byte[] strData = ReadParameterHexData(doc, varName);
            if (strData.Length >= 4 && strData[0] == 0)
            {
                str.SetStreamData(strData);
                return str;
            }
            str.encoding = DefaultEncoding;
            str.stringData = DefaultEncoder.GetString(strData);
            return str;
        }

        /// <summary>
        /// The class id comes from the CTCID hex text or, failing that, from the first field of the
        /// CLSID GUID. For the two class ids picked out by GetRevCLSID, the object type is read
        /// from the TcIoBACnetPropCfg_PropObjectType parameter. For all others it is the class id's
        /// lowest byte.
        /// </summary>
        public static UInt16 ReadObjectType(XmlDocument doc)
        {
            XmlNode nId = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/CTCID");
            UInt32 id=0;
            if (nId != null)
            {
                id = UInt32.Parse(nId.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else
            {
                // A CLSID node must then exist, and the Guid constructor throws on text that isn't
                // a GUID.
                nId = doc.SelectSingleNode("//CLSID");
                System.Guid gid = new System.Guid(nId.InnerText);
                // Guid.ToByteArray stores the first group little-endian, so on a little-endian
                // machine "{12345678-…}" reads back as 0x12345678.
                id = System.BitConverter.ToUInt32(gid.ToByteArray(), 0);
            }
            if (id == GetRevCLSID(doc, 0x030602FE) || id == GetRevCLSID(doc, 0x0306FFFF))
            {
                return ReadParameterValueUInt16(doc, "TcIoBACnetPropCfg_PropObjectType");
            }
            // Only the low 8 bits are kept, so 0x12345605 gives 5.
            return (UInt16) (id & 0xFF);
        }

        /// <summary>
        /// Combines the module's upper 16 bits with the constant's lower 16 bits. A base of
        /// 0x1234ABCD and a constant of 0x00AA0011 give 0x12340000 + 0x0011 = 0x12340011. Nothing
        /// carries, because the low half of the first term is zero.
        /// </summary>
        public static UInt32 GetRevCLSID(XmlDocument doc, UInt32 CLSID)
        {
            UInt32 CLSIDBASE = GetCLSID(doc);
            return (CLSIDBASE & 0xFFFF0000) + (CLSID & 0x0000FFFF);
        }

        /// <summary>
        /// Produces the item's XML on every call, so a caller needing several ids can load the
        /// document once and use the document overload instead.
        /// </summary>
        public static UInt32 GetRevCLSID(ITcSmTreeItem ipItem, UInt32 CLSID)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ipItem.ProduceXml(false));
            return GetRevCLSID(doc, CLSID);
        }
        //OTCID: TwinCAT Item Class Id
        public static UInt32 GetRevCLSID(UInt32 CLSIDBASE, UInt32 CLSID)
        {
            // Same arithmetic as the document overload, for a caller that already holds the base
            // class id.
            return (CLSIDBASE & 0xFFFF0000) + (CLSID & 0x0000FFFF);
        }

        /// <summary>
        /// Returns the CTCID parsed as hex after removing "#x". Without a CTCID it takes the
        /// Module's CLSID and parses the characters between the first one and the first '-', so
        /// "{12345678-…}" gives 0x12345678. The CLSID text is therefore expected in braced GUID
        /// form.
        /// </summary>
        public static UInt32 GetCLSID(XmlDocument doc)
        {
            XmlNode nId = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/CTCID");
            if (nId != null)
            {
                return UInt32.Parse(nId.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            XmlNode nIdx = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/CLSID");
            //CLSID
            return UInt32.Parse(nIdx.InnerText.Substring(1, nIdx.InnerText.IndexOf("-") - 1), System.Globalization.NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Formats the hex Data as four dotted decimal bytes, a literal 1, then the sixth byte. The
        /// fifth byte (characters 8-9) is skipped, so "05060708ff02" gives "5.6.7.8.1.2". Data
        /// shorter than twelve characters makes Substring throw, and a missing or duplicated entry
        /// returns "0.0.0.0.0.0".
        /// </summary>
        public static string ReadParameterNetId(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Data");
            if (nod.Count == 1)
            {
                return String.Format("{0}.{1}.{2}.{3}.1.{4}",
                    Convert.ToInt64(nod[0].InnerText.Substring(0, 2), 16),
                    Convert.ToInt64(nod[0].InnerText.Substring(2, 2), 16),
                    Convert.ToInt64(nod[0].InnerText.Substring(4, 2), 16),
                    Convert.ToInt64(nod[0].InnerText.Substring(6, 2), 16),
                    Convert.ToInt64(nod[0].InnerText.Substring(10, 2), 16));
            }
            return "0.0.0.0.0.0";
        }

        /// <summary>
        /// Returns "" when no single EnumText exists, which ReadParameterValueBoolean treats as
        /// false.
        /// </summary>
        public static string ReadParameterValueEnum(XmlDocument doc, string varName)
        {
            XmlNodeList nod = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/EnumText");
            if (nod.Count == 1)
            {
                return nod[0].InnerText;
            }
            return "";
        }

        /// <summary>
        /// bool.Parse ignores case, so the "TRUE" and "FALSE" written here both parse. An absent
        /// entry gives false, and any other text throws FormatException.
        /// </summary>
        public static bool ReadParameterValueBoolean (XmlDocument doc, string varName)
        {
            string bl = ReadParameterValueEnum(doc, varName);
            return (bl != "" && bool.Parse(bl));
        }

        /// <summary>
        /// Needs exactly one declaration with ArrayInfo/Elements, or it returns an empty array.
        /// When the value entry holds a Value child, the number is converted by element count: 8 as
        /// Int64, 4 as UInt32, 3 as the UInt32 bytes passed to ArrayHelper.GetArrayHead with 3, 2
        /// as UInt16 and 1 as a single byte. Otherwise the Data hex is parsed. BitConverter uses
        /// machine byte order, so Elements 2 and Value "258" give {0x02, 0x01} on a little-endian
        /// machine.
        /// </summary>
        public static byte[] ReadParameterHexData(this XmlDocument doc, string varName)
        {
            XmlNodeList nodV = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Data");
            XmlNodeList nodS = doc.SelectNodes("//Parameter[./Name='" + varName + "']/ArrayInfo/Elements");
            if (nodS.Count == 1)
            {
                UInt32 bSize = UInt32.Parse(nodS[0].InnerText);
                XmlNodeList nodVV = doc.SelectNodes("/TreeItem/TcModuleInstance/Module/ParameterValues/Value[./Name='" + varName + "']/Value");
                if (nodVV.Count > 0)
                {
                    //Convert to type by size
                    if (bSize == 8)
                    {
                        Int64 val = Int64.Parse(nodVV[0].InnerText);
                        return BitConverter.GetBytes(val);
                    }
                    else if (bSize == 4)
                    {
                        UInt32 val = UInt32.Parse(nodVV[0].InnerText);
                        return BitConverter.GetBytes(val);
                    }
                    else if (bSize == 3)
                    {
                        UInt32 val = UInt32.Parse(nodVV[0].InnerText);
                        byte [] arr = BitConverter.GetBytes(val);
                        return ArrayHelper.GetArrayHead(arr, 3);
                    }
                    else if (bSize == 2)
                    {
                        UInt16 val = UInt16.Parse(nodVV[0].InnerText);
                        return BitConverter.GetBytes(val);
                    }
                    else if (bSize == 1)
                    {
                        // BitConverter has no byte overload, so the byte is returned as a
                        // one-element array.
                        byte val = Byte.Parse(nodVV[0].InnerText);
                        return new byte[] { val };
                    }
                }
                // Data is used when no Value child exists or the element count isn't listed above.
                // Its length is not compared with Elements.
                if (nodV.Count == 1)
                    return StringToByteArr(nodV[0].InnerText);
            }
            return new byte[]{};
        }

        #region Read/Write Extension Parameters
        /// <summary>
        /// Every extension-parameter helper treats doc.FirstChild as the root and looks for a
        /// direct ExtensionParameter child. The first node must therefore be the root element, as
        /// in the Xml document ProduceExtensionXml builds. paraName is used as a relative XPath, so
        /// it names a child element.
        /// </summary>
        public static bool ExtensionParaExist(XmlDocument doc, string paraName)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node != null)
            {
                XmlNode nRes = node.SelectSingleNode(paraName);
                if (nRes != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the "True" or "False" text that WriteExtensionPara(bool) stores. Missing gives
        /// false, and text bool.Parse rejects throws.
        /// </summary>
        public static bool ReadExtensionParaBool(XmlDocument doc, string paraName)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node != null)
            {
                XmlNode nRes = node.SelectSingleNode(paraName);
                if (nRes != null)
                    return bool.Parse(nRes.InnerText);
            }
            return false;
        }

        /// <summary>
        /// Missing container or element gives "".
        /// </summary>
        public static string ReadExtensionParaString(XmlDocument doc, string paraName)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node != null)
            {
                XmlNode nRes = node.SelectSingleNode(paraName);
                if (nRes != null)
                    return nRes.InnerText;
            }
            return "";
        }

        /// <summary>
        /// UInt32.Parse throws on non-numeric text, and a missing element gives 0.
        /// </summary>
        public static UInt32 ReadExtensionParaUInt(XmlDocument doc, string paraName)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node != null)
            {
                XmlNode nRes = node.SelectSingleNode(paraName);
                if (nRes != null)
                    return UInt32.Parse(nRes.InnerText);
            }
            return 0;
        }

        /// <summary>
        /// Single.Parse and the writer's ToString both follow the current culture, so a value
        /// round-trips reliably only under the same culture settings.
        /// </summary>
        public static Single ReadExtensionParaSingle(XmlDocument doc, string paraName)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node != null)
            {
                XmlNode nRes = node.SelectSingleNode(paraName);
                if (nRes != null)
                    return Single.Parse(nRes.InnerText);
            }
            return 0;
        }

        /// <summary>
        /// Unlike the other readers it returns null, not an empty value, when the element is
        /// missing. An empty element gives an empty array.
        /// </summary>
        public static byte[] ReadExtensionParaHex(XmlDocument doc, string paraName)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node != null)
            {
                XmlNode nRes = node.SelectSingleNode(paraName);
                if (nRes != null)
                    return StringToByteArr(nRes.InnerText);
            }
            return null;
        }

        /// <summary>
        /// Creates the ExtensionParameter container and the named element on demand, then
        /// overwrites its text. paraName must be a valid XML element name or CreateElement throws.
        /// bool.ToString stores "True" or "False".
        /// </summary>
        public static void WriteExtensionPara(XmlDocument doc, string paraName, bool val)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node == null)
            {
                node = doc.CreateElement("ExtensionParameter");
                root.AppendChild(node);
            }
            XmlNode nRes = node.SelectSingleNode(paraName);
            if (nRes == null)
            {
                nRes = doc.CreateElement(paraName);
                node.AppendChild(nRes);
            }
            nRes.InnerText = val.ToString();
        }

        /// <summary>
        /// Same create-or-overwrite steps as the bool overload, storing decimal text.
        /// </summary>
        public static void WriteExtensionPara(XmlDocument doc, string paraName, UInt32 val)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node == null)
            {
                node = doc.CreateElement("ExtensionParameter");
                root.AppendChild(node);
            }
            XmlNode nRes = node.SelectSingleNode(paraName);
            if (nRes == null)
            {
                nRes = doc.CreateElement(paraName);
                node.AppendChild(nRes);
            }
            nRes.InnerText = val.ToString();
        }
        /// <summary>
        /// Same steps, with the current culture's number format, which ReadExtensionParaSingle
        /// parses with that culture again.
        /// </summary>
        public static void WriteExtensionPara(XmlDocument doc, string paraName, Single val)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node == null)
            {
                node = doc.CreateElement("ExtensionParameter");
                root.AppendChild(node);
            }
            XmlNode nRes = node.SelectSingleNode(paraName);
            if (nRes == null)
            {
                nRes = doc.CreateElement(paraName);
                node.AppendChild(nRes);
            }
            nRes.InnerText = val.ToString();
        }

        /// <summary>
        /// Same steps, storing the text unchanged.
        /// </summary>
        public static void WriteExtensionPara(XmlDocument doc, string paraName, string val)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node == null)
            {
                node = doc.CreateElement("ExtensionParameter");
                root.AppendChild(node);
            }
            XmlNode nRes = node.SelectSingleNode(paraName);
            if (nRes == null)
            {
                nRes = doc.CreateElement(paraName);
                node.AppendChild(nRes);
            }
            nRes.InnerText = val;
        }
        /// <summary>
        /// Same steps, storing lowercase hex that ReadExtensionParaHex turns back into the same
        /// bytes.
        /// </summary>
        public static void WriteExtensionPara(XmlDocument doc, string paraName, byte[] val)
        {
            XmlNode root = doc.FirstChild;
            XmlNode node = root.SelectSingleNode("ExtensionParameter");
            if (node == null)
            {
                node = doc.CreateElement("ExtensionParameter");
                root.AppendChild(node);
            }
            XmlNode nRes = node.SelectSingleNode(paraName);
            if (nRes == null)
            {
                nRes = doc.CreateElement(paraName);
                node.AppendChild(nRes);
            }
            nRes.InnerText = ByteArrToString(val);
        }

        #endregion
        #endregion

        #region Data Types Helper methods

        /// <summary>
        /// Bit widths as the PLC sees them, where BOOL is one bit. It differs from
        /// GetBaseTypeBitSize in BOOL (1 here, 8 there) and in lacking ULINT. Matching is exact and
        /// case-sensitive, and unknown names give 0.
        /// </summary>
        public static UInt32 GetPlcBaseTypeBitSize(string symType)
        {
            switch (symType)
            {
                case "BYTE":
                    return 8;
                case "BOOL":
                    return 1;
                case "WORD":
                case "INT":
                    return 16;
                case "DWORD":
                case "REAL":
                case "DINT":
                case "UDINT":
                    return 32;
                case "LREAL":
                    return 64;
                case "UINT":
                    return 16;
                case "SINT":
                case "USINT":
                    return 8;
            }
            return 0;
        }

        /// <summary>
        /// Widths used for data-area layout, where BOOL takes a whole byte. Unknown or differently
        /// cased names give 0, so such a symbol takes no space and gets no alignment.
        /// </summary>
        public static UInt32 GetBaseTypeBitSize(string symType)
        {
            switch (symType)
            {
                case "BYTE":
                case "BOOL":
                    return 8;
                case "WORD":
                case "INT":
                    return 16;
                case "DWORD":
                case "REAL":
                case "DINT":
                case "UDINT":
                    return 32;
                case "LREAL":
                    return 64;
                case "UINT":
                    return 16;
                case "SINT":
                case "USINT":
                    return 8;
                case "ULINT":
                    return 64;
            }
            return 0;
        }
        #endregion

        #region Data Area Helper methods
        /// <summary>
        /// Snapshot of one data-area symbol taken before the area is rebuilt. BitOffs is not kept
        /// because AddSymbol recomputes it.
        /// </summary>
        private struct SymStruct
        {
            public string name;
            public string typeName;
            public UInt32 bitSize;
        }

        /// <summary>
        /// Collects the area's symbols in document order, with sizes from GetBaseTypeBitSize. Each
        /// Symbol must have Name and BaseType children, since they are read without null checks.
        /// </summary>
        private static List<SymStruct> GetSymbols(XmlDocument doc, string areaName)
        {
            List<SymStruct> list = new List<SymStruct>();
            XmlNodeList nodSym = doc.SelectNodes("//DataArea[./Name='" + areaName + "']/Symbol");
            if (nodSym.Count > 0)
                for (int i = 0; i < nodSym.Count; i++)
                {
                    SymStruct s;
                    s.name = nodSym[i].SelectSingleNode("./Name").InnerText;
                    s.typeName = nodSym[i].SelectSingleNode("./BaseType").InnerText;
                    s.bitSize = GetBaseTypeBitSize(s.typeName);
                    list.Add(s);
                }
            return list;
        }

        /// <summary>
        /// Size of the first symbol with that name, taken from its type rather than stored offsets.
        /// Returns 0 when the name is absent.
        /// </summary>
        public static UInt32 GetSymbolBitSize(XmlDocument doc, string areaName, string symbolName)
        {
            XmlNodeList nodSym = doc.SelectNodes("//DataArea[./Name='" + areaName + "']/Symbol");
            if (nodSym.Count > 0)
                for (int i = 0; i < nodSym.Count; i++)
                {
                    if (nodSym[i].SelectSingleNode("./Name").InnerText == symbolName)
                        return GetBaseTypeBitSize(nodSym[i].SelectSingleNode("./BaseType").InnerText);
                }
            return 0;
        }

        /// <summary>
        /// The area must exist, because nodArea is used without a null check.
        /// </summary>
        private static void DeleteAllSymbols(XmlDocument doc, string areaName)
        {
            XmlNode nodArea = doc.SelectSingleNode("//DataArea[./Name='" + areaName + "']");
            XmlNodeList nodSym = nodArea.SelectNodes("./Symbol");
            if (nodSym.Count > 0)
                for (int i = 0; i < nodSym.Count; i++)
                {
                    nodArea.RemoveChild(nodSym[i]);
                }
        }

        /// <summary>
        /// Rounds a bit offset up to a multiple of the symbol's byte width for 16, 32 and 64 bits;
        /// other sizes such as BYTE and BOOL keep the offset. For offset 8 and a 32-bit symbol: 8 /
        /// 8 = 1, (1 + 3) / 4 = 1, times 4 times 8 gives 32. offs / 8 drops any bit remainder, so
        /// the input is expected to be byte-aligned, which holds when every size comes from
        /// GetBaseTypeBitSize.
        /// </summary>
        private static UInt32 AlignBitOffset(UInt32 offs, UInt32 symbolBitSize)
        {
            switch (symbolBitSize)
            {
                case 16:
                    return (((offs / 8 + 2 - 1) / 2) * 2) * 8;
                case 32:
                    return (((offs / 8 + 4 - 1) / 4) * 4) * 8;
                case 64:
                    return (((offs / 8 + 8 - 1) / 8) * 8) * 8;
                default:
                    return offs;
            }
        }

        /// <summary>
        /// Replays the whole layout, aligning each symbol and adding its size, to get the first
        /// free bit. For BYTE then DWORD: 0 + 8 = 8, then 8 aligns to 32, plus 32 gives 64.
        /// </summary>
        private static UInt32 NextBitOffs(List<SymStruct> syms)
        {
            //1 BYTE aligned Offset can be taken for granted
            UInt32 offs = 0;
            foreach (SymStruct s in syms)
            {
                offs = AlignBitOffset(offs, s.bitSize);
                offs += s.bitSize;
            }
            return offs;
        }

        /// <summary>
        /// Rebuilds the area without the symbol: it snapshots all symbols, deletes them, resets
        /// ByteSize to "0" and re-adds every other one through AddSymbol, so the rest are packed
        /// again and move to lower offsets. All symbols with that name are dropped. The area must
        /// exist, and the method returns false in every case.
        /// </summary>
        public static bool RemoveSymbol(XmlDocument doc, string areaName, string symName)
        {
            XmlNode nodArea = null;
            XmlNodeList nodSym = doc.SelectNodes("//DataArea[./Name='" + areaName + "']");
            if (nodSym.Count > 0)
            {
                nodArea = nodSym[0];
            } 
            List<SymStruct> syms = GetSymbols(doc, areaName);
            DeleteAllSymbols(doc, areaName);
            nodArea.SelectSingleNode("./ByteSize").InnerText = "0";
            foreach (SymStruct s in syms)
                if (s.name != symName) AddSymbol(doc, areaName, s.name, s.typeName);
            return false;
        }

        /// <summary>
        /// Returns false only when the area is missing. The new symbol goes after the replayed
        /// layout, aligned for its own type, and ByteSize becomes its end bit rounded up to whole
        /// bytes. After BYTE and DWORD (end 64), a WORD stays at 64, ends at 80 and sets ByteSize
        /// to 10. The area must already have a ByteSize child.
        /// </summary>
        public static bool AddSymbol(XmlDocument doc, string areaName, string symName, string symType)
        {
            XmlNodeList nodSym = doc.SelectNodes("//DataArea[./Name='" + areaName + "']");
            XmlNode nodArea = null;
            if (nodSym.Count > 0)
            {
                nodArea = nodSym[0];
            }
            else
                return false;
            List<SymStruct> syms = GetSymbols(doc, areaName);
            UInt32 offs = NextBitOffs(syms);
            offs = AlignBitOffset(offs, GetBaseTypeBitSize(symType));
            XmlNode newSym = doc.CreateNode(XmlNodeType.Element, "Symbol", "");
            XmlNode newSymName = doc.CreateNode(XmlNodeType.Element, "Name", "");
            newSymName.InnerText = symName;
            newSym.AppendChild(newSymName);
            XmlNode newSymType = doc.CreateNode(XmlNodeType.Element, "BaseType", "");
            newSymType.InnerText = symType;
            newSym.AppendChild(newSymType);
            XmlNode newSymOff = doc.CreateNode(XmlNodeType.Element, "BitOffs", "");
            newSymOff.InnerText = offs.ToString();
            newSym.AppendChild(newSymOff);
            nodArea.AppendChild(newSym);
            UInt32 lastBitOffs = offs + GetBaseTypeBitSize(symType);
            XmlNode byteSize = nodArea.SelectSingleNode("./ByteSize");
            byteSize.InnerText = ((lastBitOffs / 8) + ((lastBitOffs % 8 != 0) ? 1 : 0)).ToString();
            nodSym = doc.SelectNodes("//DataArea[./Name='" + areaName + "']");
            nodSym[0].InnerXml = nodArea.InnerXml;
            return true;
        }

        /// <summary>
        /// Returns 0xFFFFFFFF when the symbol is missing, so it can't be mistaken for a real offset
        /// of 0.
        /// </summary>
        public static UInt32 GetSymbolBitOffs(XmlDocument doc, string areaName, string symName)
        {
            XmlNode nodSym = doc.SelectSingleNode("//DataArea[./Name='" + areaName + "']/Symbol[./Name='" + symName + "']");
            if (nodSym != null)
            {
                return UInt32.Parse(nodSym.SelectSingleNode("./BitOffs").InnerText);
            }
            return 0xFFFFFFFF;
        }


        #endregion

        #region Test Methods for Task 1959
        /// <summary>
        /// Cuts at the last " (", so "Device 1 (BACnet)" gives "Device 1". Unlike TrimObjectName it
        /// needs the space before the bracket and does no trimming.
        /// </summary>
        public static string TrimItemName(string tcSmItemName)
        {
            return tcSmItemName.Substring(0, tcSmItemName.Contains(" (") ?
                 tcSmItemName.LastIndexOf(" (") : tcSmItemName.Length);
        }

        #endregion

        #region Extension XML Produce/Consume

        /// <summary>
        /// With an extension object, the owner produces the extension XML directly. Without one,
        /// the owner must also be an ITcSmTreeItem: its XML is produced, and the content of the
        /// first TcSmExtension node is copied into a new document whose root is Xml. That root
        /// stays empty when no such node exists, and ConsumeExtensionXml expects this layout back.
        /// </summary>
        public static XmlDocument ProduceExtensionXml(ITcSmExtension ipExtension, ITcSmExtensionOwner extOwner)
        {
            string xml = "";
            if (ipExtension != null) //Edition3
            {
                xml = extOwner.ProduceExtensionXml(ipExtension);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                return doc;
            }
            else //Edition2
            {
                ITcSmTreeItem extOwnerTreeItem = extOwner as ITcSmTreeItem;
                xml = extOwnerTreeItem.ProduceXml(false);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlNodeList nodes = doc.SelectNodes("/TreeItem/Xml/TcSmExtensions/TcSmExtension");
                XmlDocument retDoc = new XmlDocument();
                XmlNode newXmlNode = retDoc.CreateElement("Xml");
                if (nodes.Count > 0)
                    newXmlNode.InnerXml = nodes[0].InnerXml;
                retDoc.AppendChild(newXmlNode);
                return retDoc;
            }
        }

        /// <summary>
        /// Always takes the tree-item path. ipOwner must implement ITcSmExtensionOwner, because
        /// otherwise the as cast gives null, which reaches ProduceXml.
        /// </summary>
        public static XmlDocument ProduceExtensionXml(ITcSmTreeItem ipOwner)
        {
            return ProduceExtensionXml(null, ipOwner as ITcSmExtensionOwner);
        }

        /// <summary>
        /// Reverses ProduceExtensionXml. Without an extension object, it reproduces the item's XML,
        /// creates Xml/TcSmExtensions/TcSmExtension when missing, copies in the content of doc's
        /// /Xml root and consumes the item. TcModuleInstance and DeviceDef are stripped first, so
        /// the module and device definition are not sent.
        /// </summary>
        public static void ConsumeExtensionXml(ITcSmExtension ipExtension, ITcSmExtensionOwner extOwner, XmlDocument doc)
        {
            if (ipExtension != null) //Edition3
            {
                extOwner.ConsumeExtensionXml(ipExtension, doc.OuterXml);
                return;
            }
            else //Edition2
            {
                ITcSmTreeItem extOwnerTreeItem = extOwner as ITcSmTreeItem;
                string xml = extOwnerTreeItem.ProduceXml(false);
                XmlDocument docItem = new XmlDocument();
                docItem.LoadXml(xml);
                XmlNodeList nodesTcSmExtension = docItem.SelectNodes("/TreeItem/Xml/TcSmExtensions/TcSmExtension");
                if (nodesTcSmExtension.Count==0)
                {
                    XmlNode nodeTreeRootItem = docItem.SelectSingleNode("/TreeItem");
                    XmlNode nodeXmlRootItem = docItem.CreateElement("Xml");
                    XmlNode nodeTcSmExtensionsRootItem = docItem.CreateElement("TcSmExtensions");
                    XmlNode nodeTcSmExtensionItem = docItem.CreateElement("TcSmExtension");
                    XmlAttribute gidAtb = docItem.CreateAttribute("Guid");
                    // The Guid attribute depends on whether BACnetExtension classifies the item as
                    // server, client or neither.
                    if (TwinCAT.BACnet.Extension.BACnetExtension.IsServer(docItem))
                        gidAtb.Value = "{3B366494-B268-44A5-9CE4-903DF126E973}";
                    else
                        if (TwinCAT.BACnet.Extension.BACnetExtension.IsClient(docItem))
                            gidAtb.Value = "{3B366494-B268-44A5-9CE4-903DF126E971}";
                        else
                            gidAtb.Value = "{3B366494-B268-44A5-9CE4-903DF126E970}";
                    nodeTcSmExtensionItem.Attributes.Append(gidAtb);
                    nodeTcSmExtensionsRootItem.AppendChild(nodeTcSmExtensionItem);
                    nodeXmlRootItem.AppendChild(nodeTcSmExtensionsRootItem);
                    nodeTreeRootItem.AppendChild(nodeXmlRootItem);
                    nodesTcSmExtension = docItem.SelectNodes("/TreeItem/Xml/TcSmExtensions/TcSmExtension");
                }
                XmlNode nodeRoot = docItem.SelectSingleNode("//Module");
                if (nodeRoot != null)
                {
                    if (nodeRoot.Attributes["KeepActivePage"] == null)
                    {
                        XmlAttribute attrib = docItem.CreateAttribute("KeepActivePage");
                        attrib.InnerText = "true";
                        nodeRoot.Attributes.Append(attrib);
                    }
                }
                // Only the first TcSmExtension is replaced, and doc must have an Xml root or
                // SelectSingleNode returns null.
                nodesTcSmExtension[0].InnerXml = doc.SelectSingleNode("/Xml").InnerXml;
                XmlNode nodeTreeRoot = docItem.SelectSingleNode("/TreeItem");
                XmlAttribute attNoCompare = docItem.CreateAttribute("NoCompare");
                attNoCompare.InnerText = "1";
                nodeTreeRoot.Attributes.Append(attNoCompare);
                XmlAttribute attReCalc = docItem.CreateAttribute("ReCalc");
                // ReCalc is "0" here, whereas AddNoCompareOption sets it to "1" for parameter and
                // category consumes.
                attReCalc.InnerText = "0";
                nodeTreeRoot.Attributes.Append(attReCalc);
                XmlAttribute attSetModifiedFlag = docItem.CreateAttribute("SetModifiedFlag");
                attSetModifiedFlag.InnerText = "1";
                nodeTreeRoot.Attributes.Append(attSetModifiedFlag);
                // After these removals the XML passed to ConsumeXml holds the tree-item attributes
                // and the extension node, but no TcModuleInstance or DeviceDef.
                XmlNode node = nodeTreeRoot.SelectSingleNode("./TcModuleInstance");
                if (node != null)
                    nodeTreeRoot.RemoveChild(node);
                node = nodeTreeRoot.SelectSingleNode("./DeviceDef");
                if (node != null)
                    nodeTreeRoot.RemoveChild(node);
                extOwnerTreeItem.ConsumeXml(docItem.OuterXml);
            }
        }
        #endregion
    }
}
