/*
 * Helpers for automapping PLC symbols onto BACnet objects in the server settings control.
 * ScanSymbolProperties turns a symbol's XML property nodes into several outputs: value and
 * description dictionaries, link-variable entries and the shared m_externalLinkTable.
 * WriteObjectParamter then registers the object in m_objTable and m_symCacheTable. It stores
 * bacnetinternal_ entries as PlcTag_ nodes and writes the remaining supported properties through
 * the object helper. IsChangedPropertyWrite compares each value with the Prop_<id> node kept in
 * the extension XML, then updates that node. The progress helpers drive progressDialog and
 * unMapProgressDialog, and the nested types carry per-object, link and remote-access data between
 * these steps.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Windows;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using TwinCAT.TypeSystem;
using TCatSysManagerLib;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Extension;
namespace TwinCAT.BACnet.ExtensionControls
{
	public partial class BACnetServerSettings : System.Windows.Forms.UserControl, ITcSmExtensionPP3, ITcSmExtensionPP2, ITcSmExtensionPP
	{
		/// <summary>
		/// Reads Name and Value from each node and ignores names not starting with "bacnet" in any
		/// case. It adds the expanded value to props and the description to propDesc, first
		/// occurrence winning. Link-path properties are moved out of props into m_externalLinkTable
		/// under key symName+name and noted in linkVars. Other link properties map symName to name
		/// in linkVars. Any exception skips the node, and it is logged only when iPass is 1.
		/// </summary>
		private void ScanSymbolProperties(Dictionary<string,string> props, Dictionary<string,string> propDesc, Dictionary<string,string> linkVars, List<System.Xml.XmlNode> properties, string symName)
		{
			foreach(System.Xml.XmlNode nInfo in properties)
			{
				try
				{
					string name = NormalizeString(nInfo.SelectSingleNode("Name").InnerText);
					string val = NormalizeValueString(nInfo.SelectSingleNode("Value").InnerText);
				
					// if not prefixed with BACnet ignore
					if(!name.ToLower().StartsWith("bacnet"))
						continue;
				
					if(!props.ContainsKey(name))
						props.Add(name, ExpandPropValue(symName, val));

					// A node without a Desc child gets an empty description, which yields a single
					// empty flag.
					string descVal = "";
					if(nInfo.SelectSingleNode("Desc") != null)
						descVal = NormalizeValueString(nInfo.SelectSingleNode("Desc").InnerText);
					
					// Flags are lower-cased, stripped of spaces and split on commas, so "No Link,
					// CreateIO" becomes "nolink" and "createio".
					List<string> descSplit = new List<string>(descVal.ToLower().Replace(" ","").Split(new char[] {','}));
				
					bool HasReference = false;
					// Any flag containing "reference" turns off default linking, but explicit
					// "link" or "linkinternal" flags still force it.
					foreach(string element in descSplit)
					{
						if(element.Contains("reference"))
							HasReference = true;
					}
				
					// && binds tighter than ||, so this reads as one of two cases. Either there is
					// no "nolink" flag, no no-link property and no reference flag, or
					// "linkinternal" or "link" is present.
					if(!descSplit.Contains("nolink") && !IsNoLinkProperty(name) && !HasReference || descSplit.Contains("linkinternal") || descSplit.Contains("link"))
					{
						if(IsLinkPath(descSplit))
						{
							int nInOut = 0;
						
							try
							{
								// A nonzero result from GetVarInOutTypeCached gives nInOut 0, and
								// zero gives 1. If the lookup throws, the property is removed from
								// props, and the continue also skips recording its description.
								if(GetVarInOutTypeCached(val, descSplit.Contains("createio"))!=0)
									nInOut = 0;
								else
									nInOut = 1;
							}
							catch(Exception ex)
							{
								if(iPass==1)
									AppendLog("Symbol ("+symName+"): could not resolve linkpath variable. ("+val+")");
							
								props.Remove(name);
								continue;
							}
						
							LinkPathInfo lpInfo = new LinkPathInfo(val, nInOut);
						
							// optoinal extlink
							string strDesc = descVal;
							// Text between the first "<" and the first ">" is split on commas or
							// semicolons into offs1, offs2 and bitSize. For example,
							// "link,<0,8,1>" gives 0, 8 and 1. Fewer than three parts or
							// non-numeric text throws into the outer handler, which leaves the
							// value already added to props in place.
							if(strDesc.Contains("<") && strDesc.Contains(">"))
							{
								string strLink = strDesc.Substring(strDesc.IndexOf("<")+1,strDesc.IndexOf(">")-strDesc.IndexOf("<")-1);
							
								string[] split = strLink.Split(new char[] {',',';'});
								lpInfo.offs1 = int.Parse(split[0]);
								lpInfo.offs2 = int.Parse(split[1]);
								lpInfo.bitSize = int.Parse(split[2]);
							}
						
							// Several link paths for the same symbol property build up in one list
							// under symName+name.
							if(!m_externalLinkTable.ContainsKey(symName+name))
							{
								List<LinkPathInfo> newLink = new List<LinkPathInfo>();
								newLink.Add(lpInfo);
								m_externalLinkTable.Add(symName+name, newLink);
							}
							else
							{
								m_externalLinkTable[symName+name].Add(lpInfo);
							}
						
							// The value leaves props so it is not written as a BACnet property.
							// linkVars keeps symName+name so the mapping step can find it, and the
							// continue skips propDesc.
							props.Remove(name);
						
							// also add property which needs to be linked to normal link
							// table (needs special treatment later when mapping)
							if(!linkVars.ContainsKey(symName+name))
								linkVars.Add(symName+name, name);
						
							continue;
						}
					
						// Only the first link property of a symbol is kept under key symName. A
						// later one never replaces it, and the nested condition decides whether
						// the duplicate is logged.
						if(IsLinkProp(name, symName))
						{
							if(!linkVars.ContainsKey(symName))
								linkVars.Add(symName, name);
							else
							{
								if(!name.ToLower().StartsWith("extlink") || (!name.Contains("<") || !name.Contains(">")))
								{
									if(iPass==1)
										AppendLog("Symbol ("+symName+"): contains 2 BACnet properties to link. ("+name+","+linkVars[symName]+")");
								}
							}
						}
					}
					// Every property that reaches this point gets its description recorded, linked
					// or not. A repeated name keeps the first description.
					if(!propDesc.ContainsKey(name))
						propDesc.Add(name, descVal);
				
				}
				catch(Exception e)
				{
					if(iPass==1)
						AppendLog("Symbol ("+symName+"): could not parse property.");
				}
			}
		}
		
		/// <summary>
		/// The in-progress flag is cleared even when no dialog exists.
		/// </summary>
		private void CloseProcessDialog()
		{
			if(progressDialog!=null)
				progressDialog.Close();
			
			bPlcMappingInProgress = false;
		}
		
		private void UpdateProcessLabel()
		{
			progressDialog.label.SuspendLayout();
			progressDialog.label.Text = curProgressLabel;
			progressDialog.label.ResumeLayout();
		}
		
		/// <summary>
		/// Steps the bar once for each step queued in m_nProgressSteps. It then shows
		/// curProgressLabel and forces a repaint so the change is visible during long mapping work.
		/// </summary>
		private void PerformProgressSteps()
		{
			while(m_nProgressSteps-- > 0)
				progressDialog.progressBar1.PerformStep();
			
			progressDialog.label.SuspendLayout();
			progressDialog.label.Text = curProgressLabel;
			progressDialog.label.ResumeLayout();
			
			progressDialog.Update();
			progressDialog.Refresh();
		}
		
		/// <summary>
		/// The maximum is twice the symbol count, so 50 entries in m_plcSymTable give a 0..100 bar
		/// with step 1.
		/// </summary>
		private void UpdateProgessDialog()
		{
			progressDialog.label.SuspendLayout();
			progressDialog.progressBar1.Minimum = 0;
			progressDialog.progressBar1.Maximum = m_plcSymTable.Count*2;
			progressDialog.progressBar1.Step = 1;
			progressDialog.label.ResumeLayout();
			progressDialog.Update();
			progressDialog.Refresh();
		}
		
		/// <summary>
		/// Resets the unmap bar to unMapChilds single steps for the unlink phase.
		/// </summary>
		private void UpdateUnMapProgessDialogUnlink()
		{
			unMapProgressDialog.label.SuspendLayout();
			unMapProgressDialog.progressBar1.Minimum = 0;
			unMapProgressDialog.progressBar1.Maximum = unMapChilds;
			unMapProgressDialog.progressBar1.Step = 1;
			unMapProgressDialog.label.Text = "Unlink PLC symbols...";
			unMapProgressDialog.label.ResumeLayout();
			unMapProgressDialog.Update();
			unMapProgressDialog.Refresh();
		}
		
		/// <summary>
		/// Same reset as for unlinking, but with the label for the object-removal phase.
		/// </summary>
		private void UpdateUnMapProgessDialogRemoveObjects()
		{
			unMapProgressDialog.label.SuspendLayout();
			unMapProgressDialog.progressBar1.Minimum = 0;
			unMapProgressDialog.progressBar1.Maximum = unMapChilds;
			unMapProgressDialog.progressBar1.Step = 1;
			unMapProgressDialog.label.Text = "Removing objects...";
			unMapProgressDialog.label.ResumeLayout();
			unMapProgressDialog.Update();
			unMapProgressDialog.Refresh();
		}
		
		/// <summary>
		/// Advances the unmap bar by one step and repaints immediately.
		/// </summary>
		private void PerformUnMapProgressStep()
		{
			unMapProgressDialog.progressBar1.PerformStep();
			unMapProgressDialog.Update();
			unMapProgressDialog.Refresh();
		}
		
		/// <summary>
		/// Handles only bacnetinternal_ entries for a remote object. Each one is stored as a
		/// PlcTag_ node in doc, with the prefix removed from the tag name, and then removed from
		/// props. The caller's dictionary is left holding only the other properties.
		/// </summary>
		private void WriteObjectParamterRemote(Dictionary<string,string> props, Dictionary<string,string> propDescs, string symName,BACnetObjectType objType, BACnetObjectProperties objPropHelper, List<uint> createdObjectIds)
		{
			// Keys are copied before the loop because removing entries while enumerating
			// props.Keys would invalidate the enumerator.
			string[] keys = new string[props.Count];
			props.Keys.CopyTo(keys,0);
			
			foreach(string key in keys)
			{
				if(key.ToLower().StartsWith("bacnetinternal_"))
				{
					SavePlcTagInfo(doc, key.Remove(0, "bacnetinternal_".Length), props[key], propDescs[key]);
					
					props.Remove(key);
				}
			}
		}
		/// <summary>
		/// Needs "bacnet_objectidentifier" and "bacnet_objectname" in props, since the indexer
		/// throws without them. It parses the identifier, registers the object under its name and
		/// its lower-cased symbol, and stores internal tags. Each remaining property is matched to
		/// a supported offline property and written when IsChangedPropertyWrite allows it. Range
		/// checks are turned off through ExtensionCtrl.skipChecks until the end.
		/// </summary>
		private void WriteObjectParamter(Dictionary<string,string> props, Dictionary<string,string> propDescs, string symName,BACnetObjectType objType, BACnetObjectProperties objPropHelper, List<uint> createdObjectIds)
		{
			// Skip valid checks for property attribute ranges
			ExtensionCtrl.skipChecks = true;
			PropEntryDesc objIdDesc = PropertyDescriptions.GetPropDesc((uint)BACnetPropertyIdentifier.ObjectIdentifier);
		
			BACnetObjectIdentifier objId = (BACnetObjectIdentifier)ParseHelper.ParseBACnetDataString(props["bacnet_objectidentifier"], objIdDesc, (ushort)objType);
			string objName = props["bacnet_objectname"];
		
			// A notification class without its own value gets one equal to its instance number, so
			// instance 5 gives "5".
			if(objType == BACnetObjectType.NotificationClass && !props.ContainsKey("bacnet_notificationclass"))
			{
				props.Add("bacnet_notificationclass", objId.GetInstanceId().ToString());
			}
		
			stObjectInfo objInfo = new stObjectInfo();
			objInfo.treeItem = objPropHelper._ipTreeItem;
			objInfo.objId = objId.objId;
			objInfo.symName = symName;
		
			// A later mapping with the same object name overwrites the entry. The symbol cache is
			// keyed by the lower-cased symbol name, so lookups ignore case.
			if(m_objTable.ContainsKey(objName))
				m_objTable[objName] = objInfo;
			else
				m_objTable.Add(objName, objInfo);
		
			if(!m_symCacheTable.ContainsKey(symName.ToLower()))
				m_symCacheTable.Add(symName.ToLower(), objInfo);
			else
				m_symCacheTable[symName.ToLower()] = objInfo;
		
	
			// first handle all internal props
			string[] keys = new string[props.Count];
			// Internal tags are taken out before the main loop, which then enumerates props
			// directly with no further removals.
			props.Keys.CopyTo(keys,0);
			foreach(string key in keys)
			{
				if(key.ToLower().StartsWith("bacnetinternal_"))
				{
					SavePlcTagInfo(doc, key.Remove(0, "bacnetinternal_".Length), props[key], propDescs[key]);
					
					props.Remove(key);
				}
			}
		
		
			// now the normal props
			foreach(KeyValuePair<string,string> pValuePair in props)
			{
				// The object type is skipped here.
				if(pValuePair.Key.ToLower() == "bacnet_objecttype")
					continue;
			
				bool supported = false;
				// A key matches when it equals the lower-cased enum name after "bacnet_" is
				// removed, so "bacnet_presentvalue" matches PresentValue.
				foreach(BACnetPropertyIdentifier prop in ObjectDescriptions.SupportedOfflineProps(objType, false))
				{
					if(pValuePair.Key.Replace("bacnet_","") == prop.ToString().ToLower())
					{
						PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)prop);
						PropertyGridEntry prop_entry = new PropertyGridEntry(propDesc.propName, (uint)propDesc.propType, propDesc.propType.ToString(), null);
						prop_entry.eDesc = propDesc;
						
						try
						{
							// Empty values write nothing and re-enable nothing. They can still
							// count as supported below.
							if(pValuePair.Value != "")
							{
								// re-enable property?
								if(PropertyDescriptions.IsDynamicProperty(objType, prop) && PropertyDescriptions.IsPropertyDisabled(doc, prop, objType))
								{
									PropertyDescriptions.EnableProperty(doc, objType, prop);
									
									if(m_bReMap)
										LogDetail(objInfo.treeItem.Name, "Enable Property '"+prop+"'", symName);
								}
								
									
								// ObjectName is given to the grid entry as its raw string. Other
								// properties first load their current value from doc into
								// propValue before WriteGridData receives the new text.
								if(prop == BACnetPropertyIdentifier.ObjectName)
								{
									// handling write for ObjectName is different to the other properties
									string val = pValuePair.Value;
									if(IsChangedPropertyWrite(doc, prop, val))
									{
										prop_entry.Value = val;
										objPropHelper.WriteGridData(prop_entry, val);
										objPropHelper.CommitOfflineData(propDesc, prop_entry, doc);
										stat_propsWritten++;
										if(m_bReMap)
											LogDetail(objInfo.treeItem.Name, "Write Property '"+prop+"' ["+val+"]", symName);
									}
								}
								else
								{
									if(IsChangedPropertyWrite(doc, prop, pValuePair.Value))
									{
										prop_entry.propValue = BACnetObjectConfiguration.ReadProperty(doc, prop);
										objPropHelper.WriteGridData(prop_entry, pValuePair.Value);
										objPropHelper.CommitOfflineData(propDesc, prop_entry, doc);
										stat_propsWritten++;
										
										if(m_bReMap)
										{
											// The logged value is rendered back from the written
											// data and cut to 100 characters plus "..." when
											// longer.
											string val = propDesc.BACnetTypeToString(prop_entry.propValue, (ushort)objId.GetObjType(), (List<PropertyGridEntry>)null, true);
											val = val.Length>100?val.Substring(0,100)+"...":val;
											LogDetail(objInfo.treeItem.Name,"Write Property '"+prop+"' ["+val+"]", symName);
										}
									}
								}
							}
						}
						catch(Exception e)
						{
							AppendLog("Symbol ("+symName+"): Property "+pValuePair.Key.Replace("bacnet_","")+" could not parse property value ("+pValuePair.Value+"). ("+e.Message+")");
						}
					
						// A property counts as supported only if it is enabled after the write
						// attempt.
						if(!PropertyDescriptions.IsPropertyDisabled(doc, prop, objType))
							supported = true;
					}
				}
				
				// Blank values never warn, and a description containing "disable" also suppresses
				// the warning.
				if(!supported && pValuePair.Value.Replace(" ","") != "")
				{
					if(!propDescs.ContainsKey(pValuePair.Key) || !propDescs[pValuePair.Key].ToLower().Contains("disable"))
						AppendLog("Symbol ("+symName+"): Property "+pValuePair.Key.Replace("bacnet_","")+" not supported or disabled.");
				}
			}
			
			ExtensionCtrl.skipChecks = false;
		}
		
		/// <summary>
		/// Always stores newValue in the Prop_&lt;id&gt; node, creating the node if it is absent.
		/// Outside remapping it returns true. While remapping, it returns true only when the value
		/// differs from the stored one or m_bForceWrites is set. Any exception makes it return
		/// true, so the property is written anyway.
		/// </summary>
		private bool IsChangedPropertyWrite(XmlDocument doc, BACnetPropertyIdentifier propId, string newValue)
		{
			bool forceWrite = m_bForceWrites;
			
			try
			{
				// Values containing "<" or ">" are converted to their encoded byte-string form.
				// InnerXml would otherwise parse them as markup, and the comparison uses this same
				// form.
				if(newValue.Contains("<") || newValue.Contains(">"))
					newValue = XmlHelper.ByteArrToString(XmlHelper.DefaultEncoder.GetBytes(newValue));
			
				XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
				XmlNode contentNode = extnNode.SelectSingleNode("Prop_"+((uint)propId));
				
				if(contentNode == null || newValue != contentNode.InnerXml)
					forceWrite = true;
			
				if(contentNode == null)
				{
					contentNode = doc.CreateElement("Prop_"+((uint)propId));
					extnNode.AppendChild(contentNode);
				}
			
				contentNode.InnerXml = newValue;
				
				return (m_bReMap?forceWrite:true);
			}
			catch(Exception e)
			{
				return true;
			}
		}
		
		/// <summary>
		/// Same logic as the document overload, but it loads the document from the tree item. When
		/// the value changed or a write is forced, it passes the updated document back with the
		/// item to XmlHelper.ConsumeAll.
		/// </summary>
		private bool IsChangedPropertyWrite(ITcSmTreeItem ipItem, BACnetPropertyIdentifier propId, string newValue)
		{
			XmlDocument doc = BACnetExtension.GetXml(ipItem);
			bool forceWrite = m_bForceWrites;
			
			try
			{
				if(newValue.Contains("<") || newValue.Contains(">"))
					newValue = XmlHelper.ByteArrToString(XmlHelper.DefaultEncoder.GetBytes(newValue));
			
				XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
				XmlNode contentNode = extnNode.SelectSingleNode("Prop_"+((uint)propId));
				
				if(contentNode == null || newValue != contentNode.InnerXml)
					forceWrite = true;
			
				if(contentNode == null)
				{
					contentNode = doc.CreateElement("Prop_"+((uint)propId));
					extnNode.AppendChild(contentNode);
				}
			
				contentNode.InnerXml = newValue;
				
				if(forceWrite)
					XmlHelper.ConsumeAll(ipItem, doc);
					
				return (m_bReMap?forceWrite:true);
			}
			catch(Exception e)
			{
				return true;
			}
		}
		
		/// <summary>
		/// Keeps the creating symbol name per device in a CreatedBySymbol_&lt;deviceId&gt; node,
		/// reusing the node if it exists. GetCreateObjSymbolInfo with the same deviceId reads it
		/// back.
		/// </summary>
		private void SaveCreateObjSymbolInfo(XmlDocument doc, string symName, uint deviceId)
		{
			XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
			XmlNode contentNode = extnNode.SelectSingleNode("CreatedBySymbol_"+deviceId);
			
			if(contentNode == null)
			{
				contentNode = doc.CreateElement("CreatedBySymbol_"+deviceId);
				extnNode.AppendChild(contentNode);
			}
			
			contentNode.InnerXml = symName;
		}
		
		/// <summary>
		/// Returns null when no node exists for this deviceId.
		/// </summary>
		private string GetCreateObjSymbolInfo(XmlDocument doc, uint deviceId)
		{
			XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
			XmlNode contentNode = extnNode.SelectSingleNode("CreatedBySymbol_"+deviceId);
			
			if(contentNode != null)
				return contentNode.InnerText;
			
			return null;
		}
		
		/// <summary>
		/// Device-independent form of the record, stored in a plain CreatedBySymbol node.
		/// </summary>
		private void SaveCreateObjSymbolInfo(XmlDocument doc, string symName)
		{
			XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
			XmlNode contentNode = extnNode.SelectSingleNode("CreatedBySymbol");
			
			if(contentNode == null)
			{
				contentNode = doc.CreateElement("CreatedBySymbol");
				extnNode.AppendChild(contentNode);
			}
			
			contentNode.InnerXml = symName;
		}
		
		/// <summary>
		/// Stores one tag as a PlcTag_&lt;tagName&gt; node with Value and Desc attributes. The node
		/// and attributes are created on first use and overwritten afterwards.
		/// </summary>
		private void SavePlcTagInfo(XmlDocument doc, string tagName, string tagValue, string tagDesc)
		{
			XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
			XmlNode contentNode = extnNode.SelectSingleNode("PlcTag_"+tagName);
			
			if(contentNode == null)
			{
				contentNode = doc.CreateElement("PlcTag_"+tagName);
				extnNode.AppendChild(contentNode);
			}
			
			if(contentNode.Attributes["Value"] == null)
			{
				XmlAttribute att = doc.CreateAttribute("Value");
				contentNode.Attributes.Append(att);
			}
			contentNode.Attributes["Value"].InnerText = tagValue;
		
			if(contentNode.Attributes["Desc"] == null)
			{
				XmlAttribute att = doc.CreateAttribute("Desc");
				contentNode.Attributes.Append(att);
			}
			contentNode.Attributes["Desc"].InnerText = tagDesc;
		}
		
		/// <summary>
		/// Returns null both when the tag node is missing and when it has no Value attribute.
		/// </summary>
		private string GetPlcTagValue(XmlDocument doc, string tagName)
		{
			XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
			XmlNode contentNode = extnNode.SelectSingleNode("PlcTag_"+tagName);
			
			if(contentNode != null)
			{
				if(contentNode.Attributes["Value"] != null)
					return contentNode.Attributes["Value"].InnerText;
				
				return null;
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns null both when the tag node is missing and when it has no Desc attribute.
		/// </summary>
		private string GetPlcTagDesc(XmlDocument doc, string tagName)
		{
			XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
			XmlNode contentNode = extnNode.SelectSingleNode("PlcTag_"+tagName);
			
			if(contentNode != null)
			{
				if(contentNode.Attributes["Desc"] != null)
					return contentNode.Attributes["Desc"].InnerText;
				
				return null;
			}
			
			return null;
		}
		
		private string GetCreateObjSymbolInfo(XmlDocument doc)
		{
			XmlNode extnNode = BACnetObjectConfiguration.GetExtensionXmlNode(doc);
			XmlNode contentNode = extnNode.SelectSingleNode("CreatedBySymbol");
			
			if(contentNode != null)
				return contentNode.InnerText;
			
			return null;
		}
		/// <summary>
		/// Drops the last dotted segment, so "MAIN.fb.nValue" gives "MAIN.fb". A name without a dot
		/// gives LastIndexOf -1, and Remove throws ArgumentOutOfRangeException.
		/// </summary>
		private string GetSymbolPath(string symName)
		{
			return symName.Remove(symName.LastIndexOf("."));
		}
		
		/// <summary>
		/// When m_structSigns is null, every dot becomes m_structSep. Otherwise separator i uses
		/// m_structSigns[i] while it exists, then m_structSep. For example, "A.B.C.D" with signs
		/// {"_","-"} and sep "/" gives "A_B-C/D".
		/// </summary>
		private string ExpandObjectName(string objName)
		{
			if(m_structSigns == null)
				return objName.Replace(".", m_structSep);
			
			string[] splits = objName.Split(new char[] {'.'});
			string res = "";
			for(int i=0; i<splits.Length; i++)
			{
				if(i+1==splits.Length)
					res += splits[i];
				else if(i<m_structSigns.Length)
					res += splits[i]+m_structSigns[i];
				else
					res += splits[i]+m_structSep;
			}
				
			return res;
		}
		
		/// <summary>
		/// Value stored in m_objTable and m_symCacheTable. WriteObjectParamter sets only symName,
		/// objId and treeItem, so bIsRemoteObj and deviceId keep their defaults there.
		/// </summary>
		public struct stObjectInfo
		{
			public string symName;
			public uint objId;
			public ITcSmTreeItem treeItem;
			public bool bIsRemoteObj;
			public uint deviceId;
		}
		
		#region DataTypeAdditionalInfoHelper
		//  using this helper class to cache data that is access several time, during symbol mapping	
		public class DataTypeNodeInfo
		{
			public XmlNodeList subItems;
			public XmlNode arrayInfo;
			public uint arrayNbr;
			public int arrayLBnd;
			public XmlNode dataTypeNode;
			public bool bAddInfoAvail;
			public DataTypeNodeInfo(XmlNode dataTypeNode)
			{
				this.dataTypeNode = dataTypeNode;
			}
			
			/// <summary>
			/// Loads SubItem children and ArrayInfo once, and bAddInfoAvail prevents later reloads.
			/// If dataTypeNode is null, nothing is loaded and the flag stays false. A missing
			/// Elements or LBound child throws before the flag is set, so the next call tries
			/// again. It returns this so calls can be chained.
			/// </summary>
			public DataTypeNodeInfo GetAddInfo()
			{
				if(!bAddInfoAvail && dataTypeNode != null)
				{
					subItems = dataTypeNode.SelectNodes("./SubItem");
					arrayInfo = dataTypeNode != null ? dataTypeNode.SelectSingleNode("./ArrayInfo") : null;
					
					if(arrayInfo != null)
					{
						arrayNbr = Convert.ToUInt32(arrayInfo.SelectSingleNode("./Elements").InnerText);
						arrayLBnd = Convert.ToInt32(arrayInfo.SelectSingleNode("./LBound").InnerText);
					}
					
					bAddInfoAvail = true;
				}
				return this;
			}
		}
		#endregion
		
		/// <summary>
		/// These logs are static, so every instance of the control shares them.
		/// </summary>
		private static string log="";
		private static string detailLog="";
		private static string lastObj="";
		
		#region ReferenceInfo/ActionRefInfo
		
		
		/// <summary>
		/// Carries a reference property found on an object together with the symbol it points to,
		/// for later resolution.
		/// </summary>
		private struct ReferenceInfo
		{
			public ITcSmTreeItem objItem;
			public BACnetObjectIdentifier objId;
			public PropEntryDesc eDesc;
			
			public string refPropInfo;
			public string refTargetSymbol;
			public string symName;
			
			public ReferenceInfo(ITcSmTreeItem objItem, BACnetObjectIdentifier objId, PropEntryDesc eDesc, string symName, string refTargetSymbol, string refPropInfo)
			{
				this.objItem = objItem;
				this.objId = objId;
				this.eDesc = eDesc;
				this.refTargetSymbol = refTargetSymbol;
				this.symName = symName;
				this.refPropInfo = refPropInfo;
			}
		}
		
		private struct ActionReferenceInfo
		{
			public ITcSmTreeItem objItem;
			
			public BACnetPropertyIdentifier propId;
			
			public string symName;
			
			public string propValueTxt;
			
			/// <summary>
			/// Without an explicit property the reference defaults to AckedTransitions.
			/// </summary>
			public ActionReferenceInfo(ITcSmTreeItem objItem, string symName, string propValueTxt)
			{
				this.objItem = objItem;
				this.symName = symName;
				this.propValueTxt = propValueTxt;
				
				this.propId = BACnetPropertyIdentifier.AckedTransitions;

			}
			
			public ActionReferenceInfo(ITcSmTreeItem objItem, string symName, string propValueTxt, BACnetPropertyIdentifier propId )
			{
				this.objItem = objItem;
				this.propId = propId;
				
				this.symName = symName;
				this.propValueTxt = propValueTxt;
			}
		}
		#endregion
		
		#region LinkInfo
		
		/// <summary>
		/// One entry of m_externalLinkTable. The offsets and bitSize stay 0 unless the description
		/// carried a &lt;offs1,offs2,bitSize&gt; block.
		/// </summary>
		private class LinkPathInfo
		{
			public string extLink;
			public int nInOut;
			public int offs1;
			public int offs2;
			public int bitSize;
			
			public LinkPathInfo(string extLink, int nInOut)
			{
				this.extLink = extLink;
				this.nInOut = nInOut;
			}
			
			public LinkPathInfo(string extLink, int nInOut, int offs1, int offs2, int bitSize)
			{
				this.extLink = extLink;
				this.nInOut = nInOut;
				this.offs1 = offs1;
				this.offs2 = offs2;
				this.bitSize = bitSize;
			}
		}
		private class PlcPropInfo
		{
			public Dictionary<string,string> valueList = new Dictionary<string, string>();
			public Dictionary<string,string> descList = new Dictionary<string, string>();
			public PlcPropInfo()
			{}
		}
		private class ExternalLinkInfo
		{
			public string path1;
			public string path2;
			public int offs1;
			public int offs2;
			public int bitSize;
			
			public ExternalLinkInfo(string path1, string path2)
			{
				this.path1 = path1;
				this.path2 = path2;
			}
			
			public ExternalLinkInfo(string path1, string path2, int offs1, int offs2, int bitSize)
			{
				this.path1 = path1;
				this.path2 = path2;
				this.offs1 = offs1;
				this.offs2 = offs2;
				this.bitSize = bitSize;
			}
		}
		#endregion
		
		#region DataAccessHelper
		/// <summary>
		/// Default remote access settings: priority 0, read and write cycles of 1000, COV reads,
		/// on-change writes, COV increment 0 and resubscription interval 240.
		/// </summary>
		public class RemoteConfiguration
		{
			public uint priority = 0;
			public uint cycleTimeWrite = 1000;
			public uint cycleTimeRead = 1000;
			public ushort readFlags = (ushort)COVFlags.cov;
			public ushort writeFlags = (ushort)COVFlags.onchange; // on change
			public float covInc = 0.0f;
		
			public uint resubsInterval = 240;
			
		
			/// <summary>
			/// Each key present in props overrides its default. Flag names are matched
			/// case-insensitively, and any other text is parsed as a number. A failed parse stops
			/// at that field: earlier fields keep their parsed values, later ones keep their
			/// defaults, and one error is logged.
			/// </summary>
			public RemoteConfiguration(BACnetServerSettings serverSettings, string symName, Dictionary<string,string> props)
			{
				try
				{
					if(props.ContainsKey("bacnet_remotepriority"))
					{
						priority = uint.Parse(props["bacnet_remotepriority"]);
					}
		
					if(props.ContainsKey("bacnet_remotecycletimeread"))
					{
						cycleTimeRead = uint.Parse(props["bacnet_remotecycletimeread"]);
					}
			
			
					if(props.ContainsKey("bacnet_remotecycletimewrite"))
					{
						cycleTimeWrite = uint.Parse(props["bacnet_remotecycletimewrite"]);
					}
					if(props.ContainsKey("bacnet_remoteresubscriptioninterval"))
					{
						resubsInterval = uint.Parse(props["bacnet_remoteresubscriptioninterval"]);
					}
		
					if(props.ContainsKey("bacnet_remoteflagsread"))
					{
						if(props["bacnet_remoteflagsread"].ToLower() == "cov")
							readFlags = (ushort)COVFlags.cov;
						else if(props["bacnet_remoteflagsread"].ToLower() == "covpolling")
							readFlags = (ushort)COVFlags.cov_polling;
						else if(props["bacnet_remoteflagsread"].ToLower() == "polling")
							readFlags = (ushort)COVFlags.polling;
						else if(props["bacnet_remoteflagsread"].ToLower() == "confirmedcov")
							readFlags = (ushort)COVFlags.confirmedcov;
						else if(props["bacnet_remoteflagsread"].ToLower() == "rpm-o")
							readFlags = (ushort)COVFlags.rpm_o;
						else if(props["bacnet_remoteflagsread"].ToLower() == "rpm-c")
							readFlags = (ushort)COVFlags.rpm_c;
						else
							readFlags = ushort.Parse(props["bacnet_remoteflagsread"]);
					}
				
					if(props.ContainsKey("bacnet_remoteflagswrite"))
					{
						if(props["bacnet_remoteflagswrite"].ToLower() == "onchange")
							writeFlags = (ushort)COVFlags.onchange;
						else if(props["bacnet_remoteflagswrite"].ToLower() == "periodic")
							writeFlags = (ushort)COVFlags.periodic;
						else
							writeFlags = ushort.Parse(props["bacnet_remoteflagswrite"]);
					}
				
					if(props.ContainsKey("bacnet_remotecovincrement"))
					{
						covInc = ParseHelper.ParseSingle(props["bacnet_remotecovincrement"]);
					}
				}
				catch(Exception e)
				{
					serverSettings.AppendLog("Symbol ("+symName+"): Error parsing remote property configuration value.");
				}
			}
		}
		
		#endregion
		
		private struct ObjMapCfgEntry
		{
			public string treeItemId;
			public List<ushort> inList;
			public List<ushort> outList;
		}
		
		private struct BACnetVarLinkInfo
		{
			public string fbVarName;
			public string bacVarName;
			public bool staticProcessData;
			public bool isServerItemProcessData;
			public bool isClientItemProcessData;
			public bool isDeviceItemProcessData;
			public int inOut;
		}
		
		private struct LinkEntry
		{
			public string PathName1;
			public string PathName2;
		}
		
		private struct CreateAutoMappingParameter
		{
			public string ioBusName;
			public int SelectedIndex;
		}
		
		/// <summary>
		/// These wrappers each make one dialog or drop-list call, so each can be invoked as a
		/// separate method.
		/// </summary>
		private void SetIoAutomappingDialogTitle()
		{
			progressDialog.Text = "Io Automapping in Progress ...";
		}
		private void ShowProgressDialog()
		{
			progressDialog.Show();
		}
		private void CloseProgressDialog1()
		{
			progressDialog.Close();
		}
		private void CloseProgressDialog2()
		{
			progressDialog.Close();
		}
		private void RefreshPlcMapDropList1()
		{
			UpdatePlcMapDropList();
		}
		private void RefreshEcatMapDropList1()
		{
			UpdateEcatMapDropList();
		}
		private void RefreshPlcMapDropList2()
		{
			UpdatePlcMapDropList();
		}
		private void RefreshEcatMapDropList2()
		{
			UpdateEcatMapDropList();
		}
		
		#region Nested Types
		
		private sealed class IoModuleMappingLabel
		{
			public BACnetServerSettings owner;
			public int ioModuleNr;
			public int ioModuleChn;
			public TCatSysManagerLib.ITcSmTreeItem item;
			/// <summary>
			/// Shows the module number 1-based against maxIoModules, so ioModuleNr 0 of 4 reads
			/// "Module 1/4", while the channel is shown as stored.
			/// </summary>
			public void UpdateLabel()
			{
				this.owner.progressDialog.label.Text = "Mapping " + this.item.Name + " : Module " + (this.ioModuleNr + 1).ToString() + "/" + this.owner.maxIoModules + " - Channel " + this.ioModuleChn;
			}
		}
	
		private sealed class IoBusMappingRemoval
		{
			public string ioBusName;
			public BACnetServerSettings owner;
			/// <summary>
			/// Both methods forward ioBusName to the owner's RemoveIoBusMapping.
			/// </summary>
			public void RemoveMapping1()
			{
				this.owner.RemoveIoBusMapping(this.ioBusName);
			}
			public void RemoveMapping2()
			{
				this.owner.RemoveIoBusMapping(this.ioBusName);
			}
		}
		#endregion
	}
}
