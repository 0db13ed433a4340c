/*
 * Parses a binary backup image of a BACnet server into WbpServerData and renders it as text. Read
 * loops over 4-byte tokens, each followed by a payload whose layout ReadToken chooses. The server
 * data token nests an object list (ReadObjects), and each object nests a property list
 * (ReadProperties). All of these methods share the single cursor curPos and advance it past every
 * field they consume, so they must run in stream order. Failures are not thrown to the caller:
 * Read records an error text and returns whatever was parsed before the failure. PrintWbpData
 * formats the result, optionally naming objects through a TreeItemHelper.
 */
using System;
using System.Collections.Generic;
using TwinCAT.BACnet.BACnetDefinitions;
namespace TwinCAT.BACnet.Library
{
    public class WbpReaderException : Exception
    {
        /// <summary>
        /// Byte offset of the cursor at the moment the error was raised.
        /// </summary>
        public int pos;
        public WbpReaderException(string message, int curPos) : base(message)
        {
            this.pos = curPos;
        }
    }
    public class WbpServerData
    {
        public uint version;
        public uint changeSetId;
        public uint databaseRevision;
        public uint instanceId;
        public Guid configId;
        public byte[] bdtData;
        /// <summary>
        /// Stays null when parsing finished without an exception.
        /// </summary>
        public string errorText;
        /// <summary>
        /// Length of the whole input buffer, set before parsing starts.
        /// </summary>
        public uint wbpDataSize;
        public List<WbpObjectData> objList = new List<WbpObjectData>();
    }
    public class WbpObjectData
    {
        public BACnetObjectIdentifier objId;
        public bool bIsDynamicObj;
        public List<WbpPropertyData> propList = new List<WbpPropertyData>();
    }
    public class WbpPropertyData
    {
        public BACnetPropertyIdentifier propId;
        public BACnetDataTypes dataType;
        public uint nNumberOfElements;
        public uint nPropSize;
        public bool bWriteAccess;
        public object propValue;
    }
    public class WbpReader
    {
        /// <summary>
        /// Read cursor into the buffer, shared by every parsing method and never reset. Read on a
        /// new instance starts at offset 0, and a second Read on the same instance resumes where
        /// the first one stopped.
        /// </summary>
        private int curPos;

        private BackupDataHdrType GetNextToken(byte[] data)
        {
            // Multi-byte fields are read with BitConverter, which uses the machine's byte order.
            // Reading past the end of the buffer throws an argument exception.
            BackupDataHdrType tempToken = (BackupDataHdrType)(BitConverter.ToUInt32(data, curPos));
            curPos += 4;
            return tempToken;
        }
        private void ReadProperties(WbpObjectData objData, byte[] data)
        {
            try
            {
                // Each property record is a token, four 4-byte fields (id, data type, element
                // count, value size), a 4-byte write-access field, then nPropSize value bytes. The
                // token's value matters only when it is BACKUP_PROP_END. A 4-byte value therefore
                // occupies 4 + 16 + 4 + 4 = 28 bytes.
                BackupDataHdrType tempToken = GetNextToken(data);
                while (tempToken != BackupDataHdrType.BACKUP_PROP_END)
                {
                    WbpPropertyData tempProp = new WbpPropertyData();
                    tempProp.propId = (BACnetPropertyIdentifier)(BitConverter.ToUInt32(data, curPos));
                    curPos += 4;
                    tempProp.dataType = (BACnetDataTypes)(BitConverter.ToUInt32(data, curPos));
                    curPos += 4;
                    tempProp.nNumberOfElements = BitConverter.ToUInt32(data, curPos);
                    curPos += 4;
                    tempProp.nPropSize = BitConverter.ToUInt32(data, curPos);
                    curPos += 4;
                    // Only the first byte of the 4-byte write-access field is tested; the other
                    // three are skipped.
                    if (data[curPos] > 0)
                    {
                        tempProp.bWriteAccess = true;
                    }
                    else
                    {
                        tempProp.bWriteAccess = false;
                    }
                    curPos += 4;
                    byte[] tempData = new byte[tempProp.nPropSize];
                    Array.Copy(data, curPos, tempData, 0, tempProp.nPropSize);
                    PropEntryDesc desc = PropertyDescriptions.GetPropDesc((uint)tempProp.propId);
                    // The raw value bytes are decoded using the property's description and the
                    // owning object's type, so the object's identifier must be read before its
                    // properties.
                    tempProp.propValue = TwinCAT.BACnet.ExtensionControls.BACnetObjectProperties.FormatOnlinePropertyValue(desc, tempData, (ushort)objData.objId.GetObjType());
                    curPos += (int)tempProp.nPropSize;
                    objData.propList.Add(tempProp);
                    tempToken = GetNextToken(data);
                }
            }
            catch (Exception)
            {
                // Any failure, including running off the end of the buffer, is replaced by this
                // fixed message. Read keeps the message because it starts with "Error processing".
                throw (new Exception ("Error processing properties"));
            }
        }
        private void ReadObjects(WbpServerData serverData, byte[] data)
        {
            try
            {
                BackupDataHdrType tempToken = GetNextToken(data);
                while (tempToken != BackupDataHdrType.BACKUP_OBJECT_END)
                {
                    WbpObjectData tempObj = new WbpObjectData();
                    // Each object record is a token, a 4-byte identifier, a single dynamic-flag
                    // byte (unlike the 4-byte flag in property records), then a property list
                    // ending in BACKUP_PROP_END.
                    tempObj.objId = new BACnetObjectIdentifier(BitConverter.ToUInt32(data, curPos));
                    curPos += 4;
                    if (data[curPos] > 0)
                    {
                        tempObj.bIsDynamicObj = true;
                    }
                    else
                    {
                        tempObj.bIsDynamicObj = false;
                    }
                    curPos++;
                    ReadProperties(tempObj, data);
                    serverData.objList.Add(tempObj);
                    tempToken = GetNextToken(data);
                }
            }
            catch (Exception e)
            {
                // The inner message is kept, for example "Error processing object (Error
                // processing properties)".
                throw (new Exception ("Error processing object ("+e.Message+")"));
            }
            
        }

        private void ReadToken(WbpServerData serverData, BackupDataHdrType tokenType, byte[] data)
        {
            switch(tokenType)
            {
                case BackupDataHdrType.BACKUP_SERVER_VERSION:
                    serverData.version = BitConverter.ToUInt32(data, curPos);
                    curPos += 4;
                    break;
                case BackupDataHdrType.BACKUP_SERVER_CONFIGID:
                    byte[] tempConfigId = new byte[16];
                    Array.Copy(data,curPos, tempConfigId, 0, 16);
                    // The 16 bytes go to the Guid(byte[]) constructor, which reads its first three
                    // fields as little-endian.
                    serverData.configId = new Guid(tempConfigId);
                    curPos += 16;
                    break;
                case BackupDataHdrType.BACKUP_SERVER_CHANGEID:
                    serverData.changeSetId = BitConverter.ToUInt32(data, curPos);
                    curPos += 4;
                    break;
                case BackupDataHdrType.BACKUP_SERVER_DATABASEREVISION:
                    serverData.databaseRevision = BitConverter.ToUInt32(data, curPos);
                    curPos += 4;
                    break;
                case BackupDataHdrType.BACKUP_SERVER_DATA:
                    // The server data token carries a 4-byte instance id. After it, the entire
                    // object list is parsed inline up to BACKUP_OBJECT_END.
                    serverData.instanceId = BitConverter.ToUInt32(data, curPos);
                    curPos += 4;
                    ReadObjects(serverData, data);
                    break;
                case BackupDataHdrType.BACKUP_SERVER_BBMDBDT:
                    // The BDT block is length-prefixed: a 4-byte signed length, followed by that
                    // many bytes copied unchanged.
                    int width = BitConverter.ToInt32(data, curPos);
                    curPos += 4;
                    serverData.bdtData = new byte[width];
                    Array.Copy(data, curPos, serverData.bdtData, 0, width);
                    curPos += width;
                    break;
                case BackupDataHdrType.BACKUP_SERVER_CHECKSUM:
                    uint cSum = 0;
                    // Every byte from offset 0 up to the stored value, including the checksum
                    // token itself, is added into a uint that wraps on overflow. A mismatch
                    // throws, and Read reports it as the generic invalid-data text.
                    for (uint i = 0; i < curPos;i++)
                    {
                        cSum += data[i];
                    }
                    uint storedCSum = BitConverter.ToUInt32(data,curPos);
                    if (cSum != storedCSum)
                    {
                        throw( new WbpReaderException ("Invalid checksum", curPos));
                    }
                    curPos += 4;
                    break;
                case BackupDataHdrType.BACKUP_SERVER_END:
                    // Moving the cursor to the end stops Read's loop, so any bytes after the end
                    // token are ignored.
                    curPos = data.Length;
                    break;
                default:
                    // An unknown token stops parsing. This message does not start with "Error
                    // processing", so Read replaces it with the generic text and the position is
                    // lost.
                    throw (new WbpReaderException ("Invalid Token found", curPos));                                        
            }
        }

        public WbpServerData Read(byte[] data)
        {
            WbpServerData serverData = new WbpServerData();
            serverData.wbpDataSize = (uint)data.Length;
            try
            {
                // A buffer that ends between tokens without an end token simply ends the loop; a
                // buffer that ends inside a token's payload throws.
                while (curPos < data.Length)
                {
                    ReadToken(serverData, GetNextToken(data), data);
                }
            }
            catch(Exception e)
            {
                // Only messages from the object and property wrappers are kept. Everything else,
                // including WbpReaderException, becomes the generic text. Objects parsed before
                // the failure remain in objList.
                if (e.Message.StartsWith("Error processing"))
                {
                    serverData.errorText = e.Message;
                }
                else
                {
                    serverData.errorText = "Error processing wbp file (invalid data)";
                }
            }
            return (serverData);
        }
        public string PrintWbpData(WbpServerData serverData, TwinCAT.BACnet.Extension.TreeItemHelper treeHelper)
        {
            string output="";
            output += "File size     : " + serverData.wbpDataSize.ToString() + "\n";
            output += "Instance Id   : " + serverData.instanceId + "\n";
            output += "Database Rev. : " + serverData.databaseRevision + "\n";
            output += "Data version  : " + serverData.version + "\n";
            output += "ChangeSet Id  : " + serverData.changeSetId + "\n";
            output += "Config Id     : " + serverData.configId.ToString() + "\n";
            ulong objCnt = 0;
            foreach (WbpObjectData objData in serverData.objList)
            {
                // Objects that have no properties and are not dynamic are left out of both the
                // count and the listing below.
                if (objData.propList.Count > 0 || objData.bIsDynamicObj)
                {
                    objCnt++;
                }
            }
            output += "Object Count  : " + objCnt.ToString() + "\n";
            if (serverData.errorText!= null)
            {
                output += "INVALID DATA  : " + serverData.errorText.ToString() + "\n";
            }
            output += "\n";
            foreach (WbpObjectData objData in serverData.objList)
            {
                if (objData.propList.Count > 0 || objData.bIsDynamicObj)
                {
                    if (objData.bIsDynamicObj)
                    {
                        output += "   " + objData.objId.ToString() + " (Dynamic Object)\n";
                    }
                    else if (treeHelper != null)
                    {
                        // The object's name comes from the tree helper's lookup. Dynamic objects
                        // are labelled instead and are never looked up.
                        output += "   " + objData.objId.ToString()+" ("+ treeHelper.GetObjectInfoByObjectId(objData.objId).objName +")\n";
                    }
                    else
                    {
                        output += "   " + objData.objId.ToString() + "\n";
                    }                    
                    foreach (WbpPropertyData propData in objData.propList)
                    {
                        PropEntryDesc desc = PropertyDescriptions.GetPropDesc((uint)propData.propId);
                        // Each value is turned back into text using the same property description
                        // that was used to decode it.
                        output += "         " + propData.propId.ToString() + " : " + desc.BACnetTypeToString(propData.propValue, (ushort)objData.objId.GetObjType(), null, true) + "\n";
                    }
                    output += "\n";
                }
            }

            return(output);
        }
    }
}
