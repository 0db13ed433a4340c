using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.Library;

namespace TwinCAT.BACnet.Library
{
    public class ExpExportBase
    {
        /// <summary>
        /// selected xml export format
        /// </summary>
        public ExportMode ExpMode = ExportMode.CFC;  
        /// <summary>
        /// option if io export should be created
        /// </summary>
        public bool ExpOptionIoExport = true;
        /// <summary>
        /// option if task config should be created (static)
        /// </summary>
        public bool ExpOptionTaskCfg = true;
        /// <summary>
        /// cycle time in ms which is exported in the task configuration
        /// </summary>
        public uint ExpOptionTaskCycle = 10;
        /// <summary>
        /// task priority of the export BACnet Program
        /// </summary>
        public uint ExpOptionTaskPrio = 0;
        /// <summary>
        /// option if plc library loader should be attached to the exp file
        /// </summary>
        public bool ExpOptionPlcLibs = true;
        /// <summary>
        /// option if client objects are global or in a specific program
        /// </summary>
        public bool ExpOptionGlobal = true;
        /// <summary>
        /// option if FB is read/write or read only type
        /// </summary>
        public bool ExpOptionWriteFBs;
        /// <summary>
        /// option if local objects to the adapter should refer their parents by adapter names of just by name
        /// </summary>
        public bool ExpOptionAdapterName;

        //for analyzing twincat xml
        public XmlDocument doc = new XmlDocument();

        //used global variables
        public ITcSmTreeItem ipItem;
        /// <summary>
        /// These must be set before export; ipRoot is the tree node whose children are the adapters
        /// scanned.
        /// </summary>
        public ITcSysManager2 ipSysMan;
        public ITcSmTreeItem ipRoot;

        /// <summary>
        /// global overall sections for plc generation
        /// </summary>
        public Dictionary<string, StringBuilder> ExpPlcExpSections;
        /// <summary>
        /// global function calls for the adapter program
        /// </summary>
        public Dictionary<string, List<string>> ExpPlcFunctionCalls;
        /// <summary>
        /// global io sections for plc generation
        /// </summary>
        public Dictionary<string, StringBuilder> ExpPlcIoSections;
        
        /// <summary>
        /// checks if varname already exits in a list of names, in this case it alters the name
        /// </summary>
        /// <param name="varName"></param>
        /// <param name="usedObjNames"></param>
        /// <returns></returns>
        public string CheckVarName(string varName, List<string> usedObjNames, Dictionary<string, StringBuilder> usedSections)
        {
            // Returns varName, or varName_N with the smallest counter that hits neither the name
            // list nor the section keys. Example: "Device" with "Device" and "Device_1" used gives
            // "Device_2".
            int i = 1;
            string s = varName;
            bool finished = false;
            // Each new candidate from the section check is run again against the name list,
            // because a rename can collide with either. The counter only grows, so no suffix is
            // tried twice.
            while (!finished)
            {
                finished = true;
                // Either collection may be null, and then it is not checked.
                if (usedObjNames != null) while (usedObjNames.Contains(varName))
                {
                    varName = s + "_" + i;
                    i++;
                   
                }
                if (usedSections != null) while (usedSections.ContainsKey(varName))
                {
                    finished = false;
                    varName = s + "_" + i;
                    i++;
                }
            }
            return varName;
        }
    }
}
