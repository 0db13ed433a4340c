using System;
using TwinCAT.BACnet.BACnetDefinitions;
using TCatSysManagerLib;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using TwinCAT.BACnet.ExtensionHelper;




namespace TwinCAT.BACnet.VisuControls
{
    //////////////////////////////////////////////////////////////////////////////////////////////
    //! Delegate used as method prototype for property changed
    //////////////////////////////////////////////////////////////////////////////////////////////
    public delegate void PropertyChange(BACnetObjectIdentifier objId, BACnetPropertyIdentifier propId, object newValue);
}
