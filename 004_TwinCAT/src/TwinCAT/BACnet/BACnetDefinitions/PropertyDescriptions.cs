/*
 * Holds a static table of BACnet property descriptions and the helpers that read and edit a
 * device's XML configuration around those properties. The static constructor fills the table with
 * extension properties and loads the embedded level resources. Lookups go first to the local
 * table, then to the general table of the current online description, and otherwise return a newly
 * built description. Disabled optional properties are kept as a hex-encoded array of UInt16 ids in
 * "TcIoBACnetOptionalPropertyCfg", and write protection as a similar array in
 * "TcIoBACnetEnableWriteProtection". Dynamic properties are instead switched by adding or removing
 * a "TcIoBACnetPropCfg_Prop<name>" parameter. Online write-protection flags are read over ADS into
 * the shared description objects.
 */
using System;
using System.Collections.Generic;
using System.Xml;


using System.Reflection;

using TwinCAT.BACnet.ExtensionHelper;
using Microsoft.Win32;
using System.Windows.Forms;
using TwinCAT.BACnet.ExtensionControls;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// All members are static, so every caller shares one table and one set of description objects
    /// whose flags are changed in place.
    /// </summary>
    public class PropertyDescriptions
    {
        /// <summary>
        /// Keyed by property id, one entry per id; entries are added only by the static
        /// constructor, and the flag fields on each entry are changed later by the reset and ADS
        /// read methods.
        /// </summary>
        public static Dictionary<BACnetPropertyIdentifier, PropEntryDesc> props = 
            new Dictionary<BACnetPropertyIdentifier,PropEntryDesc>();

        #region Property Table
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so registering one id twice makes the static
        /// constructor fail and the type unusable.
        /// </summary>
        private static void AddPropertyDesc(
            string name,
            BACnetDataTypes dataType,
            BACnetPropertyIdentifier propType)
        {
            props.Add(propType, new PropEntryDesc(name, "", dataType, propType));
        }

        /// <summary>
        /// Same as the overload above but stores a non-empty attribute string with the entry.
        /// </summary>
        private static void AddPropertyDesc(
            string name,
            string attr,
            BACnetDataTypes dataType,
            BACnetPropertyIdentifier propType)
        {
            props.Add(propType, new PropEntryDesc(name, attr, dataType, propType));
        }

        /// <summary>
        /// Largest id among the local table's keys only; the online description keeps its own
        /// maximum, which MaxPropId combines with this one.
        /// </summary>
        private static uint maxPropId = 0;

        /// <summary>
        /// Clears the not-online-available mark on every local entry and every entry of the current
        /// online general table, so both sources start from the same state.
        /// </summary>
        public static void ResetPropertyDescs()
        {
            foreach (PropEntryDesc desc in props.Values)
                desc.isNotOnlineAvail = false;

            BACnetDescription bacnetDescription = BACnetDescription.GetCurOnlineDesc();
            foreach (PropEntryDesc desc in bacnetDescription.generalPropTable.Values)
                desc.isNotOnlineAvail = false;        
        }

        /// <summary>
        /// Resets write protection and both change flags for every property the object type lists,
        /// IO properties included, on the descriptions GetPropDesc returns.
        /// </summary>
        public static void ResetOnlineWriteProtectionCfg(UInt16 objType)
        {
            // Passing true keeps ids of 1000 and above, so IO-range properties are reset as well.
            foreach (BACnetPropertyIdentifier propId in
                GetSupportedOnlineProps( (BACnetObjectType)objType, true))
            {
                // Ids without any description are skipped, because GetPropDesc would otherwise
                // hand back a placeholder.
                uint pId = (uint)propId;
                if (PropDescExists(pId))
                {
                    PropEntryDesc desc = GetPropDesc(pId);
                    desc.isWriteProt = false;
                    desc.isChanged = false; 
                    desc.isChangedAndNotSaved = false; 
                }
            }
        }

        /// <summary>
        /// Reads the per-property flag records of one object over ADS and copies them onto the
        /// shared descriptions; returns false if reading or deserializing throws, true otherwise.
        /// </summary>
        public static bool ReadOnlineBulkWriteProtectionCfg(
            TwinCAT.Ads.TcAdsClient adsClient, uint objId)
        {
            // The stream holds 2000 bytes; Read fills it from the start and returns how many bytes
            // came back.
            TwinCAT.Ads.AdsStream adsStream = 
                new TwinCAT.Ads.AdsStream(2000);
            TwinCAT.Ads.AdsBinaryReader r = 
                new TwinCAT.Ads.AdsBinaryReader(adsStream);
            adsStream.Position = 0;

            int c = 0;
            try
            {                    
                // objId is passed as the index offset under the fixed index group; c is the count
                // of bytes actually read.
                c = adsClient.Read(
                    0x83C00000L,
                    objId, 
                    adsStream);
                // Only the c bytes that were read are turned into flag records, so stale buffer
                // content is not parsed.
                BACnetPropertyFlagInfo[] objPropFlags =
                    Deserializer<BACnetPropertyFlagInfo>
                        .RawDeserializeArray(r.ReadBytes(c));

                foreach (BACnetPropertyFlagInfo propInfo in objPropFlags)
                {
                    // Records for ids without a description are ignored.
                    if( PropDescExists( (uint)(int)propInfo.propType ))
                    {
                        PropEntryDesc desc = GetPropDesc((uint)(int)propInfo.propType);
                        
                        // PriorityArray is always shown as writable, whatever its write-protect
                        // flag says.
                        if (propInfo.propType ==
                            BACnetPropertyIdentifier.PriorityArray)
                            desc.isWriteProt = false;
                        else
                            desc.isWriteProt = propInfo.IsWriteProt();

                        // Both change flags come from the record for every known id, including
                        // PriorityArray.
                        desc.isChanged = propInfo.IsChanged();
                        desc.isChangedAndNotSaved =
                            propInfo.IsChangedAndNotSaved();                            
                    }
                }                
            }            
            catch (Exception)
            {
                // Entries updated before the failure keep their new values; the method does not
                // roll them back.
                return false;
            }           

            return true;
        }

        /// <summary>
        /// Runs once before the first use of the class; the order is registration, then the maximum
        /// id, then the resources, and a throw in any step leaves the type unusable.
        /// </summary>
        static PropertyDescriptions()
        {
            AddPropertyDesc("EventMessageTextsConfig", BACnetDataTypes.DataTypeCharacterStringExtList, BACnetPropertyIdentifier.EventMessageTextsConfig);
            AddPropertyDesc("TimeSynchronizationInterval", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.TimeSynchronizationInterval);
            AddPropertyDesc("IntervalOffset", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.IntervalOffset);
            AddPropertyDesc("AlignIntervals", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.AlignIntervals);
            // The only entry here with an attribute string, passed through the four-argument
            // overload.
            AddPropertyDesc("TimeSynchronizationUseUTC", ",po", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.TimeSynchronizationUseUTC);
            AddPropertyDesc("FaultFallbackRealValue", BACnetDataTypes.DataTypeFallbackRealValue, BACnetPropertyIdentifier.FaultFallbackRealValue);
            AddPropertyDesc("FaultFallbackBinaryValue", BACnetDataTypes.DataTypeFallbackBinaryValue, BACnetPropertyIdentifier.FaultFallbackBinaryValue);
            AddPropertyDesc("OutOfServiceFallbackRealValue", BACnetDataTypes.DataTypeFallbackRealValue, BACnetPropertyIdentifier.OutOfServiceFallbackRealValue);
            AddPropertyDesc("OutOfServiceFallbackBinaryValue", BACnetDataTypes.DataTypeFallbackBinaryValue, BACnetPropertyIdentifier.OutOfServiceFallbackBinaryValue);

            AddPropertyDesc("DeviceId", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.DeviceId);
            AddPropertyDesc("RemoteCycleTimeRead", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteCycleTimeRead);
            AddPropertyDesc("RemoteCycleTimeWrite", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteCycleTimeWrite);
            AddPropertyDesc("RemoteCovIncrement", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteCovIncrement);
            AddPropertyDesc("RemoteResubscriptionInterval", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.RemoteResubscriptionInterval);
            AddPropertyDesc("RemoteFlagsRead", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteFlagsRead);
            AddPropertyDesc("RemoteFlagsWrite", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteFlagsWrite);
            AddPropertyDesc("RemotePriority", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemotePriority);
            AddPropertyDesc("DeviceName", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.DeviceName);

            // Scans the keys just added and keeps the largest numeric id.
            maxPropId = 0;

            uint tmpP = 0;
            foreach (BACnetPropertyIdentifier p in props.Keys)
            {
                tmpP = (UInt32)p;
                if (tmpP > maxPropId)
                    maxPropId = tmpP;
            }
            
            // Loads the embedded level descriptions only after the local table is complete.
            InitOptLevels();
        }

        /// <summary>
        /// Returns the larger of the online description's maximum and the local maximum, so ids
        /// from either source fit below it.
        /// </summary>
        public static uint MaxPropId()
        {
            return Math.Max(BACnetDescription.GetCurOnlineDesc().maxPropId, maxPropId);
        }

        /// <summary>
        /// Checks, if the given PropertDescription Id is 
        /// a present value priority Array property tag.
        /// </summary>
        /// <param name="propId">PropertyDescription Id</param>
        public static bool IsPresentValuePriority(uint propId)
        {
            // Sixteen ids, 2001 through 2016 inclusive, count as priority slots; 2005 gives true,
            // 2017 gives false.
            if( propId >= 2001u &&
                propId <= 2016u )
                return true;
            return false;
        }

        /// <summary>
        /// Five ids, 1043 through 1047 inclusive, count as special present values.
        /// </summary>
        public static bool IsSpecialPresentValue(uint propId)
        {
            if (propId >= 1043u &&
                propId <= 1047u)
                return true;
            return false;
        }

        /// <summary>
        /// True when the id is in the local table, in the priority range, or in the current online
        /// general table; ids for which GetPropDesc would only build a "Property_" placeholder give
        /// false.
        /// </summary>
        public static bool PropDescExists(uint propId)
        {
            // The uint is cast through int to the enum, so any value is accepted even without a
            // matching enum member.
            BACnetPropertyIdentifier propDescId = 
                (BACnetPropertyIdentifier)(int)propId;

            return props.ContainsKey(propDescId) ||
                IsPresentValuePriority(propId) ||
                BACnetDescription.GetCurOnlineDesc().generalPropTable.ContainsKey(propDescId);
        }

        /// <summary>
        /// Looks up the local table first, so a local entry hides an online entry with the same id;
        /// only those two tables return stored objects that keep changed flags.
        /// </summary>
        public static PropEntryDesc GetPropDesc(uint propId)
        {
            //
            // check existens of the property
            //
            if (props.ContainsKey(
                    (BACnetPropertyIdentifier)(int)propId))
                return props[(BACnetPropertyIdentifier)(int)propId];

            BACnetDescription bacnetDescription =
                BACnetDescription.GetCurOnlineDesc();
            if (bacnetDescription.generalPropTable.ContainsKey(
                    (BACnetPropertyIdentifier)(int)propId))
                return bacnetDescription.generalPropTable[(BACnetPropertyIdentifier)(int)propId];

            // Priority ids get a new description each call, typed as present value with hex
            // display and PresentValue as property type, so flags set on it are not kept anywhere.
            if (IsPresentValuePriority(propId))
            {
                // Enum ToString gives the member name, or the plain number if the enum has no
                // member for this value.
                return new PropEntryDesc(
                    ((BACnetPropertyIdentifier)(int)propId).ToString(),
                    "",
                    BACnetDataTypes.DataTypePresentValue,
                    DisplayType.DISPLAYTYPE_HEXBYTES,
                    BACnetPropertyIdentifier.PresentValue);
            }
            
            // Unknown ids get a new placeholder each call, for example id 4711 becomes
            // "Property_4711" with DataTypeNull and property type All.
            return new PropEntryDesc(
                "Property_" + propId.ToString(),
                "",
                BACnetDataTypes.DataTypeNull,
                DisplayType.DISPLAYTYPE_HEXBYTES,
                BACnetPropertyIdentifier.All);
        }

        /// <summary>
        /// Convenience overload that converts the enum to its numeric id.
        /// </summary>
        public static PropEntryDesc GetPropDesc(BACnetPropertyIdentifier propId)
        {
            return GetPropDesc((uint)(int) propId);
        }

        /// <summary>
        /// Uses the caller's data type when the lookup has none: a DataTypeNull result, such as the
        /// placeholder, is replaced by a new description with that type.
        /// </summary>
        public static PropEntryDesc GetPropDesc(uint propId, BACnetDataTypes dataType)
        {
            PropEntryDesc desc = GetPropDesc(propId);

            // Any description typed DataTypeNull takes this path, whether it came from a table or
            // from the placeholder.
            if (desc.dataType == BACnetDataTypes.DataTypeNull)
            {
                // Display type comes from the shared data-type map, and falls back to hex bytes
                // when the type has no mapping.
                DisplayType dType = DisplayType.DISPLAYTYPE_HEXBYTES;
                if (PropEntryDesc.dispTypes.ContainsKey(dataType))
                    dType = PropEntryDesc.dispTypes[dataType];

                // Unlike the plain placeholder, this one carries the requested id as property type
                // instead of All.
                return new PropEntryDesc("Property_" + propId.ToString(),
                    "", dataType, dType,
                    (BACnetPropertyIdentifier)(int)propId);
            }
            else
                return desc;
        }
        #endregion

        #region optional Level of Devices/Objects/Properties
        /// <summary>
        /// Returns the option-level texts of the object type's extended description.
        /// </summary>
        public static Dictionary<string, string> GetOptLvlTexts(BACnetObjectType objType)
        {
            return BACnetDescription.GetObjDescEx(objType).optTxts;
        }

        /// <summary>
        /// Returns the option-level string the object type lists for the property, or "" when the
        /// object does not list it.
        /// </summary>
        public static string GetOptLvl(BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            if (BACnetDescription.GetObjDescEx(objType).props.ContainsKey(
                    propId))
                return BACnetDescription.GetObjDescEx(objType).props[propId].optLvl;
            return "";
        }

        /// <summary>
        /// True only if the object lists the property and marks it writeable.
        /// </summary>
        public static bool IsWritable(
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            return (BACnetDescription.GetObjDescEx(objType).props.ContainsKey(
                    propId) &&
                BACnetDescription.GetObjDescEx(objType).props[propId].bIsWriteable);
        }

        /// <summary>
        /// True when the listed level string contains "O" or "D"; unlisted properties give false.
        /// </summary>
        public static bool IsOptionalProperty(
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            if (BACnetDescription.GetObjDescEx(objType).props.ContainsKey(
                    propId))
            {
                string optLvl = BACnetDescription.GetObjDescEx(objType).props[propId].optLvl;
                if (optLvl.Contains("O") ||
                    optLvl.Contains("D"))
                    return true;
                return false;
            }
            return false;
        }

        /// <summary>
        /// True only if the object lists the property and marks it dynamic.
        /// </summary>
        public static bool IsDynamicProperty(
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            return (BACnetDescription.GetObjDescEx(objType).props.ContainsKey(
                    propId) &&
                    BACnetDescription.GetObjDescEx(objType).props[propId].bIsDynamic);
        }

        /// <summary>
        /// A dynamic property counts as active when its "TcIoBACnetPropCfg_Prop&lt;name&gt;"
        /// parameter exists, e.g. "TcIoBACnetPropCfg_PropDeviceName", and the kind of parameter
        /// checked follows the data type.
        /// </summary>
        public static bool IsDynamicPropertyActive(
            System.Xml.XmlDocument doc,
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            PropEntryDesc desc = GetPropDesc(propId);

            // The checks run in order, so a type that matches an earlier branch never reaches a
            // later one; real, unsigned and enum-displayed values are looked up as value
            // parameters.
            if (desc.DataType((UInt16)objType) ==
                BACnetDataTypes.DataTypeReal)
            {
                return XmlHelper.ValueParameterExists(doc,
                    "TcIoBACnetPropCfg_Prop" + propId.ToString());
            }
            else if (desc.DataType((UInt16)objType) ==
                BACnetDataTypes.DataTypeUnsignedInteger)
            {
                return XmlHelper.ValueParameterExists(doc,
                    "TcIoBACnetPropCfg_Prop" + propId.ToString());
            }
            else if (desc.DispType((UInt16)objType) ==
                TwinCAT.BACnet.BACnetDefinitions.DisplayType.DISPLAYTYPE_ENUM)
            {
                return XmlHelper.ValueParameterExists(doc,
                    "TcIoBACnetPropCfg_Prop" + propId.ToString());
            }
            else if (desc.DataType((UInt16)objType) ==
                BACnetDataTypes.DataTypeBool)
            {
                // Booleans are looked up as enum parameters, not value parameters.
                return XmlHelper.EnumParameterExists(doc,
                    "TcIoBACnetPropCfg_Prop" + propId.ToString());
            }
            else if (desc.DataType((UInt16)objType) ==
                BACnetDataTypes.DataTypeCharacterStringExt)
            {
                // Extended character strings are looked up through the extended string check.
                return XmlHelper.StringParameterExistsEx(doc,
                    "TcIoBACnetPropCfg_Prop" + propId.ToString());
            }
            // Any other data type is reported as inactive.
            return false;
        }

        /// <summary>
        /// Reads the disabled-property list; every two bytes become one UInt16 id, so 4 bytes give
        /// two ids.
        /// </summary>
        public static List<UInt16> GetOptPropCfg(System.Xml.XmlDocument doc)
        {
            byte[] optionalProps =
                   XmlHelper.ReadParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg");

            ushort[] optPropCfgArr =
                Deserializer<UInt16>.RawDeserializeArray(optionalProps);
            return new List<ushort>(optPropCfgArr);
        }

        /// <summary>
        /// Lists the property ids of the object's extended description, or an empty array when the
        /// object type has no such description.
        /// </summary>
        public static BACnetPropertyIdentifier[] GetSupportedOnlineProps(
            BACnetObjectType objType, bool bIncludeIoProps)
        {
            if( BACnetDescription.GetObjDescEx(objType) == null )
                return new BACnetPropertyIdentifier[0];

            // Copies the keys into an array so the caller gets a snapshot, not a view of the
            // dictionary.
            BACnetPropertyIdentifier[] allProps = new BACnetPropertyIdentifier[
                BACnetDescription.GetObjDescEx(objType).props.Keys.Count];
            BACnetDescription.GetObjDescEx(objType).props.Keys.CopyTo(allProps, 0);

            if (bIncludeIoProps)
                return allProps;
            else
            {
                // Without IO properties only ids below 1000 are kept, so 1043 drops out while 85
                // stays.
                List<BACnetPropertyIdentifier> onlyOnlineProps = new List<BACnetPropertyIdentifier>();
                foreach (BACnetPropertyIdentifier prop in allProps)
                    if ((uint)prop < 1000)
                        onlyOnlineProps.Add(prop);
                return onlyOnlineProps.ToArray();
            }
        }

        /// <summary>
        /// Returns Filtered List with optional Properties thats are capable to the actual xml-config 
        /// of the BACnet Device.
        /// The bIncludeIoProps parameter selects whether IO properties are included.
        /// </summary>
        public static BACnetPropertyIdentifier[] GetSupportedActiveOnlineProps(
            System.Xml.XmlDocument doc, 
            BACnetObjectType objType, bool bIncludeIoProps)
        {
            // Starts from every supported id and removes the ones the configuration disables.
            BACnetPropertyIdentifier[] allOnlineProps =
                GetSupportedOnlineProps(objType, bIncludeIoProps);

            // The ids listed here are the disabled optional properties that the loop below works
            // through.
            List<ushort> optCfg = GetOptPropCfg(doc);

            List<BACnetPropertyIdentifier> filterProps =
                new List<BACnetPropertyIdentifier>(allOnlineProps);         
            //
            // go through all activated optional properties
            //
            foreach (UInt16 prop in optCfg)
            {
                // A dynamic id in the list is removed only if its parameter is absent; with the
                // parameter present it stays.
                if (IsDynamicProperty(objType, (BACnetPropertyIdentifier)prop))
                {
                    if (!IsDynamicPropertyActive(doc, objType,
                        (BACnetPropertyIdentifier)prop))
                        filterProps.Remove((BACnetPropertyIdentifier)(int)prop);
                }
                else
                {
                    // Other listed ids are always removed; List.Remove drops one occurrence, which
                    // suffices because the source keys are unique.
                    if (filterProps.Contains(
                            (BACnetPropertyIdentifier)(int)prop))
                        filterProps.Remove((BACnetPropertyIdentifier)(int)prop);
                }
            }

            return filterProps.ToArray();            
        }

        /// <summary>
        /// Removes the property's input and output process-data symbols from the document when they
        /// are active.
        /// </summary>
        public static void RemovePropertyProcessData(
            System.Xml.XmlDocument doc,
            BACnetPropertyIdentifier propId)
        {
            // Activity is checked by the enum name of the description's property type, but symbols
            // are removed by the numeric id passed in.
            PropEntryDesc desc = GetPropDesc((uint)(int)propId);

            //
            // remove all process data
            //
            if (ProcessDataServerCfg.isPropProcessInputDataActive(
                doc, desc.propType.ToString(), false))
            {
                ProcessDataServerCfg.RemoveInputSymbol(
                    doc, (ushort)(int)propId, false);
            }
            if (ProcessDataServerCfg.isPropProcessOutputDataActive(
                doc, desc.propType.ToString(), false))
            {
                ProcessDataServerCfg.RemoveOutputSymbol(
                    doc, (ushort)(int)propId, false);
            }
        }

        /// <summary>
        /// Same removal as RemovePropertyProcessData, but reports whether any symbol was removed so
        /// the caller knows offsets must be recalculated.
        /// </summary>
        public static bool RemovePropertyProcessDataChecked(
            System.Xml.XmlDocument doc,
            BACnetPropertyIdentifier propId)
        {
            bool bProcessDataChanged = false;       
            PropEntryDesc desc = GetPropDesc((uint)(int)propId);

            //
            // remove all process data
            //
            if (ProcessDataServerCfg.isPropProcessInputDataActive(
                doc, desc.propType.ToString(), false))
            {
                ProcessDataServerCfg.RemoveInputSymbol(
                    doc, (ushort)(int)propId, false);
                bProcessDataChanged = true;
            }
            if (ProcessDataServerCfg.isPropProcessOutputDataActive(
                doc, desc.propType.ToString(), false))
            {
                ProcessDataServerCfg.RemoveOutputSymbol(
                    doc, (ushort)(int)propId, false);
                bProcessDataChanged = true;
            }

            return bProcessDataChanged;
        }

        /// <summary>
        /// Disables a property in the document: dynamic properties lose their parameter, others are
        /// added to the disabled list, and removed process data triggers a reload and offset
        /// recalculation.
        /// </summary>
        public static void DisableProperty(
            System.Xml.XmlDocument doc,
            TCatSysManagerLib.ITcSmTreeItem ipItem,
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            // Dynamic properties leave the disabled list and process data untouched; removing the
            // parameter alone turns them off.
            if (IsDynamicProperty(objType, propId))
            {
                //
                // remove the dynamic property completly from repository
                //
                XmlHelper.RemoveParameter(
                    doc,
                    "TcIoBACnetPropCfg_Prop" + propId.ToString());
                return;
            }

            //
            // read optional prop cfg from XML repository
            //
            if (!XmlHelper.HexBinParameterExists(doc,
                   "TcIoBACnetOptionalPropertyCfg"))
            {
                XmlHelper.AddParameterHexBin(
                    doc, "TcIoBACnetOptionalPropertyCfg",
                    XmlHelper.GetRevCLSID(
                        doc, 0x03060434u));
            }
            byte[] optionalProps =
                XmlHelper.ReadParameterHexData(doc ,"TcIoBACnetOptionalPropertyCfg");
            ushort[] optPropCfgArr =
                Deserializer<UInt16>.RawDeserializeArray(optionalProps);
            List<UInt16> optPropCfg = new List<ushort>(optPropCfgArr);

            bool bProcessDataToBeRecalculated = false;

            // For the two schedule properties the group logic is skipped; a fixed companion id is
            // taken out of the list and the schedule id itself is appended without a duplicate
            // check.
            if( propId == BACnetPropertyIdentifier.WeeklySchedule ||
                propId == BACnetPropertyIdentifier.ExceptionSchedule )
            {
                //
                // this is a special case, because writing these properties 
                // requires time syncronization of the device
                //
                if (propId == BACnetPropertyIdentifier.WeeklySchedule &&
                    optPropCfg.Contains((UInt16)38))
                    optPropCfg.Remove((UInt16)38);
                if (propId == BACnetPropertyIdentifier.ExceptionSchedule &&
                    optPropCfg.Contains((UInt16)123))
                    optPropCfg.Remove((UInt16)123);
                optPropCfg.Add((UInt16)propId);
            }
            //
            // remove group of properties if the property in question is of 
            // option level:  O = optional, D = dynamic
            //
            else
            {            
                // A property not listed for the object yields "", which groups it with every
                // listed property whose level is also empty.
                string optLvl = GetOptLvl(objType, propId);
                // Any level other than exactly "O" disables every property of the object that
                // shares the same level string, e.g. all properties marked "D".
                if (optLvl != "O")
                {
                    foreach (KeyValuePair<BACnetPropertyIdentifier, BACnetPropertyDescriptionEx> kvPair in
                        BACnetDescription.GetObjDescEx(objType).props)
                    {
                        if (kvPair.Value.optLvl == optLvl)
                        {
                            // Process data is removed for every property in the group, and one
                            // removal is enough to require a recalculation.
                            if (RemovePropertyProcessDataChecked(doc, kvPair.Key))
                                bProcessDataToBeRecalculated = true;

                            // The contains check keeps each id at most once in the list.
                            if (!optPropCfg.Contains((UInt16) kvPair.Key))
                                optPropCfg.Add((UInt16)kvPair.Key);
                        }
                    }
                }
                else
                {
                    // remove only the one property
                    if (RemovePropertyProcessDataChecked(doc, propId))
                        bProcessDataToBeRecalculated = true;
                    if (!optPropCfg.Contains((UInt16)propId))
                        optPropCfg.Add((UInt16)propId); 
                }
            }

            //
            // If the PresentValue of Object is not in scope of the optLvl list,
            // enforce the new 'PresentValue' parameter for the acd-files:
            //
            if (propId == BACnetPropertyIdentifier.RelinquishDefault ||
                propId == BACnetPropertyIdentifier.PriorityArray)
            {
                if (!XmlHelper.ValueParameterExists(doc,
                        "TcIoBACnetPropCfg_PropPresentValue"))
                {
                    if (objType == BACnetObjectType.AnalogValue)
                    {
                        XmlHelper.AddParameterReal(doc,
                            "TcIoBACnetPropCfg_PropPresentValue",
                            0x030A0155UL);
                        // Offline supported properties are refreshed right after the parameter
                        // changes so they reflect it.
                        ObjectDescriptions.UpdateSupportedOfflineProps(
                            doc, (UInt16)objType, false);
                    }
                    else
                    {
                        XmlHelper.AddParameterUlong(doc,
                            "TcIoBACnetPropCfg_PropPresentValue",
                            0x030A0155UL);
                        ObjectDescriptions.UpdateSupportedOfflineProps(
                            doc, (UInt16)objType, false);
                    }
                }
            }

            //
            // write back the changed list back to ACD config file
            //
            optionalProps = Deserializer<UInt16>.RawSerializeArray(optPropCfg.ToArray());
            XmlHelper.WriteParameterHexData(
                   doc, "TcIoBACnetOptionalPropertyCfg", optionalProps);

            // The document is handed to the tree item, replaced by what the item produces, and
            // offsets are recalculated on that reloaded content, so doc must not be used as a
            // cached copy afterwards.
            if (bProcessDataToBeRecalculated)
            {            
                XmlHelper.ConsumeAll(ipItem, doc);
                string docStr = ipItem.ProduceXml(false);
                doc.LoadXml(docStr);

                ProcessDataServerCfg.RecalcInputSymbolOffsets(doc);
                ProcessDataServerCfg.RecalcOutputSymbolOffsets(doc);
            }
        }


        /// <summary>
        /// Enables a property: dynamic properties gain their parameter, others are taken off the
        /// disabled list, and the PresentValue parameter added by DisableProperty is removed again.
        /// </summary>
        public static void EnableProperty(
            System.Xml.XmlDocument doc,
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            if (IsDynamicProperty(objType, propId))
            {
                // An already active dynamic property is left as it is, which avoids adding its
                // parameter twice.
                if (IsDynamicPropertyActive(doc, objType, propId))
                    return;

                PropEntryDesc desc = GetPropDesc(propId);
                // The parameter id is 0x030A0100 plus the numeric property id, so id 5 gives
                // 0x030A0105; the checks are independent, so each matching one adds a parameter.
                if (desc.DataType((UInt16)objType) ==
                    BACnetDataTypes.DataTypeReal)
                {
                    XmlHelper.AddParameterReal(
                        doc, "TcIoBACnetPropCfg_Prop" + propId.ToString(),
                        0x030A0100UL + 
                        (ulong)(int)propId);
                }
                if (desc.DataType((UInt16)objType) ==
                    BACnetDataTypes.DataTypeUnsignedInteger)
                {
                    XmlHelper.AddParameterUlong(
                        doc, "TcIoBACnetPropCfg_Prop" + propId.ToString(),
                        0x030A0100UL +
                        (ulong)(int)propId);
                }
                if (desc.DispType((UInt16)objType) == 
                    TwinCAT.BACnet.BACnetDefinitions.DisplayType.DISPLAYTYPE_ENUM)
                {
                    XmlHelper.AddParameterUlong(
                        doc, "TcIoBACnetPropCfg_Prop" + propId.ToString(),
                        0x030A0100UL +
                        (ulong)(int)propId);
                }
                if (desc.DataType((UInt16)objType) ==
                    BACnetDataTypes.DataTypeBool)
                {
                    XmlHelper.AddParameterBool(
                        doc, "TcIoBACnetPropCfg_Prop" + propId.ToString(),
                        0x030A0100UL +
                        (ulong)(int)propId);
                }
                if (desc.DataType((UInt16)objType) ==
                    BACnetDataTypes.DataTypeCharacterStringExt)
                {
                    XmlHelper.AddParameterString(doc ,
                        "TcIoBACnetPropCfg_Prop" + propId.ToString(),
                        0x030A0100UL +
                        (ulong)(int)propId);
                }
                // Dynamic properties never change the disabled list.
                return;
            }
        
            //
            // read optional prop cfg from XML repository
            //
            byte[] optionalProps =
                   XmlHelper.ReadParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg");
            ushort[] optPropCfgArr =
                Deserializer<UInt16>.RawDeserializeArray(optionalProps);
            List<UInt16> optPropCfg = new List<ushort>(optPropCfgArr);

            string optLvl = GetOptLvl(objType, propId);
            // Mirrors DisableProperty: a level other than "O" enables the whole group of
            // properties with the same level string.
            if (optLvl != "O")
            {
                foreach (KeyValuePair<BACnetPropertyIdentifier, BACnetPropertyDescriptionEx> kvPair in
                    BACnetDescription.GetObjDescEx(objType).props)
                {
                    if (kvPair.Value.optLvl == optLvl)
                    {
                        // List.Remove takes out one occurrence per id and does nothing when the id
                        // is absent.
                        optPropCfg.Remove((UInt16)kvPair.Key);
                    }
                }
            }
            else
                optPropCfg.Remove((UInt16)propId);

            //
            // write back the changed list back to ACD config file
            //
            optionalProps = Deserializer<UInt16>.RawSerializeArray(optPropCfg.ToArray());
            XmlHelper.WriteParameterHexData(
                   doc, "TcIoBACnetOptionalPropertyCfg", optionalProps);

            //
            // If the PresentValue of Object is not in scope of the optLvl list,
            // change back the 'PresentValue' parameter for the acd-files:
            //
            if (propId == BACnetPropertyIdentifier.RelinquishDefault ||
                propId == BACnetPropertyIdentifier.PriorityArray)
            {
                if( XmlHelper.ValueParameterExists(doc,
                        "TcIoBACnetPropCfg_PropPresentValue") )
                {
                    XmlHelper.RemoveParameter(doc, 
                        "TcIoBACnetPropCfg_PropPresentValue");
                    ObjectDescriptions.UpdateSupportedOfflineProps(
                        doc, (UInt16)objType, false);
                }
            }
        }

        /// <summary>
        /// A dynamic property is disabled when its parameter is missing; any other property is
        /// disabled when its id is in the disabled list.
        /// </summary>
        public static bool IsPropertyDisabled(System.Xml.XmlDocument doc, 
            BACnetPropertyIdentifier propId, BACnetObjectType objType)
        {
            if (IsDynamicProperty(objType, propId))
            {
                return !IsDynamicPropertyActive(doc, objType, propId);
            }

            byte[] optionalProps =
                XmlHelper.ReadParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg");

            //
            // filter by adscfg file settings
            //
            if (optionalProps != null && optionalProps.Length > 0)
            {
                ushort[] optPropCfgArr =
                    Deserializer<UInt16>.RawDeserializeArray(optionalProps);
                List<UInt16> optPropCfg = new List<ushort>(optPropCfgArr);

                if (optPropCfg.Contains((UInt16)propId))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the object type from the document itself and uses the full overload.
        /// </summary>
        public static bool IsPropertyDisabled(System.Xml.XmlDocument doc, BACnetPropertyIdentifier propId)
        {
            return IsPropertyDisabled(doc, propId,
                (BACnetObjectType)XmlHelper.ReadObjectType(doc));
        }

        /// <summary>
        /// Takes the id off the write-protection list, creating an empty list parameter first if
        /// needed; a missing id leaves the list unchanged.
        /// </summary>
        public static void DisablePropertyWriteProtection(
            System.Xml.XmlDocument doc, 
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            if (!XmlHelper.HexBinParameterExists(doc,
                       "TcIoBACnetEnableWriteProtection"))
            {
                XmlHelper.AddParameterHexBin(
                    doc, "TcIoBACnetEnableWriteProtection",
                    XmlHelper.GetRevCLSID(
                        doc, 0x03060435u));
            }
            byte[] propertiesToBeWriteProtected =
                XmlHelper.ReadParameterHexData(doc, "TcIoBACnetEnableWriteProtection");
            ushort[] propCfgArr =
                Deserializer<UInt16>.RawDeserializeArray(
                    propertiesToBeWriteProtected);
            List<UInt16> propCfg = new List<ushort>(propCfgArr);

            if (propCfg.Contains((UInt16)propId))
            {
                propCfg.Remove((UInt16)propId);
            }

            propertiesToBeWriteProtected =
                Deserializer<UInt16>.RawSerializeArray(propCfg.ToArray());
            XmlHelper.WriteParameterHexData(
                doc, "TcIoBACnetEnableWriteProtection", 
                propertiesToBeWriteProtected);
        }
        /// <summary>
        /// Adds the id to the write-protection list once, creating the list parameter first if
        /// needed.
        /// </summary>
        public static void EnablePropertyWriteProtection(
            System.Xml.XmlDocument doc,
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            if (!XmlHelper.HexBinParameterExists(doc,
                       "TcIoBACnetEnableWriteProtection"))
            {
                XmlHelper.AddParameterHexBin(
                    doc, "TcIoBACnetEnableWriteProtection",
                    XmlHelper.GetRevCLSID(
                        doc, 0x03060435u));
            }
            byte[] propertiesToBeWriteProtected =
                XmlHelper.ReadParameterHexData(doc, "TcIoBACnetEnableWriteProtection");
            ushort[] propCfgArr =
                Deserializer<UInt16>.RawDeserializeArray(
                    propertiesToBeWriteProtected);
            List<UInt16> propCfg = new List<ushort>(propCfgArr);

            if (!propCfg.Contains((UInt16)propId))
            {
                propCfg.Add((UInt16)propId);
            }

            propertiesToBeWriteProtected =
                Deserializer<UInt16>.RawSerializeArray(propCfg.ToArray());
            XmlHelper.WriteParameterHexData(
                doc, "TcIoBACnetEnableWriteProtection",
                propertiesToBeWriteProtected);
        }

        /// <summary>
        /// Reports whether the id is on the write-protection list; a missing parameter means false,
        /// and nothing is created.
        /// </summary>
        public static bool IsWriteProtectionEnabled(
            System.Xml.XmlDocument doc,
            BACnetObjectType objType,
            BACnetPropertyIdentifier propId)
        {
            if (!XmlHelper.HexBinParameterExists(doc,
                       "TcIoBACnetEnableWriteProtection"))
            {
                return false;
            }
            byte[] propertiesToBeWriteProtected =
                XmlHelper.ReadParameterHexData(doc, "TcIoBACnetEnableWriteProtection");
            ushort[] propCfgArr =
                Deserializer<UInt16>.RawDeserializeArray(
                    propertiesToBeWriteProtected);
            List<UInt16> propCfg = new List<ushort>(propCfgArr);

            if (propCfg.Contains((UInt16)propId))
            {
                return true;
            }
            return false;
        }
        #endregion
        #region init optLvl.xml file
        //
        // This method reads the embedded property description resources with
        // optional property level info from BACnet Protocol Implementation 
        // Conformance Statement (PICS)
        //
        private static void InitOptLevels()
        {            
            // Only resources whose names start with the PropertyDescriptions prefix are loaded,
            // each into a new XmlDocument.
            Assembly assembly = Assembly.GetExecutingAssembly();
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                XmlDocument xmlDoc = new XmlDocument();
                
                if (resourceName.StartsWith("TwinCAT.BACnet.PropertyDescriptions."))
                {
                    // XmlDocument.Load throws on malformed XML, and because this runs inside the
                    // static constructor the whole class would then fail to initialize.
                    xmlDoc.Load(assembly.GetManifestResourceStream(resourceName));
                    // Each parsed resource is passed on to the revision and vendor table.
                    BACnetRevisionVendorTable.AddRevisionVendorDescription(xmlDoc);
                }
            }
        }
        #endregion        
    }
}
