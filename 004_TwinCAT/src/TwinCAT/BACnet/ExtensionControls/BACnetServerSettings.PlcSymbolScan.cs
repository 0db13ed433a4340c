using System;
using System.Collections.Generic;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Extension;
using System.Windows.Forms;
using System.Xml;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using System.Reflection;

namespace TwinCAT.BACnet.ExtensionControls
{
	public partial class BACnetServerSettings : System.Windows.Forms.UserControl, ITcSmExtensionPP3
	{
		// This method GenerateExternalIoLinks() uses the description from the respective 
		// BACnet symbol node within the PLC symbol XML file to generate the defined IO links 
		// for this symbol, which could be also output links to PLC variables. 
		private void GenerateExternalIoLinks(XmlNode symNode, string symName)
		{
			// Let us first collect all ExtLink description data for this symbol
			List<ExternalLinkInfo> linkInfos = GetExternalLinkInfo(symName, symNode);

			// Continue only if this symbol loaded successfully the ExtLink meta data:
			if (linkInfos.Count > 0)
			{
				// Run over all ExtLinks defined for this PLC symbol symInfo... 
				foreach (ExternalLinkInfo i in linkInfos)
				{
					// Do we have a 1:1 port-to VARIABLE connection?
					if (i.path2 == "")
					{
						// We need to know the data type of the target PLC variable: 
						// but we should keep in mind than mapping to STRING(nn) is 
						// special -- because STRING(nn) has a size of nn+1 bytes:
						string typ = symNode.SelectSingleNode("Type").InnerText;
						// This is the default size derived from the PLC base type. A STRING(nn)
						// variable holds nn+1 bytes, so an explicit bitSize attribute below takes
						// priority.
						int bitsize = (int)XmlHelper.GetPlcBaseTypeBitSize(typ);

						// If we found an embedded bitsize attribute, let us use this instead:
						if (i.bitSize > 0)
						{
							bitsize = i.bitSize;
						}

						// First, let us figure out whether the BACnet symbol is an input...
						int io = GetSymbolInOutType(ref symName, tpyDoc);

						ITcSmTreeItem varItem = null;

						// Find that variable in the collected list of all known PLC variables:
						if (plcVarTables[io].ContainsKey(symName))
						{
							varItem = plcVarTables[io][symName];
						}
						else
						{
							try
							{
								// The exact name is tried first, then the name without leading
								// dots. A miss on both ends processing of all remaining links for
								// this symbol, not only this one.
								varItem = plcVarTables[io][symName.TrimStart('.')];
							}
							catch (KeyNotFoundException)
							{
								AppendLog("Symbol (" + symName + "): " + "could not link external variable (ExtLink), because symbol not found in plcVarTables.");
								return;
							}
						}

						// Get the XML data and parse it to find the required variable ItemId:
						XmlDocument xmlVar = BACnetExtension.GetXml(varItem);
						// The default link target "TIVA(id)" is built from this ItemId. A missing
						// node or a non-numeric value throws here, outside the try block below.
						int varId = int.Parse(xmlVar.SelectSingleNode("/TreeItem/ItemId").InnerText);

						// By default, we prepare the var path using the ItemId only:
						string varPath = "TIVA(" + varId.ToString() + ")";

						// If enabled in the options, we link the full variable path instead: 
						if (m_bUseFullVarPath)
						{
							varPath = varItem.PathName;
						}

						// Let us create a link from our BACnet server port to that target PLC variable:
						try
						{
							// In case we have already this link (from an older version), we must not create it again: 
							if (!IsAlreadyLinkedbyOldMapping(varPath, i.path1))
							{
								// A failure here skips both the counter and SaveVariableLink, and
								// is only logged.
								_ipSysMan.LinkVariables(varPath, i.path1, i.offs1, i.offs2, bitsize);

								// So, we managed to create a new link. 
								stat_linksCreated++;
							}
							// Always save this ExtLink, so it will not be deleted when the ExtLinks have been customized.
							SaveVariableLink(varPath, i.path1);
						}
						catch (System.Exception)
						{
							AppendLog("Symbol (" + symName + "): " + "could not link external variable (ExtLink).");
						}
					}
					else
					{
						// (In this case ExtLink is defining some special VARIABLE to PORT linking directly)

						// We need to determine the bitsize from the smaller of both linkpoints:
						try
						{
							// If the connection is directly to variables, there might be a shortage in bitsize! 
							int bitsize1 = GetVarBitSize(i.path1);
							int bitsize2 = GetVarBitSize(i.path2);

							// We wanna match a possible destination size...
							int bitsize = Math.Min(bitsize1, bitsize2);

							// If we found an embedded bitsize attribute, let us use this instead:
							if (i.bitSize > 0)
							{
								bitsize = i.bitSize;
							}

							// Let us create a link from our BACnet server port to that target PLC variable:
							// In case we have already this link (from an older version), we must not create it again:
							if (!IsAlreadyLinkedbyOldMapping(i.path1, i.path2))
							{
								_ipSysMan.LinkVariables(i.path1, i.path2, i.offs1, i.offs2, bitsize);

								// So, we managed to create a new link. 
								stat_linksCreated++;
							}
							// Always save this ExtLink, so it will not be deleted when the ExtLinks have been customized.
							SaveVariableLink(i.path1, i.path2);
						}
						catch (System.Exception)
						{
							AppendLog("Symbol (" + symName + "): " + "could not link external variables (ExtLink2).");
						}
					}
				}
			}
		}

		// This method GenerateNestedObjIds() uses the PLC symbol structure... 
		// ...to create the required 32bit BACnet ObjectIds for FB_BACnet... functional blocks. 
		// In simple words, for all BACnet functional blocks, which are members of a data structure, 
		// we simply generate new ObjectIds here on the basis of that structure information
		private void GenerateNestedObjIds(XmlNode symNode, string symName, bool bRootLvl, int startObjId, List<UInt32> createdObjectIds, Dictionary<string, PlcPropInfo> plcPropInfos)
		{
			// The entry under the empty key holds properties that belong to this symbol itself. It
			// is applied once and then removed, so a recursive call does not apply it again.
			if(plcPropInfos.ContainsKey(""))
			{
				AddSymNodeProps(symName, symNode, plcPropInfos[""]);
				plcPropInfos.Remove("");
			}
			string type = symNode.SelectSingleNode("Type").InnerText;

			DataTypeNodeInfo typeInfo = GetDataTypeNodeCachedInfo(type);
			XmlNode typeNode = typeInfo.arrayInfo;

			int objIdInc = -1;

			// first check object id properties
			int symNodeObjId = GetObjectIdPropertyValue(symName, symNode, startObjId);
			// A symbol's own object id property overrides the inherited start id. The array
			// increment is only read in this case, so otherwise objIdInc stays -1.
			if (symNodeObjId != -1)
			{
				startObjId = symNodeObjId;
				objIdInc = GetArrayElementIncrementValue(symName, symNode);
			}

			if (typeNode != null)
			{
				UInt32 arrayNbr = typeInfo.arrayNbr;
				int arrayLBnd = typeInfo.arrayLBnd;

				XmlNode subTypeNode = null;

				// The element type is what follows the last "OF " in the type text, matched
				// case-insensitively. For example, "ARRAY [1..3] OF FB_BACnetAI" gives
				// "FB_BACnetAI".
				int posOf = type.ToUpper().LastIndexOf("OF ");

				string subType = null;

				if (posOf > 0)
				{
					subType = type.Substring((posOf + 3)).Trim();
					if (subType != null)
					{
						subTypeNode = GetDataTypeNodeCached(subType);
						
					}

					if (subTypeNode != null && subType.ToLower().StartsWith("fb_bacnet"))
					{
						// Child instances are named by their real index, from arrayLBnd to
						// arrayLBnd + arrayNbr - 1. An array declared [1..3] therefore visits
						// "[1]", "[2]" and "[3]", not "[0]".
						for (int i = arrayLBnd; i < arrayLBnd + arrayNbr; i++)
						{
							string subSymName = symName + "[" + i.ToString() + "]";
							XmlNode subSymNode = (XmlNode)m_plcSymTable[subSymName]["XmlNode"];

							GenerateNestedObjIds(subSymNode, subSymName, false, startObjId, createdObjectIds, ReducePlcPropInfosDepth(plcPropInfos, subSymName));
							// With no increment property (objIdInc stays -1), every element starts
							// from the same id. GenerateNewIDwithOffset then pushes each element
							// to the next free value.
							if (objIdInc != -1)
							{
								startObjId += objIdInc;
							}
						}
						// Arrays of FB_BACnet elements are handled fully by the recursion above.
						// Returning here skips the per-structure object creation below.
						return;
					}
				}
			}
			else
			{
				// check if top of structure or nested fb has an object type property
				ushort symNodeObjType = GetObjectTypePropertyValue(symName, symNode);

				// if we have no injected object type, check if we have this property on sub items
				if (typeInfo.dataTypeNode != null)
				{
					foreach (XmlNode subNode in typeInfo.subItems)
					{
						ushort objectType = GetObjectTypePropertyValue(symName, subNode);
						// 0xFFFF means no object type property. When several sub items carry one,
						// the last one in the list wins.
						if (objectType != 0xFFFF)
						{
							// Overwrite object type from property								
							symNodeObjType = objectType;
						}
					}
				}
				// Create nested object now
				if (startObjId != -1 && symNodeObjType != 0xFFFF)
				{
					// Add to nested id table
					m_nestedIdtable.Add(symName, GenerateNewIDwithOffset((uint)startObjId, symNodeObjType, createdObjectIds).GetInstanceId());
				}

				if (typeInfo.dataTypeNode != null)
				{
					GenerateNestedObjIdsFb(symName, typeInfo.subItems, startObjId, createdObjectIds, plcPropInfos);
				}

			}
		}

		// Automatic assignment of the optional BACnet Instance numbers of fb_BACnet... structures
		/* The problem to solve is how to assign all BACnet Instance-Numbers of the various automatically generated
		 * BACnet-Objects. */

		public BACnetObjectIdentifier GenerateNewIDwithOffset(uint offset, uint objType, List<UInt32> usedIds)
		{
			// The object type goes into the bits above bit 22 and the offset is added into the low
			// 22 bits. For example, objType 2 with offset 100 gives (2 << 22) + 100 = 8388708. An
			// offset of 2^22 or more carries into the type bits.
			uint newId = (objType << 22) + offset;

			while (usedIds.Contains(newId)) newId += 1;

			// The list is shared across calls and is extended here, so later calls skip this id. A
			// used id moves the new id up by one until it finds a free value.
			usedIds.Add(newId);

			return new BACnetObjectIdentifier(newId);
		}

		// Scans the BACnet properties of a PLC symbol and creates the corresponding BACnet objects or PLC mappings. 
		private void ScanSymbol(XmlNode symbolNode, XmlDocument tpyDoc, XmlNodeList varConfigs, string symName, string symType, List<XmlNode> subItems, List<UInt32> createdObjectIds)
		{
			Dictionary<string, string> descProps = new Dictionary<string, string>();
			Dictionary<string, string> linkVars = new Dictionary<string, string>();
			Dictionary<string, string> specialVars = new Dictionary<string, string>();

			ITcSmTreeItem bacViewItem = null;

			// Let us check whether this symbol (or actually any one of its nested "subsymbol")
			// contains at least one of the BACnet ADS properties ...
			XmlNodeList props = symbolNode.SelectNodes("./Properties/Property");
			List<XmlNode> symProps = GetSymProperties(symName, props);

			// Fill the appropriate description, variable and special property hash containers: 
			ScanSymbolProperties(descProps, linkVars, specialVars, symProps, symName);

			// Is this symbol of type pointer or reference? 
			bool isPtrSym = false;

			// The Pointer attribute counts as set for "1" or "true" in any case. Pointer and
			// reference symbols are never scanned as function blocks.
			XmlNode pointerAttribNode = symbolNode.SelectSingleNode("Type").Attributes.GetNamedItem("Pointer");
			if (pointerAttribNode != null)
			{
				if ((pointerAttribNode.InnerText == "1") || (pointerAttribNode.InnerText.ToLower() == "true"))
				{
					isPtrSym = true;
				}
			}

			// Is this a C++ BACnet function block symbol?
			if ((symType != null) && isBACnetFB(symType) && !isPtrSym)
			{
				// This is a FB_BACnet... C++ function block... 
				ScanFbProperties(descProps, linkVars, specialVars, symType, symName, bacViewItem, subItems, createdObjectIds);
			}
			else
			{
				// ... this is just about a regular symbol variable or POINTER/REFERENCE symbol variable with or without BACnet-to-PLC links. 
				if (descProps.Count > 0)
				{
					// Plain symbols get a mapping object only if they carry at least one
					// description property.
					CreatePlcMappingObject(symName, descProps, linkVars, specialVars, bacViewItem, true, createdObjectIds);
				}
			}

		}

		// This function yields symName, if symName does not contain any dot '.' character. 
		// If symName contains a dot ('.'), then GetSubItemVarName() returns that what comes after the last dot. 
		private string GetSubItemVarName(string symName)
		{
			if (symName.Contains("."))
			{
				return symName.Substring((symName.LastIndexOf(".") + 1));
			}

			return symName;
		}

		private bool hasStaticProcessData(ushort prop)
		{
			return (prop == (ushort)BACnetPropertyIdentifier.AmsNetId ||
				prop == (ushort)BACnetPropertyIdentifier.ServerStatus ||
				prop == (ushort)BACnetPropertyIdentifier.ServerControl ||
				prop == (ushort)BACnetPropertyIdentifier.DeviceStatus ||
				prop == (ushort)BACnetPropertyIdentifier.ClientStatus ||
				prop == (ushort)BACnetPropertyIdentifier.ClientControl);
		}

		private bool hasSpecialPlcMappingProps(Dictionary<string, string> props, Dictionary<string, string> linkVars)
		{
			// Client control and status links count only together with a bacnet_deviceid property.
			// The other four link values count on their own.
			return linkVars.ContainsValue("bacnet_serverstatus") ||
					linkVars.ContainsValue("bacnet_devicestatus") ||
					linkVars.ContainsValue("bacnet_servercontrol") ||
					linkVars.ContainsValue("bacnet_amsnetid") ||
					(
						(linkVars.ContainsValue("bacnet_clientcontrol") || linkVars.ContainsValue("bacnet_clientstatus"))
						&& props.ContainsKey("bacnet_deviceid")
					);
		}

		private string getStaticProcessDataName(ushort prop)
		{
			switch (prop)
			{
				case (ushort)BACnetPropertyIdentifier.ServerStatus: return "Server Status";
				case (ushort)BACnetPropertyIdentifier.ServerControl: return "Server Control";
				case (ushort)BACnetPropertyIdentifier.DeviceStatus: return "Device Status";
				case (ushort)BACnetPropertyIdentifier.AmsNetId: return "AmsNetId";
				case (ushort)BACnetPropertyIdentifier.ClientStatus: return "Client Status";
				case (ushort)BACnetPropertyIdentifier.ClientControl: return "Client Control";
			}
			// Null means the property is not one of the static process-data items listed in
			// hasStaticProcessData.
			return null;
		}


		private bool isServerItemProcessData(ushort prop)
		{
			return (prop == (ushort)BACnetPropertyIdentifier.ServerStatus || prop == (ushort)BACnetPropertyIdentifier.ServerControl);
		}

		private bool isClientItemProcessData(ushort prop)
		{
			return (prop == (ushort)BACnetPropertyIdentifier.ClientStatus || prop == (ushort)BACnetPropertyIdentifier.ClientControl);
		}

		private bool isDeviceItemProcessData(ushort prop)
		{
			return (prop == (ushort)BACnetPropertyIdentifier.AmsNetId || prop == (ushort)BACnetPropertyIdentifier.DeviceStatus);
		}

		// BACnet uses character coding of IEC10646. By means of BACnet characters, it is possible 
		// to produce ASCII strings, which can by reprocessed again by XML serializers. The input
		// argument objName is an XML-serialized string containing a BACnet character string. 
		// This function GetDecodedObjName() will output the ASCII string from the XML serialized 
		// input string objName.  

		private string GetDecodedObjName(string objName)
		{
			if (objName == null) return null;

			// check needed for legacy behavior: take string directly when it is not a IEC10646 encoded string
			if (objName.Contains("<") && objName.Contains(">"))
			{
				try
				{

					System.Xml.Serialization.XmlSerializer xsr;
					Type type = typeof(string);

					// A BACnetCharacterString root element is deserialized as that type. Any other
					// XML is tried as a plain serialized string.
					if (objName.StartsWith("<BACnetCharacterString>"))
					{
						type = typeof(BACnetCharacterString);
					}

					xsr = new System.Xml.Serialization.XmlSerializer(type);

					System.IO.MemoryStream ms = new System.IO.MemoryStream();

					System.IO.StreamWriter writer = new System.IO.StreamWriter(ms);

					writer.Write(objName);
					writer.Flush();
					// The writer must be flushed and the stream rewound, otherwise the
					// deserializer reads from the end and finds nothing.
					writer.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

					var resObj = xsr.Deserialize(ms);

					if (resObj is String)
					{
						return (String)resObj;
					}

					if (resObj is BACnetCharacterString)
					{
						return ((BACnetCharacterString)resObj).stringData;
					}

				}
				catch (System.Exception)
				{
				}
			}

			return objName;
		}

		// This function VerifyObjectType() ... compares the object type of that BACnet object ... 
		// ... with the object type of the symbol. 
		// There are certain symbols, which are supposed to produce BACnet-A, BACnet-D and also BACnet-I objects. 
		// In other words... the PLC symbols, which correspond with a BACnet object and the true type of that BACnet object must be the same. 
		private bool VerifyObjectType(ITcSmTreeItem bacObj, XmlDocument doc, BACnetObjectType objType, string expSymName)
		{
			/*
			 * This function verifies the actual object type of a BACnet object with the actually expected target BACnet object type. 
			*/
			/*
			 * As an input, this function expects... 
			 *   bacObj ... a reference to the PLC BACnet TIID <-> BO TISV tree element. This will become a parent object, 
			 *       as soon as BACnet properties of the PLC symbol were linked with the actual BACnet object's TISV entries. 
			 *   doc ... the input argument XmlDocument type object with the complete XML description of the BACnet object 
			 *   objType ... the actual expected BACnet object type
			*/

			ushort bacObjType = XmlHelper.ReadObjectType(doc);

			// Only the numeric object type is compared. bacObj and expSymName are not used here.
			if (bacObjType != (ushort)(int)objType)
				return false;

			return true;
		}

		// This next function, VerifyPathName(), ... checks whether the actual path name of a BACnet object ... 
		// ... corresponds with the path name, which is expected by the name of the PLC symbol. 
		private bool VerifyPathName(ITcSmTreeItem bacObj, XmlDocument doc, BACnetObjectType objType, string expSymName)
		{
			/* This function uses the symbol name as well as the BACnet base symbol type 
			 * to verify whether the symbol represents a structure or list member */

			expSymName = expSymName.TrimStart('.');

			// Are there any "virtual subitems" like arrays or structure members or structures or list members...
			string[] symSubNames = expSymName.Split('.');

			// Since FILE objects provide no definition of FileName property, we will not have a BACnet object!
			// Here we just compare bacObj.PathName with TcSymbolName:  
			if (objType == BACnetObjectType.File && PropertyDescriptions.IsPropertyDisabled(doc, BACnetPropertyIdentifier.FileName))
			{
				// Here the whole symbol name is treated as one segment, so its dots do not add
				// structure levels.
				symSubNames = new string[1];
				symSubNames[0] = expSymName.TrimStart('.');
			}

			string expPathName = BACnetExtension.GetClientServerTreeItem(bacObj).PathName;

			for (int i = 0; i < symSubNames.Length; i++)
			{
				if (symSubNames[i] != "")
				{
					// Each non-empty name segment adds "^segment" plus the tree name of a
					// StructuredView with id 0. This mirrors the expected tree path one structure
					// level per dot.
					expPathName = expPathName + '^' + symSubNames[i] + TreeItemNaming.GetTreeItemName("", new BACnetObjectIdentifier(BACnetObjectType.StructuredView, 0));
				}
			}

			//Remove the object BACnetObjectIdentifier
			string actPathName = bacObj.PathName;
			// The last "^" part of the actual path is the object's own entry, so it is cut off
			// before the comparison.
			if (actPathName.Contains("^"))
			{
				actPathName = actPathName.Substring(0, actPathName.LastIndexOf("^"));
			}

			// Let us compare both strings...  
			if (expPathName == actPathName)
				return true;

			return false;
		}
		private DeviceTreeItemHelper GetDeviceTreeHelper(ITcSmTreeItem ipDev, uint deviceId)
		{
			DeviceTreeItemHelper helper;
			// The control's own parent device uses the shared client table. Other devices get one
			// helper each, created on first use and keyed by PathName.
			if(ipDev == _ipItem.Parent)
			{
				helper = m_clientTable;
			}
			else
			{
				if (!m_adapterTable.ContainsKey(ipDev.PathName))
				{
					DeviceTreeItemHelper newHelper = new DeviceTreeItemHelper();
					newHelper.Init(ipDev);
					m_adapterTable.Add(ipDev.PathName, newHelper);
				}
				helper = m_adapterTable[ipDev.PathName];
			}
			return helper;
		}
	}
}
