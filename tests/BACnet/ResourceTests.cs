using System.Drawing;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.ExtensionHelper;
using Xunit;

namespace Tests.BACnet
{
    public class ResourceTests
    {
        // Page captions and input error tool tips take their texts from ResStrings through
        // LangHelper; a missing key would give a page without caption.
        [Fact]
        public void LangHelperFindsEveryTextThePagesAskFor()
        {
            foreach (string key in new[] { "SETTINGS", "PROPERTIES", "BACNETIDERROR", "FORMATERROR", "INPUTERROR" })
                Assert.False(string.IsNullOrEmpty(LangHelper.ResMan.GetString(key)), key);
        }

        // The write protection box loads its four icons from the assembly when first used and
        // draws one of them.
        [Fact]
        public void WriteProtectionBoxLoadsAndDrawsItsIcons()
        {
            using (WriteProtCheckBox box = new WriteProtCheckBox { Size = new Size(20, 20), Checked = true })
            using (Bitmap bmp = new Bitmap(20, 20))
                box.DrawToBitmap(bmp, new Rectangle(0, 0, 20, 20));
        }
    }
}
