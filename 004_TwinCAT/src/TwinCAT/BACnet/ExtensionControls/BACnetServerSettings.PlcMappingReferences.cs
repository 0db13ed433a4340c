/*
 * Turns the reference tables gathered during symbol mapping into BACnet property values and writes
 * them to the configured objects. ProcessReferences builds object, device-object and setpoint
 * references from symbols in m_symCacheTable. ProcessActionReferences, ProcessEEReferences and
 * ProcessScheduleReferences parse semicolon-separated key=value text into action lists, event
 * parameters and schedule reference lists. Before writing through
 * BACnetObjectConfiguration.WriteProperty, each method checks IsChangedPropertyWrite; every write
 * increments stat_propsWritten and, when m_bReMap is set, adds a detail log line. Failures go to
 * AppendLog, and processing continues with the next table entry.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TwinCAT.BACnet.Extension;
using TCatSysManagerLib;
using BACnetDefs = TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.Ads;

namespace TwinCAT.BACnet.ExtensionControls
{
	public partial class BACnetServerSettings : System.Windows.Forms.UserControl, ITcSmExtensionPP3
	{
		/// <summary>
		/// For each entry in m_referenceTable, looks up the target symbol and builds one of four
		/// reference structures, chosen by the data type of the referencing property.
		/// </summary>
		private void ProcessReferences()
		{
			// These locals are reused across iterations, and every branch assigns fresh values
			// before using them.
			stObjectInfo objInfo = default(stObjectInfo);
			BACnetDefs.BACnetObjectIdentifier objId = default(BACnetDefs.BACnetObjectIdentifier);
			BACnetDefs.BACnetObjectPropertyReference refValue = default(BACnetDefs.BACnetObjectPropertyReference);
			BACnetDefs.BACnetDeviceObjectPropertyReference deviceRefValue = default(BACnetDefs.BACnetDeviceObjectPropertyReference);
			BACnetDefs.BACnetDeviceObjectPropertyReference[] refList = null;
			BACnetDefs.BACnetDeviceObjectPropertyReference[] refListNew = null;
			string listString = null;
			BACnetDefs.BACnetSetpointReference setpointRef = default(BACnetDefs.BACnetSetpointReference);

			foreach (ReferenceInfo refInfo in m_referenceTable)
			{
				// The lookup uses the lowercased target name, so only lowercase keys in
				// m_symCacheTable can ever match.
				if (m_symCacheTable.ContainsKey(refInfo.refTargetSymbol.ToLower()))
				{
					objInfo = m_symCacheTable[refInfo.refTargetSymbol.ToLower()];
					objId = new BACnetDefs.BACnetObjectIdentifier(objInfo.objId);
					// The data type is taken for the owning object's type (refInfo.objId), not the
					// target's. Each branch ends in continue, so at most one branch runs, and the
					// log at the end of the loop is reached only when none of the four types
					// match.
					if (refInfo.eDesc.DataType((ushort)refInfo.objId.GetObjType()) == BACnetDefs.BACnetDataTypes.DataTypeBACnetObjectPropertyReference)
					{
						refValue = new BACnetDefs.BACnetObjectPropertyReference();
						refValue.validFields = 0x00000003; // optional flags
						refValue.objectIdentifier = objId;
						try
						{
							// The property name is resolved against the target object's type,
							// which comes from the cached symbol.
							refValue.propertyIdentifier = ResolveSymbolReferenceProperty(refInfo.refPropInfo, objId.GetObjType());

							// write only if changed
							if (IsChangedPropertyWrite(refInfo.objItem, refInfo.eDesc.propType, ExtensionHelper.StructParser.StructToString(typeof(BACnetDefs.BACnetObjectPropertyReference), refValue)))
							{
								BACnetObjectConfiguration.WriteProperty(refInfo.objItem, refInfo.eDesc.propType, refValue);
								stat_propsWritten++;
								if (m_bReMap)
									LogDetail(refInfo.objItem.Name, "Write Property '" + refInfo.eDesc.propType + "'", refInfo.symName);
							}
							continue;
						}
						catch (Exception)
						{
							// Any exception inside the try, including a read or write failure,
							// lands here with the same message, and the loop moves on.
							AppendLog("Symbol (" + refInfo.symName + "): Could not resolve reference property (" + refInfo.refPropInfo + ") .");
							continue;
						}
					}

					// For array properties the new reference is appended to the list already
					// stored on the object, so existing entries are kept.
					if (refInfo.eDesc.DataType((ushort)refInfo.objId.GetObjType()) == BACnetDefs.BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr)
					{
						deviceRefValue = new BACnetDefs.BACnetDeviceObjectPropertyReference();
						// A remote target sets validFields 0x0B (the local 0x03 plus bit 0x08) and
						// carries the remote device instance. A local target keeps 0x03 with
						// device instance 0.
						if (objInfo.bIsRemoteObj)
						{
							deviceRefValue.validFields = 0x0000000B;							// optional flags
							deviceRefValue.objectIdentifier = objId;
							deviceRefValue.deviceIdentifier = new BACnetDefs.BACnetObjectIdentifier(BACnetDefs.BACnetObjectType.Device, objInfo.deviceId);
						}
						else
						{
							deviceRefValue.validFields = 0x00000003;							// optional flags
							deviceRefValue.objectIdentifier = objId;
							deviceRefValue.deviceIdentifier = new BACnetDefs.BACnetObjectIdentifier(BACnetDefs.BACnetObjectType.Device, 0);
						}

						try
						{
							deviceRefValue.propertyIdentifier = ResolveSymbolReferenceProperty(refInfo.refPropInfo, objId.GetObjType());
							// The current list is read first so the merge can keep existing
							// entries and detect duplicates.
							refList = BACnetObjectConfiguration.ReadProperty<BACnetDefs.BACnetDeviceObjectPropertyReference[]>(refInfo.objItem, refInfo.eDesc.propType);
							// If an equal reference is already in the list, nothing is written and
							// nothing is logged.
							if (!IsDeviceObjectPropertyReferenceInList(refList, deviceRefValue))
							{
								// Append to array
								refListNew = ExtensionHelper.ArrayHelper.MergeArray<BACnetDefs.BACnetDeviceObjectPropertyReference>(new BACnetDefs.BACnetDeviceObjectPropertyReference[][] { refList, new BACnetDefs.BACnetDeviceObjectPropertyReference[] { deviceRefValue } });

								// write only if changed
								listString = "";
								// The change check compares the concatenated per-element strings
								// of the merged list.
								foreach (BACnetDefs.BACnetDeviceObjectPropertyReference prop in refListNew)
									listString += ExtensionHelper.StructParser.StructToString(typeof(BACnetDefs.BACnetDeviceObjectPropertyReference), prop);

								if (IsChangedPropertyWrite(refInfo.objItem, refInfo.eDesc.propType, listString))
								{
									BACnetObjectConfiguration.WriteProperty(refInfo.objItem, refInfo.eDesc.propType, refListNew);
									stat_propsWritten++;
									if (m_bReMap)
										LogDetail(refInfo.objItem.Name, "Write Property '" + refInfo.eDesc.propType + "'", refInfo.symName);
								}
							}
							continue;
						}
						catch (Exception)
						{
							AppendLog("Symbol (" + refInfo.symName + "): Could not resolve reference property (" + refInfo.refPropInfo + ") .");
							continue;
						}
					}

					// A single-reference property is overwritten with the new value rather than
					// merged.
					if (refInfo.eDesc.DataType((ushort)refInfo.objId.GetObjType()) == BACnetDefs.BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference)
					{
						deviceRefValue = new BACnetDefs.BACnetDeviceObjectPropertyReference();
						if (objInfo.bIsRemoteObj)
						{
							deviceRefValue.validFields = 0x0000000B;							// optional flags
							deviceRefValue.objectIdentifier = objId;
							deviceRefValue.deviceIdentifier = new BACnetDefs.BACnetObjectIdentifier(BACnetDefs.BACnetObjectType.Device, objInfo.deviceId);
						}
						else
						{
							deviceRefValue.validFields = 0x00000003;							// optional flags
							deviceRefValue.objectIdentifier = objId;
							deviceRefValue.deviceIdentifier = new BACnetDefs.BACnetObjectIdentifier(BACnetDefs.BACnetObjectType.Device, 0);
						}
						try
						{
							deviceRefValue.propertyIdentifier = ResolveSymbolReferenceProperty(refInfo.refPropInfo, objId.GetObjType());

							// write only if changed
							if (IsChangedPropertyWrite(refInfo.objItem, refInfo.eDesc.propType, ExtensionHelper.StructParser.StructToString(typeof(BACnetDefs.BACnetDeviceObjectPropertyReference), deviceRefValue)))
							{
								BACnetObjectConfiguration.WriteProperty(refInfo.objItem, refInfo.eDesc.propType, deviceRefValue);
								stat_propsWritten++;
								if (m_bReMap)
									LogDetail(refInfo.objItem.Name, "Write Property '" + refInfo.eDesc.propType + "'", refInfo.symName);
							}
							continue;
						}
						catch (Exception)
						{
							AppendLog("Symbol (" + refInfo.symName + "): Could not resolve reference property (" + refInfo.refPropInfo + ") .");
							continue;
						}
					}

					// A setpoint reference wraps an object property reference. The outer
					// validFields is 0x01, and the nested reference uses the same 0x03 pattern as
					// the first branch.
					if (refInfo.eDesc.DataType((ushort)refInfo.objId.GetObjType()) == BACnetDefs.BACnetDataTypes.DataTypeBACnetSetpointReference)
					{
						setpointRef = new BACnetDefs.BACnetSetpointReference();
						setpointRef.validFields = 0x00000001; // optional flags
						setpointRef.setpointReference = new BACnetDefs.BACnetObjectPropertyReference();
						setpointRef.setpointReference.validFields = 0x00000003; // optional flags
						setpointRef.setpointReference.objectIdentifier = objId;
						try
						{
							setpointRef.setpointReference.propertyIdentifier = ResolveSymbolReferenceProperty(refInfo.refPropInfo, objId.GetObjType());

							// write only if changed
							if (IsChangedPropertyWrite(refInfo.objItem, refInfo.eDesc.propType, ExtensionHelper.StructParser.StructToString(typeof(BACnetDefs.BACnetSetpointReference), setpointRef)))
							{
								BACnetObjectConfiguration.WriteProperty(refInfo.objItem, refInfo.eDesc.propType, setpointRef);
								stat_propsWritten++;
								if (m_bReMap)
									LogDetail(refInfo.objItem.Name, "Write Property '" + refInfo.eDesc.propType + "'", refInfo.symName);
							}
							continue;
						}
						catch (Exception)
						{
							AppendLog("Symbol (" + refInfo.symName + "): Could not resolve reference property (" + refInfo.refPropInfo + ") .");
							continue;
						}
					}
					// Reached when the property's data type is none of the four reference types
					// handled above.
					AppendLog("Symbol (" + refInfo.symName + "): reference property is not a referencing property.");

				}
				else
				{
					// The target symbol is not in the cache, so nothing is written for this entry.
					AppendLog("Symbol (" + refInfo.symName + "): Could not resolve property (" + refInfo.eDesc.propName + ") reference (" + refInfo.refTargetSymbol + ").");
				}
			}
		}

		/// <summary>
		/// Parses each action reference text into a BACnetActionListList and writes it to the
		/// object's Action property, for example "Action=1;Command=1;Object=device_1;Priority=8".
		/// </summary>
		private void ProcessActionReferences()
		{
			string text;
			BACnetDefs.BACnetActionListList cmdActionList;
			BACnetDefs.BACnetActionList actionList;
			BACnetDefs.BACnetActionCommand cmdAction;
			string[] actElements;

			foreach (ActionReferenceInfo refInfo in m_actionRefTable)
			{
				try
				{
					// remove newline symbols
					text = refInfo.propValueTxt.Replace("\r", "").Replace("\n", "").Replace("\t", "");
					cmdActionList = new BACnetDefs.BACnetActionListList();
					actionList = null;
					cmdAction = null;

					// Text that does not start with "Action" is skipped silently, with no write
					// and no log.
					if (text.StartsWith("Action"))
					{
						// Keys are applied in textual order. A Command needs a preceding Action,
						// and the command keys need a preceding Command, because actionList and
						// cmdAction start null. If that order is broken, the exception is caught
						// below and the whole entry is dropped.
						foreach (string actCommand in text.Split(';'))
						{
							actElements = actCommand.Split('=');
							switch (actElements[0].Trim())
							{
								case "Action":
									{
										// new Action.. 
										int actionIndex = int.Parse(actElements[1]);
										if (cmdActionList.entries == null)
											cmdActionList.entries = new BACnetDefs.BACnetActionList[0];

										while (cmdActionList.entries.Length < actionIndex)
										{
											// The array grows one element at a time, each time by
											// copying it into a list.
											List<BACnetDefs.BACnetActionList> actions = new List<BACnetDefs.BACnetActionList>(cmdActionList.entries);
											actions.Add(new BACnetDefs.BACnetActionList());
											cmdActionList.entries = actions.ToArray();
										}
										actionList = cmdActionList.entries[actionIndex - 1];
									}
									break;

								case "Command":
									{
										// New Command..
										int commandIndex = int.Parse(actElements[1]);
										// If no Action came before, actionList is still null here
										// and this line throws.
										if (actionList.entries == null)
											actionList.entries = new BACnetDefs.BACnetActionCommand[0];

										while (actionList.entries.Length < commandIndex)
										{
											List<BACnetDefs.BACnetActionCommand> commands = new List<BACnetDefs.BACnetActionCommand>(actionList.entries);
											commands.Add(new BACnetDefs.BACnetActionCommand());
											actionList.entries = commands.ToArray();
										}
										cmdAction = actionList.entries[commandIndex - 1];
									}
									break;

								case "Object":
									{
										// parse object identifier
										// "device:1"
										BACnetDefs.BACnetObjectIdentifier objectId = new BACnetDefs.BACnetObjectIdentifier();

										object objIdVal = null;
										try
										{
											// The value is first tried as a literal identifier,
											// with "_" turned into ":" (so "device_1" becomes
											// "device:1"). Parse failures are swallowed so the
											// symbol fallback can run.
											objIdVal = BACnetDefs.ParseHelper.ParseBACnetDataString(actElements[1].Replace("_", ":"),
																								BACnetDefs.BACnetDataTypes.DataTypeBACnetObjectIdentifier, 0);
										}
										catch (Exception) { }
										if (objIdVal != null)
										{
											objectId = (BACnetDefs.BACnetObjectIdentifier)objIdVal;
										}
										else
										{
											// The fallback resolves the name relative to this
											// entry's symbol. If that is not cached either,
											// objectId keeps its default value, and bit 0x02 is
											// still set below.
											string symName = ResolveSymbolReference(refInfo.symName, actElements[1].Trim());
											if (m_symCacheTable.ContainsKey(symName.ToLower()))
												objectId = new BACnetDefs.BACnetObjectIdentifier(m_symCacheTable[symName.ToLower()].objId);
										}
										cmdAction.objectIdentifier.objId = objectId.objId;
										cmdAction.validFields |= 0x00000002;
									}
									break;

								case "Property":
									BACnetDefs.PropEntryDesc propEntryDesc;
									// The candidate properties depend on the object type, so
									// Object must come before Property. Names are compared without
									// regard to case, and if nothing matches, the property and bit
									// 0x04 stay unchanged.
									foreach (BACnetDefs.BACnetPropertyIdentifier prop in BACnetDefs.ObjectDescriptions.SupportedOnlineProps(cmdAction.objectIdentifier.GetObjType()))
									{
										propEntryDesc = BACnetDefs.PropertyDescriptions.GetPropDesc((uint)prop);
										if (actElements[1].Trim().ToLower() == ((BACnetDefs.BACnetPropertyIdentifier)prop).ToString().ToLower())
										{
											cmdAction.propertyIdentifier = propEntryDesc.propType;
											cmdAction.validFields |= 0x00000004;
										}
									}
									break;

								case "Value":
									// The literal "null", in any letter case, stores a BACnet Null
									// value instead of parsing.
									if (actElements[1].ToLower() == "null")
									{
										cmdAction.propertyValue = new BACnetDefs.AnyType();
										cmdAction.propertyValue.dataType = BACnetDefs.BACnetDataTypes.DataTypeNull;
										cmdAction.propertyValue.data = null;
									}
									else
									{
										// The target data type comes from the property and object
										// type set earlier, so Property and Object must precede
										// Value for it to parse correctly.
										BACnetDefs.PropEntryDesc propDesc = BACnetDefs.PropertyDescriptions.GetPropDesc((uint)cmdAction.propertyIdentifier);
										ushort targetObjType = (ushort)cmdAction.objectIdentifier.GetObjType();
										cmdAction.propertyValue = new BACnetDefs.AnyType();
										cmdAction.propertyValue.dataType = propDesc.DataType(targetObjType);
										// Extended character strings are stored as the raw text;
										// all other types go through the BACnet parser.
										if (cmdAction.propertyValue.dataType == BACnetDefs.BACnetDataTypes.DataTypeCharacterStringExt)
											cmdAction.propertyValue.data = actElements[1];
										else
											cmdAction.propertyValue.data = BACnetDefs.ParseHelper.ParseBACnetDataString(actElements[1], cmdAction.propertyValue.dataType, targetObjType);
									}
									cmdAction.validFields |= 0x00000010;
									break;

								case "Priority":
									// byte.Parse throws for values outside 0 to 255, which
									// abandons the whole entry.
									cmdAction.priority = byte.Parse(actElements[1]);
									cmdAction.validFields |= 0x00000020;
									break;

								case "Delay":
									// The post-command delay must fit an unsigned 32-bit value, or
									// the parse throws.
									cmdAction.postDelay = uint.Parse(actElements[1]);
									cmdAction.validFields |= 0x00000040;
									break;

								case "Quit":
									// Boolean.Parse accepts "true" or "false" in any letter case;
									// anything else throws.
									cmdAction.quitOnFailure = Boolean.Parse(actElements[1]);
									cmdAction.validFields |= 0x00000080;
									break;
							}
						}

						// The whole parsed list is serialized and compared against the stored
						// value, so an unchanged list causes no write.
						if (IsChangedPropertyWrite(refInfo.objItem, BACnetDefs.BACnetPropertyIdentifier.Action, ExtensionHelper.StructParser.StructToString(typeof(BACnetDefs.BACnetActionListList), cmdActionList)))
						{
							BACnetObjectConfiguration.WriteProperty<BACnetDefs.BACnetActionListList>(refInfo.objItem, BACnetDefs.BACnetPropertyIdentifier.Action, cmdActionList);
							stat_propsWritten++;
							if (m_bReMap)
								LogDetail(refInfo.objItem.Name, "Write Property 'Action'", refInfo.symName);
						}
					}
				}
				catch (Exception)
				{
					// Any parse or write exception abandons this entry only; nothing partial is
					// written.
					AppendLog("Symbol (" + refInfo.symName + "): Could not process command object's action property value.");
				}
			}
		}

		/// <summary>
		/// Parses each event-enrollment text into a single BACnetEventParameter and writes it to
		/// the object's EventParameters property.
		/// </summary>
		private void ProcessEEReferences()
		{
			string text;
			BACnetDefs.BACnetEventParameterList eventParameters;
			string[] eeElements;
			FieldInfo eeParamValueField;
			object eeParamValue;
			FieldInfo eeParamField;
			BACnetDefs.BACnetDataTypes serverType;
			object paramValue;

			foreach (ActionReferenceInfo refInfo in m_eeRefTable)
			{
				try
				{
					// The change check runs on the raw, unparsed text, so parsing and writing
					// happen only when it reports a change.
					if (IsChangedPropertyWrite(refInfo.objItem, BACnetDefs.BACnetPropertyIdentifier.Action, refInfo.propValueTxt))
					{
						// remove newline symbols
						text = refInfo.propValueTxt.Replace("\r", "").Replace("\n", "").Replace("\t", "");

						// reset event parameter
						eventParameters = new BACnetDefs.BACnetEventParameterList();
						// The list always holds exactly one parameter entry, rebuilt from scratch
						// for each write.
						eventParameters.entries = new BACnetDefs.BACnetEventParameter[1];
						eventParameters.entries[0] = new BACnetDefs.BACnetEventParameter();

						// set defined parameters
						foreach (string actCommand in text.Split(';'))
						{
							eeElements = actCommand.Split('=');
							// Elements without "=" are skipped. Key matching here ignores letter
							// case.
							if (eeElements.Length >= 2)
							{
								eeElements[1] = eeElements[1].Trim();
								switch (eeElements[0].Trim().ToLower())
								{
									case "eventtype":
										// The value gets the prefix "eventEnroll_" before an
										// Enum.Parse that is case-sensitive; for example, value X
										// becomes "eventEnroll_X". An unknown name throws.
										eventParameters.entries[0].choice = (BACnetDefs.BACnetEventParameterChoice)Enum.Parse(typeof(BACnetDefs.BACnetEventParameterChoice), "eventEnroll_" + eeElements[1]);
										break;

									default:
										// The choice value selects the reflected field at index 1
										// + choice; for example, choice 2 picks the field at index
										// 3. A parameter key that comes before eventtype is looked
										// up under the default choice.
										eeParamValueField = typeof(BACnetDefs.BACnetEventParameter).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)[(1 + (int)eventParameters.entries[0].choice)];
										eeParamValue = eeParamValueField.GetValue(eventParameters.entries[0]);
										// The key is matched against the selected member's field
										// names without regard to case. An unknown key yields
										// null, and the next line then throws into the handler
										// below.
										eeParamField = eeParamValue.GetType().GetField(eeElements[0].Trim(), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);

										// The field's CLR type is mapped to a BACnet data type so
										// the text can be parsed into a value of that type.
										serverType = BACnetDefs.TypeTranslator.GetBACnetType(eeParamField.FieldType);
										paramValue = BACnetDefs.ParseHelper.ParseBACnetDataString(eeElements[1], serverType, 0);
										eeParamField.SetValue(eeParamValue, paramValue);
										// The member value is stored back into the entry, so the
										// change persists even when that member is a value type
										// and GetValue returned a boxed copy.
										eeParamValueField.SetValue(eventParameters.entries[0], eeParamValue);
										break;
								}
							}
						}
						// Once the change check has passed, this write happens even if no key
						// matched.
						BACnetObjectConfiguration.WriteProperty(refInfo.objItem, BACnetDefs.BACnetPropertyIdentifier.EventParameters, eventParameters);
						stat_propsWritten++;
						if (m_bReMap)
							LogDetail(refInfo.objItem.Name, "Write Property 'EventParameters'", refInfo.symName);
					}
				}
				catch (Exception)
				{
					AppendLog("Symbol (" + refInfo.symName + "): Could not process event enrollment parameter property value.");
				}
			}
		}

		/// <summary>
		/// Parses each schedule reference text into device-object property references and merges
		/// them into the list stored under refInfo.propId.
		/// </summary>
		private void ProcessScheduleReferences()
		{
			string text;
			List<BACnetDefs.BACnetDeviceObjectPropertyReference> refList;
			BACnetDefs.BACnetDeviceObjectPropertyReference refItem;
			string[] scheduleElements;
			string targetSymbol;
			stObjectInfo symObjInfo;
			BACnetDefs.PropEntryDesc propDesc;

			foreach (ActionReferenceInfo refInfo in m_SchedRefTable)
			{
				try
				{
					// remove newline symbols
					text = refInfo.propValueTxt.Replace("\r", "").Replace("\n", "").Replace("\t", "");
					// The list starts from the stored value, so this method only adds entries and
					// never removes any.
					refList = new List<BACnetDefs.BACnetDeviceObjectPropertyReference>(BACnetObjectConfiguration.ReadProperty<BACnetDefs.BACnetDeviceObjectPropertyReference[]>(refInfo.objItem, refInfo.propId));

					// refItem starts empty, so a Property before any Object works on an empty
					// reference.
					refItem = new BACnetDefs.BACnetDeviceObjectPropertyReference();
					foreach (string schedElement in text.Split(';'))
					{
						scheduleElements = schedElement.Split('=');

						if (scheduleElements.Length >= 2)
						{
							scheduleElements[1] = scheduleElements[1].Trim();
							// Keys here are compared with exact case, unlike the event-enrollment
							// parser.
							switch (scheduleElements[0].Trim())
							{
								case "Object":
									BACnetDefs.BACnetObjectIdentifier objectId;

									object refObj = null;
									try
									{
										refObj = BACnetDefs.ParseHelper.ParseBACnetDataString(scheduleElements[1].Replace("_", ":"), BACnetDefs.BACnetDataTypes.DataTypeBACnetObjectIdentifier, 0);
									}
									catch (Exception) { }

									if (refObj != null)
									{
										objectId = (BACnetDefs.BACnetObjectIdentifier)refObj;
										// A literal identifier creates a new refItem with
										// the local object flags and no device
										// identifier.
										refItem = new BACnetDefs.BACnetDeviceObjectPropertyReference();
										refItem.validFields = 0x00000003; // optional flags
										refItem.objectIdentifier = objectId;
									}
									else
									{
										// Names that do not parse as a literal identifier are
										// resolved as symbols relative to this entry's symbol.
										targetSymbol = ResolveSymbolReference(refInfo.symName, scheduleElements[1]);
										if (m_symCacheTable.ContainsKey(targetSymbol.ToLower()))
										{
											// set object properties
											symObjInfo = m_symCacheTable[targetSymbol.ToLower()];
											refItem = new BACnetDefs.BACnetDeviceObjectPropertyReference();
											// Remote targets use the same 0x0B flags and remote
											// device instance as in ProcessReferences; local
											// targets use 0x03 and device instance 0.
											if (symObjInfo.bIsRemoteObj)
											{
												refItem.validFields = 0x0000000B; // optional flags
												refItem.objectIdentifier.objId = symObjInfo.objId;
												refItem.deviceIdentifier = new BACnetDefs.BACnetObjectIdentifier(BACnetDefs.BACnetObjectType.Device, symObjInfo.deviceId);
											}
											else
											{
												refItem.validFields = 0x00000003; // optional flags
												refItem.objectIdentifier.objId = symObjInfo.objId;
												refItem.deviceIdentifier = new BACnetDefs.BACnetObjectIdentifier(BACnetDefs.BACnetObjectType.Device, 0);
											}
										}
										else
										{
											AppendLog("Symbol (" + refInfo.symName + "): Could not find referenced symbol " + targetSymbol + ".");
											// Continue moves to the next element, leaving refItem
											// as the previous object, so a following Property
											// applies to that earlier object.
											continue;
										}
									}
									break;

								case "Property":
									// prop -> property...
									foreach (BACnetDefs.BACnetPropertyIdentifier prop in BACnetDefs.ObjectDescriptions.SupportedOnlineProps(refItem.objectIdentifier.GetObjType()))
									{
										propDesc = BACnetDefs.PropertyDescriptions.GetPropDesc((uint)prop);
										if (scheduleElements[1].ToLower() == ((BACnetDefs.BACnetPropertyIdentifier)prop).ToString().ToLower())
										{
											refItem.propertyIdentifier = propDesc.propType;
										}
									}
									// References already in the list are not added again.
									if (!IsDeviceObjectPropertyReferenceInList(refList.ToArray(), refItem))
										refList.Add(refItem);
									break;
							}
						}
					}

					// write only if changed
					if (IsChangedPropertyWrite(refInfo.objItem, refInfo.propId, ExtensionHelper.StructParser.StructToString(typeof(BACnetDefs.BACnetDeviceObjectPropertyReference[]), refList.ToArray())))
					{
						// The log line names ListOfObjectPropertyRefs whatever refInfo.propId is.
						BACnetObjectConfiguration.WriteProperty(refInfo.objItem, refInfo.propId, refList.ToArray());
						stat_propsWritten++;
						if (m_bReMap)
							LogDetail(refInfo.objItem.Name, "Write Property 'ListOfObjectPropertyRefs'", refInfo.symName);
					}
				}
				catch (Exception)
				{
					// Any exception, including a failed read of the stored list, skips this entry
					// without writing.
					AppendLog("Symbol (" + refInfo.symName + "): Could not process schedule object's " + refInfo.propId.ToString() + " property value.");
				}
			}
		}
	}
}
