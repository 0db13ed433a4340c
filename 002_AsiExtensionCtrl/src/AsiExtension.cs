/*
 * Exposes a COM-visible extension class with a fixed GUID and ProgId that reports project-plugin
 * extensions by name and checks the tree item it is initialized with. Any other extension type
 * gets 0 from ExtensionCount and an exception from Extension.
 */
using System;
using System.Runtime.InteropServices;
using TCatSysManagerLib;

namespace AsiExtensionCtrl
{
    [Guid("FE15DAC1-0A69-454f-8801-F704B10BE3E6")]
    [ComVisible(true)]
    [ProgId("DotNetExtension.Extension")]
    public class AsiExtension : ITcSmExtension2
    {
        public string Extension(EXTENSION_TYPE extensionType, int extensionIdx)
        {
            if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE_PRJPLUGIN)
            {
                // 0x80070057 is the E_INVALIDARG HRESULT; unchecked is needed because the value
                // exceeds int.MaxValue when cast.
                throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
            }
            // Indices 0 and 1 map to fixed names; any other index throws the same invalid-argument
            // exception.
            switch (extensionIdx)
            {
                case 0:
                    return "AsiExtension.ExtensionPP";
                case 1:
                    return "AsiExtension.ExtensionPP2";
                default:
                    throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
            }
        }

        public int ExtensionCount(EXTENSION_TYPE extensionType)
        {
            if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE_PRJPLUGIN)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Accepts only items whose ItemType is the box type, and keeps nothing from them.
        /// </summary>
        public void Init(ITcSmTreeItem ipItem)
        {
            if (ipItem.ItemType != ((int)TREEITEMTYPES.TREEITEMTYPE_BOX))
            {
                throw new COMException("Invalid item type", unchecked((int)0x80070057));
            }

            // The item is released here because Init keeps no reference; the release is skipped
            // when the type check throws, and when the item is no COM object.
            if (Marshal.IsComObject(ipItem))
                Marshal.ReleaseComObject(ipItem);
        }
    }
}
