using System;

namespace TwinCAT.BACnet.Properties
{
    /// <summary>
    /// Texts of the EXP export (Library/ExpExport.cs, ExpExportEx.cs).
    /// </summary>
    internal static class ExpExportDef
    {
        /// <summary>
        /// The library block appended to the EXP file when ExpOptionPlcLibs is set, so that the
        /// import links the PLC library that holds the FB_BACnet_* blocks the export declares.
        /// </summary>
        internal static readonly string ExpPlcLib = string.Join(Environment.NewLine, new string[]
        {
            "",
            "LIBRARY",
            "BACnet.lib",
            "(* @LIBRARYSYMFILEINFO := '0' *)",
            "NumOfPOUs: 0",
            "NumOfGVLs: 0",
            "END_LIBRARY"
        });
    }
}
