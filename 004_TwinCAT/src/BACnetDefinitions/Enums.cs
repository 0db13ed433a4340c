/*
 * Plain enumerations for abort reasons, control action, application tags and acknowledgement
 * filters; every member has an explicit number, so integer casts keep those values.
 */
using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    public enum BACnetAbortReason
    {
        abort_other = 0,
        abort_buffer_overflow = 1,
        abort_invalid_apdu_in_this_state = 2,    
        abort_preempted_by_higher_priority_task = 3,
        abort_segmentation_not_supported = 4,   
        /// <summary>
        /// 256 lies above the one-byte range of the other reasons (0 to 4), so it cannot collide
        /// with any of them.
        /// </summary>
        abort_NoError = 256,

    }

    public enum BACnetAction
    {
            direct = 0,
            reverse = 1,
    }

    /// <summary>
    /// The tag values run without gaps from 0 to 13.
    /// </summary>
    public enum ApplicationTag
    {
        Tag_Null = 0,
        Tag_Boolean = 1,
        Tag_UnsignedInteger = 2,
        Tag_SignedInteger = 3,
        Tag_Real = 4,
        Tag_Double = 5,
        Tag_OctetString = 6,
        Tag_CharacterString = 7,
        Tag_BitString = 8,
        Tag_Enumerated = 9,
        Tag_Date = 10,
        Tag_Time = 11,
        Tag_BACnetObjectIdentifier = 12,
        Tag_BACnetAddressBinding = 13,
    };

    public enum BACnetAckFilter
    {
        all = 0,
        acked = 1,
        not_acked = 2,
    }
}
