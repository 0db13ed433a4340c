/*
 * Names the sixteen command priority levels. Each value is the level number in the name minus one,
 * so ManualOperator_8 is 7, which fits a zero-based array of sixteen slots.
 */
namespace BACnetDefinitions
{
    public enum BACnetPriorities
    {
        ManualLife_Safety_1 = 0,
        AutomaticLife_Safety_2 = 1,
        Available_3 = 2,
        Available_4 = 3,
        CriticalEquipCtrl_5 = 4,
        MinimunOnOff_6 = 5,
        Available_7 = 6,
        ManualOperator_8 = 7,
        Available_9 = 8,
        Available_10 = 9,
        Available_11 = 10,
        Available_12 = 11,
        Available_13 = 12,
        Available_14 = 13,
        Available_15 = 14,
        Available_16 = 15
    }
}
