using System.Xml.Serialization;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetObjectType</c> represents BACnetobject definitions.
    /// </summary>
    public enum BACnetObjectType
    {
        /// <summary>
        /// The analog input.
        /// </summary>
        AnalogInput,
        /// <summary>
        /// The analog output.
        /// </summary>
        AnalogOutput,
        /// <summary>
        /// The analog value.
        /// </summary>
        AnalogValue,
        /// <summary>
        /// The binary input.
        /// </summary>
        BinaryInput,
        /// <summary>
        /// The binary output.
        /// </summary>
        BinaryOutput,
        /// <summary>
        /// The binary value.
        /// </summary>
        BinaryValue,
        /// <summary>
        /// The calendar.
        /// </summary>
        Calendar,
        /// <summary>
        /// The command.
        /// </summary>
        Command,
        /// <summary>
        /// The device.
        /// </summary>
        Device,
        /// <summary>
        /// The event enrollment.
        /// </summary>
        EventEnrollment,
        /// <summary>
        /// The file.
        /// </summary>
        File,
        /// <summary>
        /// The group.
        /// </summary>
        Group,
        /// <summary>
        /// The object loop.
        /// </summary>
        Loop,
        /// <summary>
        /// The multistate input.
        /// </summary>
        MultiStateInput,
        /// <summary>
        /// The multistate output.
        /// </summary>
        MultiStateOutput,
        /// <summary>
        /// The notification class.
        /// </summary>
        NotificationClass,
        /// <summary>
        /// The program.
        /// </summary>
        Program,
        /// <summary>
        /// The schedule.
        /// </summary>
        Schedule,
        /// <summary>
        /// The averaging.
        /// </summary>
        Averaging,
        /// <summary>
        /// The multistate value.
        /// </summary>
        MultiStateValue,
        /// <summary>
        /// The trend lot.
        /// </summary>
        TrendLog,
        /// <summary>
        /// The lifesafety point.
        /// </summary>
        LifeSafetyPoint,
        /// <summary>
        /// The lifesafety zone.
        /// </summary>
        LifeSafetyZone,
        /// <summary>
        /// The accumulator.
        /// </summary>
        Accumulator,
        /// <summary>
        /// The pulseconverter.
        /// </summary>
        PulseConverter,
        /// <summary>
        /// The eventlot.
        /// </summary>
        EventLog,
        /// <summary>
        /// The globelgroup.
        /// </summary>
        GlobalGroup,
        /// <summary>
        /// The trendlog multiple.
        /// </summary>
        TrendlogMultiple,
        /// <summary>
        /// The loadcontroll.
        /// </summary>
        LoadControl,
        /// <summary>
        /// The structured view.
        /// </summary>
        StructuredView,
        /// <summary>
        /// The access door.
        /// </summary>
        AccessDoor,
        /// <summary>
        /// The lighhting output.
        /// </summary>
        LightingOutputOld,
        /// <summary>
        /// The access credential.
        /// </summary>
        AccessCredential,
        /// <summary>
        /// The access point.
        /// </summary>
        AccessPoint,
        /// <summary>
        /// The access rights.
        /// </summary>
        AccessRights,
        /// <summary>
        /// The access user.
        /// </summary>
        AccessUser,
        /// <summary>
        /// The access zone.
        /// </summary>
        AccessZone,
        /// <summary>
        /// The credential data input.
        /// </summary>
        CredentialDataInput,
        /// <summary>
        /// The network security.
        /// </summary>
        NetworkSecurity,
        /// <summary>
        /// The bitstring value.
        /// </summary>
        BitstringValue,
        /// <summary>
        /// The characterstring value.
        /// </summary>
        CharacterstringValue,
        /// <summary>
        /// The date pattern value.
        /// </summary>
        DatePatternValue,
        /// <summary>
        /// The date value.
        /// </summary>
        DateValue,
        /// <summary>
        /// The datetimepattern value.
        /// </summary>
        DatetimePatternValue,
        /// <summary>
        /// The datetime value.
        /// </summary>
        DatetimeValue,
        /// <summary>
        /// The integer value.
        /// </summary>
        IntegerValue,
        /// <summary>
        /// The largeanalog value.
        /// </summary>
        LargeAnalogValue,
        /// <summary>
        /// The octetstring value.
        /// </summary>
        OctetstringValue,
        /// <summary>
        /// The positive integer value.
        /// </summary>
        PositiveIntegerValue,
        /// <summary>
        /// The timepattern value.
        /// </summary>
        TimePatternValue,
        /// <summary>
        /// The time value.
        /// </summary>
        TimeValue,
        /// <summary>
        /// The notification forwarder.
        /// </summary>
        NotificationForwarder,
        /// <summary>
        /// The alert enrollment.
        /// </summary>
        AlertEnrollment,
        /// <summary>
        /// The channel.
        /// </summary>
        Channel,
        /// <summary>
        /// The lighting output.
        /// </summary>
        LightingOutput
    } ;
}
