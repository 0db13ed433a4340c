/*
 * Keeps lists of optional BACnet properties that can be configured offline, built from an XML
 * device description, and answers which properties an object type supports offline or online. The
 * static constructor fills the full property list and gives remote objects a default offline list.
 * UpdateSupportedOfflineProps turns prefixed parameter names into enum values, drops IDs already
 * configured, and stores the result either as the single remote list or under the object type.
 * SupportedOfflineProps reads those stores, so a local type must be updated before it is queried.
 * SupportedOnlineProps asks the description table and falls back to all properties.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    public class ObjectDescriptions
    {
        public static List<BACnetPropertyIdentifier> AllProps = new List<BACnetPropertyIdentifier>();
        static private Dictionary<BACnetObjectType, List<BACnetPropertyIdentifier>> objectDescsOffline = new Dictionary<BACnetObjectType, List<BACnetPropertyIdentifier>>();
        static private List<BACnetPropertyIdentifier> remObjectDescsOffline = null;
        static private Dictionary<BACnetObjectType, List<BACnetPropertyIdentifier>> objectDescsOnline = new Dictionary<BACnetObjectType, List<BACnetPropertyIdentifier>>();

        static ObjectDescriptions()
        {
            // Filled once from every enum value, in value order; an alias (Acked_Transitions) adds
            // no second entry.
            foreach (BACnetPropertyIdentifier prop in Enum.GetValues(typeof(BACnetPropertyIdentifier)))
            {
                if (!AllProps.Contains(prop))
                    AllProps.Add(prop);
            }
            // Until an update for a remote object replaces it, remote objects report only
            // ObjectIdentifier and ObjectType as offline properties.
            remObjectDescsOffline = new List<BACnetPropertyIdentifier>();
            remObjectDescsOffline.Add(BACnetPropertyIdentifier.ObjectIdentifier);
            remObjectDescsOffline.Add(BACnetPropertyIdentifier.ObjectType);
        }

        static public void InitSupportedOfflineProps(XmlDocument doc, ushort objType, bool isRemoteObj)
        {
            // Initialising and updating are the same operation, so a second call for the same
            // target replaces the earlier result.
            UpdateSupportedOfflineProps(doc, objType, isRemoteObj);
        }

        static public void UpdateSupportedOfflineProps(XmlDocument doc, ushort objType, bool isRemoteObj)
        {   
            // here we loop through all XML parameters which where not written explicitly in the TMC 
            // and get their property IDs
            List<ushort> definedPropIds = PropertyDescriptions.GetOptPropCfg(doc);
            // Every Parameter/Name element anywhere in the document is scanned, not just those
            // under one object.
            XmlNodeList propNames = doc.SelectNodes("//Parameter/Name");
            List<BACnetPropertyIdentifier> availableOptProps = new List<BACnetPropertyIdentifier>();
            for (int i = 0; i < propNames.Count; i++)
            {
                if (propNames[i].InnerText.StartsWith("TcIoBACnetPropCfg_Prop"))
                {
                    try
                    {
                        // Removing the prefix leaves the suffix, which must parse as an enum
                        // member; if it does not, Enum.Parse throws and the empty catch skips that
                        // name.
                        BACnetPropertyIdentifier propId = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier),
                                                                    propNames[i].InnerText.Replace("TcIoBACnetPropCfg_Prop", ""));
                        // ontheway remove IDs which are already explicitly defined in TMC file
                        if (!definedPropIds.Contains((ushort)propId))
                        {
                            availableOptProps.Add(propId);
                        }
                    }
                    catch (Exception) { }
                }
            }            
            if (isRemoteObj)
            {
                // A remote update replaces the one shared list, so the last call wins for all
                // remote objects, whatever objType is passed.
                remObjectDescsOffline = availableOptProps;
            } 
            else
            {
                // Updating the same local type again overwrites its list instead of throwing on a
                // duplicate key.
                if (objectDescsOffline.ContainsKey((BACnetObjectType)objType))
                {
                    objectDescsOffline[(BACnetObjectType)objType] = availableOptProps;
                }
                else
                {
                    objectDescsOffline.Add((BACnetObjectType)objType, availableOptProps);
                }
            }
        }

        static public List<BACnetPropertyIdentifier> SupportedOfflineProps(BACnetObjectType objType, bool isRemoteObj)
        {
            if (isRemoteObj)
            {
                return remObjectDescsOffline;
            }
            else
            return objectDescsOffline[objType];
        }
        static public List<BACnetPropertyIdentifier> SupportedOnlineProps(BACnetObjectType objType)
        {
            BACnetObjectDescriptionEx desc = BACnetDescription.GetObjDescEx(objType);
            if (desc != null)
            {
                // Returns a new list of the description's property keys, so callers can change it
                // without touching the description.
                return new List<BACnetPropertyIdentifier>(desc.props.Keys);
            }
            else
            {
                // When no description exists, the shared AllProps instance itself is returned, so
                // a caller that changes it changes it for every later caller.
                return AllProps;
            }
        }
    }
}
