/*
 * Tunes the client-side read and write settings of BACnet objects held under a tree item. The
 * constructor walks the subtree once and keeps each object's parsed XML and tree item in
 * m_objList. Both public operations then edit those same documents and write back to the tree only
 * when the XML text changed. CalculateAndApplyClientMode picks each read's access mode from the
 * client's supported services and sets poll and write cycles from the load, while
 * OptimizeClientTickModulo spreads slow cyclic accesses over task ticks. The mode sits in the low
 * byte of each config's flags and the tick offset in the high byte, and each method keeps the
 * other's byte.
 */
namespace TwinCAT.BACnet.Extension
{
    using System;
    using System.Collections.Generic;
    using TwinCAT.BACnet.ExtensionControls;
    using TCatSysManagerLib;
    using System.Xml;
    using TwinCAT.BACnet.BACnetDefinitions;

    public class ProcessDataWizardFunctions
    {
        /// <summary>
        /// Flat list of the subtree's objects, shared by all methods. Its documents stay in memory
        /// between calls, so later calls see earlier edits.
        /// </summary>
        List<ProcessDataWizardOperation.ObjInfo> m_objList = new List<ProcessDataWizardOperation.ObjInfo>();

        public ProcessDataWizardFunctions(ITcSmTreeItem treeItem)
        {
            InitObjects(treeItem);
        }

        /// <summary>
        /// Walks the children recursively (get_Child is 1-based), reading each one's type, object
        /// identifier and full XML; every entry starts selected. Descendants are added before their
        /// parent. A StructuredView is added only when its childs field is non-null, and this
        /// method does not set that field.
        /// </summary>
        private void InitObjects(ITcSmTreeItem treeItem)
        {
             for (int i = 0; i < treeItem.ChildCount; i++)
            {
                ProcessDataWizardOperation.ObjInfo objInfo = new ProcessDataWizardOperation.ObjInfo();

                ITcSmTreeItem tempItem = treeItem.get_Child(i + 1);
                XmlDocument tempDoc = new XmlDocument();
                string xmlString = tempItem.ProduceXml(true);
                tempDoc.LoadXml(xmlString);

                objInfo.name = tempItem.Name;
                objInfo.objType = (BACnetObjectType)ExtensionHelper.XmlHelper.ReadObjectType(tempDoc);
                objInfo.objId.objId =
                     ExtensionHelper.XmlHelper.ReadParameterValueUInt32(
                         tempDoc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                objInfo.bIsSelected = true;
                objInfo.doc = tempDoc;
                objInfo.objItem = tempItem;

                if (tempItem.ChildCount > 0)
                {
                    InitObjects(tempItem);
                }

                if (objInfo.objType != BACnetObjectType.StructuredView || objInfo.childs != null)
                {
                    m_objList.Add(objInfo);
                }
            }
        }

        /// <summary>
        /// Starts the shared tick counter at zero for a single device.
        /// </summary>
        public void OptimizeClientTickModulo(ITcSysManager2 ipSysMan, ITcSmTreeItem ipDevice)
        {
            byte currentTickModule = 0;
            OptimizeClientTickModulo(ipSysMan, ipDevice, ref currentTickModule);
        }

        /// <summary>
        /// Returns true only for the listed object types, and then only for StatusFlags or for
        /// PresentValue with covInc of zero; a non-zero covInc makes PresentValue count as not COV.
        /// </summary>
        private bool IsCov(ProcessDataWizardOperation.ObjInfo objInfo, BACnetPropertyIdentifier propType, ClientPDInCfg cfg)
        {
            if (objInfo.objType == BACnetObjectType.BinaryInput ||
                objInfo.objType == BACnetObjectType.BinaryValue ||
                objInfo.objType == BACnetObjectType.BinaryOutput ||
                objInfo.objType == BACnetObjectType.AnalogInput ||
                objInfo.objType == BACnetObjectType.AnalogValue ||
                objInfo.objType == BACnetObjectType.AnalogOutput ||
                objInfo.objType == BACnetObjectType.MultiStateInput ||
                objInfo.objType == BACnetObjectType.MultiStateOutput ||
                objInfo.objType == BACnetObjectType.MultiStateValue ||
                objInfo.objType == BACnetObjectType.Loop ||
                objInfo.objType == BACnetObjectType.PulseConverter)
            {
                if (propType == BACnetPropertyIdentifier.PresentValue)
                {
                    if (cfg.covInc > 0)
                    {
                        return false;
                    }
                    return true;
                }

                if (propType == BACnetPropertyIdentifier.StatusFlags)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does nothing unless the client's extension parameters contain SUPPRP set to true. The
        /// first pass weights every read config, counting 0.025 (one fortieth) of a request when
        /// RPM carries it and 1 otherwise, and counts one per write config; these loads over
        /// pduPerSec give minimum read and write cycles. The second pass writes cycles and access
        /// modes into each object's configs.
        /// </summary>
        public void CalculateAndApplyClientMode(ITcSysManager2 ipSysMan, ITcSmTreeItem ipClient)
        {
            XmlDocument clientServerXmlDoc = ExtensionHelper.XmlHelper.ProduceExtensionXml(null, ipClient as ITcSmExtensionOwner);

            if (!ExtensionHelper.XmlHelper.ExtensionParaExist(clientServerXmlDoc, "SUPPRP"))
            {
                return;
            }

            bool bSuppRP = ExtensionHelper.XmlHelper.ReadExtensionParaBool(clientServerXmlDoc, "SUPPRP");
            bool bSuppRPM = ExtensionHelper.XmlHelper.ReadExtensionParaBool(clientServerXmlDoc, "SUPPRPM");
            bool bSuppCOV = ExtensionHelper.XmlHelper.ReadExtensionParaBool(clientServerXmlDoc, "SUPPCOV");
            bool bSuppCOVP = ExtensionHelper.XmlHelper.ReadExtensionParaBool(clientServerXmlDoc, "SUPPCOVP");
            bool bUseCycle = ExtensionHelper.XmlHelper.ReadExtensionParaBool(clientServerXmlDoc, "USECYCLE");

            uint pduPerSec = ExtensionHelper.XmlHelper.ReadExtensionParaUInt(clientServerXmlDoc, "PERSEC");
            // Read and write cycles default to 1000 ms when their parameter is absent.
            uint cycleRP = ExtensionHelper.XmlHelper.ExtensionParaExist(clientServerXmlDoc, "READCYCLE") ? ExtensionHelper.XmlHelper.ReadExtensionParaUInt(clientServerXmlDoc, "READCYCLE") : 1000;
            uint cycleWP = ExtensionHelper.XmlHelper.ExtensionParaExist(clientServerXmlDoc, "WRITECYCLE") ? ExtensionHelper.XmlHelper.ReadExtensionParaUInt(clientServerXmlDoc, "WRITECYCLE") : 1000;

            if (bSuppRP)
            {
                uint noOfProp = 0;

                foreach (ProcessDataWizardOperation.ObjInfo objInfo in m_objList)
                {
                    // This sum of variable counts selects the branch at 1000 properties and the
                    // RPM adjustment above 3200.
                    noOfProp += (uint)objInfo.objItem.get_VarCount(0);                    
                }

                float noOfRPPProperties = 0;
                float noOfWPAdvProperties = 0;


                foreach (ProcessDataWizardOperation.ObjInfo objInfo in m_objList)
                {
                    var readClientConfigs = BACnetObjectConfiguration.GetClientPDInCfgs(objInfo.doc);
                    for (int k = 0; k < readClientConfigs.Length; k++)
                    {
                        if ((bSuppCOV && IsCov(objInfo, (BACnetPropertyIdentifier)readClientConfigs[k].propId, readClientConfigs[k])) || bSuppCOVP)
                        {
                            // Above 1000 properties with RPM supported, even COV-eligible reads
                            // are counted as RPM load.
                            if (noOfProp > 1000 && bSuppRPM != false)
                            {
                                noOfRPPProperties += 0.025f;
                            }
                            else
                            {
                                noOfRPPProperties++;
                            }
                        }
                        else
                        {
                            if (bSuppRPM)
                            {
                                noOfRPPProperties += 0.025f;
                            }
                            else
                            {
                                noOfRPPProperties++;
                            }
                        }
                    }

                    var writeClientConfigs = BACnetObjectConfiguration.GetClientPDOutCfgs(objInfo.doc);
                    noOfWPAdvProperties += writeClientConfigs.Length;
                }

                // 100 ns units divided by 10000 give milliseconds. A task cycle shorter than 1 ms
                // is counted as 1 ms, so the cap below is never zero.
                uint BACnetClientConfigurationTaskCycle = Math.Max(BACnetDeviceConfiguration.GetBACnetTaskCycleTime100ns(ipSysMan, BACnetExtension.GetDeviceTreeItem(ipClient)) / 10000, 1u);

                // The cycle in ms is the load divided by requests per second, never below the
                // configured cycle and never above 255 task cycles. For example, 2000 RPM-counted
                // reads weigh 50, which at 10 per second gives 5000 ms; that exceeds a 1000 ms
                // setting, and a 10 ms task caps it at 2550.
                uint finalCycleRP = Math.Max(cycleRP, ((uint)(noOfRPPProperties * 1000f / pduPerSec)));
                finalCycleRP = Math.Min(finalCycleRP, BACnetClientConfigurationTaskCycle * 255);

                // need an extra check because of uint type conversion                
                uint finalCycleWP = Math.Max(cycleWP, ((uint)(noOfWPAdvProperties * 1000f / pduPerSec)));
                finalCycleWP = Math.Min(finalCycleWP, BACnetClientConfigurationTaskCycle * 255);

                bool bWasAdvCovActive = false;

                foreach (ProcessDataWizardOperation.ObjInfo objInfo in m_objList)
                {
                    string strBeforeChange = objInfo.doc.OuterXml;
                    
                    var readClientConfigs = BACnetObjectConfiguration.GetClientPDInCfgs(objInfo.doc);
                    for (int k = 0; k < readClientConfigs.Length; k++)
                    {
                        // USECYCLE keeps the configured cycle and ignores the computed one.
                        if (bUseCycle)
                        {
                            readClientConfigs[k].timeDataPoll = cycleRP;
                        }
                        else
                        {
                            readClientConfigs[k].timeDataPoll = finalCycleRP;
                        }

                        if ((bSuppCOV && IsCov(objInfo, (BACnetPropertyIdentifier)readClientConfigs[k].propId, readClientConfigs[k])) || bSuppCOVP)
                        {
                            // The same 1000-property rule as in the counting pass keeps the chosen
                            // mode in step with the load that was counted.
                            if (noOfProp > 1000 && bSuppRPM != false)
                            {
                                readClientConfigs[k].flags = (UInt16)((readClientConfigs[k].flags & 0xFF00) + 0x0010);   // cov or cov preferred. RPM version. Double to confirmed cov
                                bWasAdvCovActive = true;
                            }
                            else
                            {
                                readClientConfigs[k].flags = (UInt16)((readClientConfigs[k].flags & 0xFF00) + 0x0001);   // cov or cov preferred. RPM version. Double to confirmed cov
                            }
                        }
                        else
                        {
                            if (bSuppRPM)
                            {
                                readClientConfigs[k].flags = (UInt16)((readClientConfigs[k].flags & 0xFF00) + 0x0010);   // RP
                                bWasAdvCovActive = true;
                            }
                            else
                            {
                                readClientConfigs[k].flags = (UInt16)((readClientConfigs[k].flags & 0xFF00) + 0x0002);    //RP preferred
                            }
                        }

                        // For property id 112 the mode is forced to 0x0002 when it reads as
                        // ConfirmedCov or Invalid. Polling slower than 5000 ms is also cut to 5000
                        // ms with that same mode.
                        if (readClientConfigs[k].propId == 112)
                        {
                            if (readClientConfigs[k].GetReadMode() == PdReadMode.ConfirmedCov ||
                                 readClientConfigs[k].GetReadMode() == PdReadMode.Invalid)
                            {
                                // required
                                readClientConfigs[k].flags = (UInt16)((readClientConfigs[k].flags & 0xFF00) + 0x0002);
                            }

                            if (readClientConfigs[k].timeDataPoll > 5000)
                            {
                                // required
                                readClientConfigs[k].flags = (UInt16)((readClientConfigs[k].flags & 0xFF00) + 0x0002);
                                readClientConfigs[k].timeDataPoll = 5000;
                            }
                        }

                    }
                    // Written into the in-memory document; the tree item is updated only further
                    // down, if the text changed.
                    BACnetObjectConfiguration.SetClientPDInCfgs(objInfo.doc, readClientConfigs);

                    var writeClientConfigs = BACnetObjectConfiguration.GetClientPDOutCfgs(objInfo.doc);
                    for (int k = 0; k < writeClientConfigs.Length; k++)
                    {
                        if (bUseCycle)
                        {
                            writeClientConfigs[k].cycleTime = cycleWP;
                        }
                        else
                        {
                            writeClientConfigs[k].cycleTime = finalCycleWP;
                        }
                    }
                    BACnetObjectConfiguration.SetClientPDOutCfgs(objInfo.doc, writeClientConfigs);

                    string strAfterChange = objInfo.doc.OuterXml;

                    // only save if there is a change, to avoid line duplication in textList
                    if (strBeforeChange != strAfterChange)
                    {
                        objInfo.objItem.ConsumeXml(objInfo.doc.OuterXml);
                    }
                }

                // The client's RPM parameter is adjusted only when advanced mode was chosen for
                // some read and there are more than 3200 properties. The client item is updated
                // only when AdjustRpmMaxParameter reports a change.
                if (bWasAdvCovActive && noOfProp > 3200)
                {
                    // adjust the RPM timeout parameter
                    XmlDocument clientXmlDoc = BACnetExtension.GetXml(ipClient);
                    if (BACnetClientConfiguration.AdjustRpmMaxParameter(clientXmlDoc, noOfProp))
                    {
                        ExtensionHelper.XmlHelper.ConsumeParameters(ipClient, clientXmlDoc);
                    }
                }
            }
        }

        /// <summary>
        /// Gives each object's slower-than-task accesses a tick offset, so objects sharing a period
        /// start on different ticks. Ticks per period = period / task cycle, and offset =
        /// curTickMod % ticks, stored in the high byte of flags. With a 10 ms task, a 1000 ms poll
        /// gives 100 ticks; counter 7 gives offset 7 and counter 130 gives 30.
        /// </summary>
        public void OptimizeClientTickModulo(ITcSysManager2 ipSysMan, ITcSmTreeItem ipDevice, ref byte curTickMod)
        {
            // A task cycle shorter than 1 ms is counted as 1 ms, so the modulo divisor is never zero.
            uint BACnetClientConfigurationTaskCycle = Math.Max(BACnetDeviceConfiguration.GetBACnetTaskCycleTime100ns(ipSysMan, ipDevice) / 10000, 1u);

            bool bReChange;

            foreach (ProcessDataWizardOperation.ObjInfo objInfo in m_objList)
            {
                bReChange = false;
                string strBeforeChange = objInfo.doc.OuterXml;

                var readClientConfigs = BACnetObjectConfiguration.GetClientPDInCfgs(objInfo.doc);
                for (int k = 0; k < readClientConfigs.Length; k++)
                {
                    if (readClientConfigs[k].timeDataPoll > BACnetClientConfigurationTaskCycle)
                    {
                        // timeDataPoll exceeds the task cycle here, so the quotient is at least 1
                        // and the modulo never divides by zero; the offset stays below both the
                        // quotient and 256.
                        uint tempTimeModulo = (readClientConfigs[k].timeDataPoll / BACnetClientConfigurationTaskCycle);

                        readClientConfigs[k].flags = (UInt16)((readClientConfigs[k].flags & 0xFF) + ((curTickMod % tempTimeModulo) << 8));
                        bReChange = true;
                    }
                    else
                    {
                        // Accesses no slower than one task cycle get offset zero by clearing the
                        // high byte.
                        readClientConfigs[k].flags = (UInt16)(readClientConfigs[k].flags & 0xFF);
                    }
                }
                BACnetObjectConfiguration.SetClientPDInCfgs(objInfo.doc, readClientConfigs);

                var writeClientConfigs = BACnetObjectConfiguration.GetClientPDOutCfgs(objInfo.doc);
                for (int k = 0; k < writeClientConfigs.Length; k++)
                {
                    if (writeClientConfigs[k].cycleTime > BACnetClientConfigurationTaskCycle)
                    {
                        uint tempCycleModulo = (writeClientConfigs[k].cycleTime / BACnetClientConfigurationTaskCycle);

                        writeClientConfigs[k].flags = (UInt16)((writeClientConfigs[k].flags & 0xFF) + ((curTickMod % tempCycleModulo) << 8));
                        bReChange = true;
                    }
                    else
                    {
                        writeClientConfigs[k].flags = (UInt16)(writeClientConfigs[k].flags & 0xFF);
                    }
                }
                BACnetObjectConfiguration.SetClientPDOutCfgs(objInfo.doc, writeClientConfigs);

                // tickmodulo increment only when a change of a certain client property was detected
                if (bReChange == true)
                {
                    // curTickMod is a byte shared through ref, so a caller can continue the
                    // sequence across devices; in the default unchecked context it wraps from 255
                    // to 0. It advances even when the XML text turns out unchanged.
                    curTickMod++;

                    // only save if there is a change, to avoid line duplication in textList
                    if (strBeforeChange != objInfo.doc.OuterXml)
                    {
                        objInfo.objItem.ConsumeXml(objInfo.doc.OuterXml);
                    }
                }

            }
        }
    }
}
