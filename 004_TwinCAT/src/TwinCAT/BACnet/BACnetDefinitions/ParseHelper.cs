/*
 * Turns text typed for BACnet property values into the structs, enums, numbers or byte arrays that
 * represent them, and formats single bytes back to text. Callers enter through the public
 * ParseBACnetDataString overloads. The overload that takes a PropEntryDesc and the current value
 * handles fallback strings, arrays, lists, bit fields and BACnetValue itself, and hands every
 * other type to StructParser.StringToStruct. The overloads that take a string and a data type work
 * out a display type and call the private dispatcher, which checks composite data types first,
 * then display types, then more data types, and recurses for the parts of composite values. The
 * float helpers briefly change the current thread's culture, so that culture is shared state which
 * they put back on both the success path and the failure path.
 */
using System;
using System.Text;
using System.Globalization;
using System.Threading;
using System.Reflection;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Converts string representations of BACnet data to the corresponding BACnet data structures
    /// </summary>
    public class ParseHelper
    {
        /// <summary>
        /// Parses with the thread culture set to en-US and every comma turned into a dot, so "1,5"
        /// and "1.5" both give 1.5. Because commas are always rewritten, a comma is always read as
        /// the decimal separator. NumberStyles.Any also allows a sign, an exponent and whitespace
        /// around the number.
        /// </summary>
        public static float ParseSingle(string s)
        {
            // The caller's culture is saved first so it can be restored on both exits; float.Parse
            // without a provider reads the thread culture, which is why the switch is needed at
            // all.
            CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
	        float result = 0; 
	        try
	        {
		        // A null s throws from Replace inside the try, so even that error passes through
		        // the culture restore before it leaves.
		        result = float.Parse(s.Replace(",", "."), System.Globalization.NumberStyles.Any);
	        }
	        catch(Exception ex)
	        {
		        // The culture is put back before rethrowing, so a failed parse does not leave the
		        // thread in en-US.
		        Thread.CurrentThread.CurrentCulture = oldCulture;
		        throw ex;
	        }
	        Thread.CurrentThread.CurrentCulture = oldCulture;

            return result;
        }

        /// <summary>
        /// Same steps as ParseSingle but yields a double; the double case of the FLOAT display type
        /// below repeats these steps inline.
        /// </summary>
        public static double ParseDouble(string s)
        {
            CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            double result = 0;
            try
            {
                result = double.Parse(s.Replace(",", "."), System.Globalization.NumberStyles.Any);
            }
            catch (Exception ex)
            {
                Thread.CurrentThread.CurrentCulture = oldCulture;
                throw ex;
            }
            Thread.CurrentThread.CurrentCulture = oldCulture;

            return result;
        }

        /// <summary>
        /// Reads a one-based index written in brackets and returns it zero-based: the text up to
        /// the last "]" is kept and every bracket is removed, so "[3]" gives 2 and "[1][2]" gives
        /// "12" minus one, that is 11. Text before the "[" stays in and makes int.Parse fail, and a
        /// string with no "]" makes LastIndexOf return -1, so Substring throws.
        /// </summary>
        public static int GetElementStringElem(string s)
        {
            s = s.Substring(0, s.LastIndexOf("]")).Replace("[", "").Replace("]", "");
            return int.Parse(s) - 1;
        }

        /// <summary>
        /// Returns a string representation of a byte. 0xFF is converted to a "*" as used by BACnet
        /// </summary>
        /// <param name="b">The byte</param>
        /// <returns>The string</returns>
        public static string GetByteString(byte b)
        {
            // 0xFF is the unspecified value and is written as "*"; ParseByte reads "*" back as
            // 0xFF.
            if (b == 0xFF)
            {
                return "*";
            }
            else
            {
                // The "00" format pads to at least two digits, so 5 gives "05" and 123 stays
                // "123".
                return string.Format("{0:00}", b);
            }
        }

        /// <summary>
        /// Parses a byte from a string. Accepts single letter "*" and "ff" to define a 0xFF byte as these are commonly used to 
        /// indicate unspecified fields.
        /// </summary>
        /// <param name="s">The string to parse</param>
        /// <returns>The parsed byte</returns>
        public static byte ParseByte(string s)
        {
            // Only lowercase "ff" and "*" are special; "FF" goes to byte.Parse, which reads
            // decimal digits only and throws, while "255" also yields 0xFF through byte.Parse.
            if (s == "ff" || s == "*")
            {
                return 0xFF;
            }
            else
            {
                return byte.Parse(s);
            }
        }

        /// <summary>
        /// Parses the value attached as a string to the PropEntryDesc to a generic object representing the BACnetData structure
        /// </summary>
        /// <param name="s">The value as a string (e.g. "Monday" for a DailyScheduleList)</param>
        /// <param name="eDesc">The PropEntryDesc which also holds the data type for the property</param>
        /// <param name="objType">The object type to identify the property with</param>
        /// <returns>An object (struct) which represents the BACnetData structure</returns>
        public static object ParseBACnetDataString(string s, PropEntryDesc eDesc, ushort objType)
        {
            // Both the data type and the display type are looked up on the descriptor for the
            // given object type before the private dispatcher runs.
            return ParseBACnetDataString(s, eDesc.DataType(objType), eDesc.DispType(objType), objType);
        }

        /// <summary>
        /// Parses the value attached as a string to a generic object representing the BACnetData structure
        /// </summary>
        /// <param name="s">The value as a string (e.g. "Monday" for a DailyScheduleList)</param>
        /// <param name="dataType">The data type identifier of the property</param>
        /// <param name="objType">the object type to identify the property with</param>
        /// <returns>An object (struct) which represents the BACnetData structure</returns>
        public static object ParseBACnetDataString(string s, BACnetDataTypes dataType, ushort objType)
        {
            //get display type by using default value of property entry datatype (will not be used for most display types)
            DisplayType dispType = PropEntryDesc.dispTypes[dataType];
            // The display type comes from the static default table in PropEntryDesc, keyed only by
            // data type, because no descriptor is available here.
            return ParseBACnetDataString(s, dataType, dispType, objType);
        }

        /// <summary>
        /// Parses the value attached as a string to a generic object representing the BACnetData structure
        /// </summary>
        /// <param name="s">The value as a string (e.g. "Monday" for a DailyScheduleList)</param>
        /// <param name="dataType">The data type identifier of the property</param>
        /// <param name="dispType">the display type of the property</param>
        /// <param name="objType">the object type to identify the property with</param>
        /// <returns>An object (struct) which represents the BACnetData structure</returns>
        private static object ParseBACnetDataString(string s, BACnetDataTypes dataType, DisplayType dispType, ushort objType)
        {
            // The fallback display type gives null here; the overload that takes the current value
            // handles it first and returns the raw string instead.
            if (dispType == DisplayType.DISPLAYTYPE_FALLBACK)
            {
                return null;
            }
            else if (dataType == BACnetDataTypes.DataTypeBool)
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws
                // FormatException for anything else.
                return bool.Parse(s);
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetSpecialEventList)
            {
                // A value still wrapped in braces is not parsed and gives null; composite branches
                // check this before the general brace removal further down.
                if (s.StartsWith("{") && s.EndsWith("}"))
                    return null;
                // Any exception thrown inside this try, including one from a nested parse, is
                // caught, and the branch then returns null.
                try
                {
                    //provide structure for 'number of entries'
                    if (s.StartsWith("*b"))
                    {
                        // "*b" followed by a count, for example "*b4", builds a placeholder list
                        // instead of parsing entries; a count that is not a number throws and ends
                        // in null.
                        s = s.Replace("*b", "");

                        int numOfElems = int.Parse(s);

                        BACnetSpecialEventList coverablePeList = new BACnetSpecialEventList();
                        coverablePeList.entries = new BACnetSpecialEvent[1];
                        coverablePeList.entries[0] = new BACnetSpecialEvent();
                        // DefaultInit runs before the time-value list is replaced, so the event's
                        // other fields keep whatever DefaultInit sets.
                        coverablePeList.entries[0].DefaultInit(null);
                        coverablePeList.entries[0].listOfTimeValues = new BACnetTimeValueList();
                        // A count of 0 gives an empty entry array; a negative count throws on
                        // array creation, which is caught and gives null.
                        coverablePeList.entries[0].listOfTimeValues.entries = new BACnetTimeValue[numOfElems];
                        //init all fields with dummy data
                        for (int i = 0; i < numOfElems; i++)
                        {
                            coverablePeList.entries[0].listOfTimeValues.entries[i] = new BACnetTimeValue();
                            coverablePeList.entries[0].listOfTimeValues.entries[i].time = new BACnetTime();
                            // Hour, minute and second are all 0xFF (unspecified), so only the
                            // hundredths field tells the placeholder entries apart.
                            coverablePeList.entries[0].listOfTimeValues.entries[i].time.hour = 0xFF;
                            coverablePeList.entries[0].listOfTimeValues.entries[i].time.minute = 0xFF;
                            coverablePeList.entries[0].listOfTimeValues.entries[i].time.second = 0xFF;
                            // Integer division spreads hundredths evenly: with 4 entries they are
                            // 0, 25, 50 and 75.
                            coverablePeList.entries[0].listOfTimeValues.entries[i].time.hundredths = (byte)(100 * i / numOfElems);

                            coverablePeList.entries[0].listOfTimeValues.entries[i].value.choice = BACnetValueChoice.EnumerationValue;
                            coverablePeList.entries[0].listOfTimeValues.entries[i].value.enumerationValue.choice = EnumerationValueChoice.BACnetBinaryPV;

                            // Values alternate, starting with active at index 0, so 4 entries give
                            // active, inactive, active, inactive.
                            if (i % 2 == 0)
                                coverablePeList.entries[0].listOfTimeValues.entries[i].value.enumerationValue.binaryPv = BACnetBinaryPV.active;
                            else
                                coverablePeList.entries[0].listOfTimeValues.entries[i].value.enumerationValue.binaryPv = BACnetBinaryPV.inactive;

                        }

                        return coverablePeList;
                    }


                    // Events are separated by ';' and each one must be
                    // "objectIdentifier=timeValueList". Because the text is split on ';' first,
                    // the time-value part of each event must separate its items with spaces, and a
                    // trailing ';' leaves an empty segment that throws and ends in null.
                    BACnetSpecialEventList list = new BACnetSpecialEventList();
                    foreach (string specialEvents in s.Split(';'))
                    {
                        string[] tokens = specialEvents.Split('=');
                        if (tokens.Length != 2)
                            throw new Exception("Invalid BACnetSpecialEventList Format.");
                        //parse first part (BACnetDeviceObjectPropertyReference)
                        BACnetObjectIdentifier objID = (BACnetObjectIdentifier)ParseBACnetDataString(tokens[0], BACnetDataTypes.DataTypeBACnetObjectIdentifier, objType);
                        //parse second part (BACnetTimeValueList)
                        BACnetTimeValueList tvl = (BACnetTimeValueList)ParseBACnetDataString(tokens[1], BACnetDataTypes.DataTypeBACnetTimeValueList, objType);

                        // Each parsed event is appended through AddBACnetSpecialEvent in the order
                        // the segments appear.
                        list.AddBACnetSpecialEvent(new BACnetSpecialEvent(objID, 1, tvl));
                    }

                    return list;
                }
                catch (Exception ex)
                {

                }

                return null;

            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDailyScheduleList)
            {
                if (s.StartsWith("{") && s.EndsWith("}"))
                    return null;
                try
                {
                    // All seven days are created as empty lists first, so days that are not named
                    // in the text stay empty rather than null; index 0 is Monday and index 6 is
                    // Sunday.
                    BACnetDailyScheduleList dailyScheduleList = new BACnetDailyScheduleList();
                    dailyScheduleList.days = new BACnetTimeValueList[7];
                    for (int i = 0; i < 7; i++)
                        dailyScheduleList.days[i] = new BACnetTimeValueList();

                    // Day segments are split on ';' and blank segments are skipped, so a trailing
                    // ';' is allowed. Each segment's time-value list must therefore use spaces, as
                    // in "mo-fr=08:00 active 17:00 inactive".
                    foreach (string daysTmp in s.Split(';'))
                    {
                        if (daysTmp.Trim().Length == 0)
                            continue;
                        string[] tokens = daysTmp.Split('=');
                        
                        if (tokens.Length != 2)
                            throw new Exception("Invalid DailyScheduleList Format.");
                        // The day key is trimmed and compared in lower case below, so " MO "
                        // matches "mo". A later segment for the same day replaces an earlier one.
                        tokens[0] = tokens[0].Trim();
                        //parse the day
                        //parse second part (DailyScheduleList)
                        BACnetTimeValueList tvl = (BACnetTimeValueList)ParseBACnetDataString(tokens[1], BACnetDataTypes.DataTypeBACnetTimeValueList, objType);

                        switch (tokens[0].ToLower())
                        {
                            case "mo":
                                dailyScheduleList.days[0] = tvl;
                                break;
                            case "tu":
                                dailyScheduleList.days[1] = tvl;
                                break;
                            case "we":
                                dailyScheduleList.days[2] = tvl;
                                break;
                            case "th":
                                dailyScheduleList.days[3] = tvl;
                                break;
                            case "fr":
                                dailyScheduleList.days[4] = tvl;
                                break;
                            case "sa":
                                dailyScheduleList.days[5] = tvl;
                                break;
                            case "su":
                                dailyScheduleList.days[6] = tvl;
                                break;
                            case "mo-fr":
                                // The enum's numeric values are used directly as indices into
                                // days, and the single parsed list is stored into each day of the
                                // range.
                                for (BACnetDaysOfWeek dow = BACnetDaysOfWeek.Monday; dow <= BACnetDaysOfWeek.Friday; dow++)
                                {
                                    dailyScheduleList.days[(int)dow] = tvl;
                                }
                                break;
                            case "sa-su":
                                for (BACnetDaysOfWeek dow = BACnetDaysOfWeek.Saturday; dow <= BACnetDaysOfWeek.Sunday; dow++)
                                {
                                    dailyScheduleList.days[(int)dow] = tvl;
                                }
                                break;
                            case "mo-su":
                                for (BACnetDaysOfWeek dow = BACnetDaysOfWeek.Monday; dow <= BACnetDaysOfWeek.Sunday; dow++)
                                {
                                    dailyScheduleList.days[(int)dow] = tvl;
                                }
                                break;
                            default:
                                // This day-specific message never reaches the caller, because the
                                // catch below replaces every error in this branch with one generic
                                // message.
                                throw new Exception("Invalid DailyScheduleList day specifier ("+tokens[0]+").");
                        }
                    }

                    return dailyScheduleList;
                }
                catch (Exception ex)
                {
                    // Every failure in this branch, such as a missing '=', an unknown day or a bad
                    // time, ends up as this single exception.
                    throw new Exception("Invalid DailyScheduleList format.");                
                }
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetTimeValueList)
            {

                //split up the rest of the path
                if (s.StartsWith("{") && s.EndsWith("}"))
                    return null;
                // A trailing ';' is dropped, and the text is then split on both ';' and ' ', so
                // tokens alternate between a time and a value, as in "08:00 active 17:00
                // inactive", which gives two entries.
                s = s.TrimEnd(';');
                string[] tokens = s.Split(';', ' ');

                BACnetTimeValueList bacnetTimeValue = new BACnetTimeValueList();
                // With an odd token count the array holds half the tokens rounded down, and the
                // loop then reads past the last token: 3 tokens give 1 entry, and tokens[3] throws
                // IndexOutOfRangeException. Double spaces produce empty tokens that break the
                // pairing.
                bacnetTimeValue.entries = new BACnetTimeValue[tokens.Length / 2];
                for (int i = 0; i < tokens.Length; i += 2)
                {
                    BACnetTimeValue xValue = new BACnetTimeValue();
                    // Each time token is parsed by the BACnetTime branch, so a time such as
                    // "08:00" sets hour 8 and minute 0, and "*" marks a field unspecified.
                    xValue.time = (BACnetTime)ParseBACnetDataString(tokens[i], BACnetDataTypes.DataTypeBACnetTime, objType);
                    // The value goes through the public overload with a temporary BACnetValue
                    // descriptor and no current value, so its guessing rules apply: "active"
                    // becomes a binary value, "21.5" a real value and "5" an unsigned value.
                    xValue.value = (BACnetValue)ParseBACnetDataString(new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetValue, BACnetPropertyIdentifier.All), objType, tokens[i + 1], null);
                    bacnetTimeValue.entries[i / 2] = xValue;
                }
                return bacnetTimeValue;

            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDateTime)
            {
                if (s.StartsWith("{") && s.EndsWith("}"))
                    return null;
                // A date and a time are separated by one space. Any other token count does not
                // return here but continues into the general handling below.
                string[] tokens = s.Split(' ');

                if (tokens.Length == 2)
                {
                    return new BACnetDateTime(
                        (BACnetDate)ParseBACnetDataString(tokens[0], BACnetDataTypes.DataTypeBACnetDate, objType),
                        (BACnetTime)ParseBACnetDataString(tokens[1], BACnetDataTypes.DataTypeBACnetTime, objType)
                        );
                }
            }

            // From here on, every space and brace is removed from the whole string, so later
            // branches see "{1;2}" as "1;2" and "08 : 00" as "08:00".
            s = s.Replace(" ", "").Replace("{", "").Replace("}", "");

            if (dispType == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                try
                {
                    // An empty string, or one with ';' (the list-of-names form handled by the
                    // other overload), gives null.
                    if (s == "" || s.Contains(";"))
                    {
                        return null;
                    }
                    else
                    {
                        // The text, with every "0x" removed, is read as hexadecimal into a 32-bit
                        // value, and BitConverter returns its four bytes in the machine's byte
                        // order. On a little-endian machine "0x12" gives 12 00 00 00, and any
                        // parse error gives null.
                        uint n = uint.Parse(s.Replace("0x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
                        return System.BitConverter.GetBytes(n);

                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else if (dispType == DisplayType.DISPLAYTYPE_OBJID)
            {
                // An object identifier packs the object type above bit 22 and the instance into
                // the low 22 bits.
                BACnetObjectIdentifier objID;

                // Either ':' or '_' may separate type and instance; any other number of parts
                // gives null.
                if (s.Contains(":") || s.Contains("_"))
                {
                    string[] tokens = s.Split(':', '_');
                    if (tokens.Length == 2)
                    {
                        UInt32 zzz = 0;
                        if (UInt32.TryParse(tokens[0], out zzz))
                        {
                            // A numeric type is shifted into place: "2:5" gives 5 + (2 << 22) =
                            // 8388613.
                            objID.objId = UInt32.Parse(tokens[1]) + (zzz << 22);
                        }
                        else
                        {
                            // A type given by name must match a BACnetObjectType member exactly,
                            // because Enum.Parse is called here without ignoring case.
                            BACnetObjectType objType2 = (BACnetObjectType)Enum.Parse(typeof(BACnetObjectType), tokens[0]);
                            // On this path the instance may not exceed 4194303, the largest 22-bit
                            // number.
                            if (UInt32.Parse(tokens[1]) <= 4194303)
                            {
                                objID.objId = UInt32.Parse(tokens[1]) + ((UInt32)objType2 << 22);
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
                else if (s.ToLower().Contains("undefined"))
                {
                    // "undefined" anywhere in the text, in any letter case, gives type 0 with an
                    // instance of all ones in the 22 bits.
                    objID.objId = 4194303;
                }
                else
                {
                    // A bare instance number takes its type from the caller's objType: with
                    // objType 3, "7" gives 7 + (3 << 22) = 12582919.
                    objID.objId = (UInt32)(UInt32.Parse(s) + (objType << 22));
                }
                return objID;
            }
            else if (dispType == DisplayType.DISPLAYTYPE_ENUM)
            {
                // The enum type is found by name: "DataType" is removed from the data type name
                // and the namespace prefix is added, so DataTypeBACnetPropertyIdentifier maps to
                // BACnetPropertyIdentifier. If no such type exists, GetType returns null and
                // Enum.GetValues throws.
                Type enumType = Type.GetType("TwinCAT.BACnet.BACnetDefinitions." + dataType.ToString().Replace("DataType", ""));
                for (int i = 0; i < Enum.GetValues(enumType).Length; i++)
                {
                    //make this case insensitive
                    if (s.ToLower() == Enum.GetNames(enumType)[i].ToLower())
                    {
                        return Enum.GetValues(enumType).GetValue(i);
                    }
                }
            }
            else if (dispType == DisplayType.DISPLAYTYPE_UINT)
            {
                // "ff" and "*" give 255 boxed as an int, whatever the data type.
                if (s == "ff" || s == "*")
                {
                    return 0xFF;
                }
                // The boxed result type follows the data type: int for signed integers, UInt16 or
                // byte for those types, and uint for every other type. Callers must unbox to the
                // matching type, and a negative number for an unsigned type throws
                // OverflowException.
                if (dataType == BACnetDataTypes.DataTypeSignedInteger)
                {
                    return int.Parse(s);
                }
                if (dataType == BACnetDataTypes.DataTypeUInt16)
                {
                    return UInt16.Parse(s);
                }
                else if (dataType == BACnetDataTypes.DataTypeByte)
                {
                    return byte.Parse(s);
                }
                return uint.Parse(s);

            }
            else if (dispType == DisplayType.DISPLAYTYPE_FLOAT)
            {
                // The double path repeats the culture switch of ParseDouble inline. All other
                // types with the float display type get a boxed float from ParseSingle, which the
                // real-value case of BACnetValue below casts back to float.
                if (dataType == BACnetDataTypes.DataTypeDouble)
                {
                    CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
	                double result = 0; 
	                try
	                {
		                result = double.Parse(s.Replace(",", "."), System.Globalization.NumberStyles.Any);
	                }
	                catch(Exception ex)
	                {
		                Thread.CurrentThread.CurrentCulture = oldCulture;
		                throw ex;
	                }
	                Thread.CurrentThread.CurrentCulture = oldCulture;
                    return result;
                }
                else
                {
                    return ParseSingle(s);                  
                }
            }
            else if (dispType == DisplayType.DISPLAYTYPE_HEXBYTES)
            {

                // Every "0x" is removed; because spaces were stripped earlier, "0x01 0x02" reaches
                // XmlHelper.StringToByteArr as "0102".
                s = s.Replace("0x", "");
                return ExtensionHelper.XmlHelper.StringToByteArr(s);

            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetEthernetAddress)
            {
                BACnetEthernetAddress theAddress = new BACnetEthernetAddress();
                // Exactly six parts are required, separated by ':' or '-' (spaces are already
                // gone), each being hex digits with no "0x". Any other count returns the address
                // with its fields at their initial values, without raising an error.
                string[] tokens = s.Split(':', ' ', '-');
                if (tokens.Length == 6)
                {
                    theAddress.mac1 = byte.Parse(tokens[0], System.Globalization.NumberStyles.AllowHexSpecifier);
                    theAddress.mac2 = byte.Parse(tokens[1], System.Globalization.NumberStyles.AllowHexSpecifier);
                    theAddress.mac3 = byte.Parse(tokens[2], System.Globalization.NumberStyles.AllowHexSpecifier);
                    theAddress.mac4 = byte.Parse(tokens[3], System.Globalization.NumberStyles.AllowHexSpecifier);
                    theAddress.mac5 = byte.Parse(tokens[4], System.Globalization.NumberStyles.AllowHexSpecifier);
                    theAddress.mac6 = byte.Parse(tokens[5], System.Globalization.NumberStyles.AllowHexSpecifier);                
                }

                return theAddress;
            }
            else if (dataType == BACnetDataTypes.DataTypeIpEntry)
            {
                IpEntry entry = new IpEntry();
                // Four dot-separated decimal parts are required, each 0 to 255 (a larger value
                // throws OverflowException). Any other count returns an entry with its fields at
                // their initial values.
                string[] tokens = s.Split('.');
                if (tokens.Length == 4)
                {
                    entry.ip1 = Byte.Parse(tokens[0]);
                    entry.ip2 = Byte.Parse(tokens[1]);
                    entry.ip3 = Byte.Parse(tokens[2]);
                    entry.ip4 = Byte.Parse(tokens[3]);
                }

                return entry;
            }
            else if (dataType == BACnetDataTypes.DataTypeMaskEntry)
            {
                MaskEntry entry = new MaskEntry();
                // Same rules as the IP entry: four decimal parts 0 to 255, and anything else
                // returns an entry with its fields at their initial values.
                string[] tokens = s.Split('.');
                if (tokens.Length == 4)
                {
                    entry.mask1 = Byte.Parse(tokens[0]);
                    entry.mask2 = Byte.Parse(tokens[1]);
                    entry.mask3 = Byte.Parse(tokens[2]);
                    entry.mask4 = Byte.Parse(tokens[3]);
                }

                return entry;
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetCalendarEntry)
            {
                BACnetCalendarEntry entry = new BACnetCalendarEntry();
                // The form is chosen by its separator: a '-' means a date range, a ';' means a
                // week-and-day pattern, and anything else means a single date. The '-' test comes
                // first, so a week-and-day text containing '-' would be parsed as a range.
                if (s.Contains("-"))
                {
                    entry.choice = BACnetCalendarEntryChoice.dateRange;
                    entry.dateRange = (BACnetDateRange)ParseBACnetDataString(s, BACnetDataTypes.DataTypeBACnetDateRange, objType);
                }
                else if (s.Contains(";"))
                {
                    entry.choice = BACnetCalendarEntryChoice.weekNDay;
                    entry.weekNDay = (BACnetWeekNDay)ParseBACnetDataString(s, BACnetDataTypes.DataTypeBACnetWeekNDay, objType);
                }
                else
                {
                    entry.choice = BACnetCalendarEntryChoice.date;
                    entry.date = (BACnetDate)ParseBACnetDataString(s, BACnetDataTypes.DataTypeBACnetDate, objType);
                }

                return entry;
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetCalendarEntryArr)
            {
                // The braces were already removed above, and StructParser.ArraySlit splits what
                // remains into one string per entry, each parsed as a calendar entry.
                string[] tokens = StructParser.ArraySlit(s);
                BACnetCalendarEntry[] arr = new BACnetCalendarEntry[tokens.Length];
                for (int i = 0; i < tokens.Length; i++)
                {
                    arr[i] = (BACnetCalendarEntry)ParseBACnetDataString(tokens[i], BACnetDataTypes.DataTypeBACnetCalendarEntry, objType);
                }

                return arr;
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDateRange)
            {
                // A range needs exactly one '-' between two dates; any other count throws.
                string[] tokens = s.Split('-');
                if (tokens.Length != 2)
                    throw new Exception("Error parsing date range");
                
                BACnetDateRange range = new BACnetDateRange();
                range.startDate = (BACnetDate)ParseBACnetDataString(tokens[0], BACnetDataTypes.DataTypeBACnetDate, objType);
                range.endDate = (BACnetDate)ParseBACnetDataString(tokens[1], BACnetDataTypes.DataTypeBACnetDate, objType);
                return range;
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetTime)
            {
                s = s.TrimStart('(');
                s = s.TrimEnd(')');
                // Parentheses are trimmed, and the parts are split on ':' or '.', so "12:30:15.50"
                // gives hour 12, minute 30, second 15 and hundredths 50. Hour and minute are
                // required, since a single part throws IndexOutOfRangeException; seconds and
                // hundredths are optional.
                string[] tokens = s.Split(':', '.');
                BACnetTime time = new BACnetTime();
                time.hour = ParseByte(tokens[0]);
                time.minute = ParseByte(tokens[1]);
                if (tokens.Length > 2)
                    time.second = ParseByte(tokens[2]);
                if (tokens.Length > 3)
                    time.hundredths = ParseByte(tokens[3]);
                return time;
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetWeekNDay)
            {
                s = s.TrimStart('(');
                s = s.TrimEnd(')');
                // The parts are day of week, week of month and month, in that order, separated by
                // ';' inside optional parentheses, so "(1;*;*)" gives 1, 0xFF, 0xFF. Fewer than
                // three parts throws.
                string[] tokens = s.Split(';');
                BACnetWeekNDay weekNDay = new BACnetWeekNDay();

                weekNDay.dayOfWeek = ParseByte(tokens[0]);
                weekNDay.weekOfMonth = ParseByte(tokens[1]);
                weekNDay.month = ParseByte(tokens[2]);


                return weekNDay;
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDate)
            {
                // Trailing separators are dropped so "d.m." works; the parts are day, month, an
                // optional year and an optional day of week.
                s = s.TrimEnd(':', '.');
                string[] tokens = s.Split(':', '.');
                BACnetDate date = new BACnetDate();

                date.day = ParseByte(tokens[0]);
                date.month = ParseByte(tokens[1]);
                if (tokens.Length > 2)
                {
                    UInt16 tmpYear = 0;
                    // The year is read as a UInt16 so that four-digit years fit before they are
                    // reduced to the one-byte offset.
                    if (tokens[2] == "ff" ||tokens[2] == "*")
                    {
                        tmpYear = 0xFF;
                    }
                    else
                    {
                        tmpYear = UInt16.Parse(tokens[2]);                        
                    }
                    // A year above 255 is stored as its offset from 1900, so inputs 1999 and 99
                    // store the same byte. The cast does not check overflow, so a year above 2155
                    // wraps: 2200 gives 300, stored as 44.
                    if (tmpYear > 255)
                    {
                        date.year = (byte)(tmpYear - 1900);
                    }
                    else
                    {
                        date.year = (byte)tmpYear;
                    }
                }
                else
                {
                    // With no year given, the year is 255, the unspecified value.
                    date.year = 255;
                }
                // An explicit fourth part is used as the day of week as given, without checking it
                // against the date.
                if (tokens.Length > 3)
                    date.dayOfWeek = ParseByte(tokens[3]);
                else
                {
                    // The day of week is derived only when day, month and year are all known.
                    // BACnet numbers Monday as 1, but DayOfWeek numbers Sunday as 0, so Sunday is
                    // mapped to 7 here. Invalid dates, such as 31.02., fall back to 0xFF.
                    if (date.day != 0xFF && date.month != 0xFF && date.year != 0xFF)                    
                    {
                        try
                        {
                            DateTime dt = new DateTime(date.year + 1900, date.month, date.day);
                            date.dayOfWeek = (byte)(dt.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dt.DayOfWeek);
                        }
                        catch (Exception ex)
                        {
                            date.dayOfWeek = 0xFF;
                        }                        
                    }
                    else
                    {
                        date.dayOfWeek = 0xFF;
                    }
                }
                return date;
            }
            else if (dataType == BACnetDataTypes.DataTypeFallbackRealValue)        
            {
                if (s.StartsWith("{") && s.EndsWith("}"))
                    return null;
                try                        
                {
                    FallbackRealValue frv = new FallbackRealValue();                    
                    // "()" or "freeze" (any letter case) returns the value with no valid fields
                    // set; otherwise the number inside optional parentheses is stored and the
                    // FallbackValue flag is marked valid.
                    if (s == "()" || s.ToLower() == "freeze")
                    {
                        return frv;
                    }
                    else
                    {
                        frv.validFields = (UInt32)FallbackValueType.FallbackValue;
                        frv.fallbackValue = ParseSingle(s.Trim('(', ')'));
                        return frv;
                    }    
                }
                catch (Exception ex)
                {
                    // Any parse failure in this branch, including a bad number, is reported with
                    // this one generic message.
                    throw new Exception("Invalid FallBackRealValue format.");                
                }
            
            }
            else if (dataType == BACnetDataTypes.DataTypeFallbackBinaryValue)
            {
                if (s.StartsWith("{") && s.EndsWith("}"))
                    return null;
                try
                {
                    FallbackBinaryValue fbv = new FallbackBinaryValue();
                    if (s == "()" || s.ToLower() == "freeze")
                    {
                        return fbv;
                    }
                    else
                    {
                        fbv.validFields = (UInt32)FallbackValueType.FallbackValue;
                        // The binary value name is matched ignoring case, so "ACTIVE" works, and
                        // validFields is set just as in the real-value branch.
                        fbv.fallbackValue = (BACnetBinaryPV)Enum.Parse(typeof(BACnetBinaryPV), s, true);
                        return fbv;
                    }    
                }
                catch (Exception ex)
                {
                    throw new Exception("Invalid FallBackBinaryValue format.");                
                }
            
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetClientCOV)
            {
                // "null" in any letter case gives a default BACnetClientCOV; otherwise a number
                // inside optional parentheses is passed to the constructor as a float.
                if (s.StartsWith("{") && s.EndsWith("}"))
                    return null;
                else if (s.ToLower() == "null")
                {
                    return new BACnetClientCOV();
                }
                try
                {
                    return new BACnetClientCOV(ParseSingle(s.Trim('(', ')')));
                }
                catch (Exception ex)
                {
                    throw new Exception("Invalid BACnetClientCOV format.");                
                }

            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetObjectPropertyReference)
            {
                // Only text containing ':' is parsed as an identifier here, so the '_' form
                // accepted by the identifier parser does not enter this path. The format is
                // "type:instance", optionally followed by "|property".
                if (s.Contains(":"))
                {
                    try
                    {
                        //check if a specific property identifier is selected
                        if (s.Contains("|"))
                        {
                            string[] tokens = s.Split('|');

                            BACnetObjectIdentifier objID = (BACnetObjectIdentifier)ParseBACnetDataString(tokens[0], BACnetDataTypes.DataTypeBACnetObjectIdentifier, objType);
                            // The property after '|' is parsed as a BACnetPropertyIdentifier enum
                            // name, ignoring case; an unknown name gives null, and the cast of
                            // null to the enum then throws, which the catch below turns into null.
                            BACnetPropertyIdentifier propID = (BACnetPropertyIdentifier)ParseBACnetDataString(tokens[1], BACnetDataTypes.DataTypeBACnetPropertyIdentifier, objType);

                            return new BACnetObjectPropertyReference(
                                objID,
                                propID);
                        }
                        else
                        {
                            // With no '|', the reference points at PresentValue.
                            BACnetObjectIdentifier objID = (BACnetObjectIdentifier)ParseBACnetDataString(s, BACnetDataTypes.DataTypeBACnetObjectIdentifier, objType);
                            return new BACnetObjectPropertyReference(
                                objID,
                                BACnetPropertyIdentifier.PresentValue);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure while parsing the identifier or the property gives null
                        // instead of an exception.
                        return null;
                    }
                }
                if (s.ToLower().Contains("undefined"))
                {
                    BACnetObjectPropertyReference objProp = new BACnetObjectPropertyReference();
                    // Both optional fields are marked valid by adding their flag values, and the
                    // identifier is set to type 0 with an all-ones instance.
                    objProp.validFields = (uint)OptionalBACnetObjectPropertyReferenceFields.ObjectIdentifier + (uint)OptionalBACnetObjectPropertyReferenceFields.PropertyIdentifier;
                    objProp.objectIdentifier.objId = 4194303;
                    objProp.propertyIdentifier = BACnetPropertyIdentifier.PresentValue;
                    return objProp;
                }

            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference)
            {
                // Same rules as the object property reference branch above: ':' is required, '|'
                // selects the property, PresentValue is the default, and any failure gives null.
                if (s.Contains(":"))
                {
                    try
                    {
                        //check if a specific property identifier is selected
                        if (s.Contains("|"))
                        {
                            string[] tokens = s.Split('|');

                            BACnetObjectIdentifier objID = (BACnetObjectIdentifier)ParseBACnetDataString(tokens[0], BACnetDataTypes.DataTypeBACnetObjectIdentifier, objType);
                            BACnetPropertyIdentifier propID = (BACnetPropertyIdentifier)ParseBACnetDataString(tokens[1], BACnetDataTypes.DataTypeBACnetPropertyIdentifier, objType);

                            return new BACnetDeviceObjectPropertyReference(
                                objID,
                                propID);
                        }
                        else
                        {
                            BACnetObjectIdentifier objID = (BACnetObjectIdentifier)ParseBACnetDataString(s, BACnetDataTypes.DataTypeBACnetObjectIdentifier, objType);
                            
                            return new BACnetDeviceObjectPropertyReference(
                                objID,
                                BACnetPropertyIdentifier.PresentValue);
                        }

                    }
                    catch (Exception ex)
                    {
                        return null;
                    }
                }
                // Without ':', only text containing "undefined" builds a reference; anything else
                // falls through to the final null.
                if (s.ToLower().Contains("undefined"))
                {
                    BACnetDeviceObjectPropertyReference objProp = new BACnetDeviceObjectPropertyReference();
                    objProp.validFields = (uint)OptionalBACnetDeviceObjectPropertyReferenceFields.ObjectIdentifier + 
                                          (uint)OptionalBACnetDeviceObjectPropertyReferenceFields.PropertyIdentifier;
                    objProp.objectIdentifier.objId = 4194303;
                    objProp.propertyIdentifier = BACnetPropertyIdentifier.PresentValue;
                    return objProp;
                }

            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetSetpointReference)
            {
                // Only the "undefined" form is built here; every other setpoint text falls through
                // and gives null.
                if (s.ToLower().Contains("undefined"))
                {
                    BACnetSetpointReference setpointRef = new BACnetSetpointReference();
                    setpointRef.setpointReference = new BACnetObjectPropertyReference();
                    // Both fields are marked valid, with the 22-bit all-ones instance and
                    // PresentValue.
                    setpointRef.setpointReference.validFields = (uint)OptionalBACnetObjectPropertyReferenceFields.ObjectIdentifier + (uint)OptionalBACnetObjectPropertyReferenceFields.PropertyIdentifier;
                    setpointRef.setpointReference.objectIdentifier.objId = 4194303;
                    setpointRef.setpointReference.propertyIdentifier = BACnetPropertyIdentifier.PresentValue;
                    return setpointRef;
                }

            }

            // Reached by every case that was not returned above, such as unmatched enum names,
            // references without ':' or "undefined", and data types with no branch.
            return null;
        }

        /// <summary>
        /// Parses the string into an object of the data type of the property
        /// </summary>
        /// <param name="eDesc">The PropEntryDesc which holds the data type for the property</param>
        /// <param name="objType">The object type to identify the property with</param>
        /// <param name="s">The value as a string</param>
        /// <param name="o">The current value of the property</param>
        /// <returns>The parsed object</returns>
        public static object ParseBACnetDataString(PropEntryDesc eDesc, ushort objType, string s, object o)
        {

            // Fallback properties are not parsed: a current BACnetCharacterString gets the raw
            // text as its stringData and is returned, and any other current value is replaced by
            // the string itself.
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FALLBACK)
            {
                if (o is BACnetCharacterString)
                {
                    BACnetCharacterString cs = (BACnetCharacterString)o;
                    cs.stringData = s;
                    return cs;
                }
                else
                    return s;
            }
            // Arrays are parsed here only when the text has braces; array text without braces goes
            // on to the later branches.
            if (eDesc.isArray(objType) && s.Contains("{") && s.Contains("}"))
            {
                //try to parse the array here

                Type t = eDesc.GetDotNetType(objType);
                FieldInfo[] fi = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

                Array structArray = (Array)o;

                // The text is split into one token per element. A fixed-size array must already
                // exist with exactly that many elements, or this throws.
                string[] tokens = StructParser.ArraySlit(s);
                if (eDesc.FixedListArraySize(false))
                {
                    if (structArray == null || structArray.Length != tokens.Length)
                        throw new Exception("Invalid size for fixed list");
                }
                // An existing array of the same length is reused in place; otherwise a new array
                // of the element type is created with one slot per token.
                if (structArray == null || structArray.Length != tokens.Length)
                {
                    structArray = Array.CreateInstance(eDesc.GetDotNetType(objType), tokens.Length);
                }
                for (int i = 0; i < tokens.Length; i++)
                {

                    object oo = structArray.GetValue(i);

                    // When the element type has a DefaultInit method, it is called by reflection
                    // with a single null argument on the element, and the element is then used as
                    // the starting value for the parse.
                    MethodInfo mInit = oo.GetType().GetMethod("DefaultInit");
                    if (mInit != null)
                        mInit.Invoke(oo, new object[] { null });

                    // StringToStruct turns the token into an element of the descriptor's type,
                    // starting from the initialised element, and the result is written back into
                    // the same slot.
                    structArray.SetValue(StructParser.StringToStruct(eDesc.GetDotNetType(objType), tokens[i], oo), i);
                }

                return structArray;

            }
            else if (eDesc.isList(objType))
            {

                // List text without braces is wrapped in them, so "a;b" is handled like "{a;b}".
                if (!s.Contains("{") && !s.Contains("}"))
                {
                    s = "{" + s + "}";
                }
                s = s.Trim();

                //try to parse the array here
                Type t = eDesc.GetDotNetType(objType);
                //we assume, that only one field has to filled with the nametable entries
                FieldInfo[] fi = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

                // The current element array is read from the first field of the current value o.
                Array lst_o = (Array)fi[0].GetValue(o);

                //create dummy instance
                object returnObj = Activator.CreateInstance(t);

                string[] tokens = StructParser.ArraySlit(s);

                // A fixed-size list must already hold exactly as many elements as there are
                // tokens, or this throws.
                if (eDesc.FixedListArraySize(false))
                {
                    if (lst_o == null || lst_o.Length != tokens.Length)
                        throw new Exception("Invalid size for fixed list");
                }

                // A fresh array of the list's element type is built, so the elements of the
                // current list are only used as starting values and are never changed in place.
                Array lst_content = Array.CreateInstance(eDesc.GetListType(objType), tokens.Length);

                //now parse every element for itself
                for (int i = 0; i < tokens.Length; i++)
                {

                    object oo = null;
                    // String elements start as "", because string has no parameterless constructor
                    // that Activator.CreateInstance could call.
                    if (eDesc.GetListType(objType) == typeof(string))
                    {
                        oo = "";
                    }
                    else
                    {
                        oo = Activator.CreateInstance(eDesc.GetListType(objType));
                    }



                    MethodInfo mInit = oo.GetType().GetMethod("DefaultInit");
                    if (mInit != null)
                        mInit.Invoke(oo, new object[] { null });
                    // When the current list has an element at this index, that element is the
                    // starting value for the parse; otherwise the fresh default-initialised
                    // instance is used.
                    if (lst_o != null && lst_o.Length > i && lst_o.GetValue(i) != null)
                    {
                        lst_content.SetValue(StructParser.StringToStruct(eDesc.GetListType(objType), tokens[i], lst_o.GetValue(i)), i);
                    }
                    else
                    {
                        lst_content.SetValue(StructParser.StringToStruct(eDesc.GetListType(objType), tokens[i], oo), i);
                    }


                }

                //assign result back
                fi[0].SetValue(returnObj, lst_content);



                // The returned object is a new instance in which only the first field is set; its
                // other fields keep their default values and are not copied from o.
                return returnObj;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                // Bit fields are parsed only when the current value is a byte array; otherwise the
                // result is null.
                if (o is Byte[])
                {
                    // Braces and ')' are removed, and any text up to and including '(' is dropped,
                    // so "x(a;b)" becomes "a;b".
                    s = s.Replace("{", "").Replace("}", "");
                    s = s.Replace(")", "");
                    if (s.Contains("("))
                    {
                        s = s.Substring(s.IndexOf("(") + 1, s.Length - s.IndexOf("(") - 1);
                    }
                    string[] tokens = s.Split(';');
                    //here we have to parse the given string
                    Byte[] bb = (Byte[])o;
                    // The bits of every member of the enum are cleared first, so the result holds
                    // exactly the names listed. bb starts as the caller's array.
                    foreach (Enum en in Enum.GetValues(eDesc.GetDotNetType(objType)))
                    {
                        BitFieldHelper.UnSetBitFieldBit(ref bb, Convert.ToByte(en));
                    }

                    // Empty text returns the array with every enum bit cleared.
                    if (s == "")
                        return bb;

                    foreach (string enumEntry in tokens)
                    {
                        string tmp = enumEntry.TrimStart(' ');
                        tmp = tmp.TrimEnd(' ');
                        bool wasValid = false;
                        
                        //search enum names array
                        foreach (Enum en in Enum.GetValues(eDesc.GetDotNetType(objType)))
                        {
                            // Names must match the enum member names exactly, including letter
                            // case and with surrounding spaces trimmed; a name that matches no
                            // member throws.
                            if (tmp == en.ToString())
                            {
                                //set bit in result array                                
                                BitFieldHelper.SetBitFieldBit(ref bb, Convert.ToByte(en));
                                wasValid = true;
                            }
                        }
                        if (wasValid == false)
                            throw new Exception("Invalid token in Bit-Field array string");
                    }
                    return bb;
                }
                else
                    return null;
            }
            else
            {
                // BACnetValue is guessed from the text, in this order: boolean words, active or
                // inactive, decimal separators or a current real value, "null", a sign, and
                // finally unsigned. So "-1.5" becomes a real value because the separator test
                // comes before the sign test, "-3" a signed value, "7" unsigned, and "7" with a
                // current real value becomes real 7.
                if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetValue)
                {
                    BACnetValue value = new BACnetValue();
                    if (s.ToLower() == "true" || s.ToLower() == "false")
                    {
                        value.choice = BACnetValueChoice.BoolValue;
                        value.boolValue = Boolean.Parse(s.ToLower());
                        return value;
                    }
                    else if (s.ToLower() == "active" || s.ToLower() == "inactive")
                    {
                        value.choice = BACnetValueChoice.EnumerationValue;
                        value.enumerationValue.choice = EnumerationValueChoice.BACnetBinaryPV;
                        // The lowercased text is parsed with case-sensitive Enum.Parse, which
                        // works because the BACnetBinaryPV members active and inactive are
                        // lowercase, as used above.
                        value.enumerationValue.binaryPv = (BACnetBinaryPV)Enum.Parse(typeof(BACnetBinaryPV), s.ToLower());

                        return value;
                    }
                    else if (s.ToLower().Contains(",") || s.ToLower().Contains(".") || ((o != null) && (((BACnetValue)o).choice == BACnetValueChoice.RealValue)))
                    {
                        value.choice = BACnetValueChoice.RealValue;
                        // The real value goes through the data-type overload with DataTypeReal,
                        // which returns a boxed float that is unboxed here.
                        value.realValue = (float)ParseBACnetDataString(s, BACnetDataTypes.DataTypeReal, objType);
                        return value;


                    }
                    else if (s.ToLower() == "null")
                    {
                        value.choice = BACnetValueChoice.NullValue;
                        return value;
                    }
                    else if (s.ToLower().Contains("+") || s.ToLower().Contains("-"))
                    {
                        value.choice = BACnetValueChoice.SignedValue;
                        // int.Parse accepts one leading sign, so "+3" gives 3; text with the sign
                        // elsewhere, such as "3-", throws.
                        value.signedValue = int.Parse(s);
                        return value;
                    }
                    else
                    {
                        try
                        {
                            // Anything left must be an unsigned 32-bit number; text that is not a
                            // number, or is too large, ends in the generic exception below.
                            value.choice = BACnetValueChoice.UnsignedValue;
                            value.unsignedValue = UInt32.Parse(s);
                            return value;

                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Invalid BACnetValue found.");
                        }
                    }

                }
                else
                {
                    // Only values decoded by StructParser are limited; text of 20000 characters or
                    // more is rejected before decoding, while the array, list and bit-field paths
                    // above have no such limit.
                    if (s.Length >= 20000)
                    {
                         throw new Exception("Maximum support string length exceeded.");
                    }

                    //struct decoding here
                    return StructParser.StringToStruct(eDesc.GetDotNetType(objType), s, o);
                }
            }

        }
    }
}
