/*
 * Declares two enumerations: an export mode, and library revisions with explicit values.
 */
namespace TwinCAT.BACnet.ExtensionControls
{
    public enum ExportMode
    {
        /// <summary>
        /// Zero is Invalid, so an uninitialized ExportMode defaults to Invalid.
        /// </summary>
        Invalid = 0,
        ST,
        CFC,
    }

    public enum ExportPlcLibRevisions
    {
        Legacy = 6,
        R9 = 9,
    }
}
