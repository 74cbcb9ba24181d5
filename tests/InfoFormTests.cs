/*
 * Drives the program's main window end to end for both HASP and Guardant, using file-backed
 * virtual keys from Keys and a Window that accepts every modal dialog and keeps the message-box
 * texts. Each test first prepares a key record or an encrypted update file through the vendor's
 * reader, then presses the form's buttons and checks the fields, enabled buttons and messages it
 * expects. The tests share the static Config and the single reader instances, so each test
 * attaches a new key, which logs both readers out and resets their type.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace lorraDex.Tests
{
    public class InfoFormTests
    {
        const string haspCaption = "Данные для записи на HASP ключ (EBWTR, EBIGK)";
        const string guardCaption = "Данные для записи на Guardant ключ (TEKO050)";

        [Fact]
        public void windowOpensAndVendorSetsCaption()
        {
            using (Window w = new Window())
            {
                // Before any radio button is set, the window is expected to start with Guardant
                // chosen.
                Assert.True(w.form.Visible);
                Assert.Equal(guardCaption, w.text("gbNewData"));
                w.get<RadioButton>("rbHasp").Checked = true;
                Assert.Equal(haspCaption, w.text("gbNewData"));
                w.get<RadioButton>("rbGuard").Checked = true;
                Assert.Equal(guardCaption, w.text("gbNewData"));
            }
        }

        [Fact]
        public void foldersAreKeptAfterRestart()
        {
            using (new Window())
            {
                ARM.Config.Instance.savePath = "/tmp/save";
                ARM.Config.Instance.loadPath = "/tmp/load";
            }
            // The shared Config is cleared between the two windows, so the test passes only if
            // closing the first window saves the folders and opening the second reads them back.
            ARM.Config.Instance.savePath = "";
            ARM.Config.Instance.loadPath = "";
            using (new Window())
            {
                Assert.Equal("/tmp/save", ARM.Config.Instance.savePath);
                Assert.Equal("/tmp/load", ARM.Config.Instance.loadPath);
            }
        }

        [Theory, InlineData("HASP"), InlineData("Guardant")]
        public void showDataOfKey(string vendor)
        {
            Keys.attach(vendor, "1234");
            Keys.reader(vendor).login();
            Keys.reader(vendor).writeInfo(5, "", 0, 77, 5, 2, "2.5.1.0", (byte)3, new DateTime(2030, 12, 31).ToBinary());
            using (Window w = new Window(vendor))
            {
                w.click("btShowInfo");
                Assert.Empty(w.messages);
                Assert.Equal("1234", w.text("edKeyId"));
                Assert.Equal("77", w.text("edMyHaspId"));
                Assert.Equal("Рабочий (новый тип)", w.text("edHaspType"));
                Assert.Equal("5", w.text("edCounters"));
                // The flash date is the moment of writeInfo, so only its day part is compared.
                Assert.StartsWith(DateTime.Today.ToString("dd.MM.yyyy"), w.text("edFlashDate"));
                Assert.Equal("31.12.2030", w.text("edDateTechEnd"));
                Assert.Equal(new[] { true, false, true, false },
                    new[] { "cbMask1", "cbMask2", "cbMask3", "cbMask4" }.Select(name => w.get<CheckBox>(name).Checked));
                Assert.Equal("2.5.1.0", w.text("edMaxVers"));
                Assert.Equal("3", w.text("edNetCount"));
                Assert.True(w.enabled("btCreateFileInfo") && w.enabled("btLoadInfo"));

                // Overwrites the record from address 0 with a type-1 record, so the form must now
                // show the old type and the firm name.
                Keys.reader(vendor).writeInfo(5, "Firm", 0, 0, 0, 1, "", (byte)0, 0L);
                w.click("btShowInfo");
                Assert.Equal("Рабочий (старый тип)", w.text("edHaspType"));
                Assert.Equal("Firm", w.text("edFirm"));
            }
        }

        [Theory, InlineData("HASP"), InlineData("Guardant")]
        public void showDataOfBlankOrMissingKey(string vendor)
        {
            Keys.attach(vendor, "1234");
            Keys.reader(vendor).login();
            Keys.reader(vendor).writeInfo(5, "", 0, 77, 5, 2, "2.5.1.0", (byte)3, 0L);
            using (Window w = new Window(vendor))
            {
                w.click("btShowInfo");
                // A fresh blank key (all 0xFF) named 5678 replaces the written one while the
                // window stays open; the form is expected to show it as an uninitialised key of
                // unknown type, with empty counters, version and net count.
                Keys.attach(vendor, "5678");
                w.click("btShowInfo");
                Assert.Equal("Неизвестный тип", w.text("edHaspType"));
                Assert.Equal("Ключ не инициализирован", w.text("edMyHaspId"));
                Assert.Equal(new[] { "", "", "" }, new[] { "edCounters", "edMaxVers", "edNetCount" }.Select(w.text));

                // With neither variable set no key is found, so the next click should give exactly
                // one message and disable both file buttons.
                Environment.SetEnvironmentVariable("HASP_KEY", null);
                Environment.SetEnvironmentVariable("GUARDANT_KEY", null);
                w.click("btShowInfo");
                Assert.Equal(vendor + " ключ не найден!", w.messages.Single());
                Assert.False(w.enabled("btCreateFileInfo") || w.enabled("btLoadInfo"));
            }
        }

        [Theory, InlineData("HASP"), InlineData("Guardant")]
        public void createKeyInfoFile(string vendor)
        {
            string key = Keys.attach(vendor, "1234");
            Keys.reader(vendor).login();
            // A type-3 record with dayCount 30; its net count of 255 is stored but reads back as
            // not set.
            Keys.reader(vendor).writeInfo(5, "", 30, 77, 5, 3, "2.5.1.0", (byte)255, 0L);
            using (Window w = new Window(vendor))
            {
                ARM.Config.Instance.savePath = Path.GetDirectoryName(key);
                w.click("btShowInfo");
                w.click("btCreateFileInfo");
                // The message is expected to end with "файле " and the path, so the text after
                // that is the created file.
                string file = w.messages.Single().Split(new[] { "файле " }, StringSplitOptions.None)[1];
                Assert.Equal("1234" + (vendor == "HASP" ? ".HaspInfo" : ".GuardInfo"), Path.GetFileName(file));
                // The info file is decrypted with the same key's reader, the same way that
                // Keys.update encrypts update files.
                string xml = Keys.reader(vendor).strDecrypt(File.ReadAllBytes(file));
                File.Delete(file);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                Assert.Equal("1234", doc.SelectSingleNode("//haspid").InnerText);
                Assert.Equal("3", doc.SelectSingleNode("//param/haspType").InnerText);
                Assert.Equal("77", doc.SelectSingleNode("//param/myhaspId").InnerText);
                // dayCount 30 is expected back from an end date that was written as today plus 30.
                Assert.Equal("30", doc.SelectSingleNode("//param/dayCount").InnerText);
            }
        }

        [Theory, InlineData("HASP"), InlineData("Guardant")]
        public void loadUpdateFile(string vendor)
        {
            string dir = Path.GetDirectoryName(Keys.attach(vendor, "1234"));
            // An update file for key 1234 with a matching haspid, type 3 and today's flash date,
            // written into the folder the form loads from.
            Keys.update(vendor, dir, "1234", "1234", "3", DateTime.Now);
            using (Window w = new Window(vendor))
            {
                ARM.Config.Instance.loadPath = dir;
                w.click("btShowInfo");
                w.click("btLoadInfo");
                Assert.Empty(w.messages);
                Assert.Equal("1234", w.text("wrKeyId"));
                Assert.Equal("77", w.text("wrMyHaspId"));
                Assert.Equal("Временный (новый)", w.text("wrHaspType"));
                Assert.Equal("5", w.text("wrCounters"));
                // The expected end date counts the file's 30 days from today.
                Assert.Equal(DateTime.Today.AddDays(30).ToString("dd.MM.yyyy"), w.text("wrEndDate"));
                Assert.Equal("2.5.1.0", w.text("wrMaxVers"));
                Assert.Equal("3", w.text("wrNetCount"));
                Assert.True(w.get<CheckBox>("wrMask1").Checked && w.get<CheckBox>("wrMask3").Checked);
                Assert.True(w.enabled("btWrite"));
            }
        }

        [Theory, InlineData("HASP"), InlineData("Guardant")]
        public void loadUpdateFileRefusesOtherKeyAndOldFile(string vendor)
        {
            string dir = Path.GetDirectoryName(Keys.attach(vendor, "1234"));
            using (Window w = new Window(vendor))
            {
                ARM.Config.Instance.loadPath = dir;
                w.click("btShowInfo");
                // A file named for key 1234 but carrying haspid 9999 must be refused as meant for
                // another key.
                Keys.update(vendor, dir, "1234", "9999", "2", DateTime.Now);
                w.click("btLoadInfo");
                Assert.Contains("Файл не предназначен для данного ключа", w.messages.Last());
                Assert.False(w.enabled("btWrite"));

                // A flash date 11 days back must be refused as too old; in both cases the write
                // button stays disabled.
                Keys.update(vendor, dir, "1234", "1234", "2", DateTime.Today.AddDays(-11));
                w.click("btLoadInfo");
                Assert.Contains("слишком старый", w.messages.Last());
                Assert.False(w.enabled("btWrite"));
            }
        }

        [Theory, InlineData("HASP"), InlineData("Guardant")]
        public void writeUpdateOntoKey(string vendor)
        {
            string key = Keys.attach(vendor, "1234");
            Keys.update(vendor, Path.GetDirectoryName(key), "1234", "1234", "2", DateTime.Now);
            using (Window w = new Window(vendor))
            {
                ARM.Config.Instance.loadPath = Path.GetDirectoryName(key);
                w.click("btShowInfo");
                w.click("btLoadInfo");
                w.click("btWrite");
                Assert.Equal(vendor + " ключ успешно обновлен!", w.messages.Single());
                // 867328122 is secureCod2, the type-2 code, read here straight from address 0 of
                // the key file.
                Assert.Equal(867328122, BitConverter.ToInt32(File.ReadAllBytes(key), 0));
                Assert.Equal("Рабочий (новый тип)", w.text("edHaspType"));
                Assert.Equal("77", w.text("edMyHaspId"));
                Assert.Equal("31.12.2030", w.text("edDateTechEnd"));

                // Loading the same file again after the write adds no message and enables writing
                // again.
                w.click("btLoadInfo");
                Assert.Single(w.messages);
                Assert.True(w.enabled("btWrite"));
            }
        }

        [Theory, InlineData("HASP"), InlineData("Guardant")]
        public void writerKeyLoadsUpdateButNeverWritesIt(string vendor)
        {
            string key = Keys.attach(vendor, "1234");
            byte[] memory = File.ReadAllBytes(key);
            // 811956075 is GuardReader's secureCodWriter; putting it at address 0 turns the blank
            // key into a writer key, which shows the same caption for both vendors.
            Buffer.BlockCopy(BitConverter.GetBytes(811956075), 0, memory, 0, 4);
            File.WriteAllBytes(key, memory);
            string file = Keys.update(vendor, Path.GetDirectoryName(key), "1234", "1234", "3", DateTime.Now);
            // The file's write time is moved 5 days back while its flash date stays at now; the
            // expected end date, today plus 25, is 30 days counted from that write time.
            File.SetLastWriteTime(file, DateTime.Today.AddDays(-5));
            using (Window w = new Window(vendor))
            {
                ARM.Config.Instance.loadPath = Path.GetDirectoryName(key);
                w.click("btShowInfo");
                Assert.Equal("HASP Writer key", w.text("edHaspType"));
                w.click("btLoadInfo");
                Assert.Empty(w.messages);
                Assert.Equal(DateTime.Today.AddDays(25).ToString("dd.MM.yyyy"), w.text("wrEndDate"));
                // A writer key may load an update, but its write button stays disabled.
                Assert.False(w.enabled("btWrite"));
            }
        }
    }
}
