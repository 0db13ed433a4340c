/*
 * Moves BACnet object configuration between a TwinCAT device tree and Engineering-Data-Exchange
 * CSV files, running either direction on a worker thread started by StartImport or StartExport and
 * reporting progress through nLines, nLinesProcessed and a progress text. Import reads the file
 * into EDERow objects and groups consecutive rows by device instance to find or create a server or
 * client. It then builds structured views from '^'-separated keynames and writes properties, state
 * texts and PLC links onto each object. Export walks the tree depth-first into EDERow objects and
 * writes an _EDE.csv file plus _ObjTypes.csv, _Units.csv and, with optional properties,
 * _StateTexts.csv beside it. The static csvColSep is shared by both directions and by EDERow, and
 * import brackets its work with BeforeEdeImport and AfterEdeImport, which change global editor
 * settings and then restore them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet.ExtensionControls;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Ads;
using System.Threading;
using TwinCAT.BACnet.ExtensionHelper;
using System.IO;
using System.Globalization;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.Library
{
    /// <summary>
    /// Runs one EDE import or export as an asynchronous job; the worker thread, m_status and
    /// UpdateStatus are inherited from AsynchronousOperation, and the direction is chosen by
    /// calling StartImport or StartExport after construction.
    /// </summary>
    public class EdeProcessing : AsynchronousOperation
    {
        /// <summary>
        /// One data line of an EDE file: the named fields hold the fixed EDE columns, while
        /// propList holds values that import writes onto object properties and that export emits as
        /// extra columns after the fixed ones.
        /// </summary>
        class EDERow
        {
            /// <summary>
            /// Keyed by property identifier, so each property appears at most once per row; a
            /// second Add for the same key throws, which AddCell's outer catch swallows, dropping
            /// that cell.
            /// </summary>
            public Dictionary<BACnetPropertyIdentifier, string> propList = new Dictionary<BACnetPropertyIdentifier, string>();

            public string keyName;
            public int devObjInst;
            public string objName;
            public ushort objType;
            public int objInst;
            public object description;
            public object presValueDefault;
            public object minPresValue;
            public object maxPresValue;
            public object commandable;
            public object suppCOV;
            public object highLimit;
            public object lowLimit;
            public object stateTextRef;
            public object unitCode;
            public object vendorAddress;

            /// <summary>
            /// Maps one cell to a field by matching the lower-cased column header against fixed
            /// substrings in order, so the first matching branch wins; headers that match none are
            /// tried as a property name. Any parse failure is swallowed and leaves the field at its
            /// default, for example an empty device instance cell leaves devObjInst at 0.
            /// </summary>
            public void AddCell(string colHead, string rowValue)
            {
                try
                {
                    // Contains rather than equality lets "#keyname", the first header cell that
                    // export writes, still match.
                    if (colHead.ToLower().Contains("keyname"))
                    {
                        keyName = rowValue;
                    }
                    else if (colHead.ToLower().Contains("device obj-instance") || colHead.ToLower().Contains("device obj.-instance"))
                    {
                        // Int32.Parse throws on an empty or non-numeric cell; the outer catch
                        // keeps devObjInst at 0.
                        devObjInst = Int32.Parse(rowValue);
                    }
                    else if (colHead.ToLower().Contains("object-name"))
                    {
                        // The name goes into propList so WriteEdeObjectParameter can write it onto
                        // server objects, and into objName for naming and creating tree items; if
                        // Add throws on a duplicate column, objName keeps the earlier value.
                        propList.Add(BACnetPropertyIdentifier.ObjectName, rowValue);
                        objName = rowValue;
                    }
                    else if (colHead.ToLower().Contains("object-type"))
                    {
                        // The object type must fit a ushort (0 to 65535); larger, negative or
                        // empty values throw and leave objType at 0.
                        objType = ushort.Parse(rowValue);
                    }
                    else if (colHead.ToLower().Contains("object-instance"))
                    {
                        objInst = Int32.Parse(rowValue);
                    }
                    else if (colHead.ToLower().Contains("description") && !propList.ContainsKey(BACnetPropertyIdentifier.Description))
                    {
                        propList.Add(BACnetPropertyIdentifier.Description, rowValue);
                        description = rowValue;
                    }
                    else if (colHead.ToLower().Contains("present-value-default"))
                    {
                        propList.Add(BACnetPropertyIdentifier.RelinquishDefault, rowValue);
                        presValueDefault = rowValue;
                    }
                    else if (colHead.ToLower().Contains("min-present-value"))
                    {
                        propList.Add(BACnetPropertyIdentifier.MinPresValue, rowValue);
                        minPresValue = rowValue;
                    }
                    else if (colHead.ToLower().Contains("max-present-value"))
                    {
                        propList.Add(BACnetPropertyIdentifier.MaxPresValue, rowValue);
                        maxPresValue = rowValue;
                    }
                    else if (colHead.ToLower().Contains("commandable") || colHead.ToLower().Contains("settable"))
                    {
                        // Commandable, supports-COV, state-text reference and vendor address stay
                        // in plain fields only and are not copied into propList, so they are not
                        // written as properties directly.
                        commandable = rowValue;
                    }
                    else if (colHead.ToLower().Contains("supports cov"))
                    {
                        suppCOV = rowValue;
                    }
                    else if (colHead.ToLower().Contains("hi-limit"))
                    {
                        propList.Add(BACnetPropertyIdentifier.HighLimit, rowValue);
                        highLimit = rowValue;
                    }
                    else if (colHead.ToLower().Contains("low-limit"))
                    {
                        propList.Add(BACnetPropertyIdentifier.LowLimit, rowValue);
                        lowLimit = rowValue;
                    }
                    else if (colHead.ToLower().Contains("setstate-text-referencetable") || colHead.ToLower().Contains("state-text-reference"))
                    {
                        // The raw cell text is kept; AddStateTextParameter later parses it as the
                        // table number from the _StateTexts file.
                        stateTextRef = rowValue;
                    }
                    else if (colHead.ToLower().Contains("unit-code"))
                    {
                        propList.Add(BACnetPropertyIdentifier.Units, rowValue);
                        unitCode = rowValue;
                    }
                    else if (colHead.ToLower().Contains("vendor-specific-address"))
                    {
                        // Kept as text and split into LINKIN and LINKOUT entries by
                        // ParseVendorAddress during import.
                        vendorAddress = rowValue;
                    }
                    else
                    {
                        // Unknown headers are read as property names; export writes extra columns
                        // by enum name, so those headers parse back here.
                        try
                        {
                            // Reverses the separator swap done on export: with csvColSep ";" a
                            // value written as "{1,2}" becomes "{1;2}" again, otherwise ";" is
                            // turned back into csvColSep.
                            if (csvColSep == ";")
                            {
                                rowValue = rowValue.Replace(",", csvColSep);
                            }
                            else
                            {
                                rowValue = rowValue.Replace(";", csvColSep);
                            }
                            // The header is parsed case-insensitively as a
                            // BACnetPropertyIdentifier name; a header that names no property
                            // throws and the cell is dropped by the inner catch.
                            propList.Add((BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), colHead, true), rowValue);
                        }
                        catch (System.Exception) { }
                    }
                }
                catch (System.Exception) { }
            }

            /// <summary>
            /// Builds one CSV line with csvColSep: five mandatory cells always, then with
            /// bInclOptProps eleven optional cells in the order of the export header, with null
            /// fields left as empty cells, then one cell per addPropList entry.
            /// </summary>
            public string GetEdeRow(bool bInclOptProps, bool bInclAllProps, SortedList<string, BACnetPropertyIdentifier> addPropList)
            {
                // Mandatory cells: keyname, device instance, object name, object type and object
                // instance, joined by four separators.
                string edeRow = keyName + csvColSep + devObjInst.ToString() + csvColSep + objName + csvColSep + objType.ToString() + csvColSep + objInst.ToString();
                // Separator that opens the first optional cell; with ten more trailing separators
                // below, an optional row has 15 separators and 16 cells before any extra
                // properties.
                if (bInclOptProps) edeRow += csvColSep;

                if (bInclOptProps)
                {
                    if (description != null)
                        edeRow += description.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (presValueDefault != null)
                        edeRow += presValueDefault.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (minPresValue != null)
                        edeRow += minPresValue.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (maxPresValue != null)
                        edeRow += maxPresValue.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (commandable != null)
                        edeRow += commandable.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (suppCOV != null)
                        edeRow += suppCOV.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (highLimit != null)
                        edeRow += highLimit.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (lowLimit != null)
                        edeRow += lowLimit.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (stateTextRef != null)
                        edeRow += stateTextRef.ToString();
                    edeRow += csvColSep;
                }

                if (bInclOptProps)
                {
                    if (unitCode != null)
                        edeRow += unitCode.ToString();
                    edeRow += csvColSep;
                }

                // The vendor address is the last optional cell and gets no trailing separator,
                // because each extra-property cell below brings its own leading separator.
                if (bInclOptProps && vendorAddress != null)
                {
                    edeRow += vendorAddress.ToString();
                }

                // Iterates the sorted list values, so extra cells come in the same name order as
                // the header that ExportEde writes from the same list; this loop runs even without
                // bInclOptProps, but the list is then empty in ExportEde.
                foreach (BACnetPropertyIdentifier addProp in addPropList.Values)
                {
                    if (propList.ContainsKey(addProp))
                    {
                        edeRow += csvColSep + propList[addProp];
                    }
                    else
                    {
                        // A row without this property still gets an empty cell so later columns
                        // stay aligned with the header.
                        edeRow += csvColSep;
                    }
                }

                return edeRow;
            }
        }

        /// <summary>
        /// Column separator taken from the current culture's list separator, for example "," under
        /// en-US; it is static and public, so every instance and EDERow share it, and export writes
        /// with it while import detects its own split character per file.
        /// </summary>
        public static string csvColSep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        /// <summary>
        /// Progress counters read by GetProgress: nLines is the expected total and nLinesProcessed
        /// is increased per handled row or exported object.
        /// </summary>
        public uint nLines = 0;
        public uint nLinesProcessed = 0;
        /// <summary>
        /// Status text read through GetCurProgressText and overwritten by the worker thread as rows
        /// are processed.
        /// </summary>
        private string m_curProgressTxt = "Preparing EDE processing...";
        private ITcSmTreeItem m_ipServer;
        private ITcSysManager2 m_ipSysMan;
        private ITcSmTreeItem m_ipDevice;
        private string m_fileName;
        private bool m_bInclOptProps;
        private bool m_bOnlineMode;
        private bool m_bWriteLimits;
        private bool m_bInclLinkInfo;
        private bool m_bInclAllProps;
        private bool m_bInclSvObjects;
        private bool m_bExclPlcLinks;
        /// <summary>
        /// Set by the caller before StartExport; when true each exported keyname is the tree path
        /// below m_ipServer instead of the item's own name.
        /// </summary>
        public bool bCreateStructKeys;
        /// <summary>
        /// Revision read from the device configuration at construction; import sets remote object
        /// name and description only when it is above 0x06.
        /// </summary>
        public uint m_rev;
        private TreeItemNameMode oldNamingMode;
        /// <summary>
        /// Next candidate instance number for structured views created during import; it starts at
        /// 0 and keeps rising across keynames and devices of this run.
        /// </summary>
        private uint curSvId;
        /// <summary>
        /// Empty until BeforeEdeImport saves the current target net id; AfterEdeImport restores the
        /// net id only when this is non-empty.
        /// </summary>
        private string oldNetId = "";

        /// <summary>
        /// Contruktor to prepare the EDE asynchronous operation for EDE import
        /// </summary>
        /// <param name="ipDevice">the TwinCAT TreeItem of the BACnet server where the EDE rows are written onto</param>
        /// <param name="fileName">the filename of the EDE file to import</param>
        public EdeProcessing(ITcSmTreeItem ipDevice, ITcSmTreeItem ipServer, ITcSysManager2 ipSysMan, string fileName, bool bInclOptProps, bool bOnlineMode, bool bWriteLimits, bool bInclLinkInfo, bool bInclAllProps)
        {
            // Import setup: structured-view and PLC-link export options are fixed to false here,
            // since only export reads them.
            m_ipDevice = ipDevice;
            m_ipServer = ipServer;
            m_ipSysMan = ipSysMan;
            m_fileName = fileName;
            m_bInclOptProps = bInclOptProps;
            m_bOnlineMode = bOnlineMode;
            m_bWriteLimits = bWriteLimits;
            m_bInclLinkInfo = bInclLinkInfo;
            m_bInclAllProps = bInclAllProps;
            m_bInclSvObjects = false;
            m_bExclPlcLinks = false;

            // The device configuration is read at construction, so ipDevice must already be a
            // valid tree item when the job is created.
            XmlDocument doc = BACnetExtension.GetXml(m_ipDevice);
            m_rev = BACnetDescription.GetRevision(doc);

        }

        /// <summary>
        /// Contruktor to prepare the EDE asynchronous operation for EDE export
        /// </summary>
        public EdeProcessing(ITcSmTreeItem ipDevice, ITcSmTreeItem ipServer, ITcSysManager2 ipSysMan, string fileName, bool bInclOptProps, bool bOnlineMode, bool bWriteLimits, bool bInclLinkInfo, bool bInclAllProps, bool bExclPlcLinks, bool bInclSvObjects)
        {
            // Export setup; identical to the import constructor except that bExclPlcLinks and
            // bInclSvObjects come from the caller.
            m_ipDevice = ipDevice;
            m_ipServer = ipServer;
            m_ipSysMan = ipSysMan;
            m_fileName = fileName;
            m_bInclOptProps = bInclOptProps;
            m_bOnlineMode = bOnlineMode;
            m_bWriteLimits = bWriteLimits;
            m_bInclLinkInfo = bInclLinkInfo;
            m_bInclAllProps = bInclAllProps;
            m_bInclSvObjects = bInclSvObjects;
            m_bExclPlcLinks = bExclPlcLinks;

            XmlDocument doc = BACnetExtension.GetXml(m_ipDevice);
            m_rev = BACnetDescription.GetRevision(doc);

        }

        public override byte GetProgress()
        {
            // Percentage from the counters: 0 while waiting, 100 once done, otherwise
            // nLinesProcessed * 100 / nLines, for example 37 of 200 gives 18.
            if (m_status == AsyncStatus.Waiting) return 0;
            if (IsDone()) return 100;
            
            // Equal counters, including 0 of 0 before any rows are counted, return 100, which also
            // avoids dividing by zero.
            if (nLines == nLinesProcessed) return 100;
            else return (byte)(nLinesProcessed * 100 / nLines);
        }

        /// <summary>
        /// Starts the processing of the asynchronous operation
        /// </summary>
        public void StartImport()
        {
            // ImportEde runs on a new thread stored in the inherited m_thread, so the caller
            // returns at once and polls GetProgress and GetCurProgressText.
            m_thread = new System.Threading.Thread(this.ImportEde);
            m_thread.Start();
        }

        /// <summary>
        /// Starts the processing of the asynchronous operation
        /// </summary>
        public void StartExport()
        {
            // Same pattern as StartImport, with ExportEde as the thread body.
            m_thread = new System.Threading.Thread(this.ExportEde);
            m_thread.Start();
        }

        public string GetCurProgressText()
        {
            return m_curProgressTxt;
        }

        #region Import methods        

        /// <summary>
        /// Gets an existing client or server with the defineid deviceId or creates a new one
        /// </summary>
        /// <param name="ipDevice">the TwinCAT device to add the client to</param>
        /// <param name="deviceId">the BACnet device id if the client to search for</param>
        private ITcSmTreeItem GetOrCreateClient(ITcSmTreeItem ipDevice, int deviceId)
        {
            // Scans direct children in order and returns the first one whose XML marks it as a
            // client with the given bacNetId; only when none matches is a new client created, so
            // repeated calls for one id reuse the same item.
            XmlDocument xml = new XmlDocument();
            for (int i = 0; i < ipDevice.ChildCount; i++)
            {
                // The loop index is zero-based while get_Child is called with i + 1, so children
                // are addressed from 1 to ChildCount.
                ITcSmTreeItem ipChild = ipDevice.get_Child(i + 1);
                string sXmlChild = ipChild.ProduceXml(true);
                // One XmlDocument is reused; LoadXml replaces its whole content for each child.
                xml.LoadXml(sXmlChild);
                if (BACnetExtension.IsClient(xml) && ExtensionHelper.XmlHelper.ReadParameterValueInt32(xml, "BACnetClientConfiguration.bacNetId") == deviceId)
                {
                    return ipChild;
                }
            }
            
            return BACnetDeviceConfiguration.CreateBACnetClient(ipDevice, deviceId);
        }

        /// <summary>
        /// Gets an existing client or server with the defineid deviceId or creates a new one
        /// </summary>
        /// <param name="ipDevice">the TwinCAT device to add the server to</param>
        /// <param name="deviceId">the BACnet device id if the server to search for</param>
        private ITcSmTreeItem GetOrCreateServer(ITcSmTreeItem ipDevice, int deviceId)
        {
            // Same search as GetOrCreateClient, but matches only children marked as server by
            // BACnetServerConfiguration.bacNetId before creating a new server.
            XmlDocument xml = new XmlDocument();
            for (int i = 0; i < ipDevice.ChildCount; i++)
            {
                ITcSmTreeItem ipChild = ipDevice.get_Child(i + 1);
                string sXmlChild = ipChild.ProduceXml(true);
                xml.LoadXml(sXmlChild);
                if (BACnetExtension.IsServer(xml) && ExtensionHelper.XmlHelper.ReadParameterValueInt32(xml, "BACnetServerConfiguration.bacNetId") == deviceId)
                {
                    return ipChild;
                }
            }

            return BACnetDeviceConfiguration.CreateBACnetServer(ipDevice, deviceId);
        }     

        /// <summary>
        /// Counts a specific char inside a string
        /// </summary>
        /// <param name="s">the string to process</param>
        /// <param name="c">the char do search for</param>
        /// <remarks>Used to detect separator chars for splitting of csv files</remarks>
        private int CountChars(string s, char c)
        {
            // Linear count of one character, used by ImportEde to compare how often each candidate
            // separator appears in the header row.
            int counter = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == c) counter++;
            }
            return counter;
        }

        /// <summary>
        /// Reads the State Texts from a file
        /// </summary>
        /// <param name="fileName">name of the EDE file which shall be imported</param>
        /// <param name="colSep">utilized column separator</param>
        private Dictionary<int, List<string>> ReadStateTexts(string fileName, char colSep)
        {
            // Loads the companion state-text file into a map from reference number to its texts in
            // column order; a missing file or any read error yields whatever was collected before
            // the failure, possibly an empty map.
            Dictionary<int, List<string>> stateTexts = new Dictionary<int, List<string>>();
            try
            {
                // Derives the companion name by removing "_EDE.csv" or ".csv" and appending
                // "_StateTexts.csv": both "plant_EDE.csv" and "plant.csv" give
                // "plant_StateTexts.csv".
                fileName = fileName.Replace("_EDE.csv", "").Replace(".csv", "") + "_StateTexts.csv";
                // The second argument enables encoding detection from a byte order mark, matching
                // the UTF-8 files that export writes.
                StreamReader sr = new StreamReader(fileName, true);
                while (!sr.EndOfStream)
                {
                    string s = sr.ReadLine();
                    string[] r = s.Split(new char[] { colSep, '\n' });
                    int i = 0;
                    // Lines whose first cell is not an integer, such as the '#' header and trailer
                    // lines, are skipped; a repeated reference number makes Add throw, which ends
                    // reading.
                    if (Int32.TryParse(r[0], out i))
                    {
                        stateTexts.Add(i, new List<string>());
                        for (int j = 1; j < r.Length; j++)
                        {
                            // Empty cells are skipped so padding separators added by
                            // EqualizeStateTexts do not become states: "4;Off;On;;;" yields
                            // ["Off","On"].
                            if(r[j] != "")
                                stateTexts[i].Add(r[j]);
                        }
                    }
                }
                sr.Close();
            }
            catch (System.Exception)
            { 
            }
            return stateTexts;
        }

        /// <summary>
        /// Adds State Text handling to the EDE import for Binar and Multistate objects
        /// </summary>
        /// <param name="edeRow">the row to write</param>
        /// <param name="objType">the type of the object the row belongs to</param>
        private void AddStateTextParameter(EDERow edeRow, BACnetObjectType objType, Dictionary<int, List<string>> stateTexts)
        {
            // Resolves the row's state-text reference into properties: binary objects get
            // InactiveText and ActiveText from a table of exactly two texts, multistate objects
            // get StateText as a braced list; other types and unresolved references add nothing.
            if (objType == BACnetObjectType.BinaryInput || objType == BACnetObjectType.BinaryOutput || objType == BACnetObjectType.BinaryValue)
            {
                if (edeRow.stateTextRef != null)
                {
                    int tableRef = 0;
                    // The reference is the raw cell text from AddCell; an empty or non-numeric
                    // cell fails TryParse and is ignored.
                    if (Int32.TryParse((string)edeRow.stateTextRef, out tableRef))
                    {
                        if (stateTexts.ContainsKey(tableRef) && stateTexts[tableRef].Count == 2)
                        {
                            // Index 0 is the inactive text and index 1 the active text, the column
                            // order export writes ("Text 1 or Inactive-Text", "Text 2 or
                            // Active-Text").
                            edeRow.propList.Add(BACnetPropertyIdentifier.ActiveText, stateTexts[tableRef][1]);
                            edeRow.propList.Add(BACnetPropertyIdentifier.InactiveText, stateTexts[tableRef][0]);
                        }
                    }
                }
            }

            if (objType == BACnetObjectType.MultiStateInput || objType == BACnetObjectType.MultiStateOutput || objType == BACnetObjectType.MultiStateValue)
            {
                if (edeRow.stateTextRef != null)
                {
                    int tableRef = 0;
                    if (Int32.TryParse((string)edeRow.stateTextRef, out tableRef))
                    {
                        if (stateTexts.ContainsKey(tableRef))
                        {
                            // Joins the texts as "{a;b;c}": table ["Off","Low","High"] gives
                            // "{Off;Low;High}", and an empty table gives "{}".
                            string stateTextTable = "{";
                            foreach (string stateText in stateTexts[tableRef])
                            {
                                stateTextTable += stateText + ";";
                            }
                            stateTextTable = stateTextTable.TrimEnd(new char[] { ';' }) + "}";
                            edeRow.propList.Add(BACnetPropertyIdentifier.StateText, stateTextTable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the parameters of a BACnet object which are read from the EDE file (Description, Units, etc)
        /// </summary>
        /// <param name="doc">The xml document of the configuration of the TwinCAT object</param>
        /// <param name="bacObj">The TwinCAT object</param>
        /// <param name="edeRow">the values read from the EDE file</param>
        /// <param name="objType">The object type</param>
        private void WriteEdeObjectParameter(XmlDocument doc, ITcSmTreeItem bacObj, EDERow edeRow, BACnetObjectType objType)
        {
            // Writes each row value onto the object's offline configuration in doc: for every
            // property the type supports offline and the row carries with non-empty text, the text
            // goes through an offline property-grid handler and is committed into doc; the caller
            // must consume doc afterwards.
            BACnetObjectProperties gridHandler = new BACnetOfflineObjectProperties();
            gridHandler.objType = (ushort)objType;
            gridHandler._ipTreeItem = bacObj;
            gridHandler.bIsRemoteObj = false;

            // Initialised with this object's doc before SupportedOfflineProps is enumerated, the
            // same pairing used by the offline branch of WriteEdeRows.
            ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objType, false);
            foreach (BACnetPropertyIdentifier propId in ObjectDescriptions.SupportedOfflineProps(objType, false))
            {
                if (edeRow.propList.ContainsKey(propId))
                {
                    PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)propId);
                    PropertyGridEntry propEntry = new PropertyGridEntry(propDesc.propName, (uint)propDesc.propType, propDesc.propType.ToString(), null);
                    
                    propEntry.eDesc = propDesc;
                    // An empty cell leaves the configured value as it is.
                    if (edeRow.propList[propId] != "")
                    {
                        // Failures are caught per property, so one bad value does not stop the
                        // remaining properties.
                        try
                        {
                            // A dynamic property that is disabled in doc is enabled first so the
                            // written value has a target.
                            if(PropertyDescriptions.IsDynamicProperty(objType, propId) && PropertyDescriptions.IsPropertyDisabled(doc, propId))
                                PropertyDescriptions.EnableProperty(doc, objType, propId);

                            // The entry is seeded with the row's object name for ObjectName and
                            // with the current configured value for every other property, before
                            // WriteGridData receives the row text.
                            if (propId == BACnetPropertyIdentifier.ObjectName)
                                propEntry.propValue = edeRow.propList[propId];
                            else
                                propEntry.propValue = BACnetObjectConfiguration.ReadProperty(doc, propId);
                            gridHandler.WriteGridData(propEntry, edeRow.propList[propId]);
                            gridHandler.CommitOfflineData(propDesc, propEntry, doc);
                        }
                        catch (System.Exception) 
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Is to be called before EDE processing
        /// </summary>
        private void BeforeEdeImport()
        {
            // Prepares the tree for bulk creation: turns off the extension's object-id, max-object
            // and general checks, disables recalculation, swaps the target net id for a fixed one
            // and switches tree naming to NONE while saving the old net id and mode. A failing
            // step skips the later ones, and AfterEdeImport undoes the changes.
            try
            {
                // These flags are static on ExtensionCtrl, so they affect every user of the class
                // in the process until AfterEdeImport clears them.
                ExtensionCtrl.skipObjIdChecks = true;
                ExtensionCtrl.skipMaxObjCheck = true;
                ExtensionCtrl.skipChecks = true;

                ExtHelper.DisableRecalc(m_ipDevice);

                oldNetId = m_ipSysMan.GetTargetNetId();
                m_ipSysMan.SetTargetNetId("255.255.255.255.255.255");

                // Saved before changing so AfterEdeImport can reapply the user's naming mode.
                oldNamingMode = TreeItemNaming.treeNameMode;
                if (oldNamingMode != TreeItemNameMode.NONE)
                {
                    TreeItemNaming.SetAndApplyNamingMode(m_ipDevice, TreeItemNameMode.NONE);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Is to be called after EDE processing
        /// </summary>
        private void AfterEdeImport()
        {
            // Undoes BeforeEdeImport: re-enables recalculation and the checks, restores the saved
            // net id, adjusts the device's maximum object count and reapplies the saved naming
            // mode; all steps share one try, so a failure skips the rest.
            try
            {
                ExtHelper.EnableRecalc(m_ipDevice);

                ExtensionCtrl.skipObjIdChecks = false;
                ExtensionCtrl.skipMaxObjCheck = false;
                ExtensionCtrl.skipChecks = false;
                
                // Empty oldNetId means BeforeEdeImport never saved one, so the fixed net id is
                // left in place.
                if (oldNetId != "")
                {
                    m_ipSysMan.SetTargetNetId(oldNetId);
                }

                XmlHelper.CheckAndIncrementMaxObjectsDev(m_ipDevice);

                // Applied even when the saved mode was already NONE.
                TreeItemNaming.SetAndApplyNamingMode(m_ipDevice, oldNamingMode);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The main processing method of EDE import
        /// </summary>
        public void ImportEde()
        {
            try
            {
                // Must precede any tree changes; the matching AfterEdeImport runs in the finally
                // block, whatever happens in between.
                BeforeEdeImport();

                List<EDERow> edeRows = null;
                string[] edeCols = null;

                XmlDocument xmlDoc = new XmlDocument();
                bool bClientMode = true;
                // The local server's id decides per device group whether rows go onto the server
                // or onto a client; with no server, serverId stays -1 and every group becomes a
                // client.
                ITcSmTreeItem ipServer = BACnetExtension.GetServer(m_ipDevice);
                int serverId = -1;
                if (ipServer != null)
                    serverId = (int)BACnetServerConfiguration.GetBACnetId(BACnetExtension.GetXml(ipServer));

                // Makes the state-text file load once, on the first row group that maps to the
                // server; client groups never read it.
                bool bFirstRow = true;

                //read EDE file
                StreamReader sr = new StreamReader(m_fileName, true);

                // Default separator is the first character of the culture list separator, refined
                // from the header row below.
                char colSep = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];

                while (!sr.EndOfStream)
                {
                    string rowEntry = sr.ReadLine();

                    // The first line containing "keyname" in any case becomes the header, even
                    // when it starts with '#' as export writes it; lines before it are ignored.
                    if (rowEntry.ToLower().Contains("keyname") && edeCols == null)
                    {
                        // Picks the most frequent of ',', ';' and tab in the header, keeping the
                        // earlier candidate on ties: with culture "," the header "#keyname;device
                        // obj.-instance;object-name" gives ';' with two hits against none.
                        if (CountChars(rowEntry, ',') > CountChars(rowEntry, colSep))
                            colSep = ',';
                        if (CountChars(rowEntry, ';') > CountChars(rowEntry, colSep))
                            colSep = ';';
                        if (CountChars(rowEntry, '\t') > CountChars(rowEntry, colSep))
                            colSep = '\t';

                        edeRows = new List<EDERow>();
                        edeCols = rowEntry.Split(new char[] { colSep, '\n' });
                    }
                    else if (edeCols != null && !rowEntry.StartsWith("#"))
                    {
                        string[] cells = rowEntry.Split(new char[] { colSep, '\n' });

                        EDERow edeRow = new EDERow();
                        // Cells beyond the header width are ignored, and a short row leaves its
                        // missing fields at their defaults.
                        for (int i = 0; i < Math.Min(cells.Length, edeCols.Length); i++)
                        {
                            edeRow.AddCell(edeCols[i], cells[i]);
                        }
                        edeRows.Add(edeRow);
                    }
                }
                sr.Close();

                // No header found: nothing is changed, and the finally block still reports
                // completion and runs AfterEdeImport.
                if (edeRows == null)
                {
                    //no correct EDE rows found
                    return;
                }

                // Set before switching to Processing so GetProgress has a total; rows without
                // keyname are never counted, so nLinesProcessed can end below nLines.
                nLines = (uint)edeRows.Count;
                UpdateStatus(AsyncStatus.Processing);

                ITcSmTreeItem clientServer = null;
                Dictionary<BACnetObjectIdentifier, ITcSmTreeItem> objList = new Dictionary<BACnetObjectIdentifier, ITcSmTreeItem>();
                Dictionary<string, ITcSmTreeItem> nameList = new Dictionary<string, ITcSmTreeItem>();
                Dictionary<int, List<string>> stateTexts = new Dictionary<int, List<string>>();
                ExtensionCtrl.skipMaxObjCheck = true;
                for (int i = 0; i < edeRows.Count; i++)
                {
                    // A new device group starts whenever the device instance differs from the
                    // previous row, so rows of one device should be contiguous; interleaved
                    // devices are found again by GetOrCreate instead of duplicated.
                    if (i == 0 || edeRows[i].devObjInst != edeRows[i - 1].devObjInst)
                    {
                        // A row whose device instance equals the local server's id configures the
                        // server; any other instance configures a client with that id.
                        if (ipServer != null && serverId == edeRows[i].devObjInst)
                        {
                            bClientMode = false;
                            clientServer = GetOrCreateServer(m_ipDevice, edeRows[i].devObjInst);
                            if (bFirstRow)
                            {
                                stateTexts = ReadStateTexts(m_fileName, colSep);
                                bFirstRow = false;
                            }
                        }
                        else
                        {
                            clientServer = GetOrCreateClient(m_ipDevice, edeRows[i].devObjInst);
                            bClientMode = true;
                        }

                        // Lookup caches are rebuilt from the current tree for each device group:
                        // objList by object identifier and nameList by object name, first
                        // occurrence winning on duplicates.
                        objList = new Dictionary<BACnetObjectIdentifier, ITcSmTreeItem>();
                        nameList = new Dictionary<string, ITcSmTreeItem>();
                        TreeItemHelper tiHelper = new TreeItemHelper();
                        tiHelper.InitObjTree(clientServer);
                        foreach (BACnetObjectInfo info in tiHelper.m_objList)
                        {
                            if (!objList.ContainsKey(info.objId)) objList.Add(info.objId, info.ipItem);
                            if (!nameList.ContainsKey(info.objName)) nameList.Add(info.objName, info.ipItem);
                        }
                    }

                    // Rows with no keyname are skipped entirely and do not advance the progress
                    // counter.
                    if (edeRows[i].keyName != null && edeRows[i].keyName != "")
                    {
                        ITcSmTreeItem ipTargetItem = null;
                        string objName = edeRows[i].objName;
                        // Identifier built from the row's type and instance; it is the second
                        // lookup key and is written onto server objects.
                        BACnetObjectIdentifier objId = new BACnetObjectIdentifier(edeRows[i].objType, (uint)edeRows[i].objInst);

                        // A Device row maps to the first child of the client or server, which is
                        // renamed when the row has an object name.
                        if (edeRows[i].objType == (ushort)BACnetObjectType.Device)
                        {
                            ipTargetItem = clientServer.get_Child(1);

                            if (edeRows[i].objName != null && edeRows[i].objName != "")
                                ipTargetItem.Name = edeRows[i].objName;
                        }
                        else if (edeRows[i].keyName != null && nameList.ContainsKey(edeRows[i].keyName))
                        {
                            ipTargetItem = nameList[edeRows[i].keyName];
                        }
                        else if (objList.ContainsKey(objId))
                        {
                            ipTargetItem = objList[objId];
                        }
                        else
                        {
                            // Creates or finds the structured views for a multi-part keyname; for
                            // "Hall^Zone1^Temp" objName is replaced by "Temp", while a single-part
                            // keyname keeps the row's object name.
                            ITcSmTreeItem ipView = GetOrCreateViewItem(clientServer, edeRows[i].keyName, bClientMode, objList, ref objName);

                            if (bClientMode)
                            {
                                // A client object is created with a name only when the name is
                                // non-empty; otherwise only type and instance are passed.
                                if (edeRows[i].objName != null && edeRows[i].objName != "")
                                {
                                    ipTargetItem = BACnetClientConfiguration.CreateRemoteObject(ipView, objId.GetObjType(), objId.GetInstanceId(), objName);
                                    ipTargetItem.Name = objName;
                                }
                                else
                                {
                                    ipTargetItem = BACnetClientConfiguration.CreateRemoteObject(ipView, objId.GetObjType(), objId.GetInstanceId());
                                }
                            }
                            else
                            {
                                // On the server a null name falls back to creation by instance; an
                                // empty but present name still takes the named path, whose
                                // instance is set by the identifier write further down.
                                if (edeRows[i].objName != null)
                                {
                                    ipTargetItem = BACnetServerConfiguration.CreateObject(ipView, objId.GetObjType(), objName);
                                    ipTargetItem.Name = objName;
                                }
                                else
                                {
                                    ipTargetItem = BACnetServerConfiguration.CreateObject(ipView, objId.GetObjType(), objId.GetInstanceId());
                                }
                            }
                        }

                        // Set the object name and description of the remote device object           
                        xmlDoc = BACnetExtension.GetXml(ipTargetItem);
                        // Re-read after creation so the edits start from the item's current
                        // configuration.
                        if (bClientMode)
                        {
                            if (m_rev > 0x06)
                            {
                                if(edeRows[i].objName != null)
                                    BACnetObjectConfiguration.SetRemoteObjectName(xmlDoc, objName);

                                // Only a non-empty string description is written onto the remote
                                // object.
                                if (edeRows[i].description != null && edeRows[i].description is string)
                                {
                                    string description = (string)edeRows[i].description;
                                    if(description != "")
                                        BACnetObjectConfiguration.SetRemoteObjectDescription(xmlDoc, (string)edeRows[i].description);
                                }
                            }
                        }
                        else 
                        {
                            // Server objects get the identifier from the file, so the instance
                            // matches the EDE row even when the object was created by name.
                            ExtensionHelper.XmlHelper.WriteParameterValue(xmlDoc, "TcIoBACnetPropCfg_PropObjectIdentifier", objId.objId);

                            // State Text handling
                            AddStateTextParameter(edeRows[i], objId.GetObjType(), stateTexts);

                            WriteEdeObjectParameter(xmlDoc, ipTargetItem, edeRows[i], objId.GetObjType());
                        }
                        // Pushes the edited XML back into the tree item; the link handling below
                        // re-reads the XML afterwards.
                        ExtensionHelper.XmlHelper.ConsumeParameterValues(ipTargetItem, xmlDoc); 

                        // Set the link information for the remote device object
                        if (edeRows[i].vendorAddress != null)
                        {
                            xmlDoc = BACnetExtension.GetXml(ipTargetItem);
                            string[] links = ParseVendorAddress((string)edeRows[i].vendorAddress);
                            for (int j = 0; j < links.Length; j++)
                            {
                                try
                                {
                                    if (links[j].Contains("LINKIN"))
                                    {
                                        // Entry format is "LINKIN:<property>:<tree path>"; the
                                        // path in the third part is trimmed of the trailing space
                                        // and newline left by ParseVendorAddress.
                                        string[] linkInParams = links[j].Split(new char[] { ':' });
                                        linkInParams[2] = linkInParams[2].TrimEnd(new char[] { ' ', '\n' });
                                        // The property part must match a BACnetPropertyIdentifier
                                        // name exactly, since this parse is case-sensitive, unlike
                                        // AddCell.
                                        BACnetPropertyIdentifier propId = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), linkInParams[1]);
                                        PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc((uint)propId);

                                        // Input links are created only for properties that the
                                        // descriptor reports as process input data for this object
                                        // type and mode.
                                        if (eDesc.isProcessInData(edeRows[i].objType, bClientMode))
                                        {
                                            // The link source is resolved by tree path; its XML
                                            // provides the LinkedWith entries and the variable bit
                                            // size used below.
                                            ITcSmTreeItem ipItem = m_ipSysMan.LookupTreeItem(linkInParams[2]);

                                            string sXmlPLC = ipItem.ProduceXml(false);
                                            XmlDocument xmlPLC = new XmlDocument();
                                            xmlPLC.LoadXml(sXmlPLC);

                                            bool bPerformLink = true;
                                            string symbolName = eDesc.propName;

                                            // An inactive input symbol is added first and its
                                            // returned name is used for the link; for an active
                                            // one, existing LinkedWith entries are checked so the
                                            // same link is not created twice.
                                            if (!BACnetObjectConfiguration.IsPropProcessInputDataActive(xmlDoc, propId, bClientMode))
                                            {
                                                BACnetObjectConfiguration.RemotePdCfg config = new BACnetObjectConfiguration.RemotePdCfg();
                                                symbolName = BACnetObjectConfiguration.AddInputSymbol(xmlDoc, (ushort)propId, edeRows[i].objType, bClientMode, config);
                                                ExtensionHelper.XmlHelper.ConsumeAll(ipTargetItem, xmlDoc);
                                            }
                                            else
                                            {
                                                XmlNodeList nodes = xmlPLC.SelectNodes("//LinkedWith");
                                                foreach (XmlNode node in nodes)
                                                {
                                                    if (node.InnerText == ipTargetItem.PathName + "^Inputs^" + symbolName)
                                                        bPerformLink = false;
                                                }
                                            }

                                            // Create a PLC link only if it doesn't exist yet
                                            if (bPerformLink)
                                            {
                                                // Links the smaller of the PLC variable's bit size
                                                // and the symbol's bit size, for example 32 and 16
                                                // give 16.
                                                int linkSize = Int32.Parse(xmlPLC.SelectSingleNode("/TreeItem/VarDef/VarBitSize").InnerText);
                                                int reqBitSize = (int)ExtensionHelper.XmlHelper.GetSymbolBitSize(xmlDoc, "Inputs", symbolName);
                                                linkSize = Math.Min(linkSize, reqBitSize);
                                                m_ipSysMan.LinkVariables(linkInParams[2], ipTargetItem.PathName + "^Inputs^" + symbolName, 0, 0, linkSize);
                                            }
                                        }
                                    }

                                    else if (links[j].Contains("LINKOUT"))
                                    {
                                        string[] linkOutParams = links[j].Split(new char[] { ':' });
                                        linkOutParams[2] = linkOutParams[2].TrimEnd(new char[] { ' ', '\n' });
                                        BACnetPropertyIdentifier propId = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), linkOutParams[1]);
                                        PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc((uint)propId);

                                        // Output links require process output data, except that a
                                        // present-value priority property on a commandable object
                                        // also qualifies.
                                        bool bProcessInData = eDesc.isProcessOutData(edeRows[i].objType, bClientMode);
                                        if (PropertyDescriptions.IsPresentValuePriority((uint)propId) && eDesc.isCommandable(edeRows[i].objType))
                                            bProcessInData = true;

                                        if (bProcessInData)
                                        {
                                            ITcSmTreeItem ipItem = m_ipSysMan.LookupTreeItem(linkOutParams[2]);

                                            string sXmlPLC = ipItem.ProduceXml(false);
                                            XmlDocument xmlPLC = new XmlDocument();
                                            xmlPLC.LoadXml(sXmlPLC);

                                            bool bPerformLink = true;
                                            string symbolName = eDesc.propName;

                                            if (!BACnetObjectConfiguration.IsPropProcessOutputDataActive(xmlDoc, propId, bClientMode))
                                            {
                                                BACnetObjectConfiguration.RemotePdCfg config = new BACnetObjectConfiguration.RemotePdCfg();
                                                symbolName = BACnetObjectConfiguration.AddOutputSymbol(xmlDoc, (ushort)propId, edeRows[i].objType, bClientMode, config);
                                                ExtensionHelper.XmlHelper.ConsumeAll(ipTargetItem, xmlDoc);
                                            }
                                            else
                                            {
                                                // For an active output symbol, priority properties
                                                // are looked up and linked under the symbol name
                                                // "PresentValue" instead of the property's own name.
                                                if (PropertyDescriptions.IsPresentValuePriority((uint)propId))
                                                {
                                                    symbolName = "PresentValue";
                                                }

                                                XmlNodeList nodes = xmlPLC.SelectNodes("//LinkedWith");
                                                foreach (XmlNode node in nodes)
                                                {
                                                    if (node.InnerText == ipTargetItem.PathName + "^Outputs^" + symbolName)
                                                        bPerformLink = false;
                                                }
                                            }

                                            // Create a PLC link only if it doesn't exist yet
                                            if (bPerformLink)
                                            {
                                                int linkSize = Int32.Parse(xmlPLC.SelectSingleNode("/TreeItem/VarDef/VarBitSize").InnerText);
                                                int reqBitSize = (int)ExtensionHelper.XmlHelper.GetSymbolBitSize(xmlDoc, "Outputs", symbolName);
                                                linkSize = Math.Min(linkSize, reqBitSize);
                                                m_ipSysMan.LinkVariables(linkOutParams[2], ipTargetItem.PathName + "^Outputs^" + symbolName, 0, 0, linkSize);

                                            }
                                        }
                                    }
                                }
                                catch (System.Exception) { }
                            }
                        }                        

                        nLinesProcessed++;
                        m_curProgressTxt = "Processing line " + nLinesProcessed + "/" + nLines.ToString();
                        UpdateStatus(AsyncStatus.Processing);
                    }
                }

                // Clears the max-object flag set for the loop; AfterEdeImport clears it again in
                // the finally block.
                ExtensionCtrl.skipMaxObjCheck = false;

                //extend BACnet server for imported objects
                BACnetServerConfiguration.CheckMaxObjCount(ipServer);
            }
            catch (System.Exception)
            {
                // Any failure ends the whole import as CompleteError unless the job was already
                // cancelled.
                if (m_status != AsyncStatus.Cancel)
                    UpdateStatus(AsyncStatus.CompleteError);
            }
            finally
            {
                // Final status is set before AfterEdeImport runs, so observers may see completion
                // while settings are still being restored.
                if (m_status == AsyncStatus.Cancel) UpdateStatus(AsyncStatus.CompleteCancel);
                else if (m_status != AsyncStatus.CompleteError) UpdateStatus(AsyncStatus.Complete);
                AfterEdeImport();
            }
        }

        /// <summary>
        /// Gets an existing or creates a new item needed to build the namespace from the keyname
        /// </summary>
        /// <param name="ipClientServer">The parent item of the item to locate or create</param>
        /// <param name="keyName">The item to locate or create</param>
        /// <param name="bClientMode">Defines if the parent item is a server or client TreeItem</param>
        /// <param name="objList">List of TreeItems in parent item</param>
        /// <param name="treeItemName">Reference to TreeItemName</param>
        private ITcSmTreeItem GetOrCreateViewItem(ITcSmTreeItem ipClientServer, string keyName, bool bClientMode, Dictionary<BACnetObjectIdentifier, ITcSmTreeItem> objList, ref string treeItemName)
        {
            // Splits the keyname on '^' and walks or creates one structured view per part except
            // the last, returning the deepest view and setting treeItemName to the last part; a
            // single-part keyname returns the client or server and leaves treeItemName unchanged.
            string[] keyParts = keyName.Split(new char[] { '^' });
            if (keyParts.Length == 1)
            {
                return ipClientServer;
            }

            ITcSmTreeItem ipCurView = ipClientServer;
            // opcName accumulates the dotted path used as each view's object name:
            // "Hall^Zone1^Temp" names the views "Hall" and "Hall.Zone1".
            string opcName = keyParts[0];
            for (int i = 0; i < keyParts.Length-1; i++)
            {
                if (i > 0)
                    opcName += "." + keyParts[i];

                try
                {
                    // An existing child is found by its trimmed name; when LookupChild throws, a
                    // new structured view is created in the catch block.
                    ipCurView = ipCurView.LookupChild(ValidVarName.TrimObjectName(keyParts[i]));
                }
                catch (System.Exception)
                {
                    try
                    {
                        // Skips instance numbers already taken in objList: with views 0 and 1
                        // present and curSvId at 0, the new view gets instance 2.
                        while (objList.ContainsKey(new BACnetObjectIdentifier(BACnetObjectType.StructuredView, curSvId)))
                            curSvId++;

                        BACnetObjectIdentifier svObj = new BACnetObjectIdentifier(BACnetObjectType.StructuredView, curSvId);
                        // The child is created with the numeric arguments shown, picking the
                        // second one by client or server mode; the created item becomes the parent
                        // for the next keyname part.
                        ipCurView = ipCurView.CreateChild(keyParts[i], 0x30, "", ExtensionHelper.XmlHelper.GetRevCLSID(ipCurView, (uint)(bClientMode ? 0x0306031D : 0x0306021D)));
                        ipCurView.Name = keyParts[i];
                        XmlDocument xmlDoc = BACnetExtension.GetXml(ipCurView);
                        ExtensionHelper.XmlHelper.WriteParameterValue(xmlDoc, "TcIoBACnetPropCfg_PropObjectIdentifier", svObj.objId);
                        // Client views may lack an object-name parameter, so it is added before
                        // the name is written.
                        if (bClientMode && !ExtensionHelper.XmlHelper.StringParameterExistsEx(xmlDoc, "TcIoBACnetPropCfg_PropObjectName"))
                        {
                            ExtensionHelper.XmlHelper.AddParameterString(xmlDoc, "TcIoBACnetPropCfg_PropObjectName", 0x030A014D);
                        }
                        ExtensionHelper.XmlHelper.WriteParameterStringValue(xmlDoc, "TcIoBACnetPropCfg_PropObjectName", opcName);
                        ExtensionHelper.XmlHelper.ConsumeParameters(ipCurView, xmlDoc);
                        // Registering the new view makes the next created view pick a different
                        // instance.
                        objList.Add(svObj, ipCurView);
                    }
                    catch (System.Exception)
                    {
                        // If creation fails, the object is placed directly under the client or
                        // server and treeItemName keeps its previous value.
                        return ipClientServer;
                    }
                }
            }
            treeItemName = keyParts[keyParts.Length - 1];
            return ipCurView;
        }

        /// <summary>
        /// Parses the vendor address of a row into linkin and linkout parameters
        /// </summary>
        /// <param name="v">the vendor address to process</param>
        private string[] ParseVendorAddress(string v)
        {
            // Inserts '#' before each marker and splits on it: "LINKIN:A:x LINKOUT:B:y" becomes
            // "", "LINKIN:A:x " and "LINKOUT:B:y"; the leading empty part matches neither marker
            // and is ignored, and any '#' already in the text also splits.
            v = v.Replace("LINKIN:", "#LINKIN:");
            v = v.Replace("LINKOUT:", "#LINKOUT:");
            return v.Split(new char[] { '#' });
        }

        #endregion

        #region Export methods

        /// <summary>
        /// reads a property from the object configuration if offline and from the device/remote object if online
        /// </summary>
        private object ReadPropertyCond(BACnetObjectIdentifier objId, BACnetPropertyIdentifier prop, XmlDocument doc, BACnetConnectionBase connection)
        {
            // Offline (connection null) the value comes from the configuration XML, online from
            // the device, but only when the object type lists the property as supported for that
            // mode; otherwise, or on any exception, null is returned.
            try
            {
                if (connection == null)
                {
                    if (ObjectDescriptions.SupportedOfflineProps(objId.GetObjType(), false).Contains(prop))
                    {
                        return BACnetObjectConfiguration.ReadProperty(doc, prop);
                    }
                    else 
                    {
                        return null;
                    }
                }

                if (ObjectDescriptions.SupportedOnlineProps(objId.GetObjType()).Contains(prop))
                {
                    return connection.ReadProperty(objId, prop);
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception) { }
            return null;

        }

        /// <summary>
        /// true if the property is an standard EDE property, false if it must be written as an extra property
        /// </summary>
        private bool IsStdEdeProp(BACnetPropertyIdentifier propId)
        {
            // Properties already covered by fixed EDE columns, the state-text file or the
            // identifier cells; WriteEdeRows skips them when collecting extra columns so they are
            // not exported twice.
            if (propId == BACnetPropertyIdentifier.ObjectIdentifier ||
                propId == BACnetPropertyIdentifier.ObjectType ||
                propId == BACnetPropertyIdentifier.ObjectName ||
                propId == BACnetPropertyIdentifier.Description ||
                propId == BACnetPropertyIdentifier.StateText ||
                propId == BACnetPropertyIdentifier.ActiveText ||
                propId == BACnetPropertyIdentifier.InactiveText ||
                propId == BACnetPropertyIdentifier.HighLimit ||
                propId == BACnetPropertyIdentifier.LowLimit ||
                propId == BACnetPropertyIdentifier.MaxPresValue ||
                propId == BACnetPropertyIdentifier.MinPresValue ||
                propId == BACnetPropertyIdentifier.RelinquishDefault ||
                propId == BACnetPropertyIdentifier.Units)
                return true;

            return false;

        }

        /// <summary>
        /// true if an object property is only available online, document saving for TSM file is not possible
        /// </summary>
        public bool IsOnlineOnlyProp(BACnetPropertyIdentifier propId, ushort objType)
        {
            // Decides by the descriptor's propType found through GetPropDesc, not by comparing
            // propId directly; WriteEdeRows uses it only in the online all-properties branch to
            // leave such properties out of the extra columns.
            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)propId);
            if (propDesc.propType == BACnetPropertyIdentifier.DatabaseRevision ||
                propDesc.propType == BACnetPropertyIdentifier.ElapsedActiveTime ||
                propDesc.propType == BACnetPropertyIdentifier.TotalRecordCount ||
                propDesc.propType == BACnetPropertyIdentifier.RecordCount ||
                propDesc.propType == BACnetPropertyIdentifier.ValueBeforeChange ||
                propDesc.propType == BACnetPropertyIdentifier.ChangeOfStateCount ||
                propDesc.propType == BACnetPropertyIdentifier.CountBeforeChange ||
                propDesc.propType == BACnetPropertyIdentifier.RecordCount ||
                propDesc.propType == BACnetPropertyIdentifier.RecordsSinceNotification ||
                propDesc.propType == BACnetPropertyIdentifier.TotalRecordCount ||
                (propDesc.propType == BACnetPropertyIdentifier.PresentValue && objType == (ushort)BACnetObjectType.Accumulator) ||
                (propDesc.propType == BACnetPropertyIdentifier.PresentValue && objType == (ushort)BACnetObjectType.Command) ||
                propDesc.propType == BACnetPropertyIdentifier.AckedTransitions ||
                propDesc.propType == BACnetPropertyIdentifier.PriorityArray ||
                propDesc.propType == BACnetPropertyIdentifier.ChangeOfStateTime ||
                propDesc.propType == BACnetPropertyIdentifier.TimeOfActiveTimeReset ||
                propDesc.propType == BACnetPropertyIdentifier.TimeOfStateCountReset ||
                propDesc.propType == BACnetPropertyIdentifier.EventTimeStamps ||
                propDesc.propType == BACnetPropertyIdentifier.ValueChangeTime ||
                propDesc.propType == BACnetPropertyIdentifier.MinimumValueTimestamp ||
                propDesc.propType == BACnetPropertyIdentifier.MaximumValueTimestamp ||
                propDesc.propType == BACnetPropertyIdentifier.CountChangeTime ||
                propDesc.propType == BACnetPropertyIdentifier.MinimumValue ||
                propDesc.propType == BACnetPropertyIdentifier.AverageValue ||
                propDesc.propType == BACnetPropertyIdentifier.VarianceValue ||
                propDesc.propType == BACnetPropertyIdentifier.MaximumValue ||
                propDesc.propType == BACnetPropertyIdentifier.LastConfirmedServiceAccess ||
                propDesc.propType == BACnetPropertyIdentifier.AllWritesSuccessful ||
                propDesc.propType == BACnetPropertyIdentifier.EventMessageTexts
                )
                return true;
            if (propDesc.propType == BACnetPropertyIdentifier.DeviceAddressBinding ||
                propDesc.propType == BACnetPropertyIdentifier.StatusFlags ||
                propDesc.propType == BACnetPropertyIdentifier.EventState ||
                propDesc.propType == BACnetPropertyIdentifier.PresentValue ||
                propDesc.propType == BACnetPropertyIdentifier.ActivePriority ||
                propDesc.propType == BACnetPropertyIdentifier.ActiveCovSubscriptions ||
                propDesc.propType == BACnetPropertyIdentifier.AverageValue ||
                propDesc.propType == BACnetPropertyIdentifier.EventType ||
                propDesc.propType == BACnetPropertyIdentifier.InProcess ||
                propDesc.propType == BACnetPropertyIdentifier.LastConfirmedServiceAccess ||
                propDesc.propType == BACnetPropertyIdentifier.LastNotifyRecord ||
                propDesc.propType == BACnetPropertyIdentifier.LastRestartReason ||
                propDesc.propType == BACnetPropertyIdentifier.LastRestoreTime ||
                propDesc.propType == BACnetPropertyIdentifier.ProtocolObjectTypesSupported ||
                propDesc.propType == BACnetPropertyIdentifier.ProtocolServicesSupported ||
                propDesc.propType == BACnetPropertyIdentifier.SegmentationSupported ||
                propDesc.propType == BACnetPropertyIdentifier.StructuredObjectList ||
                propDesc.propType == BACnetPropertyIdentifier.ObjectList ||
                propDesc.propType == BACnetPropertyIdentifier.ConfigurationFiles)
                return true;

            return false;
        }

        /// <summary>
        /// Trims each part of a structured key name to a valid object name
        /// </summary>
        private string OptimizeKeyName(string keyName)
        {
            // Applies TrimObjectName to each '^'-separated part and joins them again with '^'; the
            // final TrimEnd removes the separator appended after the last part.
            string[] keyParts = keyName.Split(new char[] { '^' });
            string k = "";
            for (int i = 0; i < keyParts.Length; i++)
            {
                k += ValidVarName.TrimObjectName(keyParts[i]) + "^";
            }
            return k.TrimEnd(new char[] { '^' });
        }

        /// <summary>
        /// Converts the viewpoint item's tree of a BACnet client or BACnet server config item in EDE rows for export
        /// </summary>
        /// <param name="ipItem">the ipItem to process</param>
        /// <param name="edeRows">EDE row list to write the EDE rows to</param>
        /// <param name="stateTextLines">List of exported state texts</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="stateTextRef">A dynamic state text counter to detect duplicate entries</param>
        /// <param name="connection">The device BACnet database connection if the app is online, null if the app is offline</param>
        /// <param name="bWriteLimits">True if minimum and maximum value should be written</param>
        /// <param name="bInclLinkInfo">True if link information should be written</param>
        private void WriteEdeRows(ITcSmTreeItem ipItem, List<EDERow> edeRows, Dictionary<string, uint> stateTextLines, int deviceId, ref uint stateTextRef, BACnetConnectionBase connection, bool bWriteLimits, bool bInclLinkInfo, bool bInclAllProps)
        {
            // Depth-first export: each enabled child is turned into a row and appended before its
            // own children, so parents precede their contents; a null stateTextLines limits rows
            // to the mandatory columns, and stateTextRef is passed by reference so numbering
            // continues across the recursion.
            XmlDocument xmlDoc = new XmlDocument();

            for (int childIdx = 0; childIdx < ipItem.ChildCount; childIdx++)
            {
                ITcSmTreeItem ipChild = ipItem.get_Child(childIdx + 1);

                // Disabled items are skipped together with their whole subtree, because the
                // recursion happens only for items that pass this check.
                if (ipChild.Disabled != TCatSysManagerLib.DISABLED_STATE.SMDS_NOT_DISABLED) continue;

                string bacConfig = ipChild.ProduceXml(true);
                xmlDoc.LoadXml(bacConfig);
                BACnetObjectIdentifier objId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(xmlDoc, BACnetPropertyIdentifier.ObjectIdentifier);

                EDERow edeRow = new EDERow();

                if (bCreateStructKeys)
                {
                    // Keyname is the tree path below m_ipServer at any depth: for a child at
                    // "<server path>^Hall^Temp" it becomes "Hall^Temp", which import splits back
                    // into views.
                    edeRow.keyName = OptimizeKeyName(ipChild.PathName.Substring(m_ipServer.PathName.Length + 1));
                }
                else
                {
                    edeRow.keyName = ipChild.Name;
                }
                
                if (connection == null)
                {
                    edeRow.objName = BACnetObjectConfiguration.ReadProperty<string>(xmlDoc, BACnetPropertyIdentifier.ObjectName);

                    // fallback if the object has no ObjectName
                    if (edeRow.objName == "")
                    {
                        // Fallback name: the tree item name with "(<module name>)" removed, so
                        // "X(M)" becomes "X" when the module name is M.
                        string type = "(" + xmlDoc.SelectSingleNode("//Module/Name").InnerText + ")";
                        edeRow.objName = ipChild.Name.Replace(type, "");
                    }
                }
                else
                    edeRow.objName = connection.ReadProperty<string>(objId, BACnetPropertyIdentifier.ObjectName);

                edeRow.objInst = (int)objId.GetInstanceId();
                edeRow.objType = (ushort)objId.GetObjType();
                edeRow.devObjInst = deviceId;

                // Counted per exported object, including those found in deeper levels.
                nLinesProcessed++;
                m_curProgressTxt = "Processing " + ipChild.Name;
                UpdateStatus(AsyncStatus.Processing);

                if (bInclLinkInfo)
                {
                    string vendorAddress = "";
                    // Input variables (index 0) produce LINKIN entries and output variables (index
                    // 1) produce LINKOUT entries in the form "<marker>:<variable name>:<linked
                    // path> ".
                    for (int i = 0; i < ipChild.get_VarCount(0); i++)
                    {
                        ITcSmTreeItem ipPlcVar = ipChild.get_Var(0, i + 1);

                        XmlDocument plcVarDoc = new XmlDocument();
                        string sXml = ipPlcVar.ProduceXml(false);
                        plcVarDoc.LoadXml(sXml);
                        XmlNodeList nodes = plcVarDoc.SelectNodes("//LinkedWith");

                        foreach (XmlNode node in nodes)
                        {
                            // With m_bExclPlcLinks, linked paths that start with "TIPC" are left
                            // out.
                            if (!m_bExclPlcLinks || ! node.InnerText.StartsWith("TIPC"))
                                vendorAddress += "LINKIN:" + ipPlcVar.Name + ":" + node.InnerText + " ";
                        }

                        // Releasing each variable wrapper right after use drops the COM reference
                        // instead of leaving it to finalization.
                        if (Marshal.IsComObject(ipPlcVar)) Marshal.ReleaseComObject(ipPlcVar);
                        ipPlcVar = null;
                    }
                    
                    for (int i = 0; i < ipChild.get_VarCount(1); i++)
                    {
                        ITcSmTreeItem ipPlcVar = ipChild.get_Var(1, i + 1);

                        XmlDocument plcVarDoc = new XmlDocument();
                        string sXml = ipPlcVar.ProduceXml(false);

                        plcVarDoc.LoadXml(sXml);
                        XmlNodeList nodes = plcVarDoc.SelectNodes("//LinkedWith");

                        foreach (XmlNode node in nodes)
                        {
                            if (!m_bExclPlcLinks || !node.InnerText.StartsWith("TIPC"))
                                vendorAddress += "LINKOUT:" + ipPlcVar.Name + ":" + node.InnerText + " ";
                        }

                        if (Marshal.IsComObject(ipPlcVar)) Marshal.ReleaseComObject(ipPlcVar);
                        ipPlcVar = null;
                    }
                    
                    // Only the trailing space is removed; import splits entries by their markers,
                    // not by spaces.
                    vendorAddress = vendorAddress.TrimEnd(new char[] { ' ' });

                    edeRow.vendorAddress = vendorAddress;
                }

                // Optional columns are filled only when a state-text map was passed, that is when
                // ExportEde exports optional properties.
                if (stateTextLines != null)
                {
                    if (connection == null)
                    {
                        // Refreshes the offline property support for this object before
                        // ReadPropertyCond checks it.
                        ObjectDescriptions.UpdateSupportedOfflineProps(xmlDoc, (ushort)objId.GetObjType(), false);
                    }

                    edeRow.description = ReadPropertyCond(objId, BACnetPropertyIdentifier.Description, xmlDoc, connection);
                    edeRow.presValueDefault = ReadPropertyCond(objId, BACnetPropertyIdentifier.RelinquishDefault, xmlDoc, connection);

                    // Handling of the commandable property
                    if (objId.GetObjType() == BACnetObjectType.BinaryOutput || objId.GetObjType() == BACnetObjectType.BinaryValue ||
                        objId.GetObjType() == BACnetObjectType.AnalogOutput || objId.GetObjType() == BACnetObjectType.AnalogValue ||
                        objId.GetObjType() == BACnetObjectType.MultiStateOutput || objId.GetObjType() == BACnetObjectType.MultiStateValue)
                    {
                        if (PropertyDescriptions.IsPropertyDisabled(xmlDoc, BACnetPropertyIdentifier.PriorityArray))
                        {
                            edeRow.commandable = "N";
                        }
                        else
                        {
                            edeRow.commandable = "Y";
                        }
                    }
                    else
                    {
                        edeRow.commandable = "N";
                    }

                    // Handling of the supports-cov property
                    edeRow.suppCOV = "Y";

                    // Handling of the state text property
                    if (objId.GetObjType() == BACnetObjectType.BinaryInput || objId.GetObjType() == BACnetObjectType.BinaryOutput || objId.GetObjType() == BACnetObjectType.BinaryValue)
                    {
                        // Texts that cannot be read stay empty, since a null result makes the cast
                        // or .stringData throw inside these try blocks.
                        string activeText = "";
                        string inactiveText = "";
                        try
                        {
                            activeText = ((BACnetCharacterString)ReadPropertyCond(objId,
                                                                                  BACnetPropertyIdentifier.ActiveText,
                                                                                  xmlDoc, connection)).stringData;
                        }
                        catch (System.Exception) { /* ActiveText not supported by object (not configured) */ }


                        try
                        {
                            inactiveText = ((BACnetCharacterString)ReadPropertyCond(objId,
                                                                                  BACnetPropertyIdentifier.InactiveText,
                                                                                  xmlDoc, connection)).stringData;
                        }
                        catch (System.Exception) { /* InactiveText not supported by object (not configured) */ }

                        string stateText = stateTextRef + csvColSep +
                                           inactiveText + csvColSep +
                                           activeText;

                        stateText = stateText.Replace("\r", "").Replace("\n", "").Replace("\t", "");

                        // State texts are deduplicated by content: the key "inactive<sep>active"
                        // reuses an existing reference, so with ";" the first "Off;On" pair gets
                        // 1, a repeat also gets 1 and "Closed;Open" gets 2.
                        if (stateTextLines.ContainsKey(inactiveText + csvColSep + activeText))
                        {
                            stateText = stateTextLines[inactiveText + csvColSep + activeText] + csvColSep +
                                        inactiveText + csvColSep +
                                        activeText;
                            edeRow.stateTextRef = stateTextLines[inactiveText + csvColSep + activeText];
                        }
                        else
                        {
                            // A new text set takes the current counter value and advances it, so
                            // numbers are consecutive from the start value 1 set in ExportEde.
                            stateTextLines.Add(inactiveText + csvColSep + activeText, stateTextRef);
                            edeRow.stateTextRef = stateTextRef;
                            stateTextRef++;
                        }
                    }
                    if (objId.GetObjType() == BACnetObjectType.MultiStateInput || objId.GetObjType() == BACnetObjectType.MultiStateOutput || objId.GetObjType() == BACnetObjectType.MultiStateValue)
                    {
                        // Multistate texts are joined with csvColSep into one key in the same map
                        // as binary pairs, so a two-state list "Off;On" shares its reference with
                        // a binary "Off;On"; an object without texts maps to the empty key.
                        string stateText = "";
                        CharacterStringExtList stateTexts = (CharacterStringExtList)ReadPropertyCond(objId,
                                                                                          BACnetPropertyIdentifier.StateText,
                                                                                          xmlDoc, connection);
                        if (stateTexts != null)
                        {
                            foreach (BACnetCharacterString st in stateTexts.entries)
                            {
                                stateText += st.ToString() + csvColSep;
                            }
                        }
                        stateText = stateText.TrimEnd(new char[] { csvColSep[0] });
                        stateText = stateText.Replace("\r","").Replace("\n","").Replace("\t","");

                        if (stateTextLines.ContainsKey(stateText))
                        {
                            edeRow.stateTextRef = stateTextLines[stateText];
                            stateText = stateTextLines[stateText] + csvColSep + stateText;
                        }
                        else
                        {
                            stateTextLines.Add(stateText, stateTextRef);
                            edeRow.stateTextRef = stateTextRef;
                            stateTextRef++;
                        }
                    }
                    
                    if (objId.GetObjType() == BACnetObjectType.AnalogInput || objId.GetObjType() == BACnetObjectType.AnalogOutput ||
                        objId.GetObjType() == BACnetObjectType.AnalogValue || objId.GetObjType() == BACnetObjectType.Accumulator ||
                        objId.GetObjType() == BACnetObjectType.PulseConverter)
                    {
                        // Analog, accumulator and pulse-converter objects export Units, and Loop
                        // exports OutputUnits; a null or unreadable value fails the cast and
                        // leaves Other_no_units, written as its number.
                        BACnetEngineeringUnits units = BACnetEngineeringUnits.Other_no_units;
                        try
                        {
                            units = (BACnetEngineeringUnits)ReadPropertyCond(objId, BACnetPropertyIdentifier.Units, xmlDoc, connection);
                        }
                        catch (System.Exception) { }
                        edeRow.unitCode = (uint)units;
                    }

                    if (objId.GetObjType() == BACnetObjectType.Loop)
                    {
                        BACnetEngineeringUnits units = BACnetEngineeringUnits.Other_no_units;
                        try
                        {
                            units = (BACnetEngineeringUnits)ReadPropertyCond(objId, BACnetPropertyIdentifier.OutputUnits, xmlDoc, connection);
                        }
                        catch (System.Exception) { }
                        edeRow.unitCode = (uint)units;
                    }

                    if (bWriteLimits)
                    {
                        try
                        {
                            edeRow.minPresValue = ReadPropertyCond(objId, BACnetPropertyIdentifier.MinPresValue, xmlDoc, connection);
                            edeRow.maxPresValue = ReadPropertyCond(objId, BACnetPropertyIdentifier.MaxPresValue, xmlDoc, connection);
                            edeRow.highLimit = ReadPropertyCond(objId, BACnetPropertyIdentifier.HighLimit, xmlDoc, connection);
                            edeRow.lowLimit = ReadPropertyCond(objId, BACnetPropertyIdentifier.LowLimit, xmlDoc, connection);
                        }
                        catch (System.Exception) { }
                    }

                    if (bInclAllProps)
                    {
                        if (connection != null)
                        {
                            // Online, every property the device returns is considered; standard
                            // EDE properties and online-only ones are skipped, and each failure or
                            // duplicate is ignored per property.
                            ReadPropertyMultipleResult[] pmResults = connection.ReadAllProperties(objId);
                            foreach (ReadPropertyMultipleResult prop in pmResults)
                            {
                                try
                                {
                                    if (IsStdEdeProp(prop.propId))
                                        continue;
                                    if(IsOnlineOnlyProp(prop.propId, (ushort)objId.GetObjType()))
                                        continue;
                                    
                                    PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop.propId);

                                    object value = connection.FormatOnlinePropertyValue(propDesc, prop.propData, (ushort)objId.GetObjType());

                                    string s = propDesc.BACnetTypeToEdeString(value, (ushort)objId.GetObjType(), null);

                                    // Swaps any occurrence of the column separator inside the
                                    // value for the other separator so the cell does not split:
                                    // with ";" the text "{1;2}" is written as "{1,2}", and AddCell
                                    // reverses this on import.
                                    if (csvColSep == ";")
                                    {
                                        s = s.Replace(csvColSep, ",");
                                    }
                                    else
                                    {
                                        s = s.Replace(csvColSep, ";");
                                    }

                                    edeRow.propList.Add(prop.propId, s);
                                }
                                catch (System.Exception) { }
                            }
                        }
                        else
                        {
                            // Offline, properties supported in the configuration are read from the
                            // XML; only standard EDE properties are skipped here.
                            ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, (ushort)objId.GetObjType(), false);
                            foreach (BACnetPropertyIdentifier prop in ObjectDescriptions.SupportedOfflineProps(objId.GetObjType(), false))
                            {
                                try
                                {
                                    if (IsStdEdeProp(prop))
                                        continue;

                                    PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop);

                                    object value = BACnetObjectConfiguration.ReadProperty(xmlDoc, prop);

                                    string s = propDesc.BACnetTypeToEdeString(value, (ushort)objId.GetObjType(), null);

                                    if (csvColSep == ";")
                                    {
                                        s = s.Replace(csvColSep, ",");
                                    }
                                    else
                                    {
                                        s = s.Replace(csvColSep, ";");
                                    }

                                    edeRow.propList.Add(prop, s);
                                }
                                catch (System.Exception) { }
                            }
                        }
                    }
                }

                // Appended before the recursive call, which gives the parent-before-children order
                // of the exported rows.
                edeRows.Add(edeRow);
                WriteEdeRows(ipChild, edeRows, stateTextLines, deviceId, ref stateTextRef, connection, bWriteLimits, bInclLinkInfo, bInclAllProps);
            }
        }

        /// <summary>
        /// Writes an enumeration list to a EDE import file stream
        /// </summary>
        private void WriteEdeEnumList(Type enumType, StreamWriter sw)
        {
            // Writes one "code<sep>name" line per enum member, sorted by name through the
            // SortedDictionary.
            SortedDictionary<string, uint> entryList = new SortedDictionary<string, uint>();
            foreach (Enum enumEntry in Enum.GetValues(enumType))
            {
                if (enumType == typeof(BACnetEngineeringUnits))
                {
                    string enumStr = enumEntry.ToString() ;
                    // Unit names drop everything up to and including the first '_', so a member
                    // named "Other_no_units" is listed as "no_units".
                    entryList.Add(enumStr.Substring(enumStr.IndexOf("_")+1), Convert.ToUInt32(enumEntry));
                }
                else
                {
                    entryList.Add(enumEntry.ToString(), Convert.ToUInt32(enumEntry));
                }
            }

            foreach (KeyValuePair<string, uint> entry in entryList)
            {
                sw.WriteLine(entry.Value.ToString() + csvColSep + entry.Key);
            }
        }

        /// <summary>
        /// Writes a list of state text entries to a collection of rows prepared with reference number
        /// </summary>
        private List<string> GenerateStateTextList(Dictionary<string, uint> stateTexts)
        {
            // One "reference<sep>texts" line per distinct text set collected by WriteEdeRows, for
            // example "2;Closed;Open".
            List<string> stateTextList = new List<string>();
            foreach (KeyValuePair<string, uint> entry in stateTexts)
            {
                stateTextList.Add(entry.Value.ToString() + csvColSep + entry.Key);
            }
            return stateTextList;
        }

        /// <summary>
        /// Equalizes the numbers of state text table columns to the maximum number of state texts
        /// </summary>
        private uint EqualizeStateTexts(List<string> stateTexts)
        {
            // Finds the widest row counting its reference cell, starting from 5; when the widest
            // exceeds 5 it is reduced by one, then narrower rows are padded with separators up to
            // that count.
            uint maxStates = 5;
            foreach (string row in stateTexts)
            {
                string[] cells = row.Split(new char[] { csvColSep[0] });
                uint cols = (uint)cells.Length;

                if (cols > maxStates)
                    maxStates = cols;
            }

            // Example with ";": rows "1;Off;On" (3 cells) and "2;A;B;C;D;E;F" (7 cells) give 7,
            // reduced to 6; the first row gets three separators and becomes "1;Off;On;;;", the
            // second is left unchanged.
            if (maxStates > 5)
                maxStates--;

            List<string> eqStateTexts = new List<string>();
            foreach (string row in stateTexts)
            {
                string[] cells = row.Split(new char[] { csvColSep[0] });
                string eqStateText = row;
                // The uint minus int is evaluated as a signed long, so a row wider than maxStates
                // gets no padding instead of wrapping around.
                for (int i = 0; i < maxStates - cells.Length; i++)
                {
                    eqStateText += csvColSep;
                }
                eqStateTexts.Add(eqStateText);
            }
            // The list passed in is replaced in place with the padded rows, and the returned width
            // drives the header written by ExportEde.
            stateTexts.Clear();
            stateTexts.AddRange(eqStateTexts);
            return maxStates;
        }

        /// <summary>
        /// Gets a explicitly unique list of property names for all rows which shall be included in the EDE export file
        /// </summary>
        /// <param name="edeRows">the row list</param>
        private SortedList<string, BACnetPropertyIdentifier> GetAddPropList(List<EDERow> edeRows)
        {
            // Union of the property identifiers in all rows' propList, keyed by enum name so extra
            // columns come out alphabetically; ExportEde uses this one list for both the header
            // and every row.
            SortedList<string, BACnetPropertyIdentifier> propList = new SortedList<string, BACnetPropertyIdentifier>();

            foreach (EDERow row in edeRows)
            {
                foreach (BACnetPropertyIdentifier propName in row.propList.Keys)
                {
                    if (!propList.ContainsKey("" + propName))
                    {
                        propList.Add("" + propName, propName);
                    }
                }
            }

            return propList;
        }

        /// <summary>
        /// The main processing method of EDE export
        /// </summary>
        public void ExportEde()
        {
            try
            {
                // Base name for all output files: "site_EDE.csv" or "site.csv" gives "site",
                // producing site_EDE.csv, site_ObjTypes.csv, site_Units.csv and
                // site_StateTexts.csv.
                string prefix = m_fileName.Replace("_EDE.csv", "").Replace(".csv", "");

                // Encoding.UTF8 writes a byte order mark, which ReadStateTexts-style readers with
                // encoding detection recognise; the Units file below uses the writer's default
                // encoding instead.
                StreamWriter sw = new StreamWriter(prefix + "_EDE.csv", false, System.Text.Encoding.UTF8);

                XmlDocument xmlDoc = new XmlDocument();
                // Total for progress taken from ExtHelper.GetChildCount of the exported item.
                nLines = (uint)ExtHelper.GetChildCount(m_ipServer);
                string sXml = m_ipServer.ProduceXml(true);
                xmlDoc.LoadXml(sXml);
                
                int deviceId = 0;
                // The device instance written into every row comes from the server or client
                // configuration of m_ipServer.
                if (BACnetExtension.IsServer(xmlDoc))
                {
                    deviceId = XmlHelper.ReadParameterValueInt32(xmlDoc, "BACnetServerConfiguration.bacNetId");
                }
                else
                {
                    deviceId = XmlHelper.ReadParameterValueInt32(xmlDoc, "BACnetClientConfiguration.bacNetId");
                }
                
                List<EDERow> edeRows = new List<EDERow>();
                uint stateTextRef = 1;
                Dictionary<string, uint> stateTexts = new Dictionary<string, uint>();

                BACnetConnectionBase connection = null;

                // Online mode reads values from the running device through a connection; otherwise
                // connection stays null and all reads use the configuration XML.
                if (m_bOnlineMode)
                {
                    connection = new BACnetConnectionBase(m_ipServer, m_ipSysMan);
                }

                // Passing null for the state-text map makes WriteEdeRows fill only the mandatory
                // columns.
                if (m_bInclOptProps)
                {
                    WriteEdeRows(m_ipServer, edeRows, stateTexts,
                                 deviceId, ref stateTextRef,
                                 connection, m_bWriteLimits, m_bInclLinkInfo, m_bInclAllProps);
                }
                else
                {
                    WriteEdeRows(m_ipServer, edeRows, null,
                                 deviceId, ref stateTextRef,
                                 connection, m_bWriteLimits, m_bInclLinkInfo, m_bInclAllProps);
                }

                SortedList<string, BACnetPropertyIdentifier> addPropList = GetAddPropList(edeRows);
                // Project name for the preamble is the current window title with the " - TwinCAT
                // System Manager" suffix removed.
                string appName = Process.GetCurrentProcess().MainWindowTitle.Replace(" - TwinCAT System Manager", "");


                // One extra separator per additional property column, appended to each preamble
                // line.
                string addPropOpt = "";
                if (m_bInclAllProps)
                {
                    foreach (string propName in addPropList.Keys)
                    {
                        addPropOpt += csvColSep;
                    }
                }
                if (m_bInclOptProps)
                {
                    // Preamble lines are written from comma templates converted to csvColSep, and
                    // their trailing empty cells pad them to the table width.
                    sw.WriteLine("# Engineering-Data-Exchange,,,,,,,,,,,,,,,".Replace(",", csvColSep) + addPropOpt);
                    sw.WriteLine("PROJECT_NAME,".Replace(",", csvColSep) + appName + ",,,,,,,,,,,,,,".Replace(",", csvColSep) + addPropOpt);
                    sw.WriteLine("VERSION_OF_REFERENCEFILE,1,,,,,,,,,,,,,,".Replace(",", csvColSep) + addPropOpt);
                    sw.WriteLine("TIMESTAMP_OF_LAST_CHANGE,".Replace(",", csvColSep) + System.DateTime.Now.ToShortDateString() + ",,,,,,,,,,,,,,".Replace(",", csvColSep) + addPropOpt);
                    sw.WriteLine("AUTHOR_OF_LAST_CHANGE,".Replace(",", csvColSep) + System.Environment.UserName + ",,,,,,,,,,,,,,".Replace(",", csvColSep) + addPropOpt);
                    sw.WriteLine("VERSION_OF_LAYOUT,2.2,,,,,,,,,,,,,,".Replace(",", csvColSep) + addPropOpt);
                }
                else
                {
                    sw.WriteLine("# Engineering-Data-Exchange,,,".Replace(",", csvColSep));
                    sw.WriteLine("PROJECT_NAME,".Replace(",", csvColSep) + appName + ",,,".Replace(",", csvColSep));
                    sw.WriteLine("VERSION_OF_REFERENCEFILE,1,,,".Replace(",", csvColSep));
                    sw.WriteLine("TIMESTAMP_OF_LAST_CHANGE,".Replace(",", csvColSep) + System.DateTime.Now.ToShortDateString() + ",,,".Replace(",", csvColSep));
                    sw.WriteLine("AUTHOR_OF_LAST_CHANGE,".Replace(",", csvColSep) + System.Environment.UserName + ",,,".Replace(",", csvColSep));
                    sw.WriteLine("VERSION_OF_LAYOUT,2.2,,,".Replace(",", csvColSep));
                }


                if (m_bInclOptProps)
                {
                    // Two '#' header rows follow; the second contains "keyname", which is how
                    // ImportEde recognises the header and picks the separator.
                    sw.Write("#mandatory,mandatory,mandatory,mandatory,mandatory,optional,optional,optional,optional,optional,optional,optional,optional,optional,optional,optional".Replace(",", csvColSep));
                    foreach (string propName in addPropList.Keys) sw.Write(csvColSep + "optional");
                    sw.WriteLine("");
                    sw.Write("#keyname,device obj.-instance,object-name,object-type,object-instance,description,present-value-default,min-present-value,max-present-value,settable,supports COV,hi-limit,low-limit,state-text-reference,unit-code,vendor-specific-address".Replace(",", csvColSep));
                    foreach (string propName in addPropList.Keys) sw.Write(csvColSep + propName);
                    sw.WriteLine("");
                }
                else
                {
                    sw.WriteLine("#mandatory,mandatory,mandatory,mandatory,mandatory".Replace(",", csvColSep));
                    sw.WriteLine("#keyname,device obj.-instance,object-name,object-type,object-instance".Replace(",", csvColSep));
                }

                foreach (EDERow edeRow in edeRows)
                {
                    // Structured views are written only with m_bInclSvObjects; otherwise import
                    // recreates them from the '^' parts of the keynames.
                    if (edeRow.objType != (int)BACnetObjectType.StructuredView || m_bInclSvObjects)
                        sw.WriteLine(edeRow.GetEdeRow(m_bInclOptProps, m_bInclAllProps, addPropList));
                }

                sw.Close();

                sw = new StreamWriter(prefix + "_ObjTypes.csv", false, System.Text.Encoding.UTF8);

                sw.WriteLine("#Encoding of BACnet Object Types");
                sw.WriteLine("#Code, Object Type");
                WriteEdeEnumList(typeof(BACnetObjectType), sw);
        
                sw.Close();

                sw = new StreamWriter(prefix + "_Units.csv", false);

                sw.WriteLine("#Encoding of BACnet Engineering Units");
                sw.WriteLine("#Code, UnitText".Replace(",", csvColSep));
                WriteEdeEnumList(typeof(BACnetEngineeringUnits), sw);
                
                sw.Close();

                // The state-text file is written only with optional properties, because only then
                // was the map filled.
                if (m_bInclOptProps)
                {
                    List<string> stateTextList = GenerateStateTextList(stateTexts);
                    sw = new StreamWriter(prefix + "_StateTexts.csv", false, System.Text.Encoding.UTF8);
                    uint maxTexts = EqualizeStateTexts(stateTextList);
                    // The title row is padded with commas up to the width returned by
                    // EqualizeStateTexts.
                    sw.Write("#State Text Reference");
                    for (int i = 1; i < maxTexts; i++) sw.Write(",");
                    sw.WriteLine();
                    sw.Write("#Reference Number,Text 1 or Inactive-Text ,Text 2 or Active-Text ,Text 3,Text ".Replace(",", csvColSep));
                    // Header columns beyond the first five are added as empty cells to match the
                    // padded rows.
                    for (int i = 5; i < maxTexts; i++) sw.Write(csvColSep);
                    sw.WriteLine();
                    foreach (string stateText in stateTextList)
                        sw.WriteLine(stateText);

                    // This trailer line has no numeric first cell, so ReadStateTexts skips it on
                    // import.
                    sw.WriteLine("# Created by TwinCAT BACnet/IP Extension");

                    sw.Close();
                }
            }
            catch (System.Exception)
            {
                // Any failure ends the export as CompleteError unless the job was already
                // cancelled; unlike import, there are no editor settings to restore.
                if (m_status != AsyncStatus.Cancel)
                    UpdateStatus(AsyncStatus.CompleteError);
            }
            finally
            {
                if (m_status == AsyncStatus.Cancel) UpdateStatus(AsyncStatus.CompleteCancel);
                else if (m_status != AsyncStatus.CompleteError) UpdateStatus(AsyncStatus.Complete);
            }
        }


        #endregion
    }
}
