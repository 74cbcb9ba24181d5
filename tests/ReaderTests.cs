/*
 * Checks, for both vendors through one dynamic reader, that writeInfo puts records at the expected
 * addresses and that the getters read them back, and how GuardReader reads a blank key.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace lorraDex.Tests
{
    public class ReaderTests
    {
        [Theory, InlineData("HASP"), InlineData("Guardant")]
        public void recordsOfTypes2And3ReadBack(string vendor)
        {
            string key = Keys.attach(vendor, "1234");
            dynamic reader = Keys.reader(vendor);
            reader.login();
            long techEnd = new DateTime(2030, 12, 31).ToBinary();
            Assert.True(reader.writeInfo(5, "", 0, 77, 9, 2, "2.5.1.0", (byte)3, techEnd));
            byte[] memory = File.ReadAllBytes(key);
            // Type-2 tail: the version bytes 2,5,1,0 at 24..27 and net count 3 at 28, followed by
            // the tech end at 29.
            Assert.Equal(new byte[] { 2, 5, 1, 0, 3 }, memory.Skip(24).Take(5));
            Assert.Equal(techEnd, BitConverter.ToInt64(memory, 29));
            // Logging out and back in makes the reader read the type code that was just written.
            reader.logout();
            reader.login();
            Assert.Equal(2, reader.haspType);
            Assert.Equal(5, reader.getLicenseCounters());
            Assert.Equal(77, reader.getHaspId());
            Assert.Equal(9, reader.getHaspMask());
            Assert.Equal(DateTime.Today, reader.getFlashDate().Date);
            Assert.Equal(new DateTime(2030, 12, 31), reader.getDateTechEnd());

            // Type 3 with net count 255, which reads back as -1; its tech end falls back to the
            // licence end date.
            Assert.True(reader.writeInfo(5, "", 30, 77, 9, 3, "2.5.1.0", (byte)255, 0L));
            reader.logout();
            reader.login();
            Assert.Equal(3, reader.haspType);
            Assert.Equal(DateTime.Today.AddDays(30), reader.getDateEnd());
            Assert.Equal(reader.getDateEnd(), reader.getDateTechEnd());
            Assert.Equal("2.5.1.0", reader.getMaxVers());
            Assert.Equal(-1, reader.getNetCount());
        }

        [Fact]
        public void guardReaderGivesKeyIdAndReadsBlankKeyAsNew()
        {
            Keys.attach("Guardant", "5678");
            ARM.GuardReader reader = ARM.GuardReader.getInstance();
            Assert.True(reader.login());
            // All-0xFF memory at address 0 reads as type -2, and the ID is the key file's name
            // without its extension.
            Assert.Equal(-2, reader.haspType);
            Assert.Equal("5678", reader.KeyID());
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reader.getInfo());
            Assert.Equal("5678", doc.DocumentElement.SelectSingleNode("haspid").InnerText);
        }
    }
}
