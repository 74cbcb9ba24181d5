using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace lorraDex
{
    partial class InfoForm
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoForm));
            this.btShowInfo = new System.Windows.Forms.Button();
            this.cbMask4 = new System.Windows.Forms.CheckBox();
            this.cbMask3 = new System.Windows.Forms.CheckBox();
            this.cbMask2 = new System.Windows.Forms.CheckBox();
            this.cbMask1 = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.edFlashDate = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edHaspType = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edMyHaspId = new System.Windows.Forms.TextBox();
            this.lblFirmName = new System.Windows.Forms.Label();
            this.lblCounters = new System.Windows.Forms.Label();
            this.edFirm = new System.Windows.Forms.TextBox();
            this.edCounters = new System.Windows.Forms.TextBox();
            this.btCreateFileInfo = new System.Windows.Forms.Button();
            this.btLoadInfo = new System.Windows.Forms.Button();
            this.openFileDlg = new System.Windows.Forms.OpenFileDialog();
            this.btWrite = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.edKeyId = new System.Windows.Forms.TextBox();
            this.wrKeyId = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.wrMask4 = new System.Windows.Forms.CheckBox();
            this.wrMask3 = new System.Windows.Forms.CheckBox();
            this.wrMask2 = new System.Windows.Forms.CheckBox();
            this.wrMask1 = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.wrDayCount = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.wrHaspType = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.wrMyHaspId = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.wrEndDate = new System.Windows.Forms.TextBox();
            this.wrCounters = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.edMaxVers = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.wrMaxVers = new System.Windows.Forms.TextBox();
            this.cbNetHasp = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.edNetCount = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.wrNetCount = new System.Windows.Forms.TextBox();
            this.wrNetHasp = new System.Windows.Forms.CheckBox();
            this.rbGuard = new System.Windows.Forms.RadioButton();
            this.gbVendor = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.rbHasp = new System.Windows.Forms.RadioButton();
            this.gbCurData = new System.Windows.Forms.GroupBox();
            this.edDateTechEnd = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gbNewData = new System.Windows.Forms.GroupBox();
            this.wrDateTechEnd = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbVendor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.gbCurData.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbNewData.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btShowInfo
            // 
            this.btShowInfo.Location = new System.Drawing.Point(35, 367);
            this.btShowInfo.Name = "btShowInfo";
            this.btShowInfo.Size = new System.Drawing.Size(277, 27);
            this.btShowInfo.TabIndex = 0;
            this.btShowInfo.Text = "Показать данные с ключа";
            this.btShowInfo.UseVisualStyleBackColor = true;
            this.btShowInfo.Click += new System.EventHandler(this.btShowInfo_Click);
            // 
            // cbMask4
            // 
            this.cbMask4.AutoCheck = false;
            this.cbMask4.AutoSize = true;
            this.cbMask4.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.cbMask4.Location = new System.Drawing.Point(162, 46);
            this.cbMask4.Name = "cbMask4";
            this.cbMask4.Size = new System.Drawing.Size(96, 17);
            this.cbMask4.TabIndex = 35;
            this.cbMask4.Text = "Не исп.(бит 4)";
            this.cbMask4.UseVisualStyleBackColor = true;
            this.cbMask4.Visible = false;
            // 
            // cbMask3
            // 
            this.cbMask3.AutoCheck = false;
            this.cbMask3.AutoSize = true;
            this.cbMask3.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.cbMask3.Location = new System.Drawing.Point(162, 23);
            this.cbMask3.Name = "cbMask3";
            this.cbMask3.Size = new System.Drawing.Size(96, 17);
            this.cbMask3.TabIndex = 34;
            this.cbMask3.Text = "Не исп.(бит 3)";
            this.cbMask3.UseVisualStyleBackColor = true;
            this.cbMask3.Visible = false;
            // 
            // cbMask2
            // 
            this.cbMask2.AutoCheck = false;
            this.cbMask2.AutoSize = true;
            this.cbMask2.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.cbMask2.Location = new System.Drawing.Point(26, 46);
            this.cbMask2.Name = "cbMask2";
            this.cbMask2.Size = new System.Drawing.Size(107, 17);
            this.cbMask2.TabIndex = 33;
            this.cbMask2.Text = "Web интерфейс";
            this.cbMask2.UseVisualStyleBackColor = true;
            // 
            // cbMask1
            // 
            this.cbMask1.AutoCheck = false;
            this.cbMask1.AutoSize = true;
            this.cbMask1.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.cbMask1.Location = new System.Drawing.Point(26, 23);
            this.cbMask1.Name = "cbMask1";
            this.cbMask1.Size = new System.Drawing.Size(121, 17);
            this.cbMask1.TabIndex = 32;
            this.cbMask1.Text = "Генератор отчетов";
            this.cbMask1.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 142);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 13);
            this.label3.TabIndex = 31;
            this.label3.Text = "Дата прошивки";
            // 
            // edFlashDate
            // 
            this.edFlashDate.BackColor = System.Drawing.SystemColors.Window;
            this.edFlashDate.Location = new System.Drawing.Point(161, 139);
            this.edFlashDate.MaxLength = 255;
            this.edFlashDate.Name = "edFlashDate";
            this.edFlashDate.ReadOnly = true;
            this.edFlashDate.Size = new System.Drawing.Size(149, 20);
            this.edFlashDate.TabIndex = 30;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 29;
            this.label2.Text = "Тип ключа";
            // 
            // edHaspType
            // 
            this.edHaspType.BackColor = System.Drawing.SystemColors.Window;
            this.edHaspType.Location = new System.Drawing.Point(161, 81);
            this.edHaspType.MaxLength = 12;
            this.edHaspType.Name = "edHaspType";
            this.edHaspType.ReadOnly = true;
            this.edHaspType.Size = new System.Drawing.Size(149, 20);
            this.edHaspType.TabIndex = 28;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 27;
            this.label1.Text = "Код ключа в ЭЦ";
            // 
            // edMyHaspId
            // 
            this.edMyHaspId.AcceptsReturn = true;
            this.edMyHaspId.BackColor = System.Drawing.SystemColors.Window;
            this.edMyHaspId.Location = new System.Drawing.Point(161, 52);
            this.edMyHaspId.MaxLength = 255;
            this.edMyHaspId.Name = "edMyHaspId";
            this.edMyHaspId.ReadOnly = true;
            this.edMyHaspId.Size = new System.Drawing.Size(149, 20);
            this.edMyHaspId.TabIndex = 26;
            // 
            // lblFirmName
            // 
            this.lblFirmName.AutoSize = true;
            this.lblFirmName.Location = new System.Drawing.Point(30, 171);
            this.lblFirmName.Name = "lblFirmName";
            this.lblFirmName.Size = new System.Drawing.Size(89, 13);
            this.lblFirmName.TabIndex = 25;
            this.lblFirmName.Text = "Дата окончания";
            // 
            // lblCounters
            // 
            this.lblCounters.AutoSize = true;
            this.lblCounters.Location = new System.Drawing.Point(30, 113);
            this.lblCounters.Name = "lblCounters";
            this.lblCounters.Size = new System.Drawing.Size(205, 13);
            this.lblCounters.TabIndex = 24;
            this.lblCounters.Text = "Количество обслуживаемых счетчиков";
            // 
            // edFirm
            // 
            this.edFirm.BackColor = System.Drawing.SystemColors.Window;
            this.edFirm.Location = new System.Drawing.Point(161, 169);
            this.edFirm.MaxLength = 255;
            this.edFirm.Name = "edFirm";
            this.edFirm.ReadOnly = true;
            this.edFirm.Size = new System.Drawing.Size(149, 20);
            this.edFirm.TabIndex = 22;
            // 
            // edCounters
            // 
            this.edCounters.BackColor = System.Drawing.SystemColors.Window;
            this.edCounters.Location = new System.Drawing.Point(252, 111);
            this.edCounters.MaxLength = 12;
            this.edCounters.Name = "edCounters";
            this.edCounters.ReadOnly = true;
            this.edCounters.Size = new System.Drawing.Size(58, 20);
            this.edCounters.TabIndex = 21;
            // 
            // btCreateFileInfo
            // 
            this.btCreateFileInfo.Enabled = false;
            this.btCreateFileInfo.Location = new System.Drawing.Point(35, 396);
            this.btCreateFileInfo.Name = "btCreateFileInfo";
            this.btCreateFileInfo.Size = new System.Drawing.Size(277, 27);
            this.btCreateFileInfo.TabIndex = 36;
            this.btCreateFileInfo.Text = "Создать файл KeyInfo";
            this.btCreateFileInfo.UseVisualStyleBackColor = true;
            this.btCreateFileInfo.Click += new System.EventHandler(this.btCreateFileInfo_Click);
            // 
            // btLoadInfo
            // 
            this.btLoadInfo.Enabled = false;
            this.btLoadInfo.Location = new System.Drawing.Point(33, 367);
            this.btLoadInfo.Name = "btLoadInfo";
            this.btLoadInfo.Size = new System.Drawing.Size(277, 27);
            this.btLoadInfo.TabIndex = 37;
            this.btLoadInfo.Text = "Загрузить файл обновления ключа";
            this.btLoadInfo.UseVisualStyleBackColor = true;
            this.btLoadInfo.Click += new System.EventHandler(this.btLoadInfo_Click);
            // 
            // openFileDlg
            // 
            this.openFileDlg.DefaultExt = "haspinfo";
            this.openFileDlg.FileName = "*.haspinfo";
            // 
            // btWrite
            // 
            this.btWrite.Enabled = false;
            this.btWrite.Location = new System.Drawing.Point(33, 396);
            this.btWrite.Name = "btWrite";
            this.btWrite.Size = new System.Drawing.Size(277, 27);
            this.btWrite.TabIndex = 38;
            this.btWrite.Text = "Записать обновление на ключ";
            this.btWrite.UseVisualStyleBackColor = true;
            this.btWrite.Click += new System.EventHandler(this.btWrite_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(30, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 13);
            this.label4.TabIndex = 39;
            this.label4.Text = "ID ключа";
            // 
            // edKeyId
            // 
            this.edKeyId.AcceptsReturn = true;
            this.edKeyId.BackColor = System.Drawing.SystemColors.Window;
            this.edKeyId.Location = new System.Drawing.Point(161, 23);
            this.edKeyId.MaxLength = 255;
            this.edKeyId.Name = "edKeyId";
            this.edKeyId.ReadOnly = true;
            this.edKeyId.Size = new System.Drawing.Size(149, 20);
            this.edKeyId.TabIndex = 40;
            // 
            // wrKeyId
            // 
            this.wrKeyId.AcceptsReturn = true;
            this.wrKeyId.BackColor = System.Drawing.SystemColors.Window;
            this.wrKeyId.Location = new System.Drawing.Point(160, 22);
            this.wrKeyId.MaxLength = 255;
            this.wrKeyId.Name = "wrKeyId";
            this.wrKeyId.ReadOnly = true;
            this.wrKeyId.Size = new System.Drawing.Size(149, 20);
            this.wrKeyId.TabIndex = 57;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(30, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(52, 13);
            this.label5.TabIndex = 56;
            this.label5.Text = "ID ключа";
            // 
            // wrMask4
            // 
            this.wrMask4.AutoCheck = false;
            this.wrMask4.AutoSize = true;
            this.wrMask4.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.wrMask4.Location = new System.Drawing.Point(163, 45);
            this.wrMask4.Name = "wrMask4";
            this.wrMask4.Size = new System.Drawing.Size(96, 17);
            this.wrMask4.TabIndex = 55;
            this.wrMask4.Text = "Не исп.(бит 4)";
            this.wrMask4.UseVisualStyleBackColor = true;
            this.wrMask4.Visible = false;
            // 
            // wrMask3
            // 
            this.wrMask3.AutoCheck = false;
            this.wrMask3.AutoSize = true;
            this.wrMask3.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.wrMask3.Location = new System.Drawing.Point(163, 22);
            this.wrMask3.Name = "wrMask3";
            this.wrMask3.Size = new System.Drawing.Size(96, 17);
            this.wrMask3.TabIndex = 54;
            this.wrMask3.Text = "Не исп.(бит 3)";
            this.wrMask3.UseVisualStyleBackColor = true;
            this.wrMask3.Visible = false;
            // 
            // wrMask2
            // 
            this.wrMask2.AutoCheck = false;
            this.wrMask2.AutoSize = true;
            this.wrMask2.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.wrMask2.Location = new System.Drawing.Point(27, 45);
            this.wrMask2.Name = "wrMask2";
            this.wrMask2.Size = new System.Drawing.Size(107, 17);
            this.wrMask2.TabIndex = 53;
            this.wrMask2.Text = "Web интерфейс";
            this.wrMask2.UseVisualStyleBackColor = true;
            // 
            // wrMask1
            // 
            this.wrMask1.AutoCheck = false;
            this.wrMask1.AutoSize = true;
            this.wrMask1.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.wrMask1.Location = new System.Drawing.Point(27, 22);
            this.wrMask1.Name = "wrMask1";
            this.wrMask1.Size = new System.Drawing.Size(121, 17);
            this.wrMask1.TabIndex = 52;
            this.wrMask1.Text = "Генератор отчетов";
            this.wrMask1.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(30, 140);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(184, 13);
            this.label6.TabIndex = 51;
            this.label6.Text = "Количество дней (для временного)";
            // 
            // wrDayCount
            // 
            this.wrDayCount.BackColor = System.Drawing.SystemColors.Window;
            this.wrDayCount.Location = new System.Drawing.Point(251, 139);
            this.wrDayCount.MaxLength = 255;
            this.wrDayCount.Name = "wrDayCount";
            this.wrDayCount.ReadOnly = true;
            this.wrDayCount.Size = new System.Drawing.Size(58, 20);
            this.wrDayCount.TabIndex = 50;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(30, 82);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(60, 13);
            this.label7.TabIndex = 49;
            this.label7.Text = "Тип ключа";
            // 
            // wrHaspType
            // 
            this.wrHaspType.BackColor = System.Drawing.SystemColors.Window;
            this.wrHaspType.Location = new System.Drawing.Point(160, 79);
            this.wrHaspType.MaxLength = 12;
            this.wrHaspType.Name = "wrHaspType";
            this.wrHaspType.ReadOnly = true;
            this.wrHaspType.Size = new System.Drawing.Size(150, 20);
            this.wrHaspType.TabIndex = 48;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(30, 53);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(87, 13);
            this.label8.TabIndex = 47;
            this.label8.Text = "Код ключа в ЭЦ";
            // 
            // wrMyHaspId
            // 
            this.wrMyHaspId.AcceptsReturn = true;
            this.wrMyHaspId.BackColor = System.Drawing.SystemColors.Window;
            this.wrMyHaspId.Location = new System.Drawing.Point(161, 50);
            this.wrMyHaspId.MaxLength = 255;
            this.wrMyHaspId.Name = "wrMyHaspId";
            this.wrMyHaspId.ReadOnly = true;
            this.wrMyHaspId.Size = new System.Drawing.Size(149, 20);
            this.wrMyHaspId.TabIndex = 46;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(30, 169);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 13);
            this.label9.TabIndex = 45;
            this.label9.Text = "Дата окончания";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(30, 111);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(205, 13);
            this.label10.TabIndex = 44;
            this.label10.Text = "Количество обслуживаемых счетчиков";
            // 
            // wrEndDate
            // 
            this.wrEndDate.BackColor = System.Drawing.SystemColors.Window;
            this.wrEndDate.Location = new System.Drawing.Point(159, 168);
            this.wrEndDate.MaxLength = 255;
            this.wrEndDate.Name = "wrEndDate";
            this.wrEndDate.ReadOnly = true;
            this.wrEndDate.Size = new System.Drawing.Size(150, 20);
            this.wrEndDate.TabIndex = 42;
            // 
            // wrCounters
            // 
            this.wrCounters.BackColor = System.Drawing.SystemColors.Window;
            this.wrCounters.Location = new System.Drawing.Point(252, 109);
            this.wrCounters.MaxLength = 12;
            this.wrCounters.Name = "wrCounters";
            this.wrCounters.ReadOnly = true;
            this.wrCounters.Size = new System.Drawing.Size(58, 20);
            this.wrCounters.TabIndex = 41;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 72);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(142, 13);
            this.label12.TabIndex = 78;
            this.label12.Text = "Максимальная версия ПО";
            this.label12.Visible = false;
            // 
            // edMaxVers
            // 
            this.edMaxVers.BackColor = System.Drawing.SystemColors.Window;
            this.edMaxVers.Location = new System.Drawing.Point(159, 68);
            this.edMaxVers.MaxLength = 255;
            this.edMaxVers.Name = "edMaxVers";
            this.edMaxVers.ReadOnly = true;
            this.edMaxVers.Size = new System.Drawing.Size(132, 20);
            this.edMaxVers.TabIndex = 77;
            this.edMaxVers.Visible = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 71);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(142, 13);
            this.label13.TabIndex = 80;
            this.label13.Text = "Максимальная версия ПО";
            this.label13.Visible = false;
            // 
            // wrMaxVers
            // 
            this.wrMaxVers.BackColor = System.Drawing.SystemColors.Window;
            this.wrMaxVers.Location = new System.Drawing.Point(159, 68);
            this.wrMaxVers.MaxLength = 255;
            this.wrMaxVers.Name = "wrMaxVers";
            this.wrMaxVers.ReadOnly = true;
            this.wrMaxVers.Size = new System.Drawing.Size(132, 20);
            this.wrMaxVers.TabIndex = 79;
            this.wrMaxVers.Visible = false;
            // 
            // cbNetHasp
            // 
            this.cbNetHasp.AutoCheck = false;
            this.cbNetHasp.AutoSize = true;
            this.cbNetHasp.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.cbNetHasp.Location = new System.Drawing.Point(26, 93);
            this.cbNetHasp.Name = "cbNetHasp";
            this.cbNetHasp.Size = new System.Drawing.Size(96, 17);
            this.cbNetHasp.TabIndex = 81;
            this.cbNetHasp.Text = "Сетевой ключ";
            this.cbNetHasp.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(129, 91);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(110, 26);
            this.label14.TabIndex = 83;
            this.label14.Text = "Количество подклю-\r\nчений по сети";
            // 
            // edNetCount
            // 
            this.edNetCount.BackColor = System.Drawing.SystemColors.Window;
            this.edNetCount.Location = new System.Drawing.Point(245, 90);
            this.edNetCount.MaxLength = 3;
            this.edNetCount.Name = "edNetCount";
            this.edNetCount.ReadOnly = true;
            this.edNetCount.Size = new System.Drawing.Size(46, 20);
            this.edNetCount.TabIndex = 82;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(129, 84);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(110, 26);
            this.label15.TabIndex = 86;
            this.label15.Text = "Количество подклю-\r\nчений по сети";
            // 
            // wrNetCount
            // 
            this.wrNetCount.BackColor = System.Drawing.SystemColors.Window;
            this.wrNetCount.Location = new System.Drawing.Point(245, 91);
            this.wrNetCount.MaxLength = 3;
            this.wrNetCount.Name = "wrNetCount";
            this.wrNetCount.ReadOnly = true;
            this.wrNetCount.Size = new System.Drawing.Size(46, 20);
            this.wrNetCount.TabIndex = 85;
            // 
            // wrNetHasp
            // 
            this.wrNetHasp.AutoCheck = false;
            this.wrNetHasp.AutoSize = true;
            this.wrNetHasp.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.wrNetHasp.Location = new System.Drawing.Point(27, 93);
            this.wrNetHasp.Name = "wrNetHasp";
            this.wrNetHasp.Size = new System.Drawing.Size(96, 17);
            this.wrNetHasp.TabIndex = 84;
            this.wrNetHasp.Text = "Сетевой ключ";
            this.wrNetHasp.UseVisualStyleBackColor = true;
            // 
            // rbGuard
            // 
            this.rbGuard.AutoSize = true;
            this.rbGuard.Checked = true;
            this.rbGuard.Location = new System.Drawing.Point(70, 23);
            this.rbGuard.Name = "rbGuard";
            this.rbGuard.Size = new System.Drawing.Size(69, 17);
            this.rbGuard.TabIndex = 88;
            this.rbGuard.TabStop = true;
            this.rbGuard.Text = "Guardant";
            this.rbGuard.UseVisualStyleBackColor = true;
            this.rbGuard.CheckedChanged += new System.EventHandler(this.rbHasp_CheckedChanged);
            // 
            // gbVendor
            // 
            this.gbVendor.Controls.Add(this.pictureBox1);
            this.gbVendor.Controls.Add(this.pictureBox2);
            this.gbVendor.Controls.Add(this.rbHasp);
            this.gbVendor.Controls.Add(this.rbGuard);
            this.gbVendor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gbVendor.Location = new System.Drawing.Point(8, 2);
            this.gbVendor.Name = "gbVendor";
            this.gbVendor.Size = new System.Drawing.Size(702, 53);
            this.gbVendor.TabIndex = 89;
            this.gbVendor.TabStop = false;
            this.gbVendor.Text = "Производитель ключа";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::lorraDex.Properties.Resources.HaspHL;
            this.pictureBox1.Location = new System.Drawing.Point(194, 18);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(33, 26);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 91;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::lorraDex.Properties.Resources.guardant;
            this.pictureBox2.Location = new System.Drawing.Point(31, 16);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(33, 31);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 90;
            this.pictureBox2.TabStop = false;
            // 
            // rbHasp
            // 
            this.rbHasp.AutoSize = true;
            this.rbHasp.Location = new System.Drawing.Point(234, 23);
            this.rbHasp.Name = "rbHasp";
            this.rbHasp.Size = new System.Drawing.Size(54, 17);
            this.rbHasp.TabIndex = 87;
            this.rbHasp.Text = "HASP";
            this.rbHasp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rbHasp.UseVisualStyleBackColor = true;
            this.rbHasp.CheckedChanged += new System.EventHandler(this.rbHasp_CheckedChanged);
            // 
            // gbCurData
            // 
            this.gbCurData.Controls.Add(this.edDateTechEnd);
            this.gbCurData.Controls.Add(this.label11);
            this.gbCurData.Controls.Add(this.groupBox1);
            this.gbCurData.Controls.Add(this.label4);
            this.gbCurData.Controls.Add(this.edCounters);
            this.gbCurData.Controls.Add(this.edFirm);
            this.gbCurData.Controls.Add(this.lblCounters);
            this.gbCurData.Controls.Add(this.lblFirmName);
            this.gbCurData.Controls.Add(this.edMyHaspId);
            this.gbCurData.Controls.Add(this.label1);
            this.gbCurData.Controls.Add(this.edHaspType);
            this.gbCurData.Controls.Add(this.label2);
            this.gbCurData.Controls.Add(this.edFlashDate);
            this.gbCurData.Controls.Add(this.label3);
            this.gbCurData.Controls.Add(this.edKeyId);
            this.gbCurData.Controls.Add(this.btShowInfo);
            this.gbCurData.Controls.Add(this.btCreateFileInfo);
            this.gbCurData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gbCurData.Location = new System.Drawing.Point(7, 58);
            this.gbCurData.Name = "gbCurData";
            this.gbCurData.Size = new System.Drawing.Size(349, 429);
            this.gbCurData.TabIndex = 90;
            this.gbCurData.TabStop = false;
            this.gbCurData.Text = "Данные, находящиеся на ключе";
            // 
            // edDateTechEnd
            // 
            this.edDateTechEnd.BackColor = System.Drawing.SystemColors.Window;
            this.edDateTechEnd.Location = new System.Drawing.Point(161, 198);
            this.edDateTechEnd.MaxLength = 255;
            this.edDateTechEnd.Name = "edDateTechEnd";
            this.edDateTechEnd.ReadOnly = true;
            this.edDateTechEnd.Size = new System.Drawing.Size(149, 20);
            this.edDateTechEnd.TabIndex = 85;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(30, 195);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(89, 26);
            this.label11.TabIndex = 86;
            this.label11.Text = "Дата окончания\r\nтех.поддержки";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbMask1);
            this.groupBox1.Controls.Add(this.cbMask4);
            this.groupBox1.Controls.Add(this.cbMask3);
            this.groupBox1.Controls.Add(this.cbMask2);
            this.groupBox1.Controls.Add(this.edMaxVers);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.edNetCount);
            this.groupBox1.Controls.Add(this.cbNetHasp);
            this.groupBox1.Location = new System.Drawing.Point(19, 238);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(308, 123);
            this.groupBox1.TabIndex = 84;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Дополнительные параметры";
            // 
            // gbNewData
            // 
            this.gbNewData.Controls.Add(this.wrDateTechEnd);
            this.gbNewData.Controls.Add(this.label16);
            this.gbNewData.Controls.Add(this.groupBox2);
            this.gbNewData.Controls.Add(this.wrKeyId);
            this.gbNewData.Controls.Add(this.btLoadInfo);
            this.gbNewData.Controls.Add(this.btWrite);
            this.gbNewData.Controls.Add(this.wrCounters);
            this.gbNewData.Controls.Add(this.wrEndDate);
            this.gbNewData.Controls.Add(this.label10);
            this.gbNewData.Controls.Add(this.label9);
            this.gbNewData.Controls.Add(this.wrMyHaspId);
            this.gbNewData.Controls.Add(this.label8);
            this.gbNewData.Controls.Add(this.label5);
            this.gbNewData.Controls.Add(this.wrHaspType);
            this.gbNewData.Controls.Add(this.label7);
            this.gbNewData.Controls.Add(this.wrDayCount);
            this.gbNewData.Controls.Add(this.label6);
            this.gbNewData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gbNewData.Location = new System.Drawing.Point(362, 58);
            this.gbNewData.Name = "gbNewData";
            this.gbNewData.Size = new System.Drawing.Size(349, 429);
            this.gbNewData.TabIndex = 91;
            this.gbNewData.TabStop = false;
            this.gbNewData.Text = "Данные для записи на ключ";
            // 
            // wrDateTechEnd
            // 
            this.wrDateTechEnd.BackColor = System.Drawing.SystemColors.Window;
            this.wrDateTechEnd.Location = new System.Drawing.Point(159, 198);
            this.wrDateTechEnd.MaxLength = 255;
            this.wrDateTechEnd.Name = "wrDateTechEnd";
            this.wrDateTechEnd.ReadOnly = true;
            this.wrDateTechEnd.Size = new System.Drawing.Size(150, 20);
            this.wrDateTechEnd.TabIndex = 88;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(30, 196);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(89, 26);
            this.label16.TabIndex = 89;
            this.label16.Text = "Дата окончания\r\nтех.поддержки";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.wrMask3);
            this.groupBox2.Controls.Add(this.wrMask1);
            this.groupBox2.Controls.Add(this.wrMask2);
            this.groupBox2.Controls.Add(this.wrMask4);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.wrMaxVers);
            this.groupBox2.Controls.Add(this.wrNetCount);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.wrNetHasp);
            this.groupBox2.Location = new System.Drawing.Point(18, 238);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(308, 123);
            this.groupBox2.TabIndex = 87;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Дополнительные параметры";
            // 
            // InfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(714, 491);
            this.Controls.Add(this.gbNewData);
            this.Controls.Add(this.gbCurData);
            this.Controls.Add(this.gbVendor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ЭнергоЦентр - информация о ключе защиты";
            this.Load += new System.EventHandler(this.InfoForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.InfoForm_FormClosed);
            this.gbVendor.ResumeLayout(false);
            this.gbVendor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.gbCurData.ResumeLayout(false);
            this.gbCurData.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbNewData.ResumeLayout(false);
            this.gbNewData.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Button btShowInfo;
        private CheckBox cbMask4;
        private CheckBox cbMask3;
        private CheckBox cbMask2;
        private CheckBox cbMask1;
        private Label label3;
        private TextBox edFlashDate;
        private Label label2;
        private TextBox edHaspType;
        private Label label1;
        private TextBox edMyHaspId;
        private Label lblFirmName;
        private Label lblCounters;
        private TextBox edFirm;
        private TextBox edCounters;
        private Button btCreateFileInfo;
        private Button btLoadInfo;
        private OpenFileDialog openFileDlg;
        private Button btWrite;
        private Label label4;
        private TextBox edKeyId;
        private TextBox wrKeyId;
        private Label label5;
        private CheckBox wrMask4;
        private CheckBox wrMask3;
        private CheckBox wrMask2;
        private CheckBox wrMask1;
        private Label label6;
        private TextBox wrDayCount;
        private Label label7;
        private TextBox wrHaspType;
        private Label label8;
        private TextBox wrMyHaspId;
        private Label label9;
        private Label label10;
        private TextBox wrEndDate;
        private TextBox wrCounters;
        private Label label12;
        private TextBox edMaxVers;
        private Label label13;
        private TextBox wrMaxVers;
        private CheckBox cbNetHasp;
        private Label label14;
        private TextBox edNetCount;
        private Label label15;
        private TextBox wrNetCount;
        private CheckBox wrNetHasp;
        private RadioButton rbHasp;
        private RadioButton rbGuard;
        private GroupBox gbVendor;
        private GroupBox gbCurData;
        private GroupBox gbNewData;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TextBox edDateTechEnd;
        private Label label11;
        private TextBox wrDateTechEnd;
        private Label label16;
    }
}
