using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using Xunit;

namespace Tests.BACnet
{
    public class PropertyDescriptionTests
    {
        // The object pages, the process data and the exports take each property's data type per
        // object type and its option level from the embedded property descriptions.
        [Fact]
        public void DescriptionsGiveDataTypesAndOptionLevelsPerObjectType()
        {
            PropEntryDesc presentValue = PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.PresentValue);
            Assert.Equal(BACnetDataTypes.DataTypeReal, presentValue.DataType((ushort)BACnetObjectType.AnalogInput));
            Assert.Equal(BACnetDataTypes.DataTypeBACnetBinaryPV, presentValue.DataType((ushort)BACnetObjectType.BinaryValue));
            Assert.True(presentValue.isProcessInData((ushort)BACnetObjectType.AnalogInput, false));
            Assert.True(PropertyDescriptions.IsOptionalProperty(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.HighLimit));
            Assert.False(PropertyDescriptions.IsOptionalProperty(BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.Units));
            Assert.True(PropertyDescriptions.IsWritable(BACnetObjectType.AnalogValue, BACnetPropertyIdentifier.PresentValue));
        }

        // Structured views exist from revision 9 on; a revision 6 device has none.
        [Fact]
        public void StructuredViewsComeWithRevision9()
        {
            try
            {
                BACnetDescription.SetCurrentRevision(9, 415);
                Assert.True(BACnetDescription.IsObjTypeSupportedByRev(BACnetObjectType.StructuredView));
                BACnetDescription.SetCurrentRevision(6, 415);
                Assert.False(BACnetDescription.IsObjTypeSupportedByRev(BACnetObjectType.StructuredView));
            }
            finally
            {
                BACnetDescription.SetCurrentRevision(6, 415);
            }
        }

        // The schedule wizards take their window icon from their .resx resources.
        [Fact]
        public void ScheduleWizardsFindTheirIcons()
        {
            using (WeeklyScheduleWizard weekly = new WeeklyScheduleWizard())
            using (ExceptionScheduleWizard exceptions = new ExceptionScheduleWizard())
            {
                Assert.NotNull(weekly.Icon);
                Assert.NotNull(exceptions.Icon);
            }
        }
    }
}
