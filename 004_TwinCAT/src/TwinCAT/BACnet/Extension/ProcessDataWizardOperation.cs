/*
 * Applies a batch of wizard-selected changes to a set of BACnet objects on a background thread. It
 * edits each object's XML configuration and, in online mode, reads or writes properties over a
 * live connection. The caller fills the public option flags, mode strings, objList, selectedProps,
 * ipSysMan, ipDevice and conn, then calls StartProcessDataActions, which runs
 * ExecuteWizardActions. For each object, GetSelectedSupportedProps narrows the selection to the
 * properties its type supports, and the enabled actions run over that list in a fixed order:
 * process data activation or deactivation, input and output configuration, tick modulo, optional
 * properties, write protection, string encoding, settings copy, property transfer and deletion.
 * GetProgress and GetStatusText can be polled while m_curObj and curStatusTxt advance, and edited
 * XML is written back to each tree item, with symbol offsets recalculated after removals.
 */
using System.Collections.Generic;
using System.Linq;
using TCatSysManagerLib;
using System.Threading;
using System.Xml;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.ExtensionHelper;
using System;

namespace TwinCAT.BACnet.Extension
{
    /// <summary>
    /// This AsynchronousOperation applies the wizard's process data and property settings to the selected BACnet-objects.
    /// </summary>
    public class ProcessDataWizardOperation : AsynchronousOperation
    {
        /// <summary>
        /// Human-readable text for the current step. ExecuteWizardActions sets it to "Processing"
        /// plus the tree item name for each object, or to an error message when the task cycle time
        /// can't be read.
        /// </summary>
        public string curStatusTxt = "Initializing...";

        // input for the system configurator
        public bool bOptimizeTickModulo = false;
        /// <summary>
        /// Writes the fixed fixModulo into active client input and output symbols. Together with
        /// bOptimizeTickModulo it makes ExecuteWizardActions read the BACnet task cycle time first
        /// and cancel if that time is zero.
        /// </summary>
        public bool bResetTickModulo = false;
        /// <summary>
        /// Adds input and output process data symbols for the selected properties, with
        /// activateProcessDataMode choosing the direction. It is checked before
        /// bDeactivateProcessData, so when both are set only activation runs.
        /// </summary>
        public bool bActivateProcessData = false;
        /// <summary>
        /// Removes the selected properties' symbols and is only honoured when bActivateProcessData
        /// is false; each removal marks the object for symbol offset recalculation.
        /// </summary>
        public bool bDeactivateProcessData = false;
        /// <summary>
        /// Rewrites the client input configuration (read mode, COV and poll times, COV increment)
        /// of input symbols that are already active, using pdReadMode and the related fields.
        /// </summary>
        public bool bChangePdInCfg = false;
        /// <summary>
        /// Rewrites the client output configuration (write mode, cycle time, priority) of output
        /// symbols that are already active, using pdWriteMode, pdOutCycleTime and selectedPriority.
        /// </summary>
        public bool bChangePdOutCfg = false;
        /// <summary>
        /// Selects where string encoding, settings copy and property transfer operate: true works
        /// on the XML documents, false on the live connection through conn. When true, every
        /// object's XML is written back to its tree item, and deletion only runs in this mode.
        /// </summary>
        public bool bOfflineMode = true;
        /// <summary>
        /// Enables those selected properties that PropertyDescriptions reports as optional for the
        /// object type.
        /// </summary>
        public bool bEnableOptProp = false;
        /// <summary>
        /// Disables selected optional properties; because this can drop symbols, both change flags
        /// are raised so offsets get recalculated.
        /// </summary>
        public bool bDisableOptProp = false;
        /// <summary>
        /// Sets write protection on writable selected properties whose option level string doesn't
        /// contain "W".
        /// </summary>
        public bool bEnableWriteProt = false;
        /// <summary>
        /// Clears write protection on every selected property that is writable.
        /// </summary>
        public bool bDisableWriteProt = false;

        /// <summary>
        /// Re-encodes character string properties, both single strings and ExtList entries, with
        /// newStringEncoding while keeping their text.
        /// </summary>
        public bool bChangeStringEncoding = false;
        /// <summary>
        /// Copies settings between device and configuration: offline mode reads values from the
        /// device into the XML, online mode writes XML values to the device.
        /// </summary>
        public bool bCopyOnlineSettings = false;
        /// <summary>
        /// With bCopyOnlineSettings in offline mode, first adds XML parameters for selected
        /// properties the object's offline description lacks, so the values read from the device
        /// have a place to be stored.
        /// </summary>
        public bool bCopyOnlineSettingsAddMissingProps = false;
        /// <summary>
        /// Deletes the selected objects' tree items and any ancestors left empty; it only acts when
        /// bOfflineMode is also true.
        /// </summary>
        public bool bDeleteObjects = false;

        /// <summary>
        /// Compared with "ReadWrite", "Read" and "Write"; any other value adds nothing. The tick
        /// modulo steps also check this field, not deActivateProcessDataMode.
        /// </summary>
        public string activateProcessDataMode;
        /// <summary>
        /// Takes the same three values as activateProcessDataMode, but only the deactivation branch
        /// reads it.
        /// </summary>
        public string deActivateProcessDataMode;
        /// <summary>
        /// One of "COV", "COV and Polling", "Polling", "ConfirmedCOV", "RPM-O", "RPM-C" or
        /// "UnsolicitedCOV"; each selects a code for the low byte of the input flags.
        /// </summary>
        public string pdReadMode;
        /// <summary>
        /// "OnChange" or "Periodic"; any other value keeps the write mode bits of the output flags
        /// as they are.
        /// </summary>
        public string pdWriteMode;
        /// <summary>
        /// Stored as timeDataCOV for the COV based read modes and the fallback branch.
        /// </summary>
        public uint resubscriptionTime;
        /// <summary>
        /// Stored as timeDataPoll for every read mode; the tick modulo steps derive their cycle
        /// ratio from it, capped at 1000.
        /// </summary>
        public uint pdInCycleTime;
        /// <summary>
        /// Written to cycleTime of each active output symbol whenever bChangePdOutCfg is set,
        /// whatever pdWriteMode is.
        /// </summary>
        public uint pdOutCycleTime;
        /// <summary>
        /// COV increment, applied only when the property's data type is DataTypeReal.
        /// </summary>
        public float covInc;
        /// <summary>
        /// Text such as "Priority_8"; the part after "Priority_" is parsed as the number. Null
        /// leaves the priority of commandable objects unchanged.
        /// </summary>
        public string selectedPriority;
        /// <summary>
        /// Fixed modulo that the reset step writes into the high byte of the flags, provided it
        /// doesn't exceed the computed cycle ratio.
        /// </summary>
        public byte fixModulo;
        /// <summary>
        /// Passed to each symbol query and edit to choose client or server symbols; in server mode
        /// a commandable PresentValue maps to its priority 16 slot.
        /// </summary>
        public bool bClientMode;
        /// <summary>
        /// Target encoding used by bChangeStringEncoding.
        /// </summary>
        public StringEncodingTypes newStringEncoding;
        /// <summary>
        /// Copies selected property values from transferPropertyDataSource to each selected object;
        /// ignored when the source isn't a key of objList.
        /// </summary>
        public bool bTransferPropertyData;
        /// <summary>
        /// Key into objList naming the object whose values are copied.
        /// </summary>
        public BACnetObjectIdentifier transferPropertyDataSource;

        /// <summary>
        /// Property identifiers picked in the wizard; membership is tested with Contains, so order
        /// and duplicates don't matter.
        /// </summary>
        public List<BACnetPropertyIdentifier> selectedProps;
        /// <summary>
        /// Objects to process, keyed by identifier. Only entries with bIsSelected set are edited,
        /// and the entry count is the denominator of GetProgress.
        /// </summary>
        public Dictionary<BACnetObjectIdentifier, ObjInfo> objList;

        /// <summary>
        /// Used with ipDevice to read the BACnet task cycle time for the tick modulo steps.
        /// </summary>
        public ITcSysManager2 ipSysMan;
        public ITcSmTreeItem ipDevice;
        /// <summary>
        /// Live connection used in online mode, and in offline mode as the read source when copying
        /// settings.
        /// </summary>
        public BACnetConnectionBase conn;


        /// <summary>
        /// Per-object data handed in by the caller. The foreach over objList.Values yields copies
        /// of this struct, but XmlDocument and the tree item are reference types, so edits to doc
        /// change the caller's document.
        /// </summary>
        public struct ObjInfo
        {
            public string name;
            /// <summary>
            /// Used to filter supported properties and to query symbol kind, data type and
            /// commandability.
            /// </summary>
            public BACnetObjectType objType;
            /// <summary>
            /// Identifier used for reads and writes on conn and for adding offline parameters.
            /// </summary>
            public BACnetObjectIdentifier objId;
            public List<ObjInfo> childs;
            /// <summary>
            /// Only objects with this set receive any action; unselected entries still count toward
            /// progress and still have their XML written back in offline mode.
            /// </summary>
            public bool bIsSelected;
            /// <summary>
            /// Tree item the XML belongs to; XmlHelper.ConsumeAll writes the XML back into it, and
            /// the deletion step removes it.
            /// </summary>
            public ITcSmTreeItem objItem;
            /// <summary>
            /// XML that all offline edits change before it is consumed into objItem.
            /// </summary>
            public XmlDocument doc;
        }

        // internal memebers
        int m_curObj = 0;

        /// <summary>
        /// Percent of objects started so far. m_curObj is incremented before an object is
        /// processed, so with 4 objects and the third under way it returns (3 / 4) * 100 = 75.
        /// </summary>
        public override byte GetProgress()
        {
            // The operation hasn't started yet.
            if (m_status == AsyncStatus.Init)
                return 0;

            if (IsDone())
                return 100;

            // Reports 100 while the last object is still running, and also for an empty objList
            // once started, since m_curObj then equals the count of 0.
            if (m_curObj == objList.Values.Count)
                return 100;

            // The byte cast truncates, so 2 of 3 objects gives 66.
            return (byte)(((double)m_curObj / (double)objList.Values.Count) * 100.0);
        }

        public string GetStatusText()
        {
            return curStatusTxt;
        }

        /// <summary>
        /// Runs ExecuteWizardActions on a new thread and returns at once; m_thread and the status
        /// come from the base class. The caller follows progress through GetProgress and
        /// GetStatusText.
        /// </summary>
        public void StartProcessDataActions()
        {
            m_thread = new Thread(ExecuteWizardActions);
            m_thread.Start();
        }

        /// <summary>
        /// Linear search of selectedProps.
        /// </summary>
        private bool IsPropertySelected(BACnetPropertyIdentifier prop)
        {
            if (selectedProps.Contains(prop))
                return true;

            return false;
        }

        /// <summary>
        /// Returns the selected properties the object type supports online, in the order
        /// PropertyDescriptions lists them, followed by selected priority slots 1 to 16 for output
        /// and value types. The loop steps through the enum with ++, so it relies on the sixteen
        /// priority identifiers being consecutive.
        /// </summary>
        public List<BACnetPropertyIdentifier> GetSelectedSupportedProps(BACnetObjectType objType)
        {
            List<BACnetPropertyIdentifier> toBeAdded = new List<BACnetPropertyIdentifier>();
            
            foreach (var supProp in PropertyDescriptions.GetSupportedOnlineProps(objType, true))
            {
                if (IsPropertySelected(supProp))
                    toBeAdded.Add(supProp);
            }

            // Only output and value objects of the binary, analog and multi-state families get the
            // per-priority present value entries.
            if (objType == BACnetObjectType.BinaryOutput || objType == BACnetObjectType.BinaryValue
                || objType == BACnetObjectType.AnalogOutput || objType == BACnetObjectType.AnalogValue
                || objType == BACnetObjectType.MultiStateOutput || objType == BACnetObjectType.MultiStateValue)
            {
                for (BACnetPropertyIdentifier prio = BACnetPropertyIdentifier.PresentValue_Priority1; prio <= BACnetPropertyIdentifier.PresentValue_Priority16; prio++)
                {
                    if (IsPropertySelected(prio))
                        toBeAdded.Add(prio);
                }
            }

            return toBeAdded;
        }

        /// <summary>
        /// Adds an XML parameter for propId when the object's offline description doesn't list it
        /// yet, picking the parameter kind (ulong, word, hex binary, real, string or bool) from the
        /// property. The parameter id is the constant 50987264 plus the property identifier, so
        /// each property gets its own id. A property that matches none of the groups gets no
        /// parameter, but the offline description is still re-initialised from doc.
        /// </summary>
        private void AddMissingSettingsProp(XmlDocument doc, BACnetObjectIdentifier objId, BACnetPropertyIdentifier propId)
        {
            // Cast to ushort for the comparisons below and back to the enum for the lookup.
            ushort objType = (ushort)objId.GetObjType();
            List<BACnetPropertyIdentifier> supportedOfflinePropsNonPort = ObjectDescriptions.SupportedOfflineProps((BACnetObjectType)objType, false);

            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)propId);

            // Nothing happens when the property is already known offline, so repeated calls don't
            // add a second parameter.
            if (!supportedOfflinePropsNonPort.Contains(propId))
            {	
                // Counter, count and record properties, plus PresentValue of Accumulator and
                // Command objects, are stored as unsigned long parameters.
                if ((propDesc.propType == BACnetPropertyIdentifier.DatabaseRevision) ||
            	    (propDesc.propType == BACnetPropertyIdentifier.ElapsedActiveTime) ||
            	    (propDesc.propType == BACnetPropertyIdentifier.TotalRecordCount) ||
            	    (propDesc.propType == BACnetPropertyIdentifier.RecordCount) ||
                    (propDesc.propType == BACnetPropertyIdentifier.ValueBeforeChange) ||
                    (propDesc.propType == BACnetPropertyIdentifier.ChangeOfStateCount) ||
                    (propDesc.propType == BACnetPropertyIdentifier.CountBeforeChange) ||
                    (propDesc.propType == BACnetPropertyIdentifier.RecordCount) ||
                    (propDesc.propType == BACnetPropertyIdentifier.RecordsSinceNotification) ||
                    (propDesc.propType == BACnetPropertyIdentifier.TotalRecordCount) ||
                    (propDesc.propType == BACnetPropertyIdentifier.PresentValue && objType == (ushort)BACnetObjectType.Accumulator) ||
                    (propDesc.propType == BACnetPropertyIdentifier.PresentValue && objType == (ushort)BACnetObjectType.Command)
                    )
                {
                    // For a property identifier of 10 the parameter id would be 50987264 + 10 =
                    // 50987274.
                    XmlHelper.AddParameterUlong(doc, propDesc.xmlParaName, (uint)50987264 + (uint)propDesc.propType);
                    // Keeps the local list in step with the parameter just added.
                    supportedOfflinePropsNonPort.Add(propDesc.propType);
                }

                // Acked_Transitions is stored as a word parameter.
                if (propDesc.propType == BACnetPropertyIdentifier.Acked_Transitions)
                {
                    XmlHelper.AddParameterWord(doc, propDesc.xmlParaName, (uint)50987264 + (uint)propDesc.propType);
                    supportedOfflinePropsNonPort.Add(propDesc.propType);
                }

                // Priority array, timestamp, log buffer and message text configuration properties
                // are stored as hex binary parameters.
                if (propDesc.propType == BACnetPropertyIdentifier.PriorityArray ||
                    propDesc.propType == BACnetPropertyIdentifier.ChangeOfStateTime ||
                    propDesc.propType == BACnetPropertyIdentifier.TimeOfActiveTimeReset ||
                    propDesc.propType == BACnetPropertyIdentifier.TimeOfStateCountReset ||
                    propDesc.propType == BACnetPropertyIdentifier.EventTimeStamps ||
                    propDesc.propType == BACnetPropertyIdentifier.ValueChangeTime ||
                    propDesc.propType == BACnetPropertyIdentifier.MinimumValueTimestamp ||
                    propDesc.propType == BACnetPropertyIdentifier.MaximumValueTimestamp ||
                    propDesc.propType == BACnetPropertyIdentifier.CountChangeTime || 
                    propDesc.propType == BACnetPropertyIdentifier.LogBuffer ||
                    propDesc.propType == BACnetPropertyIdentifier.EventMessageTextsConfig
                    )
                {
                    XmlHelper.AddParameterHexBin(doc, propDesc.xmlParaName, (uint)50987264 + (uint)propDesc.propType);
                    supportedOfflinePropsNonPort.Add(propDesc.propType);
                }

                // Statistic values are stored as real parameters.
                if (propDesc.propType == BACnetPropertyIdentifier.MinimumValue ||
                   propDesc.propType == BACnetPropertyIdentifier.AverageValue ||
                   propDesc.propType == BACnetPropertyIdentifier.VarianceValue ||
                   propDesc.propType == BACnetPropertyIdentifier.MaximumValue)
                {
                    XmlHelper.AddParameterReal(doc, propDesc.xmlParaName, (uint)50987264 + (uint)propDesc.propType);
                    supportedOfflinePropsNonPort.Add(propDesc.propType);
                }

                // These two properties are stored as string parameters.
                if (propDesc.propType == BACnetPropertyIdentifier.LastConfirmedServiceAccess ||
                    propDesc.propType == BACnetPropertyIdentifier.ApplicationSoftwareVersion)
                {
                    XmlHelper.AddParameterString(doc, propDesc.xmlParaName, (uint)50987264 + (uint)propDesc.propType);
                    supportedOfflinePropsNonPort.Add(propDesc.propType);
                }

                // Stored as a bool parameter.
                if (propDesc.propType == BACnetPropertyIdentifier.AllWritesSuccessful)
                {
                    XmlHelper.AddParameterBool(doc, propDesc.xmlParaName, (uint)50987264 + (uint)propDesc.propType);
                    supportedOfflinePropsNonPort.Add(propDesc.propType);
                }

                //used in config to save ram size consumption
                ObjectDescriptions.InitSupportedOfflineProps(doc, objType, false);
            }
        }

        /// <summary>
        /// Worker body: processes each object of objList in turn, stops early if the status becomes
        /// Cancel, then reports CompleteCancel or Complete. All actions for one object run inside a
        /// single try, so an exception skips that object's remaining actions and its write-back,
        /// logs the item path and moves on to the next object.
        /// </summary>
        void ExecuteWizardActions()
        {
            // Stays 0 unless a tick modulo option is set; those steps divide by it, which is why a
            // zero value cancels before any object is touched.
            uint TaskCycleTimeMillis = 0;
            // Running offset for bOptimizeTickModulo shared across all objects; it rises by one
            // for each object where at least one symbol got a modulo, so objects land on different
            // ticks.
            byte fixAmount = 0;
            if (bOptimizeTickModulo || bResetTickModulo)
            {
                uint BACnetTaskCycleTime100ns = BACnetDeviceConfiguration.GetBACnetTaskCycleTime100ns(ipSysMan, ipDevice);
                // Converts 100 ns units to whole milliseconds: a 10 ms task gives 100000 / 10000 =
                // 10, while anything under 1 ms truncates to 0.
                TaskCycleTimeMillis = BACnetTaskCycleTime100ns / 10000;
                if (TaskCycleTimeMillis == 0)
                {
                    curStatusTxt = "Could not aquire BACnet task cycle time.";
                    // Ends the worker as cancelled before any object is processed, leaving the
                    // message above as status text.
                    UpdateStatus(AsyncStatus.CompleteCancel);
                    return;
                }
            }

            foreach (var objInfo in objList.Values)
            {
                // Checked once per object, so the object already being processed is finished
                // before the loop stops.
                if (m_status == AsyncStatus.Cancel)
                    break;

                // Set when symbols are removed or optional properties disabled; they trigger the
                // offset recalculation and write-back after the actions.
                bool bSetInPdChanged = false;
                bool bSetOutPdChanged = false;
                // Keeps the write-back steps from touching a tree item that was just deleted.
                bool bObjDeleted = false;

                // Incremented before the work so GetProgress counts the current object as started.
                m_curObj++;
                UpdateStatus(AsyncStatus.Processing);
                // Reading the item name may throw; the status text then keeps its old value and
                // processing continues.
                try
                {
                    curStatusTxt = "Processing " + objInfo.objItem.Name;
                }
                catch (Exception)
                {}

                // Computed once per object and reused by every action below.
                var supportedSelectedProps = GetSelectedSupportedProps(objInfo.objType);

                try
                {
                    // Local reference to the object's XML; it is replaced by a freshly read
                    // document only in the offset recalculation step.
                    var doc = objInfo.doc;

                     if (objInfo.bIsSelected)
                    {
                        // Activation only adds missing symbols; already active symbols stay as
                        // they are and no offset recalculation is requested.
                        if (bActivateProcessData)
                        {
                            foreach (var objProp in supportedSelectedProps)
                            {
                                var propDesc = PropertyDescriptions.GetPropDesc((uint)objProp);

                                // input PD-symbols
                                if (propDesc.isProcessInData((ushort)objInfo.objType, bClientMode))
                                {
                                    if (activateProcessDataMode == "ReadWrite" || activateProcessDataMode == "Read")
                                    {
                                    	// Default remote configuration, passed to AddInputSymbol
                                    	// as is.
                                    	BACnetObjectConfiguration.RemotePdCfg remotePdCfg = new BACnetObjectConfiguration.RemotePdCfg();
                                    	
                                        // active in PD and selected in PD activation: select to import
                                        if (!BACnetObjectConfiguration.IsPropProcessInputDataActive(objInfo.doc, objProp, bClientMode))
                                        {
                                            // Added only when not yet active, so running the
                                            // wizard twice doesn't create the symbol twice.
                                            BACnetObjectConfiguration.AddInputSymbol(doc, (ushort)objProp, (ushort)objInfo.objType, bClientMode, remotePdCfg);
                                        }
                                    }
                                }

                                // output PD-symbols
                                if (propDesc.isProcessOutData((ushort)objInfo.objType, bClientMode))
                                {
                                    if (activateProcessDataMode == "ReadWrite" || activateProcessDataMode == "Write")
                                    {
                                    	BACnetObjectConfiguration.RemotePdCfg remotePdCfg = new BACnetObjectConfiguration.RemotePdCfg();
                                        
                                        BACnetPropertyIdentifier tmpObjProp = objProp;
                                        // In server mode a commandable object's PresentValue is
                                        // written through its priority 16 slot, so that slot is
                                        // the symbol checked and added.
                                        if (!bClientMode && propDesc.isCommandable((ushort)objInfo.objType) && objProp == BACnetPropertyIdentifier.PresentValue)
                                           tmpObjProp = BACnetPropertyIdentifier.PresentValue_Priority16;

                                        if (!BACnetObjectConfiguration.IsPropProcessOutputDataActive(objInfo.doc, tmpObjProp, bClientMode))
                                        {
                                            BACnetObjectConfiguration.AddOutputSymbol(doc, (ushort)tmpObjProp, (ushort)objInfo.objType, bClientMode, remotePdCfg);
                                        }
                                        // Once an output symbol is handled, the priority array
                                        // block below is skipped for this property.
                                        continue;
                                    }
                                }

                                // special treatment for priority array
                                if (PropertyDescriptions.IsPresentValuePriority((uint)objProp))
                                {
                                    // Priority slots that aren't output process data themselves
                                    // get output symbols here, but only on commandable objects and
                                    // in Write or ReadWrite mode.
                                    if (activateProcessDataMode == "ReadWrite" || activateProcessDataMode == "Write")
                                    {
                                        if (propDesc.isCommandable((ushort)objInfo.objType))
                                        {
                                            BACnetObjectConfiguration.RemotePdCfg remotePdCfg = new BACnetObjectConfiguration.RemotePdCfg();
	                                        
	                                        if (!BACnetObjectConfiguration.IsPropProcessOutputDataActive(doc, objProp, bClientMode))
	                                        {
		                                            BACnetObjectConfiguration.AddOutputSymbol(doc, (ushort)objProp, (ushort)objInfo.objType, bClientMode, remotePdCfg);
	                                        }
                                        }
                                    }
                                }
                            }
                        }
                        else if (bDeactivateProcessData)
                        {
                            // Mirrors the activation loop but removes symbols and flags the
                            // affected direction for offset recalculation.
                            foreach (var objProp in supportedSelectedProps)
                            {
                                var propDesc = PropertyDescriptions.GetPropDesc((uint)objProp);

                                // input PD-symbols
                                if (propDesc.isProcessInData((ushort)objInfo.objType, bClientMode))
                                {
                                    if (deActivateProcessDataMode == "ReadWrite" || deActivateProcessDataMode == "Read")
                                    {
                                        // Property is active in PD and in deactivation list
                                        if (BACnetObjectConfiguration.IsPropProcessInputDataActive(doc, objProp, bClientMode))
                                        {
                                            BACnetObjectConfiguration.RemoveInputSymbol(doc, (ushort)objProp, bClientMode);
                                            bSetInPdChanged = true;
                                        }
                                    }
                                }

                                // output PD-symbole
                                if (propDesc.isProcessOutData((ushort)objInfo.objType, bClientMode))
                                {
                                    if (deActivateProcessDataMode == "ReadWrite" || deActivateProcessDataMode == "Write")
                                    {
                                        BACnetPropertyIdentifier tmpObjProp = objProp;
                                        // Same priority 16 mapping as in activation, so the symbol
                                        // removed is the one activation would add.
                                        if (!bClientMode && propDesc.isCommandable((ushort)objInfo.objType) && objProp == BACnetPropertyIdentifier.PresentValue)
                                           tmpObjProp = BACnetPropertyIdentifier.PresentValue_Priority16;

                                        // Nothing to remove; continue also skips the priority
                                        // array block.
                                        if (!BACnetObjectConfiguration.IsPropProcessOutputDataActive(doc, tmpObjProp, bClientMode))
                                           continue;

                                        BACnetObjectConfiguration.RemoveOutputSymbol(doc, (ushort)tmpObjProp, bClientMode);
                                        bSetOutPdChanged = true;
                                        // Skips the priority array block after an output symbol
                                        // was removed.
                                        continue;
                                    }
                                } 

                                // special treatment for priority array
                                if (PropertyDescriptions.IsPresentValuePriority((uint)objProp))
                                {   
                                    // Priority slots are only removed in Write or ReadWrite mode
                                    // and only on commandable objects.
                                    if (deActivateProcessDataMode == "ReadWrite" || deActivateProcessDataMode == "Write")
                                    {
                                        if (propDesc.isCommandable((ushort)objInfo.objType))
                                        {
                                            if (BACnetObjectConfiguration.IsPropProcessOutputDataActive(doc, objProp, bClientMode))
                                            {
                                                BACnetObjectConfiguration.RemoveOutputSymbol(doc, (ushort)objProp, bClientMode);
                                                bSetOutPdChanged = true;
                                            }                                            
                                        }
                                    }
                                }

                            }
                        }

                        // Edits only symbols already active; the checks pass true for client mode
                        // whatever bClientMode is, so this acts on client input symbols.
                        if (bChangePdInCfg)
                        {
                            foreach (var objProp in supportedSelectedProps)
                            {
                                var propDesc = PropertyDescriptions.GetPropDesc((uint)objProp);

                                if (propDesc.isProcessInData((ushort)objInfo.objType, true))
                                {
                                    if (BACnetObjectConfiguration.IsPropProcessInputDataActive(doc, objProp, true))
                                    {
                                        // The configuration is read, changed and written back, so
                                        // fields the chosen mode doesn't touch keep their values.
                                        ClientPDInCfg pdInCfg = BACnetObjectConfiguration.GetClientPDInCfg(doc, (ushort)objProp);
                                        // Use COV only
                                        if (pdReadMode == "COV")
                                        {
                                            // The high byte holding the tick modulo is kept and
                                            // the low byte becomes the mode code: flags 0x0302
                                            // with "COV" become 0x0300 + 1 = 0x0301.
                                            pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff00) + 1);
                                            pdInCfg.timeDataCOV = resubscriptionTime;
                                            pdInCfg.timeDataPoll = pdInCycleTime;

                                            if (propDesc.DataType((ushort)objInfo.objType) == BACnetDataTypes.DataTypeReal)
                                                pdInCfg.covInc = covInc;
                                        }
                                            // Use COV and Polling
                                        else if (pdReadMode == "COV and Polling")
                                        {
                                            // Code 3 combines the COV code 1 with the polling code
                                            // 2.
                                            pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff00) + 3);
                                            pdInCfg.timeDataCOV = resubscriptionTime;
                                            pdInCfg.timeDataPoll = pdInCycleTime;

                                            if (propDesc.DataType((ushort)objInfo.objType) == BACnetDataTypes.DataTypeReal)
                                                pdInCfg.covInc = covInc;
                                        }
                                            // Use Polling only
                                        else if (pdReadMode == "Polling")
                                        {
                                            // Polling leaves timeDataCOV and covInc untouched.
                                            pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff00) + 2);
                                            pdInCfg.timeDataPoll = pdInCycleTime;
                                        }
                                        // Use ConfirmedCOV only
                                        else if (pdReadMode == "ConfirmedCOV")
                                        {
                                            // Code 5 sets bit 2 together with the COV bit.
                                            pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff00) + 5);
                                            pdInCfg.timeDataCOV = resubscriptionTime;
                                            pdInCfg.timeDataPoll = pdInCycleTime;

                                            if (propDesc.DataType((ushort)objInfo.objType) == BACnetDataTypes.DataTypeReal)
                                                pdInCfg.covInc = covInc;
                                        }
                                        else if (pdReadMode == "RPM-O")
                                        {
                                            // Codes 8, 16 and 32 for RPM-O, RPM-C and
                                            // UnsolicitedCOV are single bits of the low byte.
                                            pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff00) + 8);
                                            pdInCfg.timeDataPoll = pdInCycleTime;
                                        }
                                        else if (pdReadMode == "RPM-C")
                                        {
                                            pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff00) + 16);
                                            pdInCfg.timeDataPoll = pdInCycleTime;
                                        }
                                        else if (pdReadMode == "UnsolicitedCOV")
                                        {
                                            pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff00) + 32);
                                            pdInCfg.timeDataPoll = pdInCycleTime;
                                        }
                                        else // should be never reached but for safety
                                        {
                                            // Any other mode string keeps the old flags; only the
                                            // times and, for real values, the increment are
                                            // updated.
                                            pdInCfg.timeDataCOV = resubscriptionTime;
                                            pdInCfg.timeDataPoll = pdInCycleTime;

                                            if (propDesc.DataType((ushort)objInfo.objType) == BACnetDataTypes.DataTypeReal)
                                                pdInCfg.covInc = covInc;
                                        }

                                        BACnetObjectConfiguration.SetClientPDInCfg(objInfo.doc, (ushort)objProp, pdInCfg);
                                    }
                                }
                            }
                        }

                        // Same read-modify-write for active client output symbols.
                        if (bChangePdOutCfg)
                        {
                            foreach (var objProp in supportedSelectedProps)
                            {
                                var propDesc = PropertyDescriptions.GetPropDesc((uint)objProp);

                                if (propDesc.isProcessOutData((ushort)objInfo.objType, true))
                                {
                                    if (BACnetObjectConfiguration.IsPropProcessOutputDataActive(doc, objProp, true))
                                    {
                                        ClientPDOutCfg pdOutCfg = BACnetObjectConfiguration.GetClientPDOutCfg(doc, (ushort)objProp);
                                        if (pdWriteMode == "OnChange")
                                        {
                                            // Clears bits 0 and 1 and sets the write mode, 1 for
                                            // OnChange or 2 for Periodic: flags 0x0006 become
                                            // 0x0004 + 1 = 0x0005.
                                            pdOutCfg.flags = (ushort)((pdOutCfg.flags & 0xfffC) + 1);
                                        }

                                        if (pdWriteMode == "Periodic")
                                        {
                                            pdOutCfg.flags = (ushort)((pdOutCfg.flags & 0xfffC) + 2);
                                        }

                                        // The cycle time is applied in every write mode.
                                        pdOutCfg.cycleTime = pdOutCycleTime;

                                        if (propDesc.isCommandable((ushort)objInfo.objType))
                                        {
                                            // A null selection leaves priority and its flag bit as
                                            // they were.
                                            if (selectedPriority != null)
                                            {
                                                if (selectedPriority != "Priority_16")
                                                {
                                                    // Bit 2 is set for any priority other than 16, and
                                                    // the number is parsed from the text, so
                                                    // "Priority_8" gives priority 8.
                                                    pdOutCfg.flags = (ushort)((pdOutCfg.flags & 0xfffb) + 4);
                                                    pdOutCfg.priority = Convert.ToUInt32(selectedPriority.Replace("Priority_", ""));
                                                }
                                                else
                                                    pdOutCfg.priority = 16;
                                            }
                                        }
                                        else
                                        {
                                            // Non-commandable properties are always written at
                                            // priority 16.
                                            pdOutCfg.priority = 16;
                                        }

                                        BACnetObjectConfiguration.SetClientPDOutCfg(doc, (ushort)objProp, pdOutCfg);
                                    }
                                }
                            }
                        }

                        // Resets the modulo of active client symbols: the cycle time is divided by
                        // the task cycle, and fixModulo goes into the high byte only if it doesn't
                        // exceed that ratio, otherwise the high byte is cleared.
                        if (bResetTickModulo)
                        {
                            foreach (var objProp in supportedSelectedProps)
                            {
                                var propDesc = PropertyDescriptions.GetPropDesc((uint)objProp);

                                if (propDesc.isProcessInData((ushort)objInfo.objType, true))
                                {
                                    if (BACnetObjectConfiguration.IsPropProcessInputDataActive(doc, objProp, true))
                                    {
                                        if (activateProcessDataMode == "ReadWrite" || activateProcessDataMode == "Read")
                                        {
                                            ClientPDInCfg pdInCfg = BACnetObjectConfiguration.GetClientPDInCfg(doc, (ushort)objProp);
                                            // Input poll times are capped at 1000 ms: timeDataPoll
                                            // 5000 with a 10 ms task gives Min(5000, 1000) = 1000
                                            // and a ratio of 100, so any fixModulo up to 100 is
                                            // kept.
                                            uint CycleTime = Math.Min(pdInCfg.timeDataPoll, 1000u);

                                            // A cycle no longer than the task cycle leaves no room
                                            // for a modulo, so the high byte is cleared.
                                            if (CycleTime > TaskCycleTimeMillis)
                                            {
                                                uint Modulo = CycleTime / TaskCycleTimeMillis;

                                                if (fixModulo <= Modulo)
                                                {
                                                    // The low byte with the mode bits is kept; fixModulo
                                                    // 3 gives a high byte of 0x03.
                                                    pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff) + (fixModulo << 8));
                                                }
                                                else
                                                {
                                                    pdInCfg.flags = (ushort)(pdInCfg.flags & 0xff);
                                                }
                                            }
                                            else
                                            {
                                                pdInCfg.flags = (ushort)(pdInCfg.flags & 0xff);
                                            }

                                            BACnetObjectConfiguration.SetClientPDInCfg(objInfo.doc, (ushort)objProp, pdInCfg);
                                        }
                                    }
                                }

                                if (propDesc.isProcessOutData((ushort)objInfo.objType, true))
                                {
                                    if (BACnetObjectConfiguration.IsPropProcessOutputDataActive(doc, objProp, true))
                                    {
                                        if (activateProcessDataMode == "ReadWrite" || activateProcessDataMode == "Write")
                                        {
                                            ClientPDOutCfg pdOutCfg = BACnetObjectConfiguration.GetClientPDOutCfg(doc, (ushort)objProp);

                                            // Output cycle times are not capped, unlike the input
                                            // poll times above.
                                            if ((pdOutCfg.cycleTime > TaskCycleTimeMillis))
                                            {
                                                uint Modulo = pdOutCfg.cycleTime / TaskCycleTimeMillis;

                                                if (fixModulo <= Modulo)
                                                {
                                                    pdOutCfg.flags = (ushort)((pdOutCfg.flags & 0xff) + (fixModulo << 8));
                                                }
                                                else
                                                {
                                                    pdOutCfg.flags = (ushort)(pdOutCfg.flags & 0xff);
                                                }
                                            }
                                            else
                                            {
                                                pdOutCfg.flags = (ushort)(pdOutCfg.flags & 0xff);
                                            }

                                            BACnetObjectConfiguration.SetClientPDOutCfg(objInfo.doc, (ushort)objProp, pdOutCfg);
                                        }
                                    }
                                }
                            }
                        }

                        // Like the reset step, but the high byte is fixAmount modulo the cycle
                        // ratio, giving successive objects successive tick offsets.
                        if (bOptimizeTickModulo)
                        {
                            bool bSomethingChanged = false;
                            foreach (var objProp in supportedSelectedProps)
                            {
                                var propDesc = PropertyDescriptions.GetPropDesc((uint)objProp);

                                if (propDesc.isProcessInData((ushort)objInfo.objType, true))
                                {
                                    if (BACnetObjectConfiguration.IsPropProcessInputDataActive(doc, objProp, true))
                                    {
                                        if (activateProcessDataMode == "ReadWrite" || activateProcessDataMode == "Read")
                                        {
                                            // optimize input modulo
                                            ClientPDInCfg pdInCfg = BACnetObjectConfiguration.GetClientPDInCfg(doc, (ushort)objProp);
                                            uint CycleTime = Math.Min(pdInCfg.timeDataPoll, 1000u);

                                            if (CycleTime > TaskCycleTimeMillis)
                                            {
                                                uint Modulo = CycleTime / TaskCycleTimeMillis;

                                                // A ratio of 50 and fixAmount 52 give 52 % 50 = 2,
                                                // so the high byte becomes 2; the offset wraps
                                                // within the ratio.
                                                pdInCfg.flags = (ushort)((pdInCfg.flags & 0xff) + ((fixAmount % Modulo) << 8));
                                                bSomethingChanged = true;

                                            }
                                            else
                                            {
                                                pdInCfg.flags = (ushort)(pdInCfg.flags & 0xff);
                                            }

                                            BACnetObjectConfiguration.SetClientPDInCfg(objInfo.doc, (ushort)objProp, pdInCfg);
                                        }
                                    }
                                }

                                if (propDesc.isProcessOutData((ushort)objInfo.objType, true))
                                {
                                    if (BACnetObjectConfiguration.IsPropProcessOutputDataActive(doc, objProp, true))
                                    {
                                        if (activateProcessDataMode == "ReadWrite" || activateProcessDataMode == "Write")
                                        {
                                            // optimize outputs modulo
                                            ClientPDOutCfg pdOutCfg = BACnetObjectConfiguration.GetClientPDOutCfg(doc, (ushort)objProp);

                                            if ((pdOutCfg.cycleTime > TaskCycleTimeMillis))
                                            {
                                                uint Modulo = pdOutCfg.cycleTime / TaskCycleTimeMillis;

                                                pdOutCfg.flags = (ushort)((pdOutCfg.flags & 0xff) + ((fixAmount % Modulo) << 8));
                                                bSomethingChanged = true;
                                            }
                                            else
                                            {
                                                pdOutCfg.flags = (ushort)(pdOutCfg.flags & 0xff);
                                            }

                                            BACnetObjectConfiguration.SetClientPDOutCfg(objInfo.doc, (ushort)objProp, pdOutCfg);
                                        }
                                    }
                                }
                            }

                            // Advances the offset only for objects that actually received one, so
                            // objects without slow enough symbols don't use one up.
                            if (bSomethingChanged)
                                fixAmount++;
                        }

                        if (bEnableOptProp)
                        {
                            foreach (var objProp in supportedSelectedProps)
                            {
                                if (PropertyDescriptions.IsOptionalProperty(objInfo.objType, objProp))
                                    PropertyDescriptions.EnableProperty(doc, objInfo.objType, objProp);
                            }
                        }

                        if (bDisableOptProp)
                        {
                            foreach (var objProp in supportedSelectedProps)
                            {
                                if (PropertyDescriptions.IsOptionalProperty(objInfo.objType, objProp))
                                {
                                    // DisableProperty also receives the tree item; raising both
                                    // flags forces the write-back and offset recalculation below.
                                    PropertyDescriptions.DisableProperty(doc, objInfo.objItem, objInfo.objType, objProp);
                                    bSetOutPdChanged = true;
                                    bSetInPdChanged = true;
                                }
                            }
                        }

                        if (bEnableWriteProt)
                        {
                            foreach (var objProp in supportedSelectedProps)
                            {
                                // Both checks are needed: the property must be writable, and an
                                // option level containing "W" keeps it unprotected.
                                if (PropertyDescriptions.IsWritable(objInfo.objType, objProp) && !PropertyDescriptions.GetOptLvl(objInfo.objType, objProp).Contains("W"))
                                    PropertyDescriptions.EnablePropertyWriteProtection(doc, objInfo.objType, objProp);
                            }
                        }

                        if (bDisableWriteProt)
                        {
                            foreach (var objProp in supportedSelectedProps)
                            {
                                if (PropertyDescriptions.IsWritable(objInfo.objType, objProp))
                                    PropertyDescriptions.DisablePropertyWriteProtection(doc, objInfo.objType, objProp);
                            }
                        }

                        if (bChangeStringEncoding)
                        {
                            // offline
                            if (bOfflineMode == true)
                            {
                                // Rebuilds the offline property list from the current XML, so only
                                // properties the document actually holds are re-encoded.
                                ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objInfo.objType, false);
                                var supportedOfflinePropsNonPort = ObjectDescriptions.SupportedOfflineProps(objInfo.objType, false);

                                foreach (var prop in supportedSelectedProps)
                                {
                                    if (supportedOfflinePropsNonPort.Contains(prop))
                                    {
                                        var propDesc = PropertyDescriptions.GetPropDesc(prop);

                                        // Properties displayed as characters are handled as a
                                        // single string; the text is kept and only the encoding
                                        // changes.
                                        if (propDesc.DispType((ushort)objInfo.objType) == BACnetDisplayTypes.Char)
                                        {
                                            var readString = BACnetObjectConfiguration.ReadProperty<BACnetCharacterString>(doc, prop);
                                            BACnetObjectConfiguration.WriteProperty<BACnetCharacterString>(doc, prop, new BACnetCharacterString(readString.stringData, newStringEncoding));
                                        }
                                        else if (propDesc.DataType((ushort)objInfo.objType) == BACnetDataTypes.DataTypeCharacterStringExtList)
                                        {
                                            var readString = BACnetObjectConfiguration.ReadProperty<CharacterStringExtList>(doc, prop);
                                            // A missing list is skipped, and null entries inside
                                            // it stay null.
                                            if (readString != null)
                                            {
                                                for (int i = 0; i < readString.entries.Length; i++)
                                                {
                                                    if (readString.entries[i] != null)
                                                        readString.entries[i] = new BACnetCharacterString(readString.entries[i].stringData, newStringEncoding);
                                                }
                                                BACnetObjectConfiguration.WriteProperty<CharacterStringExtList>(doc, prop, readString);
                                            }
                                        }
                                    }
                                }
                            }
                            // online
                            else
                            {
                                foreach (var prop in supportedSelectedProps)
                                {
                                    var propDesc = PropertyDescriptions.GetPropDesc(prop);
                                    // Each property is read and written on its own; a failure on
                                    // one is ignored and the loop moves on.
                                    try
                                    {
                                        if (propDesc.DispType((ushort)objInfo.objType) == BACnetDisplayTypes.Char)
                                        {
                                            var readString = conn.ReadProperty<BACnetCharacterString>(objInfo.objId, prop);
                                            conn.WriteProperty(objInfo.objId, prop, (object)new BACnetCharacterString(readString.stringData, newStringEncoding));
                                        }
                                        else if (propDesc.DataType((ushort)objInfo.objType) == BACnetDataTypes.DataTypeCharacterStringExtList)
                                        {
                                            var readString = conn.ReadProperty<CharacterStringExtList>(objInfo.objId, prop);
                                            if (readString != null)
                                            {
                                                for (int i = 0; i < readString.entries.Length; i++)
                                                {
                                                    if (readString.entries[i] != null)
                                                        readString.entries[i] = new BACnetCharacterString(readString.entries[i].stringData, newStringEncoding);
                                                }
                                                conn.WriteProperty(objInfo.objId, prop, (object)readString);
                                            }
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }

                         if (bCopyOnlineSettings)
                        {
                            // offline
                            if (bOfflineMode == true)
                            {
                                ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objInfo.objType, false);
                                var supportedOfflinePropsNonPort = ObjectDescriptions.SupportedOfflineProps(objInfo.objType, false);

                                foreach (var prop in supportedSelectedProps)
                                {
                                    try
                                    {
                                        // The configuration property is filled from
                                        // EventMessageTexts below rather than read from the
                                        // device.
                                        if (prop == BACnetPropertyIdentifier.EventMessageTextsConfig)
                                            continue;

                                        if (bCopyOnlineSettingsAddMissingProps)
                                        {
                                            // When EventMessageTexts is selected and the object
                                            // lacks its configuration property, that parameter is
                                            // added and seeded with the texts already in the XML,
                                            // before those texts are overwritten from the device.
                                            if (prop == BACnetPropertyIdentifier.EventMessageTexts && !supportedOfflinePropsNonPort.Contains(BACnetPropertyIdentifier.EventMessageTextsConfig))
                                            {
                                                AddMissingSettingsProp(doc, objInfo.objId, BACnetPropertyIdentifier.EventMessageTextsConfig);

				                                CharacterStringExtList eventMessageTexts = BACnetObjectConfiguration.ReadProperty<CharacterStringExtList>(doc, BACnetPropertyIdentifier.EventMessageTexts);				                                
				                                BACnetObjectConfiguration.WriteProperty(doc, BACnetPropertyIdentifier.EventMessageTextsConfig, eventMessageTexts);				                                
                                            }

                                            if (!supportedOfflinePropsNonPort.Contains(prop))
                                                AddMissingSettingsProp(doc, objInfo.objId, prop);
                                        }

                                        // Disabled properties are not copied.
                                        if (PropertyDescriptions.IsPropertyDisabled(doc, prop))
                                            continue;

                                        // The offline list is fetched again here, after any
                                        // parameters were added above in this iteration.
                                        if (ObjectDescriptions.SupportedOfflineProps(objInfo.objType, false).Contains(prop))
                                        {
                                            // Reads the current device value and stores it in the
                                            // XML.
                                            var value = conn.ReadProperty(objInfo.objId, prop);
                                            BACnetObjectConfiguration.WriteProperty(doc, prop, value);
                                        }

                                    }
                                    catch (Exception)
                                    {
                                        // A failure on one property is logged and the loop
                                        // continues with the next.
                                        System.Diagnostics.Debug.WriteLine("ERROR -> BACnetExtensionCtrl.ProcessDataWizardOperation read offline, objId={0}, prop={1}", objInfo.objId, prop);
                                    }
                                }
                            }
                            // online
                            else
                            {
                                 // Online direction: the XML value of each enabled,
                                 // offline-supported property is written to the device.
                                 ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objInfo.objType, false);
                                var supportedOfflinePropsNonPort = ObjectDescriptions.SupportedOfflineProps(objInfo.objType, false);

                                foreach (var prop in supportedSelectedProps)
                                {
                                    try
                                    {
                                        if (supportedOfflinePropsNonPort.Contains(prop))
                                        {
                                            if (!PropertyDescriptions.IsPropertyDisabled(doc, prop))
                                            {
                                                var value = BACnetObjectConfiguration.ReadProperty(doc, prop);
                                                conn.WriteProperty(objInfo.objId, prop, value);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        System.Diagnostics.Debug.WriteLine("ERROR -> BACnetExtensionCtrl.ProcessDataWizardOperation read online, objId={0}, prop={1}", objInfo.objId, prop);
                                    }
                                }
                            }
                        }
                        
                        // Runs for each selected object, taking values from the source entry of
                        // objList.
                        if (bTransferPropertyData && objList.ContainsKey(transferPropertyDataSource))
                        {
                            // offline
                            if (bOfflineMode == true)
                            {
                                // The source's XML comes from objList; the source doesn't have to
                                // be selected itself.
                                XmlDocument docSrc = objList[transferPropertyDataSource].doc;

                                ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objInfo.objType, false);
                                var supportedOfflinePropsDst = ObjectDescriptions.SupportedOfflineProps(objInfo.objType, false);

                                // Both documents' offline lists are rebuilt, so only properties
                                // present in source and target are copied.
                                ObjectDescriptions.InitSupportedOfflineProps(docSrc, (ushort)transferPropertyDataSource.GetObjType(), false);
                                var supportedOfflinePropsSrc = ObjectDescriptions.SupportedOfflineProps(transferPropertyDataSource.GetObjType(), false);

                                foreach (var prop in supportedSelectedProps)
                                {
                                    // ObjectIdentifier and ObjectName are never copied offline, so
                                    // each target keeps its identity.
                                    if (supportedOfflinePropsDst.Contains(prop) && supportedOfflinePropsSrc.Contains(prop) &&
                                        prop != BACnetPropertyIdentifier.ObjectIdentifier && prop != BACnetPropertyIdentifier.ObjectName)
                                    {
                                        var propDesc = PropertyDescriptions.GetPropDesc(prop);

                                        var value = BACnetObjectConfiguration.ReadProperty(docSrc, prop);

                                        // Event message texts may hold placeholders that are
                                        // filled with the target's own data before writing.
                                        if (prop == BACnetPropertyIdentifier.EventMessageTexts)
                                        {
                                            var eventMessageTexts = (CharacterStringExtList)value;
                                            if (eventMessageTexts != null)
                                            {
                                                for (int i = 0; i < eventMessageTexts.entries.Length; i++)
                                                {
                                                    if (eventMessageTexts.entries[i] != null)
                                                    {
                                                        // %OLDVALUE% is replaced by the target's existing
                                                        // text at the same index, when there is one.
                                                        if (eventMessageTexts.entries[i].stringData.Contains("%OLDVALUE%"))
                                                        {
                                                            var origEventMessageTexts = BACnetObjectConfiguration.ReadProperty<CharacterStringExtList>(doc, BACnetPropertyIdentifier.EventMessageTexts);
                                                            if (origEventMessageTexts.entries != null && origEventMessageTexts.entries[i] != null)
                                                                eventMessageTexts.entries[i].stringData = eventMessageTexts.entries[i].stringData.Replace("%OLDVALUE%", origEventMessageTexts.entries[i].stringData);
                                                        }
                                                        if (eventMessageTexts.entries[i].stringData.Contains("%DESCRIPTION%"))
                                                        {
                                                            // %DESCRIPTION% and %OBJECTNAME% take the target's
                                                            // Description and ObjectName: "%OBJECTNAME% alarm"
                                                            // on a target named Pump1 becomes "Pump1 alarm".
                                                            eventMessageTexts.entries[i].stringData = eventMessageTexts.entries[i].stringData.Replace("%DESCRIPTION%", BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.Description));
                                                        }
                                                        if (eventMessageTexts.entries[i].stringData.Contains("%OBJECTNAME%"))
                                                        {
                                                            eventMessageTexts.entries[i].stringData = eventMessageTexts.entries[i].stringData.Replace("%OBJECTNAME%", BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ObjectName));
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        BACnetObjectConfiguration.WriteProperty(doc, prop, value);
                                    }
                                }                               
                            }
                            // online
                            else
                            {
                                // Each selected property is read from the source object on the
                                // device and written to the target; there is no supported-property
                                // filter, and a failure on one property is ignored.
                                foreach (var prop in supportedSelectedProps)
                                {
                                    try
                                    {
                                        var value = conn.ReadProperty(objList[transferPropertyDataSource].objId, prop);

                                        if (prop == BACnetPropertyIdentifier.EventMessageTexts)
                                        {
                                            var eventMessageTexts = (CharacterStringExtList)value;
                                            if (eventMessageTexts != null)
                                            {
                                                for (int i = 0; i < eventMessageTexts.entries.Length; i++)
                                                {
                                                    if (eventMessageTexts.entries[i] != null)
                                                    {
                                                        if (eventMessageTexts.entries[i].stringData.Contains("%OLDVALUE%"))
                                                        {
                                                            // Existing texts come from the target object on the
                                                            // device.
                                                            var origEventMessageTexts = conn.ReadProperty<CharacterStringExtList>(objInfo.objId, BACnetPropertyIdentifier.EventMessageTexts);
                                                            if (origEventMessageTexts.entries != null && origEventMessageTexts.entries[i] != null)
                                                                eventMessageTexts.entries[i].stringData = eventMessageTexts.entries[i].stringData.Replace("%OLDVALUE%", origEventMessageTexts.entries[i].stringData);
                                                        }
                                                        if (eventMessageTexts.entries[i].stringData.Contains("%DESCRIPTION%"))
                                                        {
                                                            eventMessageTexts.entries[i].stringData = eventMessageTexts.entries[i].stringData.Replace("%DESCRIPTION%", conn.ReadProperty<string>(objInfo.objId, BACnetPropertyIdentifier.Description));
                                                        }
                                                        if (eventMessageTexts.entries[i].stringData.Contains("%OBJECTNAME%"))
                                                        {
                                                            eventMessageTexts.entries[i].stringData = eventMessageTexts.entries[i].stringData.Replace("%OBJECTNAME%", conn.ReadProperty<string>(objInfo.objId, BACnetPropertyIdentifier.ObjectName));
                                                        }
                                                    }
                                                }
                                            }

                                        }

                                        conn.WriteProperty(objInfo.objId, prop, value);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }

                        if (bDeleteObjects && bOfflineMode)
                        {
                            // The client/server tree item bounds the upward cleanup below.
                            ITcSmTreeItem csTreeItem = BACnetExtension.GetClientServerTreeItem(objInfo.objItem);
                            // The child returned by get_Child(1) and StructuredView objects are
                            // never deleted.
                            if (csTreeItem.get_Child(1).PathName != objInfo.objItem.PathName && objInfo.objType != BACnetObjectType.StructuredView)
                            {
                                ITcSmTreeItem parent = objInfo.objItem.Parent;
                                parent.DeleteChild(objInfo.objItem.Name);
                                bObjDeleted = true;
                                // Removes ancestors that became empty, walking up until the
                                // client/server item, which is kept.
                                while (parent.ChildCount == 0 && csTreeItem != parent)
                                {
                                    string name = parent.Name;
                                    parent = parent.Parent;
                                    parent.DeleteChild(name);
                                }
                            }
                        }
                    }

                    // After symbols were removed, the edited XML is consumed so the item reflects
                    // it, then read back, and offsets are recalculated on the fresh document for
                    // each changed direction.
                    if ((bSetOutPdChanged || bSetInPdChanged) && !bObjDeleted)
                    {
                        XmlHelper.ConsumeAll(objInfo.objItem, doc);
                        doc = BACnetExtension.GetXml(objInfo.objItem);

                        if (bSetInPdChanged)
                            BACnetObjectConfiguration.RecalcInputSymbolOffsets(doc, bClientMode);

                        if (bSetOutPdChanged)
                            BACnetObjectConfiguration.RecalcOutputSymbolOffsets(doc, bClientMode);
                    }

                    // Writes back in offline mode or after a symbol change; after a recalculation
                    // this consumes the recalculated document. Deleted objects are skipped.
                    if ((bOfflineMode || bSetOutPdChanged || bSetInPdChanged) && !bObjDeleted)
                        XmlHelper.ConsumeAll(objInfo.objItem, doc);

                }
                catch (Exception)
                {
                    // Logs the failing item and continues with the next object; the counter has
                    // already advanced.
                    System.Diagnostics.Debug.WriteLine("ERROR-> BACnetExtension Wizard operation failed at " + objInfo.objItem.PathName);
                }
            }

            // A cancellation requested during the loop ends as CompleteCancel; otherwise the
            // operation reports Complete.
            if (m_status == AsyncStatus.Cancel)
            {
                UpdateStatus(AsyncStatus.CompleteCancel);
                return;
            }

            UpdateStatus(AsyncStatus.Complete);
        }
    }
}
