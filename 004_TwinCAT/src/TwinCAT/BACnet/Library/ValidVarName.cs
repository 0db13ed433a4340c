using System;
using System.Collections.Generic;

namespace TwinCAT.BACnet.Library
{
    /// <summary>
    /// takes a string and converts it to a valid varaibale name
    /// </summary>
    public class ValidVarName
    {
        #region Private fields
        /// <summary>
        /// Every character that cannot appear in an identifier becomes this character, and a
        /// leading digit gets it as a prefix.
        /// </summary>
        const char replaceVarChar = '_';
        List<char> validVarSigns = new List<char>();
        List<char> validVarLetters = new List<char>();
        List<char> validVarNumbers = new List<char>();
        string m_varName;
        #endregion

        #region Constructors
        /// <summary>
        /// convert the passed string to a valid variable name
        /// </summary>
        /// <param name="s">name of the string to be converted to a valid variable name</param>
        public ValidVarName(string s)
        {
            // A null input leaves the name empty rather than throwing.
            m_varName = "";

            if (s == null)
                return;

            //valid variable signs are upper and lower case letter as well as digits and the '_' character           
            validVarSigns.Add(replaceVarChar);
            // These lists are rebuilt for every instance, so each conversion costs only as much as
            // the input length times the list sizes.
            for (char c = 'a'; c <= 'z'; c++)
                validVarLetters.Add(c);
            for (char c = 'A'; c <= 'Z'; c++)
                validVarLetters.Add(c);
            for (char c = '0'; c <= '9'; c++)
                validVarNumbers.Add(c);

            // Example: "Room 1.2" becomes "Room_1_2", and "1abc" becomes "_1abc".
            bool isFirstChar = true;
            char lastChar = '\0';
            foreach (char c in s)
            {
                //name can not start with digit
                if (isFirstChar && validVarNumbers.Contains(c))
                {
                    if(c != '_')
                        m_varName = m_varName + replaceVarChar + c;
                }
                //its a valid character
                else if (validVarLetters.Contains(c) || validVarNumbers.Contains(c) || validVarSigns.Contains(c))
                {
                    //avoid using double '_'
                    if (c != replaceVarChar || lastChar != replaceVarChar)
                    {
                        m_varName += c;
                    }
                }
                //could not convert character, add a replacemnt character
                else
                {
                    // A run of invalid characters normally collapses to one '_'. A '-' always adds
                    // one, so "a--b" gives "a__b".
                    if (lastChar != replaceVarChar || c == '-')
                    {
                        m_varName += replaceVarChar;
                    }
                }

                // This tracks the last character written to the output, not the last one read, so
                // collapsing works on the result.
                lastChar = m_varName.Length > 0 ? m_varName[m_varName.Length - 1] : '\0';
                isFirstChar = false;
            }
        }

        #endregion

        /// <summary>
        /// converts the instance to a string
        /// </summary>
        /// <returns>the string represantion</returns>
        public override string ToString()
        {
            return m_varName;
        }

        /// <summary>
        /// Drops everything from the last '(' onward and trims, so "Sensor (3) " becomes "Sensor".
        /// A null input throws.
        /// </summary>
        public static string TrimObjectName(string s)
        {
            if (s.Contains("("))
            {
                s = s.Substring(0, s.LastIndexOf("("));
            }
            return s.Trim();
        }
    }
}
