/*
 * Reads licence data from an attached protection key through the GuardReader or HaspReader
 * singleton, chosen by rbGuard or rbHasp. It can export that data as an encrypted info file, and
 * it can load an encrypted update file and write its values back onto the key. The order is fixed
 * by the buttons' Enabled state. btShowInfo_Click logs in, fills the left-hand "ed" controls and
 * enables export and loading. btLoadInfo_Click decrypts an update, checks that it belongs to this
 * key, fills the right-hand "wr" controls, records writeFile and enables btWrite. btWrite_Click
 * decrypts the same file again and passes the "wr" values to writeInfo. Several fields carry state
 * between handlers: haspType (from the last show), wrhaspType and writeFile (from the last load),
 * and keyName. The ARM.Config save and load folders are reloaded when the form opens and saved
 * when it closes.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace lorraDex
{
    public partial class InfoForm : Form
    {
        /// <summary>
        /// Fallback version string returned by getMaxVers and getwrMaxVers when their text box is
        /// empty. Both boxes are hidden in the designer but are still filled by the show and load
        /// handlers.
        /// </summary>
        private const string MAX_VERS = "2.5.0.0";

        public InfoForm()
        {
            InitializeComponent();
            // The designer sets rbGuard.Checked before it subscribes CheckedChanged, so the event
            // never fires for that initial value. Calling the handler here sets the gbNewData
            // caption and keyName to match it.
            this.rbHasp_CheckedChanged(null, null);
        }

        /// <summary>
        /// Full path of the last update file picked in btLoadInfo_Click. btWrite_Click returns at
        /// once while this is empty.
        /// </summary>
        private string writeFile = "";
        /// <summary>
        /// Key type read by the last btShowInfo_Click, or -1 before any read. getDayCount and the
        /// end-date recalculation in btLoadInfo_Click depend on it, so they reflect the last key
        /// shown, not the one attached now.
        /// </summary>
        private int haspType = -1;
        /// <summary>
        /// Key type parsed from the loaded update file, or -1 if the file had none or it was not a
        /// number. getWrHaspType returns it whenever it is 0 or more.
        /// </summary>
        private int wrhaspType = -1;
        /// <summary>
        /// Vendor word used in messages. It is set by rbHasp_CheckedChanged and again in
        /// btWrite_Click.
        /// </summary>
        private string keyName = "";

        /// <summary>
        /// Refreshes the left-hand panel from the attached key of the selected vendor.
        /// btWrite_Click also calls it after a successful write to show the new contents.
        /// </summary>
        private void btShowInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // All three buttons are disabled first, so a failed login or an exception leaves
                // none of them usable.
                btWrite.Enabled = false;
                btCreateFileInfo.Enabled = false;
                btLoadInfo.Enabled = false;

                // Logging out before logging in makes the reader open a new session, so the data
                // comes from whichever key is plugged in now.
                if (this.rbGuard.Checked)
                {
                    ARM.GuardReader.getInstance().logout();
                }
                else
                {
                    HaspReader.getInstance().logout();
                }
                
                // Every field is cleared before the login. A missing key or an early return from
                // the type switch then leaves no values from a previous key on screen.
                edKeyId.Text = "";
                edHaspType.Text = "";
                edMyHaspId.Text = "";
                cbMask1.Checked = false;
                cbMask2.Checked = false;
                cbMask3.Checked = false;
                cbMask4.Checked = false;
                edFlashDate.Text = "";
                edDateTechEnd.Text = "";
                edCounters.Text = "";
                edMaxVers.Text = "";
                edNetCount.Text = "";
                cbNetHasp.Checked = false;

                // Restores the normal text colour, which an earlier run may have set to red in
                // case 4 or in the default case.
                edMyHaspId.ForeColor = edFirm.ForeColor;
                edHaspType.ForeColor = edFirm.ForeColor;
                edFirm.Text = "";

                if (this.rbGuard.Checked)
                {
                    if (!ARM.GuardReader.getInstance().login())
                    {
                        MessageBox.Show("Guardant ключ не найден!",
                            "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                    // Export and update loading become available only after a successful login.
                    // The type switch below may narrow this again.
                    btCreateFileInfo.Enabled = true;
                    this.btLoadInfo.Enabled = true;
                    this.edKeyId.Text = ARM.GuardReader.getInstance().KeyID();
                    this.haspType = ARM.GuardReader.getInstance().haspType;
                }
                else
                {
                    if (!HaspReader.getInstance().login())
                    {
                        MessageBox.Show("HASP ключ не найден!",
                            "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                    btCreateFileInfo.Enabled = true;
                    this.btLoadInfo.Enabled = true;
                    this.edKeyId.Text = HaspReader.getInstance().KeyID();
                    this.haspType = HaspReader.getInstance().haspType;
                }

                // Maps the key type to a label. Types 0 to 3 continue to the data reads below.
                // Type 4 and unknown types return early, so the rest of the panel stays blank.
                switch (haspType)
                {
                    case 0:
                        edHaspType.Text = "Временный (time) ключ";
                        break;
                    case 1:
                        edHaspType.Text = "Рабочий (старый тип)";
                        break;
                    case 2:
                        edHaspType.Text = "Рабочий (новый тип)";
                        break;
                    case 3:
                        edHaspType.Text = "Временный (новый)";
                        break;
                    // For type 4 nothing more is read and export is turned off. Loading stays
                    // enabled, because btLoadInfo_Click accepts an update file bound to any key
                    // when the attached key is type 4.
                    case 4:
                        edHaspType.Text = "HASP Writer key";
                        edHaspType.ForeColor = System.Drawing.Color.Red;
                        btCreateFileInfo.Enabled = false;
                        btLoadInfo.Enabled = true;
                        return;
                    default:
                        edHaspType.Text = "Неизвестный тип";
                        edMyHaspId.ForeColor = System.Drawing.Color.Red;
                        edMyHaspId.Text = "Ключ не инициализирован";
                        // An unknown type marks the key as uninitialised. btCreateFileInfo_Click looks for
                        // this exact text to write empty haspType and myhaspId, so change both
                        // places together.
                        return;
                }

                // These defaults are used only until the reader calls below overwrite them. Each
                // vendor branch reads the same set of values.
                int haspId = 0;
                int haspMask = 0;
                int netCount = 0;

                if (this.rbGuard.Checked)
                {
                    haspId = ARM.GuardReader.getInstance().getHaspId();
                    haspMask = ARM.GuardReader.getInstance().getHaspMask();
                    DateTime flDate = ARM.GuardReader.getInstance().getFlashDate();
                    this.edFlashDate.Text = flDate.ToString("dd.MM.yyyy HH:mm");
                    this.edMaxVers.Text = ARM.GuardReader.getInstance().getMaxVers();
                    netCount = ARM.GuardReader.getInstance().getNetCount();

                    DateTime dateTechEnd = ARM.GuardReader.getInstance().getDateTechEnd();
                    // A tech-support end date before 2000 counts as unset and is shown as the
                    // flash date plus three years. For example, a flash date of 15.03.2021 14:20
                    // gives 15.03.2024.
                    if(dateTechEnd.Year < 2000)
                        dateTechEnd = flDate.Date.AddYears(3);
                    edDateTechEnd.Text = dateTechEnd.ToString("dd.MM.yyyy");
                }
                else
                {
                    haspId = HaspReader.getInstance().getHaspId();
                    haspMask = HaspReader.getInstance().getHaspMask();
                    DateTime flDate = HaspReader.getInstance().getFlashDate();
                    this.edFlashDate.Text = flDate.ToString("dd.MM.yyyy HH:mm");
                    this.edMaxVers.Text = HaspReader.getInstance().getMaxVers();
                    netCount = HaspReader.getInstance().getNetCount();

                    DateTime dateTechEnd = HaspReader.getInstance().getDateTechEnd();
                    if (dateTechEnd.Year < 2000)
                        dateTechEnd = flDate.Date.AddYears(3);
                    edDateTechEnd.Text = dateTechEnd.ToString("dd.MM.yyyy");
                }
                
                // The numeric id is shown as plain decimal text. btCreateFileInfo_Click later
                // writes this text unchanged as myhaspId.
                this.edMyHaspId.Text = haspId.ToString();

                cbMask1.Checked = false;
                cbMask2.Checked = false;
                cbMask3.Checked = false;
                cbMask4.Checked = false;

                // Bits 0 to 3 of the mask map to cbMask1 to cbMask4. For example, a mask of 5
                // (binary 0101) checks cbMask1 and cbMask3. Bits above 3 are not shown.
                if ((haspMask & 0x01) == 0x01) cbMask1.Checked = true;
                if ((haspMask & 0x02) == 0x02) cbMask2.Checked = true;
                if ((haspMask & 0x04) == 0x04) cbMask3.Checked = true;
                if ((haspMask & 0x08) == 0x08) cbMask4.Checked = true;

                // Only a positive count is shown as a number. Zero or a negative value shows "-",
                // which getNetCount later turns into an empty value for export.
                if (netCount > 0)
                {
                    edNetCount.Text = netCount.ToString();
                    cbNetHasp.Checked = true;
                }
                else
                {
                    edNetCount.Text = "-";
                    cbNetHasp.Checked = false;
                }


                // For time keys (types 0 and 3), edFirm holds the licence end date. For other
                // types it holds the firm name (types 0 and 1) or is hidden (type 2).
                if (haspType == 0 || haspType == 3)
                {
                    this.lblFirmName.Visible = true;
                    this.edFirm.Visible = true;
                    if (this.haspType == 0)
                    {
                        this.lblCounters.Text = "Количество дней (для старого time-ключа)";
                        // For type 0 the counters box is relabelled and shows a day count instead
                        // of a number of meters.
                        this.edCounters.Text = HaspReader.getInstance().getDayCount().ToString();
                    }
                    else
                    {
                        this.lblCounters.Text = "Количество обслуживаемых счетчиков";
                        if (this.rbGuard.Checked)
                            this.edCounters.Text = ARM.GuardReader.getInstance().getLicenseCounters().ToString();
                        else
                            this.edCounters.Text = HaspReader.getInstance().getLicenseCounters().ToString();
                    }

                    this.lblFirmName.Text = "Дата окончания";

                    DateTime dateEnd = DateTime.MinValue;
                    if (this.rbGuard.Checked)
                        dateEnd = ARM.GuardReader.getInstance().getDateEnd();
                    else
                        dateEnd = HaspReader.getInstance().getDateEnd();

                    // DateTime.MinValue from the reader means that no end date is stored yet. The
                    // two-line text shown in that case cannot be parsed as a date, so getDayCount
                    // returns 0 for it.
                    if (dateEnd == DateTime.MinValue)
                        this.edFirm.Text = "Дата окончания \r\nеще не определена";
                    else
                        this.edFirm.Text = dateEnd.ToString("dd.MM.yyyy");

                }
                else
                {
                    this.lblCounters.Text = "Количество обслуживаемых счетчиков";
                    if (this.rbGuard.Checked)
                        edCounters.Text = ARM.GuardReader.getInstance().getLicenseCounters().ToString();
                    else
                        this.edCounters.Text = HaspReader.getInstance().getLicenseCounters().ToString();

                    // The type is read again from the reader. Only types 0 and 1 show the
                    // firm-name field; type 2 hides the label and the box.
                    int keyType = -1;
                    if (this.rbGuard.Checked)
                        keyType = ARM.GuardReader.getInstance().haspType;
                    else
                        keyType = HaspReader.getInstance().haspType;

                    if (keyType >= 0 && keyType < 2)
                    {
                        this.lblFirmName.Visible = true;
                        this.edFirm.Visible = true;
                        this.lblFirmName.Text = "Юридическое лицо\r\n - заказчик";

                        if (this.rbGuard.Checked)
                            this.edFirm.Text = ARM.GuardReader.getInstance().getFirmName();
                        else
                            this.edFirm.Text = HaspReader.getInstance().getFirmName();
                    }
                    else
                    {
                        this.lblFirmName.Visible = false;
                        this.edFirm.Visible = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The whole exception is shown, including its stack trace, and not just its
                // Message. The buttons keep whatever state they reached before the failure.
                MessageBox.Show("Ошибка: \r\n" + ex,
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Packs the four read-only checkboxes back into bits 0 to 3 of the current key's mask.
        /// This is the reverse of the unpacking in btShowInfo_Click.
        /// </summary>
        private int getHaspMask()
        {
            int res = 0;
            // For example, cbMask1 and cbMask2 checked gives 3. This value goes into the haspMask
            // element of the export file.
            if (cbMask1.Checked) res |= 0x01;
            if (cbMask2.Checked) res |= 0x02;
            if (cbMask3.Checked) res |= 0x04;
            if (cbMask4.Checked) res |= 0x08;

            return res;
        }

        /// <summary>
        /// Packs wrMask1 to wrMask4, as filled from the update file, into bits 0 to 3. The result
        /// is passed to writeInfo as the new mask.
        /// </summary>
        private int getWrHaspMask()
        {
            int res = 0;
            if (wrMask1.Checked) res |= 0x01;
            if (wrMask2.Checked) res |= 0x02;
            if (wrMask3.Checked) res |= 0x04;
            if (wrMask4.Checked) res |= 0x08;

            return res;
        }

        private int getWrHaspType()
        {
            // wrhaspType is used while it holds a parsed type. Otherwise the value comes from the
            // text box's Tag, which btLoadInfo_Click sets to the same number. The unboxing cast
            // throws if Tag was never set.
            if (this.wrhaspType >= 0)
                return this.wrhaspType;
            return (int)(wrHaspType.Tag);
        }

        private string getwrMaxVers()
        {
            // An update file without a maxvers element leaves this box empty, and then the fixed
            // fallback is written.
            if (this.wrMaxVers.Text == "")
                return MAX_VERS;
            return this.wrMaxVers.Text;
        }

        private string getMaxVers()
        {
            // The on-key version read by btShowInfo_Click is exported as is, or the fallback is
            // used if the reader gave an empty string.
            if (this.edMaxVers.Text == "")
                return MAX_VERS;
            return this.edMaxVers.Text;
        }

        private string getNetCount()
        {
            // Every placeholder meaning "no network count" is turned into an empty string for
            // export: empty text, the "-" shown for non-positive counts, 0, -1, and 255 (the value
            // getwrNetCount writes for an empty field).
            if (this.edNetCount.Text == "" ||
                edNetCount.Text == "-" ||
                edNetCount.Text == "0" ||
                edNetCount.Text == "-1" ||
                edNetCount.Text == "255")
                return "";

            // byte.Parse normalises the text, so "007" becomes "7". Text that is not a number or
            // is above 255 throws, and btCreateFileInfo_Click reports the error.
            return byte.Parse(edNetCount.Text).ToString();
        }

        private byte getwrNetCount()
        {
            // An empty field is written to the key as 255, which getNetCount treats as "no count"
            // when the data is read back. Non-numeric text, or text outside 0 to 255, throws in
            // byte.Parse.
            if (this.wrNetCount.Text == "")
                return 255;
            return byte.Parse(wrNetCount.Text);
        }

        /// <summary>
        /// Dates are passed to the writer in DateTime.ToBinary form. An empty field becomes
        /// MinValue, which btShowInfo_Click later shows as flash date plus three years.
        /// </summary>
        private long getwrDateTechEnd()
        {
            if (this.wrDateTechEnd.Text == "")
                return DateTime.MinValue.ToBinary();

            // The text is normally dd.MM.yyyy from btLoadInfo_Click, or the raw dateTechEnd text
            // from the file. DateTime.Parse uses the current culture and throws on text it cannot
            // read, and btWrite_Click reports that failure.
            return DateTime.Parse(wrDateTechEnd.Text).ToBinary();
        }

        /// <summary>
        /// Computes the day count exported for type-3 keys as whole days from the flash date to the
        /// end date, with the time of day dropped. For example, flash "10.01.2024 15:30" and end
        /// "09.02.2024" give 30. An end date before the flash date gives a negative result.
        /// </summary>
        private int getDayCount()
        {
            if (this.haspType != 3) // только для нового time-ключа
                return 0;
            if (this.edFlashDate.Text == "")
                return 0;
            if (this.edFirm.Text == "")
                return 0;

            try
            {
                DateTime date1 = DateTime.Parse(this.edFlashDate.Text);
                date1 = date1.Date;
                DateTime date2 = DateTime.Parse(this.edFirm.Text).Date;

                TimeSpan ts = date2 - date1;

                return ts.Days;
            }
            catch
            {
                // Any text that cannot be parsed gives 0. This includes the "not yet defined"
                // message that btShowInfo_Click puts into edFirm.
                return 0;
            }
        }

        /// <summary>
        /// Returns the number of days to write, and only for a type-3 target. For any other type,
        /// or for text that is not a number, it returns 0.
        /// </summary>
        private int getwrDayCount(int _wrHaspType)
        {
            if (_wrHaspType != 3) // только для нового time-ключа
                return 0;

            try
            {
                return int.Parse(wrDayCount.Text);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds the info file. It takes the XML from the key, appends one &lt;param&gt; block
        /// with the values shown on screen, encrypts it, and saves it as &lt;KeyID&gt;.GuardInfo or
        /// &lt;KeyID&gt;.HaspInfo. It logs in again first, so the file is named by the key attached
        /// now; the values are the ones shown on screen.
        /// </summary>
        private void btCreateFileInfo_Click(object sender, EventArgs e)
        {
            // The Guardant branch. The HASP branch below follows the same steps, but it does not
            // use or update ARM.Config.savePath and it names the file .HaspInfo.
            if (this.rbGuard.Checked)
            {
                try
                {
                    // The logout and login make the file name come from the key attached now,
                    // while every value in the param block is taken from the screen as the last
                    // show filled it.
                    ARM.GuardReader.getInstance().logout();
                    if (!ARM.GuardReader.getInstance().login())
                    {
                        MessageBox.Show("Guardant ключ не найден!", "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                    string keyId = ARM.GuardReader.getInstance().KeyID();
                    if (keyId == "")
                    {
                        MessageBox.Show("Не могу прочесть KeyID ключа Guardant!", "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                    string keyInfo = ARM.GuardReader.getInstance().getInfo();
                    if (keyInfo == "")
                    {
                        MessageBox.Show("Не могу прочесть информацию о ключе Guardant!", "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                    FolderBrowserDialog openDlg = new System.Windows.Forms.FolderBrowserDialog();
                    string sPath = "";
                    // If a save folder is configured but no longer exists, sPath stays empty and
                    // the dialog opens at its own default. If no folder is configured, the dialog
                    // starts in the executable's folder.
                    if (ARM.Config.Instance.savePath != "")
                    {
                        if (System.IO.Directory.Exists(ARM.Config.Instance.savePath))
                            sPath = ARM.Config.Instance.savePath;
                    }
                    else
                        sPath = Path.GetDirectoryName(Application.ExecutablePath);

                    openDlg.SelectedPath = sPath;
                    openDlg.Description = "Выберите папку для сохранения GuardInfo-файла";
                    if (openDlg.ShowDialog() == DialogResult.OK)
                        sPath = openDlg.SelectedPath;
                    else
                        return;

                    // The chosen folder is stored in the shared config and written to disk by
                    // InfoForm_FormClosed.
                    ARM.Config.Instance.savePath = sPath;

                    System.Xml.XmlDocument xmldoc = new XmlDocument();
                    // With the resolver set to null, the key's XML is parsed without resolving any
                    // external DTDs or entities.
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(new System.IO.StringReader(keyInfo));
                    XmlNode root = xmldoc.DocumentElement;

                    // All values go into one new param element added as the last child of the
                    // document root. XML without a root element aborts the export.
                    XmlElement node = xmldoc.CreateElement("param");
                    if (root != null)
                        root.AppendChild(node);
                    else
                        throw (new System.Exception("root is null"));

                    XmlElement param = xmldoc.CreateElement("haspType");
                    node.AppendChild(param);
                    // The "txt" text is only a starting value and is replaced by Value right
                    // after.
                    XmlText xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    // A key that btShowInfo_Click marked as uninitialised exports an empty
                    // haspType and an empty myhaspId.
                    if (this.edMyHaspId.Text == "Ключ не инициализирован")
                        xmlText.Value = "";
                    else
                        xmlText.Value = ARM.GuardReader.getInstance().haspType.ToString();

                    param = xmldoc.CreateElement("myhaspId");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    if (this.edMyHaspId.Text == "Ключ не инициализирован")
                        xmlText.Value = "";
                    else
                        xmlText.Value = edMyHaspId.Text;

                    // The same edFirm text is written both here and as dateEnd, because that box
                    // holds the end date for time keys and the firm name for other types.
                    param = xmldoc.CreateElement("firmName");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edFirm.Text;

                    param = xmldoc.CreateElement("licenseCounters");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edCounters.Text;

                    param = xmldoc.CreateElement("haspMask");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = getHaspMask().ToString();

                    param = xmldoc.CreateElement("dateFlash");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edFlashDate.Text;

                    param = xmldoc.CreateElement("dateEnd");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edFirm.Text;

                    // This is 0 unless the last shown key was type 3. See getDayCount.
                    param = xmldoc.CreateElement("dayCount");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = getDayCount().ToString();


                    param = xmldoc.CreateElement("maxvers");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = getMaxVers();

                    param = xmldoc.CreateElement("netCount");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    // This is empty when the key has no network count, and otherwise the count as
                    // a plain number.
                    xmlText.Value = getNetCount();

                    param = xmldoc.CreateElement("dateTechEnd");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edDateTechEnd.Text;


                    // The whole document, with the appended param block, is encrypted by the
                    // attached key's reader. A null result aborts before any file is touched.
                    byte[] dst = ARM.GuardReader.getInstance().strEncrypt(xmldoc.InnerXml);

                    if (dst == null)
                        throw (new System.Exception("Ошибка шифрования"));

                    string sFileName = sPath + "\\" + keyId + ".GuardInfo";

                    FileInfo fi = new System.IO.FileInfo(sFileName);
                    // An existing file is deleted first. FileMode.OpenOrCreate does not truncate,
                    // so writing shorter data over a longer old file would otherwise leave its
                    // trailing bytes in place.
                    if (fi.Exists)
                        fi.Delete();

                    FileStream stream = new FileStream(sFileName,
                        FileMode.OpenOrCreate, FileAccess.Write);
                    stream.Write(dst, 0, dst.Length);
                    stream.Close();

                    sFileName = Path.GetFullPath(sFileName);
                    MessageBox.Show("Информация о ключе Guardant сохранена в файле " + sFileName,
                               "Информация", MessageBoxButtons.OK);
                }
                catch (System.Exception ex)
                {
                    // Any failure (login, XML, encryption or file I/O) shows only the exception
                    // message, and no file is reported as saved.
                    MessageBox.Show("Ошибка при работе с ключем: " + ex.Message,
                        "Ошибка", MessageBoxButtons.OK);
                    return;
                }
            }

            else
            {
                // HASP branch. It repeats the Guardant steps with HaspReader. The folder dialog
                // always starts in the executable's folder, and the file extension is .HaspInfo.
                try
                {
                    HaspReader.getInstance().logout();
                    if (!HaspReader.getInstance().login())
                    {
                        MessageBox.Show("HASP ключ не найден!", "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                    string keyId = HaspReader.getInstance().KeyID();
                    if (keyId == "")
                    {
                        MessageBox.Show("Не могу прочесть KeyID ключа HASP!", "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                    string keyInfo = HaspReader.getInstance().getInfo();
                    if (keyInfo == "")
                    {
                        MessageBox.Show("Не могу прочесть информацию о ключе HASP!", "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                    FolderBrowserDialog openDlg = new System.Windows.Forms.FolderBrowserDialog();
                    string sPath = Path.GetDirectoryName(Application.ExecutablePath);
                    openDlg.SelectedPath = sPath;
                    openDlg.Description = "Выберите папку для сохранения HaspInfo-файла";
                    if (openDlg.ShowDialog() == DialogResult.OK)
                        sPath = openDlg.SelectedPath;
                    else
                        return;

                    System.Xml.XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(new System.IO.StringReader(keyInfo));
                    XmlNode root = xmldoc.DocumentElement;

                    XmlElement node = xmldoc.CreateElement("param");
                    if (root != null)
                        root.AppendChild(node);
                    else
                        throw (new System.Exception("root is null"));

                    XmlElement param = xmldoc.CreateElement("haspType");
                    node.AppendChild(param);
                    XmlText xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    if (this.edMyHaspId.Text == "Ключ не инициализирован")
                        xmlText.Value = "";
                    else
                        xmlText.Value = HaspReader.getInstance().haspType.ToString();

                    param = xmldoc.CreateElement("myhaspId");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    if (this.edMyHaspId.Text == "Ключ не инициализирован")
                        xmlText.Value = "";
                    else
                        xmlText.Value = edMyHaspId.Text;

                    param = xmldoc.CreateElement("firmName");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edFirm.Text;

                    param = xmldoc.CreateElement("licenseCounters");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edCounters.Text;

                    param = xmldoc.CreateElement("haspMask");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = getHaspMask().ToString();

                    param = xmldoc.CreateElement("dateFlash");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edFlashDate.Text;

                    param = xmldoc.CreateElement("dateEnd");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edFirm.Text;

                    param = xmldoc.CreateElement("dayCount");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = getDayCount().ToString();


                    param = xmldoc.CreateElement("maxvers");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = getMaxVers();

                    param = xmldoc.CreateElement("netCount");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = getNetCount();

                    param = xmldoc.CreateElement("dateTechEnd");
                    node.AppendChild(param);
                    xmlText = xmldoc.CreateTextNode("txt");
                    param.AppendChild(xmlText);
                    xmlText.Value = edDateTechEnd.Text;


                    byte[] dst = HaspReader.getInstance().strEncrypt(xmldoc.InnerXml);

                    if (dst == null)
                        throw (new System.Exception("Ошибка шифрования"));

                    string sFileName = sPath + "\\" + keyId + ".HaspInfo";

                    FileInfo fi = new System.IO.FileInfo(sFileName);
                    if (fi.Exists)
                        fi.Delete();

                    FileStream stream = new FileStream(sFileName,
                        FileMode.OpenOrCreate, FileAccess.Write);
                    stream.Write(dst, 0, dst.Length);
                    stream.Close();

                    sFileName = Path.GetFullPath(sFileName);
                    MessageBox.Show("Информация о ключе HASP сохранена в файле " + sFileName,
                               "Информация", MessageBoxButtons.OK);



                }
                catch (System.Exception ex)
                {
                    MessageBox.Show("Ошибка при работе с ключем: " + ex.Message,
                        "Ошибка", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Scans the XML forward and returns the text of the first element whose name matches key
        /// exactly (case-sensitive), at any depth, or "" if there is none. For example,
        /// readKey("&lt;a&gt;&lt;haspid&gt;12&lt;/haspid&gt;&lt;/a&gt;", "haspid") returns "12".
        /// Malformed XML throws to the caller.
        /// </summary>
        private string readKey(string xml_data, string key)
        {
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader(xml_data));
            reader.XmlResolver = null;
            reader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            string value = "";

            while (reader.Read())
            {
                if (
                    reader.MoveToContent() == System.Xml.XmlNodeType.Element
                    && reader.Name == key)
                {
                    value = reader.ReadString();
                    break;
                }
            }

            reader.Close();
            return value;
        }
        
        //считать файл обновления времени

        private void btLoadInfo_Click(object sender, EventArgs e)
        {
            // The write state is reset before anything else, so a rejected or unreadable file
            // leaves btWrite disabled. btWrite_Click also checks Enabled, even though writeFile is
            // set again further down.
            btWrite.Enabled = false;
            this.writeFile = "";
            string sKeyName = "";
            try
            {
                if (rbGuard.Checked)
                {
                    openFileDlg.Filter = "Файлы обновления GuardUpdate|*.GuardUpdate";
                    // The suggested file name is built from edKeyId. It is empty if
                    // btShowInfo_Click has not filled that box.
                    openFileDlg.FileName = edKeyId.Text + ".GuardUpdate";
                    sKeyName = "Guardant";
                }
                else
                {
                    openFileDlg.Filter = "Файлы обновления HaspUpdate|*.HaspUpdate";
                    openFileDlg.FileName = edKeyId.Text + ".HaspUpdate";
                    sKeyName = "HASP";
                }

                // The remembered load folder is used only if it still exists. Otherwise the dialog
                // keeps its previous or default directory.
                if (ARM.Config.Instance.loadPath != "")
                {
                    if (System.IO.Directory.Exists(ARM.Config.Instance.loadPath))
                    {
                        openFileDlg.InitialDirectory = ARM.Config.Instance.loadPath;
                    }
                }
                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    this.writeFile = openFileDlg.FileName;
                    // The folder is remembered as soon as a file is chosen, even if the file is
                    // rejected later.
                    ARM.Config.Instance.loadPath = System.IO.Path.GetDirectoryName(this.writeFile);

                    FileStream stream = new FileStream(this.writeFile,
                        FileMode.Open, FileAccess.Read);
                    // The buffer is sized to the file length and filled by a single Read call, and
                    // the whole buffer is passed to decryption.
                    byte[] buf = new byte[stream.Length];
                    stream.Read(buf, 0, buf.Length);
                    stream.Close();
                    string sData = "";
                    bool bKeyRight = false;
                    // расшифровать
                    if (rbGuard.Checked)
                    {
                        // A write closes the session, so each branch logs in again before
                        // decrypting.
                        if (!ARM.GuardReader.getInstance().login())
                            throw (new System.Exception("Guardant ключ не найден"));
                        // Decryption uses the session of the key attached now, which the login
                        // just above reopened.
                        sData = ARM.GuardReader.getInstance().strDecrypt(buf);

                        //привязанность обновлений к ключу
                        bKeyRight = ((ARM.GuardReader.getInstance().KeyID() == readKey(sData, "haspid")) 
                            || ARM.GuardReader.getInstance().haspType == 4);
                    }
                    else
                    {
                        if (!HaspReader.getInstance().login())
                            throw (new System.Exception("HASP ключ не найден"));
                        sData = HaspReader.getInstance().strDecrypt(buf);
                        //привязанность обновлений к ключу
                        bKeyRight = ((HaspReader.getInstance().KeyID() == readKey(sData, "haspid")) ||
                                     HaspReader.getInstance().haspType == 4);
                    }

                    // The file's haspid must equal the attached key's KeyID. The only exception is
                    // an attached key of type 4, which accepts a file made for any key.
                    if (bKeyRight)
                    {
                        string haspType_str = readKey(sData, "haspType");
                        try
                        {
                            // A missing haspType element gives "", which fails to parse, becomes
                            // -1 and is handled by the default case.
                            this.wrhaspType = Int32.Parse(haspType_str);
                        }
                        catch
                        {
                            this.wrhaspType = -1;
                        }

                        // Tag is set to the same value so that getWrHaspType has a fallback.
                        this.wrHaspType.Tag = this.wrhaspType;

                        // Types 4 and unknown return before the other wr fields are filled, so
                        // those fields keep whatever an earlier load put there, and btWrite stays
                        // disabled.
                        switch (this.wrhaspType)
                        {
                            case 0:
                                this.wrHaspType.Text = "Временный (time) ключ";
                                break;
                            case 1:
                                this.wrHaspType.Text = "Рабочий (старый тип)";
                                break;
                            case 2:
                                this.wrHaspType.Text = "Рабочий (новый тип)";
                                break;
                            case 3:
                                this.wrHaspType.Text = "Временный (новый)";
                                break;
                            case 4:
                                this.wrHaspType.Text = "HASP Writer key";
                                this.wrHaspType.ForeColor = System.Drawing.Color.Red;
                                this.btWrite.Enabled = false;
                                return;
                            default:
                                this.wrHaspType.Text = "Неизвестный тип";
                                this.wrMyHaspId.ForeColor = System.Drawing.Color.Red;
                                this.wrMyHaspId.Text = "Ключ не инициализирован";
                                this.btWrite.Enabled = false;
                                return;
                        }

                        this.wrKeyId.Text = readKey(sData, "haspid");
                        this.wrMyHaspId.Text = readKey(sData, "myhaspId");
                        this.wrCounters.Text = readKey(sData, "licenseCounters");

                        this.wrDayCount.Text = readKey(sData, "dayCount");
                        // keyType is the type of the attached key. It decides how the end date is
                        // computed and whether writing is allowed.
                        int keyType = rbGuard.Checked ? ARM.GuardReader.getInstance().haspType : HaspReader.getInstance().haspType;
                        // For a type-3 update the end date is the day count added to a base date.
                        // On a type-4 key the base is the file's last-write date; otherwise it is
                        // today. For example, 30 days from 01.03.2024 gives 31.03.2024. A
                        // non-numeric dayCount throws and is reported below.
                        if (wrhaspType == 3)
                        {
                            // получить новую дату окончания
                            if (keyType == 4) // HASP Writer key
                            {
                                FileInfo fi = new FileInfo(this.writeFile);
                                this.wrEndDate.Text = fi.LastWriteTime.Date.AddDays(
                                        Int32.Parse(this.wrDayCount.Text)).ToString("dd.MM.yyyy");
                            }
                            else
                            {
                                this.wrEndDate.Text = DateTime.Today.AddDays(
                                        Int32.Parse(this.wrDayCount.Text)).ToString("dd.MM.yyyy");
                            }

                            // For type 3 the tech-support end date is set equal to the new licence
                            // end date instead of being read from the file.
                            wrDateTechEnd.Text = this.wrEndDate.Text;
                        }
                        else
                            wrDateTechEnd.Text = readKey(sData, "dateTechEnd");

                        
                        this.wrMaxVers.Text = readKey(sData, "maxvers");
                        wrNetCount.Text = readKey(sData, "netCount");

                        // These are the same "no network" placeholders that getNetCount checks,
                        // except 255. The checkbox only mirrors the text; the text itself is what
                        // getwrNetCount writes.
                        if (wrNetCount.Text == "" ||
                            wrNetCount.Text == "-" ||
                            wrNetCount.Text == "-1" ||
                            wrNetCount.Text == "0")
                            wrNetHasp.Checked = false;
                        else
                            wrNetHasp.Checked = true;

                        string sWrHaspMask = readKey(sData, "haspMask");
                        wrMask1.Checked = false;
                        wrMask2.Checked = false;
                        wrMask3.Checked = false;
                        wrMask4.Checked = false;
                        // A missing mask counts as 0, so every mask box stays unchecked.
                        // Non-numeric text throws in Int32.Parse.
                        if (sWrHaspMask == "")
                            sWrHaspMask = "0";
                        int mask = Int32.Parse(sWrHaspMask);
                        if ((mask & 0x01) == 0x01) wrMask1.Checked = true;
                        if ((mask & 0x02) == 0x02) wrMask2.Checked = true;
                        if ((mask & 0x04) == 0x04) wrMask3.Checked = true;
                        if ((mask & 0x08) == 0x08) wrMask4.Checked = true;

                        // A flash date that cannot be parsed stays DateTime.MinValue, which always
                        // fails the age check below unless that check is skipped.
                        string sFlDate = readKey(sData, "dateFlash");
                        DateTime flDate = DateTime.MinValue;
                        try
                        {
                            flDate = DateTime.Parse(sFlDate);
                        }
                        catch
                        {
                        }

                        /* Eliminate update files that are older than 10 days */
                        if (HaspReader.getInstance().haspType != 4)
                        {
                            /* Proverka na davnost' sozdaniya fayla obnovleniya */
                            if ((DateTime.Now < flDate) /*filetime in future*/
                                ||
                                (Math.Abs((DateTime.Today - flDate).Days) > 10)/*filetime too old*/
                                )
                            {
                                this.btWrite.Enabled = false;
                                throw (
                                        new System.Exception("Файл обновления для " + sKeyName + " ключа слишком старый"));
                            }
                        }

                        // When the last key shown was type 3, the end date is recomputed as the
                        // file's flash date plus the day count. For example, flash 01.03.2024 plus
                        // 30 days gives 31.03.2024. wrDateTechEnd keeps the value set above.
                        if (this.haspType == 3)
                        {
                            this.wrEndDate.Text = flDate.AddDays(getwrDayCount(3)).ToString("dd.MM.yyyy");
                        }

                        // Writing is enabled only after every check has passed, and never while a
                        // type-4 key is attached.
                        this.btWrite.Enabled = (keyType != 4); // no write to the writer key
                    }
                    else
                    {
                        this.btWrite.Enabled = false;
                        // A file made for another key is refused with btWrite disabled. writeFile
                        // still holds its path, but btWrite_Click returns while the button is
                        // disabled.
                        throw (new System.Exception("Файл не предназначен для данного ключа " + sKeyName));
                    }

                }

            }
            catch (System.Exception ex)
            {
                // Any error while reading, decrypting, parsing or checking is shown here with its
                // message only.
                MessageBox.Show("Ошибка при чтении файла информации: " + ex.Message,
                               "Ошибка", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Reads the file chosen in btLoadInfo_Click again, decrypts it and checks that it belongs
        /// to the attached key, this time with no type-4 exception. It then writes the values
        /// currently in the wr boxes, not values taken from the file. It does not log in itself, so
        /// it relies on the session that btLoadInfo_Click opened.
        /// </summary>
        private void btWrite_Click(object sender, EventArgs e)
        {
            // Blocks a write when no file has passed loading, even if the handler is called
            // directly.
            if (this.btWrite.Enabled == false || this.writeFile == "")
                return;

            // The button is disabled before writing so a second click cannot write again. It stays
            // disabled afterwards, and a new load is needed.
            btWrite.Enabled = false;
            //записать данные
            try
            {
                FileStream stream = new FileStream(this.writeFile,
                    FileMode.Open, FileAccess.Read);
                byte[] buf = new byte[stream.Length];
                stream.Read(buf, 0, buf.Length);
                stream.Close();
                string sData = "";
                bool bKeyRight = false;
                // расшифровать
                if (rbGuard.Checked)
                {
                    sData = ARM.GuardReader.getInstance().strDecrypt(buf);
                    //привязанность обновлений к ключу
                    bKeyRight = ARM.GuardReader.getInstance().KeyID() == readKey(sData, "haspid");
                    keyName = "Guardant";
                }
                else
                {
                    sData = HaspReader.getInstance().strDecrypt(buf);
                    //привязанность обновлений к ключу
                    bKeyRight = HaspReader.getInstance().KeyID() == readKey(sData, "haspid");
                    keyName = "HASP";
                }
                if (bKeyRight)
                {
                    if (this.rbGuard.Checked)
                    {
                        // Arguments in order: counters, an empty firm name, day count, my id,
                        // mask, type, maximum version, network count and the tech-support end date
                        // in binary form. Empty or non-numeric wrCounters or wrMyHaspId makes
                        // int.Parse throw before anything is written.
                        if (!ARM.GuardReader.getInstance().writeInfo(int.Parse(this.wrCounters.Text),
                            "", getwrDayCount(this.getWrHaspType()),
                            int.Parse(this.wrMyHaspId.Text), getWrHaspMask(), getWrHaspType(),
                            getwrMaxVers(), getwrNetCount(), getwrDateTechEnd()))
                            throw (new System.Exception("Ошибка при записи на ключ"));

                        // Logging out before the refresh makes btShowInfo_Click read the newly
                        // written data in a new session. The logout after the refresh closes the
                        // session that the refresh opened.
                        ARM.GuardReader.getInstance().logout();
                        MessageBox.Show(keyName + " ключ успешно обновлен!", "Успешно", MessageBoxButtons.OK);
                        btShowInfo_Click(null, null); // вывести новые данные на экран
                        ARM.GuardReader.getInstance().logout();

                    }
                    else
                    {
                        // The HASP write takes the same argument list as the Guardant call above,
                        // through HaspReader.
                        if (!HaspReader.getInstance().writeInfo(int.Parse(this.wrCounters.Text),
                            "", getwrDayCount(this.getWrHaspType()),
                            int.Parse(this.wrMyHaspId.Text), getWrHaspMask(), getWrHaspType(),
                            getwrMaxVers(), getwrNetCount(), getwrDateTechEnd()))
                            throw (new System.Exception("Ошибка при записи на ключ"));

                        HaspReader.getInstance().logout();
                        MessageBox.Show(keyName + " ключ успешно обновлен!", "Успешно", MessageBoxButtons.OK);
                        btShowInfo_Click(null, null); // вывести новые данные на экран
                        // The refresh opened a new session, so it is closed here. The next load
                        // logs in again before it decrypts.
                        HaspReader.getInstance().logout(); // Это необходимо для следующей команды Read/Write на ключ!
                    }
                }
                else
                {
                    // On a mismatch HaspReader's session is closed before the error is raised,
                    // whichever vendor is selected.
                    HaspReader.getInstance().logout(); // Это необходимо для следующей команды Read/Write на ключ!
                    btWrite.Enabled = false;
                    throw (new System.Exception("Файл не предназначен для данного " + keyName + " ключа"));
                }

            }
            catch (System.Exception ex)
            {
                // keyName here is the vendor word set earlier in this method, or by the radio
                // handler if the failure happened before it was set.
                MessageBox.Show("Ошибка при записи " + keyName + " ключа: " + ex.Message,
                               "Ошибка", MessageBoxButtons.OK);
            }

        }

        private void InfoForm_Load(object sender, EventArgs e)
        {
            // Reloading the config makes the save and load folders come from stored settings.
            // InfoForm_FormClosed saves any changes.
            ARM.Config.Reload();
            // добавить версию программы
            this.Text += "   (верс. " + System.Windows.Forms.Application.ProductVersion + ")";
        }

        /// <summary>
        /// Both radio buttons share this handler, so it runs for the button being unchecked as well
        /// as for the one being checked. It only sets the caption and keyName. Fields already shown
        /// are left alone until btShowInfo_Click runs again.
        /// </summary>
        private void rbHasp_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbHasp.Checked)
                this.gbNewData.Text = "Данные для записи на "+"HASP ключ (EBWTR, EBIGK)";
            else if (this.rbGuard.Checked)
                this.gbNewData.Text = "Данные для записи на "+"Guardant ключ (TEKO050)";
            
            if (this.rbGuard.Checked)
            {
                this.keyName = "Guardant";
            }
            else
            {
                this.keyName = "HASP";
            }
        }

        private void InfoForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the shared config, including any savePath or loadPath chosen while the form
            // was open.
            ARM.Config.Instance.Save();
        }

        
    }
}
