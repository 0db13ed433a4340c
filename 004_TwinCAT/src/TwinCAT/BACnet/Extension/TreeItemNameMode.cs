/*
 * Lists naming modes for tree items, numbered 0 through 3.
 */
namespace TwinCAT.BACnet.Extension
{
    public enum TreeItemNameMode
    {
        FULLTYPENAME = 0,
        SHORTTYPENAME = 1,
        SHORTID = 2,
        NONE = 3
    }
}
