/*
 * Shows a BACnet property value as a tree of PropertyGridEntry objects flattened into rows of a
 * WinForms DataGridView, and writes user edits back into the underlying .NET objects.
 * AddGridSubItemData walks a value by reflection and creates or refreshes child entries through
 * AddOrUpdateSubItem. AddAndExpandRows then turns every expanded entry into a grid row and records
 * that row's entry in rowDesc, so the edit handlers can map a row index back to its entry. Edits
 * go through WriteGridData or the choice, commandable and optional-field handling in
 * dataGridView1_CellValueChanged, and InjectToTop copies each change up the parent chain to the
 * top-level value. Refreshes run through a 5 ms Forms timer or a 1 s auto-update timer, and both
 * end in UpdateOnlineOfflineData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;
using System.Windows.Forms;
using BACnetDefinitions;
using TCatSysManagerLib;
using System.Reflection;
using System.Diagnostics;
using BACnetExtensionCtrl.Controls;
using BACnetExtensionCtrl.ExtentionHelper;

namespace BACnetExtensionCtrl
{
    public partial class BACnetDataGridBase : UserControl
    {
        /// <summary>
        /// Static, so every instance of this control and its subclasses shares one value;
        /// autoUpdateToolStripMenuItem_Click sets it to match the menu check state.
        /// </summary>
        static protected bool bAutoUpdateActive = false;
        static protected bool bAutoCommitActive = true;

        /// <summary>
        /// When true, odd rows are shaded gray instead of cyan, enum combo boxes follow
        /// isOfflineWriteProt instead of the top-level isWriteProt, and top-level write protection
        /// no longer locks the value or choice cells.
        /// </summary>
        public bool offlineViewMode;
        public String errReason = "";

        /// <summary>
        /// The handlers address cells by column index: 0 is the expandable name cell, 1 is the ID
        /// or the optional-field checkbox, 2 is the value, and 3 is the type or the
        /// choice/commandable combo box.
        /// </summary>
        protected DataGridView dataGridView1;
        protected DataGridViewExtensibleColumn PropName;
        protected DataGridViewTextBoxColumn PropId;
        protected DataGridViewTextBoxColumn PropValue;
        protected DataGridViewTextBoxColumn PropType;
        protected DataGridViewExtensibleColumn dataGridViewExtensibleColumn1;
        protected DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        protected DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;

        /// <summary>
        /// Maps a grid row index to the entry shown in that row. AddAndExpandRows fills it in row
        /// order, so keys run from 0 upward without gaps, and every edit and click handler looks
        /// its entry up here by e.RowIndex.
        /// </summary>
        protected Dictionary<int, PropertyGridEntry> rowDesc = new Dictionary<int, PropertyGridEntry>();

        /// <summary>
        /// Passed to BACnetObjectExtension.CheckNewObjId when a new object identifier is entered,
        /// so the uniqueness check can run against this tree item.
        /// </summary>
        public ITcSmTreeItem _ipTreeItem = null;
        /// <summary>
        /// Released in the finalizer when it has been set.
        /// </summary>
        protected ITcSysManager2 _ipSysMan = null;
        protected ITcSmExtensionOwner _extOwner = null;
        protected ITcSmExtension _ipExtension = null;

        protected ContextMenuStrip propViewCtx;
        protected ToolStripMenuItem autoUpdateToolStripMenuItem;
        /// <summary>
        /// While true, SetActivate returns without starting or stopping anything.
        /// </summary>
        protected bool inConsumeXml = false;
        /// <summary>
        /// BACnet object type of the object on display. Most descriptor queries take it, because
        /// whether a property is extensible, an array, commandable or write-protected is looked up
        /// per object type.
        /// </summary>
        public ushort objType;
        /// <summary>
        /// CallUpdateData skips an auto-update tick while this is set.
        /// </summary>
        protected bool m_bInUpdateOnlineOfflineData = false;
        /// <summary>
        /// Replaced with a new one-shot timer whenever a deferred refresh is requested and none is
        /// pending.
        /// </summary>
        protected System.Windows.Forms.Timer deferredTimer;
        /// <summary>
        /// True between CellBeginEdit and CellEndEdit; CallUpdateData skips auto-updates meanwhile
        /// so a periodic refresh does not overwrite text the user is typing.
        /// </summary>
        protected bool bCellEditActive = false;
        protected IContainer components;
        /// <summary>
        /// Top-level property list, handed to GetPropertyEntry, BACnetTypeToString and each
        /// DefaultInit call.
        /// </summary>
        public List<PropertyGridEntry> m_properties = new List<PropertyGridEntry>();

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
        /// updateTimer_Elapsed goes through Invoke before touching the grid.
        /// </summary>
        protected System.Timers.Timer updateTimer = new System.Timers.Timer();
        /// <summary>
        /// Combo box cells keyed by GenerateCacheKey; once a key is present, the same cell object
        /// is handed out again instead of building a new one.
        /// </summary>
        private Dictionary<string, DataGridViewComboBoxCell> comboBoxCache = new Dictionary<string, DataGridViewComboBoxCell>();

        public BACnetDataGridBase()
        {

        }

        /// <summary>
        /// Drops the COM reference to the system manager when the object is finalized, if one was
        /// ever assigned.
        /// </summary>
        ~BACnetDataGridBase()
        {
            if (_ipSysMan != null)
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_ipSysMan);
        }

        /// <summary>
        /// Builds a 1-based label for array or list element idx, so idx 0 becomes "[1]". Daily
        /// schedule lists and time-stamp arrays append the name of enum value idx, for example "[1]
        /// " followed by the first day name. If the enum has no member with that value,
        /// Enum.GetName returns null and the label ends in a bare space. The label is also the
        /// child's lookup key in AddOrUpdateSubItem, and InjectToTop hands it to
        /// ParseHelper.GetElementStringElem to get the index back.
        /// </summary>
        public string GetNewArrayElemName(int idx, PropertyGridEntry gridEntry)
        {
            if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetDailyScheduleList)
                return "[" + (idx + 1) + "] " + Enum.GetName(typeof(BACnetDaysOfWeek), idx);
            else if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetTimeStampArr)
                return "[" + (idx + 1) + "] " + Enum.GetName(typeof(BACnetEventTransitionBits), idx);
            else
                return "[" + (idx + 1) + "]";
        }

        /// <summary>
        /// Builds or refreshes gridEntry's child entries from value o, recursing through
        /// AddOrUpdateSubItem until it reaches leaf values. It returns at once when Value is null
        /// and adds nothing for types that are not extensible. Which branch runs depends on the
        /// display type: bit field, object identifier, array, list (including AnyType), choice
        /// struct, optional-field struct or plain struct.
        /// </summary>
        public void AddGridSubItemData(PropertyGridEntry gridEntry, uint prop, Object o)
        {
            if (gridEntry.Value == null)
                return;

            if (gridEntry.eDesc.isExtensible(objType))
            {
                if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    // A bit field may be stored as a uint. It is converted to its bytes in machine
                    // byte order and written back into Value, so later code can always cast to
                    // byte[]; InjectToTop converts it back when the target field is a uint.
                    if (o.GetType() == typeof(uint))
                    {
                        o = BitConverter.GetBytes((uint)o);
                        gridEntry.Value = o;
                    }

                    Array et = Enum.GetValues(gridEntry.eDesc.GetDotNetType(objType));
                    byte[] b = (byte[])o;

                    // One checkbox child per enum member: the member at index i shows bit i, and
                    // the child is named after the member so WriteGridData can parse the bit
                    // position back from the name.
                    for (byte i = 0; i < et.Length; i++)
                    {
                        AddOrUpdateSubItem(gridEntry, prop, BitFieldHelper.IsBitFieldBitSet(b, i), BACnetDataTypes.DataTypeBitFieldBit, et.GetValue(i).ToString());
                    }
                }

                // Splits a BACnet object identifier into its upper 10 bits (object type) and lower
                // 22 bits (instance). Example: 0x00400005 gives type 1 and instance 5.
                // WriteGridData reverses this when either child row is edited.
                if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
                {
                    BACnetDefinitions.BACnetObjectIdentifier objId = (BACnetDefinitions.BACnetObjectIdentifier)gridEntry.propValue;
                    object objTypeEnum = DisplayHelper.GetObjectTypeEnum(objId.objId >> 22);
                    AddOrUpdateSubItem(gridEntry, prop, objTypeEnum, BACnetDataTypes.DataTypeBACnetObjectType, "Object Type");
                    AddOrUpdateSubItem(gridEntry, prop, objId.objId & 0x3fffff, BACnetDataTypes.DataTypeUnsignedInteger, "Object Instance");
                }

                // The element type code is the array's type code minus 0x100. When the element
                // count changed, all children are cleared so the rows are rebuilt from scratch;
                // otherwise each existing child keeps its expansion state and only gets the new
                // value.
                if (gridEntry.eDesc.isArray(objType))
                {
                    Array dot_data = (Array)o;

                    if (((Array)gridEntry.Value).Length != gridEntry.childData.Count)
                        gridEntry.childData.Clear();

                    for (int i = 0; i < dot_data.Length; i++)
                    {
                        BACnetDataTypes type = (BACnetDataTypes)((int)gridEntry.eDesc.dataType - 0x100);
                        AddOrUpdateSubItem(gridEntry, prop, dot_data.GetValue(i), type, this.GetNewArrayElemName(i, gridEntry));
                    }
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
                {
                    // For AnyType, the descriptor is switched to the wrapped value's type for one
                    // recursive pass over the inner data, and then reset to AnyType with list
                    // display so the row keeps offering AnyType.
                    if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeAnyType)
                    { //copy data to type variable
                        BACnetDefinitions.AnyType tempAny = (BACnetDefinitions.AnyType)o;
                        gridEntry.eDesc.dataType = tempAny.dataType;
                        gridEntry.eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[tempAny.dataType];
                        gridEntry.propValue = tempAny.data;

                        AddGridSubItemData(gridEntry, prop, tempAny.data);

                        //restore
                        gridEntry.propValue = o;
                        gridEntry.eDesc.dataType = BACnetDataTypes.DataTypeAnyType;
                        gridEntry.eDesc.dispType = DisplayType.DISPLAYTYPE_LIST;
                    }
                    else
                    {
                        // The list wrapper's first reflected field is taken as the element array,
                        // and the element type code is the list's type code minus 0x200.
                        Type type_gen = gridEntry.eDesc.GetDotNetType(objType);
                        System.Reflection.FieldInfo[] fi_gen = type_gen.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                        Array dot_data = (Array)fi_gen[0].GetValue(o);

                        // A null array leaves the children as they are. An empty array clears them
                        // through the count check below and then returns, so an emptied list ends
                        // up with no rows.
                        if (dot_data == null)
                            return;

                        if (dot_data.Length != gridEntry.childData.Count)
                            gridEntry.childData.Clear();

                        if (dot_data.Length == 0)
                            return;

                        for (int i = 0; i < dot_data.Length; i++)
                        {
                            BACnetDataTypes type = (BACnetDataTypes)((int)gridEntry.eDesc.DataType(objType) - 0x200);
                            AddOrUpdateSubItem(gridEntry, prop, dot_data.GetValue(i), type, this.GetNewArrayElemName(i, gridEntry));
                        }
                    }
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT || gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATETIME)
                {
                    // Three struct shapes are recognized by field name: a "choice" field means a
                    // tagged union, a "validFields" field means a struct with optional members,
                    // and anything else is shown field by field.
                    Type type_gen = gridEntry.eDesc.GetDotNetType(objType);

                    // The fields are indexed as if "choice" were the first field, followed by one
                    // alternative per member of the choice enum in order. Choice value c therefore
                    // selects field c + 1. Example: with a three-member enum and choice 1, field 2
                    // is shown and fields 1 and 3 are hidden.
                    if (type_gen.GetField("choice", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public) != null)
                    { //choice thing
                        System.Reflection.FieldInfo fi_gen = type_gen.GetField("choice", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                        uint choice = (uint)System.Convert.ToInt32(fi_gen.GetValue(o));

                        System.Reflection.FieldInfo[] fis_gen = type_gen.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                        // Storing the choice field lets AddAndExpandRows put a combo box in column
                        // 3 and lets CellValueChanged write a new choice back into the value.
                        gridEntry.eDesc.choiceField = fi_gen;

                        // If the selected alternative has no child yet, the choice has changed, so
                        // the previous alternative's rows are removed before the new one is added.
                        if (gridEntry.GetChildItem(fis_gen[choice + 1].Name) == null)
                        {
                            gridEntry.childData.Clear();
                        }

                        // Takes the enum member at position choice in Enum.GetValues, which equals
                        // the member with that value when the enum is numbered 0, 1, 2 and so on.
                        gridEntry.eDesc.choiceValue = Enum.GetValues(fi_gen.FieldType).GetValue(choice);

                        // A BitFieldTypeAttribute on the field takes precedence over the type
                        // derived from the field's .NET type.
                        BACnetDataTypes t = (BACnetDataTypes)TypeTranslator.GetBACnetType(fis_gen[choice + 1].FieldType);

                        foreach (object attr in fis_gen[choice + 1].GetCustomAttributes(true))
                        {
                            if (attr.GetType() == typeof(BitFieldTypeAttribute))
                            {
                                BitFieldTypeAttribute temp_attr = (BitFieldTypeAttribute)attr;
                                t = temp_attr._dataType;
                            }
                        }

                        // A type code of zero gets no child row.
                        if (t != 0)
                        {
                            Object val = fis_gen[choice + 1].GetValue(o);

                            if(t == BACnetDataTypes.DataTypeAnyType)
                            {
                                BACnetDefinitions.AnyType temp_anyType = (BACnetDefinitions.AnyType)val;
                                t = temp_anyType.dataType;
                                val = temp_anyType.data;
                                // AddOrUpdateSubItem reuses a child by name and keeps its old
                                // descriptor, so when the AnyType's inner type differs from the
                                // existing single child, that child is cleared and a new row with
                                // the right type is created.
                                if(gridEntry.childData.Count == 1 && temp_anyType.dataType != gridEntry.childData[0].eDesc.dataType)
                                    gridEntry.childData.Clear();
                            }

                            AddOrUpdateSubItem(gridEntry, prop, val, t, fis_gen[choice + 1].Name);
                        }

                        // Fields after the last alternative (from index enum count + 1) belong to
                        // every alternative and are shown whatever the choice. With a three-member
                        // enum, that starts at field 4.
                        int a = Enum.GetValues(fi_gen.FieldType).Length + 1;
                        for (int i = a; i < fis_gen.Length; i++)
                        {
                            t = BACnetDataTypes.DataTypeNull;
                            foreach (BitFieldTypeAttribute attr in fis_gen[i].GetCustomAttributes(typeof(BitFieldTypeAttribute), false))
                            {
                                t = attr._dataType;
                            }
                            if (t == BACnetDataTypes.DataTypeNull)
                                t = (BACnetDataTypes)TypeTranslator.GetBACnetType(fis_gen[i].FieldType);
                            if (t != 0)
                            {
                                Object val = fis_gen[i].GetValue(o);

                                if (t == BACnetDataTypes.DataTypeAnyType)
                                {
                                    BACnetDefinitions.AnyType temp_anyType = (BACnetDefinitions.AnyType)val;
                                    t = temp_anyType.dataType;
                                    val = temp_anyType.data;
                                }

                                AddOrUpdateSubItem(gridEntry, prop, val, t, fis_gen[i].Name);
                            }
                        }
                        return;
                    }

                    // Field i (from 1) is tied to bit i - 1 of validFields. The mask shifts once
                    // per field even when the field gets no row, so bit positions follow field
                    // positions rather than visible rows. Example: field 3 uses mask 4.
                    uint validFields = 0;
                    if (type_gen.GetField("validFields", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public) != null)
                    { //optional thing
                        validFields = (uint)type_gen.GetField("validFields", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o);
                        uint c_mask = 1;
                        System.Reflection.FieldInfo[] fis_gen = type_gen.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                        for (int i = 1; i < fis_gen.Length; i++)
                        {
                            BACnetDataTypes t = (BACnetDataTypes)TypeTranslator.GetBACnetType(fis_gen[i].FieldType);
                            if (t != 0)
                            {
                                foreach (object attr in fis_gen[i].GetCustomAttributes(true))
                                {
                                    if (attr.GetType() == typeof(BitFieldTypeAttribute))
                                    {
                                        BitFieldTypeAttribute temp_attr = (BitFieldTypeAttribute)attr;
                                        t = temp_attr._dataType;
                                    }
                                }
                                Object val = fis_gen[i].GetValue(o);

                                if (t == BACnetDataTypes.DataTypeAnyType)
                                {
                                    BACnetDefinitions.AnyType temp_anyType = (BACnetDefinitions.AnyType)val;
                                    t = temp_anyType.dataType;
                                    val = temp_anyType.data;
                                }

                                // Only fields marked with OptionalAttribute get a mask and a
                                // selected state. The parent remembers the validFields FieldInfo
                                // so the column-1 checkbox handler can read and write the bit set.
                                PropertyGridEntry childEntry = AddOrUpdateSubItem(gridEntry, prop, val, t, fis_gen[i].Name);
                                foreach (object attr in fis_gen[i].GetCustomAttributes(true))
                                {
                                    if (attr.GetType() == typeof(OptionalAttribute))
                                    {
                                        childEntry.eDesc.isOptionalField = true;
                                        childEntry.eDesc.optionalFieldMask = c_mask;
                                        gridEntry.eDesc.optionalField = type_gen.GetField("validFields", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                                        if ((c_mask & validFields) > 0)
                                            childEntry.eDesc.isOptionalFieldSelected = true;
                                        else
                                            childEntry.eDesc.isOptionalFieldSelected = false;
                                    }
                                }
                            }
                            c_mask <<= 1;
                        }
                        return;
                    }

                    //normal struct / complex type
                    System.Reflection.FieldInfo[] fis = type_gen.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                    // Plain struct: every field without HideAttribute becomes a child. A
                    // BitFieldTypeAttribute type takes precedence, and AnyType fields are shown as
                    // their inner type and data.
                    for (int i = 0; i < fis.Length; i++)
                    {
                        BACnetDataTypes t;

                        if (fis[i].GetCustomAttributes(typeof(HideAttribute), false).Length > 0)
                            continue;


                        t = BACnetDataTypes.DataTypeNull;
                        foreach (BitFieldTypeAttribute attr in fis[i].GetCustomAttributes(typeof(BitFieldTypeAttribute), false))
                        {
                            t = attr._dataType;
                        }
                        if (t == BACnetDataTypes.DataTypeNull)
                            t = (BACnetDataTypes)TypeTranslator.GetBACnetType(fis[i].FieldType);
                        if (t != 0)
                        {
                            Object val = fis[i].GetValue(o);

                            if (t == BACnetDataTypes.DataTypeAnyType)
                            {
                                BACnetDefinitions.AnyType tempAnyType = (BACnetDefinitions.AnyType)val;
                                t = tempAnyType.dataType;
                                val = tempAnyType.data;
                            }

                            AddOrUpdateSubItem(gridEntry, prop, val, t, fis[i].Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the child named propName, creating it when absent. An existing child gets only
        /// the new value, not a new descriptor, which is why callers clear children when a type
        /// changes. A new child gets a descriptor built from newType and the parent's propType. The
        /// recursion is skipped for a child whose isInEditMode is set, so its own children stay as
        /// they are.
        /// </summary>
        private PropertyGridEntry AddOrUpdateSubItem(PropertyGridEntry gridEntry, uint prop, object o, BACnetDataTypes newType, String propName)
        {
            PropertyGridEntry childEntry = gridEntry.GetChildItem(propName);
            if (childEntry != null)
                childEntry.propValue = o;

            if (childEntry == null)
            {
                PropEntryDesc tempEDesc = new PropEntryDesc(propName, "", newType, gridEntry.eDesc.propType);
                childEntry = new PropertyGridEntry(propName, 169, tempEDesc.TypeName(objType), o);
                childEntry.bEmptyId = true;
                childEntry.eDesc = tempEDesc;
                gridEntry.AddChildData(childEntry);
            }

            if (!childEntry.isInEditMode)
            {
                AddGridSubItemData(childEntry, prop, o);
            }
            return childEntry;
        }

        /// <summary>
        /// Writes gridEntry into grid row propCnt and, if it is expanded, writes its children below
        /// it depth-first; propCnt is advanced through ref. Example: an expanded root with two leaf
        /// children, started at 0, fills rows 0, 1 and 2 and leaves propCnt at 3. Existing rows are
        /// reused rather than recreated, and rows past the final count are not touched here.
        /// </summary>
        public void AddAndExpandRows(PropertyGridEntry gridEntry, ref int propCnt, int depth)
        {
            // Keys are added in order, so while Count is at most propCnt the next key is exactly
            // propCnt; after that the entry at that key is overwritten.
            if (rowDesc.Count <= propCnt)
                rowDesc.Add(propCnt, gridEntry);
            else
                rowDesc[propCnt] = gridEntry;

            if (dataGridView1.Rows.Count <= propCnt)
                dataGridView1.Rows.Add(gridEntry.GetPropertyEntry(objType, m_properties));
            else
            { //Update Data without destroying
                // A reused row may hold cells of another entry, such as a combo or checkbox. A
                // cell is replaced with a plain text cell only when its value changed. Columns 1
                // and 2 are compared as strings, columns 0 and 3 by reference, and the special
                // cell types are applied again further down.
                object[] row = gridEntry.GetPropertyEntry(objType, m_properties);
                for (int i = 0; i < 4; i++)
                {
                    bool updateRequired = true;
                    if (i == 1 || i == 2)
                    {
                        if (dataGridView1[i, propCnt].Value != null)
                            if (dataGridView1[i, propCnt].Value is String)
                                if ((String)dataGridView1[i, propCnt].Value == (String)row[i])
                                    updateRequired = false;
                    }
                    else
                    {
                        if (dataGridView1[i, propCnt].Value == row[i])
                            updateRequired = false;
                    }

                    if (updateRequired)
                    {
                        dataGridView1[i, propCnt] = (DataGridViewCell)new DataGridViewTextBoxCell();
                        dataGridView1[i, propCnt].Value = row[i];
                    }
                }
            }

            // A boolean value gets a checkbox only when the cell already has a value, so a row
            // without a value keeps its text cell.
            if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                if (dataGridView1[2, propCnt].Value != null)
                {
                    dataGridView1[2, propCnt] = new DataGridViewCheckBoxCell();
                    dataGridView1[2, propCnt].Value = gridEntry.Value;
                }
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                // An enum value gets a combo box when editable: online this follows the top-level
                // property's isWriteProt, offline it follows isOfflineWriteProt. A value that is
                // not an enum gets a plain text cell.
                if (gridEntry.Value != null && gridEntry.Value.GetType().IsEnum)
                {
                    if (!offlineViewMode)
                    {
                        if (!gridEntry.GetTopLvlProperty().eDesc.isWriteProt)
                            dataGridView1[2, propCnt] = GenerateComboBoxCell(gridEntry, gridEntry.eDesc.GetDotNetType(objType));
                    }
                    else
                    {
                        if (!gridEntry.eDesc.isOfflineWriteProt())
                            dataGridView1[2, propCnt] = GenerateComboBoxCell(gridEntry, gridEntry.eDesc.GetDotNetType(objType));
                    }
                }
                else
                {
                    dataGridView1[2, propCnt] = new DataGridViewTextBoxCell();
                }
                dataGridView1[2, propCnt].Value = gridEntry.Value;
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                // The tooltip splits the type text into lines at "(" and ";" and drops ")".
                // Example: "Flags(a;b)" becomes "Flags", "a" and "b" on three lines.
                String typeName = gridEntry.eDesc.BACnetTypeToString(gridEntry.propValue, objType, m_properties);

                dataGridView1[2, propCnt].ToolTipText = typeName.Replace("(", "\n").Replace(";", "\n").Replace(")", "");
            }

            // A choice row shows its enum in column 3. It is locked only when online and the
            // top-level property is write-protected; rows without a choice always have column 3
            // read-only.
            if (gridEntry.eDesc.choiceField != null)
            {
                dataGridView1[3, propCnt] = GenerateComboBoxCell(gridEntry, gridEntry.eDesc.choiceField.FieldType);
                dataGridView1[3, propCnt].Value = gridEntry.eDesc.choiceValue;
                dataGridView1[3, propCnt].ValueType = gridEntry.eDesc.choiceField.FieldType;
                if (gridEntry.GetTopLvlProperty().eDesc.isWriteProt && !offlineViewMode)
                    dataGridView1[3, propCnt].ReadOnly = true;
                else
                    dataGridView1[3, propCnt].ReadOnly = false;
            }
            else
            {
                dataGridView1[3, propCnt].ReadOnly = true;
            }

            // A row counts as commandable when the descriptor says so for this object type. A
            // "propertyValue" child of an action command is judged by the referenced object's type
            // and property instead, and that type then decides which value type is offered.
            bool isCommandable = false;
            ushort objTypeTemp = objType;
            if (gridEntry.eDesc.isCommandable(objType))
            {
                isCommandable = true;
            }

            if (gridEntry.eDesc.propName == "propertyValue")
            {
                BACnetDefinitions.BACnetActionCommand actionCmd = (BACnetDefinitions.BACnetActionCommand)gridEntry.parent.propValue;
                if (gridEntry.eDesc.isCommandable((ushort)actionCmd.objectIdentifier.GetObjType(), actionCmd.propertyIdentifier))
                {
                    objTypeTemp = (ushort)actionCmd.objectIdentifier.GetObjType();
                    isCommandable = true;
                }
            }

            // 0xFF is shown as all days, 1 to 7 as the day name at index value - 1 (3 gives the
            // third name), and any other value as invalid.
            if (gridEntry.eDesc.propName == "dayOfWeek")
            {
                byte hlp = (byte)gridEntry.propValue;
                if (hlp == 0xFF)
                    dataGridView1[2, propCnt].ToolTipText = "All days";
                else if (hlp > 0 && hlp < 8)
                    dataGridView1[2, propCnt].ToolTipText = (String)Enum.GetNames(typeof(BACnetDaysOfWeek)).GetValue(hlp - 1);
                else
                    dataGridView1[2, propCnt].ToolTipText = "Invalid day of week.";
            }

            // Commandable rows offer exactly two choices in column 3: one value type and Null.
            // Real is offered for analog output and value objects, Integer for multi-state output
            // and value objects, and BinaryPV otherwise. Null is preselected when the value is
            // null.
            if (isCommandable)
            {
                DataGridViewComboBoxCell subCell = new DataGridViewComboBoxCell();
                subCell.ValueType = typeof(BACnetDefinitions.CommandableTypes);
                CommandableTypes commType = CommandableTypes.BACnetBinaryPV;

                if (objTypeTemp == (ushort)BACnetObjectType.AnalogOutput || objTypeTemp == (ushort)BACnetObjectType.AnalogValue)
                    commType = CommandableTypes.Real;

                if (objTypeTemp == (ushort)BACnetObjectType.MultiStateOutput || objTypeTemp == (ushort)BACnetObjectType.MultiStateValue)
                    commType = CommandableTypes.Integer;

                subCell.Items.Add(commType);
                subCell.Items.Add(CommandableTypes.Null);

                dataGridView1[3, propCnt] = subCell;

                if (gridEntry.propValue == null)
                    dataGridView1[3, propCnt].Value = CommandableTypes.Null;
                else
                    dataGridView1[3, propCnt].Value = commType;

                if (gridEntry.GetTopLvlProperty().eDesc.isWriteProt && !offlineViewMode)
                    dataGridView1[3, propCnt].ReadOnly = true;
                else
                    dataGridView1[3, propCnt].ReadOnly = false;
            }

            // Optional struct members reuse the ID column as an editable checkbox for their
            // validFields bit; in all other rows that column stays read-only.
            if (gridEntry.eDesc.isOptionalField)
            {
                dataGridView1[1, propCnt] = new DataGridViewCheckBoxCell();
                if (gridEntry.eDesc.isOptionalFieldSelected)
                    dataGridView1[1, propCnt].Value = true;
                else
                    dataGridView1[1, propCnt].Value = false;
                dataGridView1[1, propCnt].ReadOnly = false;
            }
            else
                dataGridView1[1, propCnt].ReadOnly = true;


            // Value cell locking is applied in order: online top-level write protection, then
            // offline write protection (checked in both modes), then bit fields, which are always
            // locked because their bits are edited in the child rows.
            if (gridEntry.GetTopLvlProperty().eDesc.isWriteProt && !offlineViewMode)
            {
                dataGridView1[2, propCnt].ReadOnly = true;
            }
            else
            {
                dataGridView1[2, propCnt].ReadOnly = false;
            }

            if (gridEntry.eDesc.isOfflineWriteProt())
            {
                dataGridView1[2, propCnt].ReadOnly = true;
            }

            if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                dataGridView1[2, propCnt].ReadOnly = true;
            }

            // The name cell draws the expander and indents by depth. The row is colored and
            // counted before its children are written, so children land in the rows right below
            // their parent.
            if (gridEntry.eDesc.isExtensible(objType))
            {
                if (gridEntry.isExtended)
                    dataGridView1[0, propCnt] = new DataGridViewExtensibleCell(true, true, depth);
                else
                    dataGridView1[0, propCnt] = new DataGridViewExtensibleCell(true, false, depth);

                dataGridView1[0, propCnt].Value = gridEntry.Name;
                dataGridView1[0, propCnt].ReadOnly = true;

                ColorizeGridRow(gridEntry, propCnt);
                propCnt++;

                if (gridEntry.isExtended)
                {
                    PropertyGridEntry[] childList = gridEntry.childData.ToArray();
                    foreach (PropertyGridEntry childData in childList)
                    {
                        AddAndExpandRows(childData, ref propCnt, depth + 1);
                    }
                }
            }
            else
            {
                dataGridView1[0, propCnt] = new DataGridViewExtensibleCell(false, false, depth);
                dataGridView1[0, propCnt].Value = gridEntry.Name;
                dataGridView1[0, propCnt].ReadOnly = true;

                ColorizeGridRow(gridEntry, propCnt);
                propCnt++;
            }
        }

        /// <summary>
        /// Shades by row index, so the alternation follows display order: odd rows are light gray
        /// offline or light cyan online, and even rows are white.
        /// </summary>
        protected void ColorizeGridRow(PropertyGridEntry gridEntry, int propCnt)
        {
            if (propCnt % 2 == 1)
            {
                for (int i = 0; i < dataGridView1.Columns.Count; i++)
                {
                    if (offlineViewMode)
                        dataGridView1[i, propCnt].Style.BackColor = System.Drawing.Color.LightGray;
                    else
                        dataGridView1[i, propCnt].Style.BackColor = System.Drawing.Color.LightCyan;
                }
            }
            else
            {
                for (int i = 0; i < dataGridView1.Columns.Count; i++)
                {
                    dataGridView1[i, propCnt].Style.BackColor = System.Drawing.Color.White;
                }
            }
        }

        /// <summary>
        /// The key joins propId, propName and the enum type name with the propName of every
        /// ancestor up to the root. Example: an "Object Type" entry under "calendarReference" under
        /// "ExceptionSchedule" ends its key with "calendarReferenceExceptionSchedule". Array
        /// element names such as "[2]" become part of the key, so each element has its own entry.
        /// </summary>
        private string GenerateCacheKey(PropertyGridEntry gridEntry, Type enumType)
        {
            String key = gridEntry.propId.ToString() + gridEntry.propName.ToString() + enumType.ToString();
            while (gridEntry.parent != null)
            {
                gridEntry = gridEntry.parent;
                key += gridEntry.propName;
            }
            return key;
        }

        /// <summary>
        /// Builds a cell only on the first request for a key. Later requests get the same cell with
        /// the item list from that first build, for example a device-specific property list.
        /// </summary>
        private DataGridViewComboBoxCell GenerateComboBoxCell(PropertyGridEntry gridEntry, Type enumType)
        {
            String key = GenerateCacheKey(gridEntry, enumType);

            // If not in the cache, get it now
            if (!comboBoxCache.ContainsKey(key))
                comboBoxCache.Add(key, GenerateComboBoxCellInternal(gridEntry, enumType));

            return comboBoxCache[key];
        }

        /// <summary>
        /// Builds the item list for an enum combo box. Property-identifier entries are limited to
        /// the properties supported by the object they refer to. Some object-type entries get a
        /// single fixed item, priority-value choices depend on objType, and all other enums list
        /// every member sorted by text.
        /// </summary>
        private DataGridViewComboBoxCell GenerateComboBoxCellInternal(PropertyGridEntry gridEntry, Type enumType)
        {
            DataGridViewComboBoxCell temp = new DataGridViewComboBoxCell();

            List<BACnetPropertyIdentifier> avaliableList = null;
            // Where the referenced object comes from depends on the top-level property: the
            // monitored object of a COV subscription, the read access specification, a
            // device-object-property reference, or the action command that is the schedule's
            // parent entry.
            if (gridEntry.propType == "BACnetPropertyIdentifier")
            { //Add propertyValues known by the device via ReadPropertyMultiple to the list
                if (gridEntry.GetTopLvlProperty().propType == "SubscribeCOVPropertyRequest")
                {
                    BACnetDefinitions.SubscribeCOVPropertyRequest topLvl = (BACnetDefinitions.SubscribeCOVPropertyRequest)gridEntry.GetTopLvlProperty().propValue;
                    avaliableList = ObjectDescriptions.SupportedOnlineProps(topLvl.monitoredObjectIdentifier.GetObjType());
                }
                if (gridEntry.GetTopLvlProperty().propType == "ReadAccessSpecificationList")
                {
                    // The ReadAccessSpecification value sits three levels above the
                    // property-identifier entry.
                    BACnetDefinitions.ReadAccessSpecification topLvl = (BACnetDefinitions.ReadAccessSpecification)gridEntry.parent.parent.parent.Value;
                    avaliableList = ObjectDescriptions.SupportedOnlineProps(topLvl.objectIdentifier.GetObjType());
                }
                if (gridEntry.GetTopLvlProperty().propType == "BACnetDeviceObjectPropertyReference[]")
                {
                    BACnetDefinitions.BACnetDeviceObjectPropertyReference topLvl = (BACnetDefinitions.BACnetDeviceObjectPropertyReference)gridEntry.parent.propValue;
                    avaliableList = ObjectDescriptions.SupportedOnlineProps(topLvl.objectIdentifier.GetObjType());
                }

                if (gridEntry.GetTopLvlProperty().propName == "Action" && gridEntry.propName == "propertyIdentifier" && gridEntry.parent.propType == "BACnetActionCommand")
                { //Special case for Action Property of Schedule
                    BACnetDefinitions.BACnetActionCommand topLvl = (BACnetDefinitions.BACnetActionCommand)gridEntry.parent.propValue;
                    avaliableList = BACnetDefinitions.ObjectDescriptions.SupportedOnlineProps(topLvl.objectIdentifier.GetObjType());
                }

                // If the current identifier is not supported by the referenced object, it is
                // replaced by the first supported one, or by null when none are supported. The
                // change is written up to the root, and a refresh without reading data is queued
                // so the grid shows the new value.
                if (avaliableList != null && !avaliableList.Contains((BACnetDefinitions.BACnetPropertyIdentifier)gridEntry.propValue))
                { //little helper to fix contradictions
                    if (avaliableList.Count > 0)
                        gridEntry.propValue = avaliableList[0];
                    else
                        gridEntry.propValue = null;
                    this.InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateOnlineOfflineDataDeferred(true);
                }
            }

            // The fixed single-item cases return before sorting and before any filtering, so their
            // combo box holds only that one item.
            if (gridEntry.GetTopLvlProperty().propName == "ExceptionSchedule" && gridEntry.propName == "Object Type" && gridEntry.parent.propName == "calendarReference")
            {
                temp.Items.Add(BACnetObjectType.Calendar);
                return temp;
            }

            if (gridEntry.GetTopLvlProperty().propName == "RecipientList" || gridEntry.GetTopLvlProperty().propName == "TimeSynchronizationRecipients")
                if (gridEntry.propName == "Object Type")
                {
                    temp.Items.Add(BACnetObjectType.Device);
                    return temp;
                }

            if (gridEntry.GetTopLvlProperty().propName == "Action" && gridEntry.propName == "deviceIdentifier")
            { //Special case for Action Property of Schedule
                temp.Items.Add(BACnetObjectType.Device);
                return temp;
            }

            if (gridEntry.parent != null && gridEntry.parent.propName == "deviceIdentifier")
            {
                temp.Items.Add(BACnetObjectType.Device);
                return temp;
            }

            // A priority value offers Null plus the one value type that matches objType: Real for
            // analog, Binary for binary, and Integer for multi-state outputs and values.
            if (enumType == typeof(BACnetPriorityValueChoice))
            {
                temp.Items.Add(BACnetPriorityValueChoice.Null);
                if (objType == (ushort)BACnetObjectType.AnalogOutput || objType == (ushort)BACnetObjectType.AnalogValue)
                    temp.Items.Add(BACnetPriorityValueChoice.Real);
                if (objType == (ushort)BACnetObjectType.BinaryOutput || objType == (ushort)BACnetObjectType.BinaryValue)
                    temp.Items.Add(BACnetPriorityValueChoice.Binary);
                if (objType == (ushort)BACnetObjectType.MultiStateOutput || objType == (ushort)BACnetObjectType.MultiStateValue)
                    temp.Items.Add(BACnetPriorityValueChoice.Integer);
                return temp;
            }

            // avaliableList is only set for BACnetPropertyIdentifier entries, so the unboxing cast
            // always matches the enum type it filters.
            foreach (System.Enum enumVal in System.Enum.GetValues(enumType))
            {
                if (avaliableList == null)
                    temp.Items.Add(enumVal);
                else
                {
                    if (avaliableList.Contains((BACnetDefinitions.BACnetPropertyIdentifier)(object)enumVal))
                        temp.Items.Add(enumVal);
                }
            }
            temp.Sorted = true;

            return temp;
        }

        /// <summary>
        /// If Enum.GetValues fails, for example because enumType is not an enum, the exception is
        /// swallowed and the cell is returned without a value.
        /// </summary>
        private DataGridViewCheckedListBoxCell GenerateCheckedListBoxCell(Type enumType)
        {
            DataGridViewCheckedListBoxCell temp = new DataGridViewCheckedListBoxCell();
            try
            {
                temp.Value = Enum.GetValues(enumType);
            }
            catch (Exception) { }
            return temp;
        }

        /// <summary>
        /// Clicks on row or column headers (index -1) are ignored. Any other click makes the
        /// clicked cell current. A right click opens the context menu at the cursor. A left click
        /// on the name of an extensible row toggles its expansion and rebuilds the grid without
        /// reading data.
        /// </summary>
        protected virtual void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == -1)
                return;
            if (e.RowIndex == -1)
                return;

            dataGridView1.CurrentCell = dataGridView1[e.ColumnIndex, e.RowIndex];
            if (e.Button == MouseButtons.Right)
            {
                propViewCtx.Show(dataGridView1, dataGridView1.PointToClient(Cursor.Position));
            }
            if (e.Button == MouseButtons.Left)
            {
                if (e.RowIndex == -1)
                    return;

                if (e.ColumnIndex == 0)
                {
                    if (rowDesc[e.RowIndex].eDesc.isExtensible(objType))
                    {
                        DataGridViewExtensibleCell dgvcb = (DataGridViewExtensibleCell)dataGridView1.CurrentCell;
                        if (rowDesc[e.RowIndex].isExtended)
                            rowDesc[e.RowIndex].isExtended = false;
                        else
                            rowDesc[e.RowIndex].isExtended = true;

                        UpdateOnlineOfflineData(true);
                    }
                }
            }
        }

        /// <summary>
        /// Writes o into the parent's value at the position this entry stands for, then repeats the
        /// process for the parent, so a change deep in the tree reaches the top-level value. List
        /// elements go into the wrapper's first field, array elements go by the index parsed from
        /// the name, and struct members go by field name. FieldInfo.SetValue changes the boxed
        /// struct held in parent.propValue, which is then passed one level up.
        /// </summary>
        public void InjectToTop(PropertyGridEntry gridEntry, Object o)
        {
            if (gridEntry.parent != null)
            {
                if (gridEntry.parent.eDesc.isList(objType))
                {
                    Type genericType = gridEntry.parent.eDesc.GetDotNetType(objType);
                    FieldInfo[] fields = genericType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                    Array arrayData = (Array)fields[0].GetValue(gridEntry.parent.propValue);
                    int elem = BACnetDefinitions.ParseHelper.GetElementStringElem(gridEntry.propName);
                    arrayData.SetValue(o, elem);
                }
                else if (gridEntry.parent.eDesc.isArray(objType))
                {
                    Array arrayData = (Array)gridEntry.parent.propValue;
                    int elem = BACnetDefinitions.ParseHelper.GetElementStringElem(gridEntry.propName);
                    arrayData.SetValue(o, elem);
                }
                else
                {
                    FieldInfo field = gridEntry.parent.eDesc.GetDotNetType(objType).GetField(gridEntry.propName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);

                    // Reverses the uint-to-bytes conversion done in AddGridSubItemData when the
                    // target field is a uint.
                    if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                        if (field.FieldType == typeof(uint))
                            o = BitConverter.ToUInt32((byte[])o, 0);

                    // An AnyType field keeps its wrapper and data type: the new value is converted
                    // to the type of the data already stored there.
                    if (field.FieldType == typeof(BACnetDefinitions.AnyType))
                    {
                        BACnetDefinitions.AnyType tempAny = (BACnetDefinitions.AnyType)field.GetValue(gridEntry.parent.propValue);
                        tempAny.data = Convert.ChangeType(o, tempAny.data.GetType());
                        field.SetValue(gridEntry.parent.propValue, tempAny);
                    }
                    else
                    {
                        // Convert.ChangeType adapts the parsed value to the field type, for
                        // example an int 5 to a uint 5; it throws when no conversion exists, and
                        // the edit handler reports that.
                        var temp_o = Convert.ChangeType(o, field.FieldType);
                        field.SetValue(gridEntry.parent.propValue, temp_o);
                    }
                }
                InjectToTop(gridEntry.parent, gridEntry.parent.propValue);
            }
        }

        /// <summary>
        /// Appends one default element by copying into a new array one element longer. A string
        /// gets "" because Activator cannot create strings. Any other type is created with its
        /// parameterless constructor and, when it has a public DefaultInit method, initialized with
        /// m_properties. For lists, a null wrapper or a null array is treated as empty and the new
        /// array is stored in the wrapper's first field; for arrays, propValue itself is replaced.
        /// </summary>
        protected void AddPropertyElement(PropertyGridEntry gridEntry)
        {
            Object newObject = null;
            Array oldValue = null;

            if (gridEntry.eDesc.isList(objType)) //extend list
            {
                Type genericType = gridEntry.eDesc.GetDotNetType(objType);
                FieldInfo[] fields = genericType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (gridEntry.propValue != null)
                    oldValue = (Array)fields[0].GetValue(gridEntry.propValue);

                if (oldValue == null)
                    oldValue = Array.CreateInstance(gridEntry.eDesc.GetListType(objType), 0);

                if (gridEntry.eDesc.GetListType(objType) == typeof(String))
                    newObject = "";
                else
                    newObject = Activator.CreateInstance(gridEntry.eDesc.GetListType(objType));
                MethodInfo methodInfo = newObject.GetType().GetMethod("DefaultInit");
                if (methodInfo != null)
                    methodInfo.Invoke(newObject, new object[] { m_properties });

                Array newArray = Array.CreateInstance(gridEntry.eDesc.GetListType(objType), oldValue.Length + 1);
                oldValue.CopyTo(newArray, 0);
                newArray.SetValue(newObject, oldValue.Length);

                fields[0].SetValue(gridEntry.propValue, newArray);
            }
            else //extend array IMO easier
            {
                oldValue = (Array)gridEntry.propValue;

                // Here GetDotNetType is used as the element type for both creating the element and
                // creating the new array.
                newObject = Activator.CreateInstance(gridEntry.eDesc.GetDotNetType(objType));
                MethodInfo methodInfo = newObject.GetType().GetMethod("DefaultInit");
                if (methodInfo != null)
                    methodInfo.Invoke(newObject, new object[] { m_properties });

                Array newArray = Array.CreateInstance(gridEntry.eDesc.GetDotNetType(objType), oldValue.Length + 1);
                oldValue.CopyTo(newArray, 0);
                newArray.SetValue(newObject, oldValue.Length);

                gridEntry.propValue = newArray;
            }
        }

        /// <summary>
        /// Adds one element at a time until the size reaches newSize; a size that is already equal
        /// or larger is left unchanged.
        /// </summary>
        protected void AddPropertyElements(PropertyGridEntry gridEntry, uint newSize)
        {
            while (GetCurrentArrayOrListSize(gridEntry) < newSize)
            {
                AddPropertyElement(gridEntry);
            }
        }

        /// <summary>
        /// Keeps the first newSize elements. Array.Copy throws when newSize exceeds the current
        /// length, so only smaller sizes are valid; WriteGridData calls this only in that case. A
        /// newSize of 0 leaves an empty array.
        /// </summary>
        protected void CropPropertyElements(PropertyGridEntry gridEntry, uint newSize)
        {
            if (gridEntry.eDesc.isList(objType))
            {
                Type genericType = gridEntry.eDesc.GetDotNetType(objType);
                FieldInfo[] fields = genericType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

                Array oldValue = (Array)fields[0].GetValue(gridEntry.propValue);

                Array newArray = Array.CreateInstance(gridEntry.eDesc.GetListType(objType), newSize);
                Array.Copy(oldValue, 0, newArray, 0, newSize);

                fields[0].SetValue(gridEntry.propValue, newArray);
            }
            else
            {
                Array oldValue = (Array)gridEntry.propValue;

                Array newArray = Array.CreateInstance(gridEntry.eDesc.GetDotNetType(objType), newSize);
                Array.Copy(oldValue, 0, newArray, 0, newSize);

                gridEntry.propValue = newArray;
            }
        }

        /// <summary>
        /// Lists are measured through the wrapper's first field and arrays directly; a null value
        /// throws.
        /// </summary>
        public int GetCurrentArrayOrListSize(PropertyGridEntry gridEntry)
        {
            if (gridEntry.eDesc.isList(objType))
            {
                Type genericType = gridEntry.eDesc.GetDotNetType(objType);
                FieldInfo[] fields = genericType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

                Array oldValue = (Array)fields[0].GetValue(gridEntry.propValue);

                return oldValue.Length;
            }
            else
            {
                Array oldValue = (Array)gridEntry.propValue;

                return oldValue.Length;
            }

        }

        /// <summary>
        /// Applies an edited value o to gridEntry and writes it up through InjectToTop. Text is
        /// first checked for a resize request, then parsed. Object identifier parts are merged into
        /// their parent identifier with a uniqueness check, bit rows set or clear one bit, and any
        /// other value is stored if CheckInputData accepts it. Errors are thrown as exceptions for
        /// the edit handler to show.
        /// </summary>
        public void WriteGridData(PropertyGridEntry gridEntry, object o)
        {
            uint topLvlProp = gridEntry.GetTopLvlProperty().propId;
            PropEntryDesc eDesc = gridEntry.eDesc;

            if (o.GetType() == typeof(string))
            {
                String val = (String)o;
                val = val.TrimEnd(' ');
                Object newObj = null;
                if (gridEntry.eDesc.isArray(objType) || gridEntry.eDesc.isList(objType))
                    if (val.EndsWith("Elements")) //Hack for Array/List size
                    {
                        String eleStr = val.Replace("Elements", "");
                        UInt32 numElements = 0;
                        if (UInt32.TryParse(eleStr, out numElements))
                        {
                            if (gridEntry.eDesc.FixedListArraySize(offlineViewMode))
                                throw new Exception("Elements cannot be added or remove to this property.");

                            if (numElements > GetCurrentArrayOrListSize(gridEntry))
                            {
                                AddPropertyElements(gridEntry, numElements);
                                this.InjectToTop(gridEntry, gridEntry.propValue);
                                // Children are cleared after a resize because their names and
                                // count no longer match the new array.
                                gridEntry.childData.Clear();  //Child-Data outdated!!!
                            }
                            else if (numElements < GetCurrentArrayOrListSize(gridEntry))
                            {
                                CropPropertyElements(gridEntry, numElements);
                                this.InjectToTop(gridEntry, gridEntry.propValue);
                                gridEntry.childData.Clear();  //Child-Data outdated!!!
                            }
                            return;
                        }
                    }
                // If the first parser returns null, a second overload that also receives the
                // current value is tried; when both fail, the raw string continues to the checks
                // below.
                newObj = BACnetDefinitions.ParseHelper.ParseBACnetDataString(val, gridEntry.eDesc, objType);

                if (newObj == null)
                    newObj = BACnetDefinitions.ParseHelper.ParseBACnetDataString(eDesc, objType, val, gridEntry.propValue);


                if (newObj != null)
                {
                    // A top-level object identifier may only take an ID that CheckNewObjId accepts
                    // for this tree item, unless ExtensionCtrl.skipChecks is set.
                    if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID && gridEntry.parent == null)
                    {
                        BACnetObjectIdentifier newId = (BACnetObjectIdentifier)newObj;
                        bool found = true;
                        if (!ExtensionCtrl.skipChecks)
                            found = BACnetObjectExtension.CheckNewObjId(_ipTreeItem, newId);
                        if (found)
                        {
                            gridEntry.propValue = newObj;
                            this.InjectToTop(gridEntry, gridEntry.propValue);
                        }
                        else
                        {
                            throw new Exception("The object ID is already used by another object");
                        }
                    }
                    else if (gridEntry.parent != null && gridEntry.parent.eDesc.dataType == BACnetDataTypes.DataTypeBACnetObjectIdentifier)
                    {
                        BACnetObjectIdentifier objId = (BACnetObjectIdentifier)gridEntry.parent.propValue;
                        // Children inherit the parent's propType. When it is not ObjectIdentifier,
                        // the identifier belongs to another object: the type edit replaces the
                        // upper 10 bits, and the instance edit rejects values of 0x3fffff or more.
                        // Example: instance 5 with new type 2 gives 5 + (2 << 22) = 0x00800005.
                        if (gridEntry.eDesc.propType != BACnetPropertyIdentifier.ObjectIdentifier)
                        {
                            if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetObjectType)
                            {
                                objId.objId = (objId.objId & 0x3fffff) + ((uint)Convert.ToUInt32(newObj) << 22);
                            }
                            else if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeUnsignedInteger)
                            {
                                if ((uint)newObj >= 0x3fffff)
                                    throw new Exception("Invalid object instance-ID");
                                objId.SetInstanceId((uint)newObj);
                            }
                            gridEntry.parent.propValue = objId;
                            this.InjectToTop(gridEntry.parent, objId);
                        }
                        else
                        {
                            if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetObjectType)
                            {
                                objId.objId = (objId.objId & 0x3fffff) + ((uint)Convert.ToUInt32(newObj) << 22);
                            }
                            else if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeUnsignedInteger)
                            {
                                if ((uint)newObj >= 0x3fffff)
                                    throw new Exception("Invalid object instance-ID");

                                // For the object's own identifier, a new instance is combined with
                                // this control's objType and must pass the uniqueness check before
                                // it is stored.
                                BACnetObjectIdentifier temp_objId = new BACnetObjectIdentifier(objType, (uint)newObj);
                                if (!BACnetObjectExtension.CheckNewObjId(_ipTreeItem, temp_objId))
                                    throw new Exception("The object ID is already used by another object");
                                objId.objId = temp_objId.objId;
                            }
                            gridEntry.parent.propValue = objId;
                            this.InjectToTop(gridEntry.parent, gridEntry.parent.propValue);
                        }
                    }
                    else
                    {
                        // For bit fields the bit rows are cleared so they are rebuilt from the new
                        // bytes.
                        if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                        {
                            gridEntry.childData.Clear();
                            gridEntry.propValue = newObj;
                            this.InjectToTop(gridEntry, newObj);
                        }
                        else
                        {
                            gridEntry.propValue = newObj;
                            this.InjectToTop(gridEntry, newObj);
                        }
                    }
                    return;
                }
            }

            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBitFieldBit)
            {
                // The bit position is the value of the enum member named like this row, which
                // equals the index used to build the rows when the enum is numbered 0, 1, 2 and so
                // on. Only the parent's byte array changes, and that array is then written upward.
                byte bitPos = Convert.ToByte(Enum.Parse((gridEntry.parent.eDesc.GetDotNetType(objType)), gridEntry.propName));
                bool isSet = (bool)o;

                byte[] b = (byte[])gridEntry.parent.propValue;

                if (isSet)
                    BitFieldHelper.SetBitFieldBit(ref b, bitPos);
                else
                    BitFieldHelper.UnSetBitFieldBit(ref b, bitPos);

                gridEntry.parent.propValue = b;
                this.InjectToTop(gridEntry.parent, gridEntry.parent.propValue);
                return;
            }
            // Last path for values that are not strings or that neither parser handled;
            // CheckInputData decides whether they are stored.
            if (CheckInputData(gridEntry.eDesc, o))
            {
                gridEntry.propValue = o;
                this.InjectToTop(gridEntry, o);
            }
        }

        /// <summary>
        /// Validation hook for derived controls; the base accepts every value.
        /// </summary>
        public virtual bool CheckInputData(PropEntryDesc eDesc, Object propValue)
        {
            return true;
        }

        /// <summary>
        /// Queues one refresh to run on the UI message loop about 5 ms later, after the current
        /// event handler returns. While a deferred timer is running, further requests are ignored,
        /// including their noDataRead flag. The chosen tick handler stops the timer, so each timer
        /// fires once.
        /// </summary>
        public virtual void UpdateOnlineOfflineDataDeferred(bool noDataRead)
        {
            if (deferredTimer == null || !deferredTimer.Enabled)
            {
                deferredTimer = new System.Windows.Forms.Timer();
                deferredTimer.Interval = 5;
                if (noDataRead)
                    deferredTimer.Tick += new EventHandler(deferredTimer_Tick_NoDataRead);
                else
                    deferredTimer.Tick += new EventHandler(deferredTimer_Tick);
                deferredTimer.Start();
            }
        }

        protected void deferredTimer_Tick(object sender, EventArgs e)
        {
            deferredTimer.Stop();
            this.UpdateOnlineOfflineData(false);
        }

        protected void deferredTimer_Tick_NoDataRead(object sender, EventArgs e)
        {
            deferredTimer.Stop();
            this.UpdateOnlineOfflineData(true);
        }

        protected void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            this.bCellEditActive = true;
        }

        /// <summary>
        /// Shows a 3 s error balloon 10 pixels right of and 60 pixels above the current cell's
        /// top-left corner, so CurrentCell must not be null when this is called.
        /// </summary>
        protected void ShowGridErrorToolTip(string error)
        {
            ToolTip toolTip1 = new ToolTip();
            // Title for the ToolTip in the balloon.
            toolTip1.ToolTipTitle = "Input Error";
            // Balloon.
            toolTip1.IsBalloon = true;
            // Warn user of error with balloon style tooltip
            toolTip1.UseFading = true;
            toolTip1.ShowAlways = true;
            toolTip1.ToolTipIcon = ToolTipIcon.Error;

            // Error location from cell
            System.Drawing.Rectangle r = dataGridView1.GetCellDisplayRectangle(dataGridView1.CurrentCell.ColumnIndex, dataGridView1.CurrentCell.RowIndex, true);
            System.Drawing.Point pt2 = r.Location;
            toolTip1.Show(error, this, pt2.X + 10, pt2.Y - 60, 3000);
        }

        /// <summary>
        /// Handles text edits in the value column only. Checkbox and combo cells return here
        /// because CellValueChanged handles them. The text is written only if it differs from the
        /// formatted current value or the type allows writing an equal value; otherwise a refresh
        /// puts back the displayed formatting. A failed write shows a balloon and refreshes, which
        /// brings back the prior value.
        /// </summary>
        protected void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.bCellEditActive = false;
            try
            {
                if (rowDesc.Count == 0)
                    return;
                if (e.ColumnIndex == 2)
                {
                    try
                    {
                        if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell) || dataGridView1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                            return;
                        //compare content-text with gui-text - prevent accidentally writes
                        String oldValue = rowDesc[e.RowIndex].eDesc.BACnetTypeToString(rowDesc[e.RowIndex].propValue, objType, m_properties);
                        // An empty cell has a null value and is treated as an empty string, so
                        // clearing a cell still goes through WriteGridData.
                        if (dataGridView1.Rows[e.RowIndex].Cells[2].Value == null)
                            dataGridView1.Rows[e.RowIndex].Cells[2].Value = "";
                        String newValue = dataGridView1.Rows[e.RowIndex].Cells[2].Value as string;

                        if (oldValue != newValue && newValue != null || rowDesc[e.RowIndex].eDesc.SupportsEqualWrites(objType))
                        {
                            WriteGridData(rowDesc[e.RowIndex], dataGridView1.Rows[e.RowIndex].Cells[2].Value);
                            UpdateGridData(rowDesc[e.RowIndex]);
                        }
                        else
                        {
                            UpdateOnlineOfflineDataDeferred(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        //Update grid with prior values
                        String error = "The entered value could not be processed!";
                        error += "\n ( " + ex.Message + " )";
                        ShowGridErrorToolTip(error);
                        UpdateOnlineOfflineDataDeferred(true);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Input Error");
            }
        }

        /// <summary>
        /// Commits checkbox and combo edits as soon as they change, so CellValueChanged fires on
        /// the click instead of when the cell loses focus.
        /// </summary>
        protected void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentCell != null)
                if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell) || dataGridView1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                    dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Reacts only to changes in the current cell, so values set in other cells while the grid
        /// is rebuilt cause no writes.
        /// </summary>
        protected void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridView1.CurrentCell == null)
                return;

            if (dataGridView1.CurrentCell.ColumnIndex != e.ColumnIndex || dataGridView1.CurrentCell.RowIndex != e.RowIndex)
                return;

            // Sets or clears this member's bit in the parent's validFields. Example: mask 4 with
            // validFields 1 gives 5 when checked and back to 1 when unchecked. Writing the member
            // into its parent carries the changed bits up to the root.
            if (e.ColumnIndex == 1)
            {
                //Optional things
                if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell))
                {
                    bool newValue = (bool)dataGridView1.CurrentCell.Value;

                    uint validFields = (uint)rowDesc[e.RowIndex].parent.eDesc.optionalField.GetValue(rowDesc[e.RowIndex].parent.propValue);
                    uint oldValidFields = validFields;
                    if (newValue)
                        validFields |= rowDesc[e.RowIndex].eDesc.optionalFieldMask;
                    else
                        validFields &= ~rowDesc[e.RowIndex].eDesc.optionalFieldMask;

                    if (oldValidFields != validFields)
                    {
                        rowDesc[e.RowIndex].parent.eDesc.optionalField.SetValue(rowDesc[e.RowIndex].parent.propValue, validFields);
                        InjectToTop(rowDesc[e.RowIndex], rowDesc[e.RowIndex].propValue);
                        UpdateGridData(rowDesc[e.RowIndex]);
                        dataGridView1.EndEdit();
                        return;
                    }
                }
            }

            if (e.ColumnIndex == 2)
            {
                //direct bool edit
                if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell))
                {
                    // Booleans are written only when the checkbox differs from the stored value,
                    // and enum combos only when the text of the two values differs.
                    if ((bool)dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != (bool)rowDesc[e.RowIndex].propValue)
                    {
                        WriteGridData(rowDesc[e.RowIndex], dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                        UpdateGridData(rowDesc[e.RowIndex]);
                        dataGridView1.EndEdit();
                        return;
                    }
                }
                else if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                {
                    if ((dataGridView1.Rows[e.RowIndex].Cells[2].Value.ToString() != rowDesc[e.RowIndex].propValue.ToString()))
                    {
                        WriteGridData(rowDesc[e.RowIndex], dataGridView1.Rows[e.RowIndex].Cells[2].Value);
                        UpdateGridData(rowDesc[e.RowIndex]);
                        dataGridView1.EndEdit();
                        return;
                    }
                }
            }

            if (dataGridView1.CurrentCell != null && e.ColumnIndex == 3 && dataGridView1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
            { //Process Choice and Commandable
                int rowIdx = e.RowIndex;
                if (dataGridView1.Rows[rowIdx].Cells[3].Value is CommandableTypes)
                {
                    // Choosing Null clears the value and switches the descriptor to the Null type
                    // just long enough for the row to be redrawn as null, then restores it so the
                    // row still offers the original value type.
                    if ((CommandableTypes)dataGridView1.Rows[rowIdx].Cells[3].Value == CommandableTypes.Null)
                    {
                        if (rowDesc[rowIdx].propValue != null)
                        {
                            rowDesc[rowIdx].propValue = null;
                            BACnetDataTypes eDescTmp = rowDesc[rowIdx].eDesc.dataType;
                            DisplayType dispTypeTmp = rowDesc[rowIdx].eDesc.dispType;
                            rowDesc[rowIdx].eDesc.dataType = BACnetDataTypes.DataTypeNull;
                            rowDesc[rowIdx].eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[rowDesc[rowIdx].eDesc.dataType];
                            UpdateGridData(rowDesc[rowIdx]); //update grid directly to prevent spam
                            rowDesc[rowIdx].eDesc.dataType = eDescTmp;
                            rowDesc[rowIdx].eDesc.dispType = dispTypeTmp;
                        }
                    }
                    else
                    {
                        // Leaving Null sets a default value of the chosen type (0.0 for Real,
                        // inactive for BinaryPV, 0 for Integer) and switches the descriptor to
                        // that type. A value that is already set is left unchanged.
                        if (rowDesc[rowIdx].propValue == null)
                        {
                            if ((CommandableTypes)dataGridView1.Rows[rowIdx].Cells[3].Value == CommandableTypes.Real)
                            {
                                rowDesc[rowIdx].propValue = (double)0;
                                rowDesc[rowIdx].eDesc.dataType = BACnetDataTypes.DataTypeReal;
                                rowDesc[rowIdx].eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[rowDesc[rowIdx].eDesc.dataType];
                            }
                            else if ((CommandableTypes)dataGridView1.Rows[rowIdx].Cells[3].Value == CommandableTypes.BACnetBinaryPV)
                            {
                                rowDesc[rowIdx].propValue = BACnetBinaryPV.inactive;
                                rowDesc[rowIdx].eDesc.dataType = BACnetDataTypes.DataTypeBACnetBinaryPV;
                                rowDesc[rowIdx].eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[rowDesc[rowIdx].eDesc.dataType];
                            }
                            if ((CommandableTypes)dataGridView1.Rows[rowIdx].Cells[3].Value == CommandableTypes.Integer)
                            {
                                rowDesc[rowIdx].propValue = (int)0;
                                rowDesc[rowIdx].eDesc.dataType = BACnetDataTypes.DataTypeUnsignedInteger;
                                rowDesc[rowIdx].eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[rowDesc[rowIdx].eDesc.dataType];
                            }
                            UpdateGridData(rowDesc[rowIdx]); //update grid directly to prevent spam
                        }
                    }
                    return;
                }
                else
                {
                    // The choice arrives either as its member name, which is parsed against the
                    // choice field's enum, or as the enum value itself. On a change, the choice is
                    // stored in the value, DefaultInit runs if the type has one, the value is
                    // written upward, and the children are cleared so AddGridSubItemData builds
                    // the rows for the new alternative.
                    System.Enum choiceValue = null;
                    if (dataGridView1.Rows[e.RowIndex].Cells[3].Value.GetType() == typeof(String))
                    {
                        if (rowDesc[rowIdx].eDesc.choiceField != null)
                            choiceValue = (System.Enum)Enum.Parse(rowDesc[rowIdx].eDesc.choiceField.FieldType, (String)dataGridView1.Rows[rowIdx].Cells[3].Value);
                    }
                    else
                    {
                        choiceValue = (System.Enum)dataGridView1.Rows[e.RowIndex].Cells[3].Value;
                    }

                    if ((System.Enum)rowDesc[rowIdx].eDesc.choiceValue != choiceValue)
                    {
                        rowDesc[rowIdx].eDesc.choiceValue = choiceValue;
                        rowDesc[rowIdx].eDesc.choiceField.SetValue(rowDesc[rowIdx].propValue, rowDesc[rowIdx].eDesc.choiceValue);

                        MethodInfo methodInfo = rowDesc[rowIdx].propValue.GetType().GetMethod("DefaultInit");
                        if (methodInfo != null)
                            methodInfo.Invoke(rowDesc[e.RowIndex].propValue, new object[] { m_properties });

                        this.InjectToTop(rowDesc[rowIdx], rowDesc[rowIdx].propValue);
                        rowDesc[rowIdx].childData.Clear();
                        UpdateGridData(rowDesc[rowIdx]);
                    }
                }
            }
        }

        /// <summary>
        /// Errors raised while formatting a cell or measuring its preferred size are swallowed, for
        /// example a value that is not among a combo's items; errors in other contexts keep the
        /// grid's default handling.
        /// </summary>
        protected void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Context == DataGridViewDataErrorContexts.Formatting)
                e.ThrowException = false;

            if (e.Context == DataGridViewDataErrorContexts.PreferredSize)
                e.ThrowException = false;
        }

        protected void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        protected void dataGridView1_Resize(object sender, EventArgs e)
        {
            this.dataGridView1.AutoResizeRows();
            this.dataGridView1.AutoResizeColumns();
        }

        /// <summary>
        /// Called on the UI thread for each auto-update tick; it skips the tick while a refresh is
        /// already running or a cell is being edited.
        /// </summary>
        public void CallUpdateData()
        {
            if (m_bInUpdateOnlineOfflineData || bCellEditActive)
            {
                Trace.WriteLine("AutoUpdate: Skip Update");
                return;
            }
            else
            {
                UpdateOnlineOfflineData(false);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and uses Invoke to run CallUpdateData on the UI thread,
        /// waiting for it to finish. If Invoke throws, for example after the control is gone, the
        /// timer is stopped and does not restart by itself.
        /// </summary>
        protected virtual void updateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (updateTimer.Enabled)
                    this.Invoke((MethodInvoker)CallUpdateData);
            }
            catch (Exception)
            {
                updateTimer.AutoReset = false;
                updateTimer.Stop();
            }
        }

        /// <summary>
        /// Saving stops auto-update; the base does nothing when bSaveAndValidate is false.
        /// </summary>
        public virtual void UpdateData(bool bSaveAndValidate)
        {
            if (bSaveAndValidate)
            {
                if (updateTimer.Enabled)
                {
                    updateTimer.Stop();
                    updateTimer.AutoReset = false;
                }
            }
        }

        /// <summary>
        /// Activation resets the property descriptions, queues a refresh that reads data, and
        /// starts a fresh 1 s repeating timer if auto-update is checked and no timer is running;
        /// the previous timer is stopped before it is replaced. Deactivation stops the timer. Every
        /// exception is swallowed.
        /// </summary>
        public virtual void SetActivate(bool newActivateState)
        {
            if (inConsumeXml)
                return;
            try
            {
                if (newActivateState)
                {
                    BACnetDefinitions.PropertyDescriptions.ResetPropertyDescs();
                    UpdateOnlineOfflineDataDeferred(false);
                    if (!updateTimer.Enabled && autoUpdateToolStripMenuItem.Checked)
                    {
                        updateTimer.AutoReset = false;
                        updateTimer.Stop();
                        updateTimer = new System.Timers.Timer();
                        updateTimer.Elapsed += new ElapsedEventHandler(updateTimer_Elapsed);
                        updateTimer.Interval = 1000;
                        updateTimer.AutoReset = true;
                        updateTimer.Start();
                    }
                }
                else
                {
                    if (updateTimer.Enabled)
                    {
                        updateTimer.Stop();
                        updateTimer.AutoReset = false;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Toggles auto-update and keeps the menu check state, the static flag and the timer in
        /// step. Turning it on stops the old timer and starts a new 1 s repeating one.
        /// </summary>
        protected void autoUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (autoUpdateToolStripMenuItem.Checked)
            {
                bAutoUpdateActive = false;
                updateTimer.AutoReset = false;
                updateTimer.Stop();
                autoUpdateToolStripMenuItem.Checked = false;
            }
            else
            {
                this.autoUpdateToolStripMenuItem.Checked = true;
                this.updateTimer.AutoReset = false;
                this.updateTimer.Stop();
                updateTimer = new System.Timers.Timer();
                updateTimer.Elapsed += new ElapsedEventHandler(updateTimer_Elapsed);
                updateTimer.Interval = 1000;
                updateTimer.AutoReset = true;
                bAutoUpdateActive = true;
                updateTimer.Start();
            }
        }

        /// <summary>
        /// Only entries that have built their children can pass the expansion down, so children
        /// that do not exist yet are expanded only after a later refresh builds them and this is
        /// run again.
        /// </summary>
        protected void ExpandAllNodes(List<PropertyGridEntry> props)
        {
            foreach (PropertyGridEntry tempEntry in props)
            {
                if (tempEntry.eDesc.isExtensible(objType))
                {
                    tempEntry.isExtended = true;
                    // Process in this list to get all child nodes, only need to do this if we have active childData list
                    ExpandAllNodes(tempEntry.childData);
                }
            }
        }


        protected void CollapseAllNodes(List<PropertyGridEntry> props)
        {
            foreach (PropertyGridEntry tempEntry in props)
            {
                if (tempEntry.eDesc.isExtensible(objType))
                {
                    tempEntry.isExtended = false;
                    // Process in this list to get all child nodes, only need to do this if we have active childData list
                    CollapseAllNodes(tempEntry.childData);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid with its four columns in the order Name, ID, Value and Type, which
        /// gives the column indexes 0 to 3 used throughout, and connects the auto-update menu item
        /// to its click handler.
        /// </summary>
        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.PropName = new BACnetExtensionCtrl.Controls.DataGridViewExtensibleColumn();
            this.PropId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewExtensibleColumn1 = new BACnetExtensionCtrl.Controls.DataGridViewExtensibleColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowTemplate.Height = 18;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.Size = new System.Drawing.Size(150, 150);
            this.dataGridView1.TabIndex = 0;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PropName,
            this.PropId,
            this.PropValue,
            this.PropType});
            // 
            // PropName
            // 
            this.PropName.DataPropertyName = "Name";
            this.PropName.FillWeight = 300F;
            this.PropName.HeaderText = "Name";
            this.PropName.MinimumWidth = 150;
            this.PropName.Name = "PropName";
            this.PropName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // PropId
            // 
            this.PropId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.PropId.DataPropertyName = "Id";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.PropId.DefaultCellStyle = dataGridViewCellStyle5;
            this.PropId.HeaderText = "ID";
            this.PropId.Name = "PropId";
            this.PropId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.PropId.Width = 20;
            // 
            // PropValue
            // 
            this.PropValue.DataPropertyName = "Value";
            this.PropValue.FillWeight = 300F;
            this.PropValue.HeaderText = "Value";
            this.PropValue.MinimumWidth = 150;
            this.PropValue.Name = "PropValue";
            this.PropValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PropType
            // 
            this.PropType.DataPropertyName = "Type";
            this.PropType.FillWeight = 800F;
            this.PropType.HeaderText = "Type";
            this.PropType.MinimumWidth = 200;
            this.PropType.Name = "PropType";
            this.PropType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // autoUpdateToolStripMenuItem
            // 
            this.autoUpdateToolStripMenuItem.Name = "autoUpdateToolStripMenuItem";
            this.autoUpdateToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.autoUpdateToolStripMenuItem.Text = "Auto Update";
            this.autoUpdateToolStripMenuItem.Click += new System.EventHandler(this.autoUpdateToolStripMenuItem_Click);
            // 
            // dataGridViewExtensibleColumn1
            // 
            this.dataGridViewExtensibleColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewExtensibleColumn1.DataPropertyName = "Name";
            this.dataGridViewExtensibleColumn1.HeaderText = "Name";
            this.dataGridViewExtensibleColumn1.Name = "dataGridViewExtensibleColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Id";
            this.dataGridViewTextBoxColumn1.HeaderText = "ID";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Value";
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Type";
            this.dataGridViewTextBoxColumn3.HeaderText = "Type";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
        }
    }
}
