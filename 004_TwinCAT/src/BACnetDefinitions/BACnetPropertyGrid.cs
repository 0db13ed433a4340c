/*
 * Represents editable BACnet properties as a tree of grid rows, turns text typed into the grid
 * back into BACnet values, and says which object types may be created or deleted at runtime.
 * PropertyGridEntry nodes hold a name, id, type string and value, link to their parent through
 * AddChildData, and render a row through their PropEntryDesc. ParseHelper.ParseBACnetDataString
 * first checks the display type, then the data type. Some branches call it again for nested
 * values, such as calendar entry to date range to date. A reflection-based overload handles
 * arrays, lists and structs through StructParser, and float parsing briefly switches the thread
 * culture to en-US.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.ComponentModel.Design;

namespace BACnetDefinitions
{
    /// <summary>
    /// One row in the property grid tree; a child is linked back to its parent only when
    /// AddChildData adds it, and the bEmptyId and bEventTime flags change what the Id column shows.
    /// </summary>
    public class PropertyGridEntry
    {
        #region Member Varables
        /// <summary>
        /// Null for a top-level row; GetTopLvlProperty follows these links upward until it finds a
        /// null.
        /// </summary>
        public PropertyGridEntry parent = null;
        public bool isExtended = false;
        public bool isInEditMode = false;
        /// <summary>
        /// Checked before bEventTime in the Id getter, so when both are set the Id column is empty.
        /// </summary>
        public bool bEmptyId=false;
        /// <summary>
        /// When set (and bEmptyId is not), Id shows eventTime.ToString(), so eventTime must be
        /// assigned first.
        /// </summary>
        public bool bEventTime=false;
        /// <summary>
        /// Formats the value in GetPropertyEntry, so it must be set before that call or the call
        /// fails on null.
        /// </summary>
        public PropEntryDesc eDesc=null;
        public BACnetDateTime eventTime = null;
        public String propName = null;
        public uint propId = 0;
        public String propType = null;
        public Object propValue = null;
        #endregion

        #region Constructors
        public PropertyGridEntry(string name, uint id, string type, Object value)
        {
            propName = name;
            propId = id;
            propType = type;
            propValue = value;
        }
        #endregion

        #region Member Functions
        /// <summary>
        /// Sets the child's parent to this node and appends it; the result is always true, and
        /// adding the same entry twice lists it twice.
        /// </summary>
        public bool AddChildData(PropertyGridEntry entry)
        {
            entry.parent = this;
            childData.Add(entry);
            return true;
        }

        /// <summary>
        /// Returns false only when pos is at or past the end; a negative pos reaches RemoveAt,
        /// which throws. The removed child keeps its parent link.
        /// </summary>
        public bool RemoveChildData(int pos)
        {
            if (pos >= childData.Count)
                return false;

            childData.RemoveAt(pos);
            return true;
        }

        /// <summary>
        /// Follows parent links to the root; a node without a parent returns itself.
        /// </summary>
        public PropertyGridEntry GetTopLvlProperty()
        {
            PropertyGridEntry pEntry = this;
            while (pEntry.parent != null)
                pEntry = pEntry.parent;
            return pEntry;
        }

        /// <summary>
        /// Searches only direct children, matching the name exactly and case-sensitively, and
        /// returns the first match or null.
        /// </summary>
        public PropertyGridEntry GetChildItem(string name)
        {
            foreach (PropertyGridEntry entry in childData)
            {
                if (entry.propName == name)
                    return entry;
            }
            return null;
        }

        /// <summary>
        /// Builds the four grid cells: name, Id text, the value formatted by eDesc for this object
        /// type with the sibling list as context, and the type string.
        /// </summary>
        public object[] GetPropertyEntry(UInt16 objType, List<PropertyGridEntry> props)
        {
            return new object[] { this.Name, this.Id, this.eDesc.BACnetTypeToString(propValue, objType, props), this.Type };
        }
        #endregion

        #region Properties
        public List<PropertyGridEntry> childData = new List<PropertyGridEntry>();
        public string Name
        {
            get { return propName; }
        }

        /// <summary>
        /// Picks the Id text in priority order: empty when bEmptyId, the event time when
        /// bEventTime, otherwise the numeric propId.
        /// </summary>
        public string Id
        {
            get 
            {
                if (bEmptyId)
                    return "";
                else
                {
                    if (bEventTime)
                        return eventTime.ToString();

                    else
                        return propId.ToString();
                }
            }
        }

        public string Type
        {
            get { return propType; }
        }

        public Object Value
        {
            get { return propValue; }
            set { propValue = value; }
        }
        #endregion

        #region hib
        /// <summary>
        /// Strips "DataType" and turns "Arr" into "[]", so DataTypeBACnetCalendarEntryArr becomes
        /// "BACnetCalendarEntry[]".
        /// </summary>
        public static string TypeName(BACnetDataTypes dataType)
        {
            return dataType.ToString().Replace("DataType", "").Replace("Arr", "[]");
        }


        #endregion
    }

    public class ParseHelper
    {
        /// <summary>
        /// Parses under en-US after turning commas into dots, so "1,5" and "1.5" both give 1.5. The
        /// caller's culture is restored on success and before the exception is rethrown. A grouped
        /// number such as "1,234.5" becomes "1.234.5" and fails.
        /// </summary>
        public static float ParseSingle(string s)
        {
            CultureInfo c = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            float result = 0;
            try
            {
                result = float.Parse(s.Replace(",", "."), System.Globalization.NumberStyles.Any);
            }
            catch (Exception ex)
            {
                Thread.CurrentThread.CurrentCulture = c;
                throw ex;
            }
            Thread.CurrentThread.CurrentCulture = c;
            return result;
        }

        /// <summary>
        /// Converts a one-based bracket index to zero-based: "[3]" is cut at the last ']' to "[3",
        /// cleaned to "3", and returns 2. Text without ']' makes Substring throw.
        /// </summary>
        public static int GetElementStringElem(string s) 
        {
            s = s.Substring(0, s.LastIndexOf("]")).Replace("[", "").Replace("]", "");
            return int.Parse(s) - 1;
        }

        /// <summary>
        /// Shows 0xff as the wildcard "*" and any other byte as at least two decimal digits, so 5
        /// becomes "05"; ParseByte reverses this.
        /// </summary>
        public static String GetByteString(byte b)
        {
            if (b == 0xff)
                return "*";
            else
                return String.Format("{0:00}", b);
        }

        /// <summary>
        /// Accepts "ff" or "*" as the wildcard 255; anything else must be a decimal byte, so "ff"
        /// is the only hex form understood.
        /// </summary>
        public static byte ParseByte(string s)
        {
            if (s == "ff" || s == "*")
                return (byte)0xff;
            else
                return byte.Parse(s);
        }

    
        /// <summary>
        /// Resolves both the data type and the display type from the descriptor for the given
        /// object type, then uses the shared parser.
        /// </summary>
        public static object ParseBACnetDataString(string s, PropEntryDesc eDesc, UInt16 objType)
        {
			return ParseBACnetDataString(s, eDesc.DataType(objType), eDesc.DispType(objType), objType);
        }

        public static object ParseBACnetDataString(string s, BACnetDataTypes dataType, UInt16 objType)
		{
			// The display type comes from the static table keyed by data type, so a data type must
			// have an entry there before it can be parsed this way.
			DisplayType dispType = PropEntryDesc.dispTypes[dataType];
			return ParseBACnetDataString(s, dataType, dispType, objType);
		}

        /// <summary>
        /// Checks in a fixed order: hex display returns the text unchanged, then the special event
        /// list, then spaces and braces are stripped, then the display-type branches, then the
        /// data-type branches. Null means no branch matched.
        /// </summary>
        private static object ParseBACnetDataString(string s, BACnetDataTypes dataType, DisplayType dispType, UInt16 objType)
        {
            if (dispType == DisplayType.DISPLAYTYPE_HEX)
                return s;



            // Only the form "*b<count>" is understood. It builds one special event holding count
            // time values. Any other text, or a failure such as a negative count, returns null.
            if (dataType == BACnetDataTypes.DataTypeBACnetSpecialEventList)
            {
                #region Special Event List
                try
                {
                    if (s.StartsWith("*b"))
                    {
                        s = s.Replace("*b", "");
                        int timeValueEntriesCount = int.Parse(s);
                        BACnetSpecialEventList result = new BACnetSpecialEventList();
                        result.entries = new BACnetSpecialEvent[1];
                        result.entries[0] = new BACnetSpecialEvent();
                        result.entries[0].DefaultInit(null);
                        result.entries[0].listOfTimeValues = new BACnetTimeValueList();
                        result.entries[0].listOfTimeValues.entries = new BACnetTimeValue[timeValueEntriesCount];
                        for (int i = 0; i < timeValueEntriesCount; i++)
                        {
                            result.entries[0].listOfTimeValues.entries[i] = new BACnetTimeValue();
                            result.entries[0].listOfTimeValues.entries[i].time = new BACnetTime();
                            result.entries[0].listOfTimeValues.entries[i].time.hour = 0xff;
                            result.entries[0].listOfTimeValues.entries[i].time.minute = 0xff;
                            result.entries[0].listOfTimeValues.entries[i].time.second = 0xff;
                            // Spreads the hundredths across 0..99 so the entries differ; with
                            // count 4 they are 0, 25, 50, 75, while hour, minute and second stay
                            // wildcards.
                            result.entries[0].listOfTimeValues.entries[i].time.hundredths = (byte)(i * 100 / timeValueEntriesCount);
                            result.entries[0].listOfTimeValues.entries[i].value.choice = BACnetValueChoice.EnumerationValue;
                            result.entries[0].listOfTimeValues.entries[i].value.enumerationValue.choice = EnumerationValueChoice.BACnetBinaryPV;
                            // Values alternate starting with active, so count 4 gives active,
                            // inactive, active, inactive.
                            if (i % 2 == 0)
                                result.entries[0].listOfTimeValues.entries[i].value.enumerationValue.binaryPv = BACnetBinaryPV.active;
                            else
                                result.entries[0].listOfTimeValues.entries[i].value.enumerationValue.binaryPv = BACnetBinaryPV.inactive;
                        }
                        return result;
                    }
                }
                catch (Exception) { }
                return null;
                #endregion
            }

            // Every branch below sees the text without spaces or braces, so "{ 0x0F }" arrives as
            // "0x0F".
            s = s.Replace(" ", "").Replace("{", "").Replace("}", "");
            if (dispType == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                #region Bit Field
                // Reads the text as hex with an optional "0x", so "0x0F" is 15, and returns its
                // four bytes in the platform's byte order.
                uint x = uint.Parse(s.Replace("0x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
                return BitConverter.GetBytes(x);

                #endregion
            }


            if (dispType == DisplayType.DISPLAYTYPE_OBJID)
            {
                #region Object Identifier
                BACnetObjectIdentifier objId;

                // "type:instance" puts the type in the upper 10 bits and the instance in the lower
                // 22, so "3:5" is 3 << 22 plus 5 = 12582917. More than one colon returns null.
                if (s.Contains(":"))
                {
                    string[] split = s.Split(':');
                    if (split.Length == 2)
                    {
                        UInt32 temp = 0;
                        if (UInt32.TryParse(split[0], out temp))
                        {
                            objId.objId = ((uint.Parse(split[1])) + (temp << 22));
                        }
                        else
                        { 
                            // A non-numeric type must match a BACnetObjectType name exactly, and
                            // only this path checks the instance range.
                            BACnetObjectType type = (BACnetObjectType)Enum.Parse(typeof(BACnetObjectType), split[0]);
                            if (UInt32.Parse(split[1]) < 4194303u) // check if it's a valid instance
                            {
                                objId.objId = ((uint.Parse(split[1])) + ((uint)type << 22));
                            }
                            else
                            {
                                throw new Exception("Object Instance-ID invalid.");
                            }
                        }
                    }
                    else
                        return null;
                }
                else
                {
                    // A bare number is an instance of the object type passed in by the caller.
                    objId.objId = (uint)((uint.Parse(s)) + (objType << 22));
                }
                return objId;
                #endregion
            }


            if (dispType == DisplayType.DISPLAYTYPE_ENUM)
            {
                #region Enum
                // Finds the enum type named after the data type without its "DataType" prefix in
                // this namespace, then matches names case-insensitively; no match returns null.
                Type type = Type.GetType("BACnetDefinitions." + dataType.ToString().Replace("DataType", ""));
                for (int i = 0; i < Enum.GetValues(type).Length; i++)
                {
                    if (s.ToLower() == Enum.GetNames(type)[i].ToLower())
                        return Enum.GetValues(type).GetValue(i);
                }
                return null;
                #endregion
            }


            if (dispType == DisplayType.DISPLAYTYPE_UINT)
            {
                #region UInt
                // The wildcard returns a boxed int 255 whatever the data type, so callers must
                // accept an int here even for byte or ushort properties.
                if (s == "ff" || s == "*")
                    return (int)0xff;
                if (dataType == BACnetDataTypes.DataTypeSignedInteger)
                    return int.Parse(s);
                if (dataType == BACnetDataTypes.DataTypeUInt16)
                    return ushort.Parse(s);
                if (dataType == BACnetDataTypes.DataTypeByte)
                    return byte.Parse(s);
                return uint.Parse(s);

                #endregion
            }


            if (dispType == DisplayType.DISPLAYTYPE_FLOAT)
            {
                #region Float / Double
                // Uses the same en-US culture swap and comma handling as ParseSingle, restoring
                // the culture on both paths.
                if (dataType == BACnetDataTypes.DataTypeDouble)
                {

                    //float/double number parsed with en-US culture
                    CultureInfo c = Thread.CurrentThread.CurrentCulture;
                    Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
                    double result = 0;
                    try
                    {
                        result = double.Parse(s.Replace(",", "."), System.Globalization.NumberStyles.Any);
                    }
                    catch (Exception ex)
                    {
                        Thread.CurrentThread.CurrentCulture = c;
                        throw ex;
                    }
                    Thread.CurrentThread.CurrentCulture = c;
                    return result;
                }
                return ParseSingle(s);
                #endregion
            }


            if (dispType == DisplayType.DISPLAYTYPE_HEXBYTES)
            {
                #region Hex Bytes
                // Reads pairs of hex digits after removing "0x", so "0A1B" gives { 0x0A, 0x1B };
                // an odd trailing digit is dropped, as in "0A1" giving { 0x0A }.
                s = s.Replace("0x", "");
                byte[] result = new byte[s.Length / 2];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = byte.Parse(s.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                return result;
                #endregion
            }

            if (dataType == BACnetDataTypes.DataTypeBACnetValue)
            {
                #region BACnetValue
                BACnetValue result = new BACnetValue();
                // Only booleans and active/inactive are understood, ignoring case; any other text
                // falls through to the final null.
                if (s.ToLower() == "true" || s.ToLower() == "false")
                {
                    result.choice = BACnetValueChoice.BoolValue;
                    result.boolValue = bool.Parse(s.ToLower());
                    return result;
                }
                else if (s.ToLower() == "active" || s.ToLower() == "inactive")
                {
                    result.choice = BACnetValueChoice.EnumerationValue;
                    result.enumerationValue.choice = EnumerationValueChoice.BACnetBinaryPV;
                    result.enumerationValue.binaryPv = (BACnetBinaryPV)Enum.Parse(typeof(BACnetBinaryPV), s, true);
                    return result;
                }
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetEthernetAddress)
            {
                #region BACnetEthernetAddress
                BACnetEthernetAddress result = new BACnetEthernetAddress();
                // Spaces were already removed, so colons or dashes separate the six hex groups in
                // practice. Any other count returns an address left at its defaults rather than
                // null.
                string[] split = s.Split(new char[] { ':', ' ', '-' });
                if (split.Length == 6)
                {
                    result.mac1 = byte.Parse(split[0], System.Globalization.NumberStyles.AllowHexSpecifier);
                    result.mac2 = byte.Parse(split[1], System.Globalization.NumberStyles.AllowHexSpecifier);
                    result.mac3 = byte.Parse(split[2], System.Globalization.NumberStyles.AllowHexSpecifier);
                    result.mac4 = byte.Parse(split[3], System.Globalization.NumberStyles.AllowHexSpecifier);
                    result.mac5 = byte.Parse(split[4], System.Globalization.NumberStyles.AllowHexSpecifier);
                    result.mac6 = byte.Parse(split[5], System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                return result;
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeIpEntry)
            {
                #region IpEntry
                IpEntry result = new IpEntry();
                // Needs four decimal octets; any other count returns a default entry, and an octet
                // above 255 throws.
                string[] split = s.Split(new char[] { '.' });
                if (split.Length == 4)
                {
                    result.ip1 = byte.Parse(split[0]);
                    result.ip2 = byte.Parse(split[1]);
                    result.ip3 = byte.Parse(split[2]);
                    result.ip4 = byte.Parse(split[3]);
                }
                return result;
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeMaskEntry)
            {
                #region MaskEntry
                // Same rules as the IP entry: four decimal parts, otherwise a default mask.
                MaskEntry result = new MaskEntry();
                string[] split = s.Split(new char[] { '.' });
                if (split.Length == 4)
                {
                    result.mask1 = byte.Parse(split[0]);
                    result.mask2 = byte.Parse(split[1]);
                    result.mask3 = byte.Parse(split[2]);
                    result.mask4 = byte.Parse(split[3]);
                }
                return result;
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetCalendarEntry)
            {
                #region BACnetCalendarEntry
                BACnetCalendarEntry cEntry = new BACnetCalendarEntry();
                // The separator picks the variant: a dash means a date range and is checked first,
                // a semicolon means week-n-day, anything else is a single date.
                if (s.Contains("-"))
                {
                    cEntry.choice = BACnetCalendarEntryChoice.dateRange;
                    cEntry.dateRange = (BACnetDateRange)ParseBACnetDataString(s, BACnetDataTypes.DataTypeBACnetDateRange, objType);
                }
                else if (s.Contains(";"))
                {
                    cEntry.choice = BACnetCalendarEntryChoice.weekNDay;
                    cEntry.weekNDay = (BACnetWeekNDay)ParseBACnetDataString(s, BACnetDataTypes.DataTypeBACnetWeekNDay, objType);
                }
                else
                {
                    cEntry.choice = BACnetCalendarEntryChoice.date;
                    cEntry.date = (BACnetDate)ParseBACnetDataString(s, BACnetDataTypes.DataTypeBACnetDate, objType);
                }
                return cEntry;
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetCalendarEntryArr)
            {
                #region BACnetCalendarEntryArr
                // ArraySlit splits the text into entries, and each entry is parsed on its own
                // through the calendar-entry branch.
                string[] calEntryStrs = BACnetExtensionCtrl.ExtentionHelper.StructParser.ArraySlit(s);
                BACnetCalendarEntry[] calEntrys = new BACnetCalendarEntry[calEntryStrs.Length];
                for (int i = 0; i < calEntryStrs.Length; i++)
                {
                    calEntrys[i] = (BACnetCalendarEntry)ParseBACnetDataString(calEntryStrs[i], BACnetDataTypes.DataTypeBACnetCalendarEntry, objType);
                }
                return calEntrys;
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDateRange)
            {
                #region BACnetDateRange
                // Exactly one dash is allowed, and each side is parsed as a date, so dates inside
                // a range can't use dashes.
                string[] values = s.Split(new char[] { '-' });
                if (values.Length != 2)
                    throw new Exception("Error parsing date range");
                return new BACnetDateRange
                {
                    startDate = (BACnetDate)ParseBACnetDataString(values[0], BACnetDataTypes.DataTypeBACnetDate, objType),
                    endDate = (BACnetDate)ParseBACnetDataString(values[1], BACnetDataTypes.DataTypeBACnetDate, objType)
                };
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetTime)
            {
                #region BACnetTime
                // Strips outer parentheses and splits on ':' and '.'. Hour and minute are
                // required, while second and hundredths keep their defaults when absent, so
                // "12:30" sets only hour 12 and minute 30.
                s = s.TrimStart(new char[] { '(' });
                s = s.TrimEnd(new char[] { ')' });
                string[] values = s.Split(new char[] { ':', '.' });
                BACnetTime time = new BACnetTime();
                time.hour = ParseByte(values[0]);
                time.minute = ParseByte(values[1]);
                if (values.Length > 2)
                    time.second = ParseByte(values[2]);
                if (values.Length > 3)
                    time.hundredths = ParseByte(values[3]);
                return time;
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetWeekNDay)
            {
                #region BACnetWeekNDay
                // Expects "(day;week;month)" with wildcards allowed; fewer than three parts throws
                // an index error.
                s = s.TrimStart(new char[] { '(' });
                s = s.TrimEnd(new char[] { ')' });
                string[] split = s.Split(new char[] { ';' });
                return new BACnetWeekNDay { dayOfWeek = ParseByte(split[0]), weekOfMonth = ParseByte(split[1]), month = ParseByte(split[2]) };
                #endregion
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDate)
            {
                #region BACnetDate

                // Expects day.month[.year[.dayOfWeek]], with trailing separators trimmed first; a
                // missing year is stored as the wildcard 255.
                s = s.TrimEnd(new char[] { ':', '.' });
                string[] values = s.Split(new char[] { ':', '.' });
                BACnetDate date = new BACnetDate();
                date.day = ParseByte(values[0]);
                date.month = ParseByte(values[1]);
                if (values.Length > 2)
                {
                    //hack for year ff till dll fixed
                    UInt16 temp = 0;
                    if (values[2] == "ff" || values[2] == "*")
                        temp = 0xff;
                    else
                        temp = UInt16.Parse(values[2]);

                    // Values above 255 are treated as full years and stored with 1900 subtracted,
                    // while smaller values are taken as already offset.
                    if (temp > 255)
                        date.year = (byte)(temp - 1900);
                    else
                        date.year = (byte)(temp);
                }
                else
                    date.year = 0xff;
                // An explicit fourth field wins. Otherwise the weekday comes from DateTime only
                // when day, month and year are all concrete, using .NET numbering where Sunday is
                // 0; an impossible date falls back to 255.
                if (values.Length > 3)
                    date.dayOfWeek = ParseByte(values[3]);
                else
                    if (date.day != 0xff && date.month != 0xff && date.year != 0xff)
                    {
                        try
                        {
                            DateTime dtDate = new DateTime(date.year + 1900, date.month, date.day);
                            date.dayOfWeek = (byte)dtDate.DayOfWeek;
                        }
                        catch (Exception)
                        {
                            date.dayOfWeek = 0xFF;
                        }
                    }
                    else
                        date.dayOfWeek = 0xFF;
                return date;
                #endregion
            }

            return null;
        }


        /// <summary>
        /// Uses reflection driven by the descriptor. Arrays are updated in place in o, one element
        /// per split part, so o must already hold at least that many elements. Lists get a new
        /// wrapper object with a new element array. Anything else goes to StructParser as a whole.
        /// </summary>
        public static object ParseBACnetDataString(PropEntryDesc eDesc, UInt16 objType, string s, object o)
        {
            if (eDesc.isArray(objType))
            {
                Type rType = eDesc.GetDotNetType(objType);
                FieldInfo[] fields = rType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                Array result = (Array)o;
                string[] split = BACnetExtensionCtrl.ExtentionHelper.StructParser.ArraySlit(s);
                for (int i = 0; i < split.Length; i++)
                {
                    // Each element's current value is passed to StringToStruct so fields not named
                    // in the text keep what they had.
                    object temp = result.GetValue(i);
                    result.SetValue(BACnetExtensionCtrl.ExtentionHelper.StructParser.StringToStruct(temp.GetType(), split[i], temp), i);
                }
                return o;
            }
            else if (eDesc.isList(objType))
            {
                Type rType = eDesc.GetDotNetType(objType);
                FieldInfo[] fields = rType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                Object rObj = Activator.CreateInstance(rType);
                string[] split = BACnetExtensionCtrl.ExtentionHelper.StructParser.ArraySlit(s);
                Array result = Array.CreateInstance(eDesc.GetListType(objType), split.Length);
                for (int i = 0; i < split.Length; i++)
                {
                    Object obj = null;
                    // Strings have no parameterless constructor for Activator, so an empty string
                    // seeds string elements.
                    if (eDesc.GetListType(objType) == typeof(string))
                        obj = "";
                    else
                        obj = Activator.CreateInstance(eDesc.GetListType(objType));
                    result.SetValue(BACnetExtensionCtrl.ExtentionHelper.StructParser.StringToStruct(eDesc.GetListType(objType), split[i], obj), i);
                }
                // The new array is stored in the first field GetFields returns on the wrapper
                // type.
                fields[0].SetValue(rObj, result);
                return rObj;
            }
            else
            {
                return BACnetExtensionCtrl.ExtentionHelper.StructParser.StringToStruct(eDesc.GetDotNetType(objType), s, o);
            }

        }
    }

    /// <summary>
    /// Device, Loop and Program objects are excluded from both runtime creation and deletion; every
    /// other object type is allowed.
    /// </summary>
    public class ObjectTypeInfo
    {
        public static bool isDynCreateable(BACnetObjectType objType)
        {
            switch (objType)
            {
                case BACnetObjectType.Device:
                case BACnetObjectType.Loop:
                case BACnetObjectType.Program:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Uses the same three excluded types as isDynCreateable, so a type that can be created at
        /// runtime can also be deleted.
        /// </summary>
        public static bool isDynDeleteable(BACnetObjectType objType)
        {
            switch (objType)
            {
                case BACnetObjectType.Device:
                case BACnetObjectType.Loop:
                case BACnetObjectType.Program:
                    return false;
                default:
                    return true;
            }
        }
    }
}
