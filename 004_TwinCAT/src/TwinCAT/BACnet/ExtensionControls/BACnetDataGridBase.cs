/*
 * Renders BACnet property values as a hierarchical, editable four-column grid (name, id, value,
 * type) and writes user edits back into the value objects behind it. AddGridSubItemData walks a
 * property's value by reflection and builds a tree of child PropertyGridEntry objects.
 * AddAndExpandRows flattens the expanded part of that tree into grid rows and records each row's
 * entry in rowDesc. The cell edit handlers send changes through WriteGridData and InjectToTop,
 * which carry a changed leaf up through every parent value. Refreshes go through
 * UpdateOnlineOfflineDataDeferred, either as a short UI timer that redraws without reading data or
 * as a background loop with its own ADS client, which a one-second timer wakes while auto update
 * is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Drawing;
using System.Threading;

using TCatSysManagerLib;
using TwinCAT;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.Ads;
using System.Runtime.InteropServices;
using System.Reflection;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Base control for property grid pages. Its own UpdateOnlineOfflineData, UpdateGridData and
    /// CheckInputData only forward, do nothing or accept everything, so reading and rendering of
    /// real data comes from derived classes overriding them.
    /// </summary>
    public class BACnetDataGridBase : UserControl
    {
        #region public member definition

        /// <summary>
        /// When true the grid shows offline configuration values. It decides the row colours, which
        /// write-protection check applies to a cell, and whether an array or list may change size.
        /// </summary>
        public bool offlineViewMode = false;

        #endregion

        #region protected member definition

        /// <summary>
        /// These are static, so every grid instance in the process shares the auto update and auto
        /// commit flags.
        /// </summary>
        protected static bool bAutoUpdateActive = true;
        protected static bool bAutoCommitActive = true;

        protected DataGridView dataGridView1;
        protected ContextMenuStrip propViewCtx;

        /// <summary>
        /// Passed to the object name and object id uniqueness checks in WriteGridData.
        /// </summary>
        public ITcSmTreeItem _ipTreeItem;
        protected ITcSysManager2 _ipSysMan;
        protected ITcSmExtensionOwner _extOwner;
        protected ITcSmExtension _ipExtension;

        /// <summary>
        /// While set, SetActivate returns at once and starts no updates or timers.
        /// </summary>
        protected bool inConsumeXml = false;

        /// <summary>
        /// BACnet object type number of the shown object. Nearly every descriptor query takes it
        /// because display and data types may depend on the object type, and WriteGridData compares
        /// entered object identifiers against it.
        /// </summary>
        public ushort objType = 0;

        /// <summary>
        /// Maps each visible row index to the entry that row shows. AddAndExpandRows rewrites it on
        /// every render and every cell event handler reads it, so a row index only means something
        /// until the next render.
        /// </summary>
        protected Dictionary<int, PropertyGridEntry> rowDesc = new Dictionary<int, PropertyGridEntry>();

        /// <summary>
        /// Drives periodic auto update. SetActivate and the menu handler stop it and replace it
        /// with a new instance before starting it again.
        /// </summary>
        protected System.Timers.Timer updateTimer = new System.Timers.Timer();
        protected bool m_bInUpdateOnlineOfflineData = false; // the update thread may not concurrent with other update threads

        /// <summary>
        /// When set, AddAndExpandRows gives no row to optional struct fields whose validFields bit
        /// is clear, and so none to their children either.
        /// </summary>
        protected bool m_bDontShowOptionalFields = false;

        protected bool bCellEditActive = false; // if a cell is edited we don't like an update happens! The edit box will loose his focus!

        /// <summary>
        /// UI-thread timer for redraws that need no data read. Its Tick runs only after the event
        /// that requested it has finished.
        /// </summary>
        protected System.Windows.Forms.Timer deferredTimer;

        /// <summary>
        /// Background update loop. It is created on demand and reused for as long as it has not
        /// stopped.
        /// </summary>
        private Thread deferredUpdateThread = null;
        /// <summary>
        /// Manual-reset event the loop waits on between passes. Deferred update requests and the
        /// auto update timer set it, and the loop resets it after waking.
        /// </summary>
        private ManualResetEvent deferredUpdateThreadEvent = new ManualResetEvent(false);
        /// <summary>
        /// The loop checks this after each pass and exits once StopDeferredUpdateThread has set it.
        /// </summary>
        private bool bQuitDeferredUpdateThread = false;

        #endregion


        #region public member definition

        /// <summary>
        /// Client used by the one-argument UpdateOnlineOfflineData overload. The background loop
        /// creates and uses a client of its own instead.
        /// </summary>
        public TcAdsClient adsClient = new TcAdsClient();

        /// <summary>
        /// Top-level properties of the shown object. GetPropertyEntry, BACnetTypeToString and every
        /// DefaultInit call receive this list, so an entry's text or default value can depend on
        /// the other properties.
        /// </summary>
        public List<PropertyGridEntry> m_properties = new List<PropertyGridEntry>();

        protected System.ComponentModel.IContainer components;

        protected TwinCAT.BACnet.Controls.DataGridViewExtensibleColumn PropName;
        protected DataGridViewTextBoxColumn PropId;
        protected DataGridViewTextBoxColumn PropValue;
        protected DataGridViewTextBoxColumn PropType;
        protected TwinCAT.BACnet.Controls.DataGridViewExtensibleColumn dataGridViewExtensibleColumn1;
        protected DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        protected DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        protected ToolStripMenuItem autoUpdateToolStripMenuItem;


        /// <summary>
        /// Combo box cells keyed by GenerateCacheKey. A re-render of the same row gets back the
        /// same cell object instead of a new item list.
        /// </summary>
        protected Dictionary<string, DataGridViewComboBoxCell> comboBoxCache = new Dictionary<string, DataGridViewComboBoxCell>();

        #endregion

        public string errReason = "";

        #region contructor & destructor

        public BACnetDataGridBase()
        {
        }

        /// <summary>
        /// Finalizer that releases the system manager reference if it is a COM object, dropping the
        /// reference the runtime wrapper holds.
        /// </summary>
        ~BACnetDataGridBase()
        {
            if (_ipSysMan != null && Marshal.IsComObject(_ipSysMan))
            {
                Marshal.ReleaseComObject(_ipSysMan);
            }
        }

        #endregion

        /// <summary>
        /// Uses the control's shared client. Redraw requests from the UI, such as expanding a row,
        /// end up here.
        /// </summary>
        public virtual void UpdateOnlineOfflineData(bool noDataRead)
        {
            UpdateOnlineOfflineData(noDataRead, adsClient);
        }

        /// <summary>
        /// Empty in the base. The background loop calls this overload with its own client, so
        /// derived classes do their reading and rendering here.
        /// </summary>
        public virtual void UpdateOnlineOfflineData(bool noDataRead, TcAdsClient tcAdsClient)
        {
        }

        /// <summary>
        /// Update the data grid entry from property
        /// </summary>
        /// <param name="gridEntry">grid entry to update</param>
        protected virtual void UpdateGridData(PropertyGridEntry gridEntry)
        {
        }

        /// <summary>
        /// Returns the display name of an array or list element
        /// </summary>
        /// <param name="idx">zero based element index</param>
        /// <param name="gridEntry">the array or list entry</param>
        public string GetNewArrayElemName(int idx, PropertyGridEntry gridEntry)
        {

            // Names are one-based. In the three enum-indexed cases the name of the enum member
            // whose value is the zero-based index is appended; for example idx 0 in a daily
            // schedule list gives "[1] " followed by the BACnetDaysOfWeek member with value 0.
            // Enum.GetName returns null for a value outside the enum, and that concatenates as an
            // empty string.
            if (gridEntry.eDesc.dataType == BACnetDefinitions.BACnetDataTypes.DataTypeBACnetDailyScheduleList)
            {
                return "[" + (idx + 1).ToString() + "] " + Enum.GetName(typeof(BACnetDefinitions.BACnetDaysOfWeek), (int)idx);
            }

            if (gridEntry.eDesc.dataType == BACnetDefinitions.BACnetDataTypes.DataTypeBACnetTimeStampArr)
            {
                return "[" + (idx + 1).ToString() + "] " + Enum.GetName(typeof(BACnetDefinitions.BACnetEventTransitionBits), (int)idx);
            }

            if (gridEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.EventMessageTexts
                || gridEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.EventMessageTextsConfig)
            {
                return "[" + (idx + 1).ToString() + "] " + Enum.GetName(typeof(BACnetDefinitions.BACnetEventTransitionBits), (int)idx);
            }

            // Every other array or list element gets only its position; for example idx 2 gives
            // "[3]".
            return "[" + (idx + 1).ToString() + "]";
        }


        /// <summary>
        /// Builds or refreshes the child entries of gridEntry from value o, and recurses through
        /// AddOrUpdateSubItem so nested structures get children of their own. Only extensible
        /// descriptors get children. The bitfield and object identifier checks run before the
        /// array, list and struct chain, so more than one of them can add children to the same
        /// entry.
        /// </summary>
        public void AddGridSubItemData(PropertyGridEntry gridEntry, uint prop, object o)
        {
            object newTypeValue;
            BitFieldTypeAttribute bitField_t;

            // An entry with no value gets no children and keeps the ones it had.
            if (gridEntry.Value == null)
                return;

            if (gridEntry.eDesc.isExtensible(objType))
            {

                /***************************************************************************************/
                /*  Set subelements of flags or aggregated structs, das sind die extended entries      */
                /***************************************************************************************/

                if (gridEntry.eDesc.DispType(objType) == BACnetDefinitions.DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    // The uint is turned into its four bytes in machine byte order and stored back
                    // into the entry. The bit helpers and later writes therefore always see a byte
                    // array; for example (uint)5 gives {5,0,0,0} on a little-endian machine.
                    if (o.GetType() == typeof(uint)) // when read in online mode we get a wrong representation
                    {
                        o = BitConverter.GetBytes((uint)o);
                        gridEntry.Value = o;
                    }

                    Array bfEnum = Enum.GetValues(gridEntry.eDesc.GetDotNetType(objType));
                    byte[] val = (byte[])o;

                    // Adds one check box child per enum member, named after the member and checked
                    // when bit i of the byte array is set. The order of the enum's members
                    // therefore decides which bit each name stands for.
                    for (byte i = 0; i < bfEnum.Length; i++)
                    {
                        AddOrUpdateSubItem(gridEntry, prop, ExtensionHelper.BitFieldHelper.IsBitFieldBitSet(val, i), BACnetDefinitions.BACnetDataTypes.DataTypeBitFieldBit, bfEnum.GetValue(i).ToString());
                    }
                }
                if (gridEntry.eDesc.DispType(objType) == BACnetDefinitions.DisplayType.DISPLAYTYPE_OBJID)
                {
                    // Splits the 32-bit BACnet object identifier into its upper 10 bits (object
                    // type) and lower 22 bits (instance). For example objId 8388613 gives type
                    // 8388613 >> 22 = 2 and instance 8388613 & 0x3FFFFF = 5.
                    BACnetDefinitions.BACnetObjectIdentifier val = (BACnetDefinitions.BACnetObjectIdentifier)gridEntry.propValue;
                    object objTypeEnum = ExtensionHelper.DisplayHelper.GetObjectTypeEnum(val.objId >> 22);
                    AddOrUpdateSubItem(gridEntry, prop, objTypeEnum, BACnetDefinitions.BACnetDataTypes.DataTypeBACnetObjectType, "Object Type");
                    AddOrUpdateSubItem(gridEntry, prop, val.objId & 0x3FFFFFu, BACnetDefinitions.BACnetDataTypes.DataTypeUnsignedInteger, "Object Instance");
                }


                if (gridEntry.eDesc.isArray(objType))
                {
                    /***************************************************************************************/
                    /*  array processing                                                                   */
                    /***************************************************************************************/
                    Array val = (Array)o;
                    // When the element count has changed, all children are cleared and rebuilt so
                    // their position names start over. Otherwise children are matched by name and
                    // updated in place.
                    if (((Array)(gridEntry.Value)).Length != gridEntry.childData.Count)
                    {
                        gridEntry.childData.Clear();
                    }

                    for (int idx = 0; idx < val.Length; idx++)
                    {
                        // The element type is the array's data type code minus 0x100, so the data
                        // type enum has to keep each array type exactly that far from its element
                        // type.
                        newTypeValue = (BACnetDefinitions.BACnetDataTypes)((int)gridEntry.eDesc.DataType(objType) - 0x100);
                        AddOrUpdateSubItem(gridEntry, prop, val.GetValue(idx), (BACnetDefinitions.BACnetDataTypes)newTypeValue, GetNewArrayElemName(idx, gridEntry));
                    }
                }
                else if (gridEntry.eDesc.DispType(objType) == BACnetDefinitions.DisplayType.DISPLAYTYPE_LIST)
                {
                    BACnetDefinitions.AnyType newVal;

                    /***************************************************************************************/
                    /*  list processing                                                                    */
                    /***************************************************************************************/
                    if (gridEntry.eDesc.dataType == BACnetDefinitions.BACnetDataTypes.DataTypeAnyType)
                    {
                        // An AnyType carries its own runtime type. The shared descriptor and the
                        // value are switched to the wrapped type for the recursive call, then
                        // switched back, so later renders still treat the entry as an AnyType.
                        newVal = (BACnetDefinitions.AnyType)o;
                        gridEntry.eDesc.dataType = newVal.dataType;
                        gridEntry.eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[newVal.dataType];
                        gridEntry.propValue = newVal.data;

                        AddGridSubItemData(gridEntry, prop, newVal.data);

                        // restore decription
                        gridEntry.propValue = o;
                        gridEntry.eDesc.dataType = BACnetDefinitions.BACnetDataTypes.DataTypeAnyType;
                        gridEntry.eDesc.dispType = BACnetDefinitions.DisplayType.DISPLAYTYPE_LIST;
                        return;
                    }

                    // A list is a wrapper type whose first reflected field holds the element
                    // array. That field is read here and by InjectToTop, AddPropertyElement,
                    // CropPropertyElements and GetCurrentArrayOrListSize.
                    Type DotNetType = gridEntry.eDesc.GetDotNetType(objType);
                    FieldInfo[] f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    Array val = (Array)f[0].GetValue(o);
                    if (val == null)
                    {
                        return; // there are lists which can be empty lists 
                    }

                    // As with arrays, a change in length drops the children so they are rebuilt
                    // with new names.
                    if (val.Length != gridEntry.childData.Count)
                    {
                        gridEntry.childData.Clear();
                    }

                    if (val.Length == 0)
                    {
                        return; // fixed length list but empty?? 
                    }

                    // In an AnyType list every element has its own type, so the descriptor is
                    // switched for each element before its child is added, and restored once after
                    // the loop.
                    if (gridEntry.eDesc.dataType == BACnetDefinitions.BACnetDataTypes.DataTypeAnyTypeList)
                    {
                        for (int idx = 0; idx < val.Length; idx++)
                        {
                            newVal = (BACnetDefinitions.AnyType)val.GetValue(idx);
                            gridEntry.eDesc.dataType = newVal.dataType;
                            gridEntry.eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[newVal.dataType];
                            gridEntry.propValue = newVal.data;
                            AddOrUpdateSubItem(gridEntry, prop, (object)(newVal.data), newVal.dataType, GetNewArrayElemName(idx, gridEntry));
                        }

                        // restore decription
                        gridEntry.propValue = o;
                        gridEntry.eDesc.dataType = BACnetDefinitions.BACnetDataTypes.DataTypeAnyTypeList;
                        gridEntry.eDesc.dispType = BACnetDefinitions.DisplayType.DISPLAYTYPE_LIST;

                        return;
                    }

                    for (int idx = 0; idx < val.Length; idx++)
                    {
                        // The element type of an ordinary list is the list's data type code minus
                        // 0x200.
                        newTypeValue = (BACnetDefinitions.BACnetDataTypes)((int)gridEntry.eDesc.DataType(objType) - 0x200);
                        AddOrUpdateSubItem(gridEntry, prop, val.GetValue(idx), (BACnetDefinitions.BACnetDataTypes)newTypeValue, GetNewArrayElemName(idx, gridEntry));
                    }

                }

                else if ((gridEntry.eDesc.DispType(objType) == BACnetDefinitions.DisplayType.DISPLAYTYPE_STRUCT) ||
                          (gridEntry.eDesc.DispType(objType) == BACnetDefinitions.DisplayType.DISPLAYTYPE_DATETIME))
                {

                    Type DotNetType = gridEntry.eDesc.GetDotNetType(objType);
                    FieldInfo cFi;
                    uint choice;
                    FieldInfo[] f;

                    // Choice structs: the enum value in the 'choice' field picks which member is
                    // shown, and the member for choice n is field n + 1. For example choice 0
                    // shows field 1. With a three-member choice enum, fields 4 and later are shown
                    // whatever the choice.
                    if (DotNetType.GetField("choice", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                    {
                        cFi = DotNetType.GetField("choice", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        choice = (uint)Convert.ToInt32(cFi.GetValue(o));
                        f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        gridEntry.eDesc.choiceField = cFi;

                        // If no child has the selected member's name, the choice has changed, so
                        // the old member's children are dropped before the new one is added.
                        if (gridEntry.GetChildItem(f[choice + 1].Name) == null)
                        {
                            gridEntry.childData.Clear();
                        }
                        gridEntry.eDesc.choiceValue = Enum.GetValues(cFi.FieldType).GetValue(choice);

                        BACnetDefinitions.BACnetDataTypes innerType = BACnetDefinitions.TypeTranslator.GetBACnetType(f[choice + 1].FieldType);

                        // A BitFieldTypeAttribute on the member overrides the BACnet type worked
                        // out from its .NET type.
                        foreach (object attrib in f[choice + 1].GetCustomAttributes(true))
                        {
                            if (attrib.GetType() == typeof(BACnetDefinitions.BitFieldTypeAttribute))
                            {
                                bitField_t = (BACnetDefinitions.BitFieldTypeAttribute)attrib;
                                innerType = bitField_t._dataType;
                            }
                        }
                        // A member with a known BACnet type becomes a value child. A member
                        // without one but of non-primitive type becomes a sub-structure child. A
                        // primitive member without a BACnet type gets no child.
                        if (innerType != BACnetDefinitions.BACnetDataTypes.DataTypeNull)
                        {
                            newTypeValue = f[choice + 1].GetValue(o);

                            if (innerType == BACnetDefinitions.BACnetDataTypes.DataTypeAnyType)
                            {
                                BACnetDefinitions.AnyType val = (BACnetDefinitions.AnyType)newTypeValue;
                                innerType = val.dataType;
                                newTypeValue = val.data;

                                // chain of event as there might be the case, that characterString but we need a subType when the innertype is a AnyType in a
                                // choice such as propertyValue, see BACnetWritePropertyRequest
                                if (gridEntry.childData.Count == 1 && val.dataType != gridEntry.childData[0].eDesc.dataType)
                                {
                                    // If the only existing child was built for a different wrapped
                                    // type, it is removed so it is recreated with the new type and
                                    // descriptor.
                                    gridEntry.childData.Clear();
                                }
                            }
                            AddOrUpdateSubItem(gridEntry, prop, newTypeValue, innerType, f[choice + 1].Name);
                        }
                        else if (!f[choice + 1].FieldType.IsPrimitive)
                        {
                            newTypeValue = f[choice + 1].GetValue(o);
                            AddOrUpdateSubItem(gridEntry, prop, newTypeValue, f[choice + 1].FieldType, f[choice + 1].Name);
                        }

                        // Fields after the choice alternatives are common to every choice and are
                        // always added. Their type comes from BitFieldTypeAttribute first and from
                        // the .NET type otherwise.
                        int j = Enum.GetValues(cFi.FieldType).Length;
                        for (int i = (j + 1); i < f.Length; i++)
                        {
                            innerType = BACnetDefinitions.BACnetDataTypes.DataTypeNull;
                            foreach (BACnetDefinitions.BitFieldTypeAttribute attr in f[i].GetCustomAttributes(typeof(BACnetDefinitions.BitFieldTypeAttribute), false))
                            {
                                innerType = attr._dataType;
                            }
                            if (innerType == BACnetDefinitions.BACnetDataTypes.DataTypeNull)
                            {
                                innerType = BACnetDefinitions.TypeTranslator.GetBACnetType(f[i].FieldType);
                            }
                            if (innerType != BACnetDefinitions.BACnetDataTypes.DataTypeNull)
                            {
                                newTypeValue = f[i].GetValue(o);

                                if (innerType == BACnetDefinitions.BACnetDataTypes.DataTypeAnyType)
                                {
                                    BACnetDefinitions.AnyType val = (BACnetDefinitions.AnyType)newTypeValue;
                                    innerType = val.dataType;
                                    newTypeValue = val.data;
                                }
                                AddOrUpdateSubItem(gridEntry, prop, newTypeValue, innerType, f[i].Name);
                            }
                        }
                    }
                    else
                        if (DotNetType.GetField("validFields", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                        {
                            // validFields is a bitmask of the optional fields that are present.
                            // The field at index i (counting from 1, field 0 skipped) uses bit 1
                            // << (i - 1), so the field at index 3 has mask 4.
                            uint validFields = (UInt32)DotNetType.GetField("validFields", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
                            uint bits = 1;

                            f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            for (int i = 1; i < f.Length; i++)
                            {
                                BACnetDefinitions.BACnetDataTypes fieldType = BACnetDefinitions.TypeTranslator.GetBACnetType(f[i].FieldType);
                                if (fieldType != BACnetDefinitions.BACnetDataTypes.DataTypeNull)
                                {
                                    foreach (object attrib in f[i].GetCustomAttributes(true))
                                    {
                                        if (attrib.GetType() == typeof(BACnetDefinitions.BitFieldTypeAttribute))
                                        {
                                            bitField_t = (BACnetDefinitions.BitFieldTypeAttribute)attrib;
                                            fieldType = bitField_t._dataType;
                                        }
                                    }

                                    newTypeValue = f[i].GetValue(o);

                                    if (fieldType == BACnetDefinitions.BACnetDataTypes.DataTypeAnyType)
                                    {
                                        BACnetDefinitions.AnyType val = (BACnetDefinitions.AnyType)newTypeValue;
                                        fieldType = val.dataType;
                                        newTypeValue = val.data;
                                    }

                                    PropertyGridEntry retVal = AddOrUpdateSubItem(gridEntry, prop, newTypeValue, fieldType, f[i].Name);

                                    // Only fields marked OptionalAttribute get a mask and a
                                    // selected flag. The parent keeps the validFields FieldInfo so
                                    // CellValueChanged can flip the bit when the row's check box
                                    // changes.
                                    foreach (object attrib in f[i].GetCustomAttributes(true))
                                    {
                                        if (attrib.GetType() == typeof(BACnetDefinitions.OptionalAttribute))
                                        {
                                            retVal.eDesc.isOptionalField = true;
                                            retVal.eDesc.optionalFieldMask = bits;

                                            gridEntry.eDesc.optionalField = DotNetType.GetField("validFields", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                                            if ((bits & validFields) > 0)
                                                retVal.eDesc.isOptionalFieldSelected = true;
                                            else
                                                retVal.eDesc.isOptionalFieldSelected = false;

                                        }
                                    }
                                }
                                // The bit moves on for every field, including fields with no
                                // BACnet type, so each mask stays tied to its field's position.
                                bits <<= 1;
                            }
                        }
                        else
                        {
                            // Plain structs: each field without HideAttribute becomes a child,
                            // typed the same way as the common fields of a choice struct.
                            // Non-primitive fields with no BACnet type become sub-structures.
                            f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            for (int i = 0; i < f.Length; i++)
                            {
                                if (f[i].GetCustomAttributes(typeof(BACnetDefinitions.HideAttribute), false).Length > 0)
                                    continue;
                                BACnetDefinitions.BACnetDataTypes fieldType = BACnetDefinitions.BACnetDataTypes.DataTypeNull;
                                foreach (BACnetDefinitions.BitFieldTypeAttribute attr in f[i].GetCustomAttributes(typeof(BACnetDefinitions.BitFieldTypeAttribute), false))
                                {
                                    fieldType = attr._dataType;
                                }
                                if (fieldType == BACnetDefinitions.BACnetDataTypes.DataTypeNull)
                                {
                                    fieldType = BACnetDefinitions.TypeTranslator.GetBACnetType(f[i].FieldType);
                                }
                                if (fieldType != BACnetDefinitions.BACnetDataTypes.DataTypeNull)
                                {
                                    object v = f[i].GetValue(o);
                                    if (fieldType == BACnetDefinitions.BACnetDataTypes.DataTypeAnyType)
                                    {
                                        BACnetDefinitions.AnyType val = (BACnetDefinitions.AnyType)v;
                                        fieldType = val.dataType;
                                        v = val.data;
                                    }
                                    AddOrUpdateSubItem(gridEntry, prop, v, fieldType, f[i].Name);
                                }
                                else if (!f[i].FieldType.IsPrimitive)
                                {
                                    newTypeValue = f[i].GetValue(o);
                                    AddOrUpdateSubItem(gridEntry, prop, newTypeValue, f[i].FieldType, f[i].Name);
                                }

                            }
                        }
                }

            }

        }

        /// <summary>
        /// Returns the child named propName, updating its value, or creates one whose new
        /// descriptor keeps the parent's property identifier, then recurses to fill that child's
        /// own children. Children are found by name, so two fields with the same name share one
        /// entry.
        /// </summary>
        private PropertyGridEntry AddOrUpdateSubItem(PropertyGridEntry gridEntry, uint prop, object o,
                                                                BACnetDefinitions.BACnetDataTypes newType, string propName)
        {
            PropertyGridEntry subItem;

            subItem = gridEntry.GetChildItem(propName);
            if (subItem != null)
            {
                subItem.propValue = o;
            }

            if (subItem == null)
            {
                BACnetDefinitions.PropEntryDesc subEntryDesc = new BACnetDefinitions.PropEntryDesc(propName, "", newType, gridEntry.eDesc.propType);
                subEntryDesc.bSubEntry = true;
                subItem = new BACnetDefinitions.PropertyGridEntry(propName, 169, subEntryDesc.TypeName(objType), o);
                subItem.bEmptyId = true;
                subItem.eDesc = subEntryDesc;
                gridEntry.AddChildData(subItem);
            }

            // A child whose value is being edited is not rebuilt, so a refresh does not overwrite
            // input that is still in progress.
            if (!subItem.isInEditMode)
            {
                AddGridSubItemData(subItem, prop, o);
            }

            return subItem;
        }

        /// <summary>
        /// Overload for fields that have no BACnet data type. The child is marked as a
        /// sub-structure that carries its .NET type, so later reflection can reach its fields. It
        /// is shown as a list when the type derives from IListSerializable.
        /// </summary>
        private PropertyGridEntry AddOrUpdateSubItem(PropertyGridEntry gridEntry, uint prop, object o,
                                                                Type dotNetType, string propName)
        {
            PropertyGridEntry subItem;

            subItem = gridEntry.GetChildItem(propName);
            if (subItem != null)
            {
                subItem.propValue = o;
            }

            if (subItem == null)
            {
                BACnetDefinitions.PropEntryDesc subEntryDesc = new BACnetDefinitions.PropEntryDesc(propName, "", BACnetDefinitions.BACnetDataTypes.DataTypeSubStructure, gridEntry.eDesc.propType);
                subEntryDesc.bSubEntry = true;
                subEntryDesc.subStructType = dotNetType;
                if(dotNetType.IsSubclassOf(typeof(ExtensionHelper.IListSerializable)))
                {
                    subEntryDesc.dispType = BACnetDefinitions.DisplayType.DISPLAYTYPE_LIST;
                }
                subItem = new BACnetDefinitions.PropertyGridEntry(propName, 169, dotNetType.Name, o);
 
                subItem.bEmptyId = true;
                subItem.eDesc = subEntryDesc;

                gridEntry.AddChildData(subItem);
            }

            if (!subItem.isInEditMode)
            {
                AddGridSubItemData(subItem, prop, o);
            }

            return subItem;
        }

        /// <summary>
        /// Writes gridEntry into row propCnt, adding the row if needed. If the entry is expanded,
        /// its children follow in the next rows at depth + 1. On return propCnt is the next free
        /// row, which lets the caller render the next top-level entry.
        /// </summary>
        public void AddAndExpandRows(PropertyGridEntry gridEntry, ref int propCnt, int depth)
        {
            // A hidden optional field takes no row, and the rows after it move up.
            if (m_bDontShowOptionalFields && gridEntry.eDesc.isOptionalField && !gridEntry.eDesc.isOptionalFieldSelected)
                return; // skip this entry!

            // Rows are written in order from 0, so when the count is not above propCnt the key
            // propCnt is new and is added. Otherwise the existing mapping for that row is
            // replaced.
            if (rowDesc.Count <= propCnt)
                rowDesc.Add(propCnt, gridEntry);
            else
                rowDesc[propCnt] = gridEntry;

            if (dataGridView1.Rows.Count <= propCnt)
            {
                dataGridView1.Rows.Add(gridEntry.GetPropertyEntry(objType, m_properties));
            }
            else
            {
                // An existing row is updated cell by cell. The id and value columns compare string
                // contents, the name and type columns compare references, and only differing cells
                // are replaced, so unchanged cells keep their state across periodic refreshes. A
                // replaced cell is a plain text cell, which also clears a check box or combo left
                // over from an earlier render.
                object[] entries = gridEntry.GetPropertyEntry(objType, m_properties);
                for (int i = 0; i < 4; i++)
                {
                    bool update = true;
                    if (i == 1 || i == 2)
                    {
                        if (dataGridView1[i, propCnt].Value != null && dataGridView1[i, propCnt].Value is string && (string)(dataGridView1[i, propCnt].Value) == (string)entries[i])
                        {
                            update = false;
                        }
                    }
                    else if (dataGridView1[i, propCnt].Value == entries[i])
                        update = false;

                    if (update)
                    {
                        dataGridView1[i, propCnt] = new DataGridViewTextBoxCell();
                        dataGridView1[i, propCnt].Value = entries[i];
                    }
                }

            }
            // special treatment for bools
            if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                // A boolean is shown as a check box, but only when the text cell written above
                // holds a value.
                if (dataGridView1[2, propCnt].Value != null)
                {
                    dataGridView1[2, propCnt] = new DataGridViewCheckBoxCell();
                    dataGridView1[2, propCnt].Value = gridEntry.Value;
                }
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                // An enum value gets a combo box only if it can be written in the current view: in
                // online view the top-level property must not be write protected, in offline view
                // the entry must not be offline write protected. A non-enum value gets a plain
                // text cell.
                if (gridEntry.Value != null && gridEntry.Value.GetType().IsEnum)
                {
                    if (!offlineViewMode)
                    {
                        if (!gridEntry.GetTopLvlProperty().eDesc.isWriteProt)
                        {
                            dataGridView1[2, propCnt] = GenerateComboBoxCell(gridEntry, gridEntry.eDesc.GetDotNetType(objType));
                        }
                    }
                    else
                    {
                        if (!gridEntry.eDesc.isOfflineWriteProt())
                        {
                            dataGridView1[2, propCnt] = GenerateComboBoxCell(gridEntry, gridEntry.eDesc.GetDotNetType(objType));
                        }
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
                // For the tool tip, the bitfield's text form is split into lines: '(' and ';'
                // become line breaks and ')' is dropped.
                string val = gridEntry.eDesc.BACnetTypeToString(gridEntry.propValue, objType, m_properties);

                dataGridView1[2, propCnt].ToolTipText = val.Replace("(", "\n").Replace(";", "\n").Replace(")", "");
            }

            // Choice structs get a combo in the type column listing the choice enum. In online
            // view it is read-only when the top-level property is write protected; in offline view
            // it is always editable.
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

            // Strings get an encoding combo in the type column when extended encodings are
            // supported. A plain string value shows the default encoding; otherwise the type
            // column shows a fixed read-only label.
            if ((gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING))
            {
                if (BACnetDescription.ExtStringEncodingSupp())
                {
                    dataGridView1[3, propCnt] = GenerateComboBoxCell(gridEntry, typeof(StringEncodingTypes));
                    if (gridEntry.Value is string)
                        dataGridView1[3, propCnt].Value = ExtensionHelper.XmlHelper.DefaultEncoding;
                    else
                        dataGridView1[3, propCnt].Value = ((BACnetCharacterString)(gridEntry.Value)).encoding;

                    if (gridEntry.GetTopLvlProperty().eDesc.isWriteProt && !offlineViewMode)
                        dataGridView1[3, propCnt].ReadOnly = true;
                    else
                        dataGridView1[3, propCnt].ReadOnly = false;
                }
                else
                {
                    dataGridView1[3, propCnt] = new DataGridViewTextBoxCell();
                    dataGridView1[3, propCnt].Value = "CharacterStringExt";
                    dataGridView1[3, propCnt].ReadOnly = true;
                }
            }


            // in online mode we let use the present value to select which interpretation the present value has
            // so this is not view sensitive!
            bool isCommandable = false;
            // objIdent2 starts as the shown object's type. For action command values it is
            // replaced below by the type of the addressed object, so the offered command type
            // follows that object.
            ushort objIdent2 = objType;
            if (gridEntry.eDesc.isCommandable(objType))
            {
                isCommandable = true;
            }

            // in case the objType is not specific, we take the object identifier in the action property as objType
            if (gridEntry.eDesc.propName == "propertyValue")
            {
                // The parent value is cast to BACnetActionCommand, so any entry named
                // "propertyValue" has to sit under an action command.
                BACnetDefinitions.BACnetActionCommand objId = (BACnetDefinitions.BACnetActionCommand)gridEntry.parent.propValue;

                if (gridEntry.eDesc.isCommandable((ushort)(objId.objectIdentifier.GetObjType()), objId.propertyIdentifier))
                {
                    objIdent2 = (ushort)objId.objectIdentifier.GetObjType();
                    isCommandable = true;
                }
            }


            // Tool tip for a day-of-week byte. 255 reads as all days, and 1 to 7 pick a
            // BACnetDaysOfWeek name by position value - 1, so 1 gives the first name. Any other
            // value is marked invalid.
            if (gridEntry.eDesc.propName == "dayOfWeek")
            {
                byte val = (byte)gridEntry.propValue;

                if (val == 255)
                {
                    dataGridView1[2, propCnt].ToolTipText = "All days";
                }
                else if (val > 0 && val < 8)
                {
                    dataGridView1[2, propCnt].ToolTipText = Enum.GetNames(typeof(BACnetDefinitions.BACnetDaysOfWeek)).GetValue(val - 1) as string;
                }
                else
                {
                    dataGridView1[2, propCnt].ToolTipText = "Invalid day of week.";
                }
            }


            if (isCommandable)
            {
                // Commandable values get a type-column combo offering the object's command type
                // and Null. BinaryPV is the command type for object types other than those listed
                // below, and a null value preselects Null.
                DataGridViewComboBoxCell choice = new DataGridViewComboBoxCell();
                choice.ValueType = typeof(BACnetDefinitions.CommandableTypes);
                BACnetDefinitions.CommandableTypes cmdType = CommandableTypes.BACnetBinaryPV;

                if (objIdent2 == 1 || objIdent2 == 2) // analog output, analog value
                {
                    cmdType = CommandableTypes.Real;
                }

                if (objIdent2 == 14 || objIdent2 == 19) // multi-state output, multi-state value
                {
                    cmdType = CommandableTypes.Integer;
                }

                choice.Items.Add(cmdType);
                choice.Items.Add(CommandableTypes.Null);
                dataGridView1[3, propCnt] = choice;
                if (gridEntry.propValue == null)
                {
                    dataGridView1[3, propCnt].Value = CommandableTypes.Null;
                }
                else
                {
                    dataGridView1[3, propCnt].Value = cmdType;
                }

                if (gridEntry.GetTopLvlProperty().eDesc.isWriteProt && !offlineViewMode)
                    dataGridView1[3, propCnt].ReadOnly = true;
                else
                    dataGridView1[3, propCnt].ReadOnly = false;
            }

            // deactivate some cells

            if (gridEntry.eDesc.isOptionalField)
            {
                // An optional field's id column becomes an editable check box showing whether its
                // validFields bit is set. Every other row's id column is read-only.
                dataGridView1[1, propCnt] = new DataGridViewCheckBoxCell(); ;
                if (gridEntry.eDesc.isOptionalFieldSelected)
                    dataGridView1[1, propCnt].Value = true;
                else
                    dataGridView1[1, propCnt].Value = false;
                dataGridView1[1, propCnt].ReadOnly = false;
            }
            else
            {
                dataGridView1[1, propCnt].ReadOnly = true;
            }


            // Rules for the value column, applied in order so the last one wins. Online write
            // protection of the top-level property comes first. Offline write protection and
            // bitfields then always force read-only, because a bitfield is edited through its
            // per-bit children.
            if (gridEntry.GetTopLvlProperty().eDesc.isWriteProt && !offlineViewMode)
            {
                dataGridView1[2, propCnt].ReadOnly = true;
            }
            else
            {
                dataGridView1[2, propCnt].ReadOnly = false;
            }

            if (gridEntry.eDesc.isOfflineWriteProt())
            { // ReadOnly entries will never be changeable!
                dataGridView1[2, propCnt].ReadOnly = true;
            }


            if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                dataGridView1[2, propCnt].ReadOnly = true;
            }

            // An extensible row gets an expander cell holding its expanded state and indent depth.
            // Unit text is added only to leaf names.
            if (gridEntry.eDesc.isExtensible(objType))
            {
                if (gridEntry.isExtended)
                    dataGridView1[0, propCnt] = new TwinCAT.BACnet.Controls.DataGridViewExtensibleCell(true, true, depth);
                else
                    dataGridView1[0, propCnt] = new TwinCAT.BACnet.Controls.DataGridViewExtensibleCell(true, false, depth);

                dataGridView1[0, propCnt].Value = gridEntry.Name;
                dataGridView1[0, propCnt].ReadOnly = true;

                ColorizeGridRow(gridEntry, propCnt);

                // The counter moves on before the recursion, so the children fill the rows
                // directly below their parent.
                propCnt++; // next row

                if (gridEntry.isExtended)
                {
                    // show all subEntries!
                    PropertyGridEntry[] childData = gridEntry.childData.ToArray();
                    // The loop runs over a copy of childData, so it does not depend on the list
                    // staying the same while child rows are built.
                    foreach (PropertyGridEntry child in childData)
                    {
                        AddAndExpandRows(child, ref propCnt, depth + 1);
                    }
                }
            }
            else
            {
                dataGridView1[0, propCnt] = new TwinCAT.BACnet.Controls.DataGridViewExtensibleCell(false, false, depth);

                if (gridEntry.GetUnitTxt(objType).Length > 0)
                    dataGridView1[0, propCnt].Value = gridEntry.Name + " [" + gridEntry.GetUnitTxt(objType) + "]";
                else
                    dataGridView1[0, propCnt].Value = gridEntry.Name;

                dataGridView1[0, propCnt].ReadOnly = true;

                ColorizeGridRow(gridEntry, propCnt);

                propCnt++; // next row

            }
        }

        /// <summary>
        /// Odd rows are tinted, gray in offline view and light cyan online, and even rows are
        /// white; for example row 3 is tinted. The colour follows the row number, so it is set
        /// again on every render as rows move.
        /// </summary>
        protected virtual void ColorizeGridRow(PropertyGridEntry gridEntry, int propCnt)
        {
            if (propCnt % 2 == 1)
            {
                for (int i = 0; i < dataGridView1.Columns.Count; i++)
                {
                    if (offlineViewMode)
                        dataGridView1[i, propCnt].Style.BackColor = Color.LightGray;
                    else
                        dataGridView1[i, propCnt].Style.BackColor = Color.LightCyan;
                }
            }
            else
            {
                for (int i = 0; i < dataGridView1.Columns.Count; i++)
                    dataGridView1[i, propCnt].Style.BackColor = Color.White;
            }
        }

        /// <summary>
        /// The key is the entry's id, name and enum type followed by the name of each ancestor up
        /// to the top. For example propId 5, propName "x", enum type "N.E" and one parent "p" give
        /// "5xN.Ep". Entries with the same name under different parents therefore get separate
        /// cached cells.
        /// </summary>
        protected virtual string GenerateCacheKey(PropertyGridEntry gridEntry, Type enumType)
        {
            string key = gridEntry.propId.ToString() + gridEntry.propName.ToString() + enumType.ToString();

            while (gridEntry.parent != null)
            {
                gridEntry = gridEntry.parent;
                key += gridEntry.propName;
            }
            return key;
        }


        /// <summary>
        /// Builds the cell once on first use of a key and returns that same cell object on every
        /// later render of the row.
        /// </summary>
        public DataGridViewComboBoxCell GenerateComboBoxCell(PropertyGridEntry gridEntry, Type enumType)
        {
            var key = GenerateCacheKey(gridEntry, enumType);
            if (!comboBoxCache.ContainsKey(key))
                comboBoxCache.Add(key, GenerateComboBoxCellInternal(gridEntry, enumType));
            return comboBoxCache[key];
        }

        /// <summary>
        /// Builds a combo cell's item list and narrows it in known contexts. Several branches
        /// return a single fixed item at once.
        /// </summary>
        private DataGridViewComboBoxCell GenerateComboBoxCellInternal(PropertyGridEntry gridEntry, Type enumType) {
            /**************************************************************/
            /* here we can limit the offered options for certain scenarios*/
            /**************************************************************/
            DataGridViewComboBoxCell choice = new DataGridViewComboBoxCell();
            List<BACnetPropertyIdentifier> supportedOnlineProps = null;

            // For property identifier combos, the allowed items are the properties supported by
            // the object that the request or reference addresses. Each branch reaches that object
            // through a parent chain of a fixed shape.
            if(gridEntry.propType == "BACnetPropertyIdentifier") 
            { 
                /* limit the choice of SubscribeCOV notification to the ones present in the object */
                if (gridEntry.GetTopLvlProperty().propType == "SubscribeCOVPropertyRequest")
                {
                    BACnetDefinitions.SubscribeCOVPropertyRequest req = (BACnetDefinitions.SubscribeCOVPropertyRequest)
                                                                            (gridEntry.GetTopLvlProperty()).propValue;
                    supportedOnlineProps = ObjectDescriptions.SupportedOnlineProps(req.monitoredObjectIdentifier.GetObjType());
                }

                /* limit the choice of property selection in ReadAccess Service to the ones present in the object */
                if (gridEntry.GetTopLvlProperty().propType == "ReadAccessSpecificationList")
                {
                    // The entry's great-grandparent value has to be the ReadAccessSpecification.
                    BACnetDefinitions.ReadAccessSpecification readAccess = (BACnetDefinitions.ReadAccessSpecification)(gridEntry.parent.parent.parent.Value);
                    supportedOnlineProps = ObjectDescriptions.SupportedOnlineProps(readAccess.objectIdentifier.GetObjType());
                }

                /* limit the choice of property selection in WriteProperty Service to the ones present in the addressed object */
                if ((gridEntry.GetTopLvlProperty().propType == "BACnetDeviceObjectPropertyReference[]"))
                {
                    BACnetDefinitions.BACnetDeviceObjectPropertyReference objPropRef = (BACnetDefinitions.BACnetDeviceObjectPropertyReference)(gridEntry.parent.propValue);
                    supportedOnlineProps = ObjectDescriptions.SupportedOnlineProps(objPropRef.objectIdentifier.GetObjType());                        
                }

                if (gridEntry.GetTopLvlProperty().propName == "Action" &&
                    gridEntry.propName == "propertyIdentifier" &&
                    gridEntry.parent.propType == "BACnetActionCommand")
                {
                    BACnetDefinitions.BACnetActionCommand objRef = (BACnetDefinitions.BACnetActionCommand)(gridEntry.parent).propValue;
                    supportedOnlineProps = ObjectDescriptions.SupportedOnlineProps(objRef.objectIdentifier.GetObjType());
                }

                // If the current identifier is not among the allowed ones, it is replaced by the
                // first allowed one, or by null if none is allowed, and written up the tree. A
                // redraw is scheduled because this runs while the row is still being built.
                if (supportedOnlineProps != null)
                {
                    if (!supportedOnlineProps.Contains((BACnetPropertyIdentifier)gridEntry.propValue))
                    {
                        if (supportedOnlineProps.Count > 0)
                        {
                            gridEntry.propValue = supportedOnlineProps[0];
                        }
                        else
                        {
                            gridEntry.propValue = null;
                        }
                        InjectToTop(gridEntry, gridEntry.propValue);
                        UpdateOnlineOfflineDataDeferred(true);
                    }
                }
            }


            /* limit the objTypes selectable for the BACnetExceptionSchedule Type */
            if ((gridEntry.GetTopLvlProperty().propName == "ExceptionSchedule") &&
                (gridEntry.propName == "Object Type") &&
                (gridEntry.parent.propName == "calendarReference"))
            {
                choice.Items.Add(BACnetObjectType.Calendar);
                return choice;
            }


            /* limit the recipients in a recipient list to device object types */
            if (((gridEntry.GetTopLvlProperty().propName == "RecipientList") || (gridEntry.GetTopLvlProperty().propName == "TimeSynchronizationRecipients")) &&
                (gridEntry.propName == "Object Type"))
            {
                choice.Items.Add(BACnetObjectType.Device);  // its the recipient list, that can only be device types
                return choice;
            }

            if (((gridEntry.GetTopLvlProperty().propName == "RecipientList") || (gridEntry.GetTopLvlProperty().propName == "UTCTimeSynchronizationRecipients")) &&
              (gridEntry.propName == "Object Type"))
            {
                choice.Items.Add(BACnetObjectType.Device);  // its the recipient list, that can only be device types
                return choice;
            }


            /* Action Object refer to Device Objec Types */
            if ((gridEntry.GetTopLvlProperty().propName == "Action") &&
                (gridEntry.propName == "deviceIdentifier"))
            {
                choice.Items.Add(BACnetObjectType.Device);
                return choice;
            }


            /* parent is a object identifier, choice limitation to well known cases */
            if (gridEntry.parent != null && gridEntry.parent.propName == "deviceIdentifier")
            {
                choice.Items.Add(BACnetObjectType.Device);
                return choice;
            }


            /********************************************************************/
            if (enumType == typeof(BACnetDefinitions.BACnetPriorityValueChoice))
            {
                // Priority value choices depend on the shown object type: Null is always offered,
                // plus the one type used by that object's present value.
                choice.Items.Add(BACnetDefinitions.BACnetPriorityValueChoice.Null);
                if (objType == 1 || objType == 2) // analog output, analog value
                {
                    choice.Items.Add(BACnetDefinitions.BACnetPriorityValueChoice.Real);
                }

                if (objType == 4 || objType == 5) // binary output, binary value
                {
                    choice.Items.Add(BACnetDefinitions.BACnetPriorityValueChoice.Binary);
                }

                if (objType == 14 || objType == 19) // multi-state output, multi-state value
                {
                    choice.Items.Add(BACnetDefinitions.BACnetPriorityValueChoice.Integer);
                }

                return choice;
            }

            // Any other enum lists every member, or only the allowed property identifiers when a
            // limit was found above. The items are shown sorted.
            foreach (Enum val in Enum.GetValues(enumType))
            {
                if (supportedOnlineProps == null)
                {
                    choice.Items.Add(val);
                }
                else
                    if (supportedOnlineProps.Contains((BACnetPropertyIdentifier)val))
                    {
                        choice.Items.Add(val);
                    }
            }

            choice.Sorted = true;

            return choice;
        }


        /// <summary>
        /// Header clicks, with index -1, are ignored. Otherwise the clicked cell becomes current, a
        /// right click opens the context menu, and a left click in the name column toggles an
        /// extensible row.
        /// </summary>
        protected virtual void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            if (e.ColumnIndex == -1)
            {
                return;
            }
            if (e.RowIndex == -1)
            {
                return;
            }
            dataGridView1.CurrentCell = dataGridView1[e.ColumnIndex, e.RowIndex];

            if (e.Button == MouseButtons.Right)
            {
                propViewCtx.Show(dataGridView1, dataGridView1.PointToClient(Cursor.Position));
            }
            if (e.Button == MouseButtons.Left)
            {
                if (e.RowIndex == -1)
                {
                    return;
                }

                if (e.ColumnIndex == 0)
                {
                    if (rowDesc[e.RowIndex].eDesc.isExtensible(objType))
                    {
                        TwinCAT.BACnet.Controls.DataGridViewExtensibleCell cell = (TwinCAT.BACnet.Controls.DataGridViewExtensibleCell)(dataGridView1.CurrentCell);

                        if (rowDesc[e.RowIndex].isExtended)
                            rowDesc[e.RowIndex].isExtended = false;
                        else
                            rowDesc[e.RowIndex].isExtended = true;

                        // The redraw uses stored values only, and the toggled isExtended decides
                        // whether the row's children get rows.
                        UpdateOnlineOfflineData(true);
                    }
                }
            }
        }

        /// <summary>
        /// Writes o into the parent's value at gridEntry's position, then recurses with the
        /// parent's value, so a change at any depth reaches the top-level entry's propValue. An
        /// entry without a parent ends the recursion.
        /// </summary>
        public void InjectToTop(PropertyGridEntry gridEntry, object o)
        {
            if (gridEntry.parent != null)
            {
                if (gridEntry.parent.eDesc.isList(objType))
                {
                    Type DotNetType = gridEntry.parent.eDesc.GetDotNetType(objType);
                    FieldInfo[] f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    Array oldList = (Array)f[0].GetValue(gridEntry.parent.propValue);
                    // The element index is parsed back out of the child's display name.
                    int peElem = ParseHelper.GetElementStringElem(gridEntry.propName);
                    if (gridEntry.parent.eDesc.dataType == BACnetDefinitions.BACnetDataTypes.DataTypeAnyTypeList)
                    {
                        // An AnyType list element keeps its wrapper and only its data is replaced.
                        BACnetDefinitions.AnyType chkTyp = (BACnetDefinitions.AnyType)oldList.GetValue(peElem);
                        chkTyp.data = o;
                        oldList.SetValue(chkTyp, peElem);
                    }
                    else
                        oldList.SetValue(o, peElem);
                }
                else if (gridEntry.parent.eDesc.isArray(objType))
                {
                    Array oldList = (Array)gridEntry.parent.propValue;
                    int peElem = ParseHelper.GetElementStringElem(gridEntry.propName);

                    oldList.SetValue(o, peElem);
                }
                else
                {
                    // For struct parents the field is found by the child's name. A child name with
                    // no matching field ends the propagation here without an error.
                    FieldInfo fi = 
                    gridEntry.parent.eDesc.GetDotNetType(objType).GetField(gridEntry.propName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                    if (fi == null)
                        return;

                    // Undoes the byte conversion made when the bitfield was shown: the byte array
                    // goes back into a uint field.
                    if (gridEntry.eDesc.DispType(objType) == BACnetDefinitions.DisplayType.DISPLAYTYPE_BITFIELD && fi.FieldType == typeof(uint))
                    {
                        o = BitConverter.ToUInt32((byte[])o, 0);
                    }

                    // An AnyType field keeps its wrapper, and the new value is converted to the
                    // runtime type the wrapped data already has.
                    if (fi.FieldType == typeof(TwinCAT.BACnet.BACnetDefinitions.AnyType))
                    {
                        BACnetDefinitions.AnyType chkTyp = (BACnetDefinitions.AnyType)fi.GetValue(gridEntry.parent.propValue);
                        chkTyp.data = Convert.ChangeType(o, chkTyp.data.GetType());
                        fi.SetValue(gridEntry.parent.propValue, chkTyp);
                    }
                    else
                    {
                        // Convert.ChangeType throws for values that cannot be converted to the
                        // field type. A change coming from CellEndEdit reaches its error tool tip
                        // that way.
                        object val = Convert.ChangeType(o, fi.FieldType);
                        fi.SetValue(gridEntry.parent.propValue, val);
                    }
                }
                InjectToTop(gridEntry.parent, gridEntry.parent.propValue);
            }
        }

        /// <summary>
        /// Appends one default element. Strings start empty. Other types are built with their
        /// parameterless constructor and, if they have a DefaultInit method, set up with
        /// m_properties. The array is replaced, not resized: the entry's value gets a new array one
        /// element longer.
        /// </summary>
        protected void AddPropertyElement(PropertyGridEntry gridEntry)
        {
            object newStruct = null;

            if (gridEntry.eDesc.isList(objType))
            {
                Type DotNetType = gridEntry.eDesc.GetDotNetType(objType);
                FieldInfo[] f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Array oldList = null;
                if (gridEntry.propValue != null)
                {
                    oldList = (Array)f[0].GetValue(gridEntry.propValue);
                }

                if (oldList == null)
                {
                    oldList = Array.CreateInstance(gridEntry.eDesc.GetListType(objType), 0);
                }

                // string has no parameterless constructor, so Activator cannot create one.
                if (gridEntry.eDesc.GetListType(objType) == typeof(string)) // special case
                    newStruct = "";
                else
                    newStruct = Activator.CreateInstance(gridEntry.eDesc.GetListType(objType));


                MethodInfo methodInfo = newStruct.GetType().GetMethod("DefaultInit");

                if (methodInfo != null)
                {
                    methodInfo.Invoke(newStruct, new object[] { m_properties });
                }

                // For example a 3-element list becomes a new 4-element array: the old elements are
                // at indices 0 to 2 and the default element at index 3.
                Array newList = Array.CreateInstance(gridEntry.eDesc.GetListType(objType), oldList.Length + 1);
                oldList.CopyTo(newList, 0);

                newList.SetValue(newStruct, oldList.Length);
                f[0].SetValue(gridEntry.propValue, newList);
            }
            else
            {
                Array oldList = (Array)gridEntry.propValue;

                newStruct = Activator.CreateInstance(gridEntry.eDesc.GetDotNetType(objType));

                MethodInfo methodInfo = newStruct.GetType().GetMethod("DefaultInit");

                if (methodInfo != null)
                {
                    methodInfo.Invoke(newStruct, new object[] { m_properties });
                }

                Array newList = Array.CreateInstance(gridEntry.eDesc.GetDotNetType(objType), oldList.Length + 1);
                oldList.CopyTo(newList, 0);

                newList.SetValue(newStruct, oldList.Length);
                gridEntry.propValue = newList;
            }
        }

        /// <summary>
        /// Appends the same way as the overload above, but with an element supplied by the caller
        /// instead of a default one.
        /// </summary>
        protected void AddPropertyElement(PropertyGridEntry gridEntry, object newElem)
        {
            Array oldList = null;

            if (gridEntry.eDesc.isList(objType))
            {
                Type DotNetType = gridEntry.eDesc.GetDotNetType(objType);
                FieldInfo[] f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (gridEntry.propValue != null)
                {
                    oldList = (Array)f[0].GetValue(gridEntry.propValue);
                }

                if (oldList == null)
                {
                    oldList = Array.CreateInstance(gridEntry.eDesc.GetListType(objType), 0);
                }

                Array newList = Array.CreateInstance(gridEntry.eDesc.GetListType(objType), oldList.Length + 1);
                oldList.CopyTo(newList, 0);

                newList.SetValue(newElem, oldList.Length);
                f[0].SetValue(gridEntry.propValue, newList);
            }
            else
            {
                oldList = (Array)gridEntry.propValue;

                Array newList = Array.CreateInstance(gridEntry.eDesc.GetDotNetType(objType), oldList.Length + 1);
                oldList.CopyTo(newList, 0);

                newList.SetValue(newElem, oldList.Length);
                gridEntry.propValue = newList;
            }
        }


        /// <summary>
        /// Adds default elements one at a time until the size reaches newSize; for example size 3
        /// and newSize 5 add two. Nothing happens if the size is already at least newSize.
        /// </summary>
        protected void AddPropertyElements(PropertyGridEntry gridEntry, uint newSize)
        {
            while (GetCurrentArrayOrListSize(gridEntry) < newSize)
            {
                AddPropertyElement(gridEntry);
            }
        }

        /// <summary>
        /// Keeps the first newSize elements in a new array. newSize must not be larger than the
        /// current length, since Array.Copy throws in that case.
        /// </summary>
        protected void CropPropertyElements(PropertyGridEntry gridEntry, uint newSize)
        {
            if (gridEntry.eDesc.isList(objType))
            {
                Type DotNetType = gridEntry.eDesc.GetDotNetType(objType);
                FieldInfo[] f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Array oldList = (Array)f[0].GetValue(gridEntry.propValue);

                Array newList = Array.CreateInstance(gridEntry.eDesc.GetListType(objType), newSize);
                Array.Copy(oldList, 0, newList, 0, newSize);

                f[0].SetValue(gridEntry.propValue, newList);
            }
            else
            {
                Array oldList = (Array)gridEntry.propValue;

                Array newList = Array.CreateInstance(gridEntry.eDesc.GetDotNetType(objType), newSize);
                Array.Copy(oldList, 0, newList, 0, newSize);

                gridEntry.propValue = newList;
            }
        }

        /// <summary>
        /// A list reports the length of the array in its first field, an array its own length.
        /// </summary>
        public int GetCurrentArrayOrListSize(PropertyGridEntry gridEntry)
        {
            if (gridEntry.eDesc.isList(objType))
            {
                Type DotNetType = gridEntry.eDesc.GetDotNetType(objType);
                FieldInfo[] f = DotNetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Array oldList = (Array)f[0].GetValue(gridEntry.propValue);

                return oldList.Length;
            }
            else
            {
                Array oldList = (Array)gridEntry.propValue;

                return oldList.Length;
            }
        }

        /// <summary>
        /// Deserializes an XML string as serializeType. It returns null when parsing throws or
        /// produces a different type.
        /// </summary>
        protected object ConvertXmlStringToObject(Type serializeType, string xmlString)
        {
            try  // catch all & throw away invalid input
            {
                XmlSerializer mySerializer = new XmlSerializer(serializeType);

                MemoryStream stream = new MemoryStream();
                StreamWriter valW = new StreamWriter(stream);
                valW.Write(xmlString);
                valW.Flush();
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                object o = mySerializer.Deserialize(stream);
                if (serializeType == o.GetType())
                {
                    return o;
                }

            }
            catch (Exception)
            {
                ;
            }
            return null;
        }

        /// <summary>
        /// Works the same way, but takes the type from the descriptor: bitfields are read as
        /// byte[], and strings as string or BACnetCharacterString depending on the root element.
        /// </summary>
        protected object ConvertXmlStringToGridValue(PropertyGridEntry gridEntry, string xmlString)
        {
            try  // catch all & throw away invalid input
            {

                XmlSerializer mySerializer = null;

                Type serializeType = gridEntry.eDesc.GetDotNetSerializeType(objType);

                if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    serializeType = typeof(byte[]);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING)
                {
                    // The "<string>" check ignores case; the "<BACnetCharacterString>" check is
                    // case-sensitive.
                    if (xmlString.ToLower().StartsWith("<string>"))
                    {
                        serializeType = typeof(string);
                    }
                    else if (xmlString.StartsWith("<BACnetCharacterString>"))
                    {
                        serializeType = typeof(BACnetCharacterString);
                    }
                }

                mySerializer = new XmlSerializer(serializeType);

                MemoryStream stream = new MemoryStream();
                StreamWriter valW = new StreamWriter(stream);
                valW.Write(xmlString);
                valW.Flush();

                stream.Seek(0, System.IO.SeekOrigin.Begin);

                object o = mySerializer.Deserialize(stream);

                if (serializeType == o.GetType())
                {
                    return o;
                }

            }
            catch (Exception)
            {
                ;
            }
            return null;
        }
  

        /// <summary>
        /// Applies a value entered in the grid to gridEntry and carries it up the tree. Text goes
        /// through resizing, XML and text parsing; other values, from check boxes and combos, go to
        /// a bitfield bit or to the entry after CheckInputData. Rejected input throws an exception
        /// whose message the edit handler shows.
        /// </summary>
        public void WriteGridData(PropertyGridEntry gridEntry, object o)
        {
            var prop = gridEntry.GetTopLvlProperty().propId;
            PropEntryDesc eDesc = gridEntry.eDesc;

            if (o.GetType() == typeof(string))
            {
                string val = (string)o;
                // Trailing spaces are removed before any parsing.
                val = val.TrimEnd(' ');

                object objVal = null;

                /***********************************************************************************/
                /***********************************************************************************/
                if (gridEntry.eDesc.isArray(objType) || gridEntry.eDesc.isList(objType))
                {
                    // An array or list is resized by entering a count followed by "Elements"; for
                    // example "5Elements" on a 3-element array adds two defaults and "1Elements"
                    // crops it to one. Children are cleared so they get new names. A fixed-size
                    // property throws instead, and text whose count does not parse falls through
                    // to normal parsing.
                    if (val.EndsWith("Elements"))
                    {
                        string num = val.Replace("Elements", "");

                        uint newCnt = 0;
                        if (uint.TryParse(num, out newCnt))
                        {
                            // check if a enlargement or truncation is intended

                            if (gridEntry.eDesc.FixedListArraySize(offlineViewMode))
                            {
                                throw (new System.Exception("Elements cannot be added or remove to this property."));
                            }

                            if (newCnt > GetCurrentArrayOrListSize(gridEntry))
                            {
                                AddPropertyElements(gridEntry, newCnt);
                                InjectToTop(gridEntry, gridEntry.propValue);

                                gridEntry.childData.Clear();
                                return;
                            }

                            if (newCnt < GetCurrentArrayOrListSize(gridEntry))
                            {
                                CropPropertyElements(gridEntry, newCnt);
                                InjectToTop(gridEntry, gridEntry.propValue);

                                gridEntry.childData.Clear();
                            }

                            return;
                        }
                    }
                }


                /********************************************************************/
                /********************************************************************/

                if (val.Contains("<") && val.Contains(">"))
                {
                    // Text that looks like XML is tried first. Any failure leaves objVal null, so
                    // the text parsers run next.
                    try
                    {
                        objVal = ConvertXmlStringToGridValue(gridEntry, val);
                    }
                    catch (Exception) { ; }
                }
                // fallback if a error happened entering not serialized information        
                if (objVal == null)
                {
                    objVal = ParseHelper.ParseBACnetDataString(val, gridEntry.eDesc, objType);
                }

                // Cloned before the second parser, which is passed the current value, so the name
                // check below compares against the value as it was before that parse.
                BACnetCharacterString currentVal = null;
                if (gridEntry.propValue is BACnetCharacterString)
                    currentVal = ((BACnetCharacterString)gridEntry.propValue).Clone();

                if (objVal == null)
                {
                    // The second parser also gets the current value.
                    objVal = ParseHelper.ParseBACnetDataString(eDesc, objType, val, gridEntry.propValue);
                }
                // Neither parser makes an object of a character string's text: the text itself is
                // the value, so that the name check below sees it.
                if (objVal == null && eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING)
                {
                    objVal = o;
                }

                if (objVal != null)
                {
                    // In offline view a changed object name is written only if it passes the
                    // uniqueness check or checks are skipped; otherwise an exception is thrown. An
                    // unchanged name reaches the final return without being written.
                    if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ObjectName && offlineViewMode)
                    {
                        if (objVal is string || objVal is BACnetCharacterString)
                        {
                            BACnetCharacterString newVal;
                            BACnetCharacterString oldVal = new BACnetCharacterString("");

                            if (objVal is string)
                            {
                                newVal = new BACnetCharacterString((string)objVal);
                            }
                            else
                            {
                                newVal = (BACnetCharacterString)objVal;
                            }

                            if (gridEntry.propValue != null)
                            {
                                if (gridEntry.propValue is string)
                                {
                                    oldVal = new BACnetCharacterString((string)gridEntry.propValue);
                                }
                                if (gridEntry.propValue is BACnetCharacterString)
                                {
                                    oldVal = currentVal;
                                }
                            }

                            if (newVal != oldVal)
                            {
                                if (ExtensionCtrl.skipChecks || BACnetObjectExtension.CheckNewObjName(_ipTreeItem, newVal))
                                {
                                    gridEntry.propValue = objVal;
                                    InjectToTop(gridEntry, gridEntry.propValue);
                                    return;
                                }

                                throw (new System.Exception("The object name is already used by another object"));
                            }
                        }
                    }
                    else
                    {
                        // A top-level object identifier must have the shown object's type, and it
                        // is written only if CheckNewObjId accepts it.
                        if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID && gridEntry.parent == null)
                        {
                            BACnetDefinitions.BACnetObjectIdentifier objId = (BACnetDefinitions.BACnetObjectIdentifier)objVal;
                            if ((ushort)objId.GetObjType() != objType)
                            {
                                throw (new System.Exception("Invalid object Type for object identifier"));
                            }

                            bool err = BACnetObjectExtension.CheckNewObjId(_ipTreeItem, objId);

                            if (err == true)
                            {
                                gridEntry.propValue = objVal;
                                InjectToTop(gridEntry, gridEntry.propValue);
                                return;
                            }
                            else
                            {
                                throw (new System.Exception("The object ID is already used by another object"));
                            }

                        }
                        else if (gridEntry.parent != null && gridEntry.parent.eDesc.dataType == BACnetDataTypes.DataTypeBACnetObjectIdentifier)
                        {
                            // A child of an object identifier, its type or its instance, rebuilds
                            // the parent value. For example, a parent with type 0 and instance 5
                            // (objId 5) set to type 2 gives (5 & 0x3FFFFF) + (2 << 22) = 5 +
                            // 8388608 = 8388613.
                            BACnetObjectIdentifier objId = (BACnetObjectIdentifier)gridEntry.parent.propValue;

                            if (gridEntry.eDesc.propType != BACnetPropertyIdentifier.ObjectIdentifier)
                            {
                                if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetObjectType)
                                {
                                    objId.objId = (objId.objId & 0x3FFFFFu) + (Convert.ToUInt32(objVal) << 22);
                                }
                                else if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeUnsignedInteger)
                                {
                                    // Instance values of 0x3FFFFF (4194303) and above are
                                    // rejected.
                                    if ((UInt32)objVal >= 0x3FFFFFu)
                                        throw (new System.Exception("Invalid object instance-ID"));

                                    objId.SetInstanceId((UInt32)objVal);
                                }

                                gridEntry.parent.propValue = objId;
                                InjectToTop(gridEntry.parent, objId);

                                return;
                            }
                            else
                            {
                                // When the identifier is the object's own ObjectIdentifier
                                // property, a new instance must also be unused, and the result
                                // always keeps the shown object's type.
                                if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetObjectType)
                                {
                                    objId.objId = (objId.objId & 0x3FFFFFu) + (Convert.ToUInt32(objVal) << 22);
                                }
                                else if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeUnsignedInteger)
                                {
                                    if ((UInt32)objVal >= 0x3FFFFFu)
                                        throw (new System.Exception("Invalid object instance-ID"));

                                    if (!BACnetObjectExtension.CheckNewObjId(_ipTreeItem, new BACnetObjectIdentifier(objType, (UInt32)objVal)))
                                        throw (new System.Exception("The object ID is already used by another object"));

                                    objId.objId = Convert.ToUInt32(new BACnetObjectIdentifier(objType, (UInt32)objVal).objId);

                                }

                                gridEntry.parent.propValue = objId;
                                InjectToTop(gridEntry.parent, gridEntry.parent.propValue);

                                return;
                            }
                        }
                        else if (gridEntry.eDesc.DispType(objType) == BACnetDefinitions.DisplayType.DISPLAYTYPE_BITFIELD)
                        {
                            // The bit children are cleared so they are rebuilt from the new bytes.
                            gridEntry.childData.Clear();
                            gridEntry.propValue = objVal;
                            InjectToTop(gridEntry, objVal);
                        }
                        else
                        {
                            gridEntry.propValue = objVal;
                            InjectToTop(gridEntry, objVal);
                        }
                    }
                    return;
                }
            }

            // The check box of a single bitfield bit. The bit number is the value of the enum
            // member named like the entry, and the parent's byte array is updated and carried up
            // the tree.
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBitFieldBit)
            {
                byte bitField = Convert.ToByte(Enum.Parse(gridEntry.parent.eDesc.GetDotNetType(objType), gridEntry.propName));
                bool onOff = (bool)o;
                byte[] temp = (byte[])gridEntry.parent.propValue;

                if (onOff)
                    ExtensionHelper.BitFieldHelper.SetBitFieldBit(ref temp, bitField);
                else
                    ExtensionHelper.BitFieldHelper.UnSetBitFieldBit(ref temp, bitField);
                gridEntry.parent.propValue = temp;
                InjectToTop(gridEntry.parent, gridEntry.parent.propValue);
                return;
            }


            // A top-level ObjectIdentifier that does not come from text and whose type differs
            // from the shown object's type is ignored without an error.
            if (gridEntry.parent == null)
            {
                if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ObjectIdentifier)
                {
                    BACnetObjectIdentifier objId = (BACnetObjectIdentifier)o;
                    if ((ushort)objId.GetObjType() != objType)
                    {
                        return;
                    }
                }
            }

            // CheckInputData is the last gate for values that get this far; the base version
            // accepts everything.
            if (CheckInputData(gridEntry.eDesc, o))
            {
                gridEntry.propValue = o;
                InjectToTop(gridEntry, o);
            }
        }

        /// <summary>
        /// Hook for derived classes. Returning false drops the value without an error message.
        /// </summary>
        public virtual bool CheckInputData(PropEntryDesc eDesc, object propValue)
        {
            return true;
        }


        /// <summary>
        /// Stopping the timer first makes each tick run only once.
        /// </summary>
        protected void deferredTimer_Tick(object sender, EventArgs e)
        {
            deferredTimer.Stop();
            UpdateOnlineOfflineData(false); // this is also working in offline mode! the update thread is checking the view mode
        }

        protected void deferredTimer_Tick_NoDataRead(object sender, EventArgs e)
        {
            deferredTimer.Stop();
            UpdateOnlineOfflineData(true); // no values need to be read ;-)
        }


        /// <summary>
        /// updateTimer_Elapsed does not wake the update loop while this flag is set.
        /// </summary>
        protected void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            bCellEditActive = true;
        }


        /// <summary>
        /// Shows an error balloon next to the current cell for three seconds, so a current cell
        /// must exist.
        /// </summary>
        protected void ShowGridErrorToolTip(string error)
        {
            ToolTip tip = new ToolTip();
            tip.ToolTipTitle = "Input Error";
            tip.IsBalloon = true;
            tip.UseFading = true;
            tip.ShowAlways = true;
            tip.AutoPopDelay = 10000;
            tip.ToolTipIcon = ToolTipIcon.Error;

            Rectangle displayRectangle = dataGridView1.GetCellDisplayRectangle(dataGridView1.CurrentCell.ColumnIndex,
                                                                               dataGridView1.CurrentCell.RowIndex,
                                                                               true);

            Point dispLocation = displayRectangle.Location;
            tip.Show(error, this, dispLocation.X + 10, dispLocation.Y - 60, 3000);
        }


        /// <summary>
        /// Text edits in the value column are compared as strings with the stored value's text
        /// form. A value is written only when it has changed or when the property accepts equal
        /// writes. Errors are shown as a tool tip and the grid is redrawn from stored data, which
        /// discards the rejected text.
        /// </summary>
        protected void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bCellEditActive = false;
            try
            {
                if (rowDesc.Count == 0)
                {
                    return;
                }
                if (e.ColumnIndex == 2)
                {
                    try
                    {

                        // Check boxes and combos are written from CellValueChanged instead,
                        // through the immediate commit in CurrentCellDirtyStateChanged.
                        if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell) ||
                            dataGridView1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                        {
                            return; // handle check values, where is often a bit confused with CellValueChanged and CellEndEdit
                        }
                        else
                        {
                            string oldVal = rowDesc[e.RowIndex].eDesc.BACnetTypeToString(rowDesc[e.RowIndex].propValue, objType, m_properties);

                            // An emptied cell holds null; it is replaced by "" so it is parsed as
                            // empty text.
                            if (dataGridView1.Rows[e.RowIndex].Cells[2].Value == null)
                                dataGridView1.Rows[e.RowIndex].Cells[2].Value = "";

                            string newVal = ((dataGridView1.Rows[e.RowIndex].Cells[2].Value) as string);

                            if ((oldVal != newVal && newVal != null) || rowDesc[e.RowIndex].eDesc.SupportsEqualWrites(objType))
                            {
                                WriteGridData(rowDesc[e.RowIndex], dataGridView1.Rows[e.RowIndex].Cells[2].Value);
                                UpdateGridData(rowDesc[e.RowIndex]);
                            }
                            else
                            {
                                UpdateOnlineOfflineDataDeferred(true); // no data read necessary!
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string err = "The entered value could not be processed!";
                        err += "\n ( " + ex.Message + " )";

                        ShowGridErrorToolTip(err);

                        UpdateOnlineOfflineDataDeferred(true); // no data read necessary!
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Input Error");
            }
        }

        /// <summary>
        /// Commits check box and combo edits at once, so CellValueChanged fires on each click
        /// instead of only when the cell loses focus.
        /// </summary>
        protected void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentCell != null)
            {

                if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell) ||
                    dataGridView1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                {
                    dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Ignores changes to any cell other than the current one, such as values set while rows
        /// are rendered.
        /// </summary>
        protected void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridView1.CurrentCell == null)
                return;

            if (
                dataGridView1.CurrentCell.ColumnIndex != e.ColumnIndex ||
                dataGridView1.CurrentCell.RowIndex != e.RowIndex)
            {
                return;
            }




            /***************************************************/
            /***************************************************/


            if (e.ColumnIndex == 1)
            {
                if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell))
                {
                    // Toggling an optional field sets or clears the field's mask in the parent's
                    // validFields. For example validFields 0b101 with mask 2 checked becomes
                    // 0b111, and unchecked it stays 0b101.
                    bool chk = (bool)dataGridView1.CurrentCell.Value;

                    uint flag = (uint)(rowDesc[e.RowIndex].parent.eDesc.optionalField).GetValue(rowDesc[e.RowIndex].parent.propValue);

                    uint oldFlag = flag;
                    if (chk == true)
                        flag = flag | rowDesc[e.RowIndex].eDesc.optionalFieldMask;
                    else
                        flag = flag & ~(rowDesc[e.RowIndex].eDesc.optionalFieldMask);
                 
                    if (oldFlag != flag)
                    {
                        rowDesc[e.RowIndex].parent.eDesc.optionalField.SetValue(rowDesc[e.RowIndex].parent.propValue, flag);

                        InjectToTop(rowDesc[e.RowIndex], rowDesc[e.RowIndex].propValue);

                        UpdateGridData(rowDesc[e.RowIndex]);
                        dataGridView1.EndEdit();
                    }
                }
                return;
            }

            if (e.ColumnIndex == 2)
            {
                // special treatment for bool's, there is a checkbox
                if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell))
                {
                    // Check box and combo changes are written only when they differ from the
                    // stored value; combos are compared by their ToString text.
                    if ((bool)dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != (bool)rowDesc[e.RowIndex].propValue)
                    {
                        WriteGridData(rowDesc[e.RowIndex], dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                        UpdateGridData(rowDesc[e.RowIndex]);
                        dataGridView1.EndEdit();
                    }
                }
                else
                    if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                    {
                        if (dataGridView1.Rows[e.RowIndex].Cells[2].Value.ToString() != rowDesc[e.RowIndex].propValue.ToString())
                        {
                            WriteGridData(rowDesc[e.RowIndex], dataGridView1.Rows[e.RowIndex].Cells[2].Value);
                            UpdateGridData(rowDesc[e.RowIndex]);
                            dataGridView1.EndEdit();
                        }
                    }
                return;
            }


            /***************************************************/
            /***************************************************/


            if (dataGridView1.CurrentCell != null && e.ColumnIndex == 3)
            {
                if (dataGridView1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                {
                    int row = e.RowIndex;
                    // Choosing the command member with value 0 clears the value and renders it
                    // with a temporary Null type. Choosing a type while the value is null fills in
                    // a default of 0 or inactive and switches the descriptor to that type.
                    if (dataGridView1.Rows[row].Cells[3].Value is CommandableTypes)
                    {
                        if ((TwinCAT.BACnet.BACnetDefinitions.CommandableTypes)dataGridView1.Rows[row].Cells[3].Value == 0)
                        {
                            if (rowDesc[row].propValue != null)
                            {
                                rowDesc[row].propValue = null;

                                // The descriptor types are saved and restored around the redraw,
                                // so only this render sees Null.
                                BACnetDataTypes dummy = rowDesc[row].eDesc.dataType;
                                DisplayType dummy2 = rowDesc[row].eDesc.dispType;

                                rowDesc[row].eDesc.dataType = BACnetDataTypes.DataTypeNull;
                                rowDesc[row].eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[rowDesc[row].eDesc.dataType];

                                UpdateGridData(rowDesc[row]);

                                rowDesc[row].eDesc.dataType = dummy;
                                rowDesc[row].eDesc.dispType = dummy2;
                            }
                        }
                        else
                        {
                            if (rowDesc[row].propValue == null)
                            {
                                // find the right cmdType because of a datatype mismatch when going UPnP
                                if (((TwinCAT.BACnet.BACnetDefinitions.CommandableTypes)dataGridView1.Rows[row].Cells[3].Value) == CommandableTypes.Real)
                                {
                                    rowDesc[row].propValue = (double)(0);

                                    rowDesc[row].eDesc.dataType = BACnetDataTypes.DataTypeReal;
                                    rowDesc[row].eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[rowDesc[row].eDesc.dataType];
                                }
                                else if(((TwinCAT.BACnet.BACnetDefinitions.CommandableTypes)dataGridView1.Rows[row].Cells[3].Value) == CommandableTypes.BACnetBinaryPV)
                                {
                                    rowDesc[row].propValue = BACnetBinaryPV.inactive;

                                    rowDesc[row].eDesc.dataType = BACnetDataTypes.DataTypeBACnetBinaryPV;
                                    rowDesc[row].eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[rowDesc[row].eDesc.dataType];
                                }

                                if (((TwinCAT.BACnet.BACnetDefinitions.CommandableTypes)dataGridView1.Rows[row].Cells[3].Value) == CommandableTypes.Integer)
                                {
                                    rowDesc[row].propValue = 0;

                                    rowDesc[row].eDesc.dataType = BACnetDataTypes.DataTypeUnsignedInteger;
                                    rowDesc[row].eDesc.dispType = BACnetDefinitions.PropEntryDesc.dispTypes[rowDesc[row].eDesc.dataType];
                                }
                                UpdateGridData(rowDesc[row]);
                            }
                        }
                    }
                    else
                    {
                        Enum choice = null;

                        // Combo values arrive either as strings or as enum values. Strings are
                        // parsed against the choice enum or, for string rows, against the encoding
                        // enum.
                        if (dataGridView1.Rows[e.RowIndex].Cells[3].Value.GetType() == typeof(string))
                        {
                            if (rowDesc[row].eDesc.choiceField != null)
                            {
                                choice = (Enum)Enum.Parse(rowDesc[row].eDesc.choiceField.FieldType, 
                                                                (string)dataGridView1.Rows[row].Cells[3].Value);
                            }
                            else if(rowDesc[row].eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING)
                            {
                                StringEncodingTypes encodingType = (StringEncodingTypes)
                                                                   Enum.Parse(typeof(StringEncodingTypes),
                                                                   (string)dataGridView1.Rows[row].Cells[3].Value);

                                BACnetCharacterString newVal;

                                // A plain string value is wrapped in a BACnetCharacterString so
                                // the chosen encoding can be stored with it.
                                if (rowDesc[row].propValue is string)
                                {
                                    newVal = new BACnetCharacterString();
                                    newVal.encoding = encodingType;
                                    newVal.stringData = (string)rowDesc[row].propValue;

                                    rowDesc[row].propValue = newVal;
                                }
                                else
                                {
                                    newVal = (BACnetCharacterString)rowDesc[row].propValue;
                                    newVal.encoding = encodingType;
                                }

                                InjectToTop(rowDesc[e.RowIndex], rowDesc[e.RowIndex].propValue);

                                UpdateGridData(rowDesc[row]);
                            }
                        }
                        else
                        {
                            choice = (Enum)dataGridView1.Rows[e.RowIndex].Cells[3].Value;
                        }

                        // A new choice is written into the value, DefaultInit resets the value if
                        // it has one, and the children are cleared because they belonged to the
                        // previous member.
                        if ((rowDesc[row].eDesc.choiceField != null) && ((Enum)rowDesc[row].eDesc.choiceValue != choice))
                        {
                            rowDesc[row].eDesc.choiceValue = choice;
                            rowDesc[row].eDesc.choiceField.SetValue(rowDesc[row].propValue, rowDesc[row].eDesc.choiceValue);

                            MethodInfo methodInfo = rowDesc[row].propValue.GetType().GetMethod("DefaultInit");

                            if (methodInfo != null)
                            {
                                methodInfo.Invoke(rowDesc[e.RowIndex].propValue, new object[] { m_properties });
                            }

                            InjectToTop(rowDesc[row], rowDesc[row].propValue);
                            rowDesc[row].childData.Clear();
                            UpdateGridData(rowDesc[row]);
                        }
                    }
                }
                return;
            }
        }


        /// <summary>
        /// Formatting and preferred-size errors are suppressed, so a cell value of an unexpected
        /// type does not raise the grid's error dialog. Other error contexts keep the default
        /// behaviour.
        /// </summary>
        protected void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Context == DataGridViewDataErrorContexts.Formatting)
            {
                e.ThrowException = false;
            }

            if (e.Context == DataGridViewDataErrorContexts.PreferredSize)
            {
                e.ThrowException = false;
            }
        }


        protected void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Rows and columns are fitted to their content again after every resize.
        /// </summary>
        protected void dataGridView1_Resize(object sender, EventArgs e)
        {
            dataGridView1.AutoResizeRows();
            dataGridView1.AutoResizeColumns();
        }


        /// <summary>
        /// With noDataRead a 5 ms UI timer redraws after the current event has finished, so a
        /// caller inside a grid event does not rebuild rows the grid is still working on. Without
        /// it the background loop is started or woken, and because that loop runs one update at a
        /// time, requests never overlap.
        /// </summary>
        public virtual void UpdateOnlineOfflineDataDeferred(bool noDataRead)
        {
            if (noDataRead)
            { // in case no data is read, we don't want to load the thread down
                if (deferredTimer == null || !deferredTimer.Enabled)
                {
                    deferredTimer = new System.Windows.Forms.Timer();
                    deferredTimer.Interval = 5;

                    if (noDataRead)
                    {
                        deferredTimer.Tick += new EventHandler(deferredTimer_Tick_NoDataRead);
                    }
                    else
                    {
                        deferredTimer.Tick += new EventHandler(deferredTimer_Tick);
                    }
                }
                deferredTimer.Start();
            }
            else
            { // give the thread a chance to update; this will also avoid to parallel update runs
                // Cleared so a loop that has not exited yet keeps running.
                bQuitDeferredUpdateThread = false;
                // A stopped thread cannot be restarted, so a new one is created.
                if (deferredUpdateThread == null || deferredUpdateThread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    deferredUpdateThread = new Thread(new ThreadStart(DeferredUpdateThread));
                    deferredUpdateThread.Start();
                }
                else
                {
                    deferredUpdateThreadEvent.Set();
                }
            }
        }

        /// <summary>
        /// Does not block: the loop finishes its current pass, leaves the wait and exits.
        /// </summary>
        private void StopDeferredUpdateThread()
        {
            bQuitDeferredUpdateThread = true;
            deferredUpdateThreadEvent.Set();
        }

        /// <summary>
        /// Runs one update right away and then one per wake-up, off the UI thread, with a private
        /// ADS client that is disposed when the loop ends.
        /// </summary>
        private void DeferredUpdateThread()
        {
            TcAdsClient cl = new TcAdsClient();

            while (!bQuitDeferredUpdateThread)
            {
                UpdateOnlineOfflineData(false, cl);
                deferredUpdateThreadEvent.WaitOne(); // wait for next event
                // Wake-ups that arrive during an update leave the event set, so exactly one more
                // pass follows, however many arrived.
                deferredUpdateThreadEvent.Reset();
            }
            cl.Dispose();
        }

        /// <summary>
        /// Runs on a timer thread once a second while auto update is on. It only wakes the loop,
        /// and skips that while an update or a cell edit is in progress. Any exception stops the
        /// timer until it is recreated.
        /// </summary>
        protected virtual void updateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (updateTimer.Enabled)
                {
                    if (m_bInUpdateOnlineOfflineData == false && bCellEditActive == false)
                    {
                        deferredUpdateThreadEvent.Set();
                    }
                    else
                    {
                        Trace.WriteLine("AutoUpdate: Skip Update");
                    }
                }
            }
            catch (Exception)
            {
                updateTimer.AutoReset = false;
                updateTimer.Stop();
            }
        }


        /// <summary>
        /// Saving stops both auto update and the background loop.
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

                StopDeferredUpdateThread();
            }
        }

        /// <summary>
        /// Activation resets the cached property descriptions and starts a background update. If
        /// the menu item is checked and no timer is running, it also creates a new one-second
        /// repeating timer. Deactivation stops the loop. Exceptions are swallowed.
        /// </summary>
        public virtual void SetActivate(bool newActivateState)
        {
            if (inConsumeXml)
            {
                return;
            }

            try
            {
                if (newActivateState)
                {
                    PropertyDescriptions.ResetPropertyDescs();
                    UpdateOnlineOfflineDataDeferred(false); // update in thread
                    if (!updateTimer.Enabled && autoUpdateToolStripMenuItem.Checked)
                    {
                        updateTimer.AutoReset = false;
                        updateTimer.Stop();
                        updateTimer = new System.Timers.Timer();

                        updateTimer.Elapsed += new System.Timers.ElapsedEventHandler(updateTimer_Elapsed);
                        updateTimer.Interval = 1000;
                        updateTimer.AutoReset = true;
                        updateTimer.Start();
                    }
                }
                else
                {
                    StopDeferredUpdateThread();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles auto update. Turning it off stops the timer; turning it on replaces it with a
        /// new one-second repeating timer. The static bAutoUpdateActive follows the check mark.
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
                autoUpdateToolStripMenuItem.Checked = true;
                updateTimer.AutoReset = false;
                updateTimer.Stop();
                updateTimer = new System.Timers.Timer();

                updateTimer.Elapsed += new System.Timers.ElapsedEventHandler(updateTimer_Elapsed);
                updateTimer.Interval = 1000;
                updateTimer.AutoReset = true;
                bAutoUpdateActive = true;
                updateTimer.Start();
            }
        }

        /// <summary>
        /// Marks every extensible entry in the tree as expanded, recursing into children. The rows
        /// change on the next render.
        /// </summary>
        protected void ExpandAllNodes(List<PropertyGridEntry> props)
        {
            foreach (PropertyGridEntry gridEntry in props)
            {
                if (gridEntry.eDesc.isExtensible(objType))
                {
                    gridEntry.isExtended = true;
                    ExpandAllNodes(gridEntry.childData);
                }
            }
        }

        /// <summary>
        /// The reverse of ExpandAllNodes: every extensible entry at any depth is collapsed.
        /// </summary>
        protected void CollapseAllNodes(List<PropertyGridEntry> props)
        {
            foreach (PropertyGridEntry gridEntry in props)
            {
                if (gridEntry.eDesc.isExtensible(objType))
                {
                    gridEntry.isExtended = false;
                    CollapseAllNodes(gridEntry.childData);
                }
            }
        }
        /// <summary>
        /// Mono's grid inserts the cell given by dataGridView1[column, row] = cell instead of
        /// replacing the one there; the cell pushed aside is dropped, so a row keeps one cell a
        /// column. Pages that make a grid of their own hook it up too.
        /// </summary>
        protected void dataGridView1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Each added row gets its own handler on its cell collection. With four columns, a
            // cell placed at column 2 leaves five cells, and the cell at index 3 is removed.
            for (int i = e.RowIndex; i < e.RowIndex + e.RowCount; i++)
            {
                DataGridViewCellCollection cells = dataGridView1.Rows[i].Cells;
                cells.CollectionChanged += delegate(object o, CollectionChangeEventArgs c)
                {
                    if (cells.Count > dataGridView1.ColumnCount)
                    {
                        cells.RemoveAt(((DataGridViewCell)c.Element).ColumnIndex + 1);
                    }
                };
            }
        }

        /// <summary>
        /// Escape during an edit cancels it and returns true, so the form does not handle the key
        /// any further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                if (dataGridView1.IsCurrentCellInEditMode)
                {
                    dataGridView1.CancelEdit();
                    dataGridView1.EndEdit();
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Columns are added as Name, ID, Value, Type, giving the indices 0 to 3 that the rendering
        /// code and handlers use.
        /// </summary>
        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.PropName = new TwinCAT.BACnet.Controls.DataGridViewExtensibleColumn();
            this.PropId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewExtensibleColumn1 = new TwinCAT.BACnet.Controls.DataGridViewExtensibleColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PropName.DataPropertyName = "Name";
            this.PropName.FillWeight = 300F;
            this.PropName.HeaderText = "Name";
            this.PropName.MinimumWidth = 150;
            this.PropName.Name = "PropName";
            this.PropName.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.PropId.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.PropId.DataPropertyName = "Id";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.PropId.DefaultCellStyle = dataGridViewCellStyle1;
            this.PropId.HeaderText = "ID";
            this.PropId.Name = "PropId";
            this.PropId.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.PropId.Width = 20;
            this.PropValue.DataPropertyName = "Value";
            this.PropValue.FillWeight = 300F;
            this.PropValue.HeaderText = "Value";
            this.PropValue.MinimumWidth = 150;
            this.PropValue.Name = "PropValue";
            this.PropValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.PropType.DataPropertyName = "Type";
            this.PropType.FillWeight = 800F;
            this.PropType.HeaderText = "Type";
            this.PropType.MinimumWidth = 200;
            this.PropType.Name = "PropType";
            this.PropType.SortMode = DataGridViewColumnSortMode.Programmatic;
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
            this.dataGridViewExtensibleColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewExtensibleColumn1.DataPropertyName = "Name";
            this.dataGridViewExtensibleColumn1.HeaderText = "Name";
            this.dataGridViewExtensibleColumn1.Name = "dataGridViewExtensibleColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Id";
            this.dataGridViewTextBoxColumn1.HeaderText = "ID";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Value";
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Type";
            this.dataGridViewTextBoxColumn3.HeaderText = "Type";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowTemplate.Height = 18;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Size = new System.Drawing.Size(150, 150);
            this.dataGridView1.RowsAdded += new DataGridViewRowsAddedEventHandler(this.dataGridView1_RowsAdded);
            this.dataGridView1.TabIndex = 0;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.PropName,
            this.PropId,
            this.PropValue,
            this.PropType});
        }
    }

}
