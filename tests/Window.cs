using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using lorraDex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lorraDex.Tests
{
    /// <summary>
    /// The program's window, shown; a timer accepts every modal dialog it opens (message boxes, the
    /// file and folder dialogs with their preset names) and keeps the message boxes' texts.
    /// </summary>
    sealed class Window : IDisposable
    {
        public readonly InfoForm form = new InfoForm();
        public readonly List<string> messages = new List<string>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public Window(string vendor = null)
        {
            timer.Tick += accept;
            timer.Start();
            form.Show();
            if (vendor != null)
                get<RadioButton>(vendor == "HASP" ? "rbHasp" : "rbGuard").Checked = true;
        }

        private void accept(object sender, EventArgs e)
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
            {
                if (dialog == form || dialog.AcceptButton == null)
                    continue;
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                    messages.Add((string)text.GetValue(dialog));
                dialog.AcceptButton.PerformClick();
            }
        }

        public T get<T>(string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public string text(string name)
        {
            return get<Control>(name).Text;
        }

        public bool enabled(string name)
        {
            return get<Control>(name).Enabled;
        }

        public void click(string name)
        {
            get<Button>(name).PerformClick();
        }

        public void Dispose()
        {
            timer.Dispose();
            form.Close();
            form.Dispose();
        }
    }

    /// <summary>
    /// Virtual keys for the stand-ins in stubs/, and the reader of each vendor.
    /// </summary>
    static class Keys
    {
        public static dynamic reader(string vendor)
        {
            if (vendor == "HASP")
                return HaspReader.getInstance();
            return ARM.GuardReader.getInstance();
        }

        /// <summary>
        /// A new, never-written key (128 bytes of 0xFF) in a folder of its own, attached for the vendor.
        /// </summary>
        public static string attach(string vendor, string id)
        {
            string dir = Path.Combine(Path.GetTempPath(), "lorraDex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, id + ".key");
            File.WriteAllBytes(path, Enumerable.Repeat((byte)0xFF, 128).ToArray());
            Environment.SetEnvironmentVariable("HASP_KEY", vendor == "HASP" ? path : null);
            Environment.SetEnvironmentVariable("GUARDANT_KEY", vendor == "HASP" ? null : path);
            HaspReader.getInstance().logout();
            ARM.GuardReader.getInstance().logout();
            HaspReader.getInstance().haspType = -1;
            ARM.GuardReader.getInstance().haspType = -1;
            return path;
        }

        /// <summary>
        /// An update file as the keys' maker sends it: the KeyInfo XML with new values, encrypted by the key.
        /// </summary>
        public static string update(string vendor, string dir, string keyId, string haspid, string type, DateTime flash)
        {
            string xml = "<hasp_info><haspid>" + haspid + "</haspid><param><haspType>" + type
                + "</haspType><myhaspId>77</myhaspId><licenseCounters>5</licenseCounters><haspMask>5</haspMask><dateFlash>"
                + flash.ToString("dd.MM.yyyy HH:mm") + "</dateFlash><dayCount>30</dayCount><maxvers>2.5.1.0</maxvers>"
                + "<netCount>3</netCount><dateTechEnd>31.12.2030</dateTechEnd></param></hasp_info>";
            reader(vendor).login();
            byte[] data = reader(vendor).strEncrypt(xml);
            string file = Path.Combine(dir, keyId + (vendor == "HASP" ? ".HaspUpdate" : ".GuardUpdate"));
            File.WriteAllBytes(file, data);
            return file;
        }
    }
}
