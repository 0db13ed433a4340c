// Stand-in for the event configuration editor control (EvtCfgEditorClass, CLSID
// 1BF713B9-8D2D-4CDF-80FB-18ACBD163672) and the configuration it edits: the configuration is a
// list of items in memory, the editor keeps the selection, the expanded items and the copied
// item, and raises SelChanged when the selection changes.
using System.Collections.Generic;
using TCEVENTCONFIGLib;

namespace TcEventLoggerObjects
{
    public class EvtConfigurationObject : EvtConfiguration
    {
        /// <summary>
        /// The sources, events and links of the configuration.
        /// </summary>
        public readonly List<object> Items = new List<object>();

        // The change notifications of the configuration are not raised by this stand-in.
#pragma warning disable 67
        public event _IEvtCfgEvents_OnNewSourceEventHandler OnNewSource;
        public event _IEvtCfgEvents_OnEditSourceEventHandler OnEditSource;
        public event _IEvtCfgEvents_OnDeleteSourceEventHandler OnDeleteSource;
        public event _IEvtCfgEvents_OnNewEventEventHandler OnNewEvent;
        public event _IEvtCfgEvents_OnEditEventEventHandler OnEditEvent;
        public event _IEvtCfgEvents_OnDeleteEventEventHandler OnDeleteEvent;
        public event _IEvtCfgEvents_OnNewLinkEventHandler OnNewLink;
        public event _IEvtCfgEvents_OnEditLinkEventHandler OnEditLink;
        public event _IEvtCfgEvents_OnDeleteLinkEventHandler OnDeleteLink;
#pragma warning restore 67
    }

    public class EvtCfgEditorObject : EvtCfgEditor
    {
        private readonly EvtConfigurationObject configuration;
        private object selected;
        private EVTCFGEDITOR_ITEMTYPES selectedType;
        private int selectedLangId;
        private object copied;
        private EVTCFGEDITOR_ITEMTYPES copiedType;
        private int copiedLangId;

        public readonly HashSet<object> Expanded = new HashSet<object>();

        public event _IEvtEditorEvents_SelChangedEventHandler SelChanged;

        public EvtCfgEditorObject(EvtConfigurationObject configuration)
        {
            this.configuration = configuration;
            Redraw = 1;
        }

        public int CanCopy
        {
            get { return selected != null ? 1 : 0; }
        }

        public int CanPaste
        {
            get { return copied != null ? 1 : 0; }
        }

        public int Redraw { get; set; }

        public EvtConfiguration GetConfiguration()
        {
            return configuration;
        }

        public void SelectItem(object pItem, EVTCFGEDITOR_ITEMTYPES subItem = EVTCFGEDITOR_ITEMTYPES.TYPE_NULL, int langId = 0)
        {
            object old = selected;
            selected = pItem;
            selectedType = subItem;
            selectedLangId = langId;
            SelChanged?.Invoke(old, pItem, subItem, langId);
        }

        public void GetSelectedItem(out object ppItem, out EVTCFGEDITOR_ITEMTYPES subItem, out int langId)
        {
            ppItem = selected;
            subItem = selectedType;
            langId = selectedLangId;
        }

        public void ExpandSelection()
        {
            Expanded.Add(selected);
        }

        public void CollapseSelection()
        {
            Expanded.Remove(selected);
        }

        public void Copy()
        {
            copied = selected;
            copiedType = selectedType;
            copiedLangId = selectedLangId;
        }

        /// <summary>
        /// Adds the copied item to the configuration after the selection and selects it.
        /// </summary>
        public void Paste()
        {
            if (copied == null)
            {
                return;
            }
            configuration.Items.Insert(configuration.Items.IndexOf(selected) + 1, copied);
            SelectItem(copied, copiedType, copiedLangId);
        }
    }
}
