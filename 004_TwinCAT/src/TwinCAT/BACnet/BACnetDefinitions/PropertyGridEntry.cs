/*
 * Represents one row of a BACnet property grid as a node in a tree, where each entry links to its
 * children and back to its parent. The getters turn the entry's name, id, value and type into the
 * cells of a DataGridView row. GetPropertyEntry formats the value through eDesc, using the object
 * type and the given property list. GetUnitTxt walks up to the top-level entry and looks the unit
 * up in the object description.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    // ================================================================ Property Entry
    public class PropertyGridEntry
    {
        // keeps track of the parent property
        public PropertyGridEntry parent = null;
        // Child properties
        public List<PropertyGridEntry> childData = new List<PropertyGridEntry>();

        #region Attributes
        public bool bPropGroupBorder = false;
        public bool isExtended = false;
        public bool isInEditMode = false;
        public bool bEmptyId = false;
        public bool bEventTime = false;
        public PropEntryDesc eDesc;
        public object Tag = null;
        public BACnetDateTime eventTime;

        public string propName;
        public uint propId;
        public string propType;
        public object propValue;
        #endregion

        #region Children Property Manipulation
        public bool AddChildData(PropertyGridEntry entry)
        {
            // The parent is set here, so an entry added to a second parent points to the new one
            // but is still in the old parent's childData.
            entry.parent = this;
            childData.Add(entry);
            return true;
        }

        public bool RemoveChildData(int pos)
        {
            // Returns false rather than throwing when pos is past the last child.
            if (pos >= childData.Count)
                return false;
            childData.RemoveAt(pos);
            return true;
        }

        public PropertyGridEntry GetTopLvlProperty()
        {
            PropertyGridEntry topLvl = this;
            // Follows parent links up to the root; an entry without a parent is its own top level.
            while (topLvl.parent != null)
                topLvl = topLvl.parent;
            return topLvl;
        }

        public PropertyGridEntry GetChildItem(string name)
        {
            foreach (PropertyGridEntry pge in childData)
            {
                // Returns the first child whose name matches exactly, or null if none does.
                if (pge.propName == name)
                    return pge;
            }
            return null;
        }
        #endregion

        #region Getter Setter Functions
        public string Name
        {
            get { return propName; }
        }

        public string Id
        {
            get
            {
                // bEmptyId takes priority over bEventTime, and the numeric propId is shown only
                // when both are false.
                if (bEmptyId)
                    return "";
                if(bEventTime)
                    return eventTime.ToString();
                return propId.ToString();
            }
        }

        public string Type
        {
            get { return propType; }
        }

        public object Value
        {
            get { return propValue; }
            set { propValue = value; }
        }
        #endregion

        // constructor
        public PropertyGridEntry(string name, uint id, string type, object value)
        {
            propName = name;
            propId = id;
            propType = type;
            propValue = value;
        }

        // Data array for the DataGridView
        public object[] GetPropertyEntry(ushort objType, List<PropertyGridEntry> props)
        {
            return new object[] { Name, Id, eDesc.BACnetTypeToString(propValue, objType, props), Type };
        }

        public static string TypeName(BACnetDataTypes dataType)
        {
            // Strips every "DataType" and turns "Arr" into "[]", so a name like XDataTypeArr
            // becomes X[].
            return dataType.ToString().Replace("DataType", "").Replace("Arr", "[]");
        }
        
        public string GetUnitTxt(ushort objType)
        {
            // A postDelay entry under a top-level entry with id 2 gets "s" before any description
            // lookup.
            BACnetObjectType objTpye = (BACnetObjectType)objType;

            //Special handling for the post delay entries
            if (GetTopLvlProperty().propId == 2u && propName == "postDelay")
                return "s";

            // For other entries, the unit comes from the object description; an unknown object
            // type or property gives an empty string.
            BACnetPropertyIdentifier propId = (BACnetPropertyIdentifier)this.propId;
            BACnetObjectDescriptionEx objDescEx = BACnetDescription.GetObjDescEx(objTpye);
            if (objDescEx != null && objDescEx.props.ContainsKey(propId))
                return BACnetDescription.GetObjDescEx(objTpye).props[propId].unitTxt;
            return "";
        }
    }
}
