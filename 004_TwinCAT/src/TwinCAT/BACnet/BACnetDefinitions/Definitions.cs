using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    // #STRUCT: PropertyDesc
    //
    //! Property description structure. This structure describes the BACnet properties of an objects.
    //! 
    //////////////////////////////////////////////////////////////////////////////////////////////
    public struct PropertyDesc
    {
        //! Property type according to BACnetPropertyIdentifier enumeration
        public BACnetPropertyIdentifier propType;
        //! Data type according to BACnetDataTypes enumeration
        public BACnetDataTypes dataType;
        //! Pointer to data which represents the current value of the property
        public uint pData;
        //! Length of one element in bytes
        public uint nLengthOfElement;
        //! Number of elements
        public uint nNumberOfElements;
        //! Change identifier. This value will increased while property was changed.
        public uint lastChangeId;
        //! Internal use only.
        public ushort flagData;
        //! Internal use only.
        public uint nAllocMemory;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    // #STRUCT: Floating_limit
    //
    //! Alarm structure for  floating limit notification mechanism
    //! 
    //////////////////////////////////////////////////////////////////////////////////////////////
    public struct Floating_limit
    {
        //! Value the exceeded limit.
        public float reference_value;
        //! Status flags value as defined in the specification
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;
        //! Calculated exceeded limit: Setpoint + limit (low) - OR - Setpoint - limit (high)
        public float setpoint_value;
        //! Lower or upper error limit defined by properties LOW_DIFF_LIMIT/HIGH_DIFF_LIMIT
        public float error_limit;
    }


    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    // #STRUCT: Out_of_Range
    //
    //! Alarm structure for  out of range notification mechanism
    //! 
    //////////////////////////////////////////////////////////////////////////////////////////////
    public struct Out_of_Range
    {
        //! Value which exceeds the range
        public float exceeding_value;
        //! Status flags value as defined in the specification
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;
        //! Deadband defined by DEADBAND property
        public float deadband;
        //! Exceeded limit defined by HIHGLIMIT/LOWLIMIT property
        public float exceeded_limit;
    }


    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    // #STRUCT: Unsigned_range
    //
    //! Alarm structure for  unsigned range notification mechanism
    //! 
    //////////////////////////////////////////////////////////////////////////////////////////////
    public struct Unsigned_range
    {
        //! Value the exceeds the range
        public uint exceeding_value;
        //! Status flags value as defined in the specification
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;
        //! Exceeded limit defined by HIHGLIMIT/LOWLIMIT property
        public uint exceeded_limit;


    }

    /// <summary>
    /// Holds an optional binary fallback; validFields tells whether fallbackValue was supplied, so
    /// read the value only when that is set.
    /// </summary>
    public struct FallbackBinaryValue{
        public uint validFields;
        [Optional]
        public BACnetBinaryPV fallbackValue;
    }

    /// <summary>
    /// Real-valued counterpart of FallbackBinaryValue; fallbackValue is meaningful only when
    /// validFields marks it present.
    /// </summary>
    public struct FallbackRealValue{
        public uint validFields;
        [Optional]
        public float fallbackValue;
    }

    /// <summary>
    /// A COV subscriber is described by its recipient together with the IP address, UDP port and
    /// MAC address used to reach it.
    /// </summary>
    public struct SubscribeCOVRecipient{
        public BACnetRecipient recipient;
        public uint ipAddress;
        public ushort udpPort;
        public BACnetEthernetAddress macAddress;
    } 

    /// <summary>
    /// Records when a notification was received and whether it has been acknowledged.
    /// </summary>
    public struct NotificationStatus{
        public BACnetDateTime recvTime;
        public bool isAcknowlegded;
    }

    /// <summary>
    /// Foreign device table entry; the time-to-live and purge values are counted in seconds and
    /// each fits in a ushort.
    /// </summary>
    public struct FDTEntry{
        public IpEntry ipAddr;
        public ushort udpPort;
        public ushort timeToLiveSecs;
        public ushort purgeSecs;
        public ushort flags;
    }

    /// <summary>
    /// Disabled and Initialize are pinned to 0 and 1; the later states number upward from there, so
    /// inserting a member shifts every value after it.
    /// </summary>
    public enum PersistentDataState{
        Disabled=0,
        Initialize=1,   
        NoChange,
        Ready,  
        Write,
        Writing,
    }


    /// <summary>
    /// These values are the character set codes stored with a BACnetCharacterString, so renumbering
    /// changes how strings are read.
    /// </summary>
    public enum StringEncodingTypes{    // BACnetCharacterString          
        ASCII_UTF8 = 0,         // UTF-8
        DBCS = 1,
        JIS = 2,
        USC4 = 3,
        USC2 = 4,               // ISO10646, 2 byte UNICODE
        ISO8859 = 5
    };

    /// <summary>
    /// Numbers the fields of an event notification request from 0 to 12 in their fixed order.
    /// </summary>
    public enum EventNotificationRequestFields
    {
            notify_processIdentifier =0,
            notify_initiatingDeviceIdentifier=1,
            notify_eventObjectIdentifier=2,
            notify_timeStamp=3,
            notify_notificationClass=4,
            notify_priority=5,
            notify_eventType=6,
            notify_messageText=7,
            notify_notifyType=8,
            notify_ackRequired=9,
            notify_fromState=10,
            notify_toState=11,
            notify_eventValues=12
    }

    /// <summary>
    /// Invalid takes the next value, 2, and marks a mode that is not set.
    /// </summary>
    public enum PdWriteMode{
        OnChange = 0,
        Periodic = 1,
        Invalid,
    };

    /// <summary>
    /// Invalid takes the next value, 7, so any new mode has to go before it.
    /// </summary>
    public enum PdReadMode{
        UnconfirmedCov = 0,
        ReadProperty = 1,
        CovAndPolling = 2,
        ConfirmedCov = 3,
        RpmO = 4,
        RpmC = 5,
        UnsolicitedCov = 6,
        Invalid,
    };


    /// <summary>
    /// Tells whether a read result carries a value or an access error.
    /// </summary>
    public enum ReadResultsChoice {
        Value = 0,
        AccessError = 1
    };

    /// <summary>
    /// Explicit offsets fix this record at 8 bytes: a 4-byte bit offset, then propId at byte 4 and
    /// priority at byte 6.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct ProcessDataCfg{
        [FieldOffset(0)]
        public uint bitOffs;
        [FieldOffset(4)]
        public ushort propId;
        [FieldOffset(6)]
        public ushort priority;
    }

    /// <summary>
    /// Addresses are stored as raw ints; the two reserved bytes pad the record out to 16 bytes.
    /// </summary>
    public struct TcIoIpSettings{ 
        public int ipAddr;
        public int subMask;
        public int gateway;
        public byte dhcpEnable;
        public byte manualSettings;
        public byte reserved1;
        public byte reserved2;
    }

    /// <summary>
    /// The reserved ushort makes the record 12 bytes.
    /// </summary>
    public struct TcIoBACnetClientCfg{              
        public int bacNetId;
        public int ipAddr;
        public ushort adsPort;
        public ushort reserved;
    };

    /// <summary>
    /// Bounds for read-property-multiple: the number of requests and the properties per request.
    /// </summary>
    public struct TcIoRpmSettings{ 
        public uint maxRequests; 
        public uint propsPerReq; 
    };
}
