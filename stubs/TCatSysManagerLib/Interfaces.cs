// Stand-in for the System Manager's automation interface (COM interop TCatSysManagerLib): the
// interfaces that the extensions implement and the ones they call, with only the members the code
// uses. The host's tree behind them is TcSmTreeItem and TcSysManager in this folder.
using System;

namespace TCatSysManagerLib
{
    /// <summary>
    /// Implemented by an extension: the host asks it for the ProgIds of its property pages.
    /// </summary>
    public interface ITcSmExtension
    {
        string Extension(EXTENSION_TYPE extensionType, int extensionIdx);
        int ExtensionCount(EXTENSION_TYPE extensionType);
    }

    public interface ITcSmExtension2 : ITcSmExtension
    {
        void Init(ITcSmTreeItem ipItem);
    }

    /// <summary>
    /// Implemented by an extension that serves its tree item: the host initialises it, recalculates
    /// it, checks it before activation and scans for devices through it.
    /// </summary>
    public interface ITcSmTreeItemExtension
    {
        void Init(ITcSmTreeItem ipItem);
        void Recalc(out bool pbUpdateView);
        bool CheckConfig();
        void Freshup();
        void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired);
        bool IsScanDevicesAvailable();
    }

    /// <summary>
    /// The extensions that declare only this interface are cast to ITcSmTreeItemExtension and
    /// implement all of its members, so it carries them.
    /// </summary>
    public interface ITcSmExtension4 : ITcSmExtension2, ITcSmTreeItemExtension
    {
        void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan);
    }

    /// <summary>
    /// Implemented by a property page (a UserControl).
    /// </summary>
    public interface ITcSmExtensionPP
    {
        string Caption { get; }
        void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension);
        void UpdateData(bool bSaveAndValidate);
    }

    public interface ITcSmExtensionPP2 : ITcSmExtensionPP
    {
        void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension,
                   bool bConfigIdActual, bool bSuperUser, int languageId);
    }

    public interface ITcSmExtensionPP3 : ITcSmExtensionPP2
    {
        void SetActivate(bool newActivateState);
    }

    /// <summary>
    /// An item of the System Manager's tree. Children and variables are counted from 1.
    /// </summary>
    public interface ITcSmTreeItem
    {
        string Name { get; set; }
        DISABLED_STATE Disabled { get; }
        int ItemType { get; }
        int ItemSubType { get; }
        string ItemSubTypeName { get; }
        string PathName { get; }
        ITcSmTreeItem Parent { get; }
        int ChildCount { get; }
        ITcSmTreeItem get_Child(int n);
        ITcSmTreeItem this[int n] { get; }
        /// <summary>Variables of the item: x is 0 for inputs, 1 for outputs.</summary>
        int get_VarCount(int x);
        ITcSmTreeItem get_Var(int x, int n);
        string ProduceXml(bool bRecursive = false);
        void ConsumeXml(string bstrXML);
        ITcSmTreeItem CreateChild(string bstrName, int nSubType = 0, string bstrBefore = "", object vInfo = null);
        void DeleteChild(string bstrName);
        ITcSmTreeItem LookupChild(string bstrName);
    }

    public interface ITcSysManager
    {
        /// <summary>Takes a full path ("TIID^Device 1^Box 1") or the short name of a root (TIID, TIRT, TIPC, TIRR).</summary>
        ITcSmTreeItem LookupTreeItem(string bstrName);
        void LinkVariables(string bstrV1, string bstrV2, int offs1 = 0, int offs2 = 0, int size = 0);
        void UnlinkVariables(string bstrV1, string bstrV2 = "");
    }

    public interface ITcSysManager2 : ITcSysManager
    {
        string GetTargetNetId();
        void SetTargetNetId(string netId);
    }

    /// <summary>
    /// The tree item seen as the owner of the extensions attached to it.
    /// </summary>
    public interface ITcSmExtensionOwner
    {
        string ProduceExtensionXml(ITcSmExtension ipExtension);
        void ConsumeExtensionXml(ITcSmExtension ipExtension, string bstrXml);
        TCMESSAGEBOX_RESULT TcMessageBox(string text, TCMESSAGEBOX_TYPE type);
    }

    public interface ITcEtherCATSlave
    {
        int ProductCode { get; }
    }
}
