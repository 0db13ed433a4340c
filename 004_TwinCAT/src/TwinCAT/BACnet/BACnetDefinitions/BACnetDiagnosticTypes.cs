/*
 * Holds BACnet diagnostic counters and the wire formats of several service and event-enrollment
 * parameters. The first group of structs holds per-service, frame, memory and server statistics,
 * and each one's ToString gives a one-line summary. The remaining types implement
 * IListSerializable: SetStreamData reads fields in a fixed order from a flat byte array, using
 * BitConverter in machine byte order and cropping consumed bytes with ArrayHelper as it goes.
 * GetStreamData concatenates the same fields in the same order with ArrayHelper.MergeArray. Nested
 * lists are delegated to ListDeserializer, so a field added to one method must be added at the
 * same position in the other.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;

using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    #region Types
    /// <summary>
    /// Counters for a single confirmed service: requests and acknowledgements, each split into sent
    /// and received, each with a matching failure counter.
    /// </summary>
    [Serializable]
    public struct ConfirmedServiceInfo
    {
        [DisplayPerSec("Frames")] public uint nReqSend;
        [DisplayPerSec("Frames"), StatisticsWarning("0")] public uint nReqSendFail;
        [DisplayPerSec("Frames")] public uint nReqRecv;
        [DisplayPerSec("Frames"), StatisticsWarning("0")] public uint nReqRecvFail;
        [DisplayPerSec("Frames")] public uint nAckSend;
        [StatisticsWarning("0"), DisplayPerSec("Frames")] public uint nAckSendFail;
        [DisplayPerSec("Frames")] public uint nAckRecv;
        [DisplayPerSec("Frames"), StatisticsWarning("0")] public uint nAckRecvFail;

        public override string ToString()
        {
            // Send and receive directions are summed per kind, e.g. nReqSend=3, nReqRecv=2,
            // nReqSendFail=1, nReqRecvFail=0 gives "Req 5/1", followed by the same totals for
            // acknowledgements.
            return "Req " + (nReqSend + nReqRecv).ToString() + "/" + (nReqSendFail + nReqRecvFail).ToString() +
                    " - Ack " + (nAckSend + nAckRecv).ToString() + "/" + (nAckSendFail + nAckRecvFail).ToString();
        }
    }

    /// <summary>
    /// Counters for a single unconfirmed service, which has requests only and no acknowledgements.
    /// </summary>
    [Serializable]
    public struct UnConfirmedServiceInfo
    {
        [DisplayPerSec("Frames")] public uint nReqSend;
        [DisplayPerSec("Frames"), StatisticsWarning("0")]public uint nReqSendFail;
        [DisplayPerSec("Frames")]public uint nReqRecv;
        [StatisticsWarning("0"), DisplayPerSec("Frames")]public uint nReqRecvFail;

        public override string ToString()
        {
            // Unlike the confirmed summary, directions are not summed: received and sent are shown
            // separately, each as count/failures, with receive first.
            return "Recv " + nReqRecv.ToString() + "/" + nReqRecvFail.ToString() + " - Send " + nReqSend.ToString() + "/" + nReqSendFail.ToString();
        }
    }

    /// <summary>
    /// Holds one ConfirmedServiceInfo per confirmed service; fields marked Hide are kept in the
    /// struct but flagged by that attribute.
    /// </summary>
    [Serializable]
    public struct BACnetConfirmedServiceStatistics
    {
        public ConfirmedServiceInfo AcknowledgeAlarm;
        public ConfirmedServiceInfo ConfirmedCOVNotification;
        public ConfirmedServiceInfo ConfirmedEventNotification;
        public ConfirmedServiceInfo GetAlarmSummary;
        public ConfirmedServiceInfo GetEnrollmentSummary;
        public ConfirmedServiceInfo SubscribeCOV;
        public ConfirmedServiceInfo AtomicReadFile;
        public ConfirmedServiceInfo AtomicWriteFile;
        public ConfirmedServiceInfo AddListElement;
        public ConfirmedServiceInfo RemoveListElement;
        public ConfirmedServiceInfo ServiceCreateObject;
        public ConfirmedServiceInfo ServiceDeleteObject;
        public ConfirmedServiceInfo ReadProperty;
        [Hide]
        public ConfirmedServiceInfo ReadPropertyConditional;
        public ConfirmedServiceInfo ReadPropertyMultiple;
        public ConfirmedServiceInfo ServiceWriteProperty;
        public ConfirmedServiceInfo WritePropertyMultiple;
        public ConfirmedServiceInfo DeviceCommunicationControl;
        [Hide]
        public ConfirmedServiceInfo ConfirmedPrivateTransfer;
        [Hide]
        public ConfirmedServiceInfo ConfirmedTextMessage;
        public ConfirmedServiceInfo ReinitializeDevice;
        [Hide]
        public ConfirmedServiceInfo VtOpen;
        [Hide]
        public ConfirmedServiceInfo VtClose;
        [Hide]
        public ConfirmedServiceInfo VtData;
        [Hide]
        public ConfirmedServiceInfo Authenticate;
        [Hide]
        public ConfirmedServiceInfo RequestKey;
        public ConfirmedServiceInfo ReadRange;
        [Hide]
        public ConfirmedServiceInfo LifeSafetyOperation;
        public ConfirmedServiceInfo SubscribeCOVProperty;
        public ConfirmedServiceInfo GetEventInformation;

        public override string ToString()
        {
            // The fixed text matches the 21 fields here that are not marked Hide; it is not
            // computed, so adding or hiding a service field means updating it by hand.
            return "21 confirmed services";
        }
    }

	
    /// <summary>
    /// Holds one UnConfirmedServiceInfo per unconfirmed service, with the same Hide convention as
    /// the confirmed statistics.
    /// </summary>
    [Serializable]
    public struct BACnetUnconfirmedServiceStatistics
    {
        public UnConfirmedServiceInfo I_Am;
        public UnConfirmedServiceInfo I_Have;
        public UnConfirmedServiceInfo UnconfirmedCOVNotification;
        public UnConfirmedServiceInfo UnconfirmedEventNotification;
        [Hide]
        public UnConfirmedServiceInfo UnconfirmedPrivateTransfer;
        [Hide]
        public UnConfirmedServiceInfo UnconfirmedTextMessage;
        public UnConfirmedServiceInfo TimeSynchronization;
        public UnConfirmedServiceInfo Who_Has;
        public UnConfirmedServiceInfo Who_Is;
        public UnConfirmedServiceInfo UtcTimeSynchronization;

        public override string ToString()
        {
            // Fixed text matching the 8 fields not marked Hide; it must be kept in step with the
            // field list by hand.
            return "8 unconfirmed services";
        }
    }

    /// <summary>
    /// Frame-level counters; the fields are private, so within this code only ToString reads any of
    /// them.
    /// </summary>
    [Serializable]
    public struct BACnetFrameStatistics
    {
        uint nSegmSendTimeouts; 
		[DisplayPerSec("Frames")] uint nFrameQueuedCnt;
        [DisplayPerSec("Frames")] uint nFrameSendCnt; 
		[DisplayPerSec("Frames"), StatisticsWarning("0")]uint nFrameSendFailCnt; 
		[DisplayPerSec("Frames")] uint nFrameRecvCnt;
        [DisplayPerSec("Frames"),StatisticsWarning("0")] uint nFrameRecvFailCnt;
        uint nLinkStatusChangedCnt;

        public override string ToString()
        {
            // Only the receive and send frame counts appear in the summary; the failure, queued,
            // timeout and link counters are left out.
            return "BACnet Frames: Recv " + nFrameRecvCnt.ToString() + " - Send " + nFrameSendCnt.ToString();
        }
    }

    /// <summary>
    /// Memory and queue diagnostics; the memory byte counts feed the ToString summary.
    /// </summary>
    [Serializable]
    public struct BACnetInfo
    {
		public int nAmsAlloc;                       
		public uint nAmsAllocCntMax;                
		public uint nAmsAllocFailCnt;               
		public uint nCeAvailPhysMemBytes;
		public ulong nCeAvailFlashMemBytes;

		public uint nRecvFrameFifoSize;         // Receive data fifo size e.g. 512k
        public uint nSendFrameFifoSize;         // Send data fifo size e.g. 512k
        public uint nRecvSegmUDPFramesListSize; // Current size of receive frame tracked segmented UDP queue
		public uint nRecvSegmFramesListSize;	// Current size of receive frame tracked segmented MSTP queue
		public uint nSendSegmFramesListSize;	// Current size of send frame tracked segmented MSTP queue
		public uint nClientScanListSize;		// Send frame request queue size due to scan
		public uint nAmsRecvMissCount;          // Number of ams frames to the terminal that could not be forwarded

        public override string ToString()
        {
			// A zero physical-memory count is treated as "no memory data", and the generic label
			// is returned instead of figures.
			if (nCeAvailPhysMemBytes > 0)
			{
				// Bytes are converted to megabytes by dividing by 1024*1024, e.g. 3145728 bytes
				// gives 3.000 with the F3 format; the flash count is a ulong cast to float.
				float freeRAM = (float)nCeAvailPhysMemBytes / (1024.0f * 1024.0f);
				float freeFlash = (float)nCeAvailFlashMemBytes / (1024.0f * 1024.0f);
				return "Free RAM " + string.Format("{0:F3}", freeRAM) + "MB Free Flash " + string.Format("{0:F3}", freeFlash) + "MB";
			}
			else
				return "Memory Info";
        }

    }

    [Serializable]
    public struct BACnetServerStatistics
    {
        public uint nOpenRequests;			// number of current requests
        public uint nRequestRetries;		// number of request retries
        public uint nRequestTimeOuts;		// number of request timeouts

        [DisplayPerSec("Changes")]public uint nPropChanges;             // number of property changes
        public uint nPersistWrites;         // number of file writes (= memory state changes)
    	public uint persistChangeSetId;		// next change set id to write

        /// <summary>
        /// The 0xffffffff value noted on the field means no write is pending; this code only stores
        /// it.
        /// </summary>
        public uint secPersistNextWrite;	// time in sec to next file write (0xffffffff if nothing to do)

        public BACnetDateTime persistLastWrite;

        public override string ToString()
        {
            // A zero day in the last persist timestamp is taken to mean no server has been loaded,
            // so the change counter is not shown.
            if (persistLastWrite.date.day == 0)
                return "No Server loaded.";
            return "Property Changes: " + nPropChanges.ToString();
        }

    }
    #endregion
    #region Subscription

    /// <summary>
    /// One device found by a scan: its object identifier, network address, IP and UDP port, vendor
    /// and Ethernet MAC.
    /// </summary>
    [Serializable]
    public struct BACnetScanResult
    {
        public BACnetObjectIdentifier deviceObjIdentifier;
        public BACnetAddress netAddress;
        public int ipAddress;
        public UInt16 udpPort;
        public UInt16 vendorId;
        public BACnetEthernetAddress ethernetMacAddr;
        public IPAddress GetIpAddress()
        {
            // ipAddress holds the first octet in its most significant byte; the bytes from
            // BitConverter.GetBytes are reversed to build the address, e.g. 0xC0A80001 on a
            // little-endian machine gives [01,00,A8,C0], reversed to 192.168.0.1.
            IPAddress ret = new IPAddress(new Byte[]{BitConverter.GetBytes(ipAddress)[3],BitConverter.GetBytes(ipAddress)[2],
                                                     BitConverter.GetBytes(ipAddress)[1],BitConverter.GetBytes(ipAddress)[0]});
            return ret;
        }
    }

    #endregion
    #region EEConfig

    /// <summary>
    /// Parameters for a device communication control request: a control choice, a duration and a
    /// password, laid out as 4 + 4 bytes followed by the password's own encoding.
    /// </summary>
    public struct ComControl : IListSerializable
    {
        public ComControlChoice comControl;
        public System.UInt32 timeDuration;
        public BACnetCharacterString password;

        public bool SetStreamData(byte[] data)
        {
            // An empty buffer is rejected and leaves the fields unchanged; a non-empty buffer is
            // assumed to hold at least the two 4-byte heads.
            if (data.Length == 0)
                return false;
            byte[] temp = ArrayHelper.GetArrayHead(data, 4);
            // The integer is used as a position in the array from Enum.GetValues (sorted by
            // value), not cast directly, while GetStreamData writes the numeric value; the two
            // agree when the members are numbered consecutively from zero, and a position past the
            // end throws.
            this.comControl = (ComControlChoice)Enum.GetValues(typeof(ComControlChoice)).GetValue(BitConverter.ToInt32(temp, 0));
            data = ArrayHelper.CropArray(data, 4);
            temp = ArrayHelper.GetArrayHead(data, 4);
            this.timeDuration = BitConverter.ToUInt32(temp, 0);
            data = ArrayHelper.CropArray(data, 4);
            this.password = new BACnetCharacterString();
            // Everything left after the 8 header bytes is handed to the password, so the password
            // must be the last field in the stream.
            this.password.SetStreamData(data);

            return true;
        }

        public byte[] GetStreamData()
        {
            byte[] p0 = BitConverter.GetBytes((UInt32)this.comControl);
            byte[] p1 = this.password.GetStreamData();
            byte[] duration = BitConverter.GetBytes(timeDuration);

            // Written in the same order that SetStreamData reads: choice, duration, then password;
            // the local variables are built in a different order but merged in this one.
            return ArrayHelper.MergeArray(p0, duration, p1);
        }
    }

    /// <summary>
    /// Parameters for a reinitialize-device request: a 4-byte target state followed by the
    /// password's encoding.
    /// </summary>
    public struct ReinitializeDev : IListSerializable
    {
        public BACnetReinitializedStateOfDevice reinitializeState;
        public BACnetCharacterString password;
        
        public bool SetStreamData(byte[] data)
        {
            if (data.Length == 0)
                return false;

            byte[] temp = ArrayHelper.GetArrayHead(data, 4);
            // Same index lookup as in ComControl: the 4-byte value selects a position in the
            // sorted Enum.GetValues array, and the write side emits the numeric value.
            this.reinitializeState = (BACnetReinitializedStateOfDevice)Enum.GetValues(typeof(BACnetReinitializedStateOfDevice)).GetValue(BitConverter.ToInt32(temp, 0));
            data = ArrayHelper.CropArray(data, 4);
            this.password = new BACnetCharacterString();
            this.password.SetStreamData(data);

            return true;
        }

        /// <summary>
        /// Mirror of SetStreamData: 4-byte state, then the password bytes.
        /// </summary>
        public byte[] GetStreamData()
        {
            byte[] p0 = BitConverter.GetBytes((UInt32)this.reinitializeState);
            byte[] p1 = this.password.GetStreamData();

            return ArrayHelper.MergeArray(p0, p1);
        }
    }
    #endregion
 
    #region BACnetAccumulatorRecord

    /// <summary>
    /// Accumulator record with a fixed 20-byte layout: an 8-byte timestamp at offset 0, then
    /// present value at 8, accumulated value at 12 and status at 16.
    /// </summary>
    [Serializable]
    public struct BACnetAccumulatorRecord : IListSerializable
    {
        public BACnetDateTime timestamp;
        public UInt32 presentValue;           //4			BACnetUnsignedValue
        public UInt32 accumulatedValue;       //4			BACnetUnsignedValue
        public BACnetAccumulatorStatus accumulatorStatus; //4


        public bool SetStreamData(byte[] data)
        {
            // Only an empty buffer is rejected; a non-empty buffer shorter than 20 bytes makes the
            // BitConverter reads throw.
            if (data.Length == 0)
                return false;

            // Only the first 8 bytes go to the timestamp; the later fields are read at absolute
            // offsets from the uncropped buffer rather than by cropping.
            byte[] temp = ArrayHelper.GetArrayHead(data, 8);
            this.timestamp = Deserializer<BACnetDateTime>.RawDeserialize(temp);
            this.presentValue = BitConverter.ToUInt32(data, 8);
            this.accumulatedValue = BitConverter.ToUInt32(data, 12);
            this.accumulatorStatus = (BACnetAccumulatorStatus)BitConverter.ToUInt32(data, 16);

            return true;
        }

        /// <summary>
        /// Serializes in the same order; the timestamp must serialize to 8 bytes for the offsets
        /// used by SetStreamData to line up.
        /// </summary>
        public byte[] GetStreamData()
        {
            byte[] p0 = Deserializer<BACnetDateTime>.RawSerialize(this.timestamp);
            byte[] p1 = BitConverter.GetBytes(this.presentValue);
            byte[] p2 = BitConverter.GetBytes(this.accumulatedValue);
            byte[] p3 = BitConverter.GetBytes((UInt32)this.accumulatorStatus);

            return ArrayHelper.MergeArray(p0, p1, p2, p3);
        }
    }


    #endregion

    #region COV_CriteriaParameters

    /// <summary>
    /// Wrapper that lets a variable-length list of AnyType values be one field of another
    /// serializable type.
    /// </summary>
    [Serializable]
    public class AnyTypeList :
    IListSerializable
    {
        public AnyType[] entries;

        public AnyTypeList()
        {
            this.entries = new AnyType[0];
        }


        public bool SetStreamData(Byte[] data)
        {
            // The whole buffer is given to ListDeserializer, and the result replaces the current
            // array rather than appending to it.
            this.entries = ListDeserializer<AnyType>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            // A null array is written as an empty list, so serializing never depends on entries
            // having been set.
            if (this.entries == null)
                return ListDeserializer<AnyType>.RawSerializeList(new List<AnyType>());
            else
                return ListDeserializer<AnyType>.RawSerializeList(new List<AnyType>(this.entries));
        }
    }


    /// <summary>
    /// Change-of-bitstring event parameters: a 4-byte time delay, a bitmask, zero padding to a
    /// 4-byte boundary, then a list of bitstring values.
    /// </summary>
    [Serializable]
    public class EE_Change_of_Bitstring : IListSerializable
    {
        public System.UInt32 timeDelay;
        public AnyType bitmask;
        public AnyTypeList listOfBitStringValues;

        public EE_Change_of_Bitstring()
        {
            this.bitmask = new AnyType();
            this.listOfBitStringValues = new AnyTypeList();
        }

        /// <summary>
        /// Rounds up to the next multiple of 4, e.g. 5 gives (5+3)/4*4 = 8, and 8 stays 8.
        /// </summary>
        private System.UInt32 AlignedSize(System.UInt32 nSize)
        {
            // Aligns the string size with the maximal element of the structure
            return (nSize + sizeof(System.UInt32) - 1) / sizeof(System.UInt32) * sizeof(System.UInt32);
        }

        public bool SetStreamData(Byte[] data)
        {
            // No length check is made here; the first 4 bytes are taken as the time delay
            // directly.
            this.timeDelay = BitConverter.ToUInt32(data, 0);
            data = ArrayHelper.CropArray(data, sizeof(System.UInt32));
            this.bitmask = new AnyType();			// it is a trick to have two structure types within one list
            this.bitmask.SetStreamData(data);
            // With bitmask.nSize = 5, AlignedSize(9) = 12 bytes are skipped, which covers the
            // bitmask and the padding GetStreamData inserted after it.
            data = ArrayHelper.CropArray(data, (int)AlignedSize(this.bitmask.nSize + sizeof(System.UInt32)));// takes the two types size + the offset + a leading dword
            this.listOfBitStringValues.SetStreamData(data);

            return true;
        }

        public byte[] GetStreamData()
        {
            byte[] p0 = BitConverter.GetBytes(this.timeDelay);
            p0 = ArrayHelper.MergeArray(p0, bitmask.GetStreamData());
            // Zero bytes are appended until the buffer, counted from the start of the time delay,
            // is a multiple of 4, so the list begins on a 4-byte boundary as the read side
            // expects.
            while (p0.Length % 4 != 0)		// additional padding
                p0 = ArrayHelper.MergeArray(p0, new byte[1]);
            p0 = ArrayHelper.MergeArray(p0, listOfBitStringValues.GetStreamData());
            return p0;
        }
    }

    /// <summary>
    /// One BACnet property state: a 4-byte choice selector followed by the value of the one field
    /// that choice names; all other fields are ignored for that instance.
    /// </summary>
    [Serializable]
    public class BACnetPropertyState : IListSerializable
    {
        public BACnetPropertyStateChoice choice;
        public bool booleanvalue;
        public BACnetBinaryPV binaryvalue;
        public BACnetEventType eventtype;
        public BACnetPolarity polarity;
        public BACnetProgramRequest programchange;
        public BACnetProgramState programstate;
        public BACnetProgramError reasonforhalt;
        public BACnetReliability reliability;
        public BACnetEventState state;
        public BACnetDeviceStatus systemstatus;
        public BACnetEngineeringUnits units;
        public UInt32 unsignedvalue;
        public BACnetLifeSafetyMode lifesafetymode;
        public BACnetLifeSafetyState lifesafetystate;
        public BACnetRestartReason restartreasion;
        public UInt32 dooralarmstate;
        public BACnetAction action;
        public UInt32 doorsecuredstatus;
        public UInt32 doorstatus;
        public UInt32 doorvalue;
        public BACnetFileAccessMethod fileaccessmethod;
        public UInt32 lockstatus;
        public BACnetLifeSafetyOperation lifesafetyoperation;
        public BACnetMaintenance maintenance;
        public BACnetNodeType nodetype;
        public BACnetNotifyType notifytype;
        public UInt32 securitylevel;
        public UInt32 shedstate;
        public UInt32 silencedstate;
        public UInt32 reserved_ctx29;
        public UInt32 accessevent;
        public UInt32 zoneoccupancystate;
        public UInt32 accesscredentialdisablereason;
        public UInt32 accesscredentialdisable;
        public UInt32 authennticationstatus;
        public BACnetBackupState backupstate;


        public bool SetStreamData(byte[] data)
        {
            // The selector is read from the first 4 bytes and then cropped off, so the value
            // always starts at offset 0 of the remaining data.
            choice = (BACnetPropertyStateChoice)BitConverter.ToUInt32(data, 0);
            data = ArrayHelper.CropArray(data, 4);
            switch (choice)
            {
                case BACnetPropertyStateChoice.booleanvalue:		// from switch we don't have to check index of choice
                    // Only the first byte is read; any non-zero value counts as true, matching the
                    // single byte BitConverter.GetBytes(bool) writes.
                    booleanvalue = (data[0] > 0) ? true : false;
                    break;
                default:
                    {
                        // The field is found by position: the choice's numeric value plus one,
                        // skipping choice at index 0, e.g. value 3 selects index 4, polarity. This
                        // relies on GetFields returning fields in declaration order, so inserting
                        // or reordering fields changes which field each choice maps to, and a
                        // value past the last field throws.
                        System.Reflection.FieldInfo finfo = (GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))[(int)choice + 1];
                        if (finfo.FieldType.IsEnum)
                        {
                            // Enum fields are cast from the raw value, matching what GetStreamData
                            // writes.
                            object res = Enum.ToObject(finfo.FieldType, BitConverter.ToInt32(data, 0));
                            finfo.SetValue(this, res);
                        }
                        else
                        {
                            // Non-enum fields here are UInt32, so the raw deserializer is asked
                            // for the field's runtime type.
                            object res = Deserializer<Object>.RawDeserialize(data, finfo.FieldType);
                            finfo.SetValue(this, res);
                        }
                    }
                    break;
            }

            return true;
        }

        public byte[] GetStreamData()
        {
            byte[] type = BitConverter.GetBytes((int)choice);		// choice selector
            byte[] p = null;
            switch (choice)
            {
                case BACnetPropertyStateChoice.booleanvalue:
                    // A bool serializes to a single byte, so this case writes 4 + 1 bytes rather
                    // than 4 + 4.
                    p = BitConverter.GetBytes(booleanvalue);
                    break;
                default:
                    {
                        // Same position-based lookup as in SetStreamData, so both directions pick
                        // the same field for a given choice.
                        System.Reflection.FieldInfo finfo = (GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))[(int)choice + 1];
                        if (finfo.FieldType.IsEnum)
                        {
                            System.Enum e = (System.Enum)finfo.GetValue(this);
                            // Enum values are written as 4-byte Int32, which is what SetStreamData
                            // reads back with ToInt32.
                            p = BitConverter.GetBytes(Convert.ToInt32(e));
                        }
                        else
                            p = Deserializer<Object>.RawSerialize(finfo.GetValue(this), finfo.FieldType);
                    }
                    break;
            }
            return ArrayHelper.MergeArray(type, p);
        }
    }


    /// <summary>
    /// List wrapper for property states, used as the value list of a change-of-state event.
    /// </summary>
    [Serializable]
    public class BACnetPropertyStateList :
        IListSerializable
    {
        public BACnetPropertyState[] entries;

        public BACnetPropertyStateList()
        {
            this.entries = new BACnetPropertyState[0];
        }


        public bool SetStreamData(Byte[] data)
        {
            this.entries = ListDeserializer<BACnetPropertyState>.RawDeserializeList(data).ToArray();

            return true;
        }

        public byte[] GetStreamData()
        {
            // As with AnyTypeList, a null array serializes as an empty list.
            if (this.entries == null)
                return ListDeserializer<BACnetPropertyState>.RawSerializeList(new List<BACnetPropertyState>());
            else
                return ListDeserializer<BACnetPropertyState>.RawSerializeList(new List<BACnetPropertyState>(this.entries));
        }
    }


    /// <summary>
    /// Change-of-state event parameters: a 4-byte time delay followed by the property state list,
    /// which takes the rest of the buffer.
    /// </summary>
    [Serializable]
    public class EE_Change_of_State :
        IListSerializable
    {
        public UInt32 timeDelay;
        public BACnetPropertyStateList listOfPropertyStateValues;

        public EE_Change_of_State()
        {
            this.listOfPropertyStateValues = new BACnetPropertyStateList();
        }
        public bool SetStreamData(byte[] data)
        {
            this.timeDelay = BitConverter.ToUInt32(data, 0);
            data = ArrayHelper.CropArray(data, 4);
            // A fresh list object is created before parsing, so no entries from an earlier call
            // survive.
            this.listOfPropertyStateValues = new BACnetPropertyStateList();
            this.listOfPropertyStateValues.SetStreamData(data);

            return true;
        }

        public byte[] GetStreamData()
        {
            return ArrayHelper.MergeArray(BitConverter.GetBytes(timeDelay), listOfPropertyStateValues.GetStreamData());
        }
    }
 
    /// <summary>
    /// Criteria for a change-of-value event: a 4-byte choice, then either a bitmask or a 4-byte
    /// float increment.
    /// </summary>
    [Serializable]
    public class EE_Change_of_ValueParameter :
        IListSerializable
    {
        public CovCriteriaChoice choice;
        public AnyType bitmask = new AnyType();
        public float referencedPropertyIncrement;

        public bool SetStreamData(byte[] data)
        {
            this.choice = (CovCriteriaChoice)BitConverter.ToUInt32(data, 0);
            data = ArrayHelper.CropArray(data, 4);
            // A choice that is neither case leaves both values unchanged; the bitmask object from
            // the field initializer is reused rather than replaced.
            switch (choice)
            {
                case CovCriteriaChoice.bitmask:
                    this.bitmask.SetStreamData(data);
                    break;
                case CovCriteriaChoice.referencedPropertyIncrement:
                    this.referencedPropertyIncrement = BitConverter.ToSingle(data, 0);
                    break;
            }

            return true;
        }

        public byte[] GetStreamData()
        {
            // Any choice other than bitmask writes the float, so an unknown choice still produces
            // 4 + 4 bytes.
            if (choice == CovCriteriaChoice.bitmask)
                return ArrayHelper.MergeArray(BitConverter.GetBytes((int)choice), bitmask.GetStreamData());
            else
                return ArrayHelper.MergeArray(BitConverter.GetBytes((int)choice), BitConverter.GetBytes(referencedPropertyIncrement));
        }
    }

    /// <summary>
    /// Change-of-value event parameters: a 4-byte time delay followed by the criteria, which take
    /// the rest of the buffer.
    /// </summary>
    [Serializable]
    public class EE_Change_of_Value :
        IListSerializable
    {
        public UInt32 timeDelay;
        public EE_Change_of_ValueParameter prm = new EE_Change_of_ValueParameter();

        public bool SetStreamData(byte[] data)
        {
            this.timeDelay = BitConverter.ToUInt32(data, 0);
            data = ArrayHelper.CropArray(data, 4);
            // The criteria object is replaced before parsing, so a value from an earlier call
            // cannot remain.
            this.prm = new EE_Change_of_ValueParameter();
            this.prm.SetStreamData(data);

            return true;
        }

        public byte[] GetStreamData()
        {
            return ArrayHelper.MergeArray(BitConverter.GetBytes(timeDelay), prm.GetStreamData());
        }
    }


    #endregion


    #region EE_ChangeOfLifeSafety

    /// <summary>
    /// One life-safety state stored as a 4-byte unsigned value.
    /// </summary>
    [Serializable]
    public class BACnetLifeSafetyStateListEntry :
        IListSerializable
    {
        public BACnetLifeSafetyState value;

        public bool SetStreamData(Byte[] data)
        {
            this.value = (BACnetLifeSafetyState)BitConverter.ToUInt32(data, 0);

            return true;
        }

        public byte[] GetStreamData()
        {
            return BitConverter.GetBytes((UInt32)this.value);
        }

        public override string ToString()
        {
            // Gives the enum member name, or the number if the value has no named member.
            return this.value.ToString();
        }
    }

    /// <summary>
    /// List wrapper for life-safety states, used twice by EE_Change_of_Life_Safety.
    /// </summary>
    [Serializable]
    public class BACnetLifeSafetyStateList :
        IListSerializable
    {
        public BACnetLifeSafetyStateListEntry[] entries;

        public BACnetLifeSafetyStateList()
        {
            this.entries = new BACnetLifeSafetyStateListEntry[0];
        }


        public bool SetStreamData(Byte[] data)
        {
            this.entries = ListDeserializer<BACnetLifeSafetyStateListEntry>.RawDeserializeList(data).ToArray();

            return true;
        }

        public byte[] GetStreamData()
        {
            // Unlike the other list wrappers there is no null check here, so entries must not be
            // null; the constructor starts it as an empty array.
            return ListDeserializer<BACnetLifeSafetyStateListEntry>.RawSerializeList(new List<BACnetLifeSafetyStateListEntry>(this.entries));
        }
    }

    /// <summary>
    /// Change-of-life-safety event parameters: time delay, mode property reference, then two
    /// life-safety state lists written back to back.
    /// </summary>
    [Serializable]
    public class EE_Change_of_Life_Safety :
        IListSerializable
    {
        public UInt32 timeDelay;
        public BACnetDeviceObjectPropertyReference mode_property_reference;
        public BACnetLifeSafetyStateList list_of_life_safety_alarm_values;
        public BACnetLifeSafetyStateList list_of_alarm_values;

        public EE_Change_of_Life_Safety()
        {
            this.list_of_alarm_values = new BACnetLifeSafetyStateList();
            this.list_of_life_safety_alarm_values = new BACnetLifeSafetyStateList();
        }

        public bool SetStreamData(byte[] data)
        {
            // The read order is fixed: 4-byte delay, then the reference at its marshaled size,
            // then the two lists.
            this.timeDelay = BitConverter.ToUInt32(data, 0);
            data = ArrayHelper.CropArray(data, 4);
            this.mode_property_reference = Deserializer<BACnetDeviceObjectPropertyReference>.RawDeserialize(data);
            // The reference is skipped by its marshaled struct size, so its serialized form must
            // have exactly that length.
            data = ArrayHelper.CropArray(data, Marshal.SizeOf(typeof(BACnetDeviceObjectPropertyReference)));
            this.list_of_life_safety_alarm_values.SetStreamData(data);
            // The byte length of the first list is not stored in the stream; it is found by
            // re-serializing the parsed list, which is correct only if that list round-trips to
            // the same number of bytes.
            data = ArrayHelper.CropArray(data, this.list_of_life_safety_alarm_values.GetStreamData().Length);
            this.list_of_alarm_values.SetStreamData(data);

            return true;
        }

        public byte[] GetStreamData()
        {
            byte[] p0 = ArrayHelper.MergeArray(BitConverter.GetBytes(this.timeDelay),
                                               Deserializer<BACnetDeviceObjectPropertyReference>.RawSerialize(this.mode_property_reference),
                                               this.list_of_life_safety_alarm_values.GetStreamData(),
                                               this.list_of_alarm_values.GetStreamData());
            return p0;
        }
    }


    #endregion

    #region EE_Extended

    /// <summary>
    /// Extended event parameters: a 4-byte vendor id, a 4-byte event type, then a list of
    /// parameters that takes the rest of the buffer.
    /// </summary>
    [Serializable]
    public class EE_extended : IListSerializable
    {
        public UInt32 vendorId;
        public UInt32 extendedEventType; //4

        public AnyTypeList parameterList;

        public EE_extended()
        {
            this.parameterList = new AnyTypeList();
        }

        public bool SetStreamData(byte[] data)
        {
            // Both header values are read at fixed offsets 0 and 4 before the 8 bytes are cropped
            // off for the parameter list.
            this.vendorId = BitConverter.ToUInt32(data, 0);
            this.extendedEventType = BitConverter.ToUInt32(data, 4);
            data = ArrayHelper.CropArray(data, 8);
            this.parameterList.SetStreamData(data);

            return true;
        }

        public byte[] GetStreamData()
        {
            byte[] p0 = ArrayHelper.MergeArray(BitConverter.GetBytes(this.vendorId),
                                               BitConverter.GetBytes(this.extendedEventType),
                                               this.parameterList.GetStreamData());

            return p0;
        }
    }

	#endregion

}
