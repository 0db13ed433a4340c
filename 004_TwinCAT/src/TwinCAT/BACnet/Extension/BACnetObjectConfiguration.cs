/*
 * Reads and writes the BACnet properties of an object, which are stored as named parameters in the
 * XML of a System Manager tree item. It also manages the input and output process-data symbols of
 * that object. The tree-item overloads produce the item's XML with ProduceXml(true) and load it
 * into an XmlDocument. They then delegate to the XmlDocument overloads and push the result back
 * with ConsumeParameterValues or ConsumeAll. The XmlDocument overloads only edit the document, so
 * the caller must write it back. Each process-data symbol has a binary record appended to a hex
 * parameter: TcIoBACnetPdInCfg/PdOutCfg for server objects and
 * TcIoBACnetClientPdInCfg/ClientPdOutCfg for remote objects. Removing a symbol filters its record
 * out, and the records' bit offsets are then recalculated from the re-produced XML.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TCatSysManagerLib;

using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.Extension
{
  /// <summary>
  /// Stateless static helpers; the nested RemotePdCfg is the only type here that carries data, and
  /// it is passed into the symbol-adding methods.
  /// </summary>
  public class BACnetObjectConfiguration
  {
    /// <summary>
    /// Ensures the object-name parameter exists and holds objName. The result is consumed into
    /// ipObj only when the stored value differed, so calling it again with the same name does not
    /// write to the item.
    /// </summary>
    public static void SetRemoteObjectName( ITcSmTreeItem ipObj, string objName )
    {
      XmlDocument doc = BACnetExtension.GetXml( ipObj );
      if ( !XmlHelper.StringParameterExistsEx( doc, "TcIoBACnetPropCfg_PropObjectName" ) )
      {
        // The parameter id is 0x030A0100 plus the property identifier; for example, an identifier
        // value of 28 gives 0x030A011C.
        XmlHelper.AddParameterString( doc, "TcIoBACnetPropCfg_PropObjectName", 0x030A0100ul + (ulong)BACnetPropertyIdentifier.ObjectName );
        // Runs only when the parameter was just added, using the object type read from the same
        // document.
        ObjectDescriptions.UpdateSupportedOfflineProps( doc, XmlHelper.ReadObjectType( doc ), true );
      }
      // The generic ReadProperty unwraps the BACnetCharacterString to its stringData, so this
      // compares plain string values.
      if ( ReadProperty<string>( doc, BACnetPropertyIdentifier.ObjectName ) != objName )
      {
        XmlHelper.WriteParameterStringValue( doc, "TcIoBACnetPropCfg_PropObjectName", objName );
        XmlHelper.ConsumeParameterValues( ipObj, doc );
      }
    }

    /// <summary>
    /// Same steps as the tree-item overload, but only the document is edited; nothing is consumed,
    /// so the caller must push doc back to its item.
    /// </summary>
    public static void SetRemoteObjectName( XmlDocument doc, string objName )
    {
      if ( !XmlHelper.StringParameterExistsEx( doc, "TcIoBACnetPropCfg_PropObjectName" ) )
      {
        XmlHelper.AddParameterString( doc, "TcIoBACnetPropCfg_PropObjectName", 0x030A0100ul + (ulong)BACnetPropertyIdentifier.ObjectName );
        ObjectDescriptions.UpdateSupportedOfflineProps( doc, XmlHelper.ReadObjectType( doc ), true );
      }
      if ( ReadProperty<string>( doc, BACnetPropertyIdentifier.ObjectName ) != objName )
      {
        XmlHelper.WriteParameterStringValue( doc, "TcIoBACnetPropCfg_PropObjectName", objName );
      }
    }

    /// <summary>
    /// Description counterpart of SetRemoteObjectName on a document: the parameter is added if
    /// missing, then written only when the value differs.
    /// </summary>
    public static void SetRemoteObjectDescription( XmlDocument doc, string desc )
    {
      if ( !XmlHelper.StringParameterExistsEx( doc, "TcIoBACnetPropCfg_PropDescription" ) )
      {
        XmlHelper.AddParameterString( doc, "TcIoBACnetPropCfg_PropDescription", 0x030A0100ul + (ulong)BACnetPropertyIdentifier.Description );
        ObjectDescriptions.UpdateSupportedOfflineProps( doc, XmlHelper.ReadObjectType( doc ), true );
      }
      if ( ReadProperty<string>( doc, BACnetPropertyIdentifier.Description ) != desc )
      {
        XmlHelper.WriteParameterStringValue( doc, "TcIoBACnetPropCfg_PropDescription", desc );
      }
    }

    /// <summary>
    /// General form of the setters above: the parameter name comes from the property's descriptor
    /// and the id from 0x030A0100 plus the identifier value. The document is changed only if the
    /// parameter is missing or its value differs.
    /// </summary>
    public static void AddStringPropertyParameter( XmlDocument doc, BACnetPropertyIdentifier prop, string value )
    {
      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( prop );
      if ( !XmlHelper.StringParameterExistsEx( doc, propDesc.xmlParaName ) )
      {
        XmlHelper.AddParameterString( doc, propDesc.xmlParaName, 0x030A0100ul + (ulong)(int)prop );
        ObjectDescriptions.UpdateSupportedOfflineProps( doc, XmlHelper.ReadObjectType( doc ), true );
      }
      if ( ReadProperty<string>( doc, prop ) != value )
      {
        XmlHelper.WriteParameterStringValue( doc, propDesc.xmlParaName, value );
      }
    }

    /// <summary>
    /// Convenience overload that fetches the object's XML through BACnetExtension.GetXml and
    /// forwards to the document overload.
    /// </summary>
    public static void UpdateSubordinateInfos( ITcSmTreeItem ipObj, ref uint nMaxLogBufferSize, ref uint nMaxLogBufferTLMSize, ref uint nMaxLogBufferELOGSize )
    {
      UpdateSubordinateInfos( ipObj, BACnetExtension.GetXml( ipObj ), ref nMaxLogBufferSize, ref nMaxLogBufferTLMSize, ref nMaxLogBufferELOGSize );
    }

    /// <summary>
    /// Rebuilds the subordinate list and annotations of ipObj from its child items, in child order,
    /// and recurses into StructuredView children. It also raises nMaxLogBufferSize to the largest
    /// BufferSize of any TrendLog found at any depth. The TLM and ELOG sizes are only passed
    /// through to the recursive calls and are not changed here.
    /// </summary>
    public static void UpdateSubordinateInfos( ITcSmTreeItem ipObj, XmlDocument doc, ref uint nMaxLogBufferSize, ref uint nMaxLogBufferTLMSize, ref uint nMaxLogBufferELOGSize )
    {
      List<BACnetDeviceObjectReference> objRefList = new List<BACnetDeviceObjectReference>();
      List<BACnetCharacterString> objNameList = new List<BACnetCharacterString>();

      // Snapshot of the XML text before editing; it is compared at the end to decide whether
      // anything must be consumed.
      String xmlText = doc.InnerXml;

      for ( int idx = 0; idx < ipObj.ChildCount; idx++ )
      {
        // get_Child is indexed from 1, hence idx + 1 for a loop running from 0 to ChildCount - 1.
        ITcSmTreeItem ipSubordinateItem = ipObj.get_Child(idx + 1);
        BACnetObjectInfo objInfo = TreeItemHelper.GetBACnetObjectInfo( ipSubordinateItem );
        BACnetDeviceObjectReference objRef = new BACnetDeviceObjectReference( objInfo.objId );

        objRefList.Add( objRef );
        // The reference list and the name list are filled in the same iteration, so entry i of the
        // annotations belongs to entry i of the subordinate list.
        objNameList.Add( new BACnetCharacterString( objInfo.objName ) );

        if ( objInfo.objId.GetObjType() == BACnetObjectType.StructuredView )
        {
          // A nested StructuredView updates and consumes its own subordinate parameters through
          // its own item and document, and its logs count toward the same maximum.
          UpdateSubordinateInfos( objInfo.ipItem, objInfo.doc, ref nMaxLogBufferSize, ref nMaxLogBufferTLMSize, ref nMaxLogBufferELOGSize );
        }
        
        if ( objInfo.objId.GetObjType() == BACnetObjectType.TrendLog )
        {
          // ReadProperty<uint> unboxes the result, so this works only while BufferSize decodes as
          // DISPLAYTYPE_UINT; for example, logs with 100 and 500 leave nMaxLogBufferSize at 500 if
          // it started at 0.
          uint bufferSize = ReadProperty<uint>( objInfo.doc, BACnetPropertyIdentifier.BufferSize );
          nMaxLogBufferSize = Math.Max( bufferSize, nMaxLogBufferSize ); // keep track on max. configured buffer size of all subordinated logs
        }
      }

      // Names are serialized as a list and references as a raw array; with no children, both
      // parameters are overwritten with empty serializations.
      byte[] objNameArr = ListDeserializer<BACnetCharacterString>.RawSerializeList( new List<BACnetCharacterString>( objNameList ) );
      byte[] objRefArr = Deserializer<BACnetDeviceObjectReference>.RawSerializeArray( objRefList.ToArray() );

      XmlHelper.WriteParameterHexData( doc, "TcIoBACnetPropCfg_PropSubordinateAnnotations", objNameArr );
      XmlHelper.WriteParameterHexData( doc, "TcIoBACnetPropCfg_PropSubordinateList", objRefArr );

      // ConsumeAll runs only when the two hex parameters actually changed the XML text, so
      // unchanged structures are not written back.
      if ( xmlText != doc.InnerXml )
      {
        XmlHelper.ConsumeAll( ipObj, doc );
      }
    }

    /// <summary>
    /// Reads from a tree item and converts the result to T. Only BACnetCharacterString to string is
    /// converted; every other result is unboxed with (T)obj, so T must match the boxed runtime type
    /// exactly, and reading a UInt32 property as int throws InvalidCastException.
    /// </summary>
    public static T ReadProperty<T>( ITcSmTreeItem ipItem, BACnetPropertyIdentifier prop )
    {
      Object obj = ReadProperty( ipItem, prop );
      if ( typeof( T ) == typeof( string ) && obj is BACnetCharacterString )
      {
        obj = ((BACnetCharacterString)obj).stringData;
      }
      return (T)obj;
    }

    /// <summary>
    /// Produces fresh XML from the item on every call and only reads it; nothing is consumed back.
    /// </summary>
    public static Object ReadProperty( ITcSmTreeItem ipItem, BACnetPropertyIdentifier prop )
    {
      XmlDocument doc = new XmlDocument();
      String docText = ipItem.ProduceXml( true );
      doc.LoadXml( docText );

      return ReadProperty( doc, prop );
    }

    /// <summary>
    /// Document counterpart of the generic tree-item reader, with the same string unwrapping and
    /// the same exact-type cast rule.
    /// </summary>
    public static T ReadProperty<T>( XmlDocument doc, BACnetPropertyIdentifier prop )
    {
      Object obj = ReadProperty( doc, prop );
      if ( typeof( T ) == typeof( string ) && obj is BACnetCharacterString )
      {
        obj = ((BACnetCharacterString)obj).stringData;
      }
      return (T)obj;
    }

    /// <summary>
    /// Decodes one property parameter according to its display type. The display type is asked for
    /// the object type read from the same document, so the same property can decode differently on
    /// different object types. The returned runtime type depends on the branch taken, for example
    /// BACnetCharacterString, BACnetObjectIdentifier, UInt32, Double or Single, an enum value, a
    /// byte array or a string.
    /// </summary>
    public static Object ReadProperty( XmlDocument doc, BACnetPropertyIdentifier prop )
    {
      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (uint)(int)prop );
      UInt16 objType = XmlHelper.ReadObjectType( doc );
      if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_STRING )
      {
        // Returns the BACnetCharacterString itself rather than a string; the generic overloads
        // unwrap it.
        BACnetCharacterString cs = XmlHelper.ReadParameterValueStringEx( doc, propDesc.xmlParaName );
        return cs;
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_OBJID )
      {
        UInt32 objId = XmlHelper.ReadParameterValueUInt32( doc, propDesc.xmlParaName );
        BACnetObjectIdentifier bObjId = new BACnetObjectIdentifier( objId );
        return bObjId;
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_UINT )
      {
        return XmlHelper.ReadParameterValueUInt32( doc, propDesc.xmlParaName );
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_FLOAT )
      {
        // Floats are read as Double only when the data type is DataTypeDouble, and as Single
        // otherwise.
        if ( propDesc.DataType( objType ) == BACnetDataTypes.DataTypeDouble )
        {
          return XmlHelper.ReadParameterValueDouble( doc, propDesc.xmlParaName );
        }
        else
        {
          return XmlHelper.ReadParameterValueSingle( doc, propDesc.xmlParaName );
        }
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_OBJTYPE )
      {
        BACnetObjectType objType2 = (BACnetObjectType)XmlHelper.ReadParameterValueUInt32( doc, propDesc.xmlParaName );
        return objType2;
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_BOOLEAN )
      {
        // Booleans are stored as enum text and parsed with Boolean.Parse, which matches the
        // "True"/"False" text that WriteProperty writes.
        return Boolean.Parse( XmlHelper.ReadParameterValueEnum( doc, propDesc.xmlParaName ) );
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_ENUM )
      {
        UInt32 value = XmlHelper.ReadParameterValueUInt32( doc, propDesc.xmlParaName );
        // The stored number is used as a position in Enum.GetValues. It maps to the intended
        // member only when the members run from 0 without gaps; a value past the end yields text
        // such as "SomeEnum_7" with the namespace prefix stripped.
        if ( value >= Enum.GetValues( propDesc.GetDotNetType( objType ) ).Length )
        {
          return propDesc.GetDotNetType( objType ).ToString().Replace( "TwinCAT.BACnet.BACnetDefinitions.", "" ) + "_" + value.ToString();
        }
        else
        {
          return Enum.GetValues( propDesc.GetDotNetType( objType ) ).GetValue( value );
        }
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_BITFIELD )
      {
        UInt32 value = XmlHelper.ReadParameterValueUInt32( doc, propDesc.xmlParaName );
        // Values below 65535 are returned as 2 bytes, and larger ones, including 65535 itself, as
        // 4 bytes in machine byte order. For example, 5 gives {05, 00} on a little-endian machine;
        // WriteProperty reverses this by array length.
        if ( value < UInt16.MaxValue )
        {
          return BitConverter.GetBytes( (UInt16)value );
        }
        else
        {
          return BitConverter.GetBytes( value );
        }
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_DATETIME )
      {
        byte[] cfg = XmlHelper.ReadParameterHexData( doc, propDesc.xmlParaName );
        // The raw hex bytes are deserialized directly into the BACnetDateTime layout.
        BACnetDateTime bTime = Deserializer<BACnetDateTime>.RawDeserialize( cfg );
        return bTime;
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_LIST )
      {
        byte[] cfg = XmlHelper.ReadParameterHexData( doc, propDesc.xmlParaName );
        // The .NET type for the property must have a public parameterless constructor and
        // implement IListSerializable, or this line or the next throws.
        Object obj = propDesc.GetDotNetType( objType ).GetConstructor( new Type[0] ).Invoke( new object[0] );
        ((IListSerializable)obj).SetStreamData( cfg );
        return obj;
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_STRUCT )
      {
        byte[] cfg = XmlHelper.ReadParameterHexData( doc, propDesc.xmlParaName );
        // Struct properties are deserialized by the descriptor itself, either as an array or as a
        // single value, depending on the object type.
        if ( propDesc.isArray( objType ) )
        {
          return propDesc.DeserializeDataArr( cfg, objType );
        }
        else
        {
          return propDesc.DeserializeData( cfg, objType );
        }
      }
      else 
      {
        // Fallback for other display types: the hex data is returned as text, for example bytes
        // {0x0A, 0xFF} give "0x0AFF". If there is no data, the literal "Unsupported DisplayType"
        // is returned.
        byte[] cfg = XmlHelper.ReadParameterHexData( doc, propDesc.xmlParaName );
        if ( cfg != null )
        {
          String strValue = "0x";
          for ( int cnt = 0; cnt < cfg.Length; cnt++ )
          {
            strValue += string.Format( "{0:X2}", cfg[cnt] );
          }
          return strValue;
        }
        return "Unsupported DisplayType";
      }
    }

    /// <summary>
    /// Boxes the value and forwards to the untyped tree-item writer.
    /// </summary>
    public static void WriteProperty<T>( ITcSmTreeItem ipItem, BACnetPropertyIdentifier prop, T propValue )
    {
      WriteProperty( ipItem, prop, (object)propValue );
    }

    /// <summary>
    /// Produces the item's XML, writes the one parameter and pushes it back with
    /// ConsumeParameterValues. It does not use ConsumeAll, because no symbols change here.
    /// </summary>
    public static void WriteProperty( ITcSmTreeItem ipItem, BACnetPropertyIdentifier prop, Object propValue )
    {
      XmlDocument doc = new XmlDocument();
      String docText = ipItem.ProduceXml( true );
      doc.LoadXml( docText );

      WriteProperty( doc, prop, propValue );

      XmlHelper.ConsumeParameterValues( ipItem, doc );
    }

    /// <summary>
    /// Boxes the value and forwards to the untyped document writer.
    /// </summary>
    public static void WriteProperty<T>( XmlDocument doc, BACnetPropertyIdentifier prop, T propValue )
    {
      WriteProperty( doc, prop, (object)propValue );
    }

    /// <summary>
    /// Encodes propValue into the property's parameter according to its display type. Most branches
    /// cast propValue directly, so its runtime type must match what the branch expects or an
    /// InvalidCastException is thrown. Display types without their own branch, such as date-time
    /// and struct, go to the array test and then to raw serialization using the descriptor's .NET
    /// type.
    /// </summary>
    public static void WriteProperty( XmlDocument doc, BACnetPropertyIdentifier prop, Object propValue )
    {
      UInt16 objType = XmlHelper.ReadObjectType( doc );
      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (uint)(int)prop );
      if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_STRING )
      {
        // Both a plain string and a BACnetCharacterString are accepted for string properties.
        if ( propValue is string )
        {
          XmlHelper.WriteParameterStringValue( doc, propDesc.xmlParaName, (string)propValue );
        }
        else
        {
          XmlHelper.WriteParameterStringValueEx( doc, propDesc.xmlParaName, (BACnetCharacterString)propValue );
        }
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_OBJID )
      {
        BACnetObjectIdentifier bObjId = (BACnetObjectIdentifier)propValue;
        // The object identifier is stored as the decimal text of its numeric objId.
        XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, bObjId.objId.ToString() );
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_BOOLEAN )
      {
        XmlHelper.WriteParameterEnumValue( doc, propDesc.xmlParaName, propValue.ToString() );
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_UINT )
      {
        // A byte is widened to UInt16; any other value must be a boxed UInt32, so passing an int
        // throws.
        if ( propValue is byte )
        {
          XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, (UInt16)(byte)propValue );
        }
        else
        {
          XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, (UInt32)propValue );
        }
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_FLOAT )
      {
        // Double or Single is chosen as in ReadProperty, and the boxed value must be exactly that
        // type.
        if ( propDesc.DataType( objType ) == BACnetDataTypes.DataTypeDouble )
        {
          XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, (Double)propValue );
        }
        else
        {
          XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, (Single)propValue );
        }
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_ENUM )
      {
        // Convert.ToUInt32 accepts an enum member or any convertible number, which makes this
        // branch more lenient than the others.
        XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, Convert.ToUInt32( propValue ) );
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_OBJTYPE )
      {
        XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, propValue.ToString() );
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_BITFIELD )
      {
        // Only 2-byte and 4-byte arrays are written, matching the two forms ReadProperty returns;
        // an array of any other length leaves the parameter unchanged.
        byte[] propValueArr = (byte[])propValue;
        if ( propValueArr.Length == 2 )
        {
          UInt16 val = BitConverter.ToUInt16( propValueArr, 0 );
          XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, val );
        }
        else if ( propValueArr.Length == 4 )
        {
          UInt32 val = BitConverter.ToUInt32( propValueArr, 0 );
          XmlHelper.WriteParameterValue( doc, propDesc.xmlParaName, val );
        }
      }
      else if ( propDesc.DispType( objType ) == DisplayType.DISPLAYTYPE_LIST )
      {
        // Lists supply their own byte stream through IListSerializable.GetStreamData.
        byte[] propValueArr = ((IListSerializable)propValue).GetStreamData();
        XmlHelper.WriteParameterHexData( doc, propDesc.xmlParaName, propValueArr );
      }
      else if ( propDesc.isArray( objType ) )
      {
        // Arrays are serialized element by element using the .NET type the descriptor gives for
        // this object type.
        byte[] propValueArr = Deserializer<Object>.RawSerializeArray( (Array)propValue, propDesc.GetDotNetType( objType ) );
        XmlHelper.WriteParameterHexData( doc, propDesc.xmlParaName, propValueArr );
      }
      else
      {
        byte[] propValueArr = Deserializer<Object>.RawSerialize( propValue, propDesc.GetDotNetType( objType ) );
        XmlHelper.WriteParameterHexData( doc, propDesc.xmlParaName, propValueArr );
      }
    }

    /// <summary>
    /// Returns the TcSmExtension node, creating the chain Xml/TcSmExtensions/TcSmExtension with a
    /// Guid attribute under /TreeItem when it is missing. The whole chain is appended even if part
    /// of it already exists, and a document without a /TreeItem root makes ipTreeNode null.
    /// </summary>
    public static XmlNode GetExtensionXmlNode( XmlDocument doc )
    {
      XmlNode ipExtNode = doc.SelectSingleNode( "/TreeItem/Xml/TcSmExtensions/TcSmExtension" );
      if ( ipExtNode == null )
      {
        XmlNode ipTreeNode = doc.SelectSingleNode( "/TreeItem" );

        XmlNode ipXmlNode = doc.CreateElement( "Xml" );
        XmlNode ipTcSmExtNode = doc.CreateElement( "TcSmExtensions" );
        XmlNode ipTcSmExtentensionNode = doc.CreateElement( "TcSmExtension" );

        XmlAttribute guidAttr = doc.CreateAttribute( "Guid" );
        guidAttr.Value = "{3B366494-B268-44a5-9CE4-903DF126E972}";
        ipTcSmExtentensionNode.Attributes.Append( guidAttr );

        ipTcSmExtNode.AppendChild( ipTcSmExtentensionNode );
        ipXmlNode.AppendChild( ipTcSmExtNode );
        ipTreeNode.AppendChild( ipXmlNode );

        // The node is selected again so the caller receives the element just attached to the
        // document.
        ipExtNode = doc.SelectSingleNode( "/TreeItem/Xml/TcSmExtensions/TcSmExtension" );
      }

      return ipExtNode;
    }

    /// <summary>
    /// Adds a server-side input symbol and its TcIoBACnetPdInCfg record. The default RemotePdCfg is
    /// not read on this path. ConsumeAll is used because the symbol layout changed, not only
    /// parameter values.
    /// </summary>
    public static String ActivateServerInputProcessData( ITcSmTreeItem objItem, BACnetPropertyIdentifier prop )
    {
      XmlDocument doc = new XmlDocument();
      String docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );

      UInt16 objType = XmlHelper.ReadObjectType( doc );

      String symbolName = AddInputSymbol( doc, (UInt16)prop, objType, false, new RemotePdCfg() );
      XmlHelper.ConsumeAll( objItem, doc );
      return symbolName;
    }

    /// <summary>
    /// Adds a remote input symbol using the caller's read mode, timing and COV settings, then
    /// consumes the whole document.
    /// </summary>
    public static String ActivateRemoteInputProcessData( ITcSmTreeItem objItem, BACnetPropertyIdentifier prop, RemotePdCfg remoteCfg )
    {
      XmlDocument doc = new XmlDocument();
      String docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );

      UInt16 objType = XmlHelper.ReadObjectType( doc );

      String symbolName = AddInputSymbol( doc, (UInt16)prop, objType, true, remoteCfg );
      XmlHelper.ConsumeAll( objItem, doc );
      return symbolName;
    }

    /// <summary>
    /// Passes false for the remote flag, so this adds a server-style output symbol and a
    /// TcIoBACnetPdOutCfg record, not a client record.
    /// </summary>
    public static String ActivateRemoteOutputProcessData( ITcSmTreeItem objItem, BACnetPropertyIdentifier prop )
    {
      XmlDocument doc = new XmlDocument();
      String docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );

      UInt16 objType = XmlHelper.ReadObjectType( doc );

      String symbolName = AddOutputSymbol( doc, (UInt16)prop, objType, false, new RemotePdCfg() );
      XmlHelper.ConsumeAll( objItem, doc );
      return symbolName;
    }

    /// <summary>
    /// Adds a remote output symbol and its client record with the caller's write mode, cycle time
    /// and priority.
    /// </summary>
    public static String ActivateRemoteOutputProcessData( ITcSmTreeItem objItem, BACnetPropertyIdentifier prop, RemotePdCfg remoteCfg )
    {
      XmlDocument doc = new XmlDocument();
      String docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );

      UInt16 objType = XmlHelper.ReadObjectType( doc );

      String symbolName = AddOutputSymbol( doc, (UInt16)prop, objType, true, remoteCfg );
      XmlHelper.ConsumeAll( objItem, doc );
      return symbolName;
    }

    /// <summary>
    /// Works in two passes. The symbol and its record are removed and consumed first. The XML is
    /// then produced again so that the symbol offsets reflect the item after removal, and the
    /// remaining records are recalculated against those offsets and consumed a second time.
    /// </summary>
    public static void RemoveServerInputProcessData( ITcSmTreeItem objItem, BACnetPropertyIdentifier prop )
    {
      XmlDocument doc = new XmlDocument();
      String docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );

      UInt16 objType = XmlHelper.ReadObjectType( doc );

      RemoveInputSymbol( doc, (UInt16)prop, false );
      XmlHelper.ConsumeAll( objItem, doc );

      docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );
      RecalcInputSymbolOffsets( doc, false );
      XmlHelper.ConsumeAll( objItem, doc );
    }
    
    /// <summary>
    /// Output counterpart of the two-pass server removal: remove and consume, re-produce,
    /// recalculate offsets, consume again.
    /// </summary>
    public static void RemoveServerOutputProcessData( ITcSmTreeItem objItem, BACnetPropertyIdentifier prop )
    {
      XmlDocument doc = new XmlDocument();
      String docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );

      UInt16 objType = XmlHelper.ReadObjectType( doc );

      RemoveOutputSymbol( doc, (UInt16)prop, false );
      XmlHelper.ConsumeAll( objItem, doc );

      docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );
      RecalcOutputSymbolOffsets( doc, false );
      XmlHelper.ConsumeAll( objItem, doc );
    }

    /// <summary>
    /// Remote input removal with the same two passes, working on the client input records.
    /// </summary>
    public static void RemoveRemoteInputProcessData( ITcSmTreeItem objItem, BACnetPropertyIdentifier prop )
    {
      XmlDocument doc = new XmlDocument();
      String docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );

      UInt16 objType = XmlHelper.ReadObjectType( doc );

      RemoveInputSymbol( doc, (UInt16)prop, true );
      XmlHelper.ConsumeAll( objItem, doc );

      docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );
      RecalcInputSymbolOffsets( doc, true );
      XmlHelper.ConsumeAll( objItem, doc );
    }

    /// <summary>
    /// Remote output removal with the same two passes, working on the client output records.
    /// </summary>
    public static void RemoveRemoteOutputProcessData( ITcSmTreeItem objItem, BACnetPropertyIdentifier prop )
    {
      XmlDocument doc = new XmlDocument();
      String docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );

      UInt16 objType = XmlHelper.ReadObjectType( doc );

      RemoveOutputSymbol( doc, (UInt16)prop, true );
      XmlHelper.ConsumeAll( objItem, doc );

      docText = objItem.ProduceXml( true );
      doc.LoadXml( docText );
      RecalcOutputSymbolOffsets( doc, true );
      XmlHelper.ConsumeAll( objItem, doc );
    }

    /// <summary>
    /// Removes an already active symbol for the property before adding it again, so repeated
    /// activation does not leave a second symbol or record; only doc is edited.
    /// </summary>
    public static String AddInputSymbolChecked( XmlDocument doc, BACnetPropertyIdentifier propId, BACnetObjectType objType, Boolean bIsRemoteObj, BACnetObjectConfiguration.RemotePdCfg remoteCfg )
    {
      if ( IsPropProcessInputDataActive( doc, propId, bIsRemoteObj ) )
      {
        RemoveInputSymbol( doc, propId, bIsRemoteObj );
      }

      return AddInputSymbol( doc, (UInt16)propId, (UInt16)objType, bIsRemoteObj, remoteCfg );
    }

    /// <summary>
    /// Adds an input symbol and appends its record, throwing for ids without a descriptor. A remote
    /// object gets a ClientPDInCfg carrying the property id, bit offset, bit length, flags, COV
    /// resubscription interval, poll time and, for Real data, the COV increment. A server object
    /// gets a ProcessDataCfg with the id and bit offset. Returns the symbol name used.
    /// </summary>
    public static String AddInputSymbol( XmlDocument doc, UInt16 prop, UInt16 objType, Boolean bIsRemoteObj, BACnetObjectConfiguration.RemotePdCfg remoteCfg )
    {
      if ( !PropertyDescriptions.PropDescExists( prop ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );

      String symbolName;

      if ( bIsRemoteObj )
      {
        symbolName = propDesc.propName;
        // Every special present-value id on a remote object shares the single symbol
        // "PresentValue", so only one of them can be active at a time.
        if ( PropertyDescriptions.IsSpecialPresentValue( prop ) )
        {
          symbolName = "PresentValue";
        }
        // The symbol must be added before GetSymbolBitOffs is asked for it, because the record's
        // offset is read from that symbol.
        XmlHelper.AddSymbol( doc, "Inputs", symbolName, propDesc.GetProcessDataTmcType( objType ) );

        ClientPDInCfg clientPdCfg = new ClientPDInCfg();
        if ( PropertyDescriptions.IsSpecialPresentValue( prop ) )
        {
          clientPdCfg.propId = (UInt16)BACnetPropertyIdentifier.PresentValue;
        }
        else
        {
          clientPdCfg.propId = (UInt16)propDesc.propType;
        }
        clientPdCfg.bitOffs = XmlHelper.GetSymbolBitOffs( doc, "Inputs", symbolName );
        clientPdCfg.bitLen = XmlHelper.GetBaseTypeBitSize( propDesc.GetProcessDataTmcType( objType ) );
        // The record is new, so OR-ing leaves flags equal to remoteCfg.readFlags, including its
        // mode bits and the tick modulo in the high byte.
        clientPdCfg.flags |= (ushort)remoteCfg.readFlags;
        clientPdCfg.timeDataCOV = remoteCfg.resubsInterval;
        clientPdCfg.timeDataPoll = remoteCfg.cycleTimeRead;
        // The COV increment is copied only for Real data; otherwise that field keeps what the new
        // record holds.
        if ( propDesc.DataType( objType ) == BACnetDataTypes.DataTypeReal )
        {
          clientPdCfg.covInc = remoteCfg.covInc;
        }

        // The new record is appended after the existing bytes, so the records stay in activation
        // order.
        Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
        Byte[] nCfg = Deserializer<ClientPDInCfg>.RawSerialize( clientPdCfg );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", ArrayHelper.MergeArray( new Byte[][] { cfg, nCfg } ) );

        return symbolName;
      }
      else
      {
        symbolName = propDesc.propName;
        XmlHelper.AddSymbol( doc, "Inputs", symbolName, propDesc.GetProcessDataTmcType( objType ) );

        ProcessDataCfg pdCfg = new ProcessDataCfg();
        pdCfg.propId = prop;
        // The server record holds only the raw property id and a 16-bit bit offset.
        pdCfg.bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs( doc, "Inputs", symbolName );

        Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetPdInCfg" );
        Byte[] nCfg = Deserializer<ProcessDataCfg>.RawSerialize( pdCfg );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetPdInCfg", ArrayHelper.MergeArray( new Byte[][] { cfg, nCfg } ) );

        return symbolName;
      }
    }

    /// <summary>
    /// Output counterpart of AddInputSymbolChecked: an active symbol is removed before the property
    /// is added again, and only doc is edited.
    /// </summary>
    public static String AddOutputSymbolChecked( XmlDocument doc, BACnetPropertyIdentifier propId, BACnetObjectType objType, Boolean bIsRemoteObj, BACnetObjectConfiguration.RemotePdCfg remoteCfg )
    {
      if ( IsPropProcessOutputDataActive( doc, propId, bIsRemoteObj ) )
      {
        RemoveOutputSymbol( doc, propId, bIsRemoteObj );
      }

      return AddOutputSymbol( doc, (UInt16)propId, (UInt16)objType, bIsRemoteObj, remoteCfg );
    }

    /// <summary>
    /// Adds an output symbol and appends its record, throwing for unknown ids. For remote objects,
    /// the priority ids and the special present-value ids all write PresentValue through one symbol
    /// named "PresentValue", each with a priority. For server objects, the PresentValue of a
    /// commandable object is replaced by id 2016, and priority ids store PresentValue plus a
    /// priority.
    /// </summary>
    public static String AddOutputSymbol( XmlDocument doc, UInt16 prop, UInt16 objType, Boolean bIsRemoteObj, BACnetObjectConfiguration.RemotePdCfg remoteCfg )
    {
      if ( !PropertyDescriptions.PropDescExists( prop ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );

      String symbolName;

      if ( bIsRemoteObj )
      {
        symbolName = propDesc.propName;

        ClientPDOutCfg clientPdCfg = new ClientPDOutCfg();
        if ( PropertyDescriptions.IsPresentValuePriority( prop ) )
        {
          clientPdCfg.propId = (UInt16)BACnetPropertyIdentifier.PresentValue;
          // A caller priority above 0 takes precedence; otherwise the priority is derived from the
          // id, for example prop 2001 gives 1 and 2005 gives 5.
          if ( remoteCfg.priority > 0 )
          {
            clientPdCfg.priority = remoteCfg.priority;
          }
          else
          {
            clientPdCfg.priority = ( prop - 2001u ) + 1u;
          }
          symbolName = "PresentValue";
          XmlHelper.AddSymbol( doc, "Outputs", symbolName, propDesc.GetProcessDataTmcType( objType ) );
        }
        else if ( PropertyDescriptions.IsSpecialPresentValue( prop ) )
        {
          clientPdCfg.propId = (UInt16)BACnetPropertyIdentifier.PresentValue;
          // For the special present value, the priority is set only when the caller gives one
          // above 0.
          if ( remoteCfg.priority > 0 )
          {
            clientPdCfg.priority = remoteCfg.priority;
          }
          symbolName = "PresentValue";
          XmlHelper.AddSymbol( doc, "Outputs", symbolName, propDesc.GetProcessDataTmcType( objType ) );
        }
        else
        {
          clientPdCfg.propId = (UInt16)propDesc.propType;
          // Any other property takes the caller priority as is, including 0.
          clientPdCfg.priority = remoteCfg.priority;
          XmlHelper.AddSymbol( doc, "Outputs", propDesc.propName, propDesc.GetProcessDataTmcType( objType ) );
        }
        // In each branch symbolName matches the symbol just added, so the offset lookup finds it.
        clientPdCfg.bitOffs = XmlHelper.GetSymbolBitOffs( doc, "Outputs", symbolName );
        clientPdCfg.bitLen = XmlHelper.GetBaseTypeBitSize( propDesc.GetProcessDataTmcType( objType ) );
        clientPdCfg.flags |= (ushort)remoteCfg.writeFlags;
        clientPdCfg.cycleTime = remoteCfg.cycleTimeWrite;
        

        Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdOutCfg" );
        Byte[] nCfg = Deserializer<ClientPDOutCfg>.RawSerialize( clientPdCfg );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdOutCfg", ArrayHelper.MergeArray( new Byte[][] { cfg, nCfg } ) );

        return symbolName;
      }
      else
      {
        if ( propDesc.isCommandable( objType ) )
        {
          // On a commandable server object, a plain PresentValue output is redirected to id 2016,
          // and both the symbol name and the record then come from that descriptor.
          if ( prop == (UInt16)BACnetPropertyIdentifier.PresentValue )
          {
            prop = 2016;
            propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );
          }
        }

        symbolName = propDesc.propName;
        XmlHelper.AddSymbol( doc, "Outputs", symbolName, propDesc.GetProcessDataTmcType( objType ) );

        ProcessDataCfg pdCfg = new ProcessDataCfg();
        if ( PropertyDescriptions.IsPresentValuePriority( prop ) )
        {
          pdCfg.propId = (UInt16)BACnetPropertyIdentifier.PresentValue;
          // The priority is the id minus 2000, for example 2003 gives 3, truncated to 16 bits.
          pdCfg.priority = (UInt16)( prop - 2001 + 1 );
        }
        else
        {
          pdCfg.propId = (UInt16)prop;
        }
        pdCfg.bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs( doc, "Outputs", symbolName );

        Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetPdOutCfg" );
        Byte[] nCfg = Deserializer<ProcessDataCfg>.RawSerialize( pdCfg );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetPdOutCfg", ArrayHelper.MergeArray( new Byte[][] { cfg, nCfg } ) );

        return symbolName;
      }
    }

    /// <summary>
    /// Forwards to the numeric overload with the identifier cast to UInt16.
    /// </summary>
    public static void RemoveInputSymbol( XmlDocument doc, BACnetPropertyIdentifier propId, Boolean bIsRemoteObj )
    {
      RemoveInputSymbol( doc, (UInt16)propId, bIsRemoteObj );
    }

    /// <summary>
    /// Removes the input symbol and every record whose id matches. For remote objects, special
    /// present-value ids remove the "PresentValue" symbol and match records by the PresentValue id;
    /// otherwise the descriptor name and the given id are used. Offsets of the remaining records
    /// are not changed here.
    /// </summary>
    public static void RemoveInputSymbol( XmlDocument doc, UInt16 prop, Boolean bIsRemoteObj )
    {
      if ( !PropertyDescriptions.PropDescExists( prop ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );

      if ( bIsRemoteObj )
      {
        UInt32 angCfgType = prop;

        if ( PropertyDescriptions.IsSpecialPresentValue( prop ) )
        {
          angCfgType = (UInt32)BACnetPropertyIdentifier.PresentValue;
          XmlHelper.RemoveSymbol( doc, "Inputs", "PresentValue" );
        }
        else
        {
          XmlHelper.RemoveSymbol( doc, "Inputs", propDesc.propName );
        }

        
        Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
        ClientPDInCfg[] cfgs = Deserializer<ClientPDInCfg>.RawDeserializeArray( cfg );
        List<ClientPDInCfg> nCfgs = new List<ClientPDInCfg>();
        // The filter keeps the remaining records in order and drops every record with the id,
        // including duplicates.
        for ( int idx = 0; idx < cfgs.Length; idx++ )
        {
          if ( cfgs[idx].propId != angCfgType )
          {
            nCfgs.Add( cfgs[idx] );
          }
        }

        cfg = Deserializer<ClientPDInCfg>.RawSerializeArray( nCfgs.ToArray() );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", cfg );
      }
      else
      {
        XmlHelper.RemoveSymbol( doc, "Inputs", propDesc.propName );

        Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetPdInCfg" );
        ProcessDataCfg[] cfgs = Deserializer<ProcessDataCfg>.RawDeserializeArray( cfg );
        List<ProcessDataCfg> nCfgs = new List<ProcessDataCfg>();
        for ( int idx = 0; idx < cfgs.Length; idx++ )
        {
          if ( cfgs[idx].propId != prop )
          {
            nCfgs.Add( cfgs[idx] );
          }
        }

        cfg = Deserializer<ProcessDataCfg>.RawSerializeArray( nCfgs.ToArray() );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetPdInCfg", cfg );
      }
    }

    /// <summary>
    /// Rewrites the bit offset of each input record from the current position of the symbol named
    /// by its property descriptor. It must run on XML produced after a symbol was removed. A lookup
    /// returning UInt32.MaxValue, which IsPropProcessDataActive treats as absent, becomes 65535
    /// after the ushort cast.
    /// </summary>
    public static void RecalcInputSymbolOffsets( XmlDocument doc, Boolean bIsRemoteObj )
    {
      Byte[] cfg;
      if ( bIsRemoteObj )
      {
        cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
        ClientPDInCfg[] cfgs = Deserializer<ClientPDInCfg>.RawDeserializeArray( cfg );
        for ( int idx = 0; idx < cfgs.Length; idx++ )
        {
          PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( cfgs[idx].propId );
          cfgs[idx].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs( doc, "Inputs", propDesc.propName );
        }

        cfg = Deserializer<ClientPDInCfg>.RawSerializeArray( cfgs );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", cfg );
      }
      else
      {
        cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetPdInCfg" );
        ProcessDataCfg[] cfgs = Deserializer<ProcessDataCfg>.RawDeserializeArray( cfg );
        for ( int idx = 0; idx < cfgs.Length; idx++ )
        {
          PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( cfgs[idx].propId );
          cfgs[idx].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs( doc, "Inputs", propDesc.propName );

        }

        cfg = Deserializer<ProcessDataCfg>.RawSerializeArray( cfgs );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetPdInCfg", cfg );
      }
    }

    /// <summary>
    /// Forwards to the numeric overload with the identifier cast to UInt16.
    /// </summary>
    public static void RemoveOutputSymbol( XmlDocument doc, BACnetPropertyIdentifier propId, Boolean bIsRemoteObj )
    {
      RemoveOutputSymbol( doc, (UInt16)propId, bIsRemoteObj );
    }

    /// <summary>
    /// Removes the output symbol and its records. For remote objects, priority ids and special
    /// present-value ids both map to the "PresentValue" symbol and PresentValue records, so
    /// removing any of them removes the shared one. For server objects, the descriptor name and the
    /// given id are used.
    /// </summary>
    public static void RemoveOutputSymbol( XmlDocument doc, UInt16 prop, Boolean bIsRemoteObj )
    {
      if ( !PropertyDescriptions.PropDescExists( prop ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );

      if ( bIsRemoteObj )
      {
        BACnetPropertyIdentifier angCfgType = propDesc.propType;
        String symbolName = propDesc.propName;

        if ( PropertyDescriptions.IsPresentValuePriority( prop ) || 
             PropertyDescriptions.IsSpecialPresentValue( prop ) )
        {
          angCfgType = BACnetPropertyIdentifier.PresentValue;
          symbolName = "PresentValue";
        }
        XmlHelper.RemoveSymbol( doc, "Outputs", symbolName );

        Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdOutCfg" );
        ClientPDOutCfg[] cfgs = Deserializer<ClientPDOutCfg>.RawDeserializeArray( cfg );
        List<ClientPDOutCfg> nCfgs = new List<ClientPDOutCfg>();
        for ( int idx = 0; idx < cfgs.Length; idx++ )
        {
          if ( cfgs[idx].propId != (UInt16)angCfgType )
          {
            nCfgs.Add( cfgs[idx] );
          }
        }

        cfg = Deserializer<ClientPDOutCfg>.RawSerializeArray( nCfgs.ToArray() );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdOutCfg", cfg );
      }
      else
      {
        XmlHelper.RemoveSymbol( doc, "Outputs", propDesc.propName );

        Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetPdOutCfg" );
        ProcessDataCfg[] cfgs = Deserializer<ProcessDataCfg>.RawDeserializeArray( cfg );
        List<ProcessDataCfg> nCfgs = new List<ProcessDataCfg>();
        for ( int idx = 0; idx < cfgs.Length; idx++ )
        {
          if ( cfgs[idx].propId != prop )
          {
            nCfgs.Add( cfgs[idx] );
          }
        }

        cfg = Deserializer<ProcessDataCfg>.RawSerializeArray( nCfgs.ToArray() );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetPdOutCfg", cfg );
      }
    }

    /// <summary>
    /// Rewrites the output record offsets after a removal. Remote records use the descriptor name
    /// of their stored id. Server records with a priority use the descriptor name plus "_Priority"
    /// and the number, for example a name X with priority 3 looks up "X_Priority3", and records
    /// without a priority use the name alone.
    /// </summary>
    public static void RecalcOutputSymbolOffsets( XmlDocument doc, Boolean bIsRemoteObj )
    {
      Byte[] cfg;
      if ( bIsRemoteObj )
      {
        cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdOutCfg" );
        ClientPDOutCfg[] cfgs = Deserializer<ClientPDOutCfg>.RawDeserializeArray( cfg );
        for ( int idx = 0; idx < cfgs.Length; idx++ )
        {
          PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( cfgs[idx].propId );
          cfgs[idx].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs( doc, "Outputs", propDesc.propName );
        }

        cfg = Deserializer<ClientPDOutCfg>.RawSerializeArray( cfgs );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdOutCfg", cfg );
      }
      else
      {
        cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetPdOutCfg" );
        ProcessDataCfg[] cfgs = Deserializer<ProcessDataCfg>.RawDeserializeArray( cfg );
        for ( int idx = 0; idx < cfgs.Length; idx++ )
        {
          PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( cfgs[idx].propId );
          if ( cfgs[idx].priority == 0 )
          {
            cfgs[idx].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs( doc, "Outputs", propDesc.propName );
          }
          else
          {
            cfgs[idx].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs( doc, "Outputs", propDesc.propName + "_Priority" + cfgs[idx].priority.ToString() );
          }
          
        }

        cfg = Deserializer<ProcessDataCfg>.RawSerializeArray( cfgs );

        XmlHelper.WriteParameterHexData( doc, "TcIoBACnetPdOutCfg", cfg );
      }
    }

    /// <summary>
    /// Returns the first client input record for the property, with special present-value ids
    /// mapped to PresentValue, and throws when no record matches.
    /// </summary>
    public static ClientPDInCfg GetClientPDInCfg( XmlDocument doc, UInt16 prop )
    {
      if ( !PropertyDescriptions.PropDescExists( prop ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );

      UInt16 angCfgType = prop;
      if ( PropertyDescriptions.IsSpecialPresentValue( prop ) )
      {
        angCfgType = (UInt16)BACnetPropertyIdentifier.PresentValue;
      }

      Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
      ClientPDInCfg[] cfgs = Deserializer<ClientPDInCfg>.RawDeserializeArray( cfg );
      for ( int idx = 0; idx < cfgs.Length; idx++ )
      {
        if ( cfgs[idx].propId == angCfgType )
        {
          return cfgs[idx];
        }
      }

      throw new Exception( "Client Property Configuration not found." );
    }

    /// <summary>
    /// Returns all client input records decoded from the hex parameter, in stored order.
    /// </summary>
    public static ClientPDInCfg[] GetClientPDInCfgs( XmlDocument doc )
    {
      Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
      ClientPDInCfg[] cfgs = Deserializer<ClientPDInCfg>.RawDeserializeArray( cfg );

      return cfgs;
    }

    /// <summary>
    /// Returns the first client output record, with priority ids and special present-value ids
    /// mapped to PresentValue, and throws when no record matches.
    /// </summary>
    public static ClientPDOutCfg GetClientPDOutCfg( XmlDocument doc, UInt16 prop  )
    {
      if ( !PropertyDescriptions.PropDescExists( prop ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );

      BACnetPropertyIdentifier angCfgType = propDesc.propType;
      if ( PropertyDescriptions.IsPresentValuePriority( prop ) || 
           PropertyDescriptions.IsSpecialPresentValue( prop ) )
      {
        angCfgType = BACnetPropertyIdentifier.PresentValue;
      }

      Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdOutCfg" );
      ClientPDOutCfg[] cfgs = Deserializer<ClientPDOutCfg>.RawDeserializeArray( cfg );
      for ( int idx = 0; idx < cfgs.Length; idx++ )
      {
        if ( cfgs[idx].propId == (UInt16)angCfgType )
        {
          return cfgs[idx];
        }
      }

      throw new Exception( "Client Property Configuration not found." );
    }

    /// <summary>
    /// Returns all client output records decoded from the hex parameter, in stored order.
    /// </summary>
    public static ClientPDOutCfg[] GetClientPDOutCfgs( XmlDocument doc )
    {
      Byte[] cfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdOutCfg" );
      ClientPDOutCfg[] cfgs = Deserializer<ClientPDOutCfg>.RawDeserializeArray( cfg );

      return cfgs;
    }

    /// <summary>
    /// Replaces every record whose id matches with cfg and writes the array back. If nothing
    /// matches, the data is rewritten unchanged; no record is added and no symbol is touched.
    /// </summary>
    public static void SetClientPDInCfg( XmlDocument doc, UInt16 prop, ClientPDInCfg cfg )
    {
      if ( !PropertyDescriptions.PropDescExists( prop ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );

      UInt16 angCfgType = prop;
      if ( PropertyDescriptions.IsSpecialPresentValue( prop ) )
      {
        angCfgType = (UInt16)BACnetPropertyIdentifier.PresentValue;
      }

      Byte[] raw = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
      ClientPDInCfg[] cfgs = Deserializer<ClientPDInCfg>.RawDeserializeArray( raw );
      for ( int idx = 0; idx < cfgs.Length; idx++ )
      {
        if ( cfgs[idx].propId == angCfgType )
        {
          cfgs[idx] = cfg;
        }
      }

      raw = Deserializer<ClientPDInCfg>.RawSerializeArray( cfgs );

      XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", raw );
    }
    
    /// <summary>
    /// Overwrites the whole client input record array, so the caller must keep it consistent with
    /// the input symbols.
    /// </summary>
    public static void SetClientPDInCfgs( XmlDocument doc, ClientPDInCfg[] pdCfgArr )
    {
      Byte[] raw = Deserializer<ClientPDInCfg>.RawSerializeArray( pdCfgArr );
      XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", raw );
    }

    /// <summary>
    /// Output counterpart of SetClientPDInCfg, with the same PresentValue mapping used by
    /// GetClientPDOutCfg; it only replaces records and never adds one.
    /// </summary>
    public static void SetClientPDOutCfg( XmlDocument doc, UInt16 prop, ClientPDOutCfg cfg )
    {
      if ( !PropertyDescriptions.PropDescExists( prop ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)prop );

      BACnetPropertyIdentifier angCfgType = propDesc.propType;
      if ( PropertyDescriptions.IsPresentValuePriority( prop ) || 
           PropertyDescriptions.IsSpecialPresentValue( prop ) )
      {
        angCfgType = BACnetPropertyIdentifier.PresentValue;
      }

      Byte[] raw = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdOutCfg" );
      ClientPDOutCfg[] cfgs = Deserializer<ClientPDOutCfg>.RawDeserializeArray( raw );
      for ( int idx = 0; idx < cfgs.Length; idx++ )
      {
        if ( cfgs[idx].propId == (UInt16)angCfgType )
        {
          cfgs[idx] = cfg;
        }
      }

      raw = Deserializer<ClientPDOutCfg>.RawSerializeArray( cfgs );

      XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdOutCfg", raw );
    }

    /// <summary>
    /// Overwrites the whole client output record array, so the caller must keep it consistent with
    /// the output symbols.
    /// </summary>
    public static void SetClientPDOutCfgs( XmlDocument doc, ClientPDOutCfg[] pdCfgArr)
    {
      Byte[] raw = Deserializer<ClientPDOutCfg>.RawSerializeArray( pdCfgArr );
      XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdOutCfg", raw );
    }


    /// <summary>
    /// A property counts as active when its symbol exists in the data area, judged by the bit
    /// offset lookup not returning UInt32.MaxValue.
    /// </summary>
    static Boolean IsPropProcessDataActive( XmlDocument doc, String propName, String dataArea )
    {
      if ( XmlHelper.GetSymbolBitOffs( doc, dataArea, propName ) != UInt32.MaxValue )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Parses the name case-insensitively into the enum and throws ArgumentException for unknown
    /// text. It then uses the canonical member name as the symbol name, so "presentvalue" or a
    /// numeric string of a defined value both resolve to that member's name.
    /// </summary>
    public static Boolean IsPropProcessInputDataActive( XmlDocument doc, String propName, Boolean bIsRemoteObj )
    {
      BACnetPropertyIdentifier prop = (BACnetPropertyIdentifier)Enum.Parse( typeof( BACnetPropertyIdentifier ), propName, true );
      if ( bIsRemoteObj && PropertyDescriptions.IsSpecialPresentValue( (UInt32)prop ) )
      {
        return IsPropProcessDataActive( doc, "PresentValue", "Inputs" );
      }

      propName = Enum.Parse( typeof( BACnetPropertyIdentifier ), propName, true ).ToString();
      return IsPropProcessDataActive( doc, propName, "Inputs" );
    }

    /// <summary>
    /// Output counterpart of the name-based check; on remote objects, priority and special
    /// present-value ids look for the shared "PresentValue" symbol.
    /// </summary>
    public static Boolean IsPropProcessOutputDataActive( XmlDocument doc, String propName, Boolean bIsRemoteObj )
    {
      BACnetPropertyIdentifier prop = (BACnetPropertyIdentifier)Enum.Parse( typeof( BACnetPropertyIdentifier ), propName, true );
      if ( bIsRemoteObj )
      {
        if ( PropertyDescriptions.IsPresentValuePriority( (UInt32)prop ) ||
             PropertyDescriptions.IsSpecialPresentValue( (UInt32)prop ) )
        {
          return IsPropProcessDataActive( doc, "PresentValue", "Outputs" );
        }
      }

      propName = Enum.Parse( typeof( BACnetPropertyIdentifier ), propName, true ).ToString();
      return IsPropProcessDataActive( doc, propName, "Outputs" );
    }

    /// <summary>
    /// Id-based check that validates the id and takes the symbol name from its descriptor. That
    /// name is passed through Enum.Parse, so it must also be a member name of
    /// BACnetPropertyIdentifier or the call throws.
    /// </summary>
    public static Boolean IsPropProcessInputDataActive( XmlDocument doc, BACnetPropertyIdentifier propId, Boolean bIsRemoteObj )
    {
      if ( !PropertyDescriptions.PropDescExists( (UInt32)propId ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)propId );

      String propName = propDesc.propName;
      if ( bIsRemoteObj && PropertyDescriptions.IsSpecialPresentValue( (UInt32)propId ) )
      {
        return IsPropProcessDataActive( doc, "PresentValue", "Inputs" );
      }

      propName = Enum.Parse( typeof( BACnetPropertyIdentifier ), propName, true ).ToString();
      return IsPropProcessDataActive( doc, propName, "Inputs" );
    }

    /// <summary>
    /// Output counterpart of the id-based check, with the same PresentValue mapping for remote
    /// priority and special ids.
    /// </summary>
    public static Boolean IsPropProcessOutputDataActive( XmlDocument doc, BACnetPropertyIdentifier propId, Boolean bIsRemoteObj )
    {
      if ( !PropertyDescriptions.PropDescExists( (UInt32)propId ) )
      {
        throw new Exception( "Invalid Property" );
      }

      PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc( (UInt32)propId );

      String propName = propDesc.propName;
      if ( bIsRemoteObj )
      {
        if ( PropertyDescriptions.IsPresentValuePriority( (UInt32)propId ) ||
             PropertyDescriptions.IsSpecialPresentValue( (UInt32)propId ) )
        {
          return IsPropProcessDataActive( doc, "PresentValue", "Outputs" );
        }
      }

      propName = Enum.Parse( typeof( BACnetPropertyIdentifier ), propName, true ).ToString();
      return IsPropProcessDataActive( doc, propName, "Outputs" );
    }

    /// <summary>
    /// Options for a remote process-data point. readFlags and writeFlags share a layout: bits 0–1
    /// hold the mode, bit 2 of writeFlags marks priority use, and bits 8–15 hold the tick modulo.
    /// </summary>
    public class RemotePdCfg
    {
      /// <summary>
      /// 0 means no explicit priority, in which case AddOutputSymbol derives one for priority ids
      /// or leaves it unset.
      /// </summary>
      public UInt32 priority;

      public UInt32 cycleTimeWrite;
      public UInt32 cycleTimeRead;

      public UInt16 readFlags;
      public UInt16 writeFlags;

      /// <summary>
      /// Copied into client input records only for Real properties.
      /// </summary>
      public Single covInc;

      public UInt32 resubsInterval;

      /// <summary>
      /// Defaults to COV reads and on-change writes, with both cycle times at 1000, a
      /// resubscription interval of 240 and a COV increment of 0.
      /// </summary>
      public RemotePdCfg()
      {
        this.priority = 0;

        this.cycleTimeRead = 1000;
        this.cycleTimeWrite = 1000;

        this.resubsInterval = 60*4;

        this.readFlags = (UInt16)RemotePdReadMode.COV;
        this.writeFlags = (UInt16)RemotePdWriteMode.ONCHANGE;
      }

      /// <summary>
      /// readFlags is still 0 when ReadMode is set, so it ends up equal to the mode value, for
      /// example POLL gives 2.
      /// </summary>
      public RemotePdCfg( RemotePdReadMode readMode, UInt32 cycleTimeRead, Single covInc, UInt32 resubsInterval )
      {
        this.priority = 0;

        this.cycleTimeRead = cycleTimeRead;
        this.covInc = covInc;
        this.cycleTimeWrite = 1000;

        this.resubsInterval = resubsInterval;

        this.ReadMode = readMode;
        this.writeFlags = (UInt16)RemotePdWriteMode.ONCHANGE;        
      }

      /// <summary>
      /// readFlags is set to 1, which equals COV mode.
      /// </summary>
      public RemotePdCfg( RemotePdWriteMode writeMode, UInt32 cycleTimeWrite, Single covInc, UInt32 resubsInterval )
      {
        this.priority = 0;

        this.cycleTimeWrite = cycleTimeWrite;
        this.cycleTimeRead = 1000;

        this.covInc = covInc;
        this.resubsInterval = resubsInterval;

        this.readFlags = 1;
        this.WriteMode = writeMode;
        
      }

      /// <summary>
      /// UsePriority sets bit 2 before WriteMode is applied; the mode setter's mask 252 keeps that
      /// bit, so ONCHANGE gives writeFlags 4 + 1 = 5.
      /// </summary>
      public RemotePdCfg( RemotePdWriteMode writeMode, UInt32 cycleTimeWrite, Single covInc, UInt32 resubsInterval, UInt32 priority )
      {
        this.priority = priority;
        this.UsePriority = true;
        this.cycleTimeWrite = cycleTimeWrite;
        this.cycleTimeRead = 1000;

        this.covInc = covInc;
        this.resubsInterval = resubsInterval;

        this.readFlags = 1;
        this.WriteMode = writeMode;
      }

      /// <summary>
      /// Values fit in the two mode bits; COV_POLL is 3, the sum of COV and POLL.
      /// </summary>
      public enum RemotePdReadMode
      {
        COV = 1,
        POLL = 2,
        COV_POLL = 3
      }

      public enum RemotePdWriteMode
      {
        ONCHANGE = 1,
        POLL = 2
      }

      public RemotePdReadMode ReadMode
      {
        get
        {
          return (RemotePdReadMode)(readFlags & 3);
        }
        set
        {
          // The mask 252 (0xFC) also clears the high byte, so setting the mode erases the tick
          // modulo. Set the mode first: for example, 0x0301 set to POLL becomes 0x0002.
          readFlags = (ushort)( ( readFlags & 252 ) + (int)value );
        }
      }

      public RemotePdWriteMode WriteMode
      {
        get
        {
          return (RemotePdWriteMode)(writeFlags & 3);
        }
        set
        {
          // Same masking as ReadMode: the priority bit survives, but the write tick modulo in the
          // high byte is cleared.
          writeFlags = (ushort)( ( writeFlags & 252 ) + (int)value );
        }
      }

      public Byte RemotePdReadTickModulo
      {
        get
        {
          // Index 1 of BitConverter's bytes is bits 8–15 on a little-endian machine.
          return (Byte)BitConverter.GetBytes( readFlags ).GetValue( 1 );
        }
        set
        {
          // Keeps the low four bits and puts the value in the high byte, for example readFlags 3
          // with value 5 gives 0x0503.
          readFlags = (UInt16)( ( readFlags & 15 ) + ( value << 8 ) );
        }
      }

      public Byte RemotePdWriteTickModulo
      {
        get
        {
          return (Byte)BitConverter.GetBytes( writeFlags ).GetValue( 1 );
        }
        set
        {
          // Same layout as the read modulo, but on writeFlags; the low four bits, including the
          // priority bit, are kept.
          writeFlags = (UInt16)( ( writeFlags & 15 ) + ( value << 8 ) );
        }
      }

      /// <summary>
      /// Bit 2 (value 4) of writeFlags. The setter's masks 251 (0xFB) also clear the high byte, so
      /// for example 0x0201 set to true becomes 0x0005. Set this before the write tick modulo.
      /// </summary>
      public Boolean UsePriority
      {
        get
        {
          if ( ( writeFlags & 4 ) > 0 )
          {
            return true;
          }
          return false;
        }
        set
        {
          if ( value )
          {
            writeFlags = (UInt16)( ( writeFlags & 251 ) + 4 );
          }
          else
          {
            writeFlags = (UInt16)( writeFlags & 251 );
          }
        }
      }
    }
  }
}
