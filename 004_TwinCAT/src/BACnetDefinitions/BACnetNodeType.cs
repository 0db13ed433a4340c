/*
 * Classifies a node, for example as system, device, area or point; the values run 0 to 11 without
 * gaps.
 */
namespace BACnetDefinitions
{
    public enum BACnetNodeType
    {
        unknown = 0,
        system = 1,
        network = 2,
        device = 3,
        organizational = 4,
        area = 5,
        equipment = 6,
        point = 7,
        collection = 8,
        property = 9,
        functional = 10,
        other = 11,
    }
}
