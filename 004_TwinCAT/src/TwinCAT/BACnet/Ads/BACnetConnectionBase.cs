/*
 * Wraps one ADS connection to a BACnet device and turns BACnet reads, writes, alarm and event
 * queries and object create/delete calls into ADS Read, Write and ReadWrite calls on index groups
 * that encode the request. Each constructor fills the shared fields that every later call uses:
 * the device AMS net id, the ADS port, the BACnet device id and the client. Outgoing values are
 * turned into raw bytes by SerializeOnlineData, and incoming bytes become .NET objects through
 * FormatOnlinePropertyValue, chosen by the display type of each property description. Several
 * readers try a batch request first and fall back to one request per property or per index when
 * the batch fails or returns too little.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using System.Runtime.InteropServices;
using TwinCAT.BACnet.Extension;

namespace TwinCAT.BACnet.Ads
{
    /// <summary>
    /// Holds the connection state shared by all members. A method is usable only after a
    /// constructor has connected m_adsClient.
    /// </summary>
    public class BACnetConnectionBase
    {
        /// <summary>
        /// BACnet device instance id. It stays 0 unless a constructor sets it. The constructor that
        /// takes an existing client never sets it.
        /// </summary>
        public int m_bacnetId = 0;
        public AmsNetId m_deviceNetId;
        public int m_adsPort;
        /// <summary>
        /// The constructor that takes a client replaces this initializer's instance. Reconnect
        /// replaces it as well.
        /// </summary>
        public TcAdsClient m_adsClient = new TcAdsClient();

        /// <summary>
        /// Reads the current ADS state and writes a control request only when the state is not
        /// Config. It keeps the current device state value.
        /// </summary>
        public void ActivateTwinCATConfigMode()
        {
            StateInfo currentState = m_adsClient.ReadState();

            if (currentState.AdsState == AdsState.Config == false)
            {
                m_adsClient.WriteControl(new StateInfo(AdsState.Config, currentState.DeviceState));
            }
        }
    
        /// <summary>
        /// Reads port and device id from the tree item's XML, then takes the AMS net id from the
        /// parent item's XML. It then connects and sets the timeout. The item XML must hold either
        /// the client or the server parameter set.
        /// </summary>
        public BACnetConnectionBase(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            XmlDocument xml = new XmlDocument();
            ulong devNetId = 0;

            string strXml = ipItem.ProduceXml(true);
            xml.LoadXml(strXml);

            // If a client configuration adsPort parameter exists, the item is treated as a client.
            // Otherwise both values are read from the server parameter names.
            if (XmlHelper.ValueParameterExists(xml, "BACnetClientConfiguration.adsPort"))
            {
                // The cast to ushort keeps only the low 16 bits of the port before it is stored in
                // the int field.
                this.m_adsPort = (ushort)XmlHelper.ReadParameterValueInt32(xml, "BACnetClientConfiguration.adsPort");
                this.m_bacnetId = XmlHelper.ReadParameterValueInt32(xml, "BACnetClientConfiguration.bacNetId");
            }
            else
            {
                this.m_adsPort = (ushort)XmlHelper.ReadParameterValueInt32(xml, "BACnetServerConfiguration.adsPort");
                this.m_bacnetId = XmlHelper.ReadParameterValueInt32(xml, "BACnetServerConfiguration.bacNetId");
            }

            // The same XmlDocument is reloaded with the parent's XML, so the item's own XML is no
            // longer available after this point.
            strXml = ipItem.Parent.ProduceXml(true);
            xml.LoadXml(strXml);
            devNetId = XmlHelper.ReadParameterValueUInt64(xml, "TcIoOwnAmsNetId.netId");

            // Combines the raw net id read from the parent with the system manager's target net
            // id. The adjusted value is the address that gets connected.
            this.m_deviceNetId = AdsHelper.GetAdjustedNetId(devNetId, ipSysMan.GetTargetNetId());
            this.m_adsClient.Connect(this.m_deviceNetId, m_adsPort);
            this.m_adsClient.Timeout = Const.AdsBACnetTimeOut;
        }

        /// <summary>
        /// Disposes the client when the object is finalized and swallows any exception, because a
        /// finalizer must not throw.
        /// </summary>
        ~BACnetConnectionBase()
        {
            try
            {
                if (this.m_adsClient.Disposed == false)
                {
                    this.m_adsClient.Dispose();
                }
            }
            catch (System.Exception){ }       
        }

        /// <summary>
        /// Adopts an already connected client and copies its port and net id. It does not change
        /// the timeout. m_bacnetId stays 0 here.
        /// </summary>
        public BACnetConnectionBase(TcAdsClient adsClient)
        {
            this.m_adsClient = adsClient;
            this.m_adsPort = adsClient.ServerPort;
            this.m_deviceNetId = new AmsNetId(adsClient.ServerNetID);
        }

        /// <summary>
        /// Connects and then asks the device for its BACnet id with a 4-byte read at index group
        /// 0x81000000, offset 0. If that read fails, the client is disposed before the exception
        /// goes to the caller.
        /// </summary>
        public BACnetConnectionBase(AmsNetId deviceNetId, int adsPort)
        {
            this.m_deviceNetId = deviceNetId;
            this.m_adsPort = adsPort;
            this.m_adsClient.Connect(m_deviceNetId, m_adsPort);
            this.m_adsClient.Timeout = Const.AdsBACnetTimeOut;

            AdsStream adsDataStream = new AdsStream(4);
            AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

            try
            {
                m_adsClient.Read(0x81000000, 0, adsDataStream, 0, 4);

                // The reader shares adsDataStream, so it decodes the 4 bytes just filled by the
                // read.
                m_bacnetId = adsDataReader.ReadInt32();
            }
            //Error communication with TCBacnetRouter
            catch (Exception e)
            {
                this.m_adsClient.Dispose();
                throw e;
            }
        }

        /// <summary>
        /// Connects like the constructor above but takes the BACnet id from the caller instead of
        /// reading it from the device.
        /// </summary>
        public BACnetConnectionBase(AmsNetId deviceNetId, int adsPort, uint deviceId)
        {
            this.m_deviceNetId = deviceNetId;
            this.m_adsPort = adsPort;
            this.m_adsClient.Connect(m_deviceNetId, m_adsPort);
            this.m_adsClient.Timeout = Const.AdsBACnetTimeOut;

            this.m_bacnetId = (int)deviceId;
        }

        /// <summary>
        /// Replaces the client with a new one connected to the stored net id and port. The old
        /// client is disposed only when it reports being connected. The new client gets no timeout
        /// from this method.
        /// </summary>
        public void Reconnect()
        {
            if(m_adsClient.IsConnected)
            m_adsClient.Dispose();

            m_adsClient = new TcAdsClient();
            m_adsClient.Connect(m_deviceNetId, m_adsPort);
        }

        /// <summary>
        /// Probes the device with the same 4-byte read the (net id, port) constructor uses. Any
        /// exception gives false. The value read is not used.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                AdsStream adsDataStream = new AdsStream(4);
                AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

                m_adsClient.Read(0x81000000, 0, adsDataStream, 0, 4);
            }
            catch (System.Exception) { return false; }

            return true;
        }

        public int GetBACnetId()
        {
            return this.m_bacnetId;
        }

        /// <summary>
        /// Builds the Device object identifier from the stored id. With m_bacnetId 0, this yields
        /// device instance 0.
        /// </summary>
        public BACnetObjectIdentifier GetDeviceObjId()
        {
            return new BACnetObjectIdentifier(BACnetObjectType.Device, (uint)m_bacnetId);
        }

        public void Dispose()
        {
            m_adsClient.Dispose();
        }

        /// <summary>
        /// Reads the alarm summary into a 200000-byte buffer and deserializes only the bytesRead
        /// bytes as an array of fixed-layout structs.
        /// </summary>
        public AlarmSummaryResponse[] GetAlarmSummary()
        {
            AdsStream adsDataStream = new AdsStream(200000);
            AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

            adsDataStream.Position = 0;

            int bytesRead = 0;
            bytesRead = m_adsClient.Read((uint)BACnetDefinitions.BACnetIndexGroup.AdsIGrpGetAlarmSummary, 0, adsDataStream);

            return Deserializer<AlarmSummaryResponse>.RawDeserializeArray(adsDataReader.ReadBytes(bytesRead));
        }

        /// <summary>
        /// Fetches event information in pages. Each further request sends the object id of the last
        /// entry received so far. Paging continues while that last entry has bMoreFollows set.
        /// </summary>
        public EventInformationResponse[] GetEventInformation()
        {
            AdsStream adsDataStream = new AdsStream(200000);
            AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

            AdsStream adsBuffer = new AdsStream(4);
            AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsBuffer);

            int bytesRead = 0;

            adsDataStream.Position = 0;

            // The first request sends zero write bytes. The 4-byte buffer is written only for
            // follow-up requests.
            bytesRead = m_adsClient.ReadWrite((uint)BACnetDefinitions.BACnetIndexGroup.AdsIGrpGetEventInformation, 0,
                adsDataStream, 0, 200000, adsBuffer, 0, (int)0);

            EventInformationResponse[] eventInfoResp = Deserializer<EventInformationResponse>.RawDeserializeArray(adsDataReader.ReadBytes(bytesRead));

            // Stops on an empty page or when the last entry's bMoreFollows is 0. For example, a
            // first page of 3 entries whose third has bMoreFollows 1 triggers a request carrying
            // the third entry's objId.
            while (eventInfoResp.Length > 0 && eventInfoResp[eventInfoResp.Length - 1].bMoreFollows > 0)
            {
                // Both streams are rewound so each request overwrites the same 4 write bytes and
                // reads from offset 0. Without this, the writer would run past the 4-byte buffer.
                adsDataStream.Position = 0;
                adsBuffer.Position = 0;

                adsWriter.Write((UInt32)eventInfoResp[eventInfoResp.Length - 1].objectIdentifier.objId);

                bytesRead = m_adsClient.ReadWrite((uint)BACnetDefinitions.BACnetIndexGroup.AdsIGrpGetEventInformation, 0,
                adsDataStream, 0, 200000, adsBuffer, 0, (int)4);

                // The new page is appended after the entries already collected, so the loop
                // condition then checks the last entry of the merged array.
                eventInfoResp = ArrayHelper.MergeArray(new EventInformationResponse[][]{eventInfoResp,
                    Deserializer<EventInformationResponse>.RawDeserializeArray(adsDataReader.ReadBytes(bytesRead)) });
            }

            return eventInfoResp;
        }

        /// <summary>
        /// Sends the raw bytes of the criteria struct to index group 0x82800000. It returns the
        /// deserialized array of responses.
        /// </summary>
        public EnrollmentSummaryResponse[] GetEnrollmentSummary(EnrollementSummaryCriteria criteria)
        {
            AdsStream adsDataStream = new AdsStream(200000);
            AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

            // The write buffer is sized to the struct's marshalled size, which matches the length
            // RawSerialize produces for it.
            AdsStream adsBuffer = new AdsStream(Marshal.SizeOf(typeof(EnrollementSummaryCriteria)));
            AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsBuffer);

            int bytesRead = 0;

            adsDataStream.Position = 0;
            byte[] serializedCriteria = Deserializer<EnrollementSummaryCriteria>.RawSerialize(criteria);

            adsWriter.Write(serializedCriteria, 0, serializedCriteria.Length);

            bytesRead = m_adsClient.ReadWrite(0x82800000, 0,
                adsDataStream, 0, 200000, adsBuffer, 0, (int)serializedCriteria.Length);

            EnrollmentSummaryResponse[] enrollmentSummaryResponse = Deserializer<EnrollmentSummaryResponse>.RawDeserializeArray(adsDataReader.ReadBytes(bytesRead));

            return enrollmentSummaryResponse;
        }

        /// <summary>
        /// Converts raw property bytes into an object chosen by the property's display type and
        /// data type for this object type. It returns null when no display type matches or when any
        /// step throws.
        /// </summary>
        public object FormatOnlinePropertyValue(PropEntryDesc eDesc, byte[] data, UInt16 objType)
        {
            int iLength = data.Length;
            try
            {

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_CHAR)
                {
                    // Data of at least 2 bytes that starts with 0 is parsed as a BACnet character
                    // string stream. Any other data is decoded as plain text.
                    if (data.Length >= 2 && data[0] == 0)
                    {
                        BACnetCharacterString bacnetString = new BACnetCharacterString();
                        bacnetString.SetStreamData(data);
                        return bacnetString;
                    }
                    else
                    {
                        BACnetCharacterString bacnetString = new BACnetCharacterString();
                        bacnetString.stringData = XmlHelper.DefaultEncoder.GetString(data);
                        // A null at index 0 is not stripped, because the check needs a position
                        // greater than 0. For "AB\0\0", the result is "AB".
                        if (bacnetString.stringData.IndexOf('\0') > 0)// Remove null-termination chars, causes problems to drag & drop values
                            bacnetString.stringData = bacnetString.stringData.Substring(0, bacnetString.stringData.IndexOf('\0'));

                        return bacnetString;
                    }
                }

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
                {
                    if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeDouble)
                    {
                        return BitConverter.ToDouble(data, 0);
                    }
                    else
                    {
					    // A single byte is padded to four bytes with the byte as the low-order
					    // byte, so ToSingle does not throw. For example, {0x05} becomes
					    // {0x05,0,0,0}.
					    if(data.Length == 1)
                        {
                            byte[] newData = new byte[4];
                            newData[0] = data[0];
                            data = newData;
					    }

                        return BitConverter.ToSingle(data, 0);
                    }
                }
                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT) //UINT8 - UINT 32
                {
                    if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeSignedInteger)
                    {
                        int value = 0;
                        // Only lengths 1, 2 and 4 are decoded. Any other length gives 0. A single
                        // byte is taken as 0..255 without sign extension.
                        switch (data.Length)
                        {
                            case 1:
                                value = data[0];
                                break;
                            case 2:
                                value = BitConverter.ToInt16(data, 0);
                                break;
                            case 4:
                                value = BitConverter.ToInt32(data, 0);
                                break;
                            default:
                                break;
                        }
                        return value;
                    }
                    else
                    {
                        if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeByte)
                        {
                            // Byte-typed data of length 1 is returned as a byte rather than a
                            // uint.
                            if (data.Length == 1) return data[0];
                        }

                        uint value = 0;
                        switch (data.Length)
                        {
                            case 1:
                                value = data[0];
                                break;
                            case 2:
                                value = BitConverter.ToUInt16(data, 0);
                                break;
                            case 4:
                                value = BitConverter.ToUInt32(data, 0);
                                break;
                            default:
                                break;
                        }
                        return value;
                    }
                }

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES)
                    return data;

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATETIME)
                    return eDesc.DeserializeData(data, objType);

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
                {
                    return (data[0] > 0 ? true : false);
                }
                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
                {
                    uint objId = BitConverter.ToUInt32(data, 0);
                    BACnetObjectIdentifier obj = new BACnetObjectIdentifier(objId);
                    return obj;
                }

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
                {
                    // Creates the list type through its parameterless constructor and lets it
                    // parse the bytes. The type must implement IListSerializable, or the cast
                    // throws and the method returns null.
                    IListSerializable returnVal = (IListSerializable)eDesc.GetDotNetType(objType).GetConstructor(new Type[0]).Invoke(new object[0]);
                    returnVal.SetStreamData(data);

                    return returnVal; 
                }

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM || eDesc.DispType(objType) ==
                    DisplayType.DISPLAYTYPE_OBJTYPE)
                {
                    uint enumVal = 0;
                    // Lengths other than 1, 2 or 4 leave enumVal at 0.
                    switch(data.Length)
                    {
                        case 1:
                            enumVal = data[0];
                            break;
                        case 2:
                            enumVal = BitConverter.ToUInt16(data, 0);
                            break;
                        case 4:
                            enumVal = BitConverter.ToUInt32(data, 0);
                            break;
                    }
                    
                    // Values at or past the count of enum members come back as a string, for
                    // example "SomeEnum_7" for value 7 when the enum has 5 members. The namespace
                    // prefix is removed from the type name.
                    if (enumVal >= Enum.GetValues(eDesc.GetDotNetType(objType)).Length)
                        return eDesc.GetDotNetType(objType).ToString().Replace("TwinCAT.BACnet.BACnetDefinitions.", "") + "_" + enumVal.ToString();

                    // Picks the member by its position in the array that Enum.GetValues returns,
                    // so this assumes the members run 0, 1, 2 and so on without gaps.
                    return Enum.GetValues(eDesc.GetDotNetType(objType)).GetValue((int)enumVal);
                }

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    return data;
                }

                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT ||
                    eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATELIST)
                {
                    // Array-typed properties are deserialized element by element. Other properties
                    // are deserialized as one struct.
                    if (eDesc.isArray(objType))
                        return eDesc.DeserializeDataArr(data, objType);
                    else
                        return eDesc.DeserializeData(data, objType);
                }
            }
            catch (System.Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// The inverse of FormatOnlinePropertyValue. It turns a value into the raw bytes sent to
        /// the device, chosen by display type. Types not handled explicitly are serialized by their
        /// .NET type, as an array when the description marks the property as one.
        /// </summary>
        public byte[] SerializeOnlineData(PropEntryDesc eDesc, object o, UInt16 objType)
        {
            // A null value becomes an empty payload, so writes with null send zero bytes.
            if (o == null)
                return new byte[0];

            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_CHAR)
            {
                // A plain string is encoded with the same default encoder used for decoding.
                // Otherwise the value must be a BACnetCharacterString, or the cast throws.
                if (o is string)
                {
                    String sValue = (String)o;

                    return XmlHelper.DefaultEncoder.GetBytes(sValue);
                }
                else
                {
                    return ((BACnetCharacterString)o).GetStreamData();
                }
            }

            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
            {
                // A single byte stays one byte; other integer types are converted, with signed
                // values kept as their two's complement bits.
                if (o is byte)
                    return new byte[] { (byte)o };
                // For example, an int of -1 becomes 0xFFFFFFFF and is sent as 4 bytes FF FF FF FF.
                // Values that do not fit Int64 make Convert throw.
                uint iValue = unchecked((uint)Convert.ToInt64(o));

                return BitConverter.GetBytes(iValue);
            }
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                // Enum values are always sent as 4 bytes, whatever the length read back.
                return BitConverter.GetBytes(Convert.ToUInt32(o));
            }
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
            {
                if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeDouble)
                    return BitConverter.GetBytes(Convert.ToDouble(o));
                return BitConverter.GetBytes(Convert.ToSingle(o));
            }
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                // BitConverter gives one byte for a bool, 1 for true and 0 for false. The value
                // must be a boxed bool, or the cast throws.
                return BitConverter.GetBytes((Boolean)o);
            }
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                return (byte[])o;
            }
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
            {
                return ((IListSerializable)o).GetStreamData();
            }

            if (eDesc.isArray(objType))
                return Deserializer<Object>.RawSerializeArray((Array)o, eDesc.GetDotNetType(objType));
            else
                return Deserializer<Object>.RawSerialize(o, eDesc.GetDotNetType(objType));
        }

        /// <summary>
        /// Writes one property. The priority is placed into the index group, the object id is used
        /// as the offset and the serialized value is the payload.
        /// </summary>
        public void WriteProperty(BACnetObjectIdentifier objId, BACnetPropertyIdentifier prop, byte priority, Object propValue)
        {
            int iCallIndex;

            uint propId = (uint)prop;

            PropEntryDesc propEDesc = PropertyDescriptions.GetPropDesc(propId);

            // For example, priority 8 adds 8<<26 = 0x20000000, so property 85 gives index group
            // 0xA0000055.
            iCallIndex = (int)(0x80000000 + (priority << 26) + propId); // iCallIndex 10000000 0000000 00000000 00000001 - IGrp = 8
            byte[] serializedObj = SerializeOnlineData(propEDesc, propValue, (UInt16)objId.GetObjType());

            AdsStream adsDataStream = new AdsStream(serializedObj.Length);

            AdsBinaryWriter adsDataWriter = new AdsBinaryWriter(adsDataStream);
            adsDataWriter.Write(serializedObj);

            m_adsClient.Write(iCallIndex, objId.objId, adsDataStream, 0, serializedObj.Length);
        }

        /// <summary>
        /// Writes with priority 0, so only the base index group and property id are used.
        /// </summary>
        public void WriteProperty(BACnetObjectIdentifier objId, BACnetPropertyIdentifier prop, Object propValue)
        {
            WriteProperty(objId, prop, 0, propValue);
        }

        /// <summary>
        /// Looks up the object identifier stored in the tree item's configuration XML. It then
        /// writes with priority 0.
        /// </summary>
        public void WriteProperty(ITcSmTreeItem objItem, BACnetPropertyIdentifier prop, Object propValue)
        {
            XmlDocument objXML = BACnetExtension.GetXml(objItem);
            BACnetObjectIdentifier objID = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(objXML, BACnetPropertyIdentifier.ObjectIdentifier);

            WriteProperty(objID, prop, 0, propValue);
        }

        /// <summary>
        /// Reads one property into an 800000-byte buffer and decodes the bytes read with the
        /// property's description. LogBuffer uses index group base 0x83800000. All other properties
        /// use 0x80000000. Both add the property id and use the object id as the offset.
        /// </summary>
        public Object ReadProperty(BACnetObjectIdentifier objId, BACnetPropertyIdentifier prop)
        {
            AdsStream adsDataStream = new AdsStream(800000);
            AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

            UInt32 iCallIndex;
            UInt32 iOffs;

            uint propId = (uint)prop;

            PropEntryDesc propEDesc = PropertyDescriptions.GetPropDesc(propId);

            adsDataStream.Position = 0;

            int bytesRead = 0;

            if (propEDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.LogBuffer)
            {
                iCallIndex = (uint)0x83800000 + propId; //iCallIndex 10000000 0000000 00000000 00000001 - IGrp = 8
                iOffs = objId.objId; //ITcPort+ObjInst

                bytesRead = m_adsClient.Read(iCallIndex, iOffs, adsDataStream);
            }
            else
            {
                iCallIndex = (uint)0x80000000 + propId; //iCallIndex 10000000 0000000 00000000 00000001 - IGrp = 8
                iOffs = objId.objId; //ITcPort+ObjInst

                bytesRead = m_adsClient.Read(iCallIndex, iOffs, adsDataStream);
            }

            return FormatOnlinePropertyValue(propEDesc, adsDataReader.ReadBytes(bytesRead), (UInt16)objId.GetObjType());
        }

        /// <summary>
        /// Same request as ReadProperty, but it returns the undecoded bytes.
        /// ReadMultipleProperties' fallback uses it to fill propData.
        /// </summary>
        private byte[] ReadPropertyRaw(BACnetObjectIdentifier objId, BACnetPropertyIdentifier prop)
        {
            AdsStream adsDataStream = new AdsStream(800000);
            AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

            UInt32 iCallIndex;
            UInt32 iOffs;

            uint propId = (uint)prop;

            PropEntryDesc propEDesc = PropertyDescriptions.GetPropDesc(propId);

            adsDataStream.Position = 0;

            int bytesRead = 0;

            if (propEDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.LogBuffer)
            {
                iCallIndex = (uint)0x83800000 + propId; //iCallIndex 10000000 0000000 00000000 00000001 - IGrp = 8
                iOffs = objId.objId; //ITcPort+ObjInst

                bytesRead = m_adsClient.Read(iCallIndex, iOffs, adsDataStream);
            }
            else
            {
                iCallIndex = (uint)0x80000000 + propId; //iCallIndex 10000000 0000000 00000000 00000001 - IGrp = 8
                iOffs = objId.objId; //ITcPort+ObjInst

                bytesRead = m_adsClient.Read(iCallIndex, iOffs, adsDataStream);
            }

            return adsDataReader.ReadBytes(bytesRead);
        }

        /// <summary>
        /// Resolves the object identifier from the tree item's configuration XML and then reads the
        /// property.
        /// </summary>
        public object ReadProperty(ITcSmTreeItem objItem, BACnetPropertyIdentifier prop)
        {
            XmlDocument objXML = BACnetExtension.GetXml(objItem);

            BACnetObjectIdentifier objID = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(objXML, BACnetPropertyIdentifier.ObjectIdentifier);

            return ReadProperty(objID, prop);
        }

        /// <summary>
        /// Converts a BACnet character string to its text when T is string. Otherwise it casts
        /// directly, so a type mismatch or a null result for a value type throws.
        /// </summary>
        public T ReadProperty<T>(BACnetObjectIdentifier objId, BACnetPropertyIdentifier prop)
        {
            object ret = ReadProperty(objId, prop);

            if (typeof(T) == typeof(string) && ret is BACnetCharacterString)
                ret = ((BACnetCharacterString)ret).stringData;

            return (T)ret;
        }

        public T ReadProperty<T>(ITcSmTreeItem objItem, BACnetPropertyIdentifier prop)
        {
            XmlDocument objXML = BACnetExtension.GetXml(objItem);

            BACnetObjectIdentifier objID = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(objXML, BACnetPropertyIdentifier.ObjectIdentifier);

            object ret = ReadProperty(objID, prop);

            if (typeof(T) == typeof(string) && ret is BACnetCharacterString)
                ret = ((BACnetCharacterString)ret).stringData;

            return (T)ret;
        }

        /// <summary>
        /// Batch read with no fallback, so any failure reaches the caller.
        /// </summary>
        public ReadPropertyMultipleResult[] ReadMultipleProperties(BACnetObjectIdentifier objId, BACnetPropertyIdentifier[] props)
        {
            return ReadMultipleProperties(objId, props, false);
        }

        /// <summary>
        /// Sends all property ids in one request to index group 0x82C00000, using the object id as
        /// the offset. If that fails and bFallBack is true, it reads each property on its own.
        /// </summary>
        public ReadPropertyMultipleResult[] ReadMultipleProperties(BACnetObjectIdentifier objId, BACnetPropertyIdentifier[] props, bool bFallBack)
        {
            try
            {
                AdsStream adsDataStream = new AdsStream(200000);
                AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

                // Four bytes per property id, written in the order given.
                AdsStream adsBuffer = new AdsStream(4 * props.Length);
                AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsBuffer);

                int bytesRead = 0;

                foreach (BACnetPropertyIdentifier prop in props)
                {
                    adsWriter.Write((UInt32)prop);
                }

                adsDataStream.Position = 0;
                bytesRead = m_adsClient.ReadWrite(0x82C00000, objId.objId, adsDataStream, 0, 200000, adsBuffer, 0, (int)(4 * props.Length));

	            byte[] data = adsDataReader.ReadBytes(bytesRead);
                return ListDeserializer<ReadPropertyMultipleResult>.RawDeserializeList(data).ToArray();
            }
            catch (System.Exception e)
            {
                // With fallback enabled, the exception is dropped and execution continues to the
                // per-property loop below.
                if (bFallBack == false)
                    throw e;
            }

            // The result holds one entry per requested property, in order. An entry whose read
            // fails keeps propData unset instead of being dropped.
            List<ReadPropertyMultipleResult> retVal = new List<ReadPropertyMultipleResult>();
            foreach (BACnetPropertyIdentifier prop in props)
            {
                ReadPropertyMultipleResult singleRes = new ReadPropertyMultipleResult();

                singleRes.objId = objId;
                singleRes.propId = prop;
                try
                {
                    singleRes.propData = ReadPropertyRaw(objId, prop);
                }
                catch (System.Exception) { }
                retVal.Add(singleRes);
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Reads properties of several objects in one request. Each property becomes a 24-byte
        /// record: a header word, the object id, the property id and three zero words.
        /// </summary>
        public ReadPropertyMultipleResult[] ReadMultipleProperties(Dictionary<BACnetObjectIdentifier, List<BACnetPropertyIdentifier>> objPropList)
		{
			AdsStream adsDataStream = new AdsStream(200000);
			AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

            int bufferSize = 0;
            foreach (List<BACnetPropertyIdentifier> serPropIdList in objPropList.Values)
            {
                // For example, 2 objects with 2 and 1 properties give 3 records and a 72-byte
                // buffer. An empty dictionary gives a zero-length request.
                bufferSize += 24 * serPropIdList.Count;
            }

			AdsStream adsBuffer = new AdsStream(bufferSize);
			AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsBuffer);

            uint currentPropPos = 0;  			
			foreach (var objIdPropList in objPropList)
			{
				foreach (BACnetPropertyIdentifier prop in objIdPropList.Value)
				{
                    // Only the last record gets header 16. Every earlier record gets 0x80000010.
                    // With 72 bytes, the records at 0 and 24 get 0x80000010 and the one at 48 gets
                    // 16, because 48+24 equals 72.
                    if (currentPropPos + 24 == bufferSize)
                        adsWriter.Write((UInt32)16);
                    else
                        adsWriter.Write((UInt32)0x80000010);

                    adsWriter.Write((UInt32)objIdPropList.Key.objId);
					adsWriter.Write((UInt32)prop);
                    adsWriter.Write((UInt32)0);
                    adsWriter.Write((UInt32)0);
                    adsWriter.Write((UInt32)0);
                    currentPropPos += 24;
				}
			}
            adsDataStream.Position = 0;
			int bytesRead = m_adsClient.ReadWrite((uint)BACnetIndexGroup.AdsIGrpReadMultiplePropsEx, 0, adsDataStream, 0, 200000, adsBuffer, 0, (int)bufferSize);
			byte[] data = adsDataReader.ReadBytes(bytesRead);
			return ListDeserializer<ReadPropertyMultipleResult>.RawDeserializeList(data).ToArray();
		}

        /// <summary>
        /// Requests the All property identifier through the same batch index group as
        /// ReadMultipleProperties. Only 4 of the 20 buffer bytes are sent.
        /// </summary>
        public ReadPropertyMultipleResult[] ReadAllProperties(BACnetObjectIdentifier objId)
        {
            AdsStream adsDataStream = new AdsStream(200000);
            AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

            AdsStream adsBuffer = new AdsStream(20);
            AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsBuffer);

            int bytesRead = 0;
            adsWriter.Write((uint)BACnetPropertyIdentifier.All);

            adsDataStream.Position = 0;
            bytesRead = m_adsClient.ReadWrite(0x82C00000, objId.objId, adsDataStream, 0, 200000, adsBuffer, 0, 4);

            byte[] data = adsDataReader.ReadBytes(bytesRead);
            return ListDeserializer<ReadPropertyMultipleResult>.RawDeserializeList(data).ToArray();
        }

        /// <summary>
        /// Reads each supported online property one at a time and re-serializes the decoded value
        /// into propData. The priority field holds the property's data type. Properties that throw
        /// are left out, so the result can be shorter than the supported list.
        /// </summary>
        public ReadPropertyMultipleResult[] ReadSingleProperties(BACnetObjectIdentifier objId)
        {
            List<ReadPropertyMultipleResult> gridResult = new List<ReadPropertyMultipleResult>();
            foreach (BACnetPropertyIdentifier bacProp in ObjectDescriptions.SupportedOnlineProps(objId.GetObjType()))
            {
                try
                {
                    ReadPropertyMultipleResult singleRes = new ReadPropertyMultipleResult();
                    PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc((uint)bacProp);
                    singleRes.priority = (uint)eDesc.DataType((UInt16)objId.GetObjType());
                    singleRes.propId = bacProp;
                    singleRes.propData = SerializeOnlineData(eDesc, ReadProperty(objId, bacProp), (UInt16)objId.GetObjType());
                    gridResult.Add(singleRes);
                }
                catch (System.Exception) { }
            }
            return gridResult.ToArray();
        }

        /// <summary>
        /// Reads the device's ObjectList property first. On any exception it falls back to reading
        /// the list by index through index group 0x8000004C.
        /// </summary>
        public BACnetObjectIdentifier[] GetObjectList()
        {
            try
            {

                return ReadProperty<BACnetObjectIdentifier[]>(new BACnetObjectIdentifier(BACnetObjectType.Device, (uint)this.GetBACnetId()), BACnetPropertyIdentifier.ObjectList);
            }
            catch
            { //Backup
                AdsStream adsDataStream = new AdsStream(4);
                AdsBinaryReader adsDataReader = new AdsBinaryReader(adsDataStream);

                AdsStream adsBuffer = new AdsStream(20);
                AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsBuffer);

                // Index 0 returns the element count. Indices 1..count return one object identifier
                // each.
                UInt32 indexRead = 0;
                adsWriter.Write(indexRead);

                adsDataStream.Position = 0;
                m_adsClient.ReadWrite(0x8000004C, (uint)(33554432 + this.GetBACnetId()), adsDataStream, 0, 4, adsBuffer, 0, 4);

                UInt32 objCount = adsDataReader.ReadUInt32();

                BACnetObjectIdentifier[] bacArrayReturn = new BACnetObjectIdentifier[objCount];
                // For example, a count of 3 makes requests for indices 1, 2 and 3, stored into
                // slots 0, 1 and 2. Both streams are rewound each time so the 4-byte buffers are
                // reused.
                for (UInt32 i = 1; i <= objCount; i++)
                {
                    adsBuffer.Position = 0;
                    adsWriter.Write((UInt32)i);

                    adsDataStream.Position = 0;
                    m_adsClient.ReadWrite(0x8000004C, (uint)(33554432 + this.GetBACnetId()), adsDataStream, 0, 4, adsBuffer, 0, 4);

                    bacArrayReturn[i - 1] = new TwinCAT.BACnet.BACnetDefinitions.BACnetObjectIdentifier(adsDataReader.ReadUInt32());
                }
                return bacArrayReturn;
            }
        }

        /// <summary>
        /// Maps object names to identifiers. It first reads all ObjectName properties in one batch.
        /// When the map ends up with fewer entries than objList, it reads the names one by one.
        /// Exceptions from the batch are ignored. Exceptions from the single reads reach the
        /// caller.
        /// </summary>
        public Dictionary<string, BACnetObjectIdentifier> GetObjectNameList(BACnetObjectIdentifier[] objList)
        {
            Dictionary<string, BACnetObjectIdentifier> objNameList = new Dictionary<string,BACnetObjectIdentifier>();

            try
            {
                RPMHelper rpmHelper = new RPMHelper();

                foreach (BACnetObjectIdentifier objId in objList)
                {
                    rpmHelper.AddEntry(objId, BACnetPropertyIdentifier.ObjectName);
                }

                ReadPropertyMultipleResult[] retList = ReadMultipleProperties(rpmHelper.GetList());
                foreach (ReadPropertyMultipleResult rpmRes in retList)
                {
                    PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc(rpmRes.propId);
                    object val = FormatOnlinePropertyValue(eDesc, rpmRes.propData, (UInt16)rpmRes.objId.GetObjType());

                    // A value that is neither a string nor a character string, such as null from a
                    // failed decode, is stored under the empty name.
                    string retVal = "";
                    if (val is string)
                        retVal = (string)val;

                    if (val is BACnetCharacterString)
                        retVal = ((BACnetCharacterString)val).stringData;

                    // With duplicate names, the first object keeps the name and later ones are
                    // skipped. That leaves the count short and triggers the per-object fallback.
                    if (!objNameList.ContainsKey(retVal))
                        objNameList.Add(retVal, rpmRes.objId);
                }
            }
            catch (System.Exception) { }

            // The fallback only adds names not already present, so entries found by the batch read
            // are kept.
            if (objList.Length != objNameList.Count)
            {// fall back if RPM doesnt work
                foreach (BACnetObjectIdentifier objId in objList)
                {
                    string objName = ReadProperty<string>(objId, BACnetPropertyIdentifier.ObjectName);

                    if (!objNameList.ContainsKey(objName))
                        objNameList.Add(objName, objId);
                }
            }

            return objNameList;
        }

        /// <summary>
        /// Swaps keys and values. Dictionary.Add throws if two names map to the same identifier.
        /// </summary>
        public Dictionary<BACnetObjectIdentifier, string> InvertObjNameList(Dictionary<string, BACnetObjectIdentifier> objNameList)
        {
            Dictionary<BACnetObjectIdentifier, string> retVal = new Dictionary<BACnetObjectIdentifier, string>();

            foreach (var pair in objNameList)
            {
                retVal.Add(pair.Value, pair.Key);
            }

            return retVal;
        }

        /// <summary>
        /// Serializes a create request with the given type and identifier as a local object and
        /// writes it to the object-create index group at offset 0.
        /// </summary>
        public void CreateDynamicObject(BACnetObjectIdentifier objId)
        {
            byte[] serializedObj = Deserializer<CreateObjectCfg>.RawSerialize(new CreateObjectCfg { objType = objId.GetObjType(), objId = objId, isRemoteObj = false } );

            AdsStream adsDataStream = new AdsStream(serializedObj.Length);
            AdsBinaryWriter adsDataWriter = new AdsBinaryWriter(adsDataStream);
            adsDataWriter.Write(serializedObj);
            uint index = (uint)BACnetIndexGroup.AdsIGrpObjectCreate;
            m_adsClient.Write(index, 0, adsDataStream, 0, serializedObj.Length);
        }

        /// <summary>
        /// Same create request, but the instance id is set to BACNET_MAX_INSTANCE instead of a
        /// caller-chosen value.
        /// </summary>
        public void CreateDynamicObject(BACnetObjectType objType)
        {
            CreateObjectCfg cfgObj;
            cfgObj = new CreateObjectCfg();
            cfgObj.objType = objType;
            cfgObj.objId.SetInstanceId((uint)BACnetInvalidValue.BACNET_MAX_INSTANCE);
            cfgObj.isRemoteObj = false;

            byte[] serializedObj = Deserializer<CreateObjectCfg>.RawSerialize(cfgObj);

            AdsStream adsDataStream = new AdsStream(serializedObj.Length);
            AdsBinaryWriter adsDataWriter = new AdsBinaryWriter(adsDataStream);
            adsDataWriter.Write(serializedObj);
            
            m_adsClient.Write((uint)BACnetIndexGroup.AdsIGrpObjectCreate, 0, adsDataStream, 0, serializedObj.Length);
        }

        /// <summary>
        /// Sends the same struct layout as a create request, with the given type and id, to the
        /// object-delete index group.
        /// </summary>
        public void DeleteDynamicObject(BACnetObjectIdentifier objId)
        {
            byte[] serializedObj = Deserializer<CreateObjectCfg>.RawSerialize(new CreateObjectCfg { objType = objId.GetObjType(), objId = objId, isRemoteObj = false });

            AdsStream adsDataStream = new AdsStream(serializedObj.Length);
            AdsBinaryWriter adsDataWriter = new AdsBinaryWriter(adsDataStream);

            adsDataWriter.Write(serializedObj);

            m_adsClient.Write(((uint)BACnetIndexGroup.AdsIGrpObjectDelete), 0, adsDataStream, 0, serializedObj.Length);
        }

        /// <summary>
        /// Collects object/property pairs grouped by object, in the dictionary shape that the
        /// dictionary overload of ReadMultipleProperties expects.
        /// </summary>
        public class RPMHelper
		{
			/// <summary>
			/// Creates the list on the first use of an object. Repeated properties are added again
			/// rather than ignored.
			/// </summary>
			public void AddEntry(BACnetObjectIdentifier objId, BACnetPropertyIdentifier propId)
			{
                if(!m_list.ContainsKey(objId))
                {
                    m_list.Add(objId, new List<BACnetPropertyIdentifier>());
                }
                m_list[objId].Add(propId);
			}

            /// <summary>
            /// Returns the live dictionary rather than a copy, so later AddEntry calls change what
            /// the caller holds.
            /// </summary>
            public Dictionary<BACnetObjectIdentifier, List<BACnetPropertyIdentifier>> GetList()
			{
                return this.m_list;
			}

            private Dictionary<BACnetObjectIdentifier, List<BACnetPropertyIdentifier>>	m_list	= new Dictionary<BACnetObjectIdentifier,List<BACnetPropertyIdentifier>>();
		}
    }
}
