using TwinCAT.BACnet.BACnetDefinitions;
using System.Windows.Forms;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// 
    /// Interface for serializing  and deserializing bacnet structs
    /// 
    /// </summary>
    public interface IListSerializable
    {
        /// <summary>
        /// returns the stream data
        /// </summary>
        /// <returns>
        /// the serialized data
        /// </returns>
        byte[] GetStreamData();

        /// <summary>
        /// restores  the data structure
        /// </summary>
        /// <returns>
        /// true if  it succeeds
        /// </returns>
        bool SetStreamData(byte[] data);
    }

    /// <summary>
    /// Interface to get header info  from a compleate set of constructed dates repsented in the bytestreamm
    /// </summary>
    public interface IListSerializableHdrInfo
    {
         /// <summary>
        /// set the header info
        /// 
        /// HdrInfo.version, .ModeFlag, .HdrLen
        /// </summary>
        /// <param name="hdrInfo">
        /// set the header info  from a byte stream
        /// </param>
        void SetHdrInfo(byte[] hdrInfo);
   }
}
