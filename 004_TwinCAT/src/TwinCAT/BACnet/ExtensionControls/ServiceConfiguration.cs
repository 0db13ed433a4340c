/*
 * Holds a header text plus two public flags that callers read and change directly.
 */
namespace TwinCAT.BACnet.ExtensionControls
{
    internal class ServiceConfiguration
    {
        public ServiceConfiguration(string headerText, bool isCheckBox)
        {
            this.headerText = headerText;
            this.bIsCheckBox = isCheckBox;
            // The show flag is not a constructor parameter, so it always starts true.
            this.bShowColumn = true;
        }

        public string headerText;
        public bool bIsCheckBox;
        public bool bShowColumn;
    }
}
