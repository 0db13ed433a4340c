/*
 * Converts BACnet object graphs to and from a text form where struct members are separated by ';'
 * inside parentheses and array elements by ';' inside braces. StructToString walks an object's
 * instance fields by reflection and recurses into each member. StringToStruct does the reverse on
 * an existing object: it uses the current field values to learn the runtime types, then writes
 * each parsed member back. Both treat a field named "choice" as a union selector and a field named
 * "validFields" as a bitmask of which members are present. The split helpers track bracket depth,
 * so separators inside nested members are not split on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// Generic parser for BACnet objects
    /// </summary>
    public class StructParser
    {
        /// <summary>
        /// Instance fields of any visibility, so private members are serialized too, while static
        /// fields never are.
        /// </summary>
        public const BindingFlags privFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public const char structSepChar = ';';
        public const string structSepString = ";";

        /// <summary>
        /// Parser - find the matching ; and return the content before that ;
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        static string SubStringToColon(string s)
        {
            // Scans one character at a time and tracks nesting depth, counting '(' and '{' alike
            // as openers and ')' and '}' as closers.
            int bracketCount = 0;
            int currentPos = 0;
            string orgString = s;
            while (s.Length > 0)
            {
                string charStr = s.Substring(0, 1);
                if (charStr == "{" || charStr == "(")
                {
                    bracketCount++;
                }
                if (charStr == "}" || charStr == ")")
                {
                    bracketCount--;
                }
                // Only a separator at depth 0 ends the member; for example "(1;2);3" yields
                // "(1;2)".
                if (charStr == ";" && bracketCount == 0)
                {
                    return orgString.Substring(0, currentPos);
                }
                else if (currentPos + 1 == orgString.Length)
                {
                    // No top-level separator was found before the last character, so the whole
                    // input is one member.
                    return orgString;
                }    
                currentPos++;
                s = s.Remove(0, 1);
            }
            // Reached only for an empty input string.
            return null;
        }

        /// <summary>
        /// Split string for array types
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string[] ArraySlit(string s)
        {
            List<string> list = new List<string>();
            // Caps the loop at 10000 iterations; if the cap is reached, the method throws instead
            // of returning a partial list.
            int timeOut = 10000;

            // delete brackets
            if (s[0] == '{')
                s = s.Substring(1, s.Length - 1);
            // Removes at most one brace from each end, so "{{1}}" keeps its inner braces as part
            // of the single element.
            if (s.Length > 0)
            {
                if (s[s.Length-1] == '}') 
                    s = s.Substring(0, s.Length - 1);
            }

            // special case - empty array
            if (s.Length == 0)
            {
                return list.ToArray();
            }

            // Each pass takes the next top-level member and cuts it and its separator off the
            // front of the text; "1;;2" yields "1", "" and "2".
            do
            {
                string subString = SubStringToColon(s);
                list.Add(subString);
                s = s.Substring(subString.Length, s.Length - subString.Length);
                // A trailing separator adds an empty last element, so "{1;2;}" yields "1", "2" and
                // "". StructSlit does not do this, so "(1;2;)" yields only "1" and "2".
                if (s.StartsWith(";"))
                {
                    s = s.Remove(0, 1);
                    if (s.Length == 0)
                        list.Add("");
                }
                timeOut--;
            } while (s.Length> 0 && timeOut > 0);
            if (timeOut == 0)
            {
                throw new Exception("Could not parse array string.");
            }

            return list.ToArray();
        }

        /// <summary>
        /// Parser - find the matching ; and return the content before that ;
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        static string SubStringToKomma(string s)
        {
            // Same depth-aware scan as SubStringToColon; it returns the text before the first ';'
            // found at depth 0.
            int bracketCount = 0;
            int currentPos = 0;
            string orgString = s;
            while(s.Length > 0)
            {
                string charStr = s.Substring(0, 1);

                if (charStr == "(" || charStr == "{")
                {
                    bracketCount++;
                }
                if (charStr == ")" || charStr == "}")
                {
                    bracketCount--;
                }
               
                if (charStr == ";" && bracketCount == 0)
                {
                    return orgString.Substring(0, currentPos);
                }
                else if (currentPos + 1 == orgString.Length)
                {
                    return orgString;
                }
                currentPos++;
                s = s.Remove(0, 1);
            }
            return null;
        }

        /// <summary>
        /// Split given BACnet-Struct string seperated by ";" into an array of strings with one string per variable
        /// Expects every string to stand on its own inside brackets
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string[] StructSlit(string s)
        {
            // Works like ArraySlit but strips parentheses instead of braces.
            List<string> list = new List<string>();
            int timeOut = 10000;

            // delete brackets
            if (s[0] == '(')
                s = s.Substring(1, s.Length - 1);
            if (s.Length > 0)
            {
                if (s[s.Length - 1] == ')')
                    s = s.Substring(0, s.Length - 1);
            }

            // special case - empty struct
            if (s.Length == 0)
            {
                return list.ToArray();
            }

            do
            {
                string subString = SubStringToKomma(s);
                list.Add(subString);
                s = s.Substring(subString.Length, s.Length - subString.Length);     
                // One ';' is removed per member, so empty members are kept: "(1;;2)" yields three
                // elements.
                if (s.StartsWith(";"))
                    s = s.Remove(0, 1);

                timeOut--;
            } while (s.Length > 0 && timeOut > 0);
            if (timeOut == 0)
            {
                throw new Exception("Could not parse struct string.");
            }

            return list.ToArray();
        }

        /// <summary>
        /// Convert given string to BACnet-Struct of given type
        /// Uses recursion to decode complex types
        /// </summary>
        /// <param name="sType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static object StringToStruct(Type sType, string s, object o)
        {
            // check for values that need no recursion
            if (o == null)
            {
                // A null target means there is nothing to fill, and the text is ignored.
                return null;
            }

			// Leaf values are not filled in place; they are replaced by whatever ParseHelper
			// parses for the BACnet type that TypeTranslator maps from the CLR type.
			if (sType.IsPrimitive || sType.IsEnum || sType == typeof(string))
			{
				BACnetDataTypes t = TypeTranslator.GetBACnetType(sType);
					return ParseHelper.ParseBACnetDataString(s, t, 0);
			}
		    // Composite types that TypeTranslator maps to a real BACnet type are tried as a single
		    // value first. Only when that parse returns null does the code fall through to
		    // member-by-member handling.
		    BACnetDataTypes t2 = TypeTranslator.GetBACnetType(sType);
            object oO = null;
			if (t2 != BACnetDataTypes.DataTypeNull)
				oO = ParseHelper.ParseBACnetDataString(s, t2, 0);
			if (oO != null)
			{
			  	// A parsed string is wrapped again when the target is a BACnetCharacterString, so
			  	// the field keeps its declared wrapper type.
			  	if (oO is string && o is BACnetCharacterString)
				       return new BACnetCharacterString { stringData = (string)oO};
				else
					return oO;
			}
			if(o is BACnetCharacterString)
				return new BACnetCharacterString(s);

            // A list wrapper with exactly one field is filled from the array text. This only
            // happens when the element count equals the array's current length; otherwise the code
            // falls through to the struct handling below.
            if (o is IListSerializable)
            {
                FieldInfo[] subFields = sType.GetFields(privFlags);
                if (subFields.Length == 1)
                {
                    Array array = (Array)subFields[0].GetValue(o);
                    string[] splits = ArraySlit(s);
                    if (array.Length == splits.Length)
                    {
                        for (int i = 0; i < splits.Length; i++)
                        {
                            object subO = array.GetValue(i);
                           // Each element is parsed using the runtime type of the element already
                           // in the array, so the array must hold non-null elements that are
                           // already allocated.
                           array.SetValue(StringToStruct(subO.GetType(), splits[i], subO), i);
					    }
						subFields[0].SetValue(o,array);
						return o;
                    }
                }
            }
            
            // The split happens before the type is known, so the member list is built even for the
            // array branch, which splits again with ArraySlit.
            string[] s2 = StructSlit(s);
            {
                int i2 = 0;
                // Union layout relies on the field order returned by GetFields: field 0 is the
                // selector, followed by one field per enum value. The member at index choice+1 is
                // the one that is read.
                if (sType.GetField("choice",
                    privFlags) != null)
                {
                    object choice = sType.GetField("choice",
                        privFlags).GetValue(o);
                    uint choice2 = (uint)Convert.ToInt32(choice);
                    FieldInfo[] subFields = sType.GetFields(privFlags);
                    // Example: with choice = 1 the selected member is subFields[2], filled from
                    // s2[0].
                    Object oSub = StringToStruct(subFields[choice2+1].FieldType, s2[i2],
                        subFields[choice2+1].GetValue(o));
                    subFields[choice2+1].SetValue(o, oSub);
                    i2++;

                    // Fields after the union alternatives start at the enum value count + 1. With
                    // a 3-value enum, fields 4 onward take s2[1], s2[2] and so on.
                    int tmpLengthEnumChoice = Enum.GetValues(sType.GetField("choice", privFlags).FieldType).Length;
                    int startCounterAfterChoice = tmpLengthEnumChoice + 1;
                    for(int i = startCounterAfterChoice; i < subFields.Length; i++)            
                    {
                        oSub = StringToStruct(subFields[i].FieldType, s2[i2],
                            subFields[i].GetValue(o));
                        subFields[i].SetValue(o, oSub);
                        i2++;
                    }
                    
                }
                else if (sType.GetField("validFields",
                    privFlags) != null)
                {
                    // Bit n of validFields gates field n+1, and only gated fields consume a text
                    // member. With validFields = 0b101, fields 1 and 3 read s2[0] and s2[1].
                    uint validFields = (uint)sType.GetField("validFields",
                        privFlags).GetValue(o);
                    uint validField = 0x01;

                    FieldInfo[] subFields = sType.GetFields(privFlags);
                    for (int i = 1; i < subFields.Length; i++)
                    {
                        if ((validField & validFields) > 0)
                        {
                            object oSub = StringToStruct(
                                subFields[i].FieldType, s2[i2],
                                subFields[i].GetValue(o));
                            subFields[i].SetValue(o, oSub);
                            i2++;
                        }
                        validField <<= 1;
                    }
                    s = s.TrimEnd(new char[]{';'});
                }
                else if (sType.IsArray)
                {
                    // Each element is parsed from its text and keeps its existing runtime type.
                    Array arr = (Array)o;
                    string[] splits = ArraySlit(s);
                    // Elements beyond the shorter of the array and the text are left unchanged.
                    for (int i = 0; i < Math.Min(arr.Length, splits.Length); i++)
                    {
                        object subO = arr.GetValue(i);
                        arr.SetValue(StringToStruct(subO.GetType(), splits[i], subO), i);
                    }
                }
                else
                {
                    // Plain structs take one text member per field, in field order, with no way to
                    // skip a field.
                    FieldInfo[] subFields = sType.GetFields(privFlags);
                    for (int i = 0; i < subFields.Length; i++)
                    {
                        object oSub = StringToStruct(
                            subFields[i].FieldType, s2[i2],
                            subFields[i].GetValue(o));
                        subFields[i].SetValue(o, oSub);
                        i2++;
                    }
                }
                // The object is changed in place and then returned. For a boxed struct only the
                // returned box carries the new values, so callers must use the return value.
                return o;
            }
        }

        /// <summary>
        /// Convert value to string so that it is readable by code converter later
        /// Supports also complex types by recursion using memebers
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string StructToString(Type sType, object o)
        {
            // check for values that need no recursion
            if (o == null)
            {
                // Null renders as an empty member, and StringToStruct skips such a member when its
                // target is null.
                return "";
            }


            if (sType.IsPrimitive || sType.IsEnum || sType == typeof(string))
                return o.ToString();

            // check for class that has a custom serializer
            MethodInfo custToString = sType.GetMethod("ToString",
               BindingFlags.Public |
               BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // A type that declares its own public ToString is written in its own format, and its
            // fields are not walked.
            if (custToString != null)
            {
                return o.ToString();
            }

            // check for Union types
            if (sType.GetField("choice",
                privFlags) != null)
            {
                // The output is "(" followed by the selected alternative and then the fields after
                // the alternatives, joined by ';' and closed with ")".
                string ret = "(";
                object choice = sType.GetField("choice",
                    privFlags).GetValue(o);
                uint choice2 = (uint)Convert.ToInt32(choice);
                FieldInfo[] subFields = sType.GetFields(privFlags);
                    ret += StructToString(subFields[choice2+1].FieldType,
                                                  subFields[choice2+1].GetValue(o));
					ret += ';';
                int tmpLengthEnumChoice = Enum.GetValues(sType.GetField("choice", privFlags).FieldType).Length;
                int startCounterAfterChoice = tmpLengthEnumChoice + 1;
                for (int i = startCounterAfterChoice; i < subFields.Length; i++)
				{
					ret += StructToString(subFields[i].FieldType,
					                      subFields[i].GetValue(o));
					if(i != subFields.Length-1)
						ret += ';';
				}
                
                // TrimEnd removes every trailing ';', so empty trailing members disappear. For
                // example, the members "5" and "" produce "(5)".
                ret = ret.TrimEnd(new char[] { ';' });
                return ret + ")";
            }

            // check for BIT fields
            if (sType.GetField("validFields",
                privFlags) != null)
            {
                // Only members whose validFields bit is set are written, in the same bit-to-field
                // mapping that StringToStruct reads.
                string ret = "(";
                uint validFields = (uint)sType.GetField("validFields",
                    privFlags).GetValue(o);
                uint validField = 0x01;

                FieldInfo[] subFields = sType.GetFields(privFlags);
                for (int i = 1; i < subFields.Length; i++)
                {
                    if ((validField & validFields) > 0)
					{
                        ret += StructToString(subFields[i].FieldType,
                                              subFields[i].GetValue(o));
						// A ';' follows each written member except the last field; the trim below
						// removes a dangling one. With three fields and bits 0 and 1 set, "(a;b;"
						// becomes "(a;b)".
						if(i != subFields.Length-1)
							ret += ';';
					}
                    validField <<= 1;
                }
                ret = ret.TrimEnd(new char[] { ';' });

                return ret + ")";
            }

            // check for arrays
            if(sType.IsArray)
			{
				// Each element is written using its runtime type rather than the array's element
				// type.
				string ret = "{";
				Array arr = (Array)o;
				for (int i = 0; i < arr.Length; i++)
				{
					ret += StructToString(
						arr.GetValue(i).GetType(), arr.GetValue(i));
					if(i != arr.Length-1)
						ret += ';';
				}
				return ret + "}";
			}
			
			// structs and unclear types 
			// find all fields using reflection and iterate
			FieldInfo[] fields = sType.GetFields(privFlags);
			
			string s = "";
            // Parentheses are added only for two or more fields. A single-field wrapper therefore
            // renders as its field's text alone, such as an inner "{...}" that the single-field
            // list path of StringToStruct reads back with ArraySlit.
            if (fields.Length > 1)
				s = "(";
            for (int i = 0; i < fields.Length; i++)
			{
				s += StructToString(
				    fields[i].FieldType, fields[i].GetValue(o));
				if(i != fields.Length-1)
					s += ';';
			}
			
			if(fields.Length > 1)
                return s + ")";
            else
                return s;
        }

        /// <summary>
        /// Bit i of the field is tested with BitFieldHelper.IsBitFieldBitSet, which skips byte 0
        /// and reads bit i from byte i/8+1, most significant bit first. Bit i is matched to the
        /// i-th value of Enum.GetValues.
        /// </summary>
        public static string GetBitFieldString(Type enumType, Byte[] value)
        {
            string bitFieldString = "";
            Array arr = Enum.GetValues(enumType);
            bool bitSet = false;;
            bitFieldString = "(";
            for (byte i = 0; i < arr.Length; i++)
            {
                // Example: bytes {0x05, 0xA0} with a three-value enum set bits 0 and 2, which
                // gives "(first;third)" using those enum names.
                if (BitFieldHelper.IsBitFieldBitSet(value, i))
                {
                    bitFieldString = bitFieldString + arr.GetValue(i) + ";";
                    bitSet = true;
                }
            }
            bitFieldString = bitFieldString.TrimEnd(new char[] { ';' });
            bitFieldString += ")";
            // With no bits set the text is "()", and it becomes an empty string.
            if (bitSet == false)
            {
                bitFieldString = bitFieldString.Replace("()", "");
            }
            return bitFieldString;
        }
        public static string GetBitFieldString(Type enumType, uint value)
        {
            // BitConverter uses the platform byte order. On little-endian hardware the low byte is
            // skipped, bit 0 corresponds to 0x8000, and only bits 0 to 23 can be found.
            return GetBitFieldString(enumType, System.BitConverter.GetBytes(value));
        }

    }
}
