using System;
using System.Windows.Forms;
using AsiExtensionCtrl;
using Xunit;
using static Tests.Helpers;

namespace Tests.Asi
{
    public class TileTests
    {
        // Every pin and analog bar hands on one click and one double-click (OpenSlaveInfo) to the tile.
        [Fact]
        public void ChildControlsRaiseTheTilesEventsOnce()
        {
            SlaveProcessDataControl2 tile = new SlaveProcessDataControl2 { SlaveTag = 9 };
            int clicks = 0, opened = 0;
            tile.Click += (s, e) => clicks++;
            tile.OpenSlaveInfo += (s, tag) => opened += tag == 9 ? 1 : 0;
            foreach (string name in new[] { "pin_Input0", "pin_Input3", "progressBar_Analog1", "label_Analog4" })
            {
                Control child = Field<Control>(tile, name);
                Call(child, "OnClick", EventArgs.Empty);
                Call(child, "OnDoubleClick", EventArgs.Empty);
            }
            Assert.Equal(4, clicks);
            Assert.Equal(4, opened);
        }

        // An analog refresh leaves a pending digital redraw pending.
        [Fact]
        public void AnalogRefreshKeepsThePendingDigitalRefresh()
        {
            SlaveProcessDataControl2 tile = new SlaveProcessDataControl2();
            tile.refreshDigitalData(true);
            tile.setInputPinValue(1, true);
            tile.refreshAnalogData(true);
            Assert.True(Field<bool>(tile, "m_NeedDigitalRefresh"));
        }

        // With a minimum above 0, a value at a new maximum fills the bars.
        [Fact]
        public void AnalogRangeAboveZeroReachesItsMaximum()
        {
            SlaveProcessDataControl2 tile = new SlaveProcessDataControl2 { IoType = SlaveProcessDataControl2.IO_Type.ANALOG_IN, MaxAnalogValue = 1000, MinAnalogValue = 100 };
            tile.MaxAnalogValue = 2000;
            tile.setAnalogInputValue(0, 2000);
            tile.refreshAnalogData(false);
            Assert.Equal(2000, Field<NewProgressBar>(tile, "progressBar_Analog1").Value);
        }
    }
}
