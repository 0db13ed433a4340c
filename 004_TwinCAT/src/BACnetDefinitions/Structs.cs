/*
 * BACnetAddress is an explicit-layout union: a choice code at offset 0, several address forms
 * overlaid at offset 4, and a network number at offset 12. Its two helpers serialize the struct to
 * raw bytes and look only at bytes 4 to 11, either to test them for zero or to format the number
 * of bytes that the choice selects. AlarmSummaryResponse and AdvancedParameters are plain field
 * groups with default sequential layout.
 */
using System;
using System.Runtime.InteropServices;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetAddress
    {
        [FieldOffset(0)] public BACnetAddressChoice choice;
        /// <summary>
        /// All fields at offset 4 share the same bytes, so writing one overwrites the others;
        /// PrintAddress uses choice to decide how many of these bytes to show.
        /// </summary>
        [FieldOffset(4)] public BACnetEthernetAddress ethernet;
        [FieldOffset(4)] public byte arcnet;
        [FieldOffset(4)] public byte msTp;
        [FieldOffset(4)] public BACnetLonTalkAddress lonTalk;
        [FieldOffset(4)] public BACnetLonTalkNeuronId lonTalkNeuronId;
        [FieldOffset(4)] public BACnetAddress_3 addr3;
        [FieldOffset(4)] public BACnetAddress_4 addr4;
        [FieldOffset(4)] public BACnetAddress_5 addr5;
        [FieldOffset(4)] public Null broadcast;
        /// <summary>
        /// Placed at 12 so the network number follows the eight overlaid address bytes 4 to 11.
        /// </summary>
        [FieldOffset(12)] public UInt16 network_number;

        /// <summary>
        /// True if no address byte is set.
        /// </summary>
        public bool IsEmpty()
        {
            // Only bytes 4 to 11 are checked: choice and network_number are ignored, so an address
            // that has just a network number set still counts as empty.
            byte[] raw = Deserializer<BACnetAddress>.RawSerialize(this);
            for (int i = 4; i < 12; i++)
            {
                if (raw[i] != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The address as text: one-byte addresses (ARCNET, MS/TP) as number, the others as hex
        /// bytes separated by ':'.
        /// </summary>
        public string PrintAddress()
        {
            // Indexed by the numeric value of choice, giving how many address bytes to print; for
            // example index 3 gives 2 bytes, so bytes 12 and 34 print as "12:34".
            int[] lengths = new int[] { 6, 1, 1, 2, 6, 3, 4, 5, 0 };
            // Broadcast, and any choice value of 9 or more (past the table), returns before the
            // bytes are read.
            if (choice == BACnetAddressChoice.Broadcast || (int)choice >= lengths.Length)
                return "Broadcast";
            byte[] raw = Deserializer<BACnetAddress>.RawSerialize(this);
            // A length of 1 prints the single byte in decimal, e.g. byte 0x1F prints as "31".
            if (lengths[(int)choice] == 1)
                return raw[4].ToString();
            // BitConverter produces "AA-BB-CC"; replacing the hyphens gives "AA:BB:CC".
            return BitConverter.ToString(raw, 4, lengths[(int)choice]).Replace("-", ":");
        }
   }

    public struct AlarmSummaryResponse
    {
        public BACnetObjectIdentifier objectIdentifier;
        public BACnetEventState eventState;
        public uint ackedTransitions;
    };

    public struct AdvancedParameters
    {
        public int ap_MAX_SUBSCRIBE_COV_ENTRIES;
        public int ap_MAX_PROPERTY_ELEMENTS;
        public int ap_LIST_ALLOC_MEM_BYTES;
        public int ap_MAX_DEVICE_BINDINGS;
        public int ap_HASHTABLE_MAX_OBJECTS;
        public int ap_HASHTABLE_MAX_CLIENTS;
        public int ap_MAX_TASK_LIST_ENTRIES;
        public int ap_MAX_TRENDLOG_ENTRYSIZE;
        public int ap_DYN_TRENDLOG_BUFFERSIZE;
        public int ap_MAX_MULTISTATE_DYNSTATES;
        public int ap_BACNET_MAX_RECV_BAC_SEGM_FRAMES;
        public int ap_BACNET_MAX_SEND_BAC_SEGM_FRAMES;
        public int ap_IO_STARTUP_TIMEOUT;
    }
}
