/*
 * Maintenance need an object reports, from maintencance_none (0) to need_service_inoperative (3).
 */
namespace BACnetDefinitions
{
    public enum BACnetMaintenance
    {
        maintencance_none = 0,
        periodic_test = 1,
        need_service_operational = 2,
        need_service_inoperative = 3,
    }
}
