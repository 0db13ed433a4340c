/*
 * Holds settings for one column: its header text, whether it displays as a check box, and whether
 * it is shown.
 */
using System;

namespace BACnetExtensionCtrl
{
    class ServiceConfiguration
    {
        public String headerText;
        public Boolean bIsCheckBox;
        public Boolean bShowColumn;

        public ServiceConfiguration(String headerText, Boolean isCheckBox)
        {
            this.headerText = headerText;
            this.bIsCheckBox = isCheckBox;

            // Every column starts visible, whatever the constructor arguments.
            this.bShowColumn = true;
        }
    }
}
