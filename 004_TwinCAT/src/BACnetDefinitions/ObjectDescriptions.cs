/*
 * Maps BACnet object types to the property identifiers that apply to them, in two independent sets
 * of tables. The online tables are built once by the static constructor, which copies each static
 * array into a list keyed by object type. SupportedOnlineProps hands those lists out and falls
 * back to a list of every enum value for types with no entry. The offline tables start empty, or,
 * for remote objects, with a two-entry default. UpdateSupportedOfflineProps fills them from an
 * XmlDocument, keeping parameter names that carry a fixed prefix and dropping any id reported by
 * PropertyDescriptions.GetOptPropCfg; a non-remote type must be stored this way before
 * SupportedOfflineProps is asked for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace BACnetDefinitions
{
    /// <summary>
    /// Every field is static and the static constructor fills them before first use, so no instance
    /// is needed for any member shown.
    /// </summary>
    public class ObjectDescriptions
    {
        /// <summary>
        /// Property set for AnalogInput objects. Beside the standard analog input properties it
        /// lists the three RawIo analog values, RawIoECATState, RawIoStatus, RawIoWcState and
        /// IoBusNr. Unlike the output and value sets it carries UpdateInterval and has no
        /// PriorityArray or RelinquishDefault. The static constructor copies it into a list, and
        /// that list's order is the order SupportedOnlineProps returns.
        /// </summary>
        private static BACnetPropertyIdentifier[] AnalogInput = { 
            BACnetPropertyIdentifier.ObjectIdentifier, 
            BACnetPropertyIdentifier.ObjectName,
            BACnetPropertyIdentifier.ObjectType, 
            BACnetPropertyIdentifier.PresentValue, 
            BACnetPropertyIdentifier.Description, 
            BACnetPropertyIdentifier.DeviceType,
            BACnetPropertyIdentifier.StatusFlags,
            BACnetPropertyIdentifier.EventState, 
            BACnetPropertyIdentifier.Reliability, 
            BACnetPropertyIdentifier.OutOfService, 
            BACnetPropertyIdentifier.UpdateInterval, 
            BACnetPropertyIdentifier.Units,
            BACnetPropertyIdentifier.MinPresValue, 
            BACnetPropertyIdentifier.MaxPresValue, 
            BACnetPropertyIdentifier.Resolution,
            BACnetPropertyIdentifier.ScaleOffset,
            BACnetPropertyIdentifier.CovIncrement, 
            BACnetPropertyIdentifier.TimeDelay, 
            BACnetPropertyIdentifier.NotificationClass, 
            BACnetPropertyIdentifier.HighLimit,
            BACnetPropertyIdentifier.LowLimit, 
            BACnetPropertyIdentifier.Deadband, 
            BACnetPropertyIdentifier.LimitEnable, 
            BACnetPropertyIdentifier.EventEnable, 
            BACnetPropertyIdentifier.AckedTransitions,
            BACnetPropertyIdentifier.NotifyType, 
            BACnetPropertyIdentifier.EventTimeStamps,
            BACnetPropertyIdentifier.RawIoAnalogSignedValue,
            BACnetPropertyIdentifier.RawIoAnalogRealValue,
            BACnetPropertyIdentifier.RawIoAnalogUnsignedValue,
            BACnetPropertyIdentifier.RawIoECATState,
            BACnetPropertyIdentifier.RawIoStatus,
            BACnetPropertyIdentifier.RawIoWcState,
            BACnetPropertyIdentifier.IoBusNr
        };

        /// <summary>
        /// Property set for AnalogOutput objects. Compared with AnalogInput it adds PriorityArray
        /// and RelinquishDefault and drops UpdateInterval, RawIoECATState and RawIoStatus. It also
        /// adds RawIoStateOverride and RawIoStateOverrideInverted.
        /// </summary>
        private static BACnetPropertyIdentifier[] AnalogOutput ={ 
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.PresentValue, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.DeviceType,
                BACnetPropertyIdentifier.StatusFlags,
                BACnetPropertyIdentifier.EventState, 
                BACnetPropertyIdentifier.Reliability, 
                BACnetPropertyIdentifier.OutOfService, 
                BACnetPropertyIdentifier.Units, 
                BACnetPropertyIdentifier.MinPresValue, 
                BACnetPropertyIdentifier.MaxPresValue, 
                BACnetPropertyIdentifier.Resolution,
                BACnetPropertyIdentifier.ScaleOffset,
                BACnetPropertyIdentifier.PriorityArray, 
                BACnetPropertyIdentifier.RelinquishDefault, 
                BACnetPropertyIdentifier.CovIncrement, 
                BACnetPropertyIdentifier.TimeDelay, 
                BACnetPropertyIdentifier.NotificationClass, 
                BACnetPropertyIdentifier.HighLimit,
                BACnetPropertyIdentifier.LowLimit, 
                BACnetPropertyIdentifier.Deadband, 
                BACnetPropertyIdentifier.LimitEnable, 
                BACnetPropertyIdentifier.EventEnable, 
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType, 
                BACnetPropertyIdentifier.EventTimeStamps,
                BACnetPropertyIdentifier.RawIoAnalogSignedValue,
                BACnetPropertyIdentifier.RawIoAnalogRealValue,
                BACnetPropertyIdentifier.RawIoAnalogUnsignedValue,
                BACnetPropertyIdentifier.RawIoStateOverride,
                BACnetPropertyIdentifier.RawIoStateOverrideInverted,
                BACnetPropertyIdentifier.RawIoWcState,
                BACnetPropertyIdentifier.IoBusNr
            };

        /// <summary>
        /// Property set for AnalogValue objects. It has PriorityArray and RelinquishDefault like
        /// AnalogOutput, but no MinPresValue, MaxPresValue, Resolution or ScaleOffset. Of the RawIo
        /// entries it keeps only the three analog values, with no RawIoWcState, RawIoECATState or
        /// IoBusNr.
        /// </summary>
        private static BACnetPropertyIdentifier[] AnalogValue = {
                BACnetPropertyIdentifier.ObjectIdentifier,
                BACnetPropertyIdentifier.ObjectName,
                BACnetPropertyIdentifier.ObjectType,
                BACnetPropertyIdentifier.PresentValue,
                BACnetPropertyIdentifier.Description,
                BACnetPropertyIdentifier.DeviceType,
                BACnetPropertyIdentifier.StatusFlags,
                BACnetPropertyIdentifier.EventState,
                BACnetPropertyIdentifier.Reliability,
                BACnetPropertyIdentifier.OutOfService,
                BACnetPropertyIdentifier.Units,
                BACnetPropertyIdentifier.PriorityArray,
                BACnetPropertyIdentifier.RelinquishDefault,
                BACnetPropertyIdentifier.CovIncrement,
                BACnetPropertyIdentifier.TimeDelay,
                BACnetPropertyIdentifier.NotificationClass,
                BACnetPropertyIdentifier.HighLimit,
                BACnetPropertyIdentifier.LowLimit,
                BACnetPropertyIdentifier.Deadband,
                BACnetPropertyIdentifier.LimitEnable,
                BACnetPropertyIdentifier.EventEnable,
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType,
                BACnetPropertyIdentifier.EventTimeStamps,
                BACnetPropertyIdentifier.RawIoAnalogSignedValue,
                BACnetPropertyIdentifier.RawIoAnalogRealValue,
                BACnetPropertyIdentifier.RawIoAnalogUnsignedValue
            };

        /// <summary>
        /// Property set for Averaging objects. It has no PresentValue; instead it lists minimum,
        /// maximum, average and variance values with their timestamps, the attempted and valid
        /// sample counters, the referenced property and the window interval and sample count.
        /// </summary>
        private static BACnetPropertyIdentifier[] Averaging = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.MinimumValue, 
                BACnetPropertyIdentifier.MinimumValueTimestamp, 
                BACnetPropertyIdentifier.AverageValue, 
                BACnetPropertyIdentifier.VarianceValue, 
                BACnetPropertyIdentifier.MaximumValue, 
                BACnetPropertyIdentifier.MaximumValueTimestamp, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.AttemptedSamples, 
                BACnetPropertyIdentifier.ValidSamples, 
                BACnetPropertyIdentifier.ObjectPropertyReference, 
                BACnetPropertyIdentifier.WindowInterval, 
                BACnetPropertyIdentifier.WindowSamples
            };

        /// <summary>
        /// Property set for BinaryInput objects. It lists both PresentValue and PresentValueBool,
        /// Polarity, the inactive and active texts, and the change-of-state and active-time
        /// counters with their reset times. It also has AlarmValue, the RawIo binary bool and enum
        /// values, RawIoWcState, RawIoECATState and IoBusNr.
        /// </summary>
        private static BACnetPropertyIdentifier[] BinaryInput = { 
            BACnetPropertyIdentifier.ObjectIdentifier, 
            BACnetPropertyIdentifier.ObjectName, 
            BACnetPropertyIdentifier.ObjectType, 
            BACnetPropertyIdentifier.PresentValue, 
            BACnetPropertyIdentifier.PresentValueBool,
            BACnetPropertyIdentifier.Description, 
            BACnetPropertyIdentifier.DeviceType,
            BACnetPropertyIdentifier.StatusFlags,
            BACnetPropertyIdentifier.EventState, 
            BACnetPropertyIdentifier.Reliability, 
            BACnetPropertyIdentifier.OutOfService, 
            BACnetPropertyIdentifier.Polarity, 
            BACnetPropertyIdentifier.InactiveText, 
            BACnetPropertyIdentifier.ActiveText, 
            BACnetPropertyIdentifier.ChangeOfStateTime, 
            BACnetPropertyIdentifier.ChangeOfStateCount,
            BACnetPropertyIdentifier.TimeOfStateCountReset, 
            BACnetPropertyIdentifier.ElapsedActiveTime,
            BACnetPropertyIdentifier.TimeOfActiveTimeReset, 
            BACnetPropertyIdentifier.TimeDelay, 
            BACnetPropertyIdentifier.NotificationClass,
            BACnetPropertyIdentifier.AlarmValue, 
            BACnetPropertyIdentifier.EventEnable, 
            BACnetPropertyIdentifier.AckedTransitions,
            BACnetPropertyIdentifier.NotifyType, 
            BACnetPropertyIdentifier.EventTimeStamps,
            BACnetPropertyIdentifier.RawIoBinaryBoolValue,
            BACnetPropertyIdentifier.RawIoBinaryEnumValue,
            BACnetPropertyIdentifier.RawIoWcState,
            BACnetPropertyIdentifier.RawIoECATState,
            BACnetPropertyIdentifier.IoBusNr
        };

        /// <summary>
        /// Property set for BinaryOutput objects. Relative to BinaryInput it adds MinimumOfftime,
        /// MinimumOntime, PriorityArray and RelinquishDefault, and it has FeedbackValue where the
        /// input has AlarmValue. It also adds RawIoStateOverride and RawIoStateOverrideInverted.
        /// </summary>
        private static BACnetPropertyIdentifier[] BinaryOutput = { 
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.PresentValue, 
                BACnetPropertyIdentifier.PresentValueBool, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.DeviceType,
                BACnetPropertyIdentifier.StatusFlags,
                BACnetPropertyIdentifier.EventState, 
                BACnetPropertyIdentifier.Reliability, 
                BACnetPropertyIdentifier.OutOfService, 
                BACnetPropertyIdentifier.Polarity, 
                BACnetPropertyIdentifier.InactiveText, 
                BACnetPropertyIdentifier.ActiveText, 
                BACnetPropertyIdentifier.ChangeOfStateTime, 
                BACnetPropertyIdentifier.ChangeOfStateCount,
                BACnetPropertyIdentifier.TimeOfStateCountReset, 
                BACnetPropertyIdentifier.ElapsedActiveTime,
                BACnetPropertyIdentifier.TimeOfActiveTimeReset, 
                BACnetPropertyIdentifier.MinimumOfftime, 
                BACnetPropertyIdentifier.MinimumOntime, 
                BACnetPropertyIdentifier.PriorityArray, 
                BACnetPropertyIdentifier.RelinquishDefault, 
                BACnetPropertyIdentifier.TimeDelay, 
                BACnetPropertyIdentifier.NotificationClass,
                BACnetPropertyIdentifier.FeedbackValue, 
                BACnetPropertyIdentifier.EventEnable, 
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType, 
                BACnetPropertyIdentifier.EventTimeStamps,
                BACnetPropertyIdentifier.RawIoBinaryBoolValue,
                BACnetPropertyIdentifier.RawIoBinaryEnumValue,
                BACnetPropertyIdentifier.RawIoStateOverride,
                BACnetPropertyIdentifier.RawIoStateOverrideInverted,
                BACnetPropertyIdentifier.RawIoWcState,
                BACnetPropertyIdentifier.RawIoECATState,
                BACnetPropertyIdentifier.IoBusNr
            };

        /// <summary>
        /// Property set for BinaryValue objects. It has the priority and minimum on/off entries of
        /// BinaryOutput but no Polarity, and it uses AlarmValue rather than FeedbackValue. Of the
        /// RawIo entries it keeps only the binary bool and enum values, without RawIoWcState,
        /// RawIoECATState or IoBusNr.
        /// </summary>
        private static BACnetPropertyIdentifier[] BinaryValue = {
            BACnetPropertyIdentifier.ObjectIdentifier, 
            BACnetPropertyIdentifier.ObjectName, 
            BACnetPropertyIdentifier.ObjectType, 
            BACnetPropertyIdentifier.PresentValue,
            BACnetPropertyIdentifier.PresentValueBool,
            BACnetPropertyIdentifier.Description, 
            BACnetPropertyIdentifier.DeviceType,
            BACnetPropertyIdentifier.StatusFlags,
            BACnetPropertyIdentifier.EventState, 
            BACnetPropertyIdentifier.Reliability, 
            BACnetPropertyIdentifier.OutOfService, 
            BACnetPropertyIdentifier.InactiveText, 
            BACnetPropertyIdentifier.ActiveText, 
            BACnetPropertyIdentifier.ChangeOfStateTime, 
            BACnetPropertyIdentifier.ChangeOfStateCount,
            BACnetPropertyIdentifier.TimeOfStateCountReset, 
            BACnetPropertyIdentifier.ElapsedActiveTime,
            BACnetPropertyIdentifier.TimeOfActiveTimeReset, 
            BACnetPropertyIdentifier.MinimumOfftime, 
            BACnetPropertyIdentifier.MinimumOntime, 
            BACnetPropertyIdentifier.PriorityArray, 
            BACnetPropertyIdentifier.RelinquishDefault, 
            BACnetPropertyIdentifier.TimeDelay, 
            BACnetPropertyIdentifier.NotificationClass,
            BACnetPropertyIdentifier.AlarmValue, 
            BACnetPropertyIdentifier.EventEnable, 
            BACnetPropertyIdentifier.AckedTransitions,
            BACnetPropertyIdentifier.NotifyType, 
            BACnetPropertyIdentifier.EventTimeStamps,
            BACnetPropertyIdentifier.RawIoBinaryBoolValue,
            BACnetPropertyIdentifier.RawIoBinaryEnumValue
        };

        /// <summary>
        /// Property set for Calendar objects: the identity entries, Description, PresentValue and
        /// Datelist.
        /// </summary>
        private static BACnetPropertyIdentifier[] Calendar = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.PresentValue, 
                BACnetPropertyIdentifier.Datelist
            };

        /// <summary>
        /// Property set for Command objects: the identity entries, Description, PresentValue,
        /// InProcess, AllWritesSuccessful, Action and ActionText.
        /// </summary>
        private static BACnetPropertyIdentifier[] Command = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.PresentValue, 
                BACnetPropertyIdentifier.InProcess, 
                BACnetPropertyIdentifier.AllWritesSuccessful, 
                BACnetPropertyIdentifier.Action, 
                BACnetPropertyIdentifier.ActionText
            };

        /// <summary>
        /// Property set for the Device object. It has no PresentValue and covers vendor and model
        /// data, protocol support, the object list, APDU and segmentation limits, and local time
        /// and date. It also holds session keys, time-sync recipients, backup and restore fields,
        /// active COV subscriptions and PersistentData.
        /// </summary>
        private static BACnetPropertyIdentifier[] Device = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.SystemStatus, 
                BACnetPropertyIdentifier.VendorName, 
                BACnetPropertyIdentifier.VendorIdentifier, 
                BACnetPropertyIdentifier.ModelName, 
                BACnetPropertyIdentifier.FirmwareRevision, 
                BACnetPropertyIdentifier.ApplicationSoftwareVersion, 
                BACnetPropertyIdentifier.Location, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.ProtocolVersion, 
                BACnetPropertyIdentifier.ProtocolRevision, 
                BACnetPropertyIdentifier.ProtocolServicesSupported, 
                BACnetPropertyIdentifier.ProtocolObjectTypesSupported, 
                BACnetPropertyIdentifier.ObjectList, 
                BACnetPropertyIdentifier.MaxApduLengthAccepted, 
                BACnetPropertyIdentifier.SegmentationSupported, 
                BACnetPropertyIdentifier.MaxSegmentsAccepted, 
                BACnetPropertyIdentifier.VtClassesSupported, 
                BACnetPropertyIdentifier.ActiveVtSessions, 
                BACnetPropertyIdentifier.LocalTime, 
                BACnetPropertyIdentifier.LocalDate, 
                BACnetPropertyIdentifier.UtcOffset, 
                BACnetPropertyIdentifier.DaylightSavingsStatus, 
                BACnetPropertyIdentifier.ApduSegmentTimeout, 
                BACnetPropertyIdentifier.ApduTimeout, 
                BACnetPropertyIdentifier.NumberOfAPDURetries, 
                BACnetPropertyIdentifier.ListOfSessionKeys, 
                BACnetPropertyIdentifier.TimeSynchronizationRecipients, 
                BACnetPropertyIdentifier.MaxMaster, 
                BACnetPropertyIdentifier.MaxInfoFrames, 
                BACnetPropertyIdentifier.DeviceAddressBinding, 
                BACnetPropertyIdentifier.DatabaseRevision, 
                BACnetPropertyIdentifier.ConfigurationFiles,  
                BACnetPropertyIdentifier.LastRestoreTime, 
                BACnetPropertyIdentifier.BackupFailureTimeout,
                BACnetPropertyIdentifier.ActiveCovSubscriptions, 
                BACnetPropertyIdentifier.PersistentData 
            };

        /// <summary>
        /// Property set registered under BACnetObjectType.EventEnrollment; the field name is
        /// shorter than the enum member it is stored under. It has no PresentValue and centres on
        /// event type, parameters, the referenced property and notification recipients.
        /// </summary>
        private static BACnetPropertyIdentifier[] EventEnroll = {
                BACnetPropertyIdentifier.ObjectIdentifier,
                BACnetPropertyIdentifier.ObjectName,
                BACnetPropertyIdentifier.ObjectType,
                BACnetPropertyIdentifier.Description,
                BACnetPropertyIdentifier.EventType,
                BACnetPropertyIdentifier.NotifyType,
                BACnetPropertyIdentifier.EventParameters,
                BACnetPropertyIdentifier.ObjectPropertyReference,
                BACnetPropertyIdentifier.EventState,
                BACnetPropertyIdentifier.EventEnable,
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotificationClass,
                BACnetPropertyIdentifier.Recipient,
                BACnetPropertyIdentifier.ProcessIdentifier,
                BACnetPropertyIdentifier.Priority,
                BACnetPropertyIdentifier.IssueConfirmedNotifications,
                BACnetPropertyIdentifier.EventTimeStamps
            };

        /// <summary>
        /// Property set for File objects. It includes file type, size, modification date, the
        /// archive and read-only flags, access method and RecordCount.
        /// </summary>
        private static BACnetPropertyIdentifier[] File = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.FileType,
                BACnetPropertyIdentifier.FileSize, 
                BACnetPropertyIdentifier.ModificationDate, 
                BACnetPropertyIdentifier.Archive, 
                BACnetPropertyIdentifier.ReadOnly, 
                BACnetPropertyIdentifier.FileAccessMethod, 
                BACnetPropertyIdentifier.RecordCount
            };

        /// <summary>
        /// Property set for Group objects: the identity entries, Description, ListOfGroupMembers
        /// and PresentValue.
        /// </summary>
        private static BACnetPropertyIdentifier[] Group = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.Description,
                BACnetPropertyIdentifier.ListOfGroupMembers,
                BACnetPropertyIdentifier.PresentValue
            };

        /// <summary>
        /// Property set for LifeSafetyPoint objects. Its first 24 entries match LifeSafetyZone in
        /// the same order; it then lists Setting, DirectReading and Units before MemberOf.
        /// </summary>
        private static BACnetPropertyIdentifier[] LifeSafetyPoint = {
                BACnetPropertyIdentifier.ObjectIdentifier,
                BACnetPropertyIdentifier.ObjectName,
                BACnetPropertyIdentifier.ObjectType,
                BACnetPropertyIdentifier.PresentValue,
                BACnetPropertyIdentifier.TrackingValue,
                BACnetPropertyIdentifier.Description,
                BACnetPropertyIdentifier.DeviceType,
                BACnetPropertyIdentifier.StatusFlags,
                BACnetPropertyIdentifier.EventState,
                BACnetPropertyIdentifier.Reliability,
                BACnetPropertyIdentifier.OutOfService,
                BACnetPropertyIdentifier.Mode,
                BACnetPropertyIdentifier.TimeDelay,
                BACnetPropertyIdentifier.NotificationClass,
                BACnetPropertyIdentifier.LifeSafetyAlarmValues,
                BACnetPropertyIdentifier.AlarmValues,
                BACnetPropertyIdentifier.FaultValues,
                BACnetPropertyIdentifier.EventEnable,
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType,
                BACnetPropertyIdentifier.EventTimeStamps,
                BACnetPropertyIdentifier.Silenced,
                BACnetPropertyIdentifier.OperationExpected,
                BACnetPropertyIdentifier.MaintenanceRequired,
                BACnetPropertyIdentifier.Setting,
                BACnetPropertyIdentifier.DirectReading,
                BACnetPropertyIdentifier.Units,
                BACnetPropertyIdentifier.MemberOf
            };

        /// <summary>
        /// Property set for LifeSafetyZone objects. After the entries shared with LifeSafetyPoint
        /// it lists ZoneMembers and MemberOf.
        /// </summary>
        private static BACnetPropertyIdentifier[] LifeSafetyZone = {
                BACnetPropertyIdentifier.ObjectIdentifier,
                BACnetPropertyIdentifier.ObjectName,
                BACnetPropertyIdentifier.ObjectType,
                BACnetPropertyIdentifier.PresentValue,
                BACnetPropertyIdentifier.TrackingValue,
                BACnetPropertyIdentifier.Description,
                BACnetPropertyIdentifier.DeviceType,
                BACnetPropertyIdentifier.StatusFlags,
                BACnetPropertyIdentifier.EventState,
                BACnetPropertyIdentifier.Reliability,
                BACnetPropertyIdentifier.OutOfService,
                BACnetPropertyIdentifier.Mode,
                BACnetPropertyIdentifier.TimeDelay,
                BACnetPropertyIdentifier.NotificationClass,
                BACnetPropertyIdentifier.LifeSafetyAlarmValues,
                BACnetPropertyIdentifier.AlarmValues,
                BACnetPropertyIdentifier.FaultValues,
                BACnetPropertyIdentifier.EventEnable,
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType,
                BACnetPropertyIdentifier.EventTimeStamps,
                BACnetPropertyIdentifier.Silenced,
                BACnetPropertyIdentifier.OperationExpected,
                BACnetPropertyIdentifier.MaintenanceRequired,
                BACnetPropertyIdentifier.ZoneMembers,
                BACnetPropertyIdentifier.MemberOf
            };

        /// <summary>
        /// Property set for Loop objects. It holds the manipulated and controlled variable
        /// references, the setpoint, and the proportional, integral and derivative constants each
        /// with its units. It also has bias, output limits, PriorityForWriting, ErrorLimit and
        /// Deadband beside the usual status and event entries.
        /// </summary>
        private static BACnetPropertyIdentifier[] Loop = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.PresentValue, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.StatusFlags,
                BACnetPropertyIdentifier.EventState, 
                BACnetPropertyIdentifier.Reliability, 
                BACnetPropertyIdentifier.OutOfService, 
                BACnetPropertyIdentifier.UpdateInterval, 
                BACnetPropertyIdentifier.OutputUnits, 
                BACnetPropertyIdentifier.ManipulatedVariableReference, 
                BACnetPropertyIdentifier.ControlledVariableReference, 
                BACnetPropertyIdentifier.ControlledVariableValue, 
                BACnetPropertyIdentifier.ControlledVariableUnits, 
                BACnetPropertyIdentifier.Setpoint, 
                BACnetPropertyIdentifier.Action, 
                BACnetPropertyIdentifier.ProportionalConstant, 
                BACnetPropertyIdentifier.ProportionalConstantUnits, 
                BACnetPropertyIdentifier.IntegralConstant, 
                BACnetPropertyIdentifier.IntegralConstantUnits, 
                BACnetPropertyIdentifier.DerivativeConstant, 
                BACnetPropertyIdentifier.DerivativeConstantUnits, 
                BACnetPropertyIdentifier.Bias, 
                BACnetPropertyIdentifier.MaximumOutput,
                BACnetPropertyIdentifier.MinimumOutput, 
                BACnetPropertyIdentifier.PriorityForWriting, 
                BACnetPropertyIdentifier.CovIncrement, 
                BACnetPropertyIdentifier.TimeDelay, 
                BACnetPropertyIdentifier.NotificationClass, 
                BACnetPropertyIdentifier.ErrorLimit,
                BACnetPropertyIdentifier.EventEnable, 
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType, 
                BACnetPropertyIdentifier.EventTimeStamps, 
                BACnetPropertyIdentifier.Deadband
            };

        /// <summary>
        /// Property set stored under MultiStateInput. It has NumberOfStates, StateText, alarm and
        /// fault values, RawIoWcState, RawIoECATState and IoBusNr, but no priority entries.
        /// </summary>
        private static BACnetPropertyIdentifier[] MultiStateIn = {
            BACnetPropertyIdentifier.ObjectIdentifier, 
            BACnetPropertyIdentifier.ObjectName, 
            BACnetPropertyIdentifier.ObjectType, 
            BACnetPropertyIdentifier.PresentValue,
            BACnetPropertyIdentifier.Description,
            BACnetPropertyIdentifier.DeviceType,
            BACnetPropertyIdentifier.StatusFlags,
            BACnetPropertyIdentifier.EventState,
            BACnetPropertyIdentifier.Reliability,
            BACnetPropertyIdentifier.OutOfService,
            BACnetPropertyIdentifier.NumberOfStates,
            BACnetPropertyIdentifier.StateText,
            BACnetPropertyIdentifier.TimeDelay,
            BACnetPropertyIdentifier.NotificationClass,
            BACnetPropertyIdentifier.AlarmValues,
            BACnetPropertyIdentifier.FaultValues,
            BACnetPropertyIdentifier.EventEnable,
            BACnetPropertyIdentifier.AckedTransitions,
            BACnetPropertyIdentifier.NotifyType,
            BACnetPropertyIdentifier.EventTimeStamps,
            BACnetPropertyIdentifier.RawIoWcState,
            BACnetPropertyIdentifier.RawIoECATState,
            BACnetPropertyIdentifier.IoBusNr
        };

        /// <summary>
        /// Property set stored under both MultiStateOutput and MultiStateValue; it is MultiStateIn
        /// plus PriorityArray and RelinquishDefault after StateText. The static constructor wraps
        /// it in a new list for each key, so the two registered lists are separate objects and
        /// changing one leaves the other as it is.
        /// </summary>
        private static BACnetPropertyIdentifier[] MultiStateOut = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.PresentValue,
                BACnetPropertyIdentifier.Description,
                BACnetPropertyIdentifier.DeviceType,
                BACnetPropertyIdentifier.StatusFlags,
                BACnetPropertyIdentifier.EventState,
                BACnetPropertyIdentifier.Reliability,
                BACnetPropertyIdentifier.OutOfService,
                BACnetPropertyIdentifier.NumberOfStates,
                BACnetPropertyIdentifier.StateText,
                BACnetPropertyIdentifier.PriorityArray,
                BACnetPropertyIdentifier.RelinquishDefault,
                BACnetPropertyIdentifier.TimeDelay,
                BACnetPropertyIdentifier.NotificationClass,
                BACnetPropertyIdentifier.AlarmValues,
                BACnetPropertyIdentifier.FaultValues,
                BACnetPropertyIdentifier.EventEnable,
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType,
                BACnetPropertyIdentifier.EventTimeStamps,
                BACnetPropertyIdentifier.RawIoWcState,
                BACnetPropertyIdentifier.RawIoECATState,
                BACnetPropertyIdentifier.IoBusNr
            };

        /// <summary>
        /// Property set for NotificationClass objects: the identity entries, Description,
        /// NotificationClass, Priority, AckRequired and RecipientList.
        /// </summary>
        private static BACnetPropertyIdentifier[] NotifyClass = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.NotificationClass, 
                BACnetPropertyIdentifier.Priority, 
                BACnetPropertyIdentifier.AckRequired, 
                BACnetPropertyIdentifier.RecipientList
            };

        /// <summary>
        /// Property set for Program objects. It covers program state and change requests, halt
        /// reason and description, location, InstanceOf, the status entries and
        /// SetProgramReadyState.
        /// </summary>
        private static BACnetPropertyIdentifier[] Program = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.ProgramState, 
                BACnetPropertyIdentifier.ProgramChange, 
                BACnetPropertyIdentifier.ReasonForHalt, 
                BACnetPropertyIdentifier.DescriptionOfHalt, 
                BACnetPropertyIdentifier.ProgramLocation, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.InstanceOf, 
                BACnetPropertyIdentifier.StatusFlags, 
                BACnetPropertyIdentifier.Reliability, 
                BACnetPropertyIdentifier.OutOfService, 
                BACnetPropertyIdentifier.SetProgramReadyState
            };

        /// <summary>
        /// Property set for Schedule objects. Beside PresentValue it lists the typed
        /// PresentValueBool, PresentValueEnumerated, PresentValueReal, PresentValueSigned and
        /// PresentValueUnsigned entries. It also has the effective period, the weekly and exception
        /// schedules, the referenced object properties, PriorityForWriting and ScheduleDefault.
        /// </summary>
        private static BACnetPropertyIdentifier[] Schedule = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.PresentValue, 
                BACnetPropertyIdentifier.OutOfService, 
                BACnetPropertyIdentifier.Reliability, 
                BACnetPropertyIdentifier.StatusFlags, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.EffectivePeriod, 
                BACnetPropertyIdentifier.WeeklySchedule, 
                BACnetPropertyIdentifier.ExceptionSchedule, 
                BACnetPropertyIdentifier.ListOfObjectPropertyRefs, 
                BACnetPropertyIdentifier.PriorityForWriting, 
                BACnetPropertyIdentifier.ScheduleDefault, 
                BACnetPropertyIdentifier.PresentValueBool,
                BACnetPropertyIdentifier.PresentValueEnumerated,
                BACnetPropertyIdentifier.PresentValueReal,
                BACnetPropertyIdentifier.PresentValueSigned,
                BACnetPropertyIdentifier.PresentValueUnsigned
            };

        /// <summary>
        /// Property set for TrendLog objects. It covers logging control and start/stop times, the
        /// logged property and interval, COV resubscription and client increment, and buffer size
        /// and contents. It also has the record counters, the notification threshold fields and the
        /// event entries.
        /// </summary>
        private static BACnetPropertyIdentifier[] TrendLog = {
                BACnetPropertyIdentifier.ObjectIdentifier, 
                BACnetPropertyIdentifier.ObjectName, 
                BACnetPropertyIdentifier.ObjectType, 
                BACnetPropertyIdentifier.Description, 
                BACnetPropertyIdentifier.LogEnable, 
                BACnetPropertyIdentifier.StartTime, 
                BACnetPropertyIdentifier.StopTime, 
                BACnetPropertyIdentifier.LogDeviceObjectProperty,
                BACnetPropertyIdentifier.LogInterval, 
                BACnetPropertyIdentifier.CovResubscriptionInterval, 
                BACnetPropertyIdentifier.ClientCovIncrement, 
                BACnetPropertyIdentifier.StopWhenFull, 
                BACnetPropertyIdentifier.BufferSize, 
                BACnetPropertyIdentifier.LogBuffer, 
                BACnetPropertyIdentifier.RecordCount, 
                BACnetPropertyIdentifier.TotalRecordCount, 
                BACnetPropertyIdentifier.NotificationThreshold, 
                BACnetPropertyIdentifier.RecordsSinceNotification, 
                BACnetPropertyIdentifier.LastNotifyRecord, 
                BACnetPropertyIdentifier.EventState, 
                BACnetPropertyIdentifier.NotificationClass, 
                BACnetPropertyIdentifier.EventEnable, 
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType, 
                BACnetPropertyIdentifier.EventTimeStamps
            };

        /// <summary>
        /// Property set for Accumulator objects. It includes Scale, Prescale, MaxPresValue,
        /// value-change tracking, logging record and object, and PulseRate. It also has high and
        /// low limits, the limit-monitoring interval and the event entries.
        /// </summary>
        private static BACnetPropertyIdentifier[] Accumulator = {
                BACnetPropertyIdentifier.ObjectIdentifier,
                BACnetPropertyIdentifier.ObjectName,
                BACnetPropertyIdentifier.ObjectType,
                BACnetPropertyIdentifier.PresentValue,
                BACnetPropertyIdentifier.Description,
                BACnetPropertyIdentifier.DeviceType,
                BACnetPropertyIdentifier.StatusFlags,
                BACnetPropertyIdentifier.EventState,
                BACnetPropertyIdentifier.Reliability,
                BACnetPropertyIdentifier.OutOfService,
                BACnetPropertyIdentifier.Scale,
                BACnetPropertyIdentifier.Units,
                BACnetPropertyIdentifier.Prescale,
                BACnetPropertyIdentifier.MaxPresValue,
                BACnetPropertyIdentifier.ValueChangeTime,
                BACnetPropertyIdentifier.ValueBeforeChange,
                BACnetPropertyIdentifier.ValueSet,
                BACnetPropertyIdentifier.LoggingRecord,
                BACnetPropertyIdentifier.LoggingObject,
                BACnetPropertyIdentifier.PulseRate,
                BACnetPropertyIdentifier.HighLimit,
                BACnetPropertyIdentifier.LowLimit,
                BACnetPropertyIdentifier.LimitMonitoringInverval,
                BACnetPropertyIdentifier.NotificationClass,
                BACnetPropertyIdentifier.TimeDelay,
                BACnetPropertyIdentifier.LimitEnable,
                BACnetPropertyIdentifier.EventEnable,
                BACnetPropertyIdentifier.AckedTransitions,
                BACnetPropertyIdentifier.NotifyType,
                BACnetPropertyIdentifier.EventTimeStamps
            };

        /// <summary>
        /// Property set for StructuredView objects: the identity entries, Description, node type
        /// and subtype, and the subordinate list with its annotations.
        /// </summary>
        private static BACnetPropertyIdentifier[] StructuredView = {
                BACnetPropertyIdentifier.ObjectIdentifier,
                BACnetPropertyIdentifier.ObjectName,
                BACnetPropertyIdentifier.ObjectType,
                BACnetPropertyIdentifier.Description,
                BACnetPropertyIdentifier.NodeType,
                BACnetPropertyIdentifier.NodeSubtype,
                BACnetPropertyIdentifier.SubordinateList,
                BACnetPropertyIdentifier.SubordinateAnnotations
            };

         /// <summary>
         /// Holds every BACnetPropertyIdentifier value and is filled by the static constructor.
         /// SupportedOnlineProps returns this list itself for object types without a registered
         /// set. A caller that modifies that result therefore modifies this shared, public field.
         /// </summary>
         public static List<BACnetPropertyIdentifier> AllProps = new List<BACnetPropertyIdentifier>();

        /// <summary>
        /// Offline property lists for non-remote objects, keyed by object type. It starts empty and
        /// gains entries only through UpdateSupportedOfflineProps, directly or via
        /// InitSupportedOfflineProps. A later call for the same type replaces the stored list.
        /// </summary>
        private static Dictionary<BACnetObjectType, List<BACnetPropertyIdentifier>> objectDescsOffline = new Dictionary<BACnetObjectType, List<BACnetPropertyIdentifier>>();
        /// <summary>
        /// One offline list shared by all remote objects, whatever their type. The static
        /// constructor sets it to ObjectIdentifier and ObjectType, and UpdateSupportedOfflineProps
        /// with isRemoteObj replaces it wholesale.
        /// </summary>
        private static List<BACnetPropertyIdentifier> remObjectDescsOffline = null;
        /// <summary>
        /// Online property lists keyed by object type. The static constructor builds them, and no
        /// other method in this class writes to this dictionary.
        /// </summary>
        private static Dictionary<BACnetObjectType, List<BACnetPropertyIdentifier>> objectDescsOnline = new Dictionary<BACnetObjectType, List<BACnetPropertyIdentifier>>();

        /// <summary>
        /// Runs once before any static member is used, so the online tables, AllProps and the
        /// default remote offline list exist before the first call into the class.
        /// </summary>
        static ObjectDescriptions()
        {
            // Each entry wraps its array in a new list, so a caller that edits a list handed out
            // by SupportedOnlineProps changes that list but not the static array behind it.
            // Dictionary.Add throws on a repeated key, so each object type may appear only once in
            // this block.
            objectDescsOnline.Add(BACnetObjectType.AnalogInput, new List<BACnetPropertyIdentifier>(AnalogInput));
            objectDescsOnline.Add(BACnetObjectType.AnalogOutput, new List<BACnetPropertyIdentifier>(AnalogOutput));
            objectDescsOnline.Add(BACnetObjectType.AnalogValue, new List<BACnetPropertyIdentifier>(AnalogValue));
            objectDescsOnline.Add(BACnetObjectType.Averaging, new List<BACnetPropertyIdentifier>(Averaging));
            objectDescsOnline.Add(BACnetObjectType.BinaryInput, new List<BACnetPropertyIdentifier>(BinaryInput));
            objectDescsOnline.Add(BACnetObjectType.BinaryOutput, new List<BACnetPropertyIdentifier>(BinaryOutput));
            objectDescsOnline.Add(BACnetObjectType.BinaryValue, new List<BACnetPropertyIdentifier>(BinaryValue));
            objectDescsOnline.Add(BACnetObjectType.Calendar, new List<BACnetPropertyIdentifier>(Calendar));
            objectDescsOnline.Add(BACnetObjectType.Command, new List<BACnetPropertyIdentifier>(Command));
            objectDescsOnline.Add(BACnetObjectType.Device, new List<BACnetPropertyIdentifier>(Device));
            objectDescsOnline.Add(BACnetObjectType.EventEnrollment, new List<BACnetPropertyIdentifier>(EventEnroll));
            objectDescsOnline.Add(BACnetObjectType.File, new List<BACnetPropertyIdentifier>(File));
            objectDescsOnline.Add(BACnetObjectType.Group, new List<BACnetPropertyIdentifier>(Group));
            objectDescsOnline.Add(BACnetObjectType.LifeSafetyPoint, new List<BACnetPropertyIdentifier>(LifeSafetyPoint));
            objectDescsOnline.Add(BACnetObjectType.LifeSafetyZone, new List<BACnetPropertyIdentifier>(LifeSafetyZone));
            objectDescsOnline.Add(BACnetObjectType.Loop, new List<BACnetPropertyIdentifier>(Loop));
            objectDescsOnline.Add(BACnetObjectType.MultiStateInput, new List<BACnetPropertyIdentifier>(MultiStateIn));
            objectDescsOnline.Add(BACnetObjectType.MultiStateOutput, new List<BACnetPropertyIdentifier>(MultiStateOut));
            // MultiStateValue reuses the MultiStateOut array but gets its own list copy, separate
            // from the MultiStateOutput entry.
            objectDescsOnline.Add(BACnetObjectType.MultiStateValue, new List<BACnetPropertyIdentifier>(MultiStateOut));
            objectDescsOnline.Add(BACnetObjectType.NotificationClass, new List<BACnetPropertyIdentifier>(NotifyClass));
            objectDescsOnline.Add(BACnetObjectType.Program, new List<BACnetPropertyIdentifier>(Program));
            objectDescsOnline.Add(BACnetObjectType.Schedule, new List<BACnetPropertyIdentifier>(Schedule));
            objectDescsOnline.Add(BACnetObjectType.TrendLog, new List<BACnetPropertyIdentifier>(TrendLog));
            objectDescsOnline.Add(BACnetObjectType.Accumulator, new List<BACnetPropertyIdentifier>(Accumulator));
            objectDescsOnline.Add(BACnetObjectType.StructuredView, new List<BACnetPropertyIdentifier>(StructuredView));

            // AllProps ends up with one entry per value returned by Enum.GetValues for the
            // property enum, and that is the list unregistered object types fall back to.
            foreach (BACnetPropertyIdentifier bp in Enum.GetValues(typeof(BACnetPropertyIdentifier)))
            {
                AllProps.Add(bp);
            }
        
            // Default offline list for remote objects before any document has been read through
            // UpdateSupportedOfflineProps: just ObjectIdentifier and ObjectType.
            remObjectDescsOffline = new List<BACnetPropertyIdentifier>();
            remObjectDescsOffline.Add(BACnetPropertyIdentifier.ObjectIdentifier);
            remObjectDescsOffline.Add(BACnetPropertyIdentifier.ObjectType); 
        }

        /// <summary>
        /// Forwards its arguments unchanged to UpdateSupportedOfflineProps, except that a remote
        /// object is left alone while a remote list already exists.
        /// </summary>
        public static void InitSupportedOfflineProps(XmlDocument doc, ushort objType, bool isRemoteObj)
        {
            // The static constructor creates the remote list and UpdateSupportedOfflineProps only
            // ever replaces it with another list, so a remote call ends here. The current remote
            // list is kept; only a direct UpdateSupportedOfflineProps call changes it.
            if (isRemoteObj && remObjectDescsOffline != null)
                return;

            UpdateSupportedOfflineProps(doc, objType, isRemoteObj);
        }

        /// <summary>
        /// Rebuilds one offline property list from the parameter names in doc. It takes every
        /// Parameter/Name text that starts with the prefix "TcIoBACnetPropCfg_Prop" and turns the
        /// remainder into a BACnetPropertyIdentifier. It leaves out ids found in the list from
        /// PropertyDescriptions.GetOptPropCfg, then stores the result as the shared remote list or
        /// under objType. Earlier content for that slot is discarded, not merged.
        /// </summary>
        public static void UpdateSupportedOfflineProps(XmlDocument doc, ushort objType, bool isRemoteObj)
        {
            // The ids here are ushort values. Each parsed identifier below is cast to ushort and
            // compared against them, and a match keeps it out of availProps.
            List<ushort> optPropIdsPresent = PropertyDescriptions.GetOptPropCfg(doc);

            // The XPath "//Parameter/Name" matches Name elements that are direct children of a
            // Parameter element anywhere in the document. A document with none yields an empty
            // list, which is still stored and replaces the previous one.
            XmlNodeList allParams = doc.SelectNodes("//Parameter/Name");
            List<BACnetPropertyIdentifier> availProps = new List<BACnetPropertyIdentifier>();
            for (int i = 0; i < allParams.Count; i++)
            {
                // Names without the prefix are ignored, so other parameters in the same document
                // do not affect the result.
                if (allParams[i].InnerText.StartsWith("TcIoBACnetPropCfg_Prop"))
                {
                    // Any exception from parsing is caught and ignored, for example text that
                    // names no enum member. That name is skipped and the loop continues with the
                    // next one.
                    try
                    {
                        // Worked example: "TcIoBACnetPropCfg_PropPresentValue" becomes
                        // "PresentValue" once the prefix is removed and parses to
                        // BACnetPropertyIdentifier.PresentValue. Enum.Parse here is case-sensitive
                        // and also accepts a plain number, which is cast to the enum even if no
                        // member has that value. Replace removes every occurrence of the prefix,
                        // not only the leading one.
                        BACnetPropertyIdentifier bpi = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), allParams[i].InnerText.Replace("TcIoBACnetPropCfg_Prop", ""));
                        // A property named twice in the document is added twice, since nothing
                        // here removes repeats.
                        if (!optPropIdsPresent.Contains((ushort)bpi))
                            availProps.Add(bpi);
                    }
                    catch (Exception)
                    {                        
                    }
                }
            }
            // For a remote object objType is not used. The one shared remote list is replaced, so
            // the last remote document read decides the list for every remote object.
            if (isRemoteObj)
                remObjectDescsOffline = availProps;
            else
            {
                // objType is cast to BACnetObjectType without a range check, so any ushort value
                // creates or replaces an entry. Both branches store the same list; the check only
                // chooses between overwriting and adding.
                if (objectDescsOffline.ContainsKey((BACnetObjectType)objType))
                     objectDescsOffline[(BACnetObjectType)objType] = availProps;
                else
                    objectDescsOffline.Add((BACnetObjectType)objType, availProps);
            }
        }

        /// <summary>
        /// Returns the stored offline list itself, not a copy, so changes a caller makes to it are
        /// seen by later callers.
        /// </summary>
        public static List<BACnetPropertyIdentifier> SupportedOfflineProps(BACnetObjectType objType, bool isRemoteObj)
        {
            // A remote object gets the shared remote list, which holds only ObjectIdentifier and
            // ObjectType until a remote document has been read. For any other object the
            // dictionary indexer throws KeyNotFoundException if objType has never been stored by
            // UpdateSupportedOfflineProps.
            if (isRemoteObj)
                return remObjectDescsOffline;
            else 
                return objectDescsOffline[objType];
        }

        /// <summary>
        /// Returns the fixed list the static constructor registered for objType, again the stored
        /// list rather than a copy.
        /// </summary>
        public static List<BACnetPropertyIdentifier> SupportedOnlineProps(BACnetObjectType objType)
        {
            // Example: BACnetObjectType.MultiStateValue finds the list built from MultiStateOut,
            // while a type with no entry falls through to AllProps.
            if (objectDescsOnline.ContainsKey(objType))
                return objectDescsOnline[objType];
            // Fallback for unregistered types is every property identifier, so the caller gets the
            // whole enum rather than an empty list or an exception.
            return AllProps;
        }

    }
}
