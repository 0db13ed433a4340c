/*
 * Short labels on the same 0 to 29 numbering as BACnetObjectType, so
 * (BACnetObjectTypeShort)BACnetObjectType.TrendLog gives TLOG, and ToString yields the
 * abbreviation.
 */
namespace BACnetDefinitions
{
    public enum BACnetObjectTypeShort
    {
        AI = 0,
        AO = 1,
        AV = 2,
        BI = 3,
        BO = 4,
        BV = 5,
        CAL = 6,
        CMD = 7,
        DEV = 8,
        EE = 9,
        FILE = 10,
        GROUP = 11,
        LOOP = 12,
        MI = 13,
        MO = 14,
        NC = 15,
        PROG = 16,
        SCHED = 17,
        AVG = 18,
        MV = 19,
        TLOG = 20,
        LSP = 21,
        LSZ = 22,
        ACC = 23,
        PC = 24,
        EL = 25,
        GGROUP = 26,
        TMLOG = 27,
        LOAD = 28,
        VIEW = 29,
    }
}
