/*
 * Writes one XML symbol description file for each child of a System Manager BACnet device item,
 * numbering the files from a base name. Generate walks the children and passes each one to
 * GenerateTpyClientServerXml. That method reads the AMS NetId from the parent's XML and the ADS
 * port and role from the child's XML, then builds the routing section. For clients and servers it
 * also appends a fixed catalogue of PLC data types and calls AddObject, which recursively turns
 * the objects below the child into Symbol elements. ConvertBACnetPath, ConvertSpecialBACnetType
 * and RemoveInvalidCharacters supply the paths, type names, bit sizes and cleaned names.
 */
namespace TwinCAT.BACnet.BACnetTpyGeneratorOld
{
    using System;
    using System.Xml;
    using TCatSysManagerLib;
    using TwinCAT.Ads;
    using TwinCAT.BACnet.BACnetDefinitions;
    using TwinCAT.BACnet.Extension;
    using TwinCAT.BACnet.ExtensionHelper;

    /// <summary>
    /// Holds no per-run data. Every XmlDocument is created inside the call that uses it, so the
    /// only value carried from one call to the next is the indentation flag below.
    /// </summary>
    public class TpyFileBuilder
    {
        /// <summary>
        /// Read when the XmlWriterSettings for each output file are built, so a change takes effect
        /// for the next file written. True gives tab-indented elements; false writes the document
        /// without added indentation. The field is public and mutable, so it must be set before
        /// Generate is called if it is to apply to every file of one run.
        /// </summary>
        public bool m_bIndentXmlDocument = true;

        /// <summary>
        /// Nothing to initialise; the indentation flag gets its default from its field initialiser.
        /// </summary>
        public TpyFileBuilder()
        {
        }

        /// <summary>
        /// Produces one file for each direct child of ipBacDev. Children are addressed by 1-based
        /// index from 1 to ChildCount, and each file name is built from targetFileName plus the
        /// child's running number. No exception is caught here, so a failure for one child leaves
        /// the files of earlier children on disk and skips all later children. With no children
        /// nothing is written.
        /// </summary>
        public void Generate(string targetFileName, ITcSmTreeItem ipBacDev)
        {
            // Starts at 1 because get_Child is called with indexes from 1 up to and including
            // ChildCount.
            int childIndex = 1;
            // Number appended to the file name. It is incremented together with childIndex, so the
            // two always hold the same value and the nth child is written to file n.
            int fileIndex = 1;
            // ChildCount is read again on every pass, so the loop bound reflects the tree at the
            // moment of each check.
            while (childIndex <= ipBacDev.ChildCount)
            {
                // Removes every occurrence of the exact, case-sensitive text .tpy before the
                // suffix is added. Each pass starts again from the unchanged targetFileName, so
                // suffixes never pile up across iterations. A name ending in .TPY keeps that
                // ending, so dev.TPY becomes dev.TPY_1.tpy.
                string fileName = targetFileName.Replace(".tpy", "");
                // Example: targetFileName out\dev.tpy with three children gives out\dev_1.tpy,
                // out\dev_2.tpy and out\dev_3.tpy in the same folder.
                fileName = fileName + "_" + fileIndex.ToString() + ".tpy";
                // The child is passed as the client or server item. Its Parent must provide the
                // own AMS NetId parameter that is read first inside the call.
                this.GenerateTpyClientServerXml(ipBacDev.get_Child(childIndex), fileName);
                fileIndex++;
                childIndex++;
            }
        }

        /// <summary>
        /// Builds and saves the document for one child in a fixed order. It reads the NetId from
        /// the parent's XML and the port and role from the child's XML, then builds RoutingInfo.
        /// Unless the child is a notification sink, it then adds the fixed DataTypes catalogue and
        /// the symbols for every descendant object. Last, it writes the file. The local variable
        /// document is reloaded with three different XML sources in turn, so each read must finish
        /// before the next load replaces it.
        /// </summary>
        private void GenerateTpyClientServerXml(ITcSmTreeItem ipCS, string targetFileName)
        {
            try
            {
                // The parent's XML is parsed only to get the own AMS NetId parameter; this
                // document is replaced right after.
                XmlDocument document = new XmlDocument();
                document.LoadXml(ipCS.Parent.ProduceXml(false));
                // Raw 64-bit form of the NetId. AdsHelper turns it into a string, which is then
                // parsed into an AmsNetId.
                ulong ownNetIdValue = XmlHelper.ReadParameterValueUInt64(document, "TcIoOwnAmsNetId.netId");
                // Holding an AmsNetId lets NetId and all three target name labels print the same
                // text through ToString.
                AmsNetId netId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(ownNetIdValue));
                // A fresh document for the child's own XML. The port and the role are read from
                // it.
                document = new XmlDocument();
                document.LoadXml(ipCS.ProduceXml(false));
                // The role starts as client, and the port checks below can switch it to server or
                // notification sink. At most one of isClient and isNotificationSink ends up true;
                // when both are false the child is treated as a server.
                bool isClient = true;
                bool isNotificationSink = false;
                // The int is narrowed to ushort by an unchecked cast, so values outside 0..65535
                // wrap around; 70000, for example, becomes 70000 - 65536 = 4464.
                ushort port = (ushort) XmlHelper.ReadParameterValueInt32(document, "BACnetClientConfiguration.adsPort");
                // A zero client port is taken to mean the child is not a client, so the server
                // configuration's port is used instead. Example: a client port of 0 and a server
                // port of 851 give Port 851 and the server label.
                if (port == 0)
                {
                    // Reaching this line marks the child as a server even if the server port also
                    // reads as zero; Port is then written as 0.
                    port = (ushort) XmlHelper.ReadParameterValueInt32(document, "BACnetServerConfiguration.adsPort");
                    isClient = false;
                }
                // Checked after the client and server choice so that it overrides both. A
                // notification sink always takes its port from TcIoBACnetAdsPort, whatever the
                // client or server port held.
                if (BACnetExtension.IsNotificationSink(document))
                {
                    // Replaces whichever port was chosen above and clears isClient, so the target
                    // name below takes the sink branch.
                    port = (ushort) XmlHelper.ReadParameterValueInt32(document, "TcIoBACnetAdsPort");
                    isClient = false;
                    isNotificationSink = true;
                }
                // Output document. It is built in memory and written to disk only after every
                // section has been added.
                XmlDocument targetDoc = new XmlDocument();
                // Declares UTF-8 with standalone set to no. The writer settings below also use
                // UTF-8, so the declared encoding and the encoding actually written agree.
                XmlNode declarationNode = targetDoc.CreateXmlDeclaration("1.0", "UTF-8", "no");
                targetDoc.AppendChild(declarationNode);
                // Fixed XML comment placed before the root element, warning that the file is
                // regenerated.
                XmlNode commentNode = targetDoc.CreateComment("This file is created automatically. Manually changes will be overwritten!");
                targetDoc.AppendChild(commentNode);
                // BACnetProjectInfo is the single root. RoutingInfo, DataTypes and Symbols are
                // added under it in that order, the last two only for clients and servers.
                XmlNode projectInfoNode = targetDoc.CreateElement("BACnetProjectInfo");
                targetDoc.AppendChild(projectInfoNode);
                // RoutingInfo is created for every role, including notification sinks, and it is
                // the only section a sink gets.
                XmlNode routingInfoNode = targetDoc.CreateElement("RoutingInfo");
                projectInfoNode.AppendChild(routingInfoNode);
                // AdsInfo collects NetId, Port and TargetName in that order, nested as
                // RoutingInfo/AdsInfo under the root.
                XmlNode adsInfoNode = targetDoc.CreateElement("AdsInfo");
                routingInfoNode.AppendChild(adsInfoNode);
                XmlNode netIdNode = targetDoc.CreateElement("NetId");
                // The NetId read from the item's parent, in the text form given by
                // AmsNetId.ToString.
                netIdNode.InnerText = netId.ToString();
                adsInfoNode.AppendChild(netIdNode);
                XmlNode portNode = targetDoc.CreateElement("Port");
                // Written as the decimal ushort value chosen by the role logic above.
                portNode.InnerText = port.ToString();
                adsInfoNode.AppendChild(portNode);
                // TargetName receives a label naming the role, followed by the NetId.
                XmlNode targetNameNode = targetDoc.CreateElement("TargetName");
                // The CDATA section is created with a placeholder text. Each of the three branches
                // below replaces it through InnerText, so the placeholder never reaches the file.
                XmlNode targetNameData = targetDoc.CreateCDataSection("abxcd");
                // Client if the client port was non-zero and the child is not a sink; notification
                // sink if IsNotificationSink returned true; otherwise server. Every label ends
                // with the NetId in parentheses.
                if (isClient)
                {
                    targetNameData.InnerText = "Target: BACnet Client (" + netId.ToString() + ")";
                }
                else if (isNotificationSink)
                {
                    targetNameData.InnerText = "Target: BACnet Notification Sink (" + netId.ToString() + ")";
                }
                else
                {
                    targetNameData.InnerText = "Target: BACnet Server (" + netId.ToString() + ")";
                }
                // The label is stored as CDATA rather than plain element text, so it is written
                // verbatim inside a CDATA block.
                targetNameNode.AppendChild(targetNameData);
                adsInfoNode.AppendChild(targetNameNode);
                // Notification sinks get only RoutingInfo; the data types and symbols below are
                // produced for clients and servers alone.
                if (!isNotificationSink)
                {
                    // Each block below loads one fixed DataType definition into the reused
                    // document and appends its markup to this node. The Type names chosen by
                    // ConvertSpecialBACnetType refer to these definitions by name, so renaming one
                    // here means renaming it there as well.
                    XmlNode dataTypesNode = targetDoc.CreateElement("DataTypes");
                    projectInfoNode.AppendChild(dataTypesNode);
                    document = new XmlDocument();
                    // Object type enumeration: a 16-bit INT with consecutive values 0 to 25.
                    // ConvertSpecialBACnetType gives the ObjectType property this type name with
                    // bit size 16, which matches the BitSize declared here.
                    document.LoadXml("<DataType>\r\n                                            <Name>E_BACnetObjectType</Name>\r\n                                            <Type>INT</Type>\r\n                                            <BitSize>16</BitSize>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_AnalogInput</Text>\r\n                                              <Enum>0</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_AnalogOutput</Text>\r\n                                              <Enum>1</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_AnalogValue</Text>\r\n                                              <Enum>2</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_BinaryInput</Text>\r\n                                              <Enum>3</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_BinaryOutput</Text>\r\n                                              <Enum>4</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_BinaryValue</Text>\r\n                                              <Enum>5</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Calendar</Text>\r\n                                              <Enum>6</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Command</Text>\r\n                                              <Enum>7</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Device</Text>\r\n                                              <Enum>8</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_EventEnrollment</Text>\r\n                                              <Enum>9</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_File</Text>\r\n                                              <Enum>10</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Group</Text>\r\n                                              <Enum>11</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Loop</Text>\r\n                                              <Enum>12</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_MultiStateInput</Text>\r\n                                              <Enum>13</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_MultiStateOutput</Text>\r\n                                              <Enum>14</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_NotificationClass</Text>\r\n                                              <Enum>15</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Program</Text>\r\n                                              <Enum>16</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Schedule</Text>\r\n                                              <Enum>17</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Averaging</Text>\r\n                                              <Enum>18</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_MultiStateValue</Text>\r\n                                              <Enum>19</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_TrendLog</Text>\r\n                                              <Enum>20</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_LifeSafetyPoint</Text>\r\n                                              <Enum>21</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_LifeSafetyZone</Text>\r\n                                              <Enum>22</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_Accumulator</Text>\r\n                                              <Enum>23</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_PulseConverter</Text>\r\n                                              <Enum>24</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetObjectType_ZCount</Text>\r\n                                              <Enum>25</Enum>\r\n                                            </EnumInfo>\r\n                                          </DataType>");
                    // The append works by string concatenation, so InnerXml re-parses all markup
                    // added so far together with the new DataType. Every block must therefore be a
                    // complete, well-formed element, and the order of the appends is the order of
                    // the DataType elements in the file.
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Property identifier enumeration, also a 16-bit INT. Its values are not
                    // consecutive: 18, 95, 129, 138, 170 to 172 and 179 have no entry. This one is
                    // a verbatim string, so its line breaks and indentation are part of the loaded
                    // text and are discarded as insignificant whitespace on load.
                    document.LoadXml(@"<DataType>
                                            <Name>E_BACnetPropertyIdentifier</Name>
                                            <Type>INT</Type>
                                            <BitSize>16</BitSize>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AckedTransitions</Text>
                                                <Enum>0</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AckRequired</Text>
                                                <Enum>1</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Action</Text>
                                                <Enum>2</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ActionText</Text>
                                                <Enum>3</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ActiveText</Text>
                                                <Enum>4</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ActiveVtSessions</Text>
                                                <Enum>5</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AlarmValue</Text>
                                                <Enum>6</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AlarmValues</Text>
                                                <Enum>7</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_All</Text>
                                                <Enum>8</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AllWritesSuccessful</Text>
                                                <Enum>9</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ApduSegmentTimeout</Text>
                                                <Enum>10</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ApduTimeout</Text>
                                                <Enum>11</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ApplicationSoftwareVersion</Text>
                                                <Enum>12</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Archive</Text>
                                                <Enum>13</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Bias</Text>
                                                <Enum>14</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ChangeOfStateCount</Text>
                                                <Enum>15</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ChangeOfStateTime</Text>
                                                <Enum>16</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_NotificationClass</Text>
                                                <Enum>17</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ControlledVariableReference</Text>
                                                <Enum>19</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ControlledVariableUnits</Text>
                                                <Enum>20</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ControlledVariableValue</Text>
                                                <Enum>21</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_CovIncrement</Text>
                                                <Enum>22</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Datelist</Text>
                                                <Enum>23</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_DaylightSavingsStatus</Text>
                                                <Enum>24</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Deadband</Text>
                                                <Enum>25</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_DerivativeConstant</Text>
                                                <Enum>26</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_DerivativeConstantUnits</Text>
                                                <Enum>27</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Description</Text>
                                                <Enum>28</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_DescriptionOfHalt</Text>
                                                <Enum>29</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_DeviceAddressBinding</Text>
                                                <Enum>30</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_DeviceType</Text>
                                                <Enum>31</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_EffectivePeriod</Text>
                                                <Enum>32</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ElapsedActiveTime</Text>
                                                <Enum>33</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ErrorLimit</Text>
                                                <Enum>34</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_EventEnable</Text>
                                                <Enum>35</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_EventState</Text>
                                                <Enum>36</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_EventType</Text>
                                                <Enum>37</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ExceptionSchedule</Text>
                                                <Enum>38</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_FaultValues</Text>
                                                <Enum>39</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_FeedbackValue</Text>
                                                <Enum>40</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_FileAccessMethod</Text>
                                                <Enum>41</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_FileSize</Text>
                                                <Enum>42</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_FileType</Text>
                                                <Enum>43</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_FirmwareRevision</Text>
                                                <Enum>44</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_HighLimit</Text>
                                                <Enum>45</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_InactiveText</Text>
                                                <Enum>46</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_InProcess</Text>
                                                <Enum>47</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_InstanceOf</Text>
                                                <Enum>48</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_IntegralConstant</Text>
                                                <Enum>49</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_IntegralConstantUnits</Text>
                                                <Enum>50</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_IssueConfirmedNotifications</Text>
                                                <Enum>51</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LimitEnable</Text>
                                                <Enum>52</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ListOfGroupMembers</Text>
                                                <Enum>53</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ListOfObjectPropertyReferences</Text>
                                                <Enum>54</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ListOfSessionKeys</Text>
                                                <Enum>55</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LocalDate</Text>
                                                <Enum>56</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LocalTime</Text>
                                                <Enum>57</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Location</Text>
                                                <Enum>58</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LowLimit</Text>
                                                <Enum>59</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ManipulatedVariableReference</Text>
                                                <Enum>60</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaximumOutput</Text>
                                                <Enum>61</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaxApduLengthAccepted</Text>
                                                <Enum>62</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaxInfoFrames</Text>
                                                <Enum>63</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaxMaster</Text>
                                                <Enum>64</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaxPresValue</Text>
                                                <Enum>65</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MinimumOfftime</Text>
                                                <Enum>66</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MinimumOntime</Text>
                                                <Enum>67</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MinimumOutput</Text>
                                                <Enum>68</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MinPresValue</Text>
                                                <Enum>69</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ModelName</Text>
                                                <Enum>70</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ModificationDate</Text>
                                                <Enum>71</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_NotifyType</Text>
                                                <Enum>72</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_NumberOfAPDURetries</Text>
                                                <Enum>73</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_NumberOfStates</Text>
                                                <Enum>74</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ObjectIdentifier</Text>
                                                <Enum>75</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ObjectList</Text>
                                                <Enum>76</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ObjectName</Text>
                                                <Enum>77</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ObjectReference</Text>
                                                <Enum>78</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ObjectType</Text>
                                                <Enum>79</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Optional</Text>
                                                <Enum>80</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_OutOfService</Text>
                                                <Enum>81</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_OutputUnits</Text>
                                                <Enum>82</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_EventParameters</Text>
                                                <Enum>83</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Polarity</Text>
                                                <Enum>84</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_PresentValue</Text>
                                                <Enum>85</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Priority</Text>
                                                <Enum>86</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_PriorityArray</Text>
                                                <Enum>87</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_PriorityForWriting</Text>
                                                <Enum>88</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProcessIdentifier</Text>
                                                <Enum>89</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProgramChange</Text>
                                                <Enum>90</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProgramLocation</Text>
                                                <Enum>91</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProgramState</Text>
                                                <Enum>92</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProportionalConstant</Text>
                                                <Enum>93</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProportionalConstantUnits</Text>
                                                <Enum>94</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProtocolObjectTypesSupported</Text>
                                                <Enum>96</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProtocolServicesSupported</Text>
                                                <Enum>97</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProtocolVersion</Text>
                                                <Enum>98</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ReadOnly</Text>
                                                <Enum>99</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ReasonForHalt</Text>
                                                <Enum>100</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Recipient</Text>
                                                <Enum>101</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_RecipientList</Text>
                                                <Enum>102</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Reliability</Text>
                                                <Enum>103</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_RelinquishDefault</Text>
                                                <Enum>104</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Required</Text>
                                                <Enum>105</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Resolution</Text>
                                                <Enum>106</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_SegmentationSupported</Text>
                                                <Enum>107</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Setpoint</Text>
                                                <Enum>108</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_SetpointReference</Text>
                                                <Enum>109</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_StateText</Text>
                                                <Enum>110</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_StatusFlags</Text>
                                                <Enum>111</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_SystemStatus</Text>
                                                <Enum>112</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_TimeDelay</Text>
                                                <Enum>113</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_TimeOfActiveTimeReset</Text>
                                                <Enum>114</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_TimeOfStateCountReset</Text>
                                                <Enum>115</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_TimeSynchronizationRecipients</Text>
                                                <Enum>116</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Units</Text>
                                                <Enum>117</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_UpdateInterval</Text>
                                                <Enum>118</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_UtcOffset</Text>
                                                <Enum>119</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_VendorIdentifier</Text>
                                                <Enum>120</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_VendorName</Text>
                                                <Enum>121</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_VtClassesSupported</Text>
                                                <Enum>122</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_WeeklySchedule</Text>
                                                <Enum>123</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AttemptedSamples</Text>
                                                <Enum>124</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AverageValue</Text>
                                                <Enum>125</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_BufferSize</Text>
                                                <Enum>126</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ClientCovIncrement</Text>
                                                <Enum>127</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_CovResubscriptionInterval</Text>
                                                <Enum>128</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_EventTimeStamps</Text>
                                                <Enum>130</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LogBuffer</Text>
                                                <Enum>131</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LogDeviceObjectProperty</Text>
                                                <Enum>132</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LogEnable</Text>
                                                <Enum>133</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LogInterval</Text>
                                                <Enum>134</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaximumValue</Text>
                                                <Enum>135</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MinimumValue</Text>
                                                <Enum>136</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_NotificationThreshold</Text>
                                                <Enum>137</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProtocolRevision</Text>
                                                <Enum>139</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_RecordsSinceNotification</Text>
                                                <Enum>140</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_RecordCount</Text>
                                                <Enum>141</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_StartTime</Text>
                                                <Enum>142</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_StopTime</Text>
                                                <Enum>143</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_StopWhenFull</Text>
                                                <Enum>144</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_TotalRecordCount</Text>
                                                <Enum>145</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ValidSamples</Text>
                                                <Enum>146</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_WindowInterval</Text>
                                                <Enum>147</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_WindowSamples</Text>
                                                <Enum>148</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaximumValueTimestamp</Text>
                                                <Enum>149</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MinimumValueTimestamp</Text>
                                                <Enum>150</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_VarianceValue</Text>
                                                <Enum>151</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ActiveCovSubscriptions</Text>
                                                <Enum>152</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_BackupFailureTimeout</Text>
                                                <Enum>153</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ConfigurationFiles</Text>
                                                <Enum>154</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_DatabaseRevision</Text>
                                                <Enum>155</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_DirectReading</Text>
                                                <Enum>156</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LastRestoreTime</Text>
                                                <Enum>157</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaintenanceRequired</Text>
                                                <Enum>158</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MemberOf</Text>
                                                <Enum>159</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Mode</Text>
                                                <Enum>160</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_OperationExpected</Text>
                                                <Enum>161</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Setting</Text>
                                                <Enum>162</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Silenced</Text>
                                                <Enum>163</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_TrackingValue</Text>
                                                <Enum>164</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ZoneMembers</Text>
                                                <Enum>165</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LifeSafetyAlarmValues</Text>
                                                <Enum>166</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_MaxSegmentsAccepted</Text>
                                                <Enum>167</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ProfileName</Text>
                                                <Enum>168</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_InternalUse</Text>
                                                <Enum>169</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LastNotifyRecord</Text>
                                                <Enum>173</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ScheduleDefault</Text>
                                                <Enum>174</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AcceptedModes</Text>
                                                <Enum>175</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_AdjustValue</Text>
                                                <Enum>176</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Count</Text>
                                                <Enum>177</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_CountBeforeChange</Text>
                                                <Enum>178</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_CovPeriod</Text>
                                                <Enum>180</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_InputReference</Text>
                                                <Enum>181</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LimitMonitoringInterval</Text>
                                                <Enum>182</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LoggingObject</Text>
                                                <Enum>183</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_LoggingRecord</Text>
                                                <Enum>184</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Prescale</Text>
                                                <Enum>185</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_PulseRate</Text>
                                                <Enum>186</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_Scale</Text>
                                                <Enum>187</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ScaleFactor</Text>
                                                <Enum>188</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_UpdateTime</Text>
                                                <Enum>189</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ValueBeforeChange</Text>
                                                <Enum>190</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ValueSet</Text>
                                                <Enum>191</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetPropertyIdentifier_ValueChangeTime</Text>
                                                <Enum>192</Enum>
                                            </EnumInfo>
                                          </DataType>");
                    // Same append step as for the object type enumeration; the property identifier
                    // definition follows it in the output.
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Event state enumeration with values 0 to 5, used for the EventState property
                    // with bit size 16.
                    document.LoadXml("<DataType>\r\n                                            <Name>E_BACnetEventState</Name>\r\n                                            <Type>INT</Type>\r\n                                            <BitSize>16</BitSize>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventState_state_normal</Text>\r\n                                              <Enum>0</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventState_fault</Text>\r\n                                              <Enum>1</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventState_offnormal</Text>\r\n                                              <Enum>2</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventState_high_limit</Text>\r\n                                              <Enum>3</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventState_low_limit</Text>\r\n                                              <Enum>4</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventState_life_safety_alarm</Text>\r\n                                              <Enum>5</Enum>\r\n                                            </EnumInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Event type enumeration with values 0 to 11, used for the EventType property
                    // with bit size 16.
                    document.LoadXml("<DataType>\r\n                                            <Name>E_BACnetEventType</Name>\r\n                                            <Type>INT</Type>\r\n                                            <BitSize>16</BitSize>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_change_of_bitstring</Text>\r\n                                              <Enum>0</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_change_of_state</Text>\r\n                                              <Enum>1</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_change_of_value</Text>\r\n                                              <Enum>2</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_command_failure</Text>\r\n                                              <Enum>3</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_floating_limit</Text>\r\n                                              <Enum>4</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_out_of_range</Text>\r\n                                              <Enum>5</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_complex_event_type</Text>\r\n                                              <Enum>6</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_deprecated</Text>\r\n                                              <Enum>7</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_change_of_life_safety</Text>\r\n                                              <Enum>8</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_enumeration</Text>\r\n                                              <Enum>9</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_buffer_ready</Text>\r\n                                              <Enum>10</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                              <Text>BACnetEventType_unsigned_range</Text>\r\n                                              <Enum>11</Enum>\r\n                                            </EnumInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Notify type enumeration with values 0 to 2, used for the NotifyType property
                    // with bit size 16.
                    document.LoadXml("<DataType>\r\n                                            <Name>E_BACnetNotifyType</Name>\r\n                                            <Type>INT</Type>\r\n                                            <BitSize>16</BitSize>\r\n                                            <EnumInfo>\r\n                                                <Text>BACnetNotifyType_alarm</Text>\r\n                                                <Enum>0</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                                <Text>BACnetNotifyType_notify_event</Text>\r\n                                                <Enum>1</Enum>\r\n                                            </EnumInfo>\r\n                                            <EnumInfo>\r\n                                                <Text>BACnetNotifyType_ack_notification</Text>\r\n                                                <Enum>2</Enum>\r\n                                            </EnumInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Date structure of four one-byte fields at bit offsets 0, 8, 16 and 24, which
                    // gives the declared 8 x 4 = 32 bits. LocalDate symbols use it directly, and
                    // the date-time and date range structures below embed it, so its size must
                    // stay 32.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_Date</Name>\r\n                                            <BitSize>32</BitSize>\r\n                                            <SubItem>\r\n                                              <Name>byYear</Name>\r\n                                              <Type>BYTE</Type>\r\n                                              <Comment>\r\n                                                <![CDATA[year minus 1900 X'FF' = unspecified]]>\r\n                                              </Comment>\r\n                                              <BitSize>8</BitSize>\r\n                                              <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                              <Name>byMonth</Name>\r\n                                              <Type>BYTE</Type>\r\n                                              <Comment>\r\n                                                <![CDATA[(1.. 12) 1 = January X'FF' = unspecified]]>\r\n                                              </Comment>\r\n                                              <BitSize>8</BitSize>\r\n                                              <BitOffs>8</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                              <Name>byDay</Name>\r\n                                              <Type>BYTE</Type>\r\n                                              <Comment>\r\n                                                <![CDATA[day OF month (1..31), X'FF' = unspecified]]>\r\n                                              </Comment>\r\n                                              <BitSize>8</BitSize>\r\n                                              <BitOffs>16</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                              <Name>byDayOfWeek</Name>\r\n                                              <Type>BYTE</Type>\r\n                                              <Comment>\r\n                                                <![CDATA[day OF week (1..7) 1 = Monday -- 7 = Sunday -- X'FF' = unspecified]]>\r\n                                              </Comment>\r\n                                              <BitSize>8</BitSize>\r\n                                              <BitOffs>24</BitOffs>\r\n                                            </SubItem>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Time structure laid out like the date: four bytes for hour, minute, second
                    // and hundredths at offsets 0 to 24, 32 bits in all. LocalTime symbols use it,
                    // and ST_BACnet_DateTime embeds it.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_Time</Name>\r\n                                            <BitSize>32</BitSize>\r\n                                            <SubItem>\r\n                                                <Name>byHour</Name>\r\n                                                <Type>BYTE</Type>\r\n                                                <Comment>\r\n                                                  <![CDATA[hour (0..23), (X'FF') = unspecified]]>\r\n                                                </Comment>\r\n                                                <BitSize>8</BitSize>\r\n                                                <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>byMinute</Name>\r\n                                                <Type>BYTE</Type>\r\n                                                <Comment>\r\n                                                  <![CDATA[minute (0..59), (X'FF') = unspecified]]>\r\n                                                </Comment>\r\n                                                <BitSize>8</BitSize>\r\n                                                <BitOffs>8</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>bySecond</Name>\r\n                                                <Type>BYTE</Type>\r\n                                                <Comment>\r\n                                                  <![CDATA[(0..59), (X'FF') = unspecified]]>\r\n                                                </Comment>\r\n                                                <BitSize>8</BitSize>\r\n                                                <BitOffs>16</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>byHundredths</Name>\r\n                                                <Type>BYTE</Type>\r\n                                                <Comment>\r\n                                                  <![CDATA[hundredths (0..99), (X'FF') = unspecified]]>\r\n                                                </Comment>\r\n                                                <BitSize>8</BitSize>\r\n                                                <BitOffs>24</BitOffs>\r\n                                            </SubItem>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Date followed by time, 32 bits each at offsets 0 and 32, 64 bits in total.
                    // It is declared after both parts, so they come before it in the file. The six
                    // date-time properties in ConvertSpecialBACnetType use it.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_DateTime</Name>\r\n                                            <BitSize>64</BitSize>\r\n                                            <SubItem>\r\n                                                <Name>stDate</Name>\r\n                                                <Type>ST_BACnet_Date</Type>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>stTime</Name>\r\n                                                <Type>ST_BACnet_Time</Type>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>32</BitOffs>\r\n                                            </SubItem>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // A 32-bit choice DWORD at offset 0, then the 64-bit date-time at offset 32,
                    // giving 32 + 64 = 96 bits. Three of these make the 288-bit EventTimeStamps
                    // array declared further down.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_TimeStamp</Name>\r\n                                            <BitSize>96</BitSize>\r\n                                            <SubItem>\r\n                                                <Name>dwChoice</Name>\r\n                                                <Type>DWORD</Type>\r\n                                                <Comment>\r\n                                                  <![CDATA[0 = Time (not supported), 1 = SequenceNumber (not supported), 2 = DateTime]]>\r\n                                                </Comment>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>stDateTime</Name>\r\n                                                <Type>ST_BACnet_DateTime</Type>\r\n                                                <BitSize>64</BitSize>\r\n                                                <BitOffs>32</BitOffs>\r\n                                            </SubItem>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Start and end dates of 32 bits each at offsets 0 and 32. Used for the
                    // EffectivePeriod property with bit size 64.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_DateRange</Name>\r\n                                            <BitSize>64</BitSize>\r\n                                            <SubItem>\r\n                                                <Name>stStartDate</Name>\r\n                                                <Type>ST_BACnet_Date</Type>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>stEndDate</Name>\r\n                                                <Type>ST_BACnet_Date</Type>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>32</BitOffs>\r\n                                            </SubItem>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Two 32-bit unsigned fields, 64 bits in total, matched by the Prescale case
                    // of ConvertSpecialBACnetType.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_Prescale</Name>\r\n                                            <BitSize>64</BitSize>\r\n                                            <SubItem>\r\n                                                <Name>udiMultiplier</Name>\r\n                                                <Type>UDINT</Type>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>udiModuloDivide</Name>\r\n                                                <Type>UDINT</Type>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>32</BitOffs>\r\n                                            </SubItem>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Priority slot for binary objects. A 32-bit choice is followed by an 8-bit
                    // BOOL at offset 32, then an 8-bit and a 16-bit filler, giving 32 + 8 + 8 + 16
                    // = 64 bits, the same size as the integer and real variants.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_PriorityValueBinary</Name>\r\n                                            <BitSize>64</BitSize>\r\n                                            <SubItem>\r\n                                                <Name>dwChoice</Name>\r\n                                                <Type>DWORD</Type>\r\n                                                <Comment><![CDATA[0 = NULL (not supported), 1 = Real (not supported), 2 = Binary, 3 = Integer (not supported)]]></Comment>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>bValue</Name>\r\n                                                <Type>BOOL</Type>\r\n                                                <BitSize>8</BitSize>\r\n                                                <BitOffs>32</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>byDummy</Name>\r\n                                                <Type>BYTE</Type>\r\n                                                <BitSize>8</BitSize>\r\n                                                <BitOffs>40</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>wDummy</Name>\r\n                                                <Type>WORD</Type>\r\n                                                <BitSize>16</BitSize>\r\n                                                <BitOffs>48</BitOffs>\r\n                                            </SubItem>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Integer variant: the choice DWORD plus a 32-bit DWORD value, 64 bits.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_PriorityValueInteger</Name>\r\n                                            <BitSize>64</BitSize>\r\n                                            <SubItem>\r\n                                                <Name>dwChoice</Name>\r\n                                                <Type>DWORD</Type>\r\n                                                <Comment><![CDATA[0 = NULL (not supported), 1 = Real (not supported), 2 = Binary (not supported), 3 = Integer]]></Comment>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>dwValue</Name>\r\n                                                <Type>DWORD</Type>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>32</BitOffs>\r\n                                            </SubItem>\r\n                                        </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Real variant: the choice DWORD plus a 32-bit REAL value, 64 bits. Because
                    // all three priority variants are 64 bits, each 16-slot array below is 16 x 64
                    // = 1024 bits.
                    document.LoadXml("<DataType>\r\n                                            <Name>ST_BACnet_PriorityValueReal</Name>\r\n                                            <BitSize>64</BitSize>\r\n                                            <SubItem>\r\n                                                <Name>dwChoice</Name>\r\n                                                <Type>DWORD</Type>\r\n                                                <Comment><![CDATA[0 = NULL (not supported), 1 = Real , 2 = Binary (not supported), 3 = Integer (not supported)]]></Comment>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>0</BitOffs>\r\n                                            </SubItem>\r\n                                            <SubItem>\r\n                                                <Name>rValue</Name>\r\n                                                <Type>REAL</Type>\r\n                                                <BitSize>32</BitSize>\r\n                                                <BitOffs>32</BitOffs>\r\n                                            </SubItem>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Three UDINTs, 3 x 32 = 96 bits; this is the type given to the Priority
                    // property of notification class objects.
                    document.LoadXml("<DataType>\r\n                                            <Name>ARRAY [1..3] OF UDINT</Name>\r\n                                            <Type>UDINT</Type>\r\n                                            <BitSize>96</BitSize>\r\n                                            <ArrayInfo>\r\n                                                <LBound>1</LBound>\r\n                                                <Elements>3</Elements>\r\n                                            </ArrayInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Two WORDs, 2 x 16 = 32 bits, used for ProtocolObjectTypesSupported.
                    document.LoadXml("<DataType>\r\n                                            <Name>ARRAY [1..2] OF WORD</Name>\r\n                                            <Type>WORD</Type>\r\n                                            <BitSize>32</BitSize>\r\n                                            <ArrayInfo>\r\n                                                <LBound>1</LBound>\r\n                                                <Elements>2</Elements>\r\n                                            </ArrayInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Four WORDs, 4 x 16 = 64 bits, used for ProtocolServicesSupported.
                    document.LoadXml("<DataType>\r\n                                            <Name>ARRAY [1..4] OF WORD</Name>\r\n                                            <Type>WORD</Type>\r\n                                            <BitSize>64</BitSize>\r\n                                            <ArrayInfo>\r\n                                                <LBound>1</LBound>\r\n                                                <Elements>4</Elements>\r\n                                            </ArrayInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Three 96-bit timestamps, 3 x 96 = 288 bits, used for EventTimeStamps. The
                    // embedded comment names what each index holds.
                    document.LoadXml("<DataType>\r\n                                            <Name>ARRAY [1..3] OF ST_BACnet_TimeStamp</Name>\r\n                                            <Type>ST_BACnet_TimeStamp</Type>\r\n                                            <Comment><![CDATA[1 = ToOffNormal, 2 = ToFault, 3 = ToNormal]]></Comment>\r\n                                            <BitSize>288</BitSize>\r\n                                            <ArrayInfo>\r\n                                                <LBound>1</LBound>\r\n                                                <Elements>3</Elements>\r\n                                            </ArrayInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Sixteen binary priority slots, 1024 bits, used for PriorityArray of binary
                    // output and binary value objects.
                    document.LoadXml("<DataType>\r\n                                            <Name>ARRAY [1..16] OF ST_BACnet_PriorityValueBinary</Name>\r\n                                            <Type>ST_BACnet_PriorityValueBinary</Type>\r\n                                            <BitSize>1024</BitSize>\r\n                                            <ArrayInfo>\r\n                                                <LBound>1</LBound>\r\n                                                <Elements>16</Elements>\r\n                                            </ArrayInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Sixteen integer slots, 1024 bits, used for PriorityArray of multi-state
                    // output and multi-state value objects.
                    document.LoadXml("<DataType>\r\n                                            <Name>ARRAY [1..16] OF ST_BACnet_PriorityValueInteger</Name>\r\n                                            <Type>ST_BACnet_PriorityValueInteger</Type>\r\n                                            <BitSize>1024</BitSize>\r\n                                            <ArrayInfo>\r\n                                                <LBound>1</LBound>\r\n                                                <Elements>16</Elements>\r\n                                            </ArrayInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Sixteen real slots, 1024 bits, used for PriorityArray of analog output and
                    // analog value objects. This is the last DataType appended.
                    document.LoadXml("<DataType>\r\n                                            <Name>ARRAY [1..16] OF ST_BACnet_PriorityValueReal</Name>\r\n                                            <Type>ST_BACnet_PriorityValueReal</Type>\r\n                                            <BitSize>1024</BitSize>\r\n                                            <ArrayInfo>\r\n                                                <LBound>1</LBound>\r\n                                                <Elements>16</Elements>\r\n                                            </ArrayInfo>\r\n                                          </DataType>");
                    dataTypesNode.InnerXml = dataTypesNode.InnerXml + document.InnerXml;
                    // Symbols follows DataTypes under the root and receives every Symbol element
                    // that AddObject creates.
                    XmlNode symbolsNode = targetDoc.CreateElement("Symbols");
                    projectInfoNode.AppendChild(symbolsNode);
                    // Each direct child of the client or server item starts a recursive walk.
                    // AddObject handles its own descendants, so only the first level is iterated
                    // here, with 1-based indexes up to ChildCount inclusive.
                    for (int i = 1; i <= ipCS.ChildCount; i++)
                    {
                        this.AddObject(targetDoc, symbolsNode, ipCS.get_Child(i));
                    }
                }
                // Indent follows the instance flag, with one tab per level. NewLineHandling.None
                // leaves line breaks inside text as they are, and the declaration held in
                // targetDoc is written because OmitXmlDeclaration is false.
                XmlWriterSettings settings = new XmlWriterSettings {
                    Indent = this.m_bIndentXmlDocument,
                    IndentChars = "\t",
                    OmitXmlDeclaration = false,
                    NewLineOnAttributes = false,
                    NewLineHandling = NewLineHandling.None,
                    Encoding = System.Text.Encoding.UTF8
                };
                // XmlWriter.Create with a path creates the file and replaces any existing file of
                // that name.
                XmlWriter writer = XmlWriter.Create(targetFileName, settings);
                // Serialises the declaration, the comment and the root element in document order.
                targetDoc.WriteTo(writer);
                // Closing flushes buffered output and releases the file; until then the file on
                // disk may be incomplete.
                writer.Close();
            }
            catch (Exception)
            {
                // Rethrows the same exception with its stack trace intact. Errors from XML
                // loading, parameter reads or file writing therefore reach the caller of Generate
                // and end its loop.
                throw;
            }
        }

        /// <summary>
        /// Adds Symbol elements for one object, then recurses into its children depth-first, so an
        /// object's symbols come before those of its descendants. For each supported online
        /// property of the object's type it builds one Symbol: name, optional path, type, IGroup,
        /// IOffset, bit size, a direction for process data, an optional tag value and comment, and
        /// the short BACnet type name. An exception here ends work on the current object without
        /// reaching the caller. Symbols already appended stay, and the caller goes on with the next
        /// sibling.
        /// </summary>
        private void AddObject(XmlDocument targetDoc, XmlNode symbolsNode, ITcSmTreeItem systemManagerTreeItem)
        {
            try
            {
                // The item's own XML, parsed once and used for all the parameter, object type and
                // PLC tag lookups below.
                XmlDocument document = new XmlDocument();
                // Produced with true, unlike the false used for the device and client or server
                // items. The reads below look up parameters and the extension node in this XML.
                document.LoadXml(systemManagerTreeItem.ProduceXml(true));
                // Intermediate path of the item, derived from its tree path. It is empty for
                // shallow items, and then no Path element is written.
                string path = this.ConvertBACnetPath(systemManagerTreeItem.PathName);
                // Used unchanged as IOffset of every Symbol this object produces, so all
                // properties of one object share one offset and differ only in IGroup.
                uint objectIdentifier = XmlHelper.ReadParameterValueUInt32(document, "TcIoBACnetPropCfg_PropObjectIdentifier");
                XmlHelper.ReadParameterValueString(document, "TcIoBACnetPropCfg_PropObjectName");
                XmlHelper.ReadParameterValueString(document, "TcIoBACnetPropCfg_PropLocation");
                XmlHelper.ReadParameterValueString(document, "TcIoBACnetPropCfg_PropDescription");
                XmlHelper.ReadParameterValueUInt32(document, "TcIoBACnetPropCfg_PropBackupFailureTimeout");
                XmlHelper.ReadParameterValueUInt32(document, "TcIoBACnetPropCfg_PropApduSegmentTimeout");
                XmlHelper.ReadParameterValueUInt32(document, "TcIoBACnetPropCfg_PropApduTimeout");
                XmlHelper.ReadParameterValueUInt32(document, "TcIoBACnetPropCfg_PropNumberOfAPDURetries");
                XmlHelper.ReadParameterValueUInt32(document, "TcIoBACnetPropCfg_PropTimeSynchronizationInterval");
                XmlHelper.ReadParameterValueUInt32(document, "TcIoBACnetPropCfg_PropIntervalOffset");
                XmlHelper.ReadParameterValueBoolean(document, "TcIoBACnetPropCfg_PropAlignIntervals");
                XmlHelper.ReadParameterValueBoolean(document, "TcIoBACnetPropCfg_PropTimeSynchronizationUseUTC");
                // Position of the object type, used as an index into two enum declaration lists
                // below.
                int objectTypeIndex = XmlHelper.ReadObjectType(document);
                // Enum.GetValues returns members in ascending order of value, so the index picks a
                // member by position, not by numeric value. Position and value coincide only when
                // the enum's values start at 0 with no gaps. An index past the end throws, and the
                // catch then ends this object.
                BACnetObjectType objectType = (BACnetObjectType) Enum.GetValues(typeof(BACnetObjectType)).GetValue(objectTypeIndex);
                // Supported online properties for the object type. False is passed as the second
                // argument, matching the false passed to isProcessInData and isProcessOutData
                // below.
                foreach (BACnetPropertyIdentifier propertyId in PropertyDescriptions.GetSupportedOnlineProps(objectType, false))
                {
                    // Description looked up by the property's numeric value. It supplies the
                    // property name, the property type that ConvertSpecialBACnetType switches on,
                    // and the process data tests.
                    PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint) propertyId);
                    // Set by ConvertSpecialBACnetType in whichever branch runs. It stays empty if
                    // that method cannot settle a size.
                    string bitSize = string.Empty;
                    bool isPointer = false;
                    // The Symbol is attached to Symbols before its children are created, so if a
                    // later step throws, a partly filled Symbol remains in the output.
                    XmlNode symbolNode = targetDoc.CreateElement("Symbol");
                    symbolsNode.AppendChild(symbolNode);
                    // Input process data is tested first, so a property that passes both tests is
                    // written with Direction Input. The three branches build the same children and
                    // differ only in the Direction element: Input, Output or none.
                    if (propDesc.isProcessInData((ushort) objectType, false))
                    {
                        XmlNode nameNode = targetDoc.CreateElement("Name");
                        // Object name and property name are cleaned separately and joined by a
                        // period added after cleaning, so that period survives. Example: object
                        // Room 1\/A and property Present Value become Room_1_A.Present_Value. The
                        // escaped slash becomes an underscore first, then spaces and periods
                        // become underscores.
                        nameNode.InnerText = this.RemoveInvalidCharacters(systemManagerTreeItem.Name.Replace(@"\/", "_")) + "." + this.RemoveInvalidCharacters(propDesc.propName);
                        symbolNode.AppendChild(nameNode);
                        // Path is written only when ConvertBACnetPath found intermediate levels.
                        // Its spaces and periods are cleaned, while its \/ separators are kept.
                        if (path.Length > 0)
                        {
                            XmlNode pathNode = targetDoc.CreateElement("Path");
                            pathNode.InnerText = this.RemoveInvalidCharacters(path);
                            symbolNode.AppendChild(pathNode);
                        }
                        XmlNode typeNode = targetDoc.CreateElement("Type");
                        // Returns the PLC type name and sets bitSize through the out parameter;
                        // the same call also sets isPointer.
                        typeNode.InnerText = this.ConvertSpecialBACnetType(propDesc, objectType, out bitSize, out isPointer);
                        if (isPointer)
                        {
                            XmlAttribute pointerAttribute = targetDoc.CreateAttribute("Pointer");
                            pointerAttribute.InnerText = "1";
                            typeNode.Attributes.Append(pointerAttribute);
                        }
                        symbolNode.AppendChild(typeNode);
                        XmlNode iGroupNode = targetDoc.CreateElement("IGroup");
                        // Index group: the property's numeric value added to 0x80000000, except
                        // for LogBuffer, which gets a fixed value. Example: a property with
                        // numeric value 85 gives 2147483648 + 85 = 2147483733, written in decimal.
                        iGroupNode.InnerText = (propertyId == BACnetPropertyIdentifier.LogBuffer) ? "2206204035" : (0x80000000u + (uint) propertyId).ToString();
                        symbolNode.AppendChild(iGroupNode);
                        XmlNode iOffsetNode = targetDoc.CreateElement("IOffset");
                        // The BACnet object identifier, written as a decimal unsigned number.
                        iOffsetNode.InnerText = objectIdentifier.ToString();
                        symbolNode.AppendChild(iOffsetNode);
                        XmlNode bitSizeNode = targetDoc.CreateElement("BitSize");
                        // Bit size string from ConvertSpecialBACnetType; an empty string gives an
                        // empty BitSize element.
                        bitSizeNode.InnerText = bitSize;
                        symbolNode.AppendChild(bitSizeNode);
                        XmlNode directionNode = targetDoc.CreateElement("Direction");
                        // Direction is written only for process data: Input in this branch, Output
                        // in the next.
                        directionNode.InnerText = "Input";
                        symbolNode.AppendChild(directionNode);
                    }
                    else if (propDesc.isProcessOutData((ushort) objectType, false))
                    {
                        // Reached when the property is output process data but not input process
                        // data. Apart from Direction Output, this branch matches the input branch
                        // step for step.
                        XmlNode nameNode = targetDoc.CreateElement("Name");
                        nameNode.InnerText = this.RemoveInvalidCharacters(systemManagerTreeItem.Name.Replace(@"\/", "_")) + "." + this.RemoveInvalidCharacters(propDesc.propName);
                        symbolNode.AppendChild(nameNode);
                        if (path.Length > 0)
                        {
                            XmlNode pathNode = targetDoc.CreateElement("Path");
                            pathNode.InnerText = this.RemoveInvalidCharacters(path);
                            symbolNode.AppendChild(pathNode);
                        }
                        XmlNode typeNode = targetDoc.CreateElement("Type");
                        typeNode.InnerText = this.ConvertSpecialBACnetType(propDesc, objectType, out bitSize, out isPointer);
                        if (isPointer)
                        {
                            XmlAttribute pointerAttribute = targetDoc.CreateAttribute("Pointer");
                            pointerAttribute.InnerText = "1";
                            typeNode.Attributes.Append(pointerAttribute);
                        }
                        symbolNode.AppendChild(typeNode);
                        XmlNode iGroupNode = targetDoc.CreateElement("IGroup");
                        iGroupNode.InnerText = (propertyId == BACnetPropertyIdentifier.LogBuffer) ? "2206204035" : (0x80000000u + (uint) propertyId).ToString();
                        symbolNode.AppendChild(iGroupNode);
                        XmlNode iOffsetNode = targetDoc.CreateElement("IOffset");
                        iOffsetNode.InnerText = objectIdentifier.ToString();
                        symbolNode.AppendChild(iOffsetNode);
                        XmlNode bitSizeNode = targetDoc.CreateElement("BitSize");
                        bitSizeNode.InnerText = bitSize;
                        symbolNode.AppendChild(bitSizeNode);
                        XmlNode directionNode = targetDoc.CreateElement("Direction");
                        directionNode.InnerText = "Output";
                        symbolNode.AppendChild(directionNode);
                    }
                    else
                    {
                        // Neither input nor output process data: the same elements as above, but
                        // no Direction element.
                        XmlNode nameNode = targetDoc.CreateElement("Name");
                        nameNode.InnerText = this.RemoveInvalidCharacters(systemManagerTreeItem.Name.Replace(@"\/", "_")) + "." + this.RemoveInvalidCharacters(propDesc.propName);
                        symbolNode.AppendChild(nameNode);
                        if (path.Length > 0)
                        {
                            XmlNode pathNode = targetDoc.CreateElement("Path");
                            pathNode.InnerText = this.RemoveInvalidCharacters(path);
                            symbolNode.AppendChild(pathNode);
                        }
                        XmlNode typeNode = targetDoc.CreateElement("Type");
                        typeNode.InnerText = this.ConvertSpecialBACnetType(propDesc, objectType, out bitSize, out isPointer);
                        if (isPointer)
                        {
                            XmlAttribute pointerAttribute = targetDoc.CreateAttribute("Pointer");
                            pointerAttribute.InnerText = "1";
                            typeNode.Attributes.Append(pointerAttribute);
                        }
                        symbolNode.AppendChild(typeNode);
                        XmlNode iGroupNode = targetDoc.CreateElement("IGroup");
                        iGroupNode.InnerText = (propertyId == BACnetPropertyIdentifier.LogBuffer) ? "2206204035" : (0x80000000u + (uint) propertyId).ToString();
                        symbolNode.AppendChild(iGroupNode);
                        XmlNode iOffsetNode = targetDoc.CreateElement("IOffset");
                        iOffsetNode.InnerText = objectIdentifier.ToString();
                        symbolNode.AppendChild(iOffsetNode);
                        XmlNode bitSizeNode = targetDoc.CreateElement("BitSize");
                        bitSizeNode.InnerText = bitSize;
                        symbolNode.AppendChild(bitSizeNode);
                    }
                    // Both attributes of the PlcTag_tag extension parameter are read from this
                    // object's XML. They are the same for every property of the object, so every
                    // Symbol of one object carries the same tag.
                    string tagValue = this.ReadExtensionParaAttrString(document, "PlcTag_tag", "Value");
                    string tagComment = this.ReadExtensionParaAttrString(document, "PlcTag_tag", "Desc");
                    // Tag elements are written only when both attributes exist; a value without a
                    // description, or a description without a value, produces neither.
                    if ((tagValue != null) && (tagComment != null))
                    {
                        XmlNode tagValueNode = targetDoc.CreateElement("TagValue");
                        tagValueNode.InnerText = tagValue;
                        symbolNode.AppendChild(tagValueNode);
                        XmlNode tagCommentNode = targetDoc.CreateElement("TagComment");
                        tagCommentNode.InnerText = tagComment;
                        symbolNode.AppendChild(tagCommentNode);
                    }
                    XmlNode bacnetTypeNode = targetDoc.CreateElement("BACnetType");
                    // Takes the name from BACnetObjectTypeShort at the same index as the object
                    // type. Both enums must therefore list matching members in the same order, and
                    // an index past this name list throws and ends the object.
                    bacnetTypeNode.InnerText = Enum.GetNames(typeof(BACnetObjectTypeShort))[objectTypeIndex];
                    symbolNode.AppendChild(bacnetTypeNode);
                }
                // Recursion starts only after all properties of this object are done, and only if
                // nothing above threw. Each child call has its own catch, so a failure in one
                // subtree does not stop its siblings.
                for (int i = 1; i <= systemManagerTreeItem.ChildCount; i++)
                {
                    this.AddObject(targetDoc, symbolsNode, systemManagerTreeItem.get_Child(i));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the intermediate part of a tree path, whose levels are separated by ^. Escaped \/
        /// sequences are first turned into underscores, so they cannot be confused with the \/
        /// separator written here. The first three levels and the last level are dropped, and the
        /// rest are joined with \/. On any exception, whatever was built so far is returned.
        /// </summary>
        private string ConvertBACnetPath(string treeItemPath)
        {
            string path = string.Empty;
            try
            {
                // Replaced before splitting, so a name containing \/ keeps a single underscore in
                // its place.
                treeItemPath = treeItemPath.Replace(@"\/", "_");
                // Example: A^B^C^D^E^F splits into six parts, indexes 0 to 5.
                string[] parts = treeItemPath.Split(new char[] { '^' });
                // With four or fewer parts nothing lies between the dropped prefix and the last
                // level, so the result is empty. Five parts, A^B^C^D^E, give just D.
                if (parts.Length > 4)
                {
                    // Runs from index 3 to the second-to-last index; for the six-part example, i
                    // takes the values 3 and 4.
                    for (int i = 3; i <= (parts.Length - 2); i++)
                    {
                        // A separator follows every part except the final one, so the six-part
                        // example yields D\/E with no trailing separator.
                        path = (i != (parts.Length - 2)) ? (path + parts[i] + @"\/") : (path + parts[i]);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Returns an empty string rather than null when nothing qualifies, so AddObject can
            // test Length directly.
            return path;
        }

        /// <summary>
        /// Maps a property to a PLC type name and a bit size. Two object-specific overrides are
        /// checked first. A switch on the property type then chooses fixed names that match the
        /// DataTypes catalogue, fixed byte buffers or strings. Anything else falls back to DINT for
        /// enumerations or to the description's own type. bitSize is always a decimal count of
        /// bits, and pointer is set to false on entry.
        /// </summary>
        private string ConvertSpecialBACnetType(PropEntryDesc instance, BACnetObjectType objectType, out string bitSize, out bool pointer)
        {
            // Defaults, returned when no branch assigns a value or an exception cuts the mapping
            // short: an empty type name and an empty bit size.
            string typeName = string.Empty;
            bitSize = string.Empty;
            pointer = false;
            try
            {
                // Present value of schedule and group objects is treated as a 1024-byte buffer,
                // 1024 x 8 = 8192 bits. This is checked before the switch, so PresentValue of
                // other object types goes to the default handling.
                if (((objectType == BACnetObjectType.Schedule) && (instance.propType == BACnetPropertyIdentifier.PresentValue)) || ((objectType == BACnetObjectType.Group) && (instance.propType == BACnetPropertyIdentifier.PresentValue)))
                {
                    typeName = "ARRAY [0..1023] OF BYTE";
                    bitSize = "8192";
                }
                else if ((objectType == BACnetObjectType.NotificationClass) && (instance.propType == BACnetPropertyIdentifier.Priority))
                {
                    // Priority of notification class objects is three UDINTs, 3 x 32 = 96 bits;
                    // for other object types Priority goes through the switch.
                    typeName = "ARRAY [1..3] OF UDINT";
                    bitSize = "96";
                }
                else
                {
                    // Switches on the property type stored in the description.
                    switch (instance.propType)
                    {
                        case BACnetPropertyIdentifier.Action:
                        case BACnetPropertyIdentifier.ActionText:
                        case BACnetPropertyIdentifier.AlarmValues:
                        case BACnetPropertyIdentifier.ControlledVariableReference:
                        case BACnetPropertyIdentifier.Datelist:
                        case BACnetPropertyIdentifier.DeviceAddressBinding:
                        case BACnetPropertyIdentifier.ExceptionSchedule:
                        case BACnetPropertyIdentifier.FaultValues:
                        case BACnetPropertyIdentifier.ListOfGroupMembers:
                        case BACnetPropertyIdentifier.ListOfObjectPropertyRefs:
                        case BACnetPropertyIdentifier.ManipulatedVariableReference:
                        case BACnetPropertyIdentifier.ObjectList:
                        case BACnetPropertyIdentifier.RecipientList:
                        case BACnetPropertyIdentifier.StateText:
                        case BACnetPropertyIdentifier.TimeSynchronizationRecipients:
                        case BACnetPropertyIdentifier.WeeklySchedule:
                        case BACnetPropertyIdentifier.ClientCovIncrement:
                        case BACnetPropertyIdentifier.LogBuffer:
                        case BACnetPropertyIdentifier.LogDeviceObjectProperty:
                        case BACnetPropertyIdentifier.ActiveCovSubscriptions:
                        case BACnetPropertyIdentifier.ConfigurationFiles:
                        case BACnetPropertyIdentifier.LastRestoreTime:
                        case BACnetPropertyIdentifier.ScheduleDefault:
                        case BACnetPropertyIdentifier.Scale:
                            // All of these properties are represented by the same opaque buffer,
                            // ARRAY [0..1023] OF BYTE with 8192 bits, whatever the object type.
                            typeName = "ARRAY [0..1023] OF BYTE";
                            bitSize = "8192";
                            break;

                        case BACnetPropertyIdentifier.ObjectType:
                            // Uses the enumeration declared first in DataTypes, with 16 bits to
                            // match its BitSize.
                            typeName = "E_BACnetObjectType";
                            bitSize = "16";
                            break;

                        case BACnetPropertyIdentifier.ProtocolObjectTypesSupported:
                            // Matches the ARRAY [1..2] OF WORD declaration, 32 bits.
                            typeName = "ARRAY [1..2] OF WORD";
                            bitSize = "32";
                            break;

                        case BACnetPropertyIdentifier.ProtocolServicesSupported:
                            // Matches the ARRAY [1..4] OF WORD declaration, 64 bits.
                            typeName = "ARRAY [1..4] OF WORD";
                            bitSize = "64";
                            break;

                        case BACnetPropertyIdentifier.EventState:
                            // This case and the two that follow refer to the 16-bit INT
                            // enumerations declared in DataTypes.
                            typeName = "E_BACnetEventState";
                            bitSize = "16";
                            break;

                        case BACnetPropertyIdentifier.EventType:
                            typeName = "E_BACnetEventType";
                            bitSize = "16";
                            break;

                        case BACnetPropertyIdentifier.NotifyType:
                            typeName = "E_BACnetNotifyType";
                            bitSize = "16";
                            break;

                        case BACnetPropertyIdentifier.ObjectIdentifier:
                            // Object identifier as a plain 32-bit DWORD.
                            typeName = "DWORD";
                            bitSize = "32";
                            break;

                        case BACnetPropertyIdentifier.ActiveText:
                        case BACnetPropertyIdentifier.ApplicationSoftwareVersion:
                        case BACnetPropertyIdentifier.Description:
                        case BACnetPropertyIdentifier.DescriptionOfHalt:
                        case BACnetPropertyIdentifier.DeviceType:
                        case BACnetPropertyIdentifier.FileType:
                        case BACnetPropertyIdentifier.FirmwareRevision:
                        case BACnetPropertyIdentifier.InactiveText:
                        case BACnetPropertyIdentifier.InstanceOf:
                        case BACnetPropertyIdentifier.Location:
                        case BACnetPropertyIdentifier.ModelName:
                        case BACnetPropertyIdentifier.ObjectName:
                        case BACnetPropertyIdentifier.ProgramLocation:
                        case BACnetPropertyIdentifier.VendorName:
                            // All text properties map to STRING(255) with 2048 bits, that is 256
                            // bytes x 8.
                            typeName = "STRING(255)";
                            bitSize = "2048";
                            break;

                        case BACnetPropertyIdentifier.PriorityArray:
                            // The type depends on the object type: analog outputs and values use
                            // the real slots, binary ones the binary slots, multi-state ones the
                            // integer slots. Each array is 16 x 64 = 1024 bits.
                            switch (objectType)
                            {
                                case BACnetObjectType.AnalogOutput:
                                case BACnetObjectType.AnalogValue:
                                    typeName = "ARRAY [1..16] OF ST_BACnet_PriorityValueReal";
                                    bitSize = "1024";
                                    break;

                                case BACnetObjectType.BinaryOutput:
                                case BACnetObjectType.BinaryValue:
                                    typeName = "ARRAY [1..16] OF ST_BACnet_PriorityValueBinary";
                                    bitSize = "1024";
                                    break;

                                case BACnetObjectType.MultiStateOutput:
                                case BACnetObjectType.MultiStateValue:
                                    typeName = "ARRAY [1..16] OF ST_BACnet_PriorityValueInteger";
                                    bitSize = "1024";
                                    break;
                            }
                            // For any other object type the inner switch assigns nothing, so
                            // PriorityArray then returns an empty type name and an empty bit size.
                            break;

                        case BACnetPropertyIdentifier.LocalTime:
                            // Local time and local date use the 32-bit time and date structures.
                            typeName = "ST_BACnet_Time";
                            bitSize = "32";
                            break;

                        case BACnetPropertyIdentifier.LocalDate:
                            typeName = "ST_BACnet_Date";
                            bitSize = "32";
                            break;

                        case BACnetPropertyIdentifier.ChangeOfStateTime:
                        case BACnetPropertyIdentifier.ModificationDate:
                        case BACnetPropertyIdentifier.TimeOfActiveTimeReset:
                        case BACnetPropertyIdentifier.TimeOfStateCountReset:
                        case BACnetPropertyIdentifier.StartTime:
                        case BACnetPropertyIdentifier.StopTime:
                            // These six properties share the 64-bit date-time structure.
                            typeName = "ST_BACnet_DateTime";
                            bitSize = "64";
                            break;

                        case BACnetPropertyIdentifier.EffectivePeriod:
                            // Date range made of two 32-bit dates, 64 bits.
                            typeName = "ST_BACnet_DateRange";
                            bitSize = "64";
                            break;

                        case BACnetPropertyIdentifier.EventTimeStamps:
                            // Three 96-bit timestamps, 288 bits.
                            typeName = "ARRAY [1..3] OF ST_BACnet_TimeStamp";
                            bitSize = "288";
                            break;

                        case BACnetPropertyIdentifier.Prescale:
                            // Matches ST_BACnet_Prescale, 64 bits.
                            typeName = "ST_BACnet_Prescale";
                            bitSize = "64";
                            break;

                        default:
                            // Properties displayed as enumerations map to DINT with 32 bits,
                            // whatever width their description gives.
                            if (instance.DispType((ushort) objectType) == DisplayType.DISPLAYTYPE_ENUM)
                            {
                                typeName = "DINT";
                                bitSize = "32";
                            }
                            else
                            {
                                // Otherwise the type comes from the description for this object
                                // type, and the bit size is looked up from that type name. If the
                                // lookup throws, typeName keeps the name already assigned and
                                // bitSize stays empty.
                                typeName = instance.GetProcessDataTmcType((ushort) objectType);
                                bitSize = XmlHelper.GetBaseTypeBitSize(instance.GetProcessDataTmcType((ushort) objectType)).ToString();
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Returns whatever was assigned before any exception; AddObject writes it into the
            // Type element as it stands.
            return typeName;
        }

        /// <summary>
        /// Returns an attribute of a named parameter element under the object's extension node, or
        /// null when the element or the attribute is missing. paraName is evaluated as an XPath
        /// relative to the extension node, so PlcTag_tag selects a direct child element with that
        /// name. Exceptions from the extension lookup or the XPath pass through to AddObject.
        /// </summary>
        private string ReadExtensionParaAttrString(XmlDocument doc, string paraName, string attrName)
        {
            XmlNode extensionXmlNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
            XmlNode paraNode = extensionXmlNode.SelectSingleNode(paraName);
            if (paraNode != null)
            {
                // The attribute indexer returns null for an absent attribute, and that is checked
                // before InnerText is read.
                if (paraNode.Attributes[attrName] != null)
                {
                    return paraNode.Attributes[attrName].InnerText;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Replaces spaces and periods with underscores in symbol names and paths; every other
        /// character passes through. Example: Floor 2.Zone A becomes Floor_2_Zone_A. For a null
        /// input the Replace call throws, the catch absorbs it, and null is returned.
        /// </summary>
        private string RemoveInvalidCharacters(string s)
        {
            string result = s;
            try
            {
                // The order of replacement does not matter: both characters map to the same
                // underscore, and underscores are never replaced.
                char[] invalidChars = new char[] { ' ', '.' };
                foreach (char invalidChar in invalidChars)
                {
                    // Replace returns a new string each time, so result is reassigned to keep the
                    // earlier replacements.
                    result = result.Replace(invalidChar, '_');
                }
            }
            catch (Exception)
            {
            }
            // The input comes back unchanged when it contains no space or period.
            return result;
        }
    }
}
