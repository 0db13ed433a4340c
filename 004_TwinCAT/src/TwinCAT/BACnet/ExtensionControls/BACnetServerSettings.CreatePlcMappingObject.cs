/*
 * Turns one PLC symbol's BACnet attributes into a BACnet object in the system manager tree, then
 * writes that object's properties, references and PLC process data links. The object is local
 * under `_ipItem`, or remote under a client device when a device id is given. The method parses
 * the attributes, then looks for an existing object by identifier and then by name. When
 * remapping, it reuses, moves or deletes that object; otherwise it creates a new one. Only then
 * does it assign a generated instance, edit the object XML, queue reference entries and link
 * variables. It runs in two passes sharing `m_pass1Handled`: pass 1 settles symbols that have a
 * fixed identifier or an existing object and defers the rest. Pass 2 skips every symbol already
 * recorded, including those rejected with a logged error.
 */
namespace TwinCAT.BACnet.ExtensionControls
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  using TCatSysManagerLib;

  using BACnet;
  using TwinCAT.BACnet;
  using TwinCAT.BACnet.BACnetDefinitions;
  using TwinCAT.BACnet.Extension;
  using TwinCAT.Ads;
  using TwinCAT.BACnet.ExtensionHelper;

  public partial class BACnetServerSettings : System.Windows.Forms.UserControl, ITcSmExtensionPP3
  {
    /// <summary>
    /// `props` holds values under keys such as bacnet_objecttype and is changed in place: entries
    /// are added, overwritten and removed as the method goes. `propDescs` holds qualifier text for
    /// the same keys (objref, disable, enable, reference, writeprotect, writeunprotect). `linkVars`
    /// maps variable names to property names. `bIsBasicVar` selects single-link mode, and
    /// `createdObjectIds` is passed on to the property writers.
    /// </summary>
    private void CreatePlcMappingObject(String symName, Dictionary<String, String> props, 
      Dictionary<String, String> propDescs, Dictionary<String, String> linkVars, 
      ITcSmTreeItem parentItem, bool bIsBasicVar, List<uint> createdObjectIds)
    {
      // The shared `remoteCfg` field is rebuilt on every call, before any early return, so it
      // always belongs to the symbol currently being handled.
      remoteCfg = new RemoteConfiguration(this, symName, props);

      // `actItem` is the parent under which a new local object is created; it falls back to
      // `_ipItem` when no parent is given.
      ITcSmTreeItem actItem = parentItem;

      bool bObjCreated = false;

      ITcSmTreeItem obj_ipTreeItem = null;
      ITcSmTreeItem moveObj = null;
      ITcSmTreeItem serverItem = null;
      ITcSmTreeItem devItem = null;
      // Defaults to the parent of the server item. An adapter name can replace it, the
      // mapping-only branch can redirect it, and later it serves as the link target for device
      // process data.
      ITcSmTreeItem ipDevItem = _ipItem.Parent;

      bool bRemote = false;
      bool bNumberedID = false;

      uint remDevId = 0;

      string oldObjXML = "";
      string ps = "";

      // Reset on every call; it is set true only when an existing object is moved under a new view
      // folder.
      m_bMove = false;

      // In pass 2, a symbol recorded during pass 1 is skipped. That covers both settled symbols
      // and symbols rejected with a logged error, so such an error is not logged twice.
      if (iPass == 2 && m_pass1Handled.Contains(symName)) return;

      // evaluate parameters
      BACnetObjectType objType = BACnetObjectType.Device;
      BACnetObjectTypeShort objSType = BACnetObjectTypeShort.DEV;
      // The identifier starts at 0. Its type is set once the object type is parsed, and its
      // instance is set later from a fixed, cached or generated number.
      BACnetObjectIdentifier objId = new BACnetObjectIdentifier(); objId.objId = 0;

      BACnetObjectInfo objInfo = new BACnetObjectInfo();

      // A device id switches the method into remote mode: the object is looked up or created under
      // a BACnet client device for `remDevId` instead of under the local server.
      if (props.ContainsKey("bacnet_deviceid"))
      {
        remDevId = uint.Parse(props["bacnet_deviceid"]);
        bRemote = true;
      }
      else if (props.ContainsKey("bacnet_remoteflagsread"))
      {
        // Remote flags without a device id cannot be placed. The symbol is marked handled so that
        // pass 2 does not report it again.
        AppendLog("Symbol (" + symName + "): " + "BACnet_DeviceId must be specified for remote BACnet objects.");
        m_pass1Handled.Add(symName);
        return;
      }

      if (props.ContainsKey("bacnet_adaptername"))
      {
        string adaptername = props["bacnet_adaptername"];
        try
        {
          // The adapter name is resolved as a full tree path. Its keys are removed so they are not
          // later written as object properties.
          ipDevItem = _ipSysMan.LookupTreeItem(adaptername);
          props.Remove("bacnet_adaptername");
          propDescs.Remove("bacnet_adaptername");
        }
        catch (System.Exception)
        {
          // A name that LookupTreeItem cannot resolve ends processing of this symbol.
          AppendLog("Symbol (" + symName + "): " + "Could not resolve BACnet Device by name : " + adaptername);
          m_pass1Handled.Add(symName);
          return;
        }
      }

      // This helper tracks client devices and their remote objects for the chosen device item and
      // `remDevId`, which stays 0 for local symbols.
      DeviceTreeItemHelper deviceHelper = GetDeviceTreeHelper(ipDevItem, remDevId);

      // An object type selects the main branch, which finds or creates an object. Without one,
      // only PLC mapping is done, or the symbol is ignored.
      if (props.ContainsKey("bacnet_objecttype"))
      {
        try
        {
          // The short name is parsed case-insensitively and cast to the full enum, so both enums
          // must use the same numeric values.
          objSType = (BACnetObjectTypeShort)Enum.Parse(typeof(BACnetObjectTypeShort), props["bacnet_objecttype"], true);
          objType = (BACnetObjectType)objSType;
          objId.SetObjType(objType);
        }
        catch (System.Exception)
        {
          // An unknown type name rejects the symbol and records it as handled.
          AppendLog("Symbol (" + symName + "): " + "Object type " + props["bacnet_objecttype"] + " not defined");
          m_pass1Handled.Add(symName);
          return;
        }

        if (actItem == null)
        {
          actItem = _ipItem;
        }

        string upperLevelSymName = ExpandSymName(symName);
        // The default object name is the expanded symbol name with its leading dots removed.
        string ObjectName = upperLevelSymName.TrimStart(new char[] { '.' });

        if (props.ContainsKey("bacnet_objectname"))
        {
          // An explicit name is decoded first. A leading "\/" marks it as relative to the symbol's
          // path: if that path expands to "Plant.Hall", then "\/Temp" becomes "Plant.Hall.Temp"
          // before ExpandObjectName.
          ObjectName = GetDecodedObjName(props["bacnet_objectname"]);

          //Expand relative SymbolPath to full SymbolPath
          if (ObjectName.StartsWith("\\/"))
          {
            string SymPath = ExpandSymName(GetSymbolPath(symName)).TrimStart(new char[] { '.' });
            ObjectName = ExpandObjectName(ObjectName.Replace("\\/", SymPath + "."));
            // The resolved name is written back so the later property write uses it and not the
            // relative form.
            props["bacnet_objectname"] = ObjectName;
          }
        }
        else
        {
          ObjectName = ExpandObjectName(ObjectName);
        }

        // For a notification class object, the class number also becomes the object instance. For
        // example, notificationclass "7" sets bacnet_objectidentifier to "7", whether that key
        // already existed or not.
        if (objType == BACnetObjectType.NotificationClass && props.ContainsKey("bacnet_notificationclass"))
        {
          if (props.ContainsKey("bacnet_objectidentifier"))
          {
            uint processId = 0;
            bool bOk = uint.TryParse(props["bacnet_notificationclass"], out processId);
            if (bOk)
            {
              props["bacnet_objectidentifier"] = processId.ToString();
            }
            else
            {
              // A class number that is not a valid unsigned integer rejects the symbol.
              AppendLog("Symbol (" + symName + "): " + "Could not parse notification class property value: " + props["bacnet_notificationclass"]);
              m_pass1Handled.Add(symName);
              return;
            }
          }
          else
          {
            uint processId = 0;
            bool bOk = uint.TryParse(props["bacnet_notificationclass"], out processId);
            if (bOk)
            {
              props.Add("bacnet_objectidentifier", processId.ToString());
            }
            else
            {
              AppendLog("Symbol (" + symName + "): " + "Could not parse notification class property value: " + props["bacnet_notificationclass"]);
              m_pass1Handled.Add(symName);
              return;
            }
          }
        }

        // Only a numeric identifier counts as fixed. Any other text falls through to the cache or
        // device-id rules below, and otherwise to ID generation after creation.
        if (props.ContainsKey("bacnet_objectidentifier"))
        {
          uint ocjId = 0;
          if (uint.TryParse(props["bacnet_objectidentifier"], out ocjId))
          {
            bNumberedID = true;
          }
          else
          {
            bNumberedID = false;
          }
        }

        // Without a fixed number, two sources can still supply one: an ID cached under this symbol
        // name in `m_nestedIdtable`, or, for a remote device object, the device id itself.
        if (!bNumberedID)
        {
          // take ID from Cache (for Sim switching)
          if (m_nestedIdtable.ContainsKey(symName))
          {
            if (props.ContainsKey("bacnet_objectidentifier"))
              props["bacnet_objectidentifier"] = m_nestedIdtable[symName].ToString();
            else
              props.Add("bacnet_objectidentifier", m_nestedIdtable[symName].ToString());
            bNumberedID = true;
          }
          else if (objType == BACnetObjectType.Device && props.ContainsKey("bacnet_deviceid"))
          {
            if (!props.ContainsKey("bacnet_objectidentifier"))
            {
              // A remote device object's instance is always its device id, so any non-numeric
              // identifier text is overwritten.
              props.Add("bacnet_objectidentifier", props["bacnet_deviceid"]);
            }
            else
            {
              props["bacnet_objectidentifier"] = props["bacnet_deviceid"];
            }
            bNumberedID = true;
          }
          else
          {
            bNumberedID = false;
          }
        }

        // Any exception inside this block is caught and ignored. Processing then continues with
        // whatever object and identifier were resolved before it was thrown.
        if (bNumberedID)
        {
          try
          {
            // This Parse can only succeed here because bNumberedID was set only after a numeric
            // check or from cached or device-id numbers.
            objId.SetInstanceId(uint.Parse(props["bacnet_objectidentifier"]));

            if (bRemote)
            {
              // For a remote object with a fixed instance, the existing client device and then the
              // object are looked up by device id and identifier.
              BACnetObjectIdentifier devObjId = new BACnetObjectIdentifier(BACnetObjectType.Device, remDevId);
              devItem = deviceHelper.GetClientServerTreeItem(remDevId);
              if (null != devItem)
              {
                objInfo = deviceHelper.GetObjectInfo(remDevId, objId);
                obj_ipTreeItem = objInfo.ipItem;

                // While remapping, the found device and object are taken out of `m_oldObjTable`
                // and recorded with SaveTreeItemId, so they are kept as in use.
                if (m_bReMap)
                {
                  string treeItemId = GetTreeItemId(devItem);

                  if (m_oldObjTable.Contains(treeItemId))
                  {
                    SaveTreeItemId(treeItemId);
                    m_oldObjTable.Remove(treeItemId);
                  }
                  if (m_oldObjTable.Contains(objInfo.treeItemId))
                  {
                    SaveTreeItemId(objInfo.treeItemId);
                    m_oldObjTable.Remove(objInfo.treeItemId);
                  }
                }
              }
            }
            else if (isIDUsed(objId.objId))
            {
              // A local identifier that is already taken resolves to the object holding it. Its
              // XML is snapshotted in `oldObjXML`; the write-back step at the end compares against
              // this snapshot.
              obj_ipTreeItem = GetObjTreeItem(_ipItem, objId.objId);

              try
              {
                objInfo = GetObjInfoCached(obj_ipTreeItem);
              }
              catch (System.Exception)
              {
                // The identifier is registered, but its tree item no longer gives object info, so
                // the reference is rejected.
                AppendLog("Symbol (" + symName + "): " + "Illegal reference per ObjectIdentifier - object already deleted.");
                m_pass1Handled.Add(symName);
                return;
              }

              doc = objInfo.doc;
              oldObjXML = doc.OuterXml;

              bool bObjRef = false;
              // An OBJREF qualifier on the identifier means the symbol deliberately points at the
              // existing object instead of defining a new one.
              if (propDescs.ContainsKey("bacnet_objectidentifier") && propDescs["bacnet_objectidentifier"].ToLower().Contains("objref"))
              {
                bObjRef = true;
              }

              if (!bObjRef)
              {
                // Without OBJREF, a taken identifier is accepted in three cases. It is reused when
                // remapping and the names match. It is marked for moving when the holder is an old
                // object. Otherwise it is reported as a duplicate.
                if (m_bReMap && ObjectName == BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ObjectName))
                {
                  // original simulation object
                }
                else if (m_oldObjTable.Contains(objInfo.treeItemId))
                {
                  // a remote object with the same ID schould be replaced
                  moveObj = obj_ipTreeItem;
                  // Clearing the item makes the creation step below move `moveObj` instead of
                  // creating a fresh object.
                  obj_ipTreeItem = null;
                }
                else
                {
                  string sSymInfo = GetCreateObjSymbolInfo(objInfo.doc);
                  if (sSymInfo != null)
                  {
                    // The message names the symbol that created the holder when its XML records
                    // one, otherwise the holder's object name.
                    AppendLog("Symbol (" + symName + "): " + "ObjectIdentifier " + objId.ToString() + " already used at symbol: " + sSymInfo + ". (Please, use OBJREF if reference was intended.)");
                  }
                  else
                  {
                    AppendLog("Symbol (" + symName + "): " + "ObjectIdentifier " + objId.ToString() + " already used by: " + objInfo.objName + ". (Please, use OBJREF if reference was intended.)");
                  }
                  m_pass1Handled.Add(symName);
                  return;
                }
              }
              else
              {
                // set default name
                if (!props.ContainsKey("bacnet_objectname"))
                {
                  // With OBJREF, the referenced object's current name is put into props. Otherwise
                  // the symbol-derived ObjectName would be added at the end of this branch.
                  props.Add("bacnet_objectname", BACnetObjectConfiguration.ReadProperty<string>(objInfo.doc, BACnetPropertyIdentifier.ObjectName));
                }
              }

              // While remapping, a reused object must still sit on the symbol's path. If it does
              // not, it is moved, except for OBJREF references, which stay in place. A type
              // mismatch clears the item so a new object is created.
              if (m_bReMap && obj_ipTreeItem != null)
              {
                if (!VerifyPathName(obj_ipTreeItem, objInfo.doc, objId.GetObjType(), ExpandSymName(GetSymbolPath(symName)).Replace("\\/", "")))
                {
                  if (!bObjRef)
                  {
                    // object moved to another hierarchy branch, so not reuseable
                    moveObj = obj_ipTreeItem;
                    obj_ipTreeItem = null;
                  }
                }

                if ((obj_ipTreeItem != null) && !VerifyObjectType(obj_ipTreeItem, objInfo.doc, objId.GetObjType(), ExpandSymName(symName).Replace("\\/", "")))
                {
                  obj_ipTreeItem = null;
                }
              }
            }
            else if (propDescs.ContainsKey("bacnet_objectidentifier") && propDescs["bacnet_objectidentifier"].ToLower().Contains("objref"))
            {
              // OBJREF with an identifier that no object holds cannot be satisfied.
              AppendLog("Symbol (" + symName + "): " + "Object to reference has not been found.");
              m_pass1Handled.Add(symName);
              return;
            }
          }
          catch (System.Exception)
          {
          }
        }
        else
        {
          if (bRemote)
          {
            // A remote object without a fixed number gets instance 4194303 in its identifier.
            objId.SetInstanceId(4194303u);
          }
        }

        // A local device object is never created: the existing one at child index 1 of the server
        // item is used. It supplies a default name and instance, and its instance replaces any
        // non-numeric identifier text.
        if (!bRemote && objType == BACnetObjectType.Device)
        {
          // use device object
          obj_ipTreeItem = _ipItem.get_Child(1);
          // read object info
          objInfo = GetObjInfoCached(obj_ipTreeItem);
          doc = objInfo.doc;
          if (m_bReMap)
          {
            oldObjXML = doc.OuterXml;
          }

          string Name = objInfo.objName;

          if (!props.ContainsKey("bacnet_objectname"))
          {
            props.Add("bacnet_objectname", Name);
          }

          if (!props.ContainsKey("bacnet_objectidentifier"))
          {
            props.Add("bacnet_objectidentifier", objInfo.objId.GetInstanceId().ToString());
          }
          else if (!bNumberedID)
          {
            // replace with device id (Simulation switching for 4194303)
            props["bacnet_objectidentifier"] = objInfo.objId.GetInstanceId().ToString();
          }
        }

        // If nothing was found by identifier, the object is looked up by its name next.
        if (obj_ipTreeItem == null)
        {
          if (bRemote)
          {
            BACnetObjectIdentifier devObjId = new BACnetObjectIdentifier(BACnetObjectType.Device, remDevId);
            devItem = deviceHelper.GetClientServerTreeItem(remDevId);
            if (null != devItem)
            {
              // For remote symbols the object is searched by name on the client device. During
              // remap the device is taken out of `m_oldObjTable`.
              objInfo = deviceHelper.GetObjectInfo(remDevId, ObjectName);
              obj_ipTreeItem = objInfo.ipItem;

              if (m_bReMap)
              {
                string treeItemId = GetTreeItemId(devItem);

                if (m_oldObjTable.Contains(treeItemId))
                {
                  m_oldObjTable.Remove(treeItemId);
                  SaveTreeItemId(treeItemId);
                }
              }
            }
          }
          else if (isNameUsed(ObjectName))
          {
            // A local name already in use resolves to that object, and objId takes over the
            // object's real identifier.
            obj_ipTreeItem = GetObjTreeItemByName(_ipItem, ObjectName);
            try
            {
              objInfo = GetObjInfoCached(obj_ipTreeItem);
            }
            catch (System.Exception)
            {
              AppendLog("Symbol (" + symName + "): " + "Illegal reference per name - object already deleted.");
              m_pass1Handled.Add(symName);
              return;
            }
            objId = objInfo.objId;
            doc = objInfo.doc;
            oldObjXML = doc.OuterXml;

            bool bObjRef = false;
            if (propDescs.ContainsKey("bacnet_objectname") && propDescs["bacnet_objectname"].ToLower().Contains("objref"))
            {
              bObjRef = true;
            }

            // A taken name is only acceptable for an old object being remapped or for an OBJREF
            // reference; every other case is a duplicate.
            if (!m_oldObjTable.Contains(objInfo.treeItemId) && !bObjRef)
            {
              // object name duplicate not allowed
              // ObjectName may already exist in new configuration
              string sSymInfo = GetCreateObjSymbolInfo(objInfo.doc);
              if (sSymInfo != null)
              {
                AppendLog("Symbol (" + symName + "): " + "Duplicate usage of object name " + ObjectName + ". First used by symbol " + sSymInfo + ".");
              }
              else
              {
                AppendLog("Symbol (" + symName + "): " + "Duplicate usage of object name " + ObjectName + ". First used by object " + objInfo.ipItem.PathName + ".");
              }
              m_pass1Handled.Add(symName);
              return;
            }

            // The identifier comes from the found object unless a numeric one was given, so
            // "Simulation" text is replaced by the real instance.
            if (!props.ContainsKey("bacnet_objectidentifier"))
            {
              props.Add("bacnet_objectidentifier", objInfo.objId.GetInstanceId().ToString());
            }
            else
            {
              uint parsedId = 0;
              if (!uint.TryParse(props["bacnet_objectidentifier"], out parsedId))
              {
                // replace with device id (Simulation switching for 4194303)
                props["bacnet_objectidentifier"] = objInfo.objId.GetInstanceId().ToString();
              }
            }

            if (m_bReMap)
            {
              // If the found object lies off the symbol's path, its name is freed and the object
              // is queued for moving. bNumberedID is set true, so it keeps its current instance
              // and no new ID is generated.
              if (!VerifyPathName(obj_ipTreeItem, doc, objType, ExpandSymName(GetSymbolPath(symName)).Replace("\\/", "")))
              {
                if (!bObjRef)
                {
                  // object moved to another hierarchy branch, so not reuseable
                  // reset object name; the object will be recreated
                  objNameTable.Remove(ObjectName);
                  bNumberedID = true;

                  moveObj = obj_ipTreeItem;
                  obj_ipTreeItem = null;
                }
              }

              // After a type change, the old object is deleted outright and objId is reset to the
              // new type with instance 0. bNumberedID is cleared so a fresh instance is generated
              // after creation.
              if ((obj_ipTreeItem != null) && !VerifyObjectType(obj_ipTreeItem, doc, objType, ExpandSymName(symName).Replace("\\/", "")))
              {
                if (!bObjRef)
                {
                  // object type changed, so remove object from configuration first
                  objNameTable.Remove(ObjectName);
                  bNumberedID = false;
                  LogDetail(obj_ipTreeItem.Name, "Delete Object (" + "Remap object type changed" + ")", symName);
                  m_oldObjTable.Remove(objInfo.treeItemId);
                  obj_ipTreeItem.Parent.DeleteChild(obj_ipTreeItem.Name);
                  obj_ipTreeItem = null;
                  oldObjXML = "";
                  objId = new BACnetObjectIdentifier(objType, 0);
                }
                else
                {
                  // An OBJREF of the wrong type is refused. This return does not add the symbol to
                  // `m_pass1Handled`.
                  AppendLog("Symbol (" + symName + "): " + "Object type of referenced object does not match.");
                  return;
                }
              }
            }
          }
        }

        // Pass gate: a symbol with an object or a fixed number is settled now. Anything else is
        // deferred in pass 1 so that fixed IDs claim their numbers before generated IDs are handed
        // out in pass 2.
        if (obj_ipTreeItem != null || bNumberedID)
        {
          m_pass1Handled.Add(symName);
        }
        else if (iPass == 1)
        {
          return;
        }

        if (obj_ipTreeItem == null)
        {
          if (bRemote)
          {
            // bDevice marks the device object itself, whose name then also names the client device
            // entry.
            bool bDevice = objType == BACnetObjectType.Device ? true : false;

            if (props.ContainsKey("bacnet_objectname"))
              ObjectName = GetDecodedObjName(props["bacnet_objectname"]);
            else if (bNumberedID)
            {
              // With no explicit name, a numbered remote object is named after its short type and
              // instance; for example, instance 12 gives a name ending in "_12".
              ObjectName = objSType.ToString() + "_" + objId.GetInstanceId().ToString();
              bDevice = false;
            }

            // create client device if not exists
            if (devItem == null)
            {
              // The client device is created on first use. Its label takes bacnet_devicename
              // first, then the device object's name, then "Device_" plus the id. Id 1001 with no
              // names gives "Device_1001 (BACnet Client 1001)".
              devItem = BACnetDeviceConfiguration.CreateBACnetClient(ipDevItem, (int)remDevId);

              string strName = "Device_" + remDevId.ToString();
              if (bDevice)
              {
                strName = ObjectName;
              }

              if (props.ContainsKey("bacnet_devicename"))
              {
                strName = props["bacnet_devicename"];
              }

              devItem.Name = strName + " (BACnet Client " + remDevId.ToString() + ")";

              SaveTreeItemId(devItem);

              if (m_bReMap)
              {
                string treeItemId = GetTreeItemId(devItem);
                if (m_oldObjTable.Contains(treeItemId))
                {
                  m_oldObjTable.Remove(treeItemId);
                }
              }

              DeviceTreeItemHelper devHelper = GetDeviceTreeHelper(ipDevItem, remDevId);
              // The new client is registered so later symbols with the same device id find it
              // instead of creating another.
              devHelper.AddClient(remDevId, devItem);
            }

            // create remote object
            if (objType == BACnetObjectType.Device)
            {
              // A remote device object is the existing child at index 1 of the client device, not
              // a new item.
              obj_ipTreeItem = devItem.get_Child(1);
            }
            else if (bNumberedID)
            {
              obj_ipTreeItem = BACnetClientConfiguration.CreateRemoteObject(devItem, objType, objId.GetInstanceId());
              obj_ipTreeItem.Name = TreeItemNaming.GetRemoteTreeItemName(ObjectName, objId);
            }
            else
            {
              // Without a fixed number, the remote object is created with instance 4194303, and
              // its tree name uses the same identifier.
              obj_ipTreeItem = BACnetClientConfiguration.CreateRemoteObject(devItem, objType, 4194303u);
              obj_ipTreeItem.Name = TreeItemNaming.GetRemoteTreeItemName(ObjectName, new BACnetObjectIdentifier(objType, 4194303u));
            }

            BACnetObjectConfiguration.SetRemoteObjectName(obj_ipTreeItem, ObjectName);

            // Registering the object with the helper also yields the object info used for the
            // property write.
            objInfo = deviceHelper.AddClientObject(remDevId, obj_ipTreeItem);

            bObjCreated = true;
            stat_createdObjects++;

            if (m_bReMap)
            {
              LogDetail(obj_ipTreeItem.Name, "Create Remote Object", symName);
            }
          }
          else
          {
            if (objType == BACnetObjectType.Device)
            {
              // Local objects of type DEVICE are never created, so the symbol is dropped here.
              AppendLog("Symbol (" + symName + "): " + "Objects with type \"DEVICE\" not creatable, ignored.");
              return;
            }

            // get placement by CreateObject attribute
            string symName1 = symName.TrimStart('.');
            // The view folder for a new object mirrors the symbol's parent path. For
            // ".Main.fb.var" the segments are Main, fb and var, the level is 2 and the folder path
            // is ".Main.fb".
            string[] items = symName1.Split(new char[] { '.' });
            int level = bIsBasicVar ? items.Length - 1 : items.Length - 1;
            actItem = GetViewItemOrCreate(symName.Remove(symName.LastIndexOf(".")), symName, level, null);
            if (actItem == null)
            {
              actItem = _ipItem;
            }

            // The class id comes from `m_clsidBase` and a base value offset by the object type
            // number.
            uint clsid = XmlHelper.GetRevCLSID(m_clsidBase, 0x03060200u + (uint)(objType));

            try
            {
              string createName = ObjectName;

              // If the object name starts with the folder's own path, that prefix and its dot are
              // cut off. "Plant.Hall.Temp" under "Plant.Hall" removes 11 characters and leaves
              // "Temp"; Math.Min keeps the cut within the name.
              string symBaseItemPath = ExpandObjectName(ExpandSymName(GetSymbolPath(symName)));

              if (symBaseItemPath.Length > 0 && ObjectName.StartsWith(symBaseItemPath))
              {
                // remove parent view paths
                createName = createName.Remove(0, Math.Min(symBaseItemPath.Length + 1, createName.Length));
              }

              if (moveObj == null)
              {
                // A new object is created under the view folder and counted in
                // `stat_createdObjects`.
                obj_ipTreeItem = actItem.CreateChild(createName, 48, "", clsid);
                stat_createdObjects++;
                bObjCreated = true;
                if (m_bReMap)
                {
                  LogDetail(TreeItemNaming.GetTreeItemName(createName, objId), "Create Object", symName);
                }
              }
              else
              {
                // move object
                obj_ipTreeItem = TreeItemHelper.MoveObject(moveObj, actItem, createName, clsid);

                // remove from unused object list
                objNameTable.Remove(ObjectName);
                LogDetail(TreeItemNaming.GetTreeItemName(createName, objId), "Move Object", symName);
                m_oldObjTable.Remove(objInfo.treeItemId);
                SaveTreeItemId(objInfo.treeItemId);

                moveObj = null;
                m_bMove = true;
              }

              string oldName = obj_ipTreeItem.Name;
              // The tree name combines the short name with objId. For generated IDs, objId still
              // holds instance 0 at this point.
              obj_ipTreeItem.Name = TreeItemNaming.GetTreeItemName(createName, objId);

              // collect new object names
              objNameTable.Add(ObjectName, obj_ipTreeItem);
            }
            catch (System.Exception)
            {
              // Any exception during create, move or naming is reported as an unsupported object
              // type and ends processing of the symbol.
              AppendLog("Symbol (" + symName + "): " + "Object type \"" + objType.ToString() + "\" not supported!");
              return;
            }
          }
        }

        // always update these values
        m_objPropHelper.objType = (ushort)objType;
        m_objPropHelper._ipTreeItem = obj_ipTreeItem;
        m_objPropHelper.bIsRemoteObj = bRemote;

        if (!props.ContainsKey("bacnet_objectname"))
        {
          // Guarantees a name entry, so the property write always sets a name.
          props.Add("bacnet_objectname", ObjectName);
        }
      }
      else if (hasSpecialPlcMappingProps(props, linkVars))
      {
        // create plc mapping only

        if (props.ContainsKey("bacnet_deviceid"))
        {
          BACnetObjectIdentifier devObjId = new BACnetObjectIdentifier(BACnetObjectType.Device, remDevId);
          // For a remote device id, the client item is located. devItem becomes its parent and
          // ipDevItem the next level up; these two later serve as link targets.
          devItem = deviceHelper.GetClientServerTreeItem(remDevId);
          if (null != devItem)
          {
            devItem = devItem.Parent;
            ipDevItem = devItem.Parent;
          }
          else
          {
            AppendLog("Symbol (" + symName + "): " + "Device " + remDevId + " or remote object not found.");
            return;
          }
        }

        // object not found
        obj_ipTreeItem = null;

      }
      else
      {
        // check if there are other BACnet settings
        bool bHasSettings = false;
        // Without an object type or mapping, the symbol is only reported when it has other bacnet_
        // keys; in both cases processing stops.
        foreach (string key in props.Keys)
        {
          if (key.StartsWith("bacnet_"))
          {
            bHasSettings = true;
          }
        }

        if (bHasSettings)
        {
          AppendLog("Symbol (" + symName + "): " + "contains no BACnet object definition, but other BACnet comments");
        }
        return;
      }

      // Only newly created local objects without a fixed number get a generated instance, starting
      // from `m_objGenStartId`. The result is written into props.
      if (bObjCreated && !bRemote && !bNumberedID)
      {
        objId.objId = GenerateNewIDwithOffset((ushort)objType, m_objGenStartId);
        if (props.ContainsKey("bacnet_objectidentifier"))
          props["bacnet_objectidentifier"] = objId.GetInstanceId().ToString();
        else
          props.Add("bacnet_objectidentifier", objId.GetInstanceId().ToString());
        if ((objId.GetObjType() == BACnetObjectType.EventLog) && !props.ContainsKey("bacnet_processid"))
        {
          // An event log gets a default process id of its instance plus 20000, so instance 3 gives
          // 20003, unless one was given.
          props.Add("bacnet_processid", (objId.GetInstanceId() + 20000).ToString());
        }
      }

      // The id stays "0" for mapping-only symbols; it is parsed as an integer when linking.
      string objTreeItemID = "0";
      {
        // write object properties

        if (obj_ipTreeItem != null)
        {
          // read object info
          objInfo = GetObjInfoCached(obj_ipTreeItem);
          objTreeItemID = objInfo.treeItemId;
          doc = objInfo.doc;
          if (!bRemote)
          {
            // A local object records its creating symbol in its XML and claims its identifier in
            // `usedIds`.
            SaveCreateObjSymbolInfo(doc, symName);
            if (!usedIds.ContainsKey(objId.objId))
            {
              usedIds.Add(objId.objId, obj_ipTreeItem);
            }
            // `m_objGenHighId` is kept one above the highest local non-device instance seen; for
            // example, instance 41 raises it to 42.
            if (objId.GetInstanceId() + 1 > m_objGenHighId && objId.GetObjType() != BACnetObjectType.Device && !bRemote)
            {
              m_objGenHighId = objId.GetInstanceId() + 1;
            }
          }
          else
          {
            // A remote object records its symbol together with its device id.
            SaveCreateObjSymbolInfo(doc, symName, remDevId);
          }
        }

        if (obj_ipTreeItem != null)
        {
          // object created new or object moved to other view
          if (m_bReMap && m_oldObjTable.Contains(objTreeItemID))
          {
            m_oldObjTable.Remove(objTreeItemID);
            SaveTreeItemId(objInfo.treeItemId);
          }

          // The loop walks up from the object's parent through the view folders and initialises
          // each one. It stops when the parent has item type 2 and subtype 131, 147 or 159.
          ITcSmTreeItem tIt = obj_ipTreeItem.Parent;
          string tmpSymName = ExpandSymName(GetSymbolPath(symName));

          while (tIt.Parent.ItemType != 2 ||
            ((tIt.Parent.ItemSubType != 131) && (tIt.Parent.ItemSubType != 147) && (tIt.Parent.ItemSubType != 159)))
          {
            if (m_bReMap)
            {
              // While remapping, each folder on the way is taken out of `m_oldObjTable`, so
              // folders still in use are kept.
              string treeItemId = GetTreeItemId(tIt);
              if (m_oldObjTable.Contains(treeItemId))
              {
                m_oldObjTable.Remove(treeItemId);
                SaveTreeItemId(treeItemId);
              }
            }
            InitViewObjSettings(tIt, symName, tmpSymName);

            // tmpSymName loses one segment per level, in step with the folder: "Plant.Hall"
            // becomes "Plant".
            if (tmpSymName.Contains("."))
            {
              tmpSymName = tmpSymName.Substring(0, tmpSymName.LastIndexOf("."));
            }

            tIt = tIt.Parent;
          }
        }

        // Defaults for the link targets when no remote branch set them.
        if (serverItem == null)
        {
          serverItem = _ipItem;
        }
        if (ipDevItem == null)
        {
          ipDevItem = serverItem.Parent;
        }

        // disable optional properties
        BACnetDefinitions.ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objType, false);

        foreach (KeyValuePair<string, string> kvp in propDescs)
        {
          // A key named bacnet_x matches the supported property whose enum name, lowercased, is x.
          // Only optional properties can be disabled, and the property set is re-initialised after
          // each change.
          if (kvp.Value.ToLower().Contains("disable"))
          {
            foreach (BACnetPropertyIdentifier id in BACnetDefinitions.ObjectDescriptions.SupportedOnlineProps(objType))
            {
              PropEntryDesc desc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)(id));
              if (kvp.Key.Replace("bacnet_", "") == id.ToString().ToLower())
              {
                if (BACnetDefinitions.PropertyDescriptions.IsOptionalProperty(objType, id))
                {
                  if (!BACnetDefinitions.PropertyDescriptions.IsPropertyDisabled(doc, id, objType))
                  {
                    BACnetDefinitions.PropertyDescriptions.DisableProperty(doc, obj_ipTreeItem, objType, id);

                    if (m_bReMap)
                    {
                      LogDetail(obj_ipTreeItem.Name, "Disable Property '" + id + "'", symName);
                    }

                    // reinit properties
                    BACnetDefinitions.ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objType, false);
                  }
                }
                else
                {
                  // Disabling a required property is refused with a message.
                  AppendLog("Symbol (" + symName + "): " + desc.propName + " can not disable property because it is not optional.");
                }
              }
            }
          }

          // Enable works in reverse and only changes properties currently disabled. A non-optional
          // property is skipped without a message.
          if (kvp.Value.ToLower().Contains("enable"))
          {
            foreach (BACnetPropertyIdentifier id in BACnetDefinitions.ObjectDescriptions.SupportedOnlineProps(objType))
            {
              PropEntryDesc desc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)(id));
              if (kvp.Key.Replace("bacnet_", "") == id.ToString().ToLower())
              {
                if (BACnetDefinitions.PropertyDescriptions.IsOptionalProperty(objType, id))
                {
                  if (BACnetDefinitions.PropertyDescriptions.IsPropertyDisabled(doc, id, objType))
                  {
                    BACnetDefinitions.PropertyDescriptions.EnableProperty(doc, objType, id);

                    if (m_bReMap)
                    {
                      LogDetail(obj_ipTreeItem.Name, "Enable Property '" + id + "'", symName);
                    }

                    // reinit properties
                    BACnetDefinitions.ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objType, false);
                  }
                }
              }
            }
          }
        }

        // Links are collected here and applied only after the object XML has been written.
        List<BACnetVarLinkInfo> PlcMappingProps = new List<BACnetVarLinkInfo>();

        // add symbols to process data server config
        bool bSymbolOffsetChanged = false;

        // in PLC mapping code there is no PROPERTYID, this means we automatically only have one single mapping prop in linkVars
        {
          bool bAlreadyActive = false;

          if (bIsBasicVar)
          {
            // A plain variable needs exactly one entry; the two loops just pick out its only key
            // and value. An empty linkVars adds no link.
            if (linkVars.Count == 1)
            {
              string dummy = "";
              string BACnetPropName = symName;
              foreach (string d in linkVars.Values)
              {
                dummy = d.Replace("bacnet_", "");
              }
              foreach (string d in linkVars.Keys)
              {
                BACnetPropName = d;
              }

              // do BACnet id lookup at linkVars.Value
              // fill BACnetVarLinkInfo
              // check whether process data is already activated employing the other prop
              UInt16 id = 0;

              try
              {

                // The property name is parsed case-insensitively. The catch covers the whole
                // block, so any later failure is also reported as an invalid property name.
                BACnetPropertyIdentifier bId = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), dummy, true);
                id = Convert.ToUInt16(bId);

                if (!BACnetDefinitions.PropertyDescriptions.IsPropertyDisabled(doc, bId))
                {
                  // The symbol's direction is 0 for input and 1 for output; any value of 2 or more
                  // cannot be linked.
                  int in_out = GetSymbolInOutType(ref symName, tpyDoc);

                  if (in_out < 2)
                  {
                    if (obj_ipTreeItem != null)
                    {
                      if (in_out == 0)
                      {
                        // An already active input is removed and re-added unless an old mapping
                        // records it. Removal shifts the offsets of other symbols, so
                        // bSymbolOffsetChanged forces a recalculation later.
                        if (ProcessDataServerCfg.isPropProcessInputDataActive(doc, dummy, bRemote))
                        {
                          if (!IsAlreadyActivatedbyOldMapping(objTreeItemID, in_out, id))
                          {
                            ProcessDataServerCfg.RemoveInputSymbol(doc, id, bRemote);
                            bSymbolOffsetChanged = true;
                          }
                          else
                          {
                            bAlreadyActive = true;
                          }
                        }
                      }
                      else
                      {
                        if (ProcessDataServerCfg.isPropProcessOutputDataActive(doc, dummy, bRemote))
                        {
                          if (!IsAlreadyActivatedbyOldMapping(objTreeItemID, in_out, id))
                          {
                            ProcessDataServerCfg.RemoveOutputSymbol(doc, id, bRemote);
                            bSymbolOffsetChanged = true;
                          }
                          else
                          {
                            bAlreadyActive = true;
                          }
                        }
                      }
                    }

                    // The link info records which tree level owns the process data: the object, or
                    // the server, device or client item.
                    BACnetVarLinkInfo bl;
                    bl.fbVarName = BACnetPropName;
                    bl.staticProcessData = hasStaticProcessData(id);
                    bl.isClientItemProcessData = isClientItemProcessData(id);
                    bl.isServerItemProcessData = isServerItemProcessData(id);
                    bl.isDeviceItemProcessData = isDeviceItemProcessData(id);
                    bl.bacVarName = null;
                    bl.inOut = in_out;

                    // Static process data has a fixed name and needs no XML change. The symbol is
                    // also marked as handled.
                    if (bl.staticProcessData)
                    {
                      bl.bacVarName = getStaticProcessDataName(id);
                      m_pass1Handled.Add(symName);
                    }
                    else
                    {
                      if (obj_ipTreeItem != null)
                      {
                        // activate process data
                        if (!bAlreadyActive)
                        {
                          if (in_out == 0)
                          {
                            bl.bacVarName = ProcessDataServerCfg.AddInputSymbol(doc, id, (ushort)objType, bRemote);
                          }
                          else
                          {
                            bl.bacVarName = ProcessDataServerCfg.AddOutputSymbol(doc, id, (ushort)objType, bRemote);
                          }
                        }
                        else
                        {
                          if (in_out == 0)
                          {
                            bl.bacVarName = ProcessDataServerCfg.GetInputSymbolName(id, (ushort)objType, bRemote);
                          }
                          else
                          {
                            bl.bacVarName = ProcessDataServerCfg.GetOutputSymbolName(id, (ushort)objType, bRemote);
                          }
                        }
                      }

                      // The activation is remembered only while offsets are unchanged, so a stored
                      // offset is never stale.
                      if (!bSymbolOffsetChanged)
                      {
                        // remember object offset info for recreation of object
                        SaveProcessDataActivation(objInfo.treeItemId, id, in_out);
                      }
                    }

                    // A null symbol name means no link; the message tells whether the property is
                    // unknown or just not usable as process data.
                    if (bl.bacVarName != null)
                    {
                      PlcMappingProps.Add(bl);
                    }
                    else
                    {
                      if (!BACnetDefinitions.PropertyDescriptions.PropDescExists(id))
                      {
                        AppendLog("Symbol (" + symName + "): property not supported");
                      }
                      else
                      {
                        BACnetDefinitions.PropEntryDesc desc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)(id));
                        AppendLog("Symbol (" + symName + "): property " + desc.propName + " not supported as process data");
                      }
                    }
                  }
                  else
                  {
                    AppendLog("Symbol (" + symName + "): can not be linked because it is not an in/out symbol.");
                  }
                }
                else
                {
                  AppendLog("Symbol (" + symName + "): try to link disabled optional property. Please enable or add NOLINK.");
                }
              }
              catch (System.Exception)
              {
                AppendLog("Symbol (" + symName + "): " + dummy + " is not a valid BACnet property name.");
              }
            }
            else if (linkVars.Count > 1)
            {
              // More than one entry for a plain variable is refused, and no link is made.
              AppendLog("Symbol (" + symName + "): only one mappable property allowed for non-FB variables.");
            }
          }
          else
          // PLC mapping data: all symbols are checked for plc mapping special properties
          {
            // For function blocks, every mapped member gets its own link.
            foreach (string localVarName in linkVars.Keys)
            {
              bAlreadyActive = false;

              bool bLinkCanBeDeleted = false;

              string dummy = null;
              string fbVarName = localVarName;

              if (linkVars.ContainsKey(fbVarName))
              {
                dummy = linkVars[fbVarName].Replace("bacnet_", "");
              }

              if (dummy != null)
              {
                // fbVarName is passed by reference and may be changed by GetSymbolInOutType.
                int in_out = GetSymbolInOutType(ref fbVarName, tpyDoc);

                // check if we have an external link mapping
                if (m_externalLinkTable.ContainsKey(fbVarName))
                {
                  // overwrite value with the one from a foreign project
                  in_out = m_externalLinkTable[fbVarName][0].nInOut;
                }

                UInt16 id = 0;
                BACnetPropertyIdentifier bId;

                try
                {
                  bId = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), dummy, true);
                  id = Convert.ToUInt16(bId);
                }
                catch (System.Exception)
                {
                  AppendLog("Symbol (" + fbVarName + "): " + dummy + " is not a valid BACnet property name.");
                  continue;
                }

                if (obj_ipTreeItem != null)
                {
                  try
                  {
                    // Links to disabled properties are skipped without a message.
                    if (BACnetDefinitions.PropertyDescriptions.IsPropertyDisabled(doc, bId))
                    {
                      continue;
                    }
                  }
                  catch (System.Exception)
                  {
                    AppendLog("Symbol (" + fbVarName + "): " + dummy + " is not a valid BACnet property name.");
                    continue;
                  }

                  if (in_out == 0)
                  {
                    if (ProcessDataServerCfg.isPropProcessInputDataActive(doc, dummy, bRemote))
                    {
                      // Unlike the plain-variable case, active data is only removed for newly
                      // created objects. That removal also marks the link as not to be remembered.
                      // For existing objects the data is reused, and the return value of
                      // IsAlreadyActivatedbyOldMapping is not used.
                      if (bObjCreated)
                      {
                        ProcessDataServerCfg.RemoveInputSymbol(doc, id, bRemote);
                        bSymbolOffsetChanged = true;
                        bLinkCanBeDeleted = true;
                      }
                      else
                      {
                        IsAlreadyActivatedbyOldMapping(objTreeItemID, in_out, id);
                        bAlreadyActive = true;
                      }
                    }
                  }
                  else
                  {
                    if (ProcessDataServerCfg.isPropProcessOutputDataActive(doc, dummy, bRemote))
                    {
                      if (bObjCreated)
                      {
                        ProcessDataServerCfg.RemoveOutputSymbol(doc, id, bRemote);
                        bSymbolOffsetChanged = true;
                        bLinkCanBeDeleted = true;
                      }
                      else
                      {
                        IsAlreadyActivatedbyOldMapping(objTreeItemID, in_out, id);
                        bAlreadyActive = true;
                      }
                    }
                  }
                }

                BACnetVarLinkInfo bl;
                bl.fbVarName = fbVarName;
                bl.bacVarName = null;
                bl.staticProcessData = hasStaticProcessData(id);
                bl.isClientItemProcessData = isClientItemProcessData(id);
                bl.isServerItemProcessData = isServerItemProcessData(id);
                bl.isDeviceItemProcessData = isDeviceItemProcessData(id);
                bl.inOut = in_out;

                if (bl.staticProcessData)
                {
                  bl.bacVarName = getStaticProcessDataName(id);
                  // As for plain variables, static data marks the whole symbol as handled.
                  m_pass1Handled.Add(symName);
                }
                else
                {
                  if (obj_ipTreeItem != null)
                  {
                    // activate process data
                    if (!bAlreadyActive)
                    {
                      if (in_out == 0)
                      {
                        bl.bacVarName = ProcessDataServerCfg.AddInputSymbol(doc, id, (ushort)objType, bRemote);
                      }
                      else
                      {
                        bl.bacVarName = ProcessDataServerCfg.AddOutputSymbol(doc, id, (ushort)objType, bRemote);
                      }
                    }
                    else
                    {
                      if (in_out == 0)
                      {
                        bl.bacVarName = ProcessDataServerCfg.GetInputSymbolName(id, (ushort)objType, bRemote);
                      }
                      else
                      {
                        bl.bacVarName = ProcessDataServerCfg.GetOutputSymbolName(id, (ushort)objType, bRemote);
                      }
                    }
                  }

                  // Only links whose data was not removed are remembered for recreating the
                  // object.
                  if (!bLinkCanBeDeleted)
                  {
                    // remember object offset info for recreation of object
                    SaveProcessDataActivation(objInfo.treeItemId, id, in_out);
                  }
                }

                if (bl.bacVarName != null)
                {
                  PlcMappingProps.Add(bl);
                }
                else
                {
                  if (!BACnetDefinitions.PropertyDescriptions.PropDescExists(id))
                  {
                    AppendLog("Symbol (" + symName + "): " + "property not supported.");
                  }
                  else
                  {
                    BACnetDefinitions.PropEntryDesc desc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)(id));
                    if (in_out == 0)
                    {
                      AppendLog("Symbol (" + symName + "): " + "property " + desc.propName + " not supported as input process data");
                    }
                    else
                    {
                      AppendLog("Symbol (" + symName + "): " + "property " + desc.propName + " not supported as output process data");
                    }
                  }
                }
              }
            }
          }
          // recalc input symbol offsets in config file if necessary

          if (bSymbolOffsetChanged && obj_ipTreeItem != null)
          {
            // After a removal, the XML is pushed to the item and read back. Input and output
            // offsets are then recalculated from that fresh copy.
            try
            {
              XmlHelper.ConsumeAll(obj_ipTreeItem, doc);

              ps = obj_ipTreeItem.ProduceXml(false);

              doc.LoadXml(ps);

              BACnetObjectConfiguration.RecalcInputSymbolOffsets(doc, bRemote);
              BACnetObjectConfiguration.RecalcOutputSymbolOffsets(doc, bRemote);
            }
            catch (System.Exception)
            {
              // A failed push is logged; processing of the symbol continues.
              AppendLog("Symbol (" + symName + "): " + "Fatal error updating symbol offsets (name duplication?).");
            }
          }
        }

        List<String> processedReferences = new List<string>();

        foreach (KeyValuePair<string, string> kvp in propDescs)
        {
          // A reference_ qualifier on a configurable property creates an entry in
          // `m_referenceTable` holding the resolved target symbol. The key is removed from props
          // afterwards, so the value is not also written now.
          if (kvp.Value.ToLower().Contains("reference_"))
          {
            foreach (BACnetPropertyIdentifier id in BACnetDefinitions.ObjectDescriptions.SupportedOfflineProps(objType, false))
            {
              PropEntryDesc desc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)(id));
              if (kvp.Key.Replace("bacnet_", "") == id.ToString().ToLower())
              {
                m_referenceTable.Add(new ReferenceInfo(obj_ipTreeItem, objId, desc, symName, ResolveSymbolReference(symName, props[kvp.Key]), kvp.Value));
                processedReferences.Add(kvp.Key);
              }
            }
          }

          if (kvp.Value.ToLower().Contains("writeprotect"))
          {
            foreach (BACnetPropertyIdentifier id in BACnetDefinitions.ObjectDescriptions.SupportedOnlineProps(objType))
            {
              PropEntryDesc desc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)(id));
              if (kvp.Key.Replace("bacnet_", "") == id.ToString().ToLower())
              {
                // writeprotect allowed only for writable properties
                if (BACnetDefinitions.PropertyDescriptions.IsWritable(objType, id))
                {
                  if (!BACnetDefinitions.PropertyDescriptions.IsWriteProtectionEnabled(doc, objType, id))
                  {
                    BACnetDefinitions.PropertyDescriptions.EnablePropertyWriteProtection(doc, objType, id);
                    if (m_bReMap)
                    {
                      LogDetail(obj_ipTreeItem.Name, "Enable Write Protection '" + id + "'", symName);
                    }
                  }
                }
                else
                {
                  // Protecting a property that is not writable is refused with a message.
                  AppendLog("Symbol (" + symName + "): " + desc.propName + " can not write protect property because it is not writable.");
                }
              }
            }
          }

          // disable readonly
          if (kvp.Value.ToLower().Contains("writeunprotect"))
          {
            foreach (BACnetPropertyIdentifier id in BACnetDefinitions.ObjectDescriptions.SupportedOnlineProps(objType))
            {
              PropEntryDesc desc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)(id));
              if (kvp.Key.Replace("bacnet_", "") == id.ToString().ToLower())
              {
                // writeprotect allowed only for writable properties
                if (BACnetDefinitions.PropertyDescriptions.IsWritable(objType, id))
                {
                  if (BACnetDefinitions.PropertyDescriptions.IsWriteProtectionEnabled(doc, objType, id))
                  {
                    BACnetDefinitions.PropertyDescriptions.DisablePropertyWriteProtection(doc, objType, id);
                    if (m_bReMap)
                    {
                      LogDetail(obj_ipTreeItem.Name, "Disable Write Protection '" + id + "'", symName);
                    }
                  }
                }
                else
                {
                  AppendLog("Symbol (" + symName + "): " + desc.propName + " can not disable property write protection because it is not writable.");
                }
              }
            }
          }
        }

        // remove processed references
        foreach (string key in processedReferences)
        {
          props.Remove(key);
          propDescs.Remove(key);
        }

        // write action reference within action properties
        if (props.ContainsKey("bacnet_action") && propDescs.ContainsKey("bacnet_action") && propDescs["bacnet_action"].ToLower().Contains("reference"))
        {
          m_actionRefTable.Add(new ActionReferenceInfo(obj_ipTreeItem, symName, NormalizeValueString(props["bacnet_action"])));
          props.Remove("bacnet_action");
          propDescs.Remove("bacnet_action");
        }

        // group reference implemented for GroupObjects with listofgroupmembers
        if (props.ContainsKey("bacnet_listofgroupmembers") && propDescs.ContainsKey("bacnet_listofgroupmembers") && propDescs["bacnet_listofgroupmembers"].ToLower().Contains("reference"))
        {
          m_groupRefTable.Add(new ActionReferenceInfo(obj_ipTreeItem, symName, NormalizeValueString(props["bacnet_listofgroupmembers"])));
          props.Remove("bacnet_listofgroupmembers");
          propDescs.Remove("bacnet_listofgroupmembers");
        }

        // allow objProp reference implemented for ScheduleObject and TrendLogObject like ADSR=0x4020/objidx 
        if (props.ContainsKey("bacnet_listofobjectpropertyrefs") && propDescs.ContainsKey("bacnet_listofobjectpropertyrefs") && props["bacnet_listofobjectpropertyrefs"].Contains(";") && propDescs["bacnet_listofobjectpropertyrefs"].ToLower().Contains("reference"))
        {
          m_SchedRefTable.Add(new ActionReferenceInfo(obj_ipTreeItem, symName, NormalizeValueString(props["bacnet_listofobjectpropertyrefs"]), BACnetPropertyIdentifier.ListOfObjectPropertyRefs));
          props.Remove("bacnet_listofobjectpropertyrefs");
          propDescs.Remove("bacnet_listofobjectpropertyrefs");
        }

        // allow objProp reference implemented for ScheduleObject and TrendLogObject like ADSR=0x4020/objidx 
        if (props.ContainsKey("bacnet_logdeviceobjectproperty") && propDescs.ContainsKey("bacnet_logdeviceobjectproperty") && props["bacnet_logdeviceobjectproperty"].Contains(";") && propDescs["bacnet_logdeviceobjectproperty"].ToLower().Contains("reference"))
        {
          m_SchedRefTable.Add(new ActionReferenceInfo(obj_ipTreeItem, symName, NormalizeValueString(props["bacnet_logdeviceobjectproperty"]), BACnetPropertyIdentifier.LogDeviceObjectProperty));
          props.Remove("bacnet_logdeviceobjectproperty");
          propDescs.Remove("bacnet_logdeviceobjectproperty");
        }

        // allow event reference implemented for nc and al event alg
        if (props.ContainsKey("bacnet_eventparameters") && propDescs.ContainsKey("bacnet_eventparameters") && propDescs["bacnet_eventparameters"].ToLower().Contains("reference"))
        {
          m_eeRefTable.Add(new ActionReferenceInfo(obj_ipTreeItem, symName, NormalizeValueString(props["bacnet_eventparameters"])));
          props.Remove("bacnet_eventparameters");
          propDescs.Remove("bacnet_eventparameters");
        }

        // write properties
        if (null != obj_ipTreeItem)
        {
          // Local objects get all remaining properties through WriteObjectParamter.
          if (!bRemote)
          {
            WriteObjectParamter(props, propDescs, symName, objType, m_objPropHelper, createdObjectIds);
          }
          else
          {
            // for remote object write BACnet device ID into objecttable item
            stObjectInfo objInfo1 = new stObjectInfo();
            // Remote objects are cached by lowercased symbol name, and an existing entry is
            // overwritten. The cached info carries the device id and the remote flag.
            objInfo1.treeItem = m_objPropHelper._ipTreeItem;
            objInfo1.objId = objId.objId;
            objInfo1.symName = symName;
            objInfo1.bIsRemoteObj = true;
            objInfo1.deviceId = remDevId;

            // add symName to Cache for faster resolve
            if (!m_symCacheTable.ContainsKey(symName.ToLower()))
            {
              m_symCacheTable.Add(symName.ToLower(), objInfo1);
            }
            else
            {
              m_symCacheTable[symName.ToLower()] = objInfo1;
            }


            // write Device ID for deletion support
            WriteObjectParamterRemote(props, propDescs, symName, objType, m_objPropHelper, createdObjectIds);
          }

          // write modified XML
          if (null != obj_ipTreeItem)
          {
            try
            {
              // The XML is written back only when it differs from the snapshot, and the length
              // test avoids most string compares. A new object has an empty snapshot, so its XML
              // is always written.
              if (oldObjXML.Length != doc.OuterXml.Length || oldObjXML != doc.OuterXml)
              {
                XmlHelper.ConsumeAll(obj_ipTreeItem, doc);
              }
            }
            catch (System.Exception)
            {
              AppendLog("Symbol (" + symName + "): " + "Fatal error writing object parameter (name duplication?).");
            }
          }
        }

        // link plc mapping variables
        foreach (BACnetVarLinkInfo bl in PlcMappingProps)
        {
          ITcSmTreeItem ipItem = obj_ipTreeItem;
          bool bLinkable = true;

          // Directions above 1 are linked as inputs: 2 becomes 0.
          int inOutType = bl.inOut > 1 ? 0 : bl.inOut;

          // Device-, server- and client-level data link to those items instead of the object, with
          // bLinkable false. When several flags are set, the client check comes last and wins.
          if (bl.isDeviceItemProcessData)
          {
            ipItem = ipDevItem;
            bLinkable = false;
          }

          if (bl.isServerItemProcessData)
          {
            ipItem = serverItem;
            bLinkable = false;
          }

          if (bl.isClientItemProcessData)
          {
            ipItem = devItem;
            bLinkable = false;
          }

          // check for external link
          if (m_externalLinkTable.ContainsKey(bl.fbVarName))
          {
            // Each external link is resolved as a full tree path. It is cached in `plcVarTables`
            // under its direction and linked with its own offsets and bit size; a failure affects
            // only that entry.
            foreach (LinkPathInfo li in m_externalLinkTable[bl.fbVarName])
            {
              string r_localVarName = li.extLink;

              try
              {
                if (plcVarTables[inOutType].ContainsKey(r_localVarName))
                {
                  plcVarTables[inOutType][r_localVarName] = _ipSysMan.LookupTreeItem(r_localVarName);
                }
                else
                {
                  plcVarTables[inOutType].Add(r_localVarName, _ipSysMan.LookupTreeItem(r_localVarName));
                }

                LinkPlcMappingVariable(r_localVarName, ipItem, int.Parse(objTreeItemID), tpyDoc, bl.bacVarName, inOutType, li.offs1, li.offs2, li.bitSize, bLinkable);
              }
              catch (System.Exception)
              {
                AppendLog("Symbol (" + symName + "): " + "Could not link variable " + r_localVarName + ".");
              }
            }
          }
          else
          {
            // Local links use no offsets or bit size.
            LinkPlcMappingVariable(bl.fbVarName, ipItem, int.Parse(objTreeItemID), tpyDoc, bl.bacVarName, inOutType, 0, 0, 0, bLinkable);
          }
        }

        if (bObjCreated)
        {
          // A newly created object's tree item id is recorded so it is kept as in use.
          SaveTreeItemId(objInfo.treeItemId);
        }

        // Every object touched is listed once in `m_releaseObjList`; null items are never added.
        if (!m_releaseObjList.Contains(obj_ipTreeItem) && obj_ipTreeItem != null)
        {
          m_releaseObjList.Add(obj_ipTreeItem);
        }
      }
    }
  }
}
