// Stand-in for the System Manager's automation interface (COM interop TCatSysManagerLib): the
// enums and host constants the code names. Where the code spells one value in several ways, the
// spellings share its number. Numbers the code implies are used (item types 2, 5 and 48, the
// E_INVALIDARG HRESULT); the others are this stand-in's own.
using System;

namespace TCatSysManagerLib
{
    /// <summary>
    /// The kind of extension the host asks for. All spellings below are the host's request for
    /// property pages; the AS-i extension answers its page ProgIds to EXTENSION_TYPE_PRJPLUGIN.
    /// </summary>
    public enum EXTENSION_TYPE
    {
        EXTENSION_TYPE_PROPERTYPAGE = 1,
        EXTENSIONTYPE_PROPERTY = 1,
        EXTENSION_TYPE_PROPERTYPAGES = 1,
        EXTENSION_TYPE_TREEITEM_PROPPAGE = 1,
        EXTENSION_TYPE__UI_EXTENSION = 1,
        PP = 1,
        EXTENSION_TYPE_PRJPLUGIN = 1
    }

    public enum TCMESSAGEBOX_TYPE
    {
        TCMESSAGEBOXTYPE_OKCANCEL = 1,
        TCMESSAGEBOX_YESNO = 4,
        TCMESSAGEBOXTYPE_YESNO = 4,
        TCMESSAGEBOX_TYPE_YESNO = 4,
        TCMESSAGEBOX_ICONQUESTION = 0x20
    }

    public enum TCMESSAGEBOX_RESULT
    {
        TCMESSAGEBOXRESULT_OK = 1,
        TCMR_YES = 6,
        TCMESSAGEBOXRESULT_YES = 6,
        TCMESSAGEBOX_RESULT_YES = 6
    }

    /// <summary>Any other value means the item is disabled.</summary>
    public enum DISABLED_STATE
    {
        SMDS_NOT_DISABLED = 0
    }

    /// <summary>Item types: devices (2) and boxes (5), as the code compares them with literals too.</summary>
    public enum TREEITEMTYPES
    {
        TREEITEMTYPE_DEVICE = 2,
        TREEITEMTYPE_BOX = 5,
        TREEITEMTYPE_IECLZS = 20
    }

    public enum TComObjectTypeEnum
    {
        DEVICE = 2,
        BOX = 5
    }

    /// <summary>
    /// The type of the BACnet items (client, server, sink, objects): the extensions create them
    /// with sub type 48 and check item type 48 under these names and as a literal.
    /// </summary>
    public enum TreeItemType
    {
        TREEITEMTYPE__BOX = 48
    }

    public enum ITEM_TYPES
    {
        ITEMTYPE_DEVICELEVEL = 48
    }

    public enum XTIME_AUTOMATION_INTERFACE_CONSTANTS
    {
        XAUTOMATIONINTERFACE_TREEITEMTYPE_BACNETNOTIFICATIONSINK = 48
    }

    /// <summary>Item type of a network adapter package.</summary>
    public enum TCTREEITEMCLASSES
    {
        TREEITEMCLASS_PACKAGE = 30
    }

    /// <summary>Sub type of an Ethernet adapter package.</summary>
    public enum TCTREEITEMTYPES
    {
        TREEITEMTYPE_ETHADAPTERCOM = 31
    }

    public enum SmCommonHResults
    {
        TCSMERR_E_INVALIDARG = unchecked((int)0x80070057)
    }

    public enum HResultFromWin32
    {
        E_INVALIDARG = unchecked((int)0x80070057)
    }
}
