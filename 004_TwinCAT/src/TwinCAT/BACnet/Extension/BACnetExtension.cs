/*
 * Helpers that the BACnet extension uses on the system manager tree. They run PLC automapping for
 * a server and create device items. They climb from any item to its device or client/server level,
 * search subtrees for file objects or an object id, and tell servers, clients and notification
 * sinks apart by the class id in an item's XML. Items are read by producing their XML and parsing
 * it, either through GetXml or with the same inline steps. The iCalendar import turns DTSTART and
 * DTEND lines into dates through GetCalendarEntry and merges them into a calendar date list, a
 * weekly schedule or a special-event list; ImportICS runs the date-list import end to end and
 * writes the result back to the tree item.
 */
namespace TwinCAT.BACnet.Extension
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using TCatSysManagerLib;
    using TwinCAT.BACnet;
    using TwinCAT.BACnet.BACnetDefinitions;
    using TwinCAT.BACnet.ExtensionControls;

    public class BACnetExtension
    {
        /// <summary>
        /// Runs PLC automapping for a server without remapping. A fresh settings object is
        /// initialised from the server tree item, builds the mapping into the PLC project, and the
        /// log text it collected is returned.
        /// </summary>
        public static string ExecuteAutomapping(ITcSysManager2 ipSysMan, ITcSmTreeItem ipServer, ITcSmTreeItem ipPlcProject)
        {
            BACnetServerSettings configServer = new BACnetServerSettings();
            configServer.Init2(ipSysMan, ipServer, (ipServer as ITcSmExtension), false, true, 0x407);// I/O configuration as owner
            configServer.CreatePlcMapping(ipPlcProject, false);
            return configServer.GetPlcAutomappingLog();
        }

        /// <summary>
        /// Same steps as the three-argument overload, except that bReMap is passed to
        /// CreatePlcMapping instead of false.
        /// </summary>
        public static string ExecuteAutomapping(ITcSysManager2 ipSysMan, ITcSmTreeItem ipServer, ITcSmTreeItem ipPlcProject, bool bReMap)
        {
            BACnetServerSettings configServer = new BACnetServerSettings();
            configServer.Init2(ipSysMan, ipServer, (ipServer as ITcSmExtension), false, true, 0x407);// I/O configuration as owner
            configServer.CreatePlcMapping(ipPlcProject, bReMap);
            return configServer.GetPlcAutomappingLog();
        }

        /// <summary>
        /// Parses the item's ProduceXml output into a new document; malformed XML makes LoadXml
        /// throw an XmlException, which reaches the caller.
        /// </summary>
        public static XmlDocument GetXml(ITcSmTreeItem ipItem)
        {
            string iecXml = ipItem.ProduceXml();
            XmlDocument iecDoc = new XmlDocument();
            iecDoc.LoadXml(iecXml);

            return iecDoc;
        }

        /// <summary>
        /// Adds a child named "BACnet Device" under the item found at "TIID" and returns the
        /// created child.
        /// </summary>
        public static ITcSmTreeItem CreateBACnetDevice(ITcSysManager ipSysMan)
        {
            ITcSmTreeItem parentNode = ipSysMan.LookupTreeItem("TIID");// in system TREE
            return parentNode.CreateChild("BACnet Device", 131);// 131 = Device
        }

        /// <summary>
        /// Same as CreateBACnetDevice but with item subtype 147 instead of 131.
        /// </summary>
        public static ITcSmTreeItem CreateBACnetDeviceRev12(ITcSysManager ipSysMan)
        {
            ITcSmTreeItem parentNode = ipSysMan.LookupTreeItem("TIID");// in system TREE
            return parentNode.CreateChild("BACnet Device", 147);
        }

        /// <summary>
        /// Returns the ancestor two levels deep in the '^'-separated path, the device directly
        /// below the "TIID" root. For "TIID^Dev^Server^Obj" the split gives four parts, so the loop
        /// climbs two parents and returns "Dev"; an item that is already the device climbs zero
        /// times.
        /// </summary>
        public static ITcSmTreeItem GetDeviceTreeItem(ITcSmTreeItem objItem)
        {
            ITcSmTreeItem tempObj = objItem;
            if (tempObj.PathName != "") // for normal treeItem
            {
                string[] arrName = tempObj.PathName.Split('^');
                for (int i = 0; i < (arrName.Length - 2); i++)
                {
                    tempObj = tempObj.Parent;
                }
                return tempObj;
            }

            // for addIpTreeItem, no path exist, Not yet down-loaded 
            while (tempObj.Parent.PathName != "TIID")
            {
                // An item without a path yet is climbed one parent at a time until its parent's
                // path is exactly "TIID", which leaves the current item at device level.
                tempObj = tempObj.Parent;
            }

            return tempObj;

        }

        /// <summary>
        /// Reads bacNetId from the server configuration when the class id marks a server and from
        /// the client configuration otherwise, so any non-server item is read as a client.
        /// </summary>
        public static uint GetClientServerId(ITcSmTreeItem ipClientServer)
        {
            XmlDocument objServerDoc = new XmlDocument();
            objServerDoc = GetXml(ipClientServer);
            if (IsServer(objServerDoc))
            {
                return ExtensionHelper.XmlHelper.ReadParameterValueUInt32(objServerDoc, "BACnetServerConfiguration.bacNetId");
            }
            return ExtensionHelper.XmlHelper.ReadParameterValueUInt32(objServerDoc, "BACnetClientConfiguration.bacNetId");
        }

        /// <summary>
        /// Like GetDeviceTreeItem but one level deeper, returning the item three parts down the
        /// path. For "TIID^Dev^Server^Obj" the loop climbs one parent and returns "Server".
        /// </summary>
        public static ITcSmTreeItem GetClientServerTreeItem(ITcSmTreeItem objItem)
        {
            ITcSmTreeItem tempObj = objItem;
            if (tempObj.PathName != "") // for normal treeItem
            {
                string[] arrName = tempObj.PathName.Split('^');
                for (int i = 0; i < (arrName.Length - 3); i++)
                {
                    tempObj = tempObj.Parent;
                }
                return tempObj;
            }

            // for addIpTreeItem, no path exist, Not yet down-loaded 
            while (tempObj.Parent.Parent.PathName != "TIID")
            {
                // Without a path, the climb stops where the grandparent is "TIID", leaving the
                // item directly below the device.
                tempObj = tempObj.Parent;
            }

            return tempObj;

        }

        /// <summary>
        /// Looks only at the device's direct children, which get_Child numbers from 1. It returns
        /// the first child whose class id marks a server, or null when there is none or the device
        /// has no children.
        /// </summary>
        public static ITcSmTreeItem GetServer(ITcSmTreeItem ipDevice)
        {
            for (int i = 0; i < ipDevice.ChildCount; i++)
            {
                ITcSmTreeItem iecTi = ipDevice.get_Child(i + 1);
                string iecXml = iecTi.ProduceXml();
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(iecXml);

                if (IsServer(xmldoc)) // Check if TIID is a server
                {
                    return iecTi;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects, depth first, the names of all items in the subtree whose object type is File.
        /// Children are added before the item itself, so a file item appears after its own
        /// descendants.
        /// </summary>
        public static List<string> GetFileObjItemNames(ITcSmTreeItem ipItem)
        {
            List<string> nameList = new List<string>();
            int i = 0;
            for (i = 0; i < ipItem.ChildCount; i++)
            {
                ITcSmTreeItem iecTi = ipItem.get_Child(i + 1);
                nameList.AddRange(GetFileObjItemNames(iecTi));
            }

            XmlDocument xmldoc = new XmlDocument();
            string iecXml = ipItem.ProduceXml();
            xmldoc.LoadXml(iecXml);
            ushort objType = ExtensionHelper.XmlHelper.ReadObjectType(xmldoc);

            if (objType == (ushort)BACnetObjectType.File)
            {
                nameList.Add(ipItem.Name);
            }

            return nameList;
        }

        /// <summary>
        /// Searches the subtree for an item with the given name and returns the object identifier
        /// read from its XML. A matching item is returned at once and its children are not
        /// searched. uint.MaxValue marks not found; when several children hold matches, the last
        /// one found replaces the earlier ones.
        /// </summary>
        public static BACnetObjectIdentifier GetObjIdbyTreeItemName(ITcSmTreeItem ipItem, string name)
        {
            if (ipItem.Name == name)
            {
                XmlDocument xmldoc = new XmlDocument();
                string iecXml = ipItem.ProduceXml();
                xmldoc.LoadXml(iecXml);

                uint objId = ExtensionHelper.XmlHelper.ReadParameterValueUInt32(
                 xmldoc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                return new BACnetObjectIdentifier(objId);
            }

            BACnetObjectIdentifier result = new BACnetObjectIdentifier(uint.MaxValue);

            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                ITcSmTreeItem iecTi = ipItem.get_Child(i + 1);
                BACnetObjectIdentifier objId = GetObjIdbyTreeItemName(iecTi, name);
                if (objId.objId != uint.MaxValue)
                {
                    result = objId;
                }
            }
            return result;

        }

        /// <summary>
        /// Parses the value after the first ':' of a DTSTART or DTEND line, so parameters such as a
        /// time zone before the colon are ignored. It handles UTC with a trailing Z, local
        /// date-time with T, and date only. A date-only end becomes 23:59:59 of that day and a
        /// start stays at midnight; for example "DTEND;VALUE=DATE:20240102" gives 2024-01-02
        /// 23:59:59.
        /// </summary>
        private static DateTime GetCalendarEntry(string iCalLine)
        {
            bool isEndDate = iCalLine.Contains("DTEND");
            string[] s = iCalLine.Split(':');
            string calDate = s[1];
            // Lines come from splitting on '\n' only, so a CRLF file leaves '\r' on the value.
            calDate = calDate.TrimEnd('\r', '\n');

            if (calDate.EndsWith("Z"))
            {
                // With AssumeUniversal but without AdjustToUniversal, ParseExact returns the UTC
                // moment converted to local time.
                DateTime actDate =
                    DateTime.ParseExact(
                        calDate,
                        "yyyyMMdd'T'HHmmss'Z'",
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.AssumeUniversal);
                return actDate;
            }
            else
            {
                if (calDate.Contains("T"))
                {
                    return DateTime.ParseExact(
                    calDate,
                    "yyyyMMdd'T'HHmmss",
                    CultureInfo.InvariantCulture);
                }
                else
                {
                    if (isEndDate == true)
                    {
                        return DateTime.ParseExact(
                                calDate + "235959",
                                "yyyyMMddHHmmss",
                                CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return DateTime.ParseExact(
                            calDate,
                            "yyyyMMdd",
                            CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Builds date-list entries from DTSTART/DTEND pairs, accepting the two lines in either
        /// order. A pair on different days gives a date range; a pair on the same day gives a
        /// single date. Existing entries not already present are appended after the imported ones,
        /// and the reader is closed before returning.
        /// </summary>
        public static BACnetCalendarEntry[] GetImportedICSData(
            System.IO.StreamReader sr,
            BACnetCalendarEntry[] existingEntries)
        {
            string calText = sr.ReadToEnd();
            string[] calLines;
            calLines = calText.Split('\n');

            // Currently supported:
            // - Entries without recurrence
            // - Entries with infinit (RRULE:FREQ=YEARLY)
            // - Entries with set freq RRULE:FREQ=YEARLY;COUNT=3
            // - Entries with set time period and daylight saving time

            DateTime beginDate = new DateTime();
            DateTime endDate = new DateTime();

            // These flags record which half of the current pair has been read; both are reset once
            // an entry is added.
            bool entryStarted = false;
            bool entryEnded = false;

            List<BACnetCalendarEntry> actualEntries = new List<BACnetCalendarEntry>();

            for (int i = 0; i < calLines.Length - 1; i++)
            {
                // define start date
                if (calLines[i].StartsWith("DTSTART"))
                {
                    beginDate = GetCalendarEntry(calLines[i]);
                    entryStarted = true;

                    // add if end date was already read
                    if (entryEnded == true)
                    {
                        // Only the date parts are compared, so different times on one day still
                        // give a single-date entry.
                        if (beginDate.Date != endDate.Date)
                        {
                            actualEntries.Add(
                            new BACnetCalendarEntry(
                                new BACnetDate(beginDate),
                                new BACnetDate(endDate)
                                )
                         );
                        }
                        else
                        {
                            actualEntries.Add(
                            new BACnetCalendarEntry(
                                new BACnetDate(beginDate)
                                )
                         );
                        }
                        entryStarted = false;
                        entryEnded = false;
                    }
                }

                // define end date
                if (calLines[i].StartsWith("DTEND"))
                {
                    endDate = GetCalendarEntry(calLines[i]);
                    // Date-only end dates are exclusive, so one day is taken off. For example an
                    // all-day event with DTEND 20240102 becomes 2024-01-02 23:59:59 minus a day,
                    // which is 2024-01-01, the same day as its start.
                    endDate = endDate.Subtract(new TimeSpan(calLines[i].Split(':')[1].Contains("T") ? 0 : 1, 0, 0, 0));

                    entryEnded = true;

                    // add if end date was already read
                    if (entryStarted == true)
                    {

                        if (beginDate.Date != endDate.Date)
                        {
                            actualEntries.Add(
                            new BACnetCalendarEntry(
                                new BACnetDate(beginDate),
                                new BACnetDate(endDate)
                                )
                         );
                        }
                        else
                        {
                            actualEntries.Add(
                            new BACnetCalendarEntry(
                                new BACnetDate(beginDate)
                                )
                         );
                        }
                        entryStarted = false;
                        entryEnded = false;
                    }
                }
            }

            // Duplicates are found with List.Contains, which relies on the entry type's equality.
            foreach (BACnetCalendarEntry entry in existingEntries)
            {
                if (!actualEntries.Contains(entry))
                {
                    actualEntries.Add(entry);
                }
            }


            sr.Close();
            return actualEntries.ToArray();
        }

        /// <summary>
        /// Merges event times into a weekly schedule: each DTSTART adds a true value at its time of
        /// day and each DTEND adds a false value. The weekday list is chosen by the date's
        /// dayOfWeek, used 1-based. Calendar dates themselves are dropped, and the same list object
        /// is changed and returned. Lines are visited from the end backwards, and a value already
        /// present on that day is not added again.
        /// </summary>
        public static BACnetDailyScheduleList GetImportedICSData(
            System.IO.StreamReader sr,
            BACnetDailyScheduleList existingEntries)
        {
            // Currently supported:
            // - Entries without recurrence
            // - Entries with infinit (RRULE:FREQ=YEARLY)
            // - Entries with set freq RRULE:FREQ=YEARLY;COUNT=3

            string calText = sr.ReadToEnd();
            string[] calLines;
            calLines = calText.Split('\n');

            DateTime beginDate = new DateTime();
            DateTime endDate = new DateTime();

            for (int i = calLines.Length - 1; i > 0; i--)
            {
                // define start date
                if (calLines[i].StartsWith("DTSTART"))
                {
                    beginDate = GetCalendarEntry(calLines[i]);

                    BACnetTimeValue startTime =
                        new BACnetTimeValue(
                                new BACnetTime(beginDate),
                                new BACnetValue(true));

                    if (existingEntries.days[new BACnetDate(beginDate).dayOfWeek - 1].ContainsTimeValue(startTime) == false)
                    {
                        existingEntries.days[new BACnetDate(beginDate).dayOfWeek - 1].AddBACnetTimeValue(startTime);
                    }
                }

                // define end date
                if (calLines[i].StartsWith("DTEND"))
                {

                    // No day is subtracted here, so a date-only end gives 23:59:59 on its own
                    // weekday.
                    endDate = GetCalendarEntry(calLines[i]);

                    BACnetTimeValue endTime =
                        new BACnetTimeValue(
                                new BACnetTime(endDate),
                                new BACnetValue(false));

                    if (existingEntries.days[new BACnetDate(endDate).dayOfWeek - 1].ContainsTimeValue(endTime) == false)
                    {
                        existingEntries.days[new BACnetDate(endDate).dayOfWeek - 1].AddBACnetTimeValue(endTime);
                    }
                }

            }

            sr.Close();
            return existingEntries;
        }

        /// <summary>
        /// Adds switch points to special events, but only for a start and end on the same calendar
        /// day: true at the start time and false at the end time, under the Manual-priority event
        /// for that date. Pairs spanning several days are read but leave the list unchanged. The
        /// list passed in is changed and returned.
        /// </summary>
        public static BACnetSpecialEventList GetImportedICSData(
            System.IO.StreamReader sr,
            BACnetSpecialEventList existingEntries)
        {
            // for import support
            string calText = sr.ReadToEnd();
            string[] calLines;
            calLines = calText.Split('\n');

            DateTime beginDate = new DateTime();
            DateTime endDate = new DateTime();

            bool entryStarted = false;
            bool entryEnded = false;

            for (int i = 0; i < calLines.Length - 1; i++)
            {
                // define start date
                if (calLines[i].StartsWith("DTSTART"))
                {
                    beginDate = GetCalendarEntry(calLines[i]);

                    // add if end date was already read
                    if (entryEnded == true && beginDate.Date == endDate.Date)
                    {
                        AddCheckedSpecialValue(existingEntries, beginDate, true);
                        AddCheckedSpecialValue(existingEntries, endDate, false);
                    }

                    // Any pending end is discarded at each start, whether or not it was used; a
                    // start without one waits for its end.
                    entryStarted = !entryEnded;
                    entryEnded = false;

                }

                // define end date
                if (calLines[i].StartsWith("DTEND"))
                {
                    endDate = GetCalendarEntry(calLines[i]);
                    entryEnded = true;

                    // add if end date was already read
                    if (entryStarted == true)
                    {
                        if (beginDate.Date == endDate.Date)
                        {
                            AddCheckedSpecialValue(existingEntries, beginDate, true);
                            AddCheckedSpecialValue(existingEntries, endDate, false);
                        }

                        entryStarted = false;
                        entryEnded = false;

                    }
                }
            }

            return existingEntries;
        }

        /// <summary>
        /// Finds the Manual-priority special event for beginDate's date, creating and adding one
        /// with an empty time-value list if none exists. It then adds the time-of-day value unless
        /// an equal one is already there, and returns the date it was given unchanged.
        /// </summary>
        private static DateTime AddCheckedSpecialValue(BACnetSpecialEventList existingEntries, DateTime beginDate, bool bValue)
        {
            BACnetCalendarEntry day = new BACnetCalendarEntry(new BACnetDate(beginDate));
            BACnetSpecialEvent specialDay =
            existingEntries.GetSpecialEvent(day, (uint)BACnetSpecialEventPriority.Manual);
            if (specialDay == null)
            {
                specialDay = new BACnetSpecialEvent(day,
                        (uint)BACnetSpecialEventPriority.Manual,
                        new BACnetTimeValueList());
                existingEntries.AddBACnetSpecialEvent(specialDay);
            }

            BACnetTimeValue weekday =
                new BACnetTimeValue(
                        new BACnetTime(beginDate),
                        new BACnetValue(bValue));
            if (!specialDay.listOfTimeValues.ContainsTimeValue(weekday))
            {
                specialDay.listOfTimeValues.AddBACnetTimeValue(weekday);
            }
            return beginDate;
        }

        /// <summary>
        /// Reads the calendar item's date list and merges the file's entries into it. The merged
        /// list is written back into the same XML and pushed to the tree item; it holds imported
        /// entries first, then earlier ones that were not re-imported.
        /// </summary>
        public static void ImportICS(string fileName, ITcSmTreeItem calendarItem)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
            XmlDocument calendarDoc = GetXml(calendarItem);

            BACnetCalendarEntry[] existingEntries =
                BACnetObjectConfiguration.ReadProperty<BACnetCalendarEntry[]>(
                calendarDoc,
                BACnetPropertyIdentifier.Datelist);

            BACnetCalendarEntry[] importedEntries = GetImportedICSData(sr, existingEntries);
            BACnetObjectConfiguration.WriteProperty<BACnetCalendarEntry[]>(
                calendarDoc,
                BACnetPropertyIdentifier.Datelist,
                importedEntries);

            ExtensionHelper.XmlHelper.ConsumeParameters(calendarItem, calendarDoc);

            sr.Close();
        }

        /// <summary>
        /// Each of the three role checks accepts two class ids, and the three pairs are distinct,
        /// so an item's XML matches at most one role.
        /// </summary>
        public static bool IsServer(XmlDocument doc)
        {
            if (ExtensionHelper.XmlHelper.GetCLSID(doc) == 0x03060110 || ExtensionHelper.XmlHelper.GetCLSID(doc) == 0x030A0110)
            {
                return true;
            }
            return false;
        }

        public static bool IsClient(XmlDocument doc)
        {
            if (ExtensionHelper.XmlHelper.GetCLSID(doc) == 0x03060120 || ExtensionHelper.XmlHelper.GetCLSID(doc) == 0x030A0120)
            {
                return true;
            }
            return false;
        }

        public static bool IsNotificationSink(XmlDocument doc)
        {
            if (ExtensionHelper.XmlHelper.GetCLSID(doc) == 0x03060130 || ExtensionHelper.XmlHelper.GetCLSID(doc) == 0x030A0130)
            {
                return true;
            }
            return false;
        }
    }
}
