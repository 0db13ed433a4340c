/*
 * Wraps a tree item as a list entry whose ToString text is the item name with "(BACnet Calendar
 * Object)" removed; the string constructor makes a text-only entry with no item.
 */
using System;
using TCatSysManagerLib;

namespace TwinCAT.BACnet.Controls
{
    public struct CalendarItem
    {
        public string name;
        public ITcSmTreeItem ipItem;

        public CalendarItem(ITcSmTreeItem ipItem)
        {
            this.name = ipItem.Name.Replace("(BACnet Calendar Object)", "");
            this.ipItem = ipItem;
        }

        public CalendarItem(string text)
        {
            this.name = text;
            this.ipItem = null;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
