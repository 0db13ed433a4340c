/*
 * Lists four tree view layouts, numbered 0 to 3; a default zero value is
 * TREEVIEWMODE_PLAIN_NAMEUP.
 */
using System.Windows.Forms;
using TCatSysManagerLib;

using TwinCAT.BACnet.Extension;

namespace TwinCAT.BACnet.Extension
{
    public enum TreeViewMode{
        TREEVIEWMODE_PLAIN_NAMEUP=0,
        TREEVIEWMODE_PLAIN_NAMEDOWN = 1,  
        TREEVIEWMODE_STRUCTURED=2,
        TREEVIEWMODE_OBJECTTYPE=3
    }
}
