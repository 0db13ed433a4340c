/*
 * COM-visible offline variant of BACnetObjectOverview: it is built with false, then its offline
 * mode flag and its own caption are set after the base constructor.
 */
namespace TwinCAT.BACnet.ExtensionControls
{
    [System.Runtime.InteropServices.Guid("EEAB8F2D-19D0-42B6-895F-86EEA453423B"), System.Runtime.InteropServices.ProgId("BACnetOfflineObjectsOverview.ExtensionPP"), System.Runtime.InteropServices.ComVisible(true)]
    public class BACnetOfflineObjectsOverview : BACnetObjectOverview
    {
        public BACnetOfflineObjectsOverview()
            : base(false)
        {
            m_bOfflineMode = true;
            m_Caption = "Objects Settings";
        }
    }
}
