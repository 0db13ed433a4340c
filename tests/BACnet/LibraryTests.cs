using TwinCAT.BACnet.Library;
using Xunit;

namespace Tests.BACnet
{
    public class LibraryTests
    {
        // The EXP export names PLC variables after BACnet objects through ValidVarName.
        [Theory]
        [InlineData("Room 1.2", "Room_1_2")]
        [InlineData("1abc", "_1abc")]
        [InlineData("a  b", "a_b")]
        [InlineData("a--b", "a__b")]
        public void ObjectNamesBecomePlcIdentifiers(string name, string expected)
        {
            Assert.Equal(expected, new ValidVarName(name).ToString());
        }
    }
}
