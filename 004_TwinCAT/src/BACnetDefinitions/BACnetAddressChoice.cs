/*
 * Tags which form of address is in use; the values run 0 to 8 without gaps, with Broadcast last.
 */
namespace BACnetDefinitions
{
    public enum BACnetAddressChoice
    {
        Ethernet = 0,
        Arcnet = 1,
        MsTp = 2,
        LonTalk = 3,
        LonTalkNeuronId = 4,
        Address_3 = 5,
        Address_4 = 6,
        Address_5 = 7,
        Broadcast = 8
    }
}
