/*
 * Enumerates segmentation support, from both directions at 0 to none at 3.
 */
namespace BACnetDefinitions
{
    public enum  BACnetSegmentation
    {
       segmented_both = 0,
       segmented_transmit = 1,
       segmented_receive =	2,
       no_segmentation	=	3,
    }
}
