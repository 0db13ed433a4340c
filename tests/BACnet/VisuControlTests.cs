using System.Collections.Generic;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.VisuControls;
using Xunit;

namespace Tests.BACnet
{
    public class VisuControlTests
    {
        // Choosing a state raises PropertyUpdate with the control's object, property and the
        // state number (1 for the first state); a value set from outside selects the state too.
        [Fact]
        public void MultiStateValueControlRaisesPropertyChange()
        {
            MultiStateValueControl control = new MultiStateValueControl();
            control.objId = new BACnetObjectIdentifier(BACnetObjectType.MultiStateValue, 2);
            control.propId = BACnetPropertyIdentifier.PresentValue;
            control.StateText = new[] { new BACnetCharacterString("Off"), new BACnetCharacterString("Low"), new BACnetCharacterString("High") };
            List<string> changes = new List<string>();
            control.PropertyUpdate += (objId, propId, value) => changes.Add(objId + " " + propId + " " + value);

            control.Status = 3;
            control.SetValue(2u);

            Assert.Equal(new[] { "MultiStateValue:2 PresentValue 3", "MultiStateValue:2 PresentValue 2" }, changes);
        }
    }
}
