/*
 * Gathers the shared definitions the BACnet code builds on: attributes that carry extra data for
 * properties, a display order for property identifiers with tests for where groups in that order
 * begin and end, ADS timeouts with index groups and offsets, class identifier numbers derived from
 * driver base numbers, helpers that split engineering-unit enum names into categories and units,
 * and a two-way mapping between .NET types and BACnet data types. None of the types holds instance
 * state. The shared mutable state is the static timeout fields in Const and the dictionary that
 * the TypeTranslator static constructor fills once before any lookup runs. Units expects every
 * engineering-unit enum name to have the form Category_Unit.
 */
using System;
using System.Collections.Generic;
using TwinCAT;
using TwinCAT.Ads;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// This attribute is used to mark the BACnet properties as optional.
    /// </summary>
    public class OptionalAttribute : Attribute
    {
        /// <summary>
        /// The constructor takes no arguments, so the attribute carries meaning only by being
        /// present on a member.
        /// </summary>
        public OptionalAttribute()
        {
        }
    }



    /// <summary>
    /// Carries one BACnet data type, fixed when the attribute is applied, for code that reflects
    /// over the marked member.
    /// </summary>
    public class BitFieldTypeAttribute : Attribute
    {
        /// <summary>
        /// A public, writable field; the constructor below is the only code shown that sets it.
        /// </summary>
        public BACnetDataTypes _dataType;

        /// <summary>
        /// Stores the given data type unchanged; the value is not checked against the enum.
        /// </summary>
        public BitFieldTypeAttribute(BACnetDataTypes dataType)
        {
            _dataType = dataType;
        }
    }



    /// <summary>
    /// Carries a unit string as given; the constructor does not check it for null or empty.
    /// </summary>
    public class DisplayPerSecAttribute : Attribute
    {
        public string _unit;

        public DisplayPerSecAttribute(string unit)
        {
            _unit = unit;
        }
    }



    /// <summary>
    /// Holds a normal value as a string, so the compared value must be turned into text before it
    /// can be matched against it.
    /// </summary>
    public class StatisticsWarningAttribute : Attribute
    {
        public string normalValue;

        public StatisticsWarningAttribute(string normalValue)
        {
            // The "this." qualifier is needed because the parameter has the same name as the
            // field; without it the parameter would be assigned to itself and the field would stay
            // null.
            this.normalValue = normalValue;
        }
    }



    /// <summary>
    /// Takes no data, so only its presence on a member counts.
    /// </summary>
    public class HideAttribute : Attribute
    {
        public HideAttribute()
        {
        }
    }
    


    /// <summary>
    /// Holds a fixed order of property identifiers and two tests that mark where a run of related
    /// properties opens and closes within that order.
    /// </summary>
    public class PropertyGrouping
    {
        /// <summary>
        /// Gives the order used for sorting properties: identity and description first, then
        /// values, logging, file and device data, time, status, units, control loop, schedule, text
        /// and priority entries, and event and notification entries last. An identifier's position
        /// in the array, not its enum value, fixes where it sorts.
        /// </summary>
        public static BACnetPropertyIdentifier[] propGroupSortList = new BACnetPropertyIdentifier[]
        {
            BACnetPropertyIdentifier.ObjectIdentifier,
            BACnetPropertyIdentifier.ObjectName,
            BACnetPropertyIdentifier.ObjectType,
            BACnetPropertyIdentifier.Description,
            BACnetPropertyIdentifier.ProgramState,
            BACnetPropertyIdentifier.ProgramChange,
            BACnetPropertyIdentifier.ReasonForHalt,
            BACnetPropertyIdentifier.DescriptionOfHalt,
            BACnetPropertyIdentifier.ProgramLocation,
            BACnetPropertyIdentifier.SystemStatus,
            BACnetPropertyIdentifier.ListOfGroupMembers,
            BACnetPropertyIdentifier.PresentValue,
            BACnetPropertyIdentifier.InputReference,
            BACnetPropertyIdentifier.Datelist,
            BACnetPropertyIdentifier.InProcess,
            BACnetPropertyIdentifier.AllWritesSuccessful,
            BACnetPropertyIdentifier.MinimumValue,
            BACnetPropertyIdentifier.MinimumValueTimestamp,
            BACnetPropertyIdentifier.AverageValue,
            BACnetPropertyIdentifier.VarianceValue,
            BACnetPropertyIdentifier.MaximumValue,
            BACnetPropertyIdentifier.MaximumValueTimestamp,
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
            BACnetPropertyIdentifier.NodeType,
            BACnetPropertyIdentifier.NodeSubtype,
            BACnetPropertyIdentifier.SubordinateList,
            BACnetPropertyIdentifier.SubordinateAnnotations,
            BACnetPropertyIdentifier.InstanceOf,
            BACnetPropertyIdentifier.EventType,
            BACnetPropertyIdentifier.EventParameters,
            BACnetPropertyIdentifier.FileType,
            BACnetPropertyIdentifier.FileSize,
            BACnetPropertyIdentifier.ModificationDate,
            BACnetPropertyIdentifier.Archive,
            BACnetPropertyIdentifier.ReadOnly,
            BACnetPropertyIdentifier.FileAccessMethod,
            BACnetPropertyIdentifier.RecordCount,
            BACnetPropertyIdentifier.Location,
            BACnetPropertyIdentifier.VendorName,
            BACnetPropertyIdentifier.VendorIdentifier,
            BACnetPropertyIdentifier.ModelName,
            BACnetPropertyIdentifier.FirmwareRevision,
            BACnetPropertyIdentifier.ApplicationSoftwareVersion,
            BACnetPropertyIdentifier.ProtocolVersion,
            BACnetPropertyIdentifier.ProtocolRevision,
            BACnetPropertyIdentifier.ProtocolServicesSupported,
            BACnetPropertyIdentifier.ProtocolObjectTypesSupported,
            BACnetPropertyIdentifier.ObjectList,
            BACnetPropertyIdentifier.StructuredObjectList,
            BACnetPropertyIdentifier.LocalDate,
            BACnetPropertyIdentifier.LocalTime,
            BACnetPropertyIdentifier.UtcOffset,
            BACnetPropertyIdentifier.DaylightSavingsStatus,
            BACnetPropertyIdentifier.ApduSegmentTimeout,
            BACnetPropertyIdentifier.ApduTimeout,
            BACnetPropertyIdentifier.NumberOfAPDURetries,
            BACnetPropertyIdentifier.MaxApduLengthAccepted,
            BACnetPropertyIdentifier.SegmentationSupported,
            BACnetPropertyIdentifier.MaxSegmentsAccepted,
            BACnetPropertyIdentifier.DeviceAddressBinding,
            BACnetPropertyIdentifier.ActiveCovSubscriptions,
            BACnetPropertyIdentifier.DatabaseRevision,
            BACnetPropertyIdentifier.ConfigurationFiles,
            BACnetPropertyIdentifier.LastRestoreTime,
            BACnetPropertyIdentifier.BackupFailureTimeout,
            BACnetPropertyIdentifier.LastRestartReason,
            BACnetPropertyIdentifier.TimeOfDeviceRestart,
            BACnetPropertyIdentifier.RestartNotificationRecipients,
            BACnetPropertyIdentifier.LoggingType,
            BACnetPropertyIdentifier.TimeSynchronizationRecipients,
            BACnetPropertyIdentifier.UTCTimeSynchronizationRecipients,
            BACnetPropertyIdentifier.TimeSynchronizationInterval,
            BACnetPropertyIdentifier.AlignIntervals,
            BACnetPropertyIdentifier.IntervalOffset,
            BACnetPropertyIdentifier.Trigger,
            BACnetPropertyIdentifier.AttemptedSamples,
            BACnetPropertyIdentifier.ValidSamples,
            BACnetPropertyIdentifier.DeviceType,
            BACnetPropertyIdentifier.StatusFlags,
            BACnetPropertyIdentifier.EventState,
            BACnetPropertyIdentifier.Reliability,
            BACnetPropertyIdentifier.OutOfService,
            BACnetPropertyIdentifier.NumberOfStates,
            BACnetPropertyIdentifier.StateText,
            BACnetPropertyIdentifier.Scale,
            BACnetPropertyIdentifier.Prescale,
            BACnetPropertyIdentifier.OutputUnits,
            BACnetPropertyIdentifier.Units,
            BACnetPropertyIdentifier.ScaleFactor,
            BACnetPropertyIdentifier.AdjustValue,
            BACnetPropertyIdentifier.UpdateTime,
            BACnetPropertyIdentifier.Count,
            BACnetPropertyIdentifier.CountChangeTime,
            BACnetPropertyIdentifier.CountBeforeChange,
            BACnetPropertyIdentifier.ManipulatedVariableReference,
            BACnetPropertyIdentifier.ControlledVariableReference,
            BACnetPropertyIdentifier.ControlledVariableValue,
            BACnetPropertyIdentifier.ControlledVariableUnits,
            BACnetPropertyIdentifier.Units,
            BACnetPropertyIdentifier.SetpointReference,
            BACnetPropertyIdentifier.Setpoint,
            BACnetPropertyIdentifier.Action,
            BACnetPropertyIdentifier.ActionText,
            BACnetPropertyIdentifier.Polarity,
            BACnetPropertyIdentifier.ObjectPropertyReference,
            BACnetPropertyIdentifier.WindowInterval,
            BACnetPropertyIdentifier.WindowSamples,
            BACnetPropertyIdentifier.UpdateInterval,
            BACnetPropertyIdentifier.ProportionalConstant,
            BACnetPropertyIdentifier.ProportionalConstantUnits,
            BACnetPropertyIdentifier.IntegralConstant,
            BACnetPropertyIdentifier.IntegralConstantUnits,
            BACnetPropertyIdentifier.DerivativeConstant,
            BACnetPropertyIdentifier.DerivativeConstantUnits,
            BACnetPropertyIdentifier.Bias,
            BACnetPropertyIdentifier.MaximumOutput,
            BACnetPropertyIdentifier.MinimumOutput,
            BACnetPropertyIdentifier.EffectivePeriod,
            BACnetPropertyIdentifier.WeeklySchedule,
            BACnetPropertyIdentifier.ExceptionSchedule,
            BACnetPropertyIdentifier.ScheduleDefault,
            BACnetPropertyIdentifier.ListOfObjectPropertyRefs,
            BACnetPropertyIdentifier.PriorityForWriting,
            BACnetPropertyIdentifier.MinPresValue,
            BACnetPropertyIdentifier.MaxPresValue,
            BACnetPropertyIdentifier.Resolution,
            BACnetPropertyIdentifier.ScaleOffset,
            BACnetPropertyIdentifier.CovIncrement,
            BACnetPropertyIdentifier.CovPeriod,
            BACnetPropertyIdentifier.ActiveText,
            BACnetPropertyIdentifier.InactiveText,
            BACnetPropertyIdentifier.ActionText,
            BACnetPropertyIdentifier.ChangeOfStateTime,
            BACnetPropertyIdentifier.ChangeOfStateCount,
            BACnetPropertyIdentifier.TimeOfStateCountReset,
            BACnetPropertyIdentifier.ElapsedActiveTime,
            BACnetPropertyIdentifier.TimeOfActiveTimeReset,
            BACnetPropertyIdentifier.MinimumOfftime,
            BACnetPropertyIdentifier.MinimumOntime,
            BACnetPropertyIdentifier.PriorityArray,
            BACnetPropertyIdentifier.RelinquishDefault,
            BACnetPropertyIdentifier.ActivePriority,
            BACnetPropertyIdentifier.ValueChangeTime,
            BACnetPropertyIdentifier.ValueBeforeChange,
            BACnetPropertyIdentifier.ValueSet,
            BACnetPropertyIdentifier.LoggingRecord,
            BACnetPropertyIdentifier.LoggingObject,
            BACnetPropertyIdentifier.LimitMonitoringInterval,
            BACnetPropertyIdentifier.PulseRate,
            BACnetPropertyIdentifier.EventEnable,
            BACnetPropertyIdentifier.NotificationClass,
            BACnetPropertyIdentifier.NotifyType,
            BACnetPropertyIdentifier.TimeDelay,
            BACnetPropertyIdentifier.NotificationThreshold,
            BACnetPropertyIdentifier.RecordsSinceNotification,
            BACnetPropertyIdentifier.LastNotifyRecord,
            BACnetPropertyIdentifier.ErrorLimit,
            BACnetPropertyIdentifier.AlarmValue,
            BACnetPropertyIdentifier.FeedbackValue,
            BACnetPropertyIdentifier.AlarmValues,
            BACnetPropertyIdentifier.FaultValues,
            BACnetPropertyIdentifier.LimitEnable,
            BACnetPropertyIdentifier.HighLimit,
            BACnetPropertyIdentifier.LowLimit,
            BACnetPropertyIdentifier.Deadband,
            BACnetPropertyIdentifier.AlarmValue,
            BACnetPropertyIdentifier.AckedTransitions,
            BACnetPropertyIdentifier.EventTimeStamps,
            BACnetPropertyIdentifier.EventMessageTexts,
            BACnetPropertyIdentifier.EventMessageTextsConfig,
            BACnetPropertyIdentifier.Priority,
            BACnetPropertyIdentifier.AckRequired,
            BACnetPropertyIdentifier.RecipientList
        };

        /// <summary>
        /// Returns true for eleven identifiers. For example, LocalDate opens a group and
        /// DaylightSavingsStatus closes it, which encloses LocalDate, LocalTime, UtcOffset and
        /// DaylightSavingsStatus in the sort array.
        /// </summary>
        public static bool IsGroupBorderStart(BACnetPropertyIdentifier propId)
        {
            // The case labels are stacked, so each listed identifier falls through to the single
            // return true below.
            switch (propId)
            {
                case BACnetPropertyIdentifier.EventEnable:
                case BACnetPropertyIdentifier.PriorityArray:
                case BACnetPropertyIdentifier.IoBusNr:
                case BACnetPropertyIdentifier.ChangeOfStateTime:
                case BACnetPropertyIdentifier.LocalDate:
                case BACnetPropertyIdentifier.DatabaseRevision:
                case BACnetPropertyIdentifier.TimeSynchronizationRecipients:
                case BACnetPropertyIdentifier.ActiveText:
                case BACnetPropertyIdentifier.MinimumOfftime:
                case BACnetPropertyIdentifier.ValueChangeTime:
                case BACnetPropertyIdentifier.ProportionalConstant:
                    return true;
            }
            // Any other identifier returns false here, including identifiers that are not in the
            // sort array at all.
            return false;
        }

        /// <summary>
        /// Returns true for ten identifiers. No identifier is in both the start set and the end
        /// set, so a property can end a group or start one, but not both.
        /// </summary>
        public static bool IsGroupBorderEnd(BACnetPropertyIdentifier propId)
        {
            switch (propId)
            {
                case BACnetPropertyIdentifier.EventMessageTextsConfig:
                case BACnetPropertyIdentifier.ActivePriority:
                case BACnetPropertyIdentifier.IoModuleChn:
                case BACnetPropertyIdentifier.DaylightSavingsStatus:
                case BACnetPropertyIdentifier.BackupFailureTimeout:
                case BACnetPropertyIdentifier.IntervalOffset:
                case BACnetPropertyIdentifier.DerivativeConstantUnits:
                case BACnetPropertyIdentifier.ValueSet:
                case BACnetPropertyIdentifier.MaxSegmentsAccepted:
                // Description closes the first group, which has no start marker: ObjectIdentifier,
                // ObjectName, ObjectType and Description are the first four entries of the sort
                // array.
                case BACnetPropertyIdentifier.Description:
                    return true;
            }
            return false;
        }
    }


    /// <summary>
    /// Const
    /// </summary>
    public class Const
    {
        #region ADS RPC time outs
        /// <summary>
        /// Local RPC calls
        /// </summary>
        public static Int32 AdsTimeOut
        {
            // The property reads and writes the public static field below, so a change made
            // through either of them is seen by both.
            get
            {
                return adsLocalTimeOut;
            }
            set
            {
                adsLocalTimeOut = value;
            }
        }
        /// <summary>
        /// The initial local timeout is 4350, stored as given. It is static, so a change made
        /// through AdsTimeOut applies across the whole process.
        /// </summary>
        public static Int32 adsLocalTimeOut = 4350;


        /// <summary>
        /// RPC calls in which all devices are asked
        /// </summary>
        public static Int32 AdsBACnetTimeOut
        {
            get
            {
                return adsBACnetTimeOut;
            }
            set
            {
                adsBACnetTimeOut = value;
            }
        }
        /// <summary>
        /// The initial timeout for calls that query all devices is 6350. This is larger than the
        /// local timeout of 4350, leaving room for the wider query.
        /// </summary>
        public static Int32 adsBACnetTimeOut = 6350;
        /// <summary>
        /// Unlike the other two timeouts, this 12000 value has no property wrapper and can be
        /// reached only through the public field.
        /// </summary>
        public static Int32 adsBACnetLongOut = 12000;
        #endregion

        #region ADS index groups and offsets
        /// <summary>
        /// Index groups of the property services; the property id is added to them. Static fields
        /// rather than constants, so that callers may cast them to Int32 as well as to UInt32.
        /// </summary>
        public class AdsReadWriteIndexGroup
        {
            /// <summary>
            /// Read a property; the index offset is the object identifier.
            /// </summary>
            public static readonly UInt32 BACnetOffsetForPropRead = 0x80000000;
            /// <summary>
            /// Write a property; the write priority is added shifted by 26 bits.
            /// </summary>
            public static readonly UInt32 BACnetOffsetForPropWrite = 0x80000000;
            /// <summary>
            /// Read the write access of a property.
            /// </summary>
            public static readonly UInt32 BACnetOffsetForWriteAccessCfg = 0x80C00000;
            /// <summary>
            /// Read the properties of a read access specification (read property multiple).
            /// </summary>
            public static readonly UInt32 BACnetOffsetForReadAccessSpec = 0x82C00000;
            /// <summary>
            /// Read the log records of a log buffer.
            /// </summary>
            public static readonly UInt32 BACnetOffsetForLogRecordRead = 0x83800000;
        }

        /// <summary>
        /// Index offsets; the instance number is added to them.
        /// </summary>
        public class AdsReadWriteIndexOffset
        {
            /// <summary>
            /// Object list of a device: the object identifier of the device object (type 8).
            /// </summary>
            public static readonly UInt32 BACnetObjListOffs = 0x02000000;
        }
        #endregion
    }


    /// <summary>
    /// CLSID
    /// </summary>
    public class CLSID
    {
        /// <summary>
        /// GUID of the IO Ethernet driver
        /// </summary>
        public const UInt32 DrvID_TcIoEth = 0x3010000;
        /// <summary>
        /// Derived from the Ethernet driver base: 0x3010000 + 0x21 = 0x3010021.
        /// </summary>
        public const UInt32 CID_TcIoEthAdapter = (DrvID_TcIoEth + 0x21);

        /// <summary>
        /// GUID of the IO driver
        /// </summary>
        public const UInt32 DrvID_TcIo = 0x3000000;
        /// <summary>
        /// Derived from the IO driver base: 0x3000000 + 0x21 = 0x3000021.
        /// </summary>
        public const UInt32 CID_TcIoAdiImage = (DrvID_TcIo + 0x21);

        /// <summary>
        /// GUID of the BACnet driver
        /// </summary>
        public const UInt32 DrvID_TcIoBACnet = 0x3060000;

        // device class
        public const UInt32 CID_TcIoBACnetBACnetDevice = (DrvID_TcIoBACnet + 0x01);

        // embedded classes
        public const UInt32 CID_TcIoBACnetServer = (DrvID_TcIoBACnet + 0x0110);
        /// <summary>
        /// The embedded classes sit 0x10 apart above the BACnet driver base; the client is
        /// 0x3060000 + 0x120 = 0x3060120.
        /// </summary>
        public const UInt32 CID_TcIoBACnetClient = (DrvID_TcIoBACnet + 0x0120);
        /// <summary>
        /// The notification sink is 0x3060000 + 0x130 = 0x3060130, the next step after the client.
        /// </summary>
        public const UInt32 CID_TcIoBACnetNotificationSink = (DrvID_TcIoBACnet + 0x0130);

        // BACnet objects
        public const UInt32 CID_TcIoBACnetObjBase = DrvID_TcIoBACnet + 512;
        /// <summary>
        /// Offset 766 lies above the local object range of 512 to 541 and below the remote range,
        /// which starts at 768.
        /// </summary>
        public const UInt32 CID_TcIoBACnetDynamicObject = DrvID_TcIoBACnet + 766;
        /// <summary>
        /// Has the same value as CID_TcIoBACnetObjBase (base + 512 = 0x3060200), so the base number
        /// and the first object class are the same number.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjAnalogInput = DrvID_TcIoBACnet + 512;
        /// <summary>
        /// The local object classes follow one after another from offset 512; each entry is one
        /// more than the one before it.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjAnalogOutput = DrvID_TcIoBACnet + 513;
        public const UInt32 CID_TcIoBACnetObjAnalogValue = DrvID_TcIoBACnet + 514;
        public const UInt32 CID_TcIoBACnetObjBinaryInput = DrvID_TcIoBACnet + 515;
        public const UInt32 CID_TcIoBACnetObjBinaryOutput = DrvID_TcIoBACnet + 516;
        public const UInt32 CID_TcIoBACnetObjBinaryValue = DrvID_TcIoBACnet + 517;
        public const UInt32 CID_TcIoBACnetObjObjCalendar = DrvID_TcIoBACnet + 518;
        public const UInt32 CID_TcIoBACnetObjObjCommand = DrvID_TcIoBACnet + 519;
        /// <summary>
        /// The device object class is base + 520. Its remote counterpart below is base + 776, which
        /// is 256 higher.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjDevice = DrvID_TcIoBACnet + 520;
        public const UInt32 CID_TcIoBACnetObjEventEnrollment = DrvID_TcIoBACnet + 521;
        public const UInt32 CID_TcIoBACnetObjFile = DrvID_TcIoBACnet + 522;
        public const UInt32 CID_TcIoBACnetObjGroup = DrvID_TcIoBACnet + 523;
        public const UInt32 CID_TcIoBACnetObjLoop = DrvID_TcIoBACnet + 524;
        public const UInt32 CID_TcIoBACnetObjMultiStateInput = DrvID_TcIoBACnet + 525;
        public const UInt32 CID_TcIoBACnetObjMultiStateOutput = DrvID_TcIoBACnet + 526;
        public const UInt32 CID_TcIoBACnetObjNotificationClass = DrvID_TcIoBACnet + 527;
        public const UInt32 CID_TcIoBACnetObjProgram = DrvID_TcIoBACnet + 528;
        public const UInt32 CID_TcIoBACnetObjSchedule = DrvID_TcIoBACnet + 529;
        public const UInt32 CID_TcIoBACnetObjAveraging = DrvID_TcIoBACnet + 530;
        public const UInt32 CID_TcIoBACnetObjMultiStateValue = DrvID_TcIoBACnet + 531;
        /// <summary>
        /// TrendLog is base + 532, and its remote class is base + 788 = 532 + 256.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjTrendLog = DrvID_TcIoBACnet + 532;
        public const UInt32 CID_TcIoBACnetObjLifeSafetyPoint = DrvID_TcIoBACnet + 533;
        public const UInt32 CID_TcIoBACnetObjLifeSafetyZone = DrvID_TcIoBACnet + 534;
        public const UInt32 CID_TcIoBACnetObjAccumulator = DrvID_TcIoBACnet + 535;
        public const UInt32 CID_TcIoBACnetObjPulseConverter = DrvID_TcIoBACnet + 536;
        public const UInt32 CID_TcIoBACnetObjEventLog = DrvID_TcIoBACnet + 537;
        public const UInt32 CID_TcIoBACnetObjObjGlobalGroup = DrvID_TcIoBACnet + 538;
        public const UInt32 CID_TcIoBACnetObjTrendlogMultiple = DrvID_TcIoBACnet + 539;
        public const UInt32 CID_TcIoBACnetObjLoadControl = DrvID_TcIoBACnet + 540;
        /// <summary>
        /// StructuredView, at offset 541, is the highest local object offset listed.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjStructuredView = DrvID_TcIoBACnet + 541;

        // BACnet remote objects
        public const UInt32 CID_TcIoBACnetObjRemoteBase = DrvID_TcIoBACnet + 768;
        /// <summary>
        /// Has the same value as CID_TcIoBACnetObjRemoteBase (base + 768 = 0x3060300). Each remote
        /// class listed is its local class plus 256.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjAnalogInputRemote = DrvID_TcIoBACnet + 768;
        public const UInt32 CID_TcIoBACnetObjAnalogOutputRemote = DrvID_TcIoBACnet + 769;
        public const UInt32 CID_TcIoBACnetObjAnalogValueRemote = DrvID_TcIoBACnet + 770;
        public const UInt32 CID_TcIoBACnetObjBinaryInputRemote = DrvID_TcIoBACnet + 771;
        public const UInt32 CID_TcIoBACnetObjBinaryOutputRemote = DrvID_TcIoBACnet + 772;
        public const UInt32 CID_TcIoBACnetObjBinaryValueRemote = DrvID_TcIoBACnet + 773;
        public const UInt32 CID_TcIoBACnetObjObjCalendarRemote = DrvID_TcIoBACnet + 774;
        public const UInt32 CID_TcIoBACnetObjObjCommandRemote = DrvID_TcIoBACnet + 775;
        public const UInt32 CID_TcIoBACnetObjDeviceRemote = DrvID_TcIoBACnet + 776;
        public const UInt32 CID_TcIoBACnetObjEventEnrollmentRemote = DrvID_TcIoBACnet + 777;
        public const UInt32 CID_TcIoBACnetObjFileRemote = DrvID_TcIoBACnet + 778;
        public const UInt32 CID_TcIoBACnetObjGroupRemote = DrvID_TcIoBACnet + 779;
        public const UInt32 CID_TcIoBACnetObjLoopRemote = DrvID_TcIoBACnet + 780;
        public const UInt32 CID_TcIoBACnetObjMultiStateInputRemote = DrvID_TcIoBACnet + 781;
        public const UInt32 CID_TcIoBACnetObjMultiStateOutputRemote = DrvID_TcIoBACnet + 782;
        public const UInt32 CID_TcIoBACnetObjNotificationClassRemote = DrvID_TcIoBACnet + 783;
        public const UInt32 CID_TcIoBACnetObjProgramRemote = DrvID_TcIoBACnet + 784;
        public const UInt32 CID_TcIoBACnetObjScheduleRemote = DrvID_TcIoBACnet + 785;
        public const UInt32 CID_TcIoBACnetObjAveragingRemote = DrvID_TcIoBACnet + 786;
        public const UInt32 CID_TcIoBACnetObjMultiStateValueRemote = DrvID_TcIoBACnet + 787;
        public const UInt32 CID_TcIoBACnetObjTrendLogRemote = DrvID_TcIoBACnet + 788;
        /// <summary>
        /// Listed out of numeric order, but it still follows the plus-256 rule: local EventLog is
        /// 537, and 537 + 256 = 793.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjEventLogRemote = DrvID_TcIoBACnet + 793;

        /// <summary>
        /// LifeSafetyPoint at 533 maps to 789. The entries from here to 477 fill offsets 789 to
        /// 792.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjLifeSafetyPointRemote = DrvID_TcIoBACnet + 789;
        public const UInt32 CID_TcIoBACnetObjLifeSafetyZoneRemote = DrvID_TcIoBACnet + 790;
        public const UInt32 CID_TcIoBACnetObjAccumulatorRemote = DrvID_TcIoBACnet + 791;
        public const UInt32 CID_TcIoBACnetObjPulseConverterRemote = DrvID_TcIoBACnet + 792;

        /// <summary>
        /// Local TrendlogMultiple at 539 plus 256 gives 795.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjTrendlogMultipleRemote = DrvID_TcIoBACnet + 795;

        /// <summary>
        /// Local StructuredView at 541 plus 256 gives 797.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjStructuredViewRemote = DrvID_TcIoBACnet + 797;

        /// <summary>
        /// Uses offset 0xFFFF, giving 0x306FFFF. This is far above the highest other offset listed
        /// (797), so it cannot equal any other class number here.
        /// </summary>
        public const UInt32 CID_TcIoBACnetObjGenericRemote = DrvID_TcIoBACnet + 0xFFFF;
    }



    /// <summary>
    /// List of engineering units.
    /// </summary>
    public class Units
    {
        /// <summary>
        /// List of unit category names.
        /// </summary>
        public static List<string> GetUnitCategories()
        {
            // Collects categories in the order the enum names first show them, with no duplicates.
            List<string> result = new List<string>();
            foreach (string engUnit in Enum.GetNames(typeof(BACnetEngineeringUnits)))
            {
                // The category is the text before the first underscore: for a name of the form A_B
                // the category is A. A name without an underscore makes IndexOf return -1, and
                // Substring(0, -1) throws ArgumentOutOfRangeException.
                string category = engUnit.Substring(0, engUnit.IndexOf("_"));
                // Several units share a category, so the Contains check keeps each category only
                // once.
                if (!result.Contains(category))
                {
                    result.Add(category);
                }
            }
            // The list is rebuilt from the enum names on every call; nothing is cached.
            return result;
        }


        /// <summary>
        /// List of unit names of a category.
        /// </summary>
        public static List<string> GetUnits(string category)
        {
            // Builds the unit list from scratch on each call, in enum name order.
            List<string> result = new List<string>();
            foreach (string engUnit in Enum.GetNames(typeof(BACnetEngineeringUnits)))
            {
                // The test is a plain prefix match on the given text. A null category makes
                // StartsWith throw ArgumentNullException.
                if (engUnit.StartsWith(category))
                {
                    // Removes every occurrence of category + "_" from the name. For category A and
                    // name A_B, the result is B.
                    result.Add(engUnit.Replace(category + "_", ""));
                }
            }
            // Returns an empty list when no enum name starts with the category.
            return result;
        }
    }



    /// <summary>
    /// Dotnet type to BACtype translation made simple.
    /// </summary>
    public class TypeTranslator
    {
        /// <summary>
        /// BACtype dictionary
        /// </summary>
        static Dictionary<Type, BACnetDataTypes> typeTranslates;


        /// <summary>
        /// Static constructor
        /// </summary>
        static TypeTranslator()
        {
            // The map is filled once, before TypeTranslator is first used. Keys must be unique, or
            // Add throws.
            typeTranslates = new Dictionary<Type, BACnetDataTypes>();
            typeTranslates.Add(typeof(bool), BACnetDataTypes.DataTypeBool);
            // uint, ushort, ulong and byte all map to DataTypeUnsignedInteger, so going from a
            // BACnet type back to a .NET type cannot name one unique type.
            typeTranslates.Add(typeof(uint), BACnetDataTypes.DataTypeUnsignedInteger);
            typeTranslates.Add(typeof(ushort), BACnetDataTypes.DataTypeUnsignedInteger);
            typeTranslates.Add(typeof(ulong), BACnetDataTypes.DataTypeUnsignedInteger);
            // Only int maps to DataTypeSignedInteger; other signed widths such as long or short
            // have no entry.
            typeTranslates.Add(typeof(int), BACnetDataTypes.DataTypeSignedInteger);
            typeTranslates.Add(typeof(byte), BACnetDataTypes.DataTypeUnsignedInteger);
            typeTranslates.Add(typeof(float), BACnetDataTypes.DataTypeReal);
            typeTranslates.Add(typeof(double), BACnetDataTypes.DataTypeDouble);
            // A byte array maps to an octet string. Type equality is exact, so other array types
            // do not match this key.
            typeTranslates.Add(typeof(byte[]), BACnetDataTypes.DataTypeOctetString);
            typeTranslates.Add(typeof(AnyType), BACnetDataTypes.DataTypeAnyType);
            // Both string and BACnetCharacterString map to DataTypeCharacterStringExt, so that
            // value has two keys.
            typeTranslates.Add(typeof(string), BACnetDataTypes.DataTypeCharacterStringExt);
            typeTranslates.Add(typeof(BACnetCharacterString), BACnetDataTypes.DataTypeCharacterStringExt);
        }


        /// <summary>
        /// Returns the most suitable type for a given BACnet type.
        /// </summary>
        public static string GetDotNetTypeName(BACnetDataTypes bacType)
        {
            // ignore constructed types
            if ((uint)bacType > 256u)
            {
                // Values above 256 are lowered by 256: for example 300 becomes 44. A value of
                // exactly 256 is left as it is.
                bacType = (BACnetDataTypes)((int)bacType - 256);
            }

            // A bitfield bit has no table entry and is returned as System.Boolean directly.
            if (bacType == BACnetDataTypes.DataTypeBitFieldBit)
                return typeof(Boolean).ToString();

            // Searches the dictionary by value. Where several keys share a value, the result is
            // whichever matching key the enumeration yields first.
            foreach (KeyValuePair<Type, BACnetDataTypes> pair in typeTranslates)
            {
                // Type.ToString gives the full type name, for example System.Single for float.
                if (pair.Value == bacType)
                    return pair.Key.ToString();
            }

            // Returns null when no .NET type maps to the BACnet type, so callers must handle null.
            return null;
        }


        /// <summary>
        /// Returns BACnet type for a given dotNet typename.
        /// </summary>
        public static BACnetDataTypes GetBACnetType(Type dotNetType)
        {
            // BACnetTimeValue arrays are answered before the name search and the dictionary are
            // tried.
            if (dotNetType == typeof(BACnetTimeValue[]))
                return BACnetDataTypes.DataTypeBACnetTimeValueArr;

            foreach (string name in Enum.GetNames(typeof(BACnetDataTypes)))
            {
                // Builds a candidate name from the type's short name, with no namespace: a type
                // named Foo gives DataTypeFoo, and Foo[] gives DataTypeFooArr. A null type throws
                // here once the loop runs.
                string testName = "DataType" + dotNetType.Name.Replace("[]", "Arr");
                if (name == testName)
                {
                    // Parsing is used only after an exact name match, so the parse cannot fail.
                    return (BACnetDataTypes)Enum.Parse(typeof(BACnetDataTypes), testName);
                }
            }

            // A name match wins over the dictionary. For example, bool has the short name Boolean,
            // so DataTypeBool is used only when no enum member is named DataTypeBoolean.
            if (typeTranslates.ContainsKey(dotNetType))
                return typeTranslates[dotNetType];

            // A type found neither by name nor in the dictionary gives DataTypeNull instead of
            // throwing.
            return BACnetDataTypes.DataTypeNull;
        }
    }
}
