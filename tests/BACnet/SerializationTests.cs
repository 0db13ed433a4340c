/*
 * Builds a configuration with one server, one client and a calendar object whose properties hold
 * an object identifier, a bool and a calendar entry array. It writes the configuration to XML with
 * XmlSerializer, reads it back, and writes it again. It then checks that the typed values
 * survived.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Serialization;
using Xunit;

namespace Tests.BACnet
{
    public class SerializationTests
    {
        // A configuration written by the XmlSerializer and read back is the same: the property
        // values come back as their own types (named in xsi:type by the XmlInclude list).
        [Fact]
        public void ConfigurationReadBackIsEqual()
        {
            BACnetConfiguration config = new BACnetConfiguration();
            BACnetServer server = new BACnetServer { objName = "PLC1", ipAddr = 0x0100A8C0, devId = 12 };
            TwinCAT.BACnet.Serialization.BACnetObject obj = new TwinCAT.BACnet.Serialization.BACnetObject { objType = 6, objName = "CAL_1" };
            obj.properties.Add(new BACnetProperty { Name = "ObjectIdentifier", Id = 75, Value = new BACnetObjectIdentifier(BACnetObjectType.Calendar, 1) });
            obj.properties.Add(new BACnetProperty { Name = "PresentValue", Id = 85, Value = true });
            obj.properties.Add(new BACnetProperty { Name = "DateList", Id = 23, Value = new[] { new BACnetCalendarEntry(new BACnetDate(new DateTime(2024, 12, 24))) } });
            server.objects.Add(obj);
            config.server.Add(server);
            config.clients.Add(new BACnetClient { objName = "PLC2" });
            // The serializer is built once and used for all three passes, so both writes use the
            // same mapping.
            XmlSerializer serializer = new XmlSerializer(typeof(BACnetConfiguration));
            StringWriter written = new StringWriter();
            serializer.Serialize(written, config);

            BACnetConfiguration back = (BACnetConfiguration)serializer.Deserialize(new StringReader(written.ToString()));

            // Comparing this second write with the first one shows that nothing the serializer
            // writes is lost or changed by reading it back.
            StringWriter again = new StringWriter();
            serializer.Serialize(again, back);
            Assert.Equal(written.ToString(), again.ToString());
            // Equality here needs the value to come back as a BACnetObjectIdentifier, not as a
            // string or an untyped XML node.
            Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.Calendar, 1), back.server[0].objects[0].properties[0].Value);
            // The cast throws if the array comes back as another type; the entry then prints its
            // date as day.month.year.
            Assert.Equal("24.12.2024", ((BACnetCalendarEntry[])back.server[0].objects[0].properties[2].Value)[0].ToString());
            Assert.Equal("PLC2", back.clients[0].objName);
        }
    }
}
