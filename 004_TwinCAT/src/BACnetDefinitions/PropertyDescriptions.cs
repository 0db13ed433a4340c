/*
 * Keeps two static lookup tables for BACnet properties and edits per-item XML configuration with
 * them. The first table maps each property identifier to a descriptor holding a display name, an
 * attribute string and a data type. The second maps each object type to its property option
 * levels, writability flags and the help texts for those levels. The static constructor fills the
 * descriptor table, caches the largest identifier value and then fills the option table, so every
 * public query sees both tables complete. Callers ask whether an identifier is known, fetch a
 * descriptor, or list the properties an object type supports, minus those switched off. The enable
 * and disable methods read a hex parameter from an XmlDocument as an array of 16-bit property
 * identifiers, add or remove identifiers, and write the array back into the same document.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BACnetDefinitions
{
    /// <summary>
    /// Every member shown is static, and all state sits in static dictionaries filled once by the
    /// static constructor. Callers use the type name directly and never need an instance.
    /// </summary>
    public class PropertyDescriptions
    {
        /// <summary>
        /// Keyed by property identifier, so each identifier has exactly one descriptor no matter
        /// which object type uses it. It is filled through Dictionary.Add, so a second registration
        /// of the same identifier throws ArgumentException. Inside the static constructor that
        /// would surface as a TypeInitializationException on first use of the class. The field is
        /// public and mutable, and entries added later by callers do not update the cached maximum
        /// identifier.
        /// </summary>
        public static Dictionary<BACnetPropertyIdentifier, PropEntryDesc> props = new Dictionary<BACnetPropertyIdentifier, PropEntryDesc>();

        /// <summary>
        /// Numeric value of the largest key in props, computed once at the end of the static
        /// constructor. MaxPropId returns it.
        /// </summary>
        private static uint maxPropId = 0;

        /// <summary>
        /// Shorthand for the overload below with an empty attribute string. Most registrations that
        /// carry no attribute codes use this form.
        /// </summary>
        private static void AddPropertyDesc(string name, BACnetDataTypes dataType, BACnetPropertyIdentifier propType)
        {
            // Dictionary.Add rejects a duplicate key, so registering an identifier twice fails
            // instead of silently replacing the first descriptor.
            props.Add(propType, new PropEntryDesc(name, "", dataType, propType));
        }

        /// <summary>
        /// The attribute string is stored exactly as given, including spaces and a leading comma
        /// (for example "x, po" or ",po"). Nothing in this class reads attribute strings back; they
        /// are only carried inside the descriptor.
        /// </summary>
        private static void AddPropertyDesc(string name, string attr, BACnetDataTypes dataType, BACnetPropertyIdentifier propType)
        {
            props.Add(propType, new PropEntryDesc(name, attr, dataType, propType));
        }

        /// <summary>
        /// Clears the isNotOnlineAvail flag on every registered descriptor so a new pass can mark
        /// them again. The loop can assign a field of the iteration variable, which means
        /// PropEntryDesc is a class, so the change lands on the shared instances in props.
        /// Descriptors that GetPropDesc creates on the fly for unregistered identifiers are not in
        /// the dictionary and are not reset.
        /// </summary>
        public static void ResetPropertyDescs()
        {
            foreach (PropEntryDesc desc in props.Values)
            {
                // Writes through the shared reference, so any caller still holding this descriptor
                // sees the cleared flag.
                desc.isNotOnlineAvail = false;
            }
        }

        /// <summary>
        /// The runtime runs this exactly once, before the first access to any static member. Static
        /// field initializers, including objObjOptCfg, run before this body, so the dictionaries
        /// already exist when the Add helpers are called. The steps are ordered: fill props,
        /// compute maxPropId from its keys, then build the per-object-type option table.
        /// </summary>
        static PropertyDescriptions()
        {
            // Display names are the first argument and are what GetPropDesc returns for registered
            // identifiers. Lookups always go by the enum key, never by this name, so a name may
            // differ from the enum member without breaking lookups.
            AddPropertyDesc("AckedTransitions", "pi", BACnetDataTypes.DataTypeBACnetEventTransitionBits, BACnetPropertyIdentifier.AckedTransitions);
            AddPropertyDesc("AckRequired", BACnetDataTypes.DataTypeBACnetEventTransitionBits, BACnetPropertyIdentifier.AckRequired);
            // Action is registered once, with a list-of-action-lists type. The Command and Loop
            // object types both list Action in InitOptLevels, and both get this same descriptor.
            AddPropertyDesc("Action", BACnetDataTypes.DataTypeBACnetActionListList, BACnetPropertyIdentifier.Action);
            AddPropertyDesc("ActionText", "x", BACnetDataTypes.DataTypeCharacterStringExtList, BACnetPropertyIdentifier.ActionText);
            AddPropertyDesc("ActiveText", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.ActiveText);
            AddPropertyDesc("ActiveVtSessions", BACnetDataTypes.DataTypeBACnetVTSessionArr, BACnetPropertyIdentifier.ActiveVtSessions);
            AddPropertyDesc("AlarmValue", "po", BACnetDataTypes.DataTypeBACnetBinaryPV, BACnetPropertyIdentifier.AlarmValue);
            AddPropertyDesc("AlarmValues", BACnetDataTypes.DataTypeUnsignedIntegerList, BACnetPropertyIdentifier.AlarmValues);
            // All is given DataTypeNull. The two-argument GetPropDesc treats DataTypeNull as "no
            // specific type known", so asking for All with an explicit data type returns a newly
            // built descriptor named "Property_" plus the numeric value, not this entry.
            AddPropertyDesc("All", BACnetDataTypes.DataTypeNull, BACnetPropertyIdentifier.All);
            AddPropertyDesc("AllWritesSuccessful", "pi", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.AllWritesSuccessful);
            AddPropertyDesc("ApduSegmentTimeout", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ApduSegmentTimeout);
            AddPropertyDesc("ApduTimeout", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ApduTimeout);
            AddPropertyDesc("ApplicationSoftwareVersion", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.ApplicationSoftwareVersion);
            AddPropertyDesc("Archive", "x", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.Archive);
            // A combined attribute string such as "x,pi,po" is passed verbatim; splitting it into
            // codes, if needed, happens outside this class.
            AddPropertyDesc("Bias", "x,pi,po", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.Bias);
            AddPropertyDesc("ChangeOfStateCount", "pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ChangeOfStateCount);
            AddPropertyDesc("ChangeOfStateTime", BACnetDataTypes.DataTypeBACnetDateTime, BACnetPropertyIdentifier.ChangeOfStateTime);
            // The NotificationClass property shares its enum key with nothing else here. It is
            // also listed under the NotificationClass object type in InitOptLevels, where it
            // receives the same descriptor as under analog or binary objects.
            AddPropertyDesc("NotificationClass", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.NotificationClass);
            AddPropertyDesc("ControlledVariableReference", "x", BACnetDataTypes.DataTypeBACnetObjectPropertyReference, BACnetPropertyIdentifier.ControlledVariableReference);
            AddPropertyDesc("ControlledVariableUnits", "x", BACnetDataTypes.DataTypeBACnetEngineeringUnits, BACnetPropertyIdentifier.ControlledVariableUnits);
            AddPropertyDesc("ControlledVariableValue", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.ControlledVariableValue);
            AddPropertyDesc("CovIncrement", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.CovIncrement);
            AddPropertyDesc("Datelist", "x", BACnetDataTypes.DataTypeBACnetCalendarEntryArr, BACnetPropertyIdentifier.Datelist);
            AddPropertyDesc("DaylightSavingsStatus", "pi", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.DaylightSavingsStatus);
            AddPropertyDesc("Deadband", "pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.Deadband);
            AddPropertyDesc("DerivativeConstant", "pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.DerivativeConstant);
            AddPropertyDesc("DerivativeConstantUnits", "x", BACnetDataTypes.DataTypeBACnetEngineeringUnits, BACnetPropertyIdentifier.DerivativeConstantUnits);
            AddPropertyDesc("Description", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.Description);
            AddPropertyDesc("DescriptionOfHalt", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.DescriptionOfHalt);
            AddPropertyDesc("DeviceAddressBinding", BACnetDataTypes.DataTypeBACnetAddressBindingArr, BACnetPropertyIdentifier.DeviceAddressBinding);
            // The display name contains a space while the enum member does not. Code that builds
            // symbol names uses propType.ToString() (see RemovePropertyProcessData), so spaces in
            // display names never reach those calls.
            AddPropertyDesc("Device Type", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.DeviceType);
            AddPropertyDesc("EffectivePeriod", "x", BACnetDataTypes.DataTypeBACnetDateRange, BACnetPropertyIdentifier.EffectivePeriod);
            AddPropertyDesc("ElapsedActiveTime", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ElapsedActiveTime);
            AddPropertyDesc("ErrorLimit", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.ErrorLimit);
            AddPropertyDesc("EventEnable", "pi,po", BACnetDataTypes.DataTypeBACnetEventTransitionBits, BACnetPropertyIdentifier.EventEnable);
            AddPropertyDesc("EventState", "pi", BACnetDataTypes.DataTypeBACnetEventState, BACnetPropertyIdentifier.EventState);
            AddPropertyDesc("EventType", "x", BACnetDataTypes.DataTypeBACnetEventType, BACnetPropertyIdentifier.EventType);
            AddPropertyDesc("ExceptionSchedule", "x", BACnetDataTypes.DataTypeBACnetSpecialEventList, BACnetPropertyIdentifier.ExceptionSchedule);
            AddPropertyDesc("FaultValues", "x", BACnetDataTypes.DataTypeUnsignedIntegerList, BACnetPropertyIdentifier.FaultValues);
            // The space after the comma in "x, po" is kept as is; the same happens for HighLimit
            // and MaxPresValue below.
            AddPropertyDesc("FeedbackValue", "x, po", BACnetDataTypes.DataTypeBACnetBinaryPV, BACnetPropertyIdentifier.FeedbackValue);
            AddPropertyDesc("FileAccessMethod", "x", BACnetDataTypes.DataTypeBACnetFileAccessMethod, BACnetPropertyIdentifier.FileAccessMethod);
            AddPropertyDesc("FileSize", "x,pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.FileSize);
            AddPropertyDesc("FileType", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.FileType);
            AddPropertyDesc("FirmwareRevision", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.FirmwareRevision);
            AddPropertyDesc("HighLimit", "x, po,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.HighLimit);
            AddPropertyDesc("InactiveText", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.InactiveText);
            AddPropertyDesc("InProcess", "pi", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.InProcess);
            AddPropertyDesc("InstanceOf", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.InstanceOf);
            AddPropertyDesc("IntegralConstant", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.IntegralConstant);
            AddPropertyDesc("IntegralConstantUnits", "x", BACnetDataTypes.DataTypeBACnetEngineeringUnits, BACnetPropertyIdentifier.IntegralConstantUnits);
            AddPropertyDesc("IssueConfirmedNotifications", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.IssueConfirmedNotifications);
            AddPropertyDesc("LimitEnable", "po,pi", BACnetDataTypes.DataTypeBACnetLimitEnable, BACnetPropertyIdentifier.LimitEnable);
            AddPropertyDesc("ListOfGroupMembers", "x", BACnetDataTypes.DataTypeReadAccessSpecificationList, BACnetPropertyIdentifier.ListOfGroupMembers);
            // The display name spells out "References" while the key is ListOfObjectPropertyRefs.
            // Lookups are by key, so the mismatch affects only what is shown.
            AddPropertyDesc("ListOfObjectPropertyReferences", "x", BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr, BACnetPropertyIdentifier.ListOfObjectPropertyRefs);
            AddPropertyDesc("ListOfSessionKeys", "x", BACnetDataTypes.DataTypeBACnetSessionKeyArr, BACnetPropertyIdentifier.ListOfSessionKeys);
            AddPropertyDesc("LocalDate", BACnetDataTypes.DataTypeBACnetDate, BACnetPropertyIdentifier.LocalDate);
            AddPropertyDesc("LocalTime", BACnetDataTypes.DataTypeBACnetTime, BACnetPropertyIdentifier.LocalTime);
            AddPropertyDesc("Location", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.Location);
            AddPropertyDesc("LowLimit", "x,po,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.LowLimit);
            AddPropertyDesc("ManipulatedVariableReference", BACnetDataTypes.DataTypeBACnetObjectPropertyReference, BACnetPropertyIdentifier.ManipulatedVariableReference);
            AddPropertyDesc("MaximumOutput", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.MaximumOutput);
            AddPropertyDesc("MaxApduLengthAccepted", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.MaxApduLengthAccepted);
            AddPropertyDesc("MaxInfoFrames", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.MaxInfoFrames);
            AddPropertyDesc("MaxMaster", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.MaxMaster);
            AddPropertyDesc("MaxPresValue", "x, po,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.MaxPresValue);
            AddPropertyDesc("MinimumOfftime", "x,pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.MinimumOfftime);
            AddPropertyDesc("MinimumOntime", "x,pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.MinimumOntime);
            AddPropertyDesc("MinimumOutput", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.MinimumOutput);
            AddPropertyDesc("MinPresValue", "po,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.MinPresValue);
            AddPropertyDesc("ModelName", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.ModelName);
            AddPropertyDesc("ModificationDate", BACnetDataTypes.DataTypeBACnetDateTime, BACnetPropertyIdentifier.ModificationDate);
            AddPropertyDesc("NotifyType", "x", BACnetDataTypes.DataTypeBACnetNotifyType, BACnetPropertyIdentifier.NotifyType);
            AddPropertyDesc("NumberOfAPDURetries", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.NumberOfAPDURetries);
            AddPropertyDesc("NumberOfStates", "x,pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.NumberOfStates);
            // These Object Identifier, List, Name and Type entries use display names with spaces,
            // and most of them carry no attribute string.
            AddPropertyDesc("Object Identifier", BACnetDataTypes.DataTypeBACnetObjectIdentifier, BACnetPropertyIdentifier.ObjectIdentifier);
            AddPropertyDesc("Object List", BACnetDataTypes.DataTypeBACnetObjectIdentifierArr, BACnetPropertyIdentifier.ObjectList);
            AddPropertyDesc("Object Name", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.ObjectName);
            AddPropertyDesc("ObjectPropertyReference", "x", BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference, BACnetPropertyIdentifier.ObjectPropertyReference);
            AddPropertyDesc("Object Type", BACnetDataTypes.DataTypeBACnetObjectType, BACnetPropertyIdentifier.ObjectType);
            AddPropertyDesc("OutOfService", "po,pi", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.OutOfService);
            AddPropertyDesc("OutputUnits", "x", BACnetDataTypes.DataTypeBACnetEngineeringUnits, BACnetPropertyIdentifier.OutputUnits);
            AddPropertyDesc("EventParameters", "x", BACnetDataTypes.DataTypeBACnetEventParameter, BACnetPropertyIdentifier.EventParameters);
            AddPropertyDesc("Polarity", "x,pi,po", BACnetDataTypes.DataTypeBACnetPolarity, BACnetPropertyIdentifier.Polarity);
            // PresentValue gets the generic present-value data type. GetPropDesc reuses this same
            // type for the priority identifiers 2001 to 2016, which are not registered here.
            AddPropertyDesc("PresentValue", "pi,po", BACnetDataTypes.DataTypePresentValue, BACnetPropertyIdentifier.PresentValue);
            // Priority is typed as an array of unsigned integers. The NotificationClass object
            // type lists it as required and writable.
            AddPropertyDesc("Priority", "x", BACnetDataTypes.DataTypeUnsignedIntegerArr, BACnetPropertyIdentifier.Priority);
            AddPropertyDesc("PriorityArray", "x", BACnetDataTypes.DataTypeBACnetPriorityValueArr, BACnetPropertyIdentifier.PriorityArray);
            AddPropertyDesc("PriorityForWriting", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.PriorityForWriting);
            AddPropertyDesc("ProcessIdentifier", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ProcessIdentifier);
            AddPropertyDesc("ProgramChange", "pi,po", BACnetDataTypes.DataTypeBACnetProgramRequest, BACnetPropertyIdentifier.ProgramChange);
            AddPropertyDesc("ProgramLocation", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.ProgramLocation);
            AddPropertyDesc("ProgramState", "po,pi", BACnetDataTypes.DataTypeBACnetProgramState, BACnetPropertyIdentifier.ProgramState);
            AddPropertyDesc("ProportionalConstant", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.ProportionalConstant);
            AddPropertyDesc("ProportionalConstantUnits", "x", BACnetDataTypes.DataTypeBACnetEngineeringUnits, BACnetPropertyIdentifier.ProportionalConstantUnits);
            AddPropertyDesc("ProtocolObjectTypesSupported", BACnetDataTypes.DataTypeBACnetObjectTypesSupported, BACnetPropertyIdentifier.ProtocolObjectTypesSupported);
            AddPropertyDesc("ProtocolServicesSupported", "x", BACnetDataTypes.DataTypeBACnetServicesSupported, BACnetPropertyIdentifier.ProtocolServicesSupported);
            AddPropertyDesc("ProtocolVersion", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ProtocolVersion);
            AddPropertyDesc("ReadOnly", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.ReadOnly);
            AddPropertyDesc("ReasonForHalt", "pi,po", BACnetDataTypes.DataTypeBACnetProgramError, BACnetPropertyIdentifier.ReasonForHalt);
            AddPropertyDesc("Recipient", "x", BACnetDataTypes.DataTypeBACnetRecipient, BACnetPropertyIdentifier.Recipient);
            AddPropertyDesc("RecipientList", "x", BACnetDataTypes.DataTypeBACnetDestinationArr, BACnetPropertyIdentifier.RecipientList);
            AddPropertyDesc("Reliability", "x,pi", BACnetDataTypes.DataTypeBACnetReliability, BACnetPropertyIdentifier.Reliability);
            AddPropertyDesc("RelinquishDefault", "x,pi,po", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.RelinquishDefault);
            AddPropertyDesc("Resolution", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.Resolution);
            AddPropertyDesc("ScheduleDefault", "x", BACnetDataTypes.DataTypeBACnetValueList, BACnetPropertyIdentifier.ScheduleDefault);
            AddPropertyDesc("SegmentationSupported", "x", BACnetDataTypes.DataTypeBACnetSegmentation, BACnetPropertyIdentifier.SegmentationSupported);
            AddPropertyDesc("Setpoint", "x,pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.Setpoint);
            AddPropertyDesc("SetpointReference", "x", BACnetDataTypes.DataTypeBACnetSetpointReference, BACnetPropertyIdentifier.SetpointReference);
            // StateText is a list of extended character strings and is registered without an
            // attribute string, unlike ActionText, which has the same type and carries "x".
            AddPropertyDesc("StateText", BACnetDataTypes.DataTypeCharacterStringExtList, BACnetPropertyIdentifier.StateText);
            AddPropertyDesc("StatusFlags", "x,pi", BACnetDataTypes.DataTypeBACnetStatusFlags, BACnetPropertyIdentifier.StatusFlags);
            AddPropertyDesc("SystemStatus", "pi", BACnetDataTypes.DataTypeBACnetDeviceStatus, BACnetPropertyIdentifier.SystemStatus);
            AddPropertyDesc("TimeDelay", "x,pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.TimeDelay);
            AddPropertyDesc("TimeOfActiveTimeReset", BACnetDataTypes.DataTypeBACnetDateTime, BACnetPropertyIdentifier.TimeOfActiveTimeReset);
            AddPropertyDesc("TimeOfStateCountReset", BACnetDataTypes.DataTypeBACnetDateTime, BACnetPropertyIdentifier.TimeOfStateCountReset);
            AddPropertyDesc("TimeSynchronizationRecipients", BACnetDataTypes.DataTypeBACnetRecipientArr, BACnetPropertyIdentifier.TimeSynchronizationRecipients);
            AddPropertyDesc("Units", "x", BACnetDataTypes.DataTypeBACnetEngineeringUnits, BACnetPropertyIdentifier.Units);
            AddPropertyDesc("UpdateInterval", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.UpdateInterval);
            AddPropertyDesc("UtcOffset", "pi", BACnetDataTypes.DataTypeSignedInteger, BACnetPropertyIdentifier.UtcOffset);
            AddPropertyDesc("VendorIdentifier", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.VendorIdentifier);
            AddPropertyDesc("VendorName", "x", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.VendorName);
            AddPropertyDesc("VtClassesSupported", "x", BACnetDataTypes.DataTypeBACnetVTClassArr, BACnetPropertyIdentifier.VtClassesSupported);
            AddPropertyDesc("WeeklySchedule", "x", BACnetDataTypes.DataTypeBACnetDailyScheduleList, BACnetPropertyIdentifier.WeeklySchedule);
            AddPropertyDesc("AttemptedSamples", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.AttemptedSamples);
            AddPropertyDesc("AverageValue", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.AverageValue);
            AddPropertyDesc("BufferSize", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.BufferSize);
            AddPropertyDesc("ClientCovIncrement", "x", BACnetDataTypes.DataTypeBACnetClientCOV, BACnetPropertyIdentifier.ClientCovIncrement);
            AddPropertyDesc("CovResubscriptionInterval", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.CovResubscriptionInterval);
            AddPropertyDesc("EventTimeStamps", BACnetDataTypes.DataTypeBACnetTimeStampArr, BACnetPropertyIdentifier.EventTimeStamps);
            AddPropertyDesc("LogBuffer", BACnetDataTypes.DataTypeBACnetLogRecordList, BACnetPropertyIdentifier.LogBuffer);
            AddPropertyDesc("LogDeviceObjectProperty", BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference, BACnetPropertyIdentifier.LogDeviceObjectProperty);
            AddPropertyDesc("LogEnable", "po,pi", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.LogEnable);
            AddPropertyDesc("LogInterval", "x,pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.LogInterval);
            AddPropertyDesc("MaximumValue", "x", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.MaximumValue);
            AddPropertyDesc("MinimumValue", "x", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.MinimumValue);
            AddPropertyDesc("NotificationThreshold", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.NotificationThreshold);
            AddPropertyDesc("ProtocolRevision", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ProtocolRevision);
            AddPropertyDesc("RecordsSinceNotification", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RecordsSinceNotification);
            AddPropertyDesc("RecordCount", "x,pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RecordCount);
            AddPropertyDesc("StartTime", BACnetDataTypes.DataTypeBACnetDateTime, BACnetPropertyIdentifier.StartTime);
            AddPropertyDesc("StopTime", BACnetDataTypes.DataTypeBACnetDateTime, BACnetPropertyIdentifier.StopTime);
            AddPropertyDesc("StopWhenFull", "x", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.StopWhenFull);
            AddPropertyDesc("TotalRecordCount", "pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.TotalRecordCount);
            AddPropertyDesc("ValidSamples", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ValidSamples);
            AddPropertyDesc("WindowInterval", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.WindowInterval);
            AddPropertyDesc("WindowSamples", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.WindowSamples);
            AddPropertyDesc("MaximumValueTimestamp", BACnetDataTypes.DataTypeBACnetDateTime, BACnetPropertyIdentifier.MaximumValueTimestamp);
            AddPropertyDesc("MinimumValueTimestamp", BACnetDataTypes.DataTypeBACnetDateTime, BACnetPropertyIdentifier.MinimumValueTimestamp);
            AddPropertyDesc("VarianceValue", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.VarianceValue);
            AddPropertyDesc("ActiveCovSubscriptions", BACnetDataTypes.DataTypeBACnetCOVSubscriptionArr, BACnetPropertyIdentifier.ActiveCovSubscriptions);
            AddPropertyDesc("BackupFailureTimeout", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.BackupFailureTimeout);
            AddPropertyDesc("ConfigurationFiles", "x", BACnetDataTypes.DataTypeBACnetObjectIdentifierArr, BACnetPropertyIdentifier.ConfigurationFiles);
            AddPropertyDesc("DatabaseRevision", "x,pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.DatabaseRevision);
            AddPropertyDesc("DirectReading", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.DirectReading);
            AddPropertyDesc("LastRestoreTime", BACnetDataTypes.DataTypeBACnetTimeStamp, BACnetPropertyIdentifier.LastRestoreTime);
            AddPropertyDesc("MaintenanceRequired", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.MaintenanceRequired);
            AddPropertyDesc("MemberOf", "x", BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr, BACnetPropertyIdentifier.MemberOf);
            AddPropertyDesc("Mode", "x", BACnetDataTypes.DataTypeBACnetLifeSafetyMode, BACnetPropertyIdentifier.Mode);
            AddPropertyDesc("OperationExpected", BACnetDataTypes.DataTypeBACnetLifeSafetyOperation, BACnetPropertyIdentifier.OperationExpected);
            AddPropertyDesc("Setting", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.Setting);
            AddPropertyDesc("Silenced", BACnetDataTypes.DataTypeBACnetSilencedState, BACnetPropertyIdentifier.Silenced);
            AddPropertyDesc("TrackingValue", "x", BACnetDataTypes.DataTypeBACnetLifeSafetyState, BACnetPropertyIdentifier.TrackingValue);
            AddPropertyDesc("ZoneMembers", "x", BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr, BACnetPropertyIdentifier.ZoneMembers);
            AddPropertyDesc("LifeSafetyAlarmValues", "x", BACnetDataTypes.DataTypeBACnetLifeSafetyStateArr, BACnetPropertyIdentifier.LifeSafetyAlarmValues);
            AddPropertyDesc("MaxSegmentsAccepted", "x", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.MaxSegmentsAccepted);
            AddPropertyDesc("ProfileName", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.ProfileName);
            AddPropertyDesc("LastNotifyRecord", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.LastNotifyRecord);
            AddPropertyDesc("Prescale", BACnetDataTypes.DataTypeBACnetPrescale, BACnetPropertyIdentifier.Prescale);
            AddPropertyDesc("PulseRate", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.PulseRate);
            AddPropertyDesc("UpdateTime", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.UpdateTime);
            AddPropertyDesc("Scale", BACnetDataTypes.DataTypeBACnetScale, BACnetPropertyIdentifier.Scale);
            AddPropertyDesc("LimitMonitoringInverval", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.LimitMonitoringInverval);
            AddPropertyDesc("NodeSubtype", BACnetDataTypes.DataTypeCharacterStringExt, BACnetPropertyIdentifier.NodeSubtype);
            AddPropertyDesc("NodeType", BACnetDataTypes.DataTypeBACnetNodeType, BACnetPropertyIdentifier.NodeType);
            AddPropertyDesc("StructuredObjectList", BACnetDataTypes.DataTypeBACnetObjectIdentifierArr, BACnetPropertyIdentifier.StructuredObjectList);
            AddPropertyDesc("SubordinateAnnotations", BACnetDataTypes.DataTypeCharacterStringExtList, BACnetPropertyIdentifier.SubordinateAnnotations);
            AddPropertyDesc("SubordinateList", BACnetDataTypes.DataTypeBACnetDeviceObjectReferenceArr, BACnetPropertyIdentifier.SubordinateList);
            AddPropertyDesc("UTCTimeSynchronizationRecipients", BACnetDataTypes.DataTypeBACnetRecipientArr, BACnetPropertyIdentifier.UTCTimeSynchronizationRecipients);
            AddPropertyDesc("TimeSynchronizationInterval", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.TimeSynchronizationInterval);
            AddPropertyDesc("AlignIntervals", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.AlignIntervals);
            AddPropertyDesc("IntervalOffset", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.IntervalOffset);
            AddPropertyDesc("ScaleOffset", "pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.ScaleOffset);
            // From here on the entries are identifiers that InitOptLevels mostly marks with the
            // "IO" level or plain "O" (bus, module and channel numbers, raw I/O values and typed
            // present values). GetSupportedOnlineProps can drop identifiers whose numeric value is
            // 1000 or more when the caller excludes I/O properties.
            AddPropertyDesc("IoBusNr", BACnetDataTypes.DataTypeByte, BACnetPropertyIdentifier.IoBusNr);
            AddPropertyDesc("PersistentData", BACnetDataTypes.DataTypePersistentDataState, BACnetPropertyIdentifier.PersistentData);
            AddPropertyDesc("IoModuleNr", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.IoModuleNr);
            AddPropertyDesc("IoModuleChn", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.IoModuleChn);
            AddPropertyDesc("ActivePriority", "pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.ActivePriority);
            // The fault fallback and out-of-service fallback entries share two fallback data
            // types, one for real and one for binary values. They are registered here but not
            // listed under any object type in InitOptLevels.
            AddPropertyDesc("FaultFallbackRealValue", BACnetDataTypes.DataTypeFallbackRealValue, BACnetPropertyIdentifier.FaultFallbackRealValue);
            AddPropertyDesc("FaultFallbackBinaryValue", BACnetDataTypes.DataTypeFallbackBinaryValue, BACnetPropertyIdentifier.FaultFallbackBinaryValue);
            AddPropertyDesc("OutOfServiceFallbackRealValue", BACnetDataTypes.DataTypeFallbackRealValue, BACnetPropertyIdentifier.OutOfServiceFallbackRealValue);
            AddPropertyDesc("OutOfServiceFallbackBinaryValue", BACnetDataTypes.DataTypeFallbackBinaryValue, BACnetPropertyIdentifier.OutOfServiceFallbackBinaryValue);
            // The attribute string starts with a comma (",po"). It is stored unchanged, like the
            // other entries with this form further down.
            AddPropertyDesc("TimeSynchronizationUseUTC", ",po", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.TimeSynchronizationUseUTC);
            AddPropertyDesc("RawIoAnalogRealValue", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.RawIoAnalogRealValue);
            AddPropertyDesc("RawIoAnalogSignedValue", BACnetDataTypes.DataTypeInt16, BACnetPropertyIdentifier.RawIoAnalogSignedValue);
            AddPropertyDesc("RawIoAnalogUnsignedValue", BACnetDataTypes.DataTypeUInt16, BACnetPropertyIdentifier.RawIoAnalogUnsignedValue);
            AddPropertyDesc("RawIoStatus", "po", BACnetDataTypes.DataTypeUInt8, BACnetPropertyIdentifier.RawIoStatus);
            AddPropertyDesc("RawIoECATState", ",po", BACnetDataTypes.DataTypeUInt16, BACnetPropertyIdentifier.RawIoECATState);
            AddPropertyDesc("RawIoWcState", "po", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.RawIoWcState);
            AddPropertyDesc("RawIoStateOverride", ",po", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.RawIoStateOverride);
            AddPropertyDesc("RawIoStateOverrideInverted", ",po", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.RawIoStateOverrideInverted);
            AddPropertyDesc("RawIoBinaryBoolValue", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.RawIoBinaryBoolValue);
            AddPropertyDesc("RawIoBinaryEnumValue", BACnetDataTypes.DataTypeInt16, BACnetPropertyIdentifier.RawIoBinaryEnumValue);
            // The five typed present-value entries (Bool, Enumerated, Real, Signed, Unsigned) each
            // carry "pi". The Schedule object lists all five as "IO", and the binary object types
            // list PresentValueBool.
            AddPropertyDesc("PresentValueBool", "pi", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.PresentValueBool);
            AddPropertyDesc("PresentValueEnumerated", "pi", BACnetDataTypes.DataTypeInt16, BACnetPropertyIdentifier.PresentValueEnumerated);
            AddPropertyDesc("PresentValueReal", "pi", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.PresentValueReal);
            AddPropertyDesc("PresentValueSigned", "pi", BACnetDataTypes.DataTypeSignedInteger, BACnetPropertyIdentifier.PresentValueSigned);
            AddPropertyDesc("PresentValueUnsigned", "pi", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.PresentValueUnsigned);
            AddPropertyDesc("SetProgramReadyState", "po", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.SetProgramReadyState);
            // The remaining device and remote-access entries have no attribute string, and none of
            // them is listed under an object type in InitOptLevels.
            AddPropertyDesc("DeviceId", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.DeviceId);
            AddPropertyDesc("RemoteCycleTimeRead", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteCycleTimeRead);
            AddPropertyDesc("RemoteCycleTimeWrite", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteCycleTimeWrite);
            AddPropertyDesc("RemoteCovIncrement", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteCovIncrement);
            AddPropertyDesc("RemoteResubscriptionInterval", BACnetDataTypes.DataTypeReal, BACnetPropertyIdentifier.RemoteResubscriptionInterval);
            AddPropertyDesc("RemoteFlagsRead", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteFlagsRead);
            AddPropertyDesc("RemoteFlagsWrite", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemoteFlagsWrite);
            AddPropertyDesc("RemotePriority", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.RemotePriority);

            // The running maximum starts at zero, so an empty props dictionary would leave
            // MaxPropId returning 0.
            maxPropId = 0;

            // Dictionary key order does not matter here because only the largest value is kept.
            // For example, keys with values 8, 85 and 1000 leave maxPropId at 1000.
            foreach (BACnetPropertyIdentifier propEnum in props.Keys)
            {
                // Reads the enum's numeric value so identifiers can be compared as numbers.
                uint propId = (uint)propEnum;

                if (propId > maxPropId)
                {
                    maxPropId = propId;
                }
            }

            // Must stay inside the static constructor: every option-level query indexes
            // objObjOptCfg and relies on this call having filled it before the first public
            // access.
            InitOptLevels();
        }

        /// <summary>
        /// Returns the value cached at class initialization. The priority identifiers 2001 to 2016
        /// are not registered in props, so they count only if some registered key is larger.
        /// </summary>
        public static uint MaxPropId()
        {
            return maxPropId;
        }

        /// <summary>
        /// Inclusive range check over sixteen identifiers. For example, 2001 and 2016 return true,
        /// while 2000 and 2017 return false. GetPropDesc and PropDescExists use it to accept these
        /// identifiers even though props has no entry for them.
        /// </summary>
        public static bool IsPresentValuePriority(uint propId)
        {
            if (propId >= 2001 && propId <= 2016)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inclusive range check covering the five values 1043 through 1047. For example, 1043 and
        /// 1047 return true, while 1042 and 1048 return false.
        /// </summary>
        public static bool IsSpecialPresentValue(uint propId)
        {
            if (propId >= 1043 && propId <= 1047)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when props has the identifier or it falls in the 2001 to 2016 priority range.
        /// Casting a uint to the enum never fails, so any number can be tested. The per-object-type
        /// option table is not consulted, so "exists" says nothing about support by a given object
        /// type.
        /// </summary>
        public static bool PropDescExists(uint propId)
        {
            return props.ContainsKey((BACnetPropertyIdentifier)propId) ||
                   IsPresentValuePriority(propId);
        }

        /// <summary>
        /// Always returns a descriptor and never null. A registered identifier returns the shared
        /// instance from props. A priority identifier or an unknown identifier gets a new instance
        /// on every call, so flags set on those instances do not persist between calls.
        /// </summary>
        public static PropEntryDesc GetPropDesc(uint propId)
        {
            // The registered entry is checked first, so if an identifier in 2001 to 2016 were ever
            // added to props, the stored descriptor would win over the priority fallback.
            if (props.ContainsKey((BACnetPropertyIdentifier)propId))
            {
                return props[(BACnetPropertyIdentifier)propId];
            }
            else if (IsPresentValuePriority(propId))
            {
                // Enum.ToString yields the member name when one exists for this value and the
                // decimal digits otherwise. For example, an undefined value of 2005 would produce
                // the name "2005".
                BACnetPropertyIdentifier ident = (BACnetPropertyIdentifier)propId;
                // The descriptor is typed as a present value, shown as hex bytes, and reports
                // PresentValue as its property type. Callers that build symbol names from propType
                // therefore get the PresentValue name for all sixteen priority identifiers.
                return new PropEntryDesc(ident.ToString(), "", BACnetDataTypes.DataTypePresentValue, DisplayType.DISPLAYTYPE_HEXBYTES, BACnetPropertyIdentifier.PresentValue);
            }
            else
            {
                // For an identifier that is neither registered nor a priority, the name is
                // synthesized, for example "Property_4711", with DataTypeNull and property type
                // All. The two-argument overload below recognizes this case by the DataTypeNull
                // type.
                return new PropEntryDesc("Property_" + propId.ToString(), "", BACnetDataTypes.DataTypeNull, DisplayType.DISPLAYTYPE_HEXBYTES, BACnetPropertyIdentifier.All);
            }
        }

        /// <summary>
        /// Lets a caller that already knows the wire data type get a usable descriptor for an
        /// identifier the table does not describe. Registered identifiers with a real type come
        /// back unchanged, and the dataType argument is then ignored.
        /// </summary>
        public static PropEntryDesc GetPropDesc(uint propId, BACnetDataTypes dataType)
        {
            // Runs the three-way lookup first, so registered and priority identifiers keep their
            // own type.
            PropEntryDesc desc = GetPropDesc(propId);

            // DataTypeNull marks both the unknown-identifier fallback and the registered All
            // entry. Both cases are replaced by a descriptor that uses the caller's type.
            if (desc.dataType == BACnetDataTypes.DataTypeNull)
            {
                // The display type comes from PropEntryDesc.dispTypes for the given data type, and
                // propType is the raw identifier cast to the enum rather than All. For example,
                // identifier 4711 with DataTypeReal yields "Property_4711", typed Real, with
                // property type value 4711.
                return new PropEntryDesc("Property_" + propId.ToString(), "", dataType, PropEntryDesc.dispTypes[dataType], (BACnetPropertyIdentifier)propId);
            }

            // Reached for registered identifiers with a concrete type and for priority
            // identifiers, which already carry the present-value type.
            return desc;
        }

        /// <summary>
        /// Per object type, the ObjectOptLevels instance holds propCfg (property to level string),
        /// propWriteCfg (property to writable flag) and optTexts (level string to help text). It is
        /// filled only through the Add helpers called from InitOptLevels. Looking up an object type
        /// that was never registered throws KeyNotFoundException in every accessor that indexes it
        /// directly.
        /// </summary>
        private static Dictionary<BACnetObjectType, ObjectOptLevels> objObjOptCfg = new Dictionary<BACnetObjectType, ObjectOptLevels>();

        /// <summary>
        /// Creates the object type's entry the first time one of its properties is added, so
        /// InitOptLevels can register properties without setting up the type first.
        /// </summary>
        private static void AddPropOptLevel(BACnetObjectType objType, BACnetPropertyIdentifier propId, string optLevel)
        {
            if (!objObjOptCfg.ContainsKey(objType))
            {
                objObjOptCfg.Add(objType, new ObjectOptLevels());
            }

            // This form passes no writable flag. IsWritable then relies on whatever AddPropCfg
            // stores for this case, and it reads a missing propWriteCfg entry as not writable.
            objObjOptCfg[objType].AddPropCfg(propId, optLevel);
        }

        /// <summary>
        /// Same lazy creation as above, but also forwards the writable flag. InitOptLevels passes
        /// true for properties that can be written and false explicitly for most "IO" entries.
        /// </summary>
        private static void AddPropOptLevel(BACnetObjectType objType, BACnetPropertyIdentifier propId, string optLevel, bool bIsWritable)
        {
            if (!objObjOptCfg.ContainsKey(objType))
            {
                objObjOptCfg.Add(objType, new ObjectOptLevels());
            }

            objObjOptCfg[objType].AddPropCfg(propId, optLevel, bIsWritable);
        }

        /// <summary>
        /// Indexes objObjOptCfg directly, so the object type must already hold at least one
        /// property. That is why each AddOptText call in InitOptLevels comes after its type's
        /// AddPropOptLevel calls. optTexts is a Dictionary&lt;string, string&gt;, so adding the
        /// same level twice for one type throws ArgumentException.
        /// </summary>
        private static void AddOptText(BACnetObjectType objType, string optLvl, string optText)
        {
            objObjOptCfg[objType].optTexts.Add(optLvl, optText);
        }

        /// <summary>
        /// Returns the stored dictionary itself rather than a copy, so a caller that changes it
        /// changes what every later caller sees. An unregistered object type throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, string> GetOptLvlTexts(BACnetObjectType objType)
        {
            return objObjOptCfg[objType].optTexts;
        }

        /// <summary>
        /// Returns the level string registered for the property, or "" when the property is not
        /// listed for this object type. The enable and disable methods pass this result on. A ""
        /// level is not "O", so it takes their group branch and matches only properties whose level
        /// is also empty.
        /// </summary>
        public static string GetOptLvl(BACnetObjectType objType, BACnetPropertyIdentifier propId)
        {
            if (objObjOptCfg[objType].propCfg.ContainsKey(propId))
            {
                return objObjOptCfg[objType].propCfg[propId];
            }

            return "";
        }

        /// <summary>
        /// True only when a flag entry exists and that entry is true. A missing entry and an
        /// explicit false both read as not writable.
        /// </summary>
        public static bool IsWritable(BACnetObjectType objType, BACnetPropertyIdentifier propId)
        {
            return objObjOptCfg[objType].propWriteCfg.ContainsKey(propId) &&
                   objObjOptCfg[objType].propWriteCfg[propId];
        }

        /// <summary>
        /// Case-sensitive substring test for "O". For example, "O", "O3" and "IO" count as
        /// optional, while "R", "R1" and "W" do not. A property the object type does not list
        /// returns false.
        /// </summary>
        public static bool IsOptProp(BACnetObjectType objType, BACnetPropertyIdentifier propId)
        {
            if (objObjOptCfg[objType].propCfg.ContainsKey(propId))
            {
                if (objObjOptCfg[objType].propCfg[propId].Contains("O"))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Reads the disabled-optional-property parameter from the document and turns its raw bytes
        /// into 16-bit property identifiers. DisableProperty adds identifiers to this same list and
        /// EnableProperty removes them. The returned list is a new copy, so changing it does not
        /// touch the document.
        /// </summary>
        public static List<UInt16> GetOptPropCfg(System.Xml.XmlDocument doc)
        {
            byte[] raw = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg");
            ushort[] optProp = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawDeserializeArray(raw);
            return new List<UInt16>(optProp);
        }

        /// <summary>
        /// Lists every property the option table registers for the object type, in the dictionary's
        /// enumeration order. An unregistered object type gets an empty array instead of an
        /// exception. When bIncludeIoProps is false, only identifiers with a numeric value below
        /// 1000 are returned.
        /// </summary>
        public static BACnetPropertyIdentifier[] GetSupportedOnlineProps(BACnetObjectType objType, bool bIncludeIoProps)
        {
            if (!objObjOptCfg.ContainsKey(objType))
            {
                return new BACnetPropertyIdentifier[0];
            }

            // This local array hides the static props field for the rest of the method, so props
            // here means the object type's keys, not the descriptor table.
            BACnetPropertyIdentifier[] props = new BACnetPropertyIdentifier[objObjOptCfg[objType].propCfg.Keys.Count];
            objObjOptCfg[objType].propCfg.Keys.CopyTo(props, 0);

            // Returns the full key set, I/O identifiers included, without filtering.
            if (bIncludeIoProps)
            {
                return props;
            }

            List<BACnetPropertyIdentifier> lProps = new List<BACnetPropertyIdentifier>();

            foreach (BACnetPropertyIdentifier prop in props)
            {
                // Keeps a property only if its numeric value is below 1000. For example, 999 is
                // kept and 1000 is dropped.
                if ((uint)prop < 1000)
                {
                    lProps.Add(prop);
                }
            }

            return lProps.ToArray();
        }

        /// <summary>
        /// Takes the supported list for the object type and removes every identifier that the
        /// document's disabled list names. The result is what the object should expose given the
        /// current configuration. Disabled identifiers that this object type does not list are
        /// simply ignored.
        /// </summary>
        public static BACnetPropertyIdentifier[] GetSupportedActiveOnlineProps(System.Xml.XmlDocument doc, BACnetObjectType objType, bool bIncludeIoProps)
        {
            BACnetPropertyIdentifier[] props = GetSupportedOnlineProps(objType, bIncludeIoProps);

            // The document must already contain the disabled-property parameter, because nothing
            // in this method creates it. DisableProperty is the method that creates it when it is
            // missing.
            List<UInt16> optProp = GetOptPropCfg(doc);
            List<BACnetPropertyIdentifier> lOptProps = new List<BACnetPropertyIdentifier>(props);

            foreach (UInt16 propIdent in optProp)
            {
                // The supported list comes from dictionary keys, so each identifier appears at
                // most once and a single Remove takes it out completely.
                if (lOptProps.Contains((BACnetPropertyIdentifier)propIdent))
                {
                    lOptProps.Remove((BACnetPropertyIdentifier)propIdent);
                }
            }

            return lOptProps.ToArray();
        }

        /// <summary>
        /// Drops the process input and output symbols tied to a property when they are active. It
        /// runs as part of disabling so that a switched-off property leaves no process data behind.
        /// The active checks use the descriptor's propType name, while the removal calls use the
        /// identifier itself cast to 16 bits.
        /// </summary>
        public static void RemovePropertyProcessData(System.Xml.XmlDocument doc, BACnetPropertyIdentifier propId)
        {
            // For a priority identifier the descriptor's propType is PresentValue, and for an
            // unknown identifier it is All. Those names, rather than the identifier's own name,
            // are what the active checks below look for.
            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)propId);

            // Input and output are checked and removed separately, so a property with only one
            // direction active loses only that symbol.
            if (BACnetExtensionCtrl.ProcessDataServerCfg.isPropProcessInputDataActive(doc, propDesc.propType.ToString(), false))
            {
                BACnetExtensionCtrl.ProcessDataServerCfg.RemoveInputSymbol(doc, (UInt16)propId, false);
            }

            if (BACnetExtensionCtrl.ProcessDataServerCfg.isPropProcessOutputDataActive(doc, propDesc.propType.ToString(), false))
            {
                BACnetExtensionCtrl.ProcessDataServerCfg.RemoveOutputSymbol(doc, (UInt16)propId, false);
            }
        }

        /// <summary>
        /// Adds a property to the disabled-optional list in the document and returns the same
        /// document instance. The parameter is created first if missing. WeeklySchedule and
        /// ExceptionSchedule are handled as a special pair. A property at a numbered or other
        /// non-"O" level disables its whole level group, with process data removed for each member.
        /// The updated list is written back into doc only, not pushed to ipItem again.
        /// </summary>
        public static System.Xml.XmlDocument DisableProperty(System.Xml.XmlDocument doc, TCatSysManagerLib.ITcSmTreeItem ipItem, BACnetObjectType objType, BACnetPropertyIdentifier propId)
        {
            // The parameter is added under its fixed numeric identifier and handed to the tree
            // item. The item's XML is then regenerated and loaded back into doc, so the read below
            // sees the parameter exactly as the item stored it.
            if (!BACnetExtensionCtrl.ExtentionHelper.XmlHelper.HexBinParameterExists(doc, "TcIoBACnetOptionalPropertyCfg"))
            {
                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.AddParameterHexBin(doc, "TcIoBACnetOptionalPropertyCfg", 0x03060034);
                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameters(ipItem, doc);

                string xml = ipItem.ProduceXml(true);
                // LoadXml replaces the content of this same XmlDocument object, so the caller's
                // reference already holds the refreshed XML even before the method returns it.
                doc.LoadXml(xml);
            }

            byte[] raw = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg");
            UInt16[] optProp = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawDeserializeArray(raw);
            List<UInt16> lOptProp = new List<UInt16>(optProp);

            // For the Schedule object both properties sit at level "O1", whose text says at least
            // one of them is required. Disabling one therefore re-enables the other, so the pair
            // can never be disabled together. This branch skips both the group expansion and the
            // process-data removal used for other properties.
            if (propId == BACnetPropertyIdentifier.WeeklySchedule || propId == BACnetPropertyIdentifier.ExceptionSchedule)
            {
                if (propId == BACnetPropertyIdentifier.WeeklySchedule &&
                    lOptProp.Contains((UInt16)BACnetPropertyIdentifier.ExceptionSchedule))
                {
                    lOptProp.Remove((UInt16)BACnetPropertyIdentifier.ExceptionSchedule);
                }

                if (propId == BACnetPropertyIdentifier.ExceptionSchedule &&
                    lOptProp.Contains((ushort)BACnetPropertyIdentifier.WeeklySchedule))
                {
                    lOptProp.Remove((ushort)BACnetPropertyIdentifier.WeeklySchedule);
                }

                // The chosen schedule property is appended to the disabled list after its partner
                // has been taken out.
                lOptProp.Add((UInt16)propId);
            }
            else
            {
                // An unlisted property gets "" from GetOptLvl and is handled by the group branch
                // below.
                string optLevel = PropertyDescriptions.GetOptLvl(objType, propId);

                // Any level other than exactly "O" is treated as a group, so every property of
                // this object type with the same level string is disabled together. For example,
                // disabling HighLimit on AnalogInput (level "O3") also disables TimeDelay,
                // NotificationClass, LowLimit, Deadband, LimitEnable, EventEnable,
                // AckedTransitions, NotifyType and EventTimeStamps.
                if (optLevel.CompareTo("O") != 0)
                {
                    foreach (KeyValuePair<BACnetPropertyIdentifier, string> kvPair in objObjOptCfg[objType].propCfg)
                    {
                        if (kvPair.Value == optLevel)
                        {
                            // Process data is removed for every member of the group, not just the
                            // property the caller named.
                            RemovePropertyProcessData(doc, kvPair.Key);

                            // The Contains check keeps each identifier at most once when a group
                            // is disabled again.
                            if (!lOptProp.Contains((UInt16)kvPair.Key))
                            {
                                lOptProp.Add((UInt16)kvPair.Key);
                            }
                        }
                    }
                }
                else
                {
                    // A plain "O" property stands alone, so only it loses its process data and
                    // joins the disabled list.
                    RemovePropertyProcessData(doc, propId);

                    if (!lOptProp.Contains((UInt16)propId))
                    {
                        lOptProp.Add((UInt16)propId);
                    }
                }
            }

            // Serializes the updated list back to raw 16-bit values and overwrites the parameter's
            // hex data in the document.
            raw = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawSerializeArray(lOptProp.ToArray());
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg", raw);

            return doc;
        }

        /// <summary>
        /// Reverses DisableProperty by taking identifiers out of the document's disabled list. It
        /// does not create the parameter, so the parameter must already exist. Process data removed
        /// during disabling is not restored here. There is no schedule special case: enabling
        /// WeeklySchedule on Schedule (level "O1") takes both it and ExceptionSchedule off the list
        /// through the group branch.
        /// </summary>
        public static void EnableProperty(System.Xml.XmlDocument doc, BACnetObjectType objType, BACnetPropertyIdentifier propId)
        {
            byte[] raw = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg");
            UInt16[] optProp = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawDeserializeArray(raw);
            List<UInt16> lOptProp = new List<UInt16>(optProp);

            string optLevel = PropertyDescriptions.GetOptLvl(objType, propId);

            // Group levels re-enable every property of this object type that shares the level,
            // mirroring the group disable.
            if (optLevel.CompareTo("O") != 0)
            {
                foreach (KeyValuePair<BACnetPropertyIdentifier, string> kvPair in objObjOptCfg[objType].propCfg)
                {
                    if (kvPair.Value == optLevel)
                    {
                        // List.Remove returns false without throwing when the identifier is not in
                        // the list, so members that were never disabled are harmless. Only the
                        // first occurrence is removed.
                        lOptProp.Remove((UInt16)kvPair.Key);
                    }
                }
            }
            else
            {
                // A plain "O" property is re-enabled on its own.
                lOptProp.Remove((UInt16)propId);
            }

            // Writes the shortened list back into the same parameter. The document is changed in
            // place and not returned.
            raw = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawSerializeArray(lOptProp.ToArray());
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg", raw);
        }

        /// <summary>
        /// Takes a property out of the write-protection list stored in the
        /// TcIoBACnetEnableWriteProtection parameter and returns the same document. The parameter
        /// is created and reloaded through the tree item first if missing, in the same way as in
        /// DisableProperty.
        /// </summary>
        public static System.Xml.XmlDocument DisablePropertyWriteProtection(System.Xml.XmlDocument doc, TCatSysManagerLib.ITcSmTreeItem ipItem, BACnetObjectType objType, BACnetPropertyIdentifier propId)
        {
            // The creation path uses this parameter's own fixed numeric identifier; everything
            // else matches the DisableProperty setup.
            if (!BACnetExtensionCtrl.ExtentionHelper.XmlHelper.HexBinParameterExists(doc, "TcIoBACnetEnableWriteProtection"))
            {
                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.AddParameterHexBin(doc, "TcIoBACnetEnableWriteProtection", 0x03060035);
                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameters(ipItem, doc);

                string xml = ipItem.ProduceXml(true);
                doc.LoadXml(xml);
            }

            byte[] raw = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterHexData(doc, "TcIoBACnetEnableWriteProtection");
            UInt16[] optProp = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawDeserializeArray(raw);
            List<UInt16> lOptProp = new List<UInt16>(optProp);

            // Removes one occurrence of the identifier. EnablePropertyWriteProtection never adds a
            // duplicate, so one removal clears it.
            if (lOptProp.Contains((UInt16)propId))
            {
                lOptProp.Remove((UInt16)propId);
            }

            // Serializes and writes back the list, with the identifier gone if it was present.
            raw = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawSerializeArray(lOptProp.ToArray());
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterHexData(doc, "TcIoBACnetEnableWriteProtection", raw);

            return doc;
        }

        /// <summary>
        /// Adds a property to the write-protection list, creating the parameter through the tree
        /// item first if missing. The document is changed in place and not returned, unlike the
        /// disable counterpart.
        /// </summary>
        public static void EnablePropertyWriteProtection(System.Xml.XmlDocument doc, TCatSysManagerLib.ITcSmTreeItem ipItem, BACnetObjectType objType, BACnetPropertyIdentifier propId)
        {
            if (!BACnetExtensionCtrl.ExtentionHelper.XmlHelper.HexBinParameterExists(doc, "TcIoBACnetEnableWriteProtection"))
            {
                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.AddParameterHexBin(doc, "TcIoBACnetEnableWriteProtection", 0x03060035);
                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameters(ipItem, doc);

                string xml = ipItem.ProduceXml(true);
                doc.LoadXml(xml);
            }

            byte[] raw = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterHexData(doc, "TcIoBACnetEnableWriteProtection");
            UInt16[] optProp = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawDeserializeArray(raw);
            List<UInt16> lOptProp = new List<UInt16>(optProp);

            // The Contains guard keeps each identifier at most once, so repeated calls leave the
            // list unchanged.
            if (!lOptProp.Contains((UInt16)propId))
            {
                lOptProp.Add((UInt16)propId);
            }

            // Writes the possibly extended list back into the same parameter.
            raw = BACnetExtensionCtrl.ExtentionHelper.Deserializer<ushort>.RawSerializeArray(lOptProp.ToArray());
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterHexData(doc, "TcIoBACnetEnableWriteProtection", raw);
        }

        /// <summary>
        /// Fills the option table one object type at a time: property levels with optional writable
        /// flags first, then help texts keyed by level. The level strings used are "R", "R1", "W",
        /// "O", "O1" to "O6" and "IO". IsOptProp treats any level containing "O" as optional, and
        /// the enable and disable methods treat each level other than plain "O" as a group. Group
        /// numbers are local to each object type: the intrinsic-reporting group is "O3" on
        /// AnalogInput but "O2" on AnalogOutput.
        /// </summary>
        private static void InitOptLevels()
        {
            // AnalogInput: identity and status properties are "R". PresentValue is "R1", which is
            // explained by the text added below.
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.ObjectType, "R");
            // "R1" contains no "O", so IsOptProp returns false for PresentValue here. As a group
            // level it holds only this one property.
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.PresentValue, "R1");
            // Plain "O" properties such as Description can be switched off one at a time.
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.DeviceType, "O");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.UpdateInterval, "O");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.Units, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.MinPresValue, "O", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.MaxPresValue, "O", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.Resolution, "O", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.ScaleOffset, "O", true);
            // CovIncrement is the only member of "O2", so disabling it affects nothing else.
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.CovIncrement, "O2", true);
            // These ten "O3" properties form one group: disabling or enabling any of them switches
            // all ten together.
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.TimeDelay, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.NotificationClass, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.HighLimit, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.LowLimit, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.Deadband, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.LimitEnable, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.EventEnable, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.AckedTransitions, "O3");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.NotifyType, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.EventTimeStamps, "O3");
            // Bus, module and channel numbers are plain "O" and registered without a writable
            // flag.
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.IoBusNr, "O");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.IoModuleNr, "O");
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.IoModuleChn, "O");
            // "IO" entries pass an explicit false writable flag. Because "IO" contains "O",
            // IsOptProp counts them as optional, and disabling one disables every "IO" property of
            // the type.
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoAnalogSignedValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoAnalogRealValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoAnalogUnsignedValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoECATState, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoStatus, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoWcState, "IO", false);
            // Help texts are added only for levels that need an explanation. GetOptLvlTexts
            // returns them keyed by level string.
            AddOptText(BACnetObjectType.AnalogInput, "R1", "This property is required to be writable when Out_Of_Service is TRUE.");
            AddOptText(BACnetObjectType.AnalogInput, "O2", "This property is required if the object supports COV reporting.");
            AddOptText(BACnetObjectType.AnalogInput, "O3", "These properties are required if the object supports intrinsic reporting.");

            // AnalogOutput: PresentValue is "W" and writable. PriorityArray and RelinquishDefault
            // are required, and the COV and intrinsic-reporting groups are numbered "O1" and "O2"
            // here.
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.PresentValue, "W", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.DeviceType, "O");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.Units, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.MinPresValue, "O", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.MaxPresValue, "O", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.Resolution, "O", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.ScaleOffset, "O", true);
            // PriorityArray is required but registered without a writable flag, while
            // RelinquishDefault next to it is writable.
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.PriorityArray, "R");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RelinquishDefault, "R", true);
            // CovIncrement alone forms "O1" on this type, which matches the first help text below.
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.CovIncrement, "O1", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.TimeDelay, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.NotificationClass, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.HighLimit, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.LowLimit, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.Deadband, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.LimitEnable, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.EventEnable, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.AckedTransitions, "O2");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.NotifyType, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.EventTimeStamps, "O2");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.IoBusNr, "O");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.IoModuleNr, "O");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.IoModuleChn, "O");
            // ActivePriority is plain "O" and appears on the output and value object types but not
            // on the input types.
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.ActivePriority, "O");
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RawIoAnalogSignedValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RawIoAnalogRealValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RawIoAnalogUnsignedValue, "IO", false);
            // The override and inverted-override I/O entries appear only on the output object
            // types, not on the inputs.
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RawIoStateOverride, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RawIoStateOverrideInverted, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RawIoWcState, "IO", false);
            AddOptText(BACnetObjectType.AnalogOutput, "O1", "This property is required if the object supports COV reporting.");
            AddOptText(BACnetObjectType.AnalogOutput, "O2", "These properties are required if the object supports intrinsic reporting.");

            // AnalogValue: like AnalogOutput, except that DeviceType is "R" and there are no bus,
            // module or channel numbers. The groups go back to "O2" and "O3" numbering.
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.PresentValue, "W", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.Description, "O", true);
            // DeviceType is "R" here, while the input and output object types list it as "O".
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.DeviceType, "R");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.Units, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.PriorityArray, "R");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.RelinquishDefault, "R", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.CovIncrement, "O2", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.TimeDelay, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.NotificationClass, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.HighLimit, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.LowLimit, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.Deadband, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.LimitEnable, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.EventEnable, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.AckedTransitions, "O3");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.NotifyType, "O3", true);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.EventTimeStamps, "O3");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.ActivePriority, "O");
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.RawIoAnalogSignedValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.RawIoAnalogRealValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.RawIoAnalogUnsignedValue, "IO", false);
            AddOptText(BACnetObjectType.AnalogValue, "O2", "This property is required if the object supports COV reporting.");
            AddOptText(BACnetObjectType.AnalogValue, "O3", "These properties are required if the object supports intrinsic reporting.");

            // BinaryInput: Polarity is required and writable. Its text pair, state-count,
            // active-time and intrinsic-reporting properties fall into the groups "O2" to "O5".
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.PresentValue, "R1");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.DeviceType, "O");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.Polarity, "R", true);
            // InactiveText and ActiveText share "O2", so disabling either one disables both, as
            // the "O2" text below requires.
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.InactiveText, "O2", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.ActiveText, "O2", true);
            // The three state-count properties share "O3" and are enabled or disabled as one unit.
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.ChangeOfStateTime, "O3", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.ChangeOfStateCount, "O3", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.TimeOfStateCountReset, "O3", true);
            // ElapsedActiveTime and TimeOfActiveTimeReset share "O4" and switch together.
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.ElapsedActiveTime, "O4", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.TimeOfActiveTimeReset, "O4", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.TimeDelay, "O5", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.NotificationClass, "O5", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.AlarmValue, "O5", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.EventEnable, "O5", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.AckedTransitions, "O5");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.NotifyType, "O5", true);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.EventTimeStamps, "O5");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.IoBusNr, "O");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.IoModuleNr, "O");
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.IoModuleChn, "O");
            // PresentValueBool sits at "IO" with the raw binary values, so disabling any "IO"
            // entry of this type also disables it.
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.PresentValueBool, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.RawIoBinaryBoolValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.RawIoBinaryEnumValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.RawIoWcState, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryInput, BACnetPropertyIdentifier.RawIoECATState, "IO", false);
            // Each help text matches the group numbering used above for this type.
            AddOptText(BACnetObjectType.BinaryInput, "R1", "This property is required to be writable when Out_Of_Service is TRUE.");
            AddOptText(BACnetObjectType.BinaryInput, "O2", "If one of the optional properties Inactive_Text or Active_Text is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryInput, "O3", "If one of the optional properties Change_Of_State_Time, Change_Of_State_Count, or Time_Of_State_Count_Reset is present, then all of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryInput, "O4", "If one of the optional properties Elapsed_Active_Time or Time_Of_Active_Time_Reset is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryInput, "O5", "These properties are required if the object supports intrinsic reporting.");

            // BinaryOutput: same grouping idea as BinaryInput but numbered "O1" to "O4". It adds
            // PriorityArray, RelinquishDefault and the minimum on and off times as standalone "O".
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.PresentValue, "W", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.DeviceType, "O");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.Polarity, "R", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.InactiveText, "O1", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.ActiveText, "O1", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.ChangeOfStateTime, "O2", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.ChangeOfStateCount, "O2", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.TimeOfStateCountReset, "O2", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.ElapsedActiveTime, "O3", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.TimeOfActiveTimeReset, "O3", true);
            // MinimumOfftime and MinimumOntime are plain "O", so each one can be disabled without
            // the other.
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.MinimumOfftime, "O", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.MinimumOntime, "O", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.PriorityArray, "R");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RelinquishDefault, "R", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.TimeDelay, "O4", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.NotificationClass, "O4", true);
            // FeedbackValue belongs to the intrinsic-reporting group "O4" on this type.
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.FeedbackValue, "O4", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.EventEnable, "O4", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.AckedTransitions, "O4");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.NotifyType, "O4", true);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.EventTimeStamps, "O4");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.IoBusNr, "O");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.IoModuleNr, "O");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.IoModuleChn, "O");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.ActivePriority, "O");
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.PresentValueBool, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoBinaryBoolValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoBinaryEnumValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoStateOverride, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoStateOverrideInverted, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoWcState, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoECATState, "IO", false);
            AddOptText(BACnetObjectType.BinaryOutput, "O1", "If one of the optional properties Inactive_Text or Active_Text is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryOutput, "O2", "If one of the optional properties Change_Of_State_Time, Change_Of_State_Count, or Time_Of_State_Count_Reset is present, then all of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryOutput, "O3", "If one of the optional properties Elapsed_Active_Time or Time_Of_Active_Time_Reset is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryOutput, "O4", "These properties are required if the object supports intrinsic reporting.");

            // BinaryValue: DeviceType is "R". Groups are "O2", "O3", "O4" and "O6", and no "O1" or
            // "O5" is used.
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.PresentValue, "W", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.DeviceType, "R");
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.InactiveText, "O2", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.ActiveText, "O2", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.ChangeOfStateTime, "O3", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.ChangeOfStateCount, "O3", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.TimeOfStateCountReset, "O3", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.ElapsedActiveTime, "O4", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.TimeOfActiveTimeReset, "O4", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.MinimumOfftime, "O", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.MinimumOntime, "O", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.PriorityArray, "R");
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.RelinquishDefault, "R", true);
            // On this type, AckedTransitions and EventTimeStamps in "O6" carry a writable true
            // flag, unlike on the other object types.
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.TimeDelay, "O6", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.NotificationClass, "O6", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.AlarmValue, "O6", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.EventEnable, "O6", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.AckedTransitions, "O6", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.NotifyType, "O6", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.EventTimeStamps, "O6", true);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.ActivePriority, "O");
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.PresentValueBool, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.RawIoBinaryBoolValue, "IO", false);
            AddPropOptLevel(BACnetObjectType.BinaryValue, BACnetPropertyIdentifier.RawIoBinaryEnumValue, "IO", false);
            AddOptText(BACnetObjectType.BinaryValue, "O2", "If one of the optional properties Inactive_Text or Active_Text is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryValue, "O3", "If one of the optional properties Change_Of_State_Time, Change_Of_State_Count, or Time_Of_State_Count_Reset is present, then all of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryValue, "O4", "If one of the optional properties Elapsed_Active_Time or Time_Of_Active_Time_Reset is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.BinaryValue, "O6", "These properties are required if the object supports intrinsic reporting.");

            // Calendar: no numbered levels and no help texts, so disabling its one "O" property
            // (Description) affects only that property.
            AddPropOptLevel(BACnetObjectType.Calendar, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Calendar, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.Calendar, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.Calendar, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.Calendar, BACnetPropertyIdentifier.PresentValue, "R");
            // Datelist is required and writable.
            AddPropOptLevel(BACnetObjectType.Calendar, BACnetPropertyIdentifier.Datelist, "R", true);

            // Command: Action and ActionText use the same descriptors as everywhere else, so
            // Command and Loop share Action's registered data type.
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.PresentValue, "W", true);
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.InProcess, "R");
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.AllWritesSuccessful, "R");
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.Action, "R", true);
            AddPropOptLevel(BACnetObjectType.Command, BACnetPropertyIdentifier.ActionText, "O", true);

            // Device: almost everything is "R" or "W". Location, Description and PersistentData
            // are optional, and PersistentData alone forms "O1".
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.SystemStatus, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.VendorName, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.VendorIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ModelName, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.FirmwareRevision, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ApplicationSoftwareVersion, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.Location, "O", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ProtocolVersion, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ProtocolRevision, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ProtocolServicesSupported, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ProtocolObjectTypesSupported, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ObjectList, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.MaxApduLengthAccepted, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.SegmentationSupported, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.MaxSegmentsAccepted, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.LocalTime, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.LocalDate, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.UtcOffset, "R", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.DaylightSavingsStatus, "R", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ApduSegmentTimeout, "R", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ApduTimeout, "R", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.NumberOfAPDURetries, "R", true);
            // TimeSynchronizationRecipients is "W", which IsOptProp does not count as optional.
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.TimeSynchronizationRecipients, "W", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.DeviceAddressBinding, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.DatabaseRevision, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ConfigurationFiles, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.LastRestoreTime, "R");
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.BackupFailureTimeout, "R", true);
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.ActiveCovSubscriptions, "R");
            // PersistentData is the only "O1" member, so the group rule disables only this
            // property.
            AddPropOptLevel(BACnetObjectType.Device, BACnetPropertyIdentifier.PersistentData, "O1", true);
            AddOptText(BACnetObjectType.Device, "O1", "Writable if persistent data is enabled and property value is READY.");

            // File: FileSize is "R1" with a conditional-writability text. RecordCount alone is
            // "O2", and because it is registered without a flag, IsWritable reports it as not
            // writable.
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.FileType, "R");
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.FileSize, "R1", true);
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.ModificationDate, "R");
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.Archive, "W", true);
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.ReadOnly, "R", true);
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.FileAccessMethod, "R");
            AddPropOptLevel(BACnetObjectType.File, BACnetPropertyIdentifier.RecordCount, "O2");
            AddOptText(BACnetObjectType.File, "R1", "If the file size can be changed by writing to the file, and File_Access_Method is STREAM_ACCESS, then this property shall be writable.");
            AddOptText(BACnetObjectType.File, "O2", "This property shall be present only if File_Access_Method is RECORD_ACCESS. If the number of records can be changed by writing to the file, then this property shall be writable.");

            // Group: ListOfGroupMembers is required and writable, and there are no help texts.
            AddPropOptLevel(BACnetObjectType.Group, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Group, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.Group, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.Group, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.Group, BACnetPropertyIdentifier.ListOfGroupMembers, "R", true);
            AddPropOptLevel(BACnetObjectType.Group, BACnetPropertyIdentifier.PresentValue, "R");

            // Loop: three constant and unit pairs form "O1" to "O3", CovIncrement alone is "O4",
            // and "O5" is intrinsic reporting. Disabling ProportionalConstant therefore also
            // disables ProportionalConstantUnits.
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.PresentValue, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.Reliability, "R");
            // OutOfService has no writable flag on Loop, while most other object types register it
            // as writable.
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.OutOfService, "R");
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.UpdateInterval, "O");
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.OutputUnits, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ManipulatedVariableReference, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ControlledVariableReference, "R");
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ControlledVariableValue, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ControlledVariableUnits, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.Setpoint, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.Action, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ProportionalConstant, "O1", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ProportionalConstantUnits, "O1", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.IntegralConstant, "O2", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.IntegralConstantUnits, "O2", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.DerivativeConstant, "O3", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.DerivativeConstantUnits, "O3", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.Bias, "O", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.MaximumOutput, "O", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.MinimumOutput, "O", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.PriorityForWriting, "R", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.CovIncrement, "O4", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.TimeDelay, "O5", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.NotificationClass, "O5", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.ErrorLimit, "O5", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.EventEnable, "O5", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.AckedTransitions, "O5");
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.NotifyType, "O5", true);
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.EventTimeStamps, "O5");
            // Deadband is required on Loop, while on the analog object types it is part of the
            // intrinsic-reporting group.
            AddPropOptLevel(BACnetObjectType.Loop, BACnetPropertyIdentifier.Deadband, "R", true);
            AddOptText(BACnetObjectType.Loop, "O1", "If one of these optional properties is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.Loop, "O2", "If one of these optional properties is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.Loop, "O3", "If one of these optional properties is present, then both of these properties shall be present.");
            AddOptText(BACnetObjectType.Loop, "O4", "This property is required if the object supports COV reporting.");
            AddOptText(BACnetObjectType.Loop, "O5", "These properties are required if the object supports intrinsic reporting.");

            // MultiStateInput: PresentValue is "R1" and writable. The intrinsic-reporting group is
            // "O3", with AlarmValues and FaultValues as members.
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.PresentValue, "R1", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.DeviceType, "O");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.NumberOfStates, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.StateText, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.TimeDelay, "O3", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.NotificationClass, "O3", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.AlarmValues, "O3", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.FaultValues, "O3", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.EventEnable, "O3", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.AckedTransitions, "O3");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.NotifyType, "O3", true);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.EventTimeStamps, "O3");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.IoBusNr, "O");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.IoModuleNr, "O");
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.IoModuleChn, "O");
            // Only the working-counter and EtherCAT-state I/O entries are listed for the
            // multistate object types.
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.RawIoWcState, "IO", false);
            AddPropOptLevel(BACnetObjectType.MultiStateInput, BACnetPropertyIdentifier.RawIoECATState, "IO", false);
            AddOptText(BACnetObjectType.MultiStateInput, "R1", "This property is required to be writable when Out_Of_Service is TRUE.");
            AddOptText(BACnetObjectType.MultiStateInput, "O3", "These properties are required if the object supports intrinsic reporting");

            // MultiStateOutput: PresentValue is "W". DeviceType is "O" and writable. The
            // intrinsic-reporting group is "O1".
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.PresentValue, "W", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.DeviceType, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.NumberOfStates, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.StateText, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.PriorityArray, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.RelinquishDefault, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.TimeDelay, "O1", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.NotificationClass, "O1", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.AlarmValues, "O1", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.FaultValues, "O1", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.EventEnable, "O1", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.AckedTransitions, "O1");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.NotifyType, "O1", true);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.EventTimeStamps, "O1");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.IoBusNr, "O");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.IoModuleNr, "O");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.IoModuleChn, "O");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.ActivePriority, "O");
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.RawIoWcState, "IO", false);
            AddPropOptLevel(BACnetObjectType.MultiStateOutput, BACnetPropertyIdentifier.RawIoECATState, "IO", false);
            AddOptText(BACnetObjectType.MultiStateOutput, "O1", "These properties are required if the object supports intrinsic reporting");

            // NotificationClass: all properties are required. Priority, AckRequired and
            // RecipientList are writable, and there are no help texts.
            AddPropOptLevel(BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.NotificationClass, "R");
            AddPropOptLevel(BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.Priority, "R", true);
            AddPropOptLevel(BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.AckRequired, "R", true);
            AddPropOptLevel(BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.RecipientList, "R", true);

            // Program: ReasonForHalt and DescriptionOfHalt share "O1" and switch together.
            // SetProgramReadyState is "IO" with writable true, unlike the other "IO" entries.
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.ProgramState, "R");
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.ProgramChange, "W", true);
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.ReasonForHalt, "O1");
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.DescriptionOfHalt, "O1", true);
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.ProgramLocation, "R", true);
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.InstanceOf, "R", true);
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.OutOfService, "R", true);
            // As the only "IO" entry on Program, disabling it through the group rule affects
            // nothing else.
            AddPropOptLevel(BACnetObjectType.Program, BACnetPropertyIdentifier.SetProgramReadyState, "IO", true);
            AddOptText(BACnetObjectType.Program, "O1", "If one of the optional properties Reason_For_Halt or Description_Of_Halt is present, then both of these properties shall be present.");

            // Schedule: WeeklySchedule and ExceptionSchedule share "O1". DisableProperty handles
            // them specially so at least one stays enabled. The five typed present values form the
            // "IO" group.
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.PresentValue, "R");
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.StatusFlags, "R");
            // Description is "O" here without a writable flag, while the other object types mark
            // it writable.
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.Description, "O");
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.EffectivePeriod, "R", true);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.WeeklySchedule, "O1", true);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.ExceptionSchedule, "O1", true);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.ListOfObjectPropertyRefs, "R", true);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.PriorityForWriting, "R", true);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.ScheduleDefault, "R", true);
            // The five typed present-value entries share "IO", so disabling one of them disables
            // all five.
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.PresentValueBool, "IO", false);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.PresentValueEnumerated, "IO", false);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.PresentValueReal, "IO", false);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.PresentValueSigned, "IO", false);
            AddPropOptLevel(BACnetObjectType.Schedule, BACnetPropertyIdentifier.PresentValueUnsigned, "IO", false);
            AddOptText(BACnetObjectType.Schedule, "O1", "At least one of these properties is required.");

            // MultiStateValue: like MultiStateOutput, but with intrinsic reporting at "O4".
            // IoBusNr is "O" with writable true, and no module or channel numbers are listed.
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.PresentValue, "W", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.DeviceType, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.NumberOfStates, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.StateText, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.PriorityArray, "R");
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.RelinquishDefault, "R", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.TimeDelay, "O4", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.NotificationClass, "O4", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.AlarmValues, "O4", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.FaultValues, "O4", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.EventEnable, "O4", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.AckedTransitions, "O4");
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.NotifyType, "O4", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.EventTimeStamps, "O4");
            // IoBusNr is writable only on this object type; elsewhere it is registered without a
            // flag.
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.IoBusNr, "O", true);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.ActivePriority, "O");
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.RawIoWcState, "IO", false);
            AddPropOptLevel(BACnetObjectType.MultiStateValue, BACnetPropertyIdentifier.RawIoECATState, "IO", false);
            AddOptText(BACnetObjectType.MultiStateValue, "O4", "These properties are required if the object supports intrinsic reporting");

            // TrendLog: log control properties are "W". NotificationThreshold,
            // RecordsSinceNotification, LastNotifyRecord and the reporting properties share "O3".
            // The type has no help texts, so GetOptLvlTexts returns none of its own.
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.LogEnable, "W", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.StartTime, "W", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.StopTime, "W", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.LogDeviceObjectProperty, "R", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.LogInterval, "W", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.CovResubscriptionInterval, "O", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.ClientCovIncrement, "O", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.StopWhenFull, "R", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.BufferSize, "R");
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.LogBuffer, "R", true);
            // RecordCount is "W" and writable on TrendLog, while on File the same identifier is
            // "O2" without a flag.
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.RecordCount, "W", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.TotalRecordCount, "R");
            // All eight "O3" properties, from NotificationThreshold down to EventTimeStamps, are
            // disabled together when any one of them is disabled.
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.NotificationThreshold, "O3", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.RecordsSinceNotification, "O3");
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.LastNotifyRecord, "O3");
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.EventState, "R", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.NotificationClass, "O3", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.EventEnable, "O3", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.AckedTransitions, "O3");
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.NotifyType, "O3", true);
            AddPropOptLevel(BACnetObjectType.TrendLog, BACnetPropertyIdentifier.EventTimeStamps, "O3");

            // Accumulator: Scale, Units and MaxPresValue are required and writable. Prescale is a
            // standalone "O", and there are no help texts.
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.ObjectIdentifier, "R");
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.ObjectName, "R", true);
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.ObjectType, "R");
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.PresentValue, "R");
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.Description, "O", true);
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.DeviceType, "O", true);
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.StatusFlags, "R");
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.EventState, "R");
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.Reliability, "R");
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.OutOfService, "R", true);
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.Scale, "R", true);
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.Units, "R", true);
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.Prescale, "O", true);
            // MaxPresValue is "R" here, while the analog object types list it as optional "O".
            AddPropOptLevel(BACnetObjectType.Accumulator, BACnetPropertyIdentifier.MaxPresValue, "R", true);
        }
    }
}
