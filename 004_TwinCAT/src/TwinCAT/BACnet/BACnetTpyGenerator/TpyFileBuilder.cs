/*
 * Writes one XML project-info file with the .tpy extension for each child of a BACnet device node
 * in the TwinCAT System Manager tree. Generate works out a numbered file name per child and hands
 * the child to GenerateTpyClientServerXml. That method reads the AMS net ID from the parent's XML
 * and the ADS port from the child's XML, then writes a routing block. For every child except a
 * notification sink it also writes a fixed catalogue of data types and a symbol list. AddObject
 * builds the symbols by walking the child's subtree, with ConvertSpecialBACnetType naming each
 * symbol's type.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using System.IO;
using System.Windows.Forms;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetTpyGenerator
{
    /// <summary>
    /// Holds no state apart from the public indentation flag, so one instance can serve several
    /// Generate calls. Each call builds its documents locally and writes every file before
    /// returning, and nothing carries over from one call to the next. The private helpers are pure
    /// string or XML transformations that depend only on their arguments and on the tree items and
    /// property descriptions they are given.
    /// </summary>
    public class TpyFileBuilder
    {
        /// <summary>
        /// Read each time a file is written and copied into XmlWriterSettings.Indent. With true,
        /// elements are indented with tabs. With false, XmlWriter adds no line breaks or
        /// indentation between elements, so the whole document comes out without added whitespace.
        /// Because the field is public and mutable, set it before calling Generate. A change made
        /// while Generate runs affects only the files written after it.
        /// </summary>
        public bool m_bIndentXmlDocument = true;

        /// <summary>
        /// Expects ipBacDev to be the device node whose children are client, server or
        /// notification-sink items. Each child gets its own file and its own
        /// GenerateTpyClientServerXml call, in child order. An exception for one child propagates
        /// out of this loop. Files written for earlier children stay on disk, but no files are
        /// written for the children after it, so callers that need all files must handle the
        /// exception themselves.
        /// </summary>
        public void Generate(string targetFileName, ITcSmTreeItem ipBacDev)
        {

            // Tree item children are indexed from 1 to ChildCount inclusive, as the ITcSmTreeItem
            // indexer expects. A device node without children produces no file at all and returns
            // without error.
            for (int i = 1; i <= ipBacDev.ChildCount; i++)
            {
                // Replace removes every occurrence of ".tpy", not only a trailing one, and
                // compares case-sensitively. So "plant.tpy" becomes "plant", but "Plant.TPY" stays
                // as it is and the final name becomes "Plant.TPY_1.tpy". A name such as
                // "a.tpy.b.tpy" loses both occurrences and becomes "a.b".
                string fileName = targetFileName.Replace(".tpy", "");
                // The 1-based child index is added as a suffix, so a base of "plant.tpy" with two
                // children gives "plant_1.tpy" and "plant_2.tpy" in the same folder. Since
                // XmlWriter.Create is later called with this name, an existing file of that name
                // is replaced.
                fileName += "_" + i.ToString() + ".tpy";
                
                // Passes the child item itself. The called method goes back to ipCS.Parent to read
                // the net ID, so it relies on the child still hanging under the device node when
                // it runs.
                GenerateTpyClientServerXml(ipBacDev[i], fileName);
            }
        }

        // Creates for every connected Client or Server device .tpy file
        private void GenerateTpyClientServerXml(ITcSmTreeItem ipCS, string targetFileName)
        {
            // The catch only rethrows. Any failure while reading parameters, parsing the built-in
            // data type texts or writing the file therefore reaches Generate and its caller with
            // the original exception and stack trace, and ends the Generate loop.
            try
            {
                //Do AMS Routing part of Tpy
                XmlDocument doc = new System.Xml.XmlDocument();
                // Setting XmlResolver to null keeps LoadXml from resolving external DTDs or
                // entities named in the produced XML. Parsing then depends only on the string
                // returned by ProduceXml.
                doc.XmlResolver = null;
                // The net ID is stored on the parent device node, not on the client or server
                // item, so the parent's XML is loaded first. It is read as a 64-bit number from
                // the parameter TcIoOwnAmsNetId.netId and turned into dotted text by AdsHelper
                // before AmsNetId parses it.
                doc.LoadXml(ipCS.Parent.ProduceXml(false));
                ulong uintAmsNetId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
                // AmsNetId is built from the text form, so the helper's result must be a dotted
                // net ID that the constructor accepts. Its ToString result is written to the NetId
                // element and also embedded in the TargetName text below.
                AmsNetId amsNetID = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(uintAmsNetId));

                // The same variable now takes the child's own configuration. The parent's document
                // is no longer needed once the net ID has been read from it.
                doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(ipCS.ProduceXml(false));
                // Every item starts out as a client. The two checks below can only clear this
                // flag, and the sink check runs last, so its result takes precedence over the
                // server result.
                bool clientDevice = true;

                // The client port lives under BACnetClientConfiguration. Only a result of 0 leads
                // to the server lookup. Any other value, unless the sink check below applies,
                // keeps the item classified as a client and writes that number as the Port.
                ushort addsPort = (ushort)XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.adsPort");
                // For example, a read of 851 keeps port 851 and leaves clientDevice true. Whenever
                // this read gives 0, the item is treated as a server and the port is read again
                // from the server parameter.
                if (addsPort == 0)
                {
                    // BACnet Server Device, there is no adsPort parameter defined
                    addsPort = (ushort)XmlHelper.ReadParameterValueInt32(doc, "BACnetServerConfiguration.adsPort");
                    // The flag is cleared even if the server parameter also reads 0. In that case
                    // the target name says Server and the Port element contains 0.
                    clientDevice = false;
                }

                bool notificationSink = false;
                // This check runs after the client and server logic and overrides both. The port
                // is taken from TcIoBACnetAdsPort instead, and notificationSink later leaves out
                // the DataTypes and Symbols sections entirely, so a sink file holds only routing
                // information.
                if (BACnetExtension.IsNotificationSink(doc))
                {
                    // BACnet Notification Sink, get ads port from tc64 module
                    addsPort = (ushort)XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetAdsPort");
                    clientDevice = false;
                    notificationSink = true;
                }

                
                // The output is built as a separate in-memory document, and the file is opened
                // only after the whole tree is complete. Any exception thrown before that point
                // leaves no new file behind for this device.
                XmlDocument newDoc = new XmlDocument();
                // The declaration node carries version 1.0, UTF-8 and standalone="no". The writer
                // settings further down keep it, because OmitXmlDeclaration is false.
                newDoc.AppendChild(newDoc.CreateXmlDeclaration("1.0", "UTF-8", "no"));
                newDoc.AppendChild(newDoc.CreateComment("This file is created automatically. Manually changes will be overwritten!"));
                // The order of elements under BACnetProjectInfo follows the order of the
                // AppendChild calls: RoutingInfo first, then DataTypes and Symbols, which are
                // added only when the item is not a notification sink.
                XmlNode body = newDoc.CreateElement("BACnetProjectInfo");
                newDoc.AppendChild(body);

                //Body - DataEntry
                XmlNode routingInfo = newDoc.CreateElement("RoutingInfo");
                body.AppendChild(routingInfo);

                XmlNode adsInfo = newDoc.CreateElement("AdsInfo");
                routingInfo.AppendChild(adsInfo);

                XmlNode netID = newDoc.CreateElement("NetId");
                netID.InnerText = amsNetID.ToString();
                adsInfo.AppendChild(netID);

                XmlNode port = newDoc.CreateElement("Port");
                // Written as the decimal text of the 16-bit port, for example "851".
                port.InnerText = addsPort.ToString();
                adsInfo.AppendChild(port);

                XmlNode targetName = newDoc.CreateElement("TargetName");
                // The CDATA section is created with fixed text, and each of the three branches
                // below sets its InnerText. Only the branch text therefore reaches the file, kept
                // as a single unescaped section inside TargetName.
                XmlNode cData = newDoc.CreateCDataSection("abxcd");
                // The branches test the flags in the same precedence as above: client first, then
                // notification sink, and otherwise server. For a client with net ID 1.2.3.4.1.1
                // the text is "Target: BACnet Client (1.2.3.4.1.1)".
                if (clientDevice)
                {
                    cData.InnerText = "Target: BACnet Client (" + amsNetID.ToString() + ")";
                }
                else if (notificationSink)
                {
                    cData.InnerText = "Target: BACnet Notification Sink (" + amsNetID.ToString() + ")";
                }
                else
                {
                    cData.InnerText = "Target: BACnet Server (" + amsNetID.ToString() + ")";
                }
                targetName.AppendChild(cData);
                adsInfo.AppendChild(targetName);

                // Notification sinks stop after the routing block. Everything up to the end of
                // this if, namely the data type catalogue and the symbol list, is written only for
                // clients and servers.
                if (notificationSink == false)
                {
                    //Do Datatypes part of Tpy
                    XmlNode dataTypes = newDoc.CreateElement("DataTypes");
                    body.AppendChild(dataTypes);

                    // E_BACnetEngineeringUnits
                    XmlDocument doc2 = new XmlDocument();
                    // Unlike the later blocks, this one is assembled as a string, because its
                    // EnumInfo entries come from the BACnetEngineeringUnits enum at run time. The
                    // literal opens DataType with Name, Type DINT and BitSize 32, and the closing
                    // tag is appended only after the loop has added every value.
                    string strDoc = @"<DataType>
                                    <Name>E_BACnetEngineeringUnits</Name>
                                    <Type>DINT</Type>
                                    <BitSize>32</BitSize>";
                    // Enum.GetValues returns the members sorted by numeric value, so the EnumInfo
                    // entries appear in ascending order. A member named Xyz with underlying value
                    // 5 would add the Text BACnetEngineeringUnits_Xyz and the Enum 5. Member names
                    // are C# identifiers, so they contain no characters that need XML escaping
                    // when pasted into the string.
                    foreach (Enum instance in Enum.GetValues(typeof(BACnetEngineeringUnits)))
                    {
                        strDoc += "\t<EnumInfo>\n";
                        strDoc += "\t\t<Text>BACnetEngineeringUnits_" + instance.ToString() + "</Text>\n";
                        strDoc += "\t\t<Enum>" + Convert.ToInt32(instance).ToString() + "</Enum>\n";
                        strDoc += "\t" + "</EnumInfo>\n";
                    }

                    strDoc += "\t</DataType>";
                    // Parsing checks that the assembled text is well formed before it is merged.
                    // Because PreserveWhitespace is false by default, the tabs, newlines and
                    // indentation between the tags are dropped as insignificant whitespace and do
                    // not reach the file.
                    doc2.LoadXml(strDoc);
                    

                    // Appending through InnerXml serializes the DataTypes content gathered so far,
                    // adds the new DataType text and parses the whole result again. Each block
                    // therefore lands after the previous ones, and the section's order is the
                    // order of these statements.
                    dataTypes.InnerXml += doc2.InnerXml;

                    // E_BACnetAction
                    doc2.LoadXml(@"<DataType>
                                            <Name>E_BACnetAction</Name>
                                            <Type>DINT</Type>
                                            <BitSize>32</BitSize>
                                            <EnumInfo>
                                                <Text>E_BACnetAction_direct</Text>
                                                <Enum>0</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>E_BACnetAction_reverse</Text>
                                                <Enum>1</Enum>
                                            </EnumInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // E_BACnetObjectType
                    doc2.LoadXml(@"<DataType>
                                            <Name>E_BACnetObjectType</Name>
                                            <Type>DINT</Type>
                                            <BitSize>32</BitSize>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_AnalogInput</Text>
                                              <Enum>0</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_AnalogOutput</Text>
                                              <Enum>1</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_AnalogValue</Text>
                                              <Enum>2</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_BinaryInput</Text>
                                              <Enum>3</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_BinaryOutput</Text>
                                              <Enum>4</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_BinaryValue</Text>
                                              <Enum>5</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Calendar</Text>
                                              <Enum>6</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Command</Text>
                                              <Enum>7</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Device</Text>
                                              <Enum>8</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_EventEnrollment</Text>
                                              <Enum>9</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_File</Text>
                                              <Enum>10</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Group</Text>
                                              <Enum>11</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Loop</Text>
                                              <Enum>12</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_MultiStateInput</Text>
                                              <Enum>13</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_MultiStateOutput</Text>
                                              <Enum>14</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_NotificationClass</Text>
                                              <Enum>15</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Program</Text>
                                              <Enum>16</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Schedule</Text>
                                              <Enum>17</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Averaging</Text>
                                              <Enum>18</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_MultiStateValue</Text>
                                              <Enum>19</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_TrendLog</Text>
                                              <Enum>20</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_LifeSafetyPoint</Text>
                                              <Enum>21</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_LifeSafetyZone</Text>
                                              <Enum>22</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_Accumulator</Text>
                                              <Enum>23</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_PulseConverter</Text>
                                              <Enum>24</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetObjectType_ZCount</Text>
                                              <Enum>25</Enum>
                                            </EnumInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // E_BACnetPropertyIdentifier is a fixed list. Numbers it leaves out, such as
                    // 18, 95 and 129, simply get no EnumInfo text. A symbol's IGroup adds the
                    // property's enum value to 2147483648, so a PresentValue member equal to the
                    // 85 listed here gives the group 2147483733.
                    doc2.LoadXml(@"<DataType>
                                            <Name>E_BACnetPropertyIdentifier</Name>
                                            <Type>DINT</Type>
                                            <BitSize>32</BitSize>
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
                    dataTypes.InnerXml += doc2.InnerXml;

                    // E_BACnetEventState has six values, 0 to 5, and is the type
                    // ConvertSpecialBACnetType returns for EventState properties.
                    doc2.LoadXml(@"<DataType>
                                            <Name>E_BACnetEventState</Name>
                                            <Type>DINT</Type>
                                            <BitSize>32</BitSize>
                                            <EnumInfo>
                                              <Text>BACnetEventState_state_normal</Text>
                                              <Enum>0</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventState_fault</Text>
                                              <Enum>1</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventState_offnormal</Text>
                                              <Enum>2</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventState_high_limit</Text>
                                              <Enum>3</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventState_low_limit</Text>
                                              <Enum>4</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventState_life_safety_alarm</Text>
                                              <Enum>5</Enum>
                                            </EnumInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // E_BACnetEventType covers 0 to 11 and serves EventType properties. Each block
                    // written as a literal is parsed by LoadXml before it is merged. A mistyped
                    // tag therefore throws an XmlException that reaches Generate's caller, and
                    // this device's file is not written.
                    doc2.LoadXml(@"<DataType>
                                            <Name>E_BACnetEventType</Name>
                                            <Type>DINT</Type>
                                            <BitSize>32</BitSize>
                                            <EnumInfo>
                                              <Text>BACnetEventType_change_of_bitstring</Text>
                                              <Enum>0</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_change_of_state</Text>
                                              <Enum>1</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_change_of_value</Text>
                                              <Enum>2</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_command_failure</Text>
                                              <Enum>3</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_floating_limit</Text>
                                              <Enum>4</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_out_of_range</Text>
                                              <Enum>5</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_complex_event_type</Text>
                                              <Enum>6</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_deprecated</Text>
                                              <Enum>7</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_change_of_life_safety</Text>
                                              <Enum>8</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_enumeration</Text>
                                              <Enum>9</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_buffer_ready</Text>
                                              <Enum>10</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                              <Text>BACnetEventType_unsigned_range</Text>
                                              <Enum>11</Enum>
                                            </EnumInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // E_BACnetNotifyType has the values 0 to 2 and serves NotifyType properties.
                    // All enum types in this section are DINT with BitSize 32, which matches the
                    // "32" that ConvertSpecialBACnetType reports for each of them.
                    doc2.LoadXml(@"<DataType>
                                            <Name>E_BACnetNotifyType</Name>
                                            <Type>DINT</Type>
                                            <BitSize>32</BitSize>
                                            <EnumInfo>
                                                <Text>BACnetNotifyType_alarm</Text>
                                                <Enum>0</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetNotifyType_notify_event</Text>
                                                <Enum>1</Enum>
                                            </EnumInfo>
                                            <EnumInfo>
                                                <Text>BACnetNotifyType_ack_notification</Text>
                                                <Enum>2</Enum>
                                            </EnumInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_Date
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_Date</Name>
                                            <BitSize>32</BitSize>
                                            <SubItem>
                                              <Name>byYear</Name>
                                              <Type>BYTE</Type>
                                              <Comment>
                                                <![CDATA[year minus 1900 X'FF' = unspecified]]>
                                              </Comment>
                                              <BitSize>8</BitSize>
                                              <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                              <Name>byMonth</Name>
                                              <Type>BYTE</Type>
                                              <Comment>
                                                <![CDATA[(1.. 12) 1 = January X'FF' = unspecified]]>
                                              </Comment>
                                              <BitSize>8</BitSize>
                                              <BitOffs>8</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                              <Name>byDay</Name>
                                              <Type>BYTE</Type>
                                              <Comment>
                                                <![CDATA[day OF month (1..31), X'FF' = unspecified]]>
                                              </Comment>
                                              <BitSize>8</BitSize>
                                              <BitOffs>16</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                              <Name>byDayOfWeek</Name>
                                              <Type>BYTE</Type>
                                              <Comment>
                                                <![CDATA[day OF week (1..7) 1 = Monday -- 7 = Sunday -- X'FF' = unspecified]]>
                                              </Comment>
                                              <BitSize>8</BitSize>
                                              <BitOffs>24</BitOffs>
                                            </SubItem>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_Time
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_Time</Name>
                                            <BitSize>32</BitSize>
                                            <SubItem>
                                                <Name>byHour</Name>
                                                <Type>BYTE</Type>
                                                <Comment>
                                                  <![CDATA[hour (0..23), (X'FF') = unspecified]]>
                                                </Comment>
                                                <BitSize>8</BitSize>
                                                <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>byMinute</Name>
                                                <Type>BYTE</Type>
                                                <Comment>
                                                  <![CDATA[minute (0..59), (X'FF') = unspecified]]>
                                                </Comment>
                                                <BitSize>8</BitSize>
                                                <BitOffs>8</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>bySecond</Name>
                                                <Type>BYTE</Type>
                                                <Comment>
                                                  <![CDATA[(0..59), (X'FF') = unspecified]]>
                                                </Comment>
                                                <BitSize>8</BitSize>
                                                <BitOffs>16</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>byHundredths</Name>
                                                <Type>BYTE</Type>
                                                <Comment>
                                                  <![CDATA[hundredths (0..99), (X'FF') = unspecified]]>
                                                </Comment>
                                                <BitSize>8</BitSize>
                                                <BitOffs>24</BitOffs>
                                            </SubItem>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_DateTime
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_DateTime</Name>
                                            <BitSize>64</BitSize>
                                            <SubItem>
                                                <Name>stDate</Name>
                                                <Type>ST_BACnet_Date</Type>
                                                <BitSize>32</BitSize>
                                                <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>stTime</Name>
                                                <Type>ST_BACnet_Time</Type>
                                                <BitSize>32</BitSize>
                                                <BitOffs>32</BitOffs>
                                            </SubItem>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_TimeStamp
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_TimeStamp</Name>
                                            <BitSize>96</BitSize>
                                            <SubItem>
                                                <Name>dwChoice</Name>
                                                <Type>DWORD</Type>
                                                <Comment>
                                                  <![CDATA[0 = Time (not supported), 1 = SequenceNumber (not supported), 2 = DateTime]]>
                                                </Comment>
                                                <BitSize>32</BitSize>
                                                <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>stDateTime</Name>
                                                <Type>ST_BACnet_DateTime</Type>
                                                <BitSize>64</BitSize>
                                                <BitOffs>32</BitOffs>
                                            </SubItem>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_DateRange places two 32-bit dates at offsets 0 and 32, 64 bits in
                    // total. It is the type of EffectivePeriod.
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_DateRange</Name>
                                            <BitSize>64</BitSize>
                                            <SubItem>
                                                <Name>stStartDate</Name>
                                                <Type>ST_BACnet_Date</Type>
                                                <BitSize>32</BitSize>
                                                <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>stEndDate</Name>
                                                <Type>ST_BACnet_Date</Type>
                                                <BitSize>32</BitSize>
                                                <BitOffs>32</BitOffs>
                                            </SubItem>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_Prescale
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_Prescale</Name>
                                            <BitSize>64</BitSize>
                                            <SubItem>
                                                <Name>udiMultiplier</Name>
                                                <Type>UDINT</Type>
                                                <BitSize>32</BitSize>
                                                <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>udiModuloDivide</Name>
                                                <Type>UDINT</Type>
                                                <BitSize>32</BitSize>
                                                <BitOffs>32</BitOffs>
                                            </SubItem>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_PriorityValueBinary
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_PriorityValueBinary</Name>
                                            <BitSize>64</BitSize>
                                            <SubItem>
                                                <Name>dwChoice</Name>
                                                <Type>DWORD</Type>
                                                <Comment><![CDATA[0 = NULL (not supported), 1 = Real (not supported), 2 = Binary, 3 = Integer (not supported)]]></Comment>
                                                <BitSize>32</BitSize>
                                                <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>bValue</Name>
                                                <Type>BOOL</Type>
                                                <BitSize>8</BitSize>
                                                <BitOffs>32</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>byDummy</Name>
                                                <Type>BYTE</Type>
                                                <BitSize>8</BitSize>
                                                <BitOffs>40</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>wDummy</Name>
                                                <Type>WORD</Type>
                                                <BitSize>16</BitSize>
                                                <BitOffs>48</BitOffs>
                                            </SubItem>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_PriorityValueInteger
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_PriorityValueInteger</Name>
                                            <BitSize>64</BitSize>
                                            <SubItem>
                                                <Name>dwChoice</Name>
                                                <Type>DWORD</Type>
                                                <Comment><![CDATA[0 = NULL (not supported), 1 = Real (not supported), 2 = Binary (not supported), 3 = Integer]]></Comment>
                                                <BitSize>32</BitSize>
                                                <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>dwValue</Name>
                                                <Type>DWORD</Type>
                                                <BitSize>32</BitSize>
                                                <BitOffs>32</BitOffs>
                                            </SubItem>
                                        </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ST_BACnet_PriorityValueReal
                    doc2.LoadXml(@"<DataType>
                                            <Name>ST_BACnet_PriorityValueReal</Name>
                                            <BitSize>64</BitSize>
                                            <SubItem>
                                                <Name>dwChoice</Name>
                                                <Type>DWORD</Type>
                                                <Comment><![CDATA[0 = NULL (not supported), 1 = Real , 2 = Binary (not supported), 3 = Integer (not supported)]]></Comment>
                                                <BitSize>32</BitSize>
                                                <BitOffs>0</BitOffs>
                                            </SubItem>
                                            <SubItem>
                                                <Name>rValue</Name>
                                                <Type>REAL</Type>
                                                <BitSize>32</BitSize>
                                                <BitOffs>32</BitOffs>
                                            </SubItem>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // ARRAY [1..3] OF UDINT is 3 × 32 = 96 bits with lower bound 1.
                    // ConvertSpecialBACnetType returns it for the Priority property of
                    // NotificationClass objects, with the same bit size.
                    doc2.LoadXml(@"<DataType>
                                            <Name>ARRAY [1..3] OF UDINT</Name>
                                            <Type>UDINT</Type>
                                            <BitSize>96</BitSize>
                                            <ArrayInfo>
                                                <LBound>1</LBound>
                                                <Elements>3</Elements>
                                            </ArrayInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;
                    
                    // Two WORDs make 32 bits, used for ProtocolObjectTypesSupported. The next
                    // entry doubles this to four WORDs, 64 bits, for ProtocolServicesSupported.
                    doc2.LoadXml(@"<DataType>
                                            <Name>ARRAY [1..2] OF WORD</Name>
                                            <Type>WORD</Type>
                                            <BitSize>32</BitSize>
                                            <ArrayInfo>
                                                <LBound>1</LBound>
                                                <Elements>2</Elements>
                                            </ArrayInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    doc2.LoadXml(@"<DataType>
                                            <Name>ARRAY [1..4] OF WORD</Name>
                                            <Type>WORD</Type>
                                            <BitSize>64</BitSize>
                                            <ArrayInfo>
                                                <LBound>1</LBound>
                                                <Elements>4</Elements>
                                            </ArrayInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // Three time stamps of 96 bits each give 288 bits. This array type is returned
                    // for EventTimeStamps, and its comment records which transition each of the
                    // three indexes stands for.
                    doc2.LoadXml(@"<DataType>
                                            <Name>ARRAY [1..3] OF ST_BACnet_TimeStamp</Name>
                                            <Type>ST_BACnet_TimeStamp</Type>
                                            <Comment><![CDATA[1 = ToOffNormal, 2 = ToFault, 3 = ToNormal]]></Comment>
                                            <BitSize>288</BitSize>
                                            <ArrayInfo>
                                                <LBound>1</LBound>
                                                <Elements>3</Elements>
                                            </ArrayInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    // Each of the three 16-element priority arrays is 16 × 64 = 1024 bits,
                    // starting at index 1. ConvertSpecialBACnetType chooses among the three by
                    // object type.
                    doc2.LoadXml(@"<DataType>
                                            <Name>ARRAY [1..16] OF ST_BACnet_PriorityValueBinary</Name>
                                            <Type>ST_BACnet_PriorityValueBinary</Type>
                                            <BitSize>1024</BitSize>
                                            <ArrayInfo>
                                                <LBound>1</LBound>
                                                <Elements>16</Elements>
                                            </ArrayInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    doc2.LoadXml(@"<DataType>
                                            <Name>ARRAY [1..16] OF ST_BACnet_PriorityValueInteger</Name>
                                            <Type>ST_BACnet_PriorityValueInteger</Type>
                                            <BitSize>1024</BitSize>
                                            <ArrayInfo>
                                                <LBound>1</LBound>
                                                <Elements>16</Elements>
                                            </ArrayInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;

                    doc2.LoadXml(@"<DataType>
                                            <Name>ARRAY [1..16] OF ST_BACnet_PriorityValueReal</Name>
                                            <Type>ST_BACnet_PriorityValueReal</Type>
                                            <BitSize>1024</BitSize>
                                            <ArrayInfo>
                                                <LBound>1</LBound>
                                                <Elements>16</Elements>
                                            </ArrayInfo>
                                          </DataType>");
                    dataTypes.InnerXml += doc2.InnerXml;
                    

                    //Do Symbols part of Tpy
                    XmlNode symbols = newDoc.CreateElement("Symbols");
                    body.AppendChild(symbols);

                    // Only the direct children are passed here, and AddObject recurses into deeper
                    // levels itself. Symbols therefore come out depth-first, with each object's
                    // own symbols before those of its children.
                    for (int i = 1; i <= ipCS.ChildCount; i++)
                    {
                        AddObject(newDoc, symbols, ipCS[i]);
                    }
                }

                // These settings only affect serialization. They are applied to the finished
                // document, which is written in a single WriteTo call.
                XmlWriterSettings settings = new XmlWriterSettings();
                // When the flag is false, the tab set as IndentChars on the next line has no
                // effect, because no indentation is written.
                settings.Indent = m_bIndentXmlDocument;
                settings.IndentChars = "\t";
                settings.OmitXmlDeclaration = false;
                settings.NewLineOnAttributes = false;
                // NewLineHandling.None writes line breaks inside text and CDATA content as they
                // are, without normalizing or replacing them with character entities.
                settings.NewLineHandling = NewLineHandling.None;
                // UTF-8 here matches the encoding named in the declaration node built at the start
                // of the document.
                settings.Encoding = Encoding.UTF8;

                // XmlWriter.Create with a file name creates or replaces that file. An invalid path
                // or a locked file throws here, and the exception passes through the rethrowing
                // catch to Generate.
                XmlWriter writer = XmlWriter.Create(targetFileName, settings);

                newDoc.WriteTo(writer);
                // Close flushes the buffered output to the file and releases it. If it were left
                // out, the file could stay incomplete and remain open.
                writer.Close();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Looks up the child element named paraName under the node that
        /// BACnetObjectConfiguration.GetExtensionXmlNode returns, and gives back the text of its
        /// attrName attribute. A missing element or a missing attribute both yield null, which is
        /// how AddObject decides whether to write the optional tag elements. For PlcTag_tag, two
        /// calls with Value and Desc fetch both halves of one tag.
        /// </summary>
        private string ReadExtensionParaAttrString(
            XmlDocument doc,
            string paraName,
            string attrName
            )
        {
            XmlNode xmlNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
            // SelectSingleNode treats paraName as an XPath expression relative to the extension
            // node. A plain name therefore matches the first direct child element with that name.
            XmlNode node = xmlNode.SelectSingleNode(paraName);
            if (node != null)
            {
                // The attribute is checked for null first because the string indexer of
                // XmlAttributeCollection returns null for a missing attribute instead of throwing.
                if (node.Attributes[attrName] != null)
                {
                    return node.Attributes[attrName].InnerText;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds one Symbol element per supported property of the given object, then calls itself
        /// for each child, so one call from GenerateTpyClientServerXml covers a whole subtree.
        /// Every element is created by targetDoc because symbolsNode belongs to that document, and
        /// XmlDocument refuses to append nodes created by a different document. Structured views
        /// add no symbols but are still walked.
        /// </summary>
        private void AddObject(XmlDocument targetDoc, XmlNode symbolsNode, ITcSmTreeItem systemManagerTreeItem)
        {
            // Any exception for this item is caught at the end and ignored. The item's remaining
            // symbols and its whole subtree are skipped, while the caller goes on with the next
            // sibling. Symbols appended before the exception stay in the output.
            try
            {
                XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;
                // The item's produced XML supplies the parameters read below and also the
                // extension node used by the tag lookup inside the property loop.
                doc.LoadXml(systemManagerTreeItem.ProduceXml(true));

                // The path is computed once per object and shared by all of its symbols. It is
                // empty when the item's tree path has four or fewer segments, and in that case no
                // Path element is written.
                string path = ConvertBACnetPath(systemManagerTreeItem.PathName);
                // The object identifier parameter becomes every symbol's IOffset. All property
                // symbols of one object therefore share the same offset, and only their IGroup
                // tells them apart.
                uint offsetInBytes = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

                string tmp3_propObjectName = XmlHelper.ReadParameterValueString(doc, "TcIoBACnetPropCfg_PropObjectName");
                string tmp4_Location = XmlHelper.ReadParameterValueString(doc, "TcIoBACnetPropCfg_PropLocation");
                string tmp5_Desc = XmlHelper.ReadParameterValueString(doc, "TcIoBACnetPropCfg_PropDescription");
                uint tmp7_BackupFailureTimeout = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropBackupFailureTimeout");
                uint tmp8_ApduSegmentTimeout = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropApduSegmentTimeout");
                uint tmp9_ApduTimeout = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropApduTimeout");
                uint tmp10_NumberOfAPDURetries = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropNumberOfAPDURetries");
                uint tmp11_TimeSynchronizationInterval = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropTimeSynchronizationInterval");
                uint tmp12_IntervalOffset = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropIntervalOffset");
                bool tmp13_AlignIntervals = XmlHelper.ReadParameterValueBoolean(doc, "TcIoBACnetPropCfg_PropAlignIntervals");
                bool tmp13_TimeSynchronizationUseUTC = XmlHelper.ReadParameterValueBoolean(doc, "TcIoBACnetPropCfg_PropTimeSynchronizationUseUTC");

                // ReadObjectType yields a position, not an enum value. It indexes the array from
                // Enum.GetValues, which is sorted by numeric value, and the same position later
                // picks a name from BACnetObjectTypeShort. Both enums must list corresponding
                // members at the same positions. An index past the end throws, which skips this
                // object and its children.
                int tmp2_objectType_enumIdx = XmlHelper.ReadObjectType(doc);
                BACnetObjectType tmp2_objectType = (BACnetObjectType)Enum.GetValues(typeof(BACnetObjectType)).GetValue(tmp2_objectType_enumIdx);
                // Structured view items produce no symbols of their own, but the loop over
                // children after this if still visits them. Objects grouped beneath a structured
                // view therefore still get their symbols.
                if (tmp2_objectType != BACnetObjectType.StructuredView)
                {
                    // GetSupportedOnlineProps decides which properties become symbols. For each
                    // one a Symbol element is created and appended right away, then filled
                    // according to whether the property counts as process input, process output or
                    // neither for this object type.
                    foreach (BACnetPropertyIdentifier BACnetPropertyIdentifierInstance in PropertyDescriptions.GetSupportedOnlineProps(tmp2_objectType, false))
                    {
                        string outerXml = string.Empty;
                        bool bAddPointer = false;
                        XmlNode XmlNodeSymbol = targetDoc.CreateElement("Symbol");
                        symbolsNode.AppendChild(XmlNodeSymbol);

                        // The description is looked up by the numeric property identifier. It
                        // supplies the property name, the input and output tests, and the type
                        // information that ConvertSpecialBACnetType relies on.
                        PropEntryDesc desc = PropertyDescriptions.GetPropDesc((uint)BACnetPropertyIdentifierInstance);
                        // Input is tested before output, so a property that both tests accept is
                        // written with Direction Input.
                        if (desc.isProcessInData((ushort)tmp2_objectType, false) == true)
                        {
                            XmlNode tmpName = targetDoc.CreateElement("Name");
                            // The name is the object name with its local and remote type suffix
                            // removed, the sequence \/ turned into _, spaces and dots turned into
                            // _, then a dot and the cleaned property name. An item "Hall A\/North"
                            // without suffix and property "Present Value" give
                            // "Hall_A_North.Present_Value". The joining dot is added after
                            // cleaning, so it is the only dot.
                            tmpName.InnerText = RemoveInvalidCharacters(RemoveObjType(systemManagerTreeItem.Name, tmp2_objectType).Replace("\\/", "_")) + @"." + RemoveInvalidCharacters(desc.propName);
                            XmlNodeSymbol.AppendChild(tmpName);

                            // Path is optional: for shallow items ConvertBACnetPath returns an
                            // empty string, and the element is left out rather than written empty.
                            // RemoveInvalidCharacters keeps the \/ separators because it only
                            // replaces spaces and dots.
                            if (path.Length > 0)
                            {
                                XmlNode tmpPath = targetDoc.CreateElement("Path");
                                tmpPath.InnerText = RemoveInvalidCharacters(path);
                                XmlNodeSymbol.AppendChild(tmpPath);
                            }

                            XmlNode tmpType = targetDoc.CreateElement("Type");
                            // One call yields both the type name and, through outerXml, the
                            // matching bit size as text, so the Type and BitSize elements describe
                            // the same type. If that method throws internally or finds no mapping,
                            // both strings are empty and both elements are written empty.
                            tmpType.InnerText = ConvertSpecialBACnetType(desc, tmp2_objectType, out outerXml, out bAddPointer);
                            if (bAddPointer == true)
                            {
                                XmlAttribute tmpAttribute = targetDoc.CreateAttribute("Pointer");
                                tmpAttribute.InnerText = "1";
                                tmpType.Attributes.Append(tmpAttribute);
                            }
                            XmlNodeSymbol.AppendChild(tmpType);

                            XmlNode tmpIGroup = targetDoc.CreateElement("IGroup");
                            // IGroup is 2147483648 plus the property identifier. The literal is
                            // too large for int, so the sum is computed as uint: PresentValue 85
                            // gives 2147483733. LogBuffer alone uses the fixed value 0x83800083
                            // instead. ToString writes either value in decimal.
                            tmpIGroup.InnerText = (BACnetPropertyIdentifierInstance == BACnetPropertyIdentifier.LogBuffer)
                                ? (0x83800083).ToString() : (2147483648 + (uint)BACnetPropertyIdentifierInstance).ToString();
                            XmlNodeSymbol.AppendChild(tmpIGroup);

                            XmlNode tmpIOffset = targetDoc.CreateElement("IOffset");
                            // IOffset repeats the object identifier read before the loop,
                            // identical for every symbol of this object.
                            tmpIOffset.InnerText = offsetInBytes.ToString();
                            XmlNodeSymbol.AppendChild(tmpIOffset);

                            XmlNode tmpBitSize = targetDoc.CreateElement("BitSize");
                            // BitSize is the text ConvertSpecialBACnetType wrote to outerXml, for
                            // example "32" for an enum or "8192" for the 1024-byte array.
                            tmpBitSize.InnerText = outerXml;
                            XmlNodeSymbol.AppendChild(tmpBitSize);

                            XmlNode tmpDirection = targetDoc.CreateElement("Direction");
                            // Only the input and output branches write a Direction element. This
                            // one writes Input, the output branch writes Output, and the third
                            // branch writes none.
                            tmpDirection.InnerText = "Input";
                            XmlNodeSymbol.AppendChild(tmpDirection);
                        }
                        else if (desc.isProcessOutData((ushort)tmp2_objectType, false) == true)
                        {
                            XmlNode tmpName = targetDoc.CreateElement("Name");
                            tmpName.InnerText = RemoveInvalidCharacters(RemoveObjType(systemManagerTreeItem.Name, tmp2_objectType).Replace("\\/", "_")) + @"." + RemoveInvalidCharacters(desc.propName);
                            tmpName.InnerText = RemoveInvalidCharacters(systemManagerTreeItem.Name.Replace("\\/", "_")) + @"." + RemoveInvalidCharacters(desc.propName);
                            XmlNodeSymbol.AppendChild(tmpName);

                            // The same optional Path rule applies as in the input branch: the
                            // element appears only when the shared path is not empty.
                            if (path.Length > 0)
                            {
                                XmlNode tmpPath = targetDoc.CreateElement("Path");
                                tmpPath.InnerText = RemoveInvalidCharacters(path);
                                XmlNodeSymbol.AppendChild(tmpPath);
                            }                            

                            XmlNode tmpType = targetDoc.CreateElement("Type");
                            // Type, IGroup, IOffset and BitSize are produced exactly as in the
                            // input branch, including the LogBuffer special case for IGroup. Only
                            // the Direction text at the end differs.
                            tmpType.InnerText = ConvertSpecialBACnetType(desc, tmp2_objectType, out outerXml, out bAddPointer);
                            if (bAddPointer == true)
                            {
                                XmlAttribute tmpAttribute = targetDoc.CreateAttribute("Pointer");
                                tmpAttribute.InnerText = "1";
                                tmpType.Attributes.Append(tmpAttribute);
                            }
                            XmlNodeSymbol.AppendChild(tmpType);

                            XmlNode tmpIGroup = targetDoc.CreateElement("IGroup");
                            tmpIGroup.InnerText = (BACnetPropertyIdentifierInstance == BACnetPropertyIdentifier.LogBuffer)
                                ? (0x83800083).ToString() : (2147483648 + (uint)BACnetPropertyIdentifierInstance).ToString();
                            XmlNodeSymbol.AppendChild(tmpIGroup);

                            XmlNode tmpIOffset = targetDoc.CreateElement("IOffset");
                            tmpIOffset.InnerText = offsetInBytes.ToString();
                            XmlNodeSymbol.AppendChild(tmpIOffset);

                            XmlNode tmpBitSize = targetDoc.CreateElement("BitSize");
                            tmpBitSize.InnerText = outerXml;
                            XmlNodeSymbol.AppendChild(tmpBitSize);

                            XmlNode tmpDirection = targetDoc.CreateElement("Direction");
                            // Output is written for properties that isProcessOutData accepts after
                            // isProcessInData has rejected them.
                            tmpDirection.InnerText = "Output";
                            XmlNodeSymbol.AppendChild(tmpDirection);
                        }
                        else
                        {
                            // Properties that are neither process input nor output still get Name,
                            // an optional Path, Type, IGroup, IOffset and BitSize, just no
                            // Direction element.
                            XmlNode name = targetDoc.CreateElement("Name");
                            name.InnerText = RemoveInvalidCharacters(RemoveObjType(systemManagerTreeItem.Name, tmp2_objectType).Replace("\\/", "_")) + @"." + RemoveInvalidCharacters(desc.propName);
                            XmlNodeSymbol.AppendChild(name);

                            if (path.Length > 0)
                            {
                                XmlNode tmpPath = targetDoc.CreateElement("Path");
                                tmpPath.InnerText = RemoveInvalidCharacters(path);
                                XmlNodeSymbol.AppendChild(tmpPath);
                            }

                            XmlNode type = targetDoc.CreateElement("Type");
                            type.InnerText = ConvertSpecialBACnetType(desc, tmp2_objectType, out outerXml, out bAddPointer);
                            if (bAddPointer == true)
                            {
                                XmlAttribute tmpAttribute = targetDoc.CreateAttribute("Pointer");
                                tmpAttribute.InnerText = "1";
                                type.Attributes.Append(tmpAttribute);
                            }
                            XmlNodeSymbol.AppendChild(type);

                            XmlNode iGroup = targetDoc.CreateElement("IGroup");
                            iGroup.InnerText = (BACnetPropertyIdentifierInstance == BACnetPropertyIdentifier.LogBuffer)
                                ? (0x83800083).ToString() : (2147483648 + (uint)BACnetPropertyIdentifierInstance).ToString();
                            XmlNodeSymbol.AppendChild(iGroup);

                            XmlNode iOffset = targetDoc.CreateElement("IOffset");
                            iOffset.InnerText = offsetInBytes.ToString();
                            XmlNodeSymbol.AppendChild(iOffset);

                            XmlNode bitSize = targetDoc.CreateElement("BitSize");
                            bitSize.InnerText = outerXml;
                            XmlNodeSymbol.AppendChild(bitSize);
                        }

                        // The tag is read from the object's own document, not from the property,
                        // so every symbol of this object receives the same TagValue and
                        // TagComment. Both attributes must be present: a Value without a Desc, or
                        // a Desc without a Value, adds neither element.
                        string tagValue = ReadExtensionParaAttrString(doc, "PlcTag_tag", "Value");
                        string tagComment = ReadExtensionParaAttrString(doc, "PlcTag_tag", "Desc");
                        if (tagValue != null && tagComment != null)
                        {
                            XmlNode XmlNodeTag = targetDoc.CreateElement("TagValue");
                            XmlNodeTag.InnerText = tagValue;
                            XmlNodeSymbol.AppendChild(XmlNodeTag);

                            XmlNode XmlNodeTagComment = targetDoc.CreateElement("TagComment");
                            XmlNodeTagComment.InnerText = tagComment;
                            XmlNodeSymbol.AppendChild(XmlNodeTagComment);
                        }

                        // BACnetType is the last child added to every Symbol of this object. It
                        // takes the short object-type name at the same position that selected
                        // tmp2_objectType, so position 0 picks the first name in
                        // BACnetObjectTypeShort.
                        XmlNode XmlNodeObjectType = targetDoc.CreateElement("BACnetType");
                        XmlNodeObjectType.InnerText = Enum.GetNames(typeof(BACnetObjectTypeShort))[tmp2_objectType_enumIdx];
                        XmlNodeSymbol.AppendChild(XmlNodeObjectType);
                    }
                }
                else
                {
                    // do nothing, SV isn't necessary
                }

                // Children are visited after all of this object's symbols have been added,
                // structured views included. Each child runs inside its own try, so a failing
                // child does not stop its siblings or the parent's remaining work.
                for (int i = 1; i <= systemManagerTreeItem.ChildCount; i++)
                {
                    AddObject(targetDoc, symbolsNode, systemManagerTreeItem[i]);
                }
            }
            catch (Exception)
            {
            }
        }

        // Replaces empty spaces and "." signs with "_".
        private string RemoveInvalidCharacters(string s)
        {
            // Strings are immutable, so each Replace returns a new string and the argument is
            // never changed. Spaces and dots both become underscores: "Hall A.1" becomes
            // "Hall_A_1". For a null input the first Replace throws, the catch ignores it, and
            // null is returned.
            string newString = s;
            try
            {
                // Remove invalid characters for TwinCAT Symbols
                char[] invalidCharacters = { ' ', '.' };

                foreach(char invalidCharacter in invalidCharacters)
                {
                    newString = newString.Replace(invalidCharacter, '_');
                }
            }
            catch (Exception)
            {
                // do nothing
            }
            return newString;
        }

        /// <summary>
        /// ConvertBACnetPath applies this to each path segment. It removes only the structured-view
        /// suffixes, whatever object type the segment's item actually has.
        /// </summary>
        private string RemoveSvObjType(string name)
        {
            return RemoveObjType(name, BACnetObjectType.StructuredView);
        }

        /// <summary>
        /// Removes every occurrence of the local suffix and then of the remote suffix for the given
        /// type, wherever they appear in the name and not only at its end. The suffix texts come
        /// from TreeItemNaming.
        /// </summary>
        private string RemoveObjType(string name, BACnetObjectType objType)
        {
            return name.Replace(TreeItemNaming.GetObjSuffix(objType), "").Replace(TreeItemNaming.GetRemoteObjSuffix(objType), "");
        }

        /// <summary>
        /// Builds a path separated by \/ from the middle segments of a tree path whose levels are
        /// separated by ^. Segments 0 to 2 and the last segment are dropped, and structured-view
        /// suffixes are removed from each segment kept. "A^B^C^D^E^F" gives i = 3 and 4 and returns
        /// "D\/E". Five segments return "D". Four or fewer return an empty string.
        /// </summary>
        private string ConvertBACnetPath(string treeItemPath)
        {
            string path = string.Empty;
            try
            {
                // Any \/ already inside a name is turned into _ first. In the result, \/ therefore
                // appears only as the separator inserted by the loop below.
                treeItemPath = treeItemPath.Replace("\\/", "_");
                string[] pathArray = treeItemPath.Split('^');

                if (pathArray.Length > 4)
                {
                    // The last index used is Length − 2. The separator follows every segment
                    // except that one, so the path never ends with \/.
                    for (int i = 3; i <= pathArray.Length - 2; i++)
                    {
                        path += (i == pathArray.Length - 2)
                            ? RemoveSvObjType(pathArray[i])
                            : RemoveSvObjType(pathArray[i]) + "\\/";
                    }
                }
            }
            catch (Exception)
            {

            }
            // Returns whatever was built. If an exception interrupts the work, the result is a
            // partial path or an empty string rather than an error.
            return path;
        }

        /// <summary>
        /// Maps a property of a given object type to the type name for a symbol's Type element and
        /// returns its size in bits as text. Three object-specific cases come first. The switch
        /// then covers the enums, structures and arrays of the DataTypes section, 255-character
        /// strings and byte arrays. Otherwise it falls back to DINT for enum display types or to
        /// the process-data type.
        /// </summary>
        private string ConvertSpecialBACnetType(PropEntryDesc instance, BACnetObjectType objectType, out string bitSize, out bool pointer)
        {
            // Both results start empty. If an exception occurs before a case assigns them, or no
            // case applies, the caller receives empty strings.
            string propType = string.Empty;
            bitSize = string.Empty;
            pointer = false;
            try
            {
                // These checks come before the switch because the same property identifier needs a
                // different type on these objects. PresentValue on a Schedule or Group and
                // Priority on a NotificationClass would otherwise fall into the general cases
                // below.
                if (objectType == BACnetObjectType.Schedule && instance.propType == BACnetPropertyIdentifier.PresentValue)
                {
                    // ARRAY [0..1023] OF BYTE holds 1024 bytes, and 1024 × 8 = 8192 bits.
                    propType = @"ARRAY [0..1023] OF BYTE";
                    bitSize = @"8192";
                }
                else if (objectType == BACnetObjectType.NotificationClass && instance.propType == BACnetPropertyIdentifier.Priority)
                {
                    // Three UDINTs give 3 × 32 = 96 bits, matching the ARRAY [1..3] OF UDINT entry
                    // in the DataTypes section.
                    propType = @"ARRAY [1..3] OF UDINT";
                    bitSize = @"96";
                }
                else if (objectType == BACnetObjectType.Group && instance.propType == BACnetPropertyIdentifier.PresentValue)
                {
                    propType = @"ARRAY [0..1023] OF BYTE";
                    bitSize = @"8192";
                }
                else
                {
                    switch (instance.propType)
                    {
                        case BACnetPropertyIdentifier.ObjectType:
                            propType = "E_BACnetObjectType";
                            bitSize = "32";
                            break;

                        // These list-like and structured properties have no dedicated structure.
                        // All of them are exposed as the same 1024-byte buffer of 8192 bits.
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
                            propType = @"ARRAY [0..1023] OF BYTE";
                            bitSize = @"8192";
                            break;

                        // Two WORDs give 32 bits, matching the ARRAY [1..2] OF WORD data type.
                        case BACnetPropertyIdentifier.ProtocolObjectTypesSupported:
                            propType = @"ARRAY [1..2] OF WORD";
                            bitSize = @"32";
                            break;

                        // Four WORDs give 64 bits, matching the ARRAY [1..4] OF WORD data type.
                        case BACnetPropertyIdentifier.ProtocolServicesSupported:
                            propType = @"ARRAY [1..4] OF WORD";
                            bitSize = @"64";
                            break;

                        case BACnetPropertyIdentifier.EventState:
                            propType = "E_BACnetEventState";
                            bitSize = "32";
                            break;

                        case BACnetPropertyIdentifier.EventType:
                            propType = "E_BACnetEventType";
                            bitSize = "32";
                            break;

                        case BACnetPropertyIdentifier.NotifyType:
                            propType = "E_BACnetNotifyType";
                            bitSize = "32";
                            break;

                        case BACnetPropertyIdentifier.Prescale:
                            propType = "ST_BACnet_Prescale";
                            bitSize = "64";
                            break;

                        // Action depends on the object type. Only a Loop gets the two-value
                        // E_BACnetAction enum; every other object type gets the 1024-byte buffer.
                        case BACnetPropertyIdentifier.Action:
                            if (objectType == BACnetObjectType.Loop)
                            {
                                propType = "E_BACnetAction";
                                bitSize = "32";
                            }
                            else
                            {
                                propType = @"ARRAY [0..1023] OF BYTE";
                                bitSize = @"8192";
                            }
                            break;

                        // Units uses the engineering-units enum whose values were read from
                        // BACnetEngineeringUnits when the DataTypes section was built.
                        case BACnetPropertyIdentifier.Units:
                            propType = "E_BACnetEngineeringUnits";
                            bitSize = "32";
                            break;

                        // AlarmValue and Polarity are plain DINTs rather than a named enum, so
                        // symbols of these properties carry no value texts.
                        case BACnetPropertyIdentifier.AlarmValue:
                        case BACnetPropertyIdentifier.Polarity:
                            propType = @"DINT";
                            bitSize = "32";
                            break;

                        // Text properties are STRING(255). Its 255 characters plus a terminating
                        // byte make 256 bytes, and 256 × 8 = 2048 bits.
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
                        case BACnetPropertyIdentifier.ActiveText:
                            propType = "STRING(255)";
                            bitSize = "2048";
                            break;

                        case BACnetPropertyIdentifier.Reliability:
                        case BACnetPropertyIdentifier.LoggingType:
                            propType = @"DINT";
                            bitSize = "32";
                            break;

                        // The object identifier is a 32-bit DWORD, the same width as the IOffset
                        // value that AddObject takes from it.
                        case BACnetPropertyIdentifier.ObjectIdentifier:
                            propType = @"DWORD";
                            bitSize = "32";
                            break;
                        // These change, reset, start and stop times all share ST_BACnet_DateTime
                        // of 64 bits.
                        case BACnetPropertyIdentifier.ModificationDate:
                        case BACnetPropertyIdentifier.ChangeOfStateTime:
                        case BACnetPropertyIdentifier.StartTime:
                        case BACnetPropertyIdentifier.StopTime:
                        case BACnetPropertyIdentifier.TimeOfActiveTimeReset:
                        case BACnetPropertyIdentifier.TimeOfStateCountReset:
                            propType = "ST_BACnet_DateTime";
                            bitSize = "64";
                            break;

                        case BACnetPropertyIdentifier.EffectivePeriod:
                            propType = "ST_BACnet_DateRange";
                            bitSize = "64";
                            break;

                        // The element structure depends on the object type: BinaryOutput and
                        // BinaryValue get the binary variant, AnalogOutput and AnalogValue the
                        // real one, and MultiStateOutput and MultiStateValue the integer one.
                        // BinaryInput and any object type not listed leave both strings empty.
                        case BACnetPropertyIdentifier.PriorityArray:
                            switch (objectType)
                            {
                                case BACnetObjectType.BinaryInput:
                                    break;
                                case BACnetObjectType.BinaryOutput:
                                case BACnetObjectType.BinaryValue:
                                    propType = "ARRAY [1..16] OF ST_BACnet_PriorityValueBinary";
                                    bitSize = @"1024";
                                    break;

                                case BACnetObjectType.AnalogOutput:
                                case BACnetObjectType.AnalogValue:
                                    propType = "ARRAY [1..16] OF ST_BACnet_PriorityValueReal";
                                    bitSize = @"1024";
                                    break;

                                case BACnetObjectType.MultiStateOutput:
                                case BACnetObjectType.MultiStateValue:
                                    propType = "ARRAY [1..16] OF ST_BACnet_PriorityValueInteger";
                                    bitSize = @"1024";
                                    break;
                            }
                            break;

                        // LocalTime and LocalDate map to the 32-bit time and date structures
                        // defined in the DataTypes section.
                        case BACnetPropertyIdentifier.LocalTime:
                            propType = "ST_BACnet_Time";
                            bitSize = "32";
                            break;
                        case BACnetPropertyIdentifier.LocalDate:
                            propType = "ST_BACnet_Date";
                            bitSize = "32";
                            break;

                        // EventTimeStamps uses the three-element time stamp array of 288 bits.
                        case BACnetPropertyIdentifier.EventTimeStamps:
                            propType = "ARRAY [1..3] OF ST_BACnet_TimeStamp";
                            bitSize = @"288";
                            break;

                        default:
                            // Properties not listed above fall back to the description. An enum
                            // display type becomes DINT of 32 bits. Anything else uses the
                            // description's process-data type name, and its bit size comes from
                            // XmlHelper.GetBaseTypeBitSize, which is given the same type name
                            // again.
                            if (instance.DispType((ushort)objectType) == DisplayType.DISPLAYTYPE_ENUM)
                            {
                                propType = "DINT";
                                bitSize = "32";
                            }
                            else
                            {
                                propType = instance.GetProcessDataTmcType((ushort)objectType);
                                bitSize = XmlHelper.GetBaseTypeBitSize(instance.GetProcessDataTmcType((ushort)objectType)).ToString();
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // do nothing
            }


            // Only the type name is returned. The bit size reaches the caller through the out
            // parameter.
            return propType;
        }

    }
}
