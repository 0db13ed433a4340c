/*
 * Wraps exactly one BACnetEventParameter behind the list serialization interface, passing stream
 * data straight through to that single entry.
 */
using System.Collections.Generic;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    public class BACnetEventParameterList : IListSerializable
    {
        #region core, data
        //always 1
        public BACnetEventParameter[] entries;

        #endregion


        #region public functions
        //********************************
        // IList functions
        //********************************
        public bool SetStreamData(byte[] data)
        {
            // Any earlier entries are discarded; the whole buffer goes to one new parameter.
            entries = new BACnetEventParameter[1];
            entries[0] = new BACnetEventParameter();
            entries[0].SetStreamData(data);
            return true;
        }

        public byte[] GetStreamData()
        {
            // A null or wrong-length array is replaced in place by one default entry, so
            // serializing can change the object's state and yields a change_of_bitstring stream.
            if (entries == null || entries.Length != 1)
            {
                //generate dummy data
                entries = new BACnetEventParameter[1];
                entries[0] = new BACnetEventParameter();
            }

            return entries[0].GetStreamData();
        }
        #endregion
    }
}
