/*
 * Reads and edits TwinCAT tree-item XML: parameter declarations under Parameters, their values in
 * ParameterValues/Value entries matched by a Name child, and Symbol layouts inside named DataArea
 * elements. A caller usually gets XML from an ITcSmTreeItem with ProduceXml, loads it into an
 * XmlDocument, changes it through the Read, Write and Add helpers, and passes it back through one
 * of the three Consume methods. Those methods first strip parts of the document and mark the
 * TreeItem before calling ConsumeXml. Writers need exactly one matching node; otherwise they trace
 * "XML Error" and leave the document alone, and readers return 0 or empty. DefaultEncoder is the
 * shared state that decides how strings become bytes and back.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;
using TCatSysManagerLib;

namespace BACnetExtensionCtrl.ExtentionHelper
{
    /// <summary>
    /// Has no instance state. Every method works only on the XmlDocument or item it is given, plus
    /// the public static fields.
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// Used by DecodeCharacterString, WriteParameterStringValue and ReadParameterValueString.
        /// If it changes, strings already stored as hex bytes will be read back under the new
        /// encoding.
        /// </summary>
        public static System.Text.Encoding DefaultEncoder = System.Text.Encoding.UTF8;

        public static BACnetDefinitions.StringEncodingTypes DefaultEncoding = BACnetDefinitions.StringEncodingTypes.ASCII_UTF8;
        public static bool bUseUtf8HexBinStrings = true;

        /// <summary>
        /// Works on the parent of the given item, not the item itself. It makes the parent's
        /// MAX_OBJECTS parameter at least the next multiple of 100 above the parent's device object
        /// count, declaring the parameter first if it is missing.
        /// </summary>
        public static void CheckAndIncrementMaxObjects(ITcSmTreeItem ipClientServer)
        {
            XmlDocument doc = new XmlDocument();
            // The MAX_OBJECTS parameter is read from the parent's XML, so it is the parent that
            // gets consumed again below.
            string xmlParentNode = ipClientServer.Parent.ProduceXml(true);
            doc.LoadXml(xmlParentNode);

            // The declaration uses the fixed PTCID passed here, written as "#x0306002E" by
            // AddParameterUlong.
            if (!ValueParameterExists(doc, "MAX_OBJECTS"))
            {
                // The Parameter declaration is followed by a Value entry of 0, so that
                // ReadParameterValueUInt32 and WriteParameterValue find it.
                AddParameterUlong(doc, "MAX_OBJECTS", 0x0306002E);
                XmlNode parValue = doc.CreateElement("Value");
                XmlNode parValName = doc.CreateElement("Name");
                parValName.InnerText = "MAX_OBJECTS";
                parValue.AppendChild(parValName);
                XmlNode parValValue = doc.CreateElement("Value");
                parValValue.InnerText = "0";
                parValue.AppendChild(parValValue);
                // Requires the parent XML to contain a ParameterValues element; SelectSingleNode
                // would return null otherwise.
                doc.SelectSingleNode("//ParameterValues").AppendChild(parValue);
            }

            uint maxObjects = ReadParameterValueUInt32(doc, "MAX_OBJECTS");
            // Integer division rounds down before 100 is added. A count of 250 gives 200 + 100 =
            // 300, and a count of exactly 300 gives 400, so the limit always leaves headroom above
            // the present count.
            int freeObjectsSum = ExtHelper.GetDeviceObjectCount(ipClientServer.Parent) / 100 * 100 + 100;
            // The limit is only ever raised. When the stored value is already large enough,
            // nothing is written and the parent is not consumed again.
            if (maxObjects < freeObjectsSum)
            {
                WriteParameterValue(doc, "MAX_OBJECTS", (uint)freeObjectsSum);
                // Without this call the new limit would stay in the in-memory document only.
                ConsumeParameterValues(ipClientServer.Parent, doc);
            }

        }
        /// <summary>
        /// Input of at least four bytes whose first byte is zero is handed to SetStreamData.
        /// Anything else, including an empty array, is decoded whole as text with DefaultEncoder,
        /// so an empty array gives an empty string.
        /// </summary>
        public static BACnetDefinitions.BACnetCharacterString DecodeCharacterString(byte[] strData)
        {
            BACnetDefinitions.BACnetCharacterString cs = new BACnetDefinitions.BACnetCharacterString();
            
            if ((strData.Length >= 4) && (strData[0] == 0))
            {
                cs.SetStreamData(strData);
            }
            else
            {
                cs.stringData = DefaultEncoder.GetString(strData);
            }

            return cs;
        }

        /// <summary>
        /// Removes DataAreas, Interfaces and Categories from the first Module element, so
        /// ConsumeXml gets parameters and settings but no symbol layout. It then marks the first
        /// TreeItem and removes its 16x14 tree image before handing the XML over.
        /// </summary>
        public static void ConsumeParameterValues(ITcSmTreeItem ipItem, XmlDocument doc)
        {
            XmlNode understandObject = null;
            XmlNode moduleNode = doc.SelectSingleNode("//Module");
            if (moduleNode != null)
            {
                understandObject = moduleNode.SelectSingleNode("DataAreas");
                if (understandObject != null)
                    moduleNode.RemoveChild(understandObject);
                understandObject = moduleNode.SelectSingleNode("Interfaces");
                if (understandObject != null)
                    moduleNode.RemoveChild(understandObject);
                understandObject = moduleNode.SelectSingleNode("Categories");
                if (understandObject != null)
                    moduleNode.RemoveChild(understandObject);
            }

            XmlNode foundNode = doc.SelectSingleNode("//TreeItem");
            if (foundNode != null)
            {
                AddNoCompareOption(doc, foundNode);
                // The image node is found anywhere in the document but removed from the first
                // TreeItem. This requires it to be a direct child of that TreeItem, or RemoveChild
                // throws ArgumentException.
                understandObject = doc.SelectSingleNode("//TreeImageData16x14");
                if (understandObject != null)
                    foundNode.RemoveChild(understandObject);
            }

            ipItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Performs the same steps as ConsumeParameterValues on the same nodes.
        /// </summary>
        public static void ConsumeParameters(ITcSmTreeItem ipItem, XmlDocument doc)
        {
            XmlNode understandObject = null;
            XmlNode moduleNode = doc.SelectSingleNode("//Module");
            if (moduleNode != null)
            {
                understandObject = moduleNode.SelectSingleNode("DataAreas");
                if (understandObject != null)
                    moduleNode.RemoveChild(understandObject);
                understandObject = moduleNode.SelectSingleNode("Interfaces");
                if (understandObject != null)
                    moduleNode.RemoveChild(understandObject);
                understandObject = moduleNode.SelectSingleNode("Categories");
                if (understandObject != null)
                    moduleNode.RemoveChild(understandObject);
            }

            XmlNode foundNode = doc.SelectSingleNode("//TreeItem");
            if (foundNode != null)
            {
                AddNoCompareOption(doc, foundNode);
                understandObject = doc.SelectSingleNode("//TreeImageData16x14");
                if (understandObject != null)
                    foundNode.RemoveChild(understandObject);
            }

            ipItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Leaves the Module children in place, so unlike the two methods above it also passes on
        /// DataArea changes made by AddSymbol or RemoveSymbol.
        /// </summary>
        public static void ConsumeAll(ITcSmTreeItem ipItem, XmlDocument doc)
        {
            XmlNode foundNode = doc.SelectSingleNode("//TreeItem");
            if (foundNode != null)
            {
                AddNoCompareOption(doc, foundNode);
                XmlNode understandObject = doc.SelectSingleNode("//TreeImageData16x14");
                if (understandObject != null)
                    foundNode.RemoveChild(understandObject);
            }
            ipItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Sets NoCompare, ReCalc and SetModifiedFlag to "1" on the given node.
        /// XmlAttributeCollection.Append replaces an attribute of the same name, so calling this
        /// twice does not create duplicates.
        /// </summary>
        private static void AddNoCompareOption(XmlDocument doc, XmlNode node)
        {
            XmlAttribute noComp = doc.CreateAttribute("NoCompare");
            noComp.InnerText = "1";
            node.Attributes.Append(noComp);
            XmlAttribute ReeCalc = doc.CreateAttribute("ReCalc");
            ReeCalc.InnerText = "1";
            node.Attributes.Append(ReeCalc);
            XmlAttribute setModifFlag = doc.CreateAttribute("SetModifiedFlag");
            setModifFlag.InnerText = "1";
            node.Attributes.Append(setModifFlag);
        }

        /// <summary>
        /// Removes the first Value entry and the first Parameter declaration whose Name equals
        /// varName. Either one may be missing. varName is placed inside single quotes in the XPath,
        /// so names must not contain a single quote. The matched nodes must be direct children of
        /// the first ParameterValues and Parameters elements.
        /// </summary>
        public static void RemoveParameter(XmlDocument doc, string varName)
        {
            XmlNode parValues = doc.SelectSingleNode("//ParameterValues");
            XmlNode value = doc.SelectSingleNode("//Value[./Name='" + varName + "']");
            if (value != null)
                parValues.RemoveChild(value);

            XmlNode allPars = doc.SelectSingleNode("//Parameters");
            XmlNode par = doc.SelectSingleNode("//Parameter[./Name='" + varName + "']");
            if (par != null)
                allPars.RemoveChild(par);
        }

        /// <summary>
        /// Adds only the declaration, with base type DWORD. The caller must add a matching Value
        /// entry, as CheckAndIncrementMaxObjects does, before the value helpers can find it.
        /// </summary>
        public static void AddParameterUlong(XmlDocument doc, string varName, ulong ioffs)
        {
            XmlNode allPars = doc.SelectSingleNode("//Parameters");
            XmlNode par = doc.CreateElement("Parameter");

            XmlNode parName = doc.CreateElement("Name");
            parName.InnerText = varName;

            XmlNode baseType = doc.CreateElement("BaseType");
            baseType.InnerText = "DWORD";

            XmlNode ptcID = doc.CreateElement("PTCID");
            // X8 is a minimum width: 0x2E becomes "#x0000002E", while values wider than 32 bits
            // print all their digits.
            ptcID.InnerText = string.Format("#x{0:X8}", ioffs);

            par.AppendChild(parName);
            par.AppendChild(baseType);
            par.AppendChild(ptcID);

            allPars.AppendChild(par);
        }

        /// <summary>
        /// Builds the same three-child declaration as AddParameterUlong, but with base type OTCID.
        /// </summary>
        public static void AddParameterOTCID(XmlDocument doc, string varName, ulong ioffs)
        {
            XmlNode allPars = doc.SelectSingleNode("//Parameters");
            XmlNode par = doc.CreateElement("Parameter");

            XmlNode parName = doc.CreateElement("Name");
            parName.InnerText = varName;

            XmlNode baseType = doc.CreateElement("BaseType");
            baseType.InnerText = "OTCID";

            XmlNode ptcID = doc.CreateElement("PTCID");
            ptcID.InnerText = string.Format("#x{0:X8}", ioffs);

            par.AppendChild(parName);
            par.AppendChild(baseType);
            par.AppendChild(ptcID);

            allPars.AppendChild(par);
        }

        /// <summary>
        /// Builds the same three-child declaration as AddParameterUlong, but with base type BOOL.
        /// </summary>
        public static void AddParameterBool(XmlDocument doc, string varName, ulong ioffs)
        {
            XmlNode allPars = doc.SelectSingleNode("//Parameters");
            XmlNode par = doc.CreateElement("Parameter");

            XmlNode parName = doc.CreateElement("Name");
            parName.InnerText = varName;

            XmlNode baseType = doc.CreateElement("BaseType");
            baseType.InnerText = "BOOL";

            XmlNode ptcID = doc.CreateElement("PTCID");
            ptcID.InnerText = string.Format("#x{0:X8}", ioffs);

            par.AppendChild(parName);
            par.AppendChild(baseType);
            par.AppendChild(ptcID);

            allPars.AppendChild(par);

        }

        /// <summary>
        /// Declares a BYTE array with zero elements and BitSize 0. WriteParameterHexData later sets
        /// Elements and BitSize to the real data length. The children are appended in the order
        /// Name, BaseType, PTCID, ArrayInfo, BitSize.
        /// </summary>
        public static void AddParameterHexBin(XmlDocument doc, string varName, ulong ioffs)
        {

            //<Parameter>
            //  <Name>HexBin</Name>
            //  <BitSize>0</BitSize>
            //  <BaseType GUID="{18071995-0000-0000-0000-000000000001}">BYTE</BaseType>
            //  <PTCID>#x8C600002</PTCID>
            //  <ArrayInfo><LBound>0</LBound><Elements>0</Elements></ArrayInfo>
            //</Parameter>

            XmlNode allPars = doc.SelectSingleNode("//Parameters");
            XmlNode par = doc.CreateElement("Parameter");

            XmlNode parName = doc.CreateElement("Name");
            XmlNode parBitSize = doc.CreateElement("BitSize");
            parBitSize.InnerText = "0";

            XmlAttribute nodeHideSubItems;
            nodeHideSubItems = doc.CreateAttribute("HideSubItems");
            parName.Attributes.Append(nodeHideSubItems);
            // The attribute is created with no value, so its value is set through the collection
            // after it has been appended.
            parName.Attributes["HideSubItems"].Value = "true";

            XmlNode baseType = doc.CreateElement("BaseType");
            XmlAttribute nodeGUIDAttr;
            nodeGUIDAttr = doc.CreateAttribute("GUID");
            nodeGUIDAttr.InnerText = "{18071995-0000-0000-0000-000000000001}";
            baseType.Attributes.Append(nodeGUIDAttr);

            XmlNode ptcID = doc.CreateElement("PTCID");
            XmlNode arrayInfo = doc.CreateElement("ArrayInfo");
            XmlNode parLBound = doc.CreateElement("LBound");
            XmlNode parElements = doc.CreateElement("Elements");

            parName.InnerText = varName;
            baseType.InnerText = "BYTE";
            ptcID.InnerText = string.Format("#x{0:X8}", ioffs);
            parLBound.InnerText = "0";
            parElements.InnerText = "0";

            par.AppendChild(parName);
            par.AppendChild(baseType);
            par.AppendChild(ptcID);
            // ArrayInfo is attached before its LBound and Elements children are added; it is the
            // same node object either way.
            par.AppendChild(arrayInfo);
            par.AppendChild(parBitSize);

            arrayInfo.AppendChild(parLBound);
            arrayInfo.AppendChild(parElements);
            allPars.AppendChild(par);
        }
        /// <summary>
        /// Stores bytes as uppercase hex text in the Value entry's Data child. If Data is missing,
        /// the entry's scalar Value child is removed and an empty Data is added, which turns a
        /// scalar entry into a hex-bin entry. It returns silently when there is no Value entry at
        /// all. Example: {0x41, 0x0A} gives Data "410A", Elements "2" and BitSize "16".
        /// </summary>
        public static void WriteParameterHexData(XmlDocument doc, string varName, byte[] arrData)
        {
            XmlNodeList parData = doc.SelectNodes("//Value[./Name='" + varName + "']/Data");
            XmlNode dataNode;
            if (parData.Count == 0)
            {
                dataNode = doc.SelectSingleNode("//Value[./Name='" + varName + "']");
                if (dataNode == null)
                    return;
                if (dataNode.SelectSingleNode("./Value") != null)
                    dataNode.RemoveChild(dataNode.SelectSingleNode("./Value"));
                dataNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "Data", ""));
                parData = doc.SelectNodes("//Value[./Name='" + varName + "']/Data");
            }

            XmlNodeList arrayElements = doc.SelectNodes("//Parameter[./Name='" + varName + "']/ArrayInfo/Elements");
            XmlNodeList bitSize = doc.SelectNodes("//Parameter[./Name='" + varName + "']/BitSize");

            // All three nodes must be unique. The declaration needs ArrayInfo/Elements and
            // BitSize, as AddParameterHexBin creates them; otherwise nothing is written.
            if ((parData.Count == 1) && (arrayElements.Count == 1) && (bitSize.Count == 1))
            {
                string dataInHexBin = "";

                for (int i = 0; i < arrData.Length; i++)
                {
                    dataInHexBin += string.Format("{0:X2}", arrData[i]);
                }

                parData[0].InnerText = dataInHexBin;
                arrayElements[0].InnerText = arrData.Length.ToString();
                bitSize[0].InnerText = "" + (arrData.Length * 8);
            }
            else
            {
                Trace.WriteLine("XML Error");
            }
        }
        /// <summary>
        /// Writes the decimal text into the entry's nested Value child and needs exactly one match.
        /// </summary>
        public static void WriteParameterValue(XmlDocument doc, string varName, System.UInt16 data)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                par[0].InnerText = data.ToString();
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }
        }

        /// <summary>
        /// Writes the decimal text into the entry's nested Value child and needs exactly one match.
        /// ReadParameterValueUInt32 reads it back.
        /// </summary>
        public static void WriteParameterValue(XmlDocument doc, string varName, System.UInt32 data)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                par[0].InnerText = data.ToString();
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }
        }

        /// <summary>
        /// Writes the decimal text, with a minus sign for negatives, into the nested Value child.
        /// </summary>
        public static void WriteParameterValue(XmlDocument doc, string varName, System.Int32 data)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                par[0].InnerText = data.ToString();
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }
        }
        /// <summary>
        /// Unlike the other overloads, this one writes to the Data node, and it writes hex
        /// text of the node's present length, as ReadParameterValueUInt64 parses that node as hex.
        /// </summary>
        public static void WriteParameterValue(XmlDocument doc, string varName, System.UInt64 data)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Data");

            if (par.Count == 1)
            {
                // The width is taken from the text already there. A 16-character Data
                // "0000000000000010" written with 255 becomes "00000000000000FF". An empty Data
                // gives "X0", which prints the minimum number of digits.
                par[0].InnerText = data.ToString("X" + par[0].InnerText.Length);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }
        }

        public static void WriteParameterValue(XmlDocument doc, string varName, float data)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                // The text follows the current culture, so a decimal comma such as "1,5" is turned
                // into "1.5" to keep the stored form culture-independent.
                par[0].InnerText = data.ToString().Replace(",", ".");
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }
        }

        /// <summary>
        /// The text is stored as given, with no escaping or length check beyond what
        /// XmlNode.InnerText does.
        /// </summary>
        public static void WriteParameterValue(XmlDocument doc, string varName, string data)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                par[0].InnerText = data;
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }

        }

        /// <summary>
        /// If the declaration is still a STRING type, it is replaced by a hex-bin BYTE array at the
        /// same PTCID. The old Value entry is replaced by one holding only a Name, and
        /// WriteParameterHexData then adds and fills its Data child. A declaration that is already
        /// hex-bin is written directly. A Parameter named varName must exist, or parType is null.
        /// </summary>
        public static void WriteParameterStringBinValue(XmlDocument doc, string varName, byte[] strData)
        {
            XmlNode parType;
            parType = doc.SelectSingleNode("//Parameter[./Name='" + varName + "']/BaseType");
            if (parType.InnerText.StartsWith("STRING"))
            {
                XmlNode parPTCID;
                parPTCID = doc.SelectSingleNode("//Parameter[./Name='" + varName + "']/PTCID");
                // "#x8C600002" loses its prefix and is parsed as hex to 0x8C600002, so the new
                // declaration keeps the same PTCID.
                uint ioffs = System.UInt32.Parse(parPTCID.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
                RemoveParameter(doc, varName);
                AddParameterHexBin(doc, varName, ioffs);
                XmlNode values = doc.SelectSingleNode("//ParameterValues");
                XmlNode parValue = doc.CreateElement("Value");
                XmlNode parValName = doc.CreateElement("Name");
                parValName.InnerText = varName;
                parValue.AppendChild(parValName);
                // The new entry has neither Data nor Value, which sends WriteParameterHexData down
                // its path that appends an empty Data node.
                values.AppendChild(parValue);
            }
            WriteParameterHexData(doc, varName, strData);
        }
        /// <summary>
        /// Text whose encoded byte count differs from its character count is stored as hex bytes
        /// instead. With UTF-8, "Café" has 4 characters but 5 bytes, so it goes the hex-bin way,
        /// while plain ASCII text stays a STRING parameter.
        /// </summary>
        public static void WriteParameterStringValue(XmlDocument doc, string varName, string data)
        {
            XmlNodeList par;

            // Only the byte count is compared, not the bytes themselves, so any text that encodes
            // to one byte per character stays on the plain path.
            if (DefaultEncoder.GetBytes(data).Length != data.Length)
            {
                byte[] utf8Data = DefaultEncoder.GetBytes(data);
                WriteParameterStringBinValue(doc, varName, utf8Data);
                return;
            }
            else
            {
                par = doc.SelectNodes("//Value[./Name='" + varName + "']/String");
                XmlNodeList parType;
                parType = doc.SelectNodes("//Parameter[./Name='" + varName + "']/BaseType");
                if (par.Count == 0)
                {
                    XmlNode dataNode;
                    // On this path the Value entry must already exist; dataNode is used without a
                    // null check.
                    dataNode = doc.SelectSingleNode("//Value[./Name='" + varName + "']");
                    dataNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "String", ""));
                    par = doc.SelectNodes("//Value[./Name='" + varName + "']/String");
                }
                if (parType.Count == 1)
                {
                    XmlAttribute parTypeGuid = parType[0].Attributes["GUID"];
                    parType[0].Attributes.Remove(parTypeGuid);
                    // The declared type follows the text length, so "ABC" becomes STRING(3), and
                    // any GUID attribute left from a hex-bin or other type is dropped.
                    parType[0].InnerText = "STRING(" + data.Length + ")";
                }
                if (par.Count == 1)
                {
                    par[0].InnerText = data;
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("XML Error");
                }
            }
        }
        
        /// <summary>
        /// Stores the text uppercased, so "true" becomes "TRUE". bool.Parse in
        /// ReadParameterValueBoolean accepts that form because it ignores case.
        /// </summary>
        public static void WriteParameterEnumValue(XmlDocument doc, string varName, string data)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/EnumText");

            if (par.Count == 1)
            {
                par[0].InnerText = data.ToUpper();
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }
        }

        /// <summary>
        /// Returns false when the entry or its EnumText is missing, and also when several entries
        /// share the name.
        /// </summary>
        public static bool EnumParameterExists(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/EnumText");
            if (par.Count == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Is true only for scalar entries that have a nested Value. A hex-bin entry whose value
        /// sits in Data returns false.
        /// </summary>
        public static bool ValueParameterExists(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");
            if (par.Count == 1)
                return true;
            return false;

        }

        /// <summary>
        /// Counts Value entries with the name whatever their children are, so it is also true for
        /// scalar, enum and string entries.
        /// </summary>
        public static bool HexBinParameterExists(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']");
            if (par.Count == 1)
                return true;
            return false;

        }
        /// <summary>
        /// Returns 0 when the entry is missing or duplicated. Text that is not a number or exceeds
        /// 65535 makes Convert throw instead.
        /// </summary>
        public static System.UInt16 ReadParameterValueUInt16(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                return System.Convert.ToUInt16(par[0].InnerText);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
                return 0;
            }
        }

        /// <summary>
        /// Returns 0 when the entry is missing or duplicated.
        /// </summary>
        public static System.UInt32 ReadParameterValueUInt32(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                if( par[0].InnerText.Contains("-") )
                {
                    // Negative text is read as the two's-complement bit pattern. For example, "-1"
                    // is formatted as hex "FFFFFFFF" and reparsed as 4294967295, and "-2" gives
                    // 4294967294.
                    return System.UInt32.Parse(System.Int32.Parse(par[0].InnerText).ToString("X"), System.Globalization.NumberStyles.HexNumber);
                }
                else
                    return System.Convert.ToUInt32(par[0].InnerText);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
                return 0;
            }
        }
        /// <summary>
        /// Returns 0 when the entry is missing or duplicated. Convert.ToInt32 throws on text that
        /// is not an Int32.
        /// </summary>
        public static System.Int32 ReadParameterValueInt32(XmlDocument doc, string varName)
        {
            int value = 0;
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                value = System.Convert.ToInt32(par[0].InnerText);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }
            return value;
        }

        public static float ReadParameterValueSingle(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

            if (par.Count == 1)
            {
                try
                {
                    // Any parse failure is swallowed and the method returns 0, so a stored 0 and
                    // unreadable text look the same to the caller.
                    return BACnetDefinitions.ParseHelper.ParseSingle(par[0].InnerText);
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
            }
            return 0;
        }

        /// <summary>
        /// Reads the Data child as hex, the form WriteParameterValue(UInt64) writes, so
        /// "00000000000000FF" gives 255. Empty or non-hex text throws.
        /// </summary>
        public static System.UInt64 ReadParameterValueUInt64(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Data");

            if (par.Count == 1)
            {
                return System.UInt64.Parse(par[0].InnerText, System.Globalization.NumberStyles.HexNumber);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
                return 0;
            }
        }

        /// <summary>
        /// Prefers the String child written by WriteParameterStringValue. Otherwise it decodes the
        /// hex bytes that WriteParameterStringBinValue stored, so Data "436166C3A9" with Elements 5
        /// reads back as "Café". If neither form exists, the result is an empty string.
        /// </summary>
        public static string ReadParameterValueString(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/String");

            if (par.Count == 1)
            {
                return par[0].InnerText;
            }
            else
            {
                byte[] dataBytes = XmlHelper.ReadParameterHexData(doc, varName);
                return DefaultEncoder.GetString(dataBytes);
            }
        }

        /// <summary>
        /// The class ID comes from CTCID as hex text or, when CTCID is absent, from the first four
        /// bytes of the CLSID GUID. On a little-endian machine this is the GUID's first group, so
        /// "{12345678-…}" gives 0x12345678, and the low byte 0x78 (120) becomes the object type. A
        /// document with neither node throws.
        /// </summary>
        public static System.UInt16 ReadObjectType(XmlDocument doc)
        {
            XmlNode node = doc.SelectSingleNode("//CTCID");
            uint ctcid = 0;
            if (node != null)
            {
                ctcid = System.UInt32.Parse(node.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else
            {
                node = doc.SelectSingleNode("//CLSID");
                Guid clsid = new Guid(node.InnerText);

                ctcid = System.BitConverter.ToUInt32(clsid.ToByteArray(), 0);
            }

            // Special case if this is a Custom Object
            if ((ctcid == (uint)0x030602FE) || (ctcid == (uint)0x0306FFFF))
            {
                return XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetPropCfg_PropObjectType");
            }

            // normal case (or otherwise buggy case)
            return (ushort)(ctcid & 0xff);
        }

        /// <summary>
        /// Turns the hex text in Data into a dotted ID. Bytes 0–3 become the first four fields, a
        /// literal 1 is the fifth, and byte 5 is the sixth; byte 4 is not read. For example,
        /// "0A0B0C0D0102" gives "10.11.12.13.1.2". Text shorter than 12 characters throws.
        /// </summary>
        public static string ReadParameterNetId(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/Data");

            if (par.Count == 1)
            {
                return String.Format("{0}.{1}.{2}.{3}.1.{4}",
                                    Convert.ToInt64(par[0].InnerText.Substring(0, 2), 16),
                                    Convert.ToInt64(par[0].InnerText.Substring(2, 2), 16),
                                    Convert.ToInt64(par[0].InnerText.Substring(4, 2), 16),
                                    Convert.ToInt64(par[0].InnerText.Substring(6, 2), 16),
                                    Convert.ToInt64(par[0].InnerText.Substring(10, 2), 16)
                                    );
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
                return "0.0.0.0.0.0";
            }
        }

        /// <summary>
        /// Returns an empty string when the entry has no unique EnumText, and
        /// ReadParameterValueBoolean depends on that.
        /// </summary>
        public static string ReadParameterValueEnum(XmlDocument doc, string varName)
        {
            XmlNodeList par = doc.SelectNodes("//Value[./Name='" + varName + "']/EnumText");

            if (par.Count == 1)
            {
                return par[0].InnerText;
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
                return "";
            }
        }

        /// <summary>
        /// A missing value reads as false. Otherwise bool.Parse accepts "true" or "false" in any
        /// case and throws on anything else, such as "1".
        /// </summary>
        public static bool ReadParameterValueBoolean(XmlDocument doc, string varName)
        {
            string enumStr = XmlHelper.ReadParameterValueEnum(doc, varName);
            return (enumStr == "") ? false : bool.Parse(enumStr);
        }

        /// <summary>
        /// Returns a parameter's bytes from either of two stored forms. A scalar entry, one with a
        /// nested Value, is converted from decimal text through an integer type chosen by the
        /// declared element count (8, 4, 3, 2 or 1), in BitConverter's byte order. Otherwise the
        /// Data hex text is split into two-character pairs, one per element. If neither form
        /// applies, it traces and returns an empty array.
        /// </summary>
        public static byte[] ReadParameterHexData(XmlDocument doc, string varName)
        {
            XmlNodeList parData = doc.SelectNodes("//Value[./Name='" + varName + "']/Data");
            XmlNodeList arrayElements = doc.SelectNodes("//Parameter[./Name='" + varName + "']/ArrayInfo/Elements");

            if (arrayElements.Count == 1)
            {
                uint elements = UInt32.Parse(arrayElements[0].InnerText);
                XmlNodeList parVal = doc.SelectNodes("//Value[./Name='" + varName + "']/Value");

                if (parVal.Count > 0)
                {
                    if (elements == 8)
                    {
                        Int64 val = Int64.Parse(parVal[0].InnerText);
                        return BitConverter.GetBytes(val);
                    }

                    if (elements == 4)
                    {
                        // For example, with 4 elements the text "258" gives {0x02, 0x01, 0x00,
                        // 0x00} on a little-endian machine.
                        int val = Int32.Parse(parVal[0].InnerText);
                        return BitConverter.GetBytes(val);
                    }

                    if (elements == 3)
                    {
                        int val = Int32.Parse(parVal[0].InnerText);
                        byte[] result = BitConverter.GetBytes(val);
                        return ArrayHelper.GetArrayHead(result, 3);
                    }

                    if (elements == 2)
                    {
                        UInt16 val = UInt16.Parse(parVal[0].InnerText);
                        return BitConverter.GetBytes(val);
                    }

                    if (elements == 1)
                    {
                        byte val = byte.Parse(parVal[0].InnerText);
                        return BitConverter.GetBytes((Int16)val);
                    }
                }
            }

            // Scalar entries with another element count, such as 6, also fall through to here and
            // need a Data child.
            if ((parData.Count == 1) && (arrayElements.Count == 1))
            {
                string dataInHexBin = parData[0].InnerText;
                uint elements = UInt32.Parse(arrayElements[0].InnerText);
                byte[] dataBytes = new byte[elements];

                // The Data text must hold at least two hex characters per declared element. "410A"
                // with Elements 2 gives {0x41, 0x0A}, while shorter text makes Substring throw.
                for (int i = 0; i < elements; i++)
                {
                    string hexbyte = dataInHexBin.Substring(i * 2, 2);
                    dataBytes[i] = System.Byte.Parse(hexbyte, System.Globalization.NumberStyles.AllowHexSpecifier);
                }

                return dataBytes;
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("XML Error");
                return new byte[0];
            }
        }

        /// <summary>
        /// BOOL counts as a full byte. Any name not listed returns 0, so such a symbol takes no
        /// space and gets no alignment in the data area layout.
        /// </summary>
        public static uint GetBaseTypeBitSize(string symType)
        {
            switch (symType)
            {
                case "BYTE":
                    return 8;
                case "BOOL":
                    return 8;
                case "WORD":
                    return 16;
                case "INT":
                    return 16;
                case "DWORD":
                    return 32;
                case "REAL":
                    return 32;
                case "DINT":
                    return 32;
                case "UDINT":
                    return 32;
                case "UINT":
                    return 16;
                case "SINT":
                    return 8;
                case "USINT":
                    return 8;
            }
            return 0;
        }

        /// <summary>
        /// A snapshot of one Symbol taken while a data area is rebuilt. Its bit offset is not kept,
        /// because AddSymbol recomputes it.
        /// </summary>
        struct SymStruct
        {
            public string name;
            public string typeName;
            public uint bitSize;
        }

        /// <summary>
        /// Returns the symbols in document order. Each Symbol needs Name and BaseType children, or
        /// SelectSingleNode returns null and reading InnerText throws.
        /// </summary>
        private static List<SymStruct> GetSymbols(XmlDocument doc, string areaName)
        {

            System.Collections.Generic.List<SymStruct> structList = new List<SymStruct>();

            XmlNodeList area = doc.SelectNodes("//DataArea[./Name='" + areaName + "']/Symbol");

            if (area.Count > 0)
            {
                for (int i = 0; i < area.Count; i++)
                {
                    SymStruct symS;
                    symS.name = area[i].SelectSingleNode("./Name").InnerText;
                    symS.typeName = area[i].SelectSingleNode("./BaseType").InnerText;
                    symS.bitSize = GetBaseTypeBitSize(symS.typeName);
                    structList.Add(symS);
                }
            }
            return structList;
        }

        /// <summary>
        /// Returns the width of the first symbol with that name, taken from its BaseType. It gives
        /// 0 when the symbol is absent or its type is unknown.
        /// </summary>
        public static uint GetSymbolBitSize(XmlDocument doc, string areaName, string symbolName)
        {
            XmlNodeList area = doc.SelectNodes("//DataArea[./Name='" + areaName + "']/Symbol");

            if (area.Count > 0)
            {
                for (int i = 0; i < area.Count; i++)
                {
                    if (area[i].SelectSingleNode("./Name").InnerText == symbolName)
                    {
                        return GetBaseTypeBitSize(area[i].SelectSingleNode("./BaseType").InnerText);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Throws when no DataArea of that name exists, because dataArea is used without a null
        /// check.
        /// </summary>
        private static void DeleteAllSymbols(XmlDocument doc, string areaName)
        {
            System.Xml.XmlNode dataArea = doc.SelectSingleNode("//DataArea[./Name='" + areaName + "']");
            XmlNodeList area = dataArea.SelectNodes("./Symbol");

            if (area.Count > 0)
            {
                for (int i = 0; i < area.Count; i++)
                {
                    dataArea.RemoveChild(area[i]);
                }
            }
        }

        /// <summary>
        /// Rounds up to the next 2-, 4- or 8-byte boundary and returns the result in bits. At bit 8
        /// (byte 1), a 32-bit symbol moves to (1+3)/4*4*8 = 32. Sizes 8 and 0 are left unaligned.
        /// Any bits below a full byte are dropped first, which has no effect here because every
        /// size from GetBaseTypeBitSize is a multiple of 8.
        /// </summary>
        private static uint AlignBitOffset(uint offs, uint symbolBitSize)
        {
            switch (symbolBitSize)
            {
                case 16:
                    return (uint)((((offs / 8) + 1) / 2) * 2 * 8);
                case 32:
                    return (uint)((((offs / 8) + 3) / 4) * 4 * 8);
                case 64:
                    return (uint)((((offs / 8) + 7) / 8) * 8 * 8);
            }
            return offs;
        }

        /// <summary>
        /// Replays the layout to find where the last symbol ends. For BYTE then DWORD: the BYTE
        /// sits at 0 and the offset becomes 8, the DWORD aligns to 32, and the result is 64.
        /// </summary>
        private static uint NextBitOffs(List<SymStruct> syms)
        {
            uint nBitOffs = 0;
            foreach (SymStruct sym in syms)
            {
                nBitOffs = XmlHelper.AlignBitOffset(nBitOffs, sym.bitSize);
                nBitOffs += sym.bitSize;
            }
            return nBitOffs;
        }


        /// <summary>
        /// Rebuilds the whole area. It snapshots the symbols, deletes them, resets ByteSize, and
        /// re-adds every symbol with a different name through AddSymbol, so the symbols after the
        /// removed one get new, packed offsets. Every symbol with the matching name is dropped.
        /// </summary>
        public static bool RemoveSymbol(XmlDocument doc, string areaName, string symName)
        {
            XmlNode dataArea = null;
            XmlNodeList area = doc.SelectNodes("//DataArea[./Name='" + areaName + "']");
            if (area.Count > 0)
            {
                dataArea = area[0];
            }

            List<SymStruct> structList = GetSymbols(doc, areaName);
            DeleteAllSymbols(doc, areaName);
            // AddSymbol overwrites ByteSize on each call. This reset matters when no symbols
            // remain, so an area emptied of its only symbol ends with ByteSize 0.
            dataArea.SelectSingleNode("./ByteSize").InnerText = "0";
            foreach (SymStruct symS in structList)
            {
                if (symS.name != symName)
                    AddSymbol(doc, areaName, symS.name, symS.typeName);
            }

            return false;
        }

        /// <summary>
        /// Appends the symbol after the existing ones at the next aligned offset and updates
        /// ByteSize. With a BYTE at 0, adding a WORD gives NextBitOffs 8, which aligns to BitOffs
        /// 16, and 32 bits, so ByteSize is 4. It returns false only when the area is missing. The
        /// DataArea must have a ByteSize child.
        /// </summary>
        public static bool AddSymbol(XmlDocument doc, string areaName, string symName, string symType)
        {
            XmlNode dataArea = null;
            XmlNodeList area = doc.SelectNodes("//DataArea[./Name='" + areaName + "']");
            if (area.Count > 0)
            {
                dataArea = area[0];
            }
            else
            {
                return false;
            }

            List<SymStruct> structList = GetSymbols(doc, areaName);

            uint nBitOffs = NextBitOffs(structList);
            nBitOffs = XmlHelper.AlignBitOffset(nBitOffs, XmlHelper.GetBaseTypeBitSize(symType));

            XmlNode newSymbol = doc.CreateNode(XmlNodeType.Element, "Symbol", "");
            XmlNode newSymName = doc.CreateNode(XmlNodeType.Element, "Name", "");
            newSymName.InnerText = symName;
            newSymbol.AppendChild(newSymName);
            XmlNode newSymType = doc.CreateNode(XmlNodeType.Element, "BaseType", "");
            newSymType.InnerText = symType;
            newSymbol.AppendChild(newSymType);
            XmlNode newSymBitOffs = doc.CreateNode(XmlNodeType.Element, "BitOffs", "");
            newSymBitOffs.InnerText = nBitOffs.ToString();
            newSymbol.AppendChild(newSymBitOffs);

            dataArea.AppendChild(newSymbol);
            uint newByteSize = nBitOffs + GetBaseTypeBitSize(symType);
            XmlNode _byteSize = dataArea.SelectSingleNode("./ByteSize");
            // This is a ceiling division from bits to bytes; 33 bits would give 5.
            _byteSize.InnerText = ((newByteSize / 8) + ((newByteSize % 8) != 0 ? 1 : 0)).ToString();
            area = doc.SelectNodes("//DataArea[./Name='" + areaName + "']");
            area[0].InnerXml = dataArea.InnerXml;
            return true;
        }

        /// <summary>
        /// Returns the BitOffs of the first matching symbol, with uint.MaxValue meaning "not found"
        /// because 0 is a valid offset.
        /// </summary>
        public static uint GetSymbolBitOffs(XmlDocument doc, string areaName, string symName)
        {
            XmlNode dataArea = doc.SelectSingleNode("//DataArea[./Name='" + areaName + "']/Symbol[./Name='" + symName + "']");
            if (dataArea != null)
            {
                return uint.Parse(dataArea.SelectSingleNode("./BitOffs").InnerText);
            }

            return uint.MaxValue;
        }

        // Extract TargetName 
        public static string TrimItemName(string tcSmItemName)
        {
            // Cuts the name at the last " (". "Device 1 (BACnet)" becomes "Device 1", and "A (x)
            // (y)" becomes "A (x)". A name without " (" is returned unchanged.
            string name = tcSmItemName.Substring(0, tcSmItemName.Contains(" (") ? tcSmItemName.LastIndexOf(" (") : tcSmItemName.Length);
            return name;
        }

    }

}
