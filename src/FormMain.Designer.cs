namespace dummyReader
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.radPageViewMain = new Telerik.WinControls.UI.RadPageView();
            this.radPageRun = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageSetup = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageRoadify = new Telerik.WinControls.UI.RadPageViewPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxInstance = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radButtonPlayPause = new Telerik.WinControls.UI.RadButton();
            this.radButtonReadNow = new Telerik.WinControls.UI.RadButton();
            this.label15 = new System.Windows.Forms.Label();
            this.textBoxClock = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.numericUpDownDatafeedInterval = new System.Windows.Forms.NumericUpDown();
            this.textBoxStatus = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxMysqlServer = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxMysqlDatabase = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxMysqlUserid = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxMysqlPassword = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.pictureBoxDBStatus = new System.Windows.Forms.PictureBox();
            this.radButtonTestDBConnect = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxFlowURL = new System.Windows.Forms.TextBox();
            this.radButtonGetDBInfo = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxContentGroup = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxAccessToken = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.gridLocations = new System.Windows.Forms.DataGridView();
            this.ColumnTopic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLong = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.radButtonSaveLocations = new Telerik.WinControls.UI.RadButton();
            this.imageListControls = new System.Windows.Forms.ImageList(this.components);
            this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
            this.timerDatafeed = new System.Windows.Forms.Timer(this.components);
            this.timerTestDatabase = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.bgWorkerDatafeed = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerLoading = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerTestDatabase = new System.ComponentModel.BackgroundWorker();
            this.radPageViewMain.SuspendLayout();
            this.radPageRun.SuspendLayout();
            this.radPageSetup.SuspendLayout();
            this.radPageRoadify.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDatafeedInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDBStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLocations)).BeginInit();
            this.SuspendLayout();
            // 
            // radPageViewMain
            // 
            this.radPageViewMain.Controls.Add(this.radPageRun);
            this.radPageViewMain.Controls.Add(this.radPageSetup);
            this.radPageViewMain.Controls.Add(this.radPageRoadify);
            this.radPageViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPageViewMain.Name = "radPageViewMain";
            // 
            // radPageRun
            // 
            this.radPageRun.Controls.Add(this.groupBox5);
            this.radPageRun.Controls.Add(this.groupBox1);
            this.radPageRun.Controls.Add(this.textBoxStatus);
            this.radPageRun.Name = "radPageRun";
            this.radPageRun.Text = "Run";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label1);
            this.groupBox5.Controls.Add(this.textBoxInstance);
            this.groupBox5.Location = new System.Drawing.Point(8, 8);
            this.groupBox5.Size = new System.Drawing.Size(440, 52);
            this.groupBox5.Text = "Instance";
            this.label1.Location = new System.Drawing.Point(10, 22);
            this.label1.Size = new System.Drawing.Size(90, 20);
            this.label1.Text = "Name";
            this.textBoxInstance.Location = new System.Drawing.Point(110, 20);
            this.textBoxInstance.Size = new System.Drawing.Size(316, 20);
            this.textBoxInstance.TextChanged += new System.EventHandler(this.textBoxInstance_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radButtonPlayPause);
            this.groupBox1.Controls.Add(this.radButtonReadNow);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.textBoxClock);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.numericUpDownDatafeedInterval);
            this.groupBox1.Location = new System.Drawing.Point(8, 68);
            this.groupBox1.Size = new System.Drawing.Size(440, 96);
            this.groupBox1.Text = "Reader";
            this.radButtonPlayPause.ImageIndex = 0;
            this.radButtonPlayPause.ImageList = this.imageListControls;
            this.radButtonPlayPause.Location = new System.Drawing.Point(10, 22);
            this.radButtonPlayPause.Name = "radButtonPlayPause";
            this.radButtonPlayPause.Size = new System.Drawing.Size(60, 60);
            this.toolTip.SetToolTip(this.radButtonPlayPause, "Start or stop the reader");
            this.radButtonPlayPause.Click += new System.EventHandler(this.radButtonPlayPause_Click);
            this.radButtonReadNow.Enabled = false;
            this.radButtonReadNow.Location = new System.Drawing.Point(80, 22);
            this.radButtonReadNow.Name = "radButtonReadNow";
            this.radButtonReadNow.Size = new System.Drawing.Size(90, 60);
            this.radButtonReadNow.Text = "Read Now";
            this.radButtonReadNow.Click += new System.EventHandler(this.buttonReadNow_Click);
            this.label15.Location = new System.Drawing.Point(184, 26);
            this.label15.Size = new System.Drawing.Size(150, 20);
            this.label15.Text = "Next read in (m:ss)";
            this.textBoxClock.Location = new System.Drawing.Point(340, 24);
            this.textBoxClock.ReadOnly = true;
            this.textBoxClock.Size = new System.Drawing.Size(86, 20);
            this.label16.Location = new System.Drawing.Point(184, 58);
            this.label16.Size = new System.Drawing.Size(150, 20);
            this.label16.Text = "Interval (minutes)";
            this.numericUpDownDatafeedInterval.Location = new System.Drawing.Point(340, 56);
            this.numericUpDownDatafeedInterval.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            this.numericUpDownDatafeedInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDatafeedInterval.Size = new System.Drawing.Size(86, 20);
            this.numericUpDownDatafeedInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDatafeedInterval.ValueChanged += new System.EventHandler(this.numericUpDownDatafeedInterval_ValueChanged);
            // 
            // textBoxStatus
            // 
            this.textBoxStatus.Location = new System.Drawing.Point(8, 172);
            this.textBoxStatus.Multiline = true;
            this.textBoxStatus.ReadOnly = true;
            this.textBoxStatus.Size = new System.Drawing.Size(440, 60);
            // 
            // radPageSetup
            // 
            this.radPageSetup.Controls.Add(this.groupBox3);
            this.radPageSetup.Controls.Add(this.radGroupBox1);
            this.radPageSetup.Controls.Add(this.radGroupBox2);
            this.radPageSetup.Name = "radPageSetup";
            this.radPageSetup.Text = "Setup";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.textBoxMysqlServer);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.textBoxMysqlDatabase);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.textBoxMysqlUserid);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.textBoxMysqlPassword);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.pictureBoxDBStatus);
            this.groupBox3.Controls.Add(this.radButtonTestDBConnect);
            this.groupBox3.Location = new System.Drawing.Point(8, 8);
            this.groupBox3.Size = new System.Drawing.Size(440, 130);
            this.groupBox3.Text = "MySQL";
            this.label4.Location = new System.Drawing.Point(10, 22);
            this.label4.Size = new System.Drawing.Size(70, 20);
            this.label4.Text = "Server";
            this.textBoxMysqlServer.Location = new System.Drawing.Point(84, 20);
            this.textBoxMysqlServer.Size = new System.Drawing.Size(130, 20);
            this.textBoxMysqlServer.TextChanged += new System.EventHandler(this.textBoxMysqlServer_TextChanged);
            this.label6.Location = new System.Drawing.Point(224, 22);
            this.label6.Size = new System.Drawing.Size(70, 20);
            this.label6.Text = "Database";
            this.textBoxMysqlDatabase.Location = new System.Drawing.Point(296, 20);
            this.textBoxMysqlDatabase.Size = new System.Drawing.Size(130, 20);
            this.textBoxMysqlDatabase.TextChanged += new System.EventHandler(this.textBoxMysqlDatabase_TextChanged);
            this.label7.Location = new System.Drawing.Point(10, 54);
            this.label7.Size = new System.Drawing.Size(70, 20);
            this.label7.Text = "User";
            this.textBoxMysqlUserid.Location = new System.Drawing.Point(84, 52);
            this.textBoxMysqlUserid.Size = new System.Drawing.Size(130, 20);
            this.textBoxMysqlUserid.TextChanged += new System.EventHandler(this.textBoxMysqlUserid_TextChanged);
            this.label8.Location = new System.Drawing.Point(224, 54);
            this.label8.Size = new System.Drawing.Size(70, 20);
            this.label8.Text = "Password";
            this.textBoxMysqlPassword.Location = new System.Drawing.Point(296, 52);
            this.textBoxMysqlPassword.Size = new System.Drawing.Size(130, 20);
            this.textBoxMysqlPassword.UseSystemPasswordChar = true;
            this.textBoxMysqlPassword.TextChanged += new System.EventHandler(this.textBoxMysqlPassword_TextChanged);
            this.label10.Location = new System.Drawing.Point(10, 92);
            this.label10.Size = new System.Drawing.Size(70, 20);
            this.label10.Text = "Status";
            this.pictureBoxDBStatus.Location = new System.Drawing.Point(84, 88);
            this.pictureBoxDBStatus.Size = new System.Drawing.Size(24, 24);
            this.radButtonTestDBConnect.Location = new System.Drawing.Point(296, 86);
            this.radButtonTestDBConnect.Name = "radButtonTestDBConnect";
            this.radButtonTestDBConnect.Size = new System.Drawing.Size(130, 30);
            this.radButtonTestDBConnect.Text = "Test";
            this.radButtonTestDBConnect.Click += new System.EventHandler(this.buttonTestDBConnect_Click);
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.Controls.Add(this.label2);
            this.radGroupBox1.Controls.Add(this.textBoxFlowURL);
            this.radGroupBox1.Controls.Add(this.radButtonGetDBInfo);
            this.radGroupBox1.Location = new System.Drawing.Point(8, 144);
            this.radGroupBox1.Size = new System.Drawing.Size(440, 56);
            this.radGroupBox1.Text = "Flow";
            this.label2.Location = new System.Drawing.Point(10, 24);
            this.label2.Size = new System.Drawing.Size(70, 20);
            this.label2.Text = "Flow URL";
            this.textBoxFlowURL.Location = new System.Drawing.Point(84, 22);
            this.textBoxFlowURL.Size = new System.Drawing.Size(206, 20);
            this.radButtonGetDBInfo.Location = new System.Drawing.Point(296, 18);
            this.radButtonGetDBInfo.Name = "radButtonGetDBInfo";
            this.radButtonGetDBInfo.Size = new System.Drawing.Size(130, 30);
            this.radButtonGetDBInfo.Text = "Get DB Info";
            this.radButtonGetDBInfo.Click += new System.EventHandler(this.radButtonGetDBInfo_Click);
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.Controls.Add(this.label3);
            this.radGroupBox2.Controls.Add(this.comboBoxContentGroup);
            this.radGroupBox2.Location = new System.Drawing.Point(8, 206);
            this.radGroupBox2.Size = new System.Drawing.Size(440, 56);
            this.radGroupBox2.Text = "Content";
            this.label3.Location = new System.Drawing.Point(10, 24);
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Content Group";
            this.comboBoxContentGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContentGroup.Enabled = false;
            this.comboBoxContentGroup.Location = new System.Drawing.Point(116, 22);
            this.comboBoxContentGroup.Size = new System.Drawing.Size(174, 21);
            this.comboBoxContentGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxContentGroup_SelectedIndexChanged);
            // 
            // radPageRoadify
            // 
            this.radPageRoadify.Controls.Add(this.label5);
            this.radPageRoadify.Controls.Add(this.textBoxAccessToken);
            this.radPageRoadify.Controls.Add(this.label9);
            this.radPageRoadify.Controls.Add(this.gridLocations);
            this.radPageRoadify.Controls.Add(this.radButtonSaveLocations);
            this.radPageRoadify.Name = "radPageRoadify";
            this.radPageRoadify.Text = "Roadify";
            this.label5.Location = new System.Drawing.Point(8, 14);
            this.label5.Size = new System.Drawing.Size(90, 20);
            this.label5.Text = "Access Token";
            this.textBoxAccessToken.Location = new System.Drawing.Point(104, 12);
            this.textBoxAccessToken.Size = new System.Drawing.Size(344, 20);
            this.textBoxAccessToken.TextChanged += new System.EventHandler(this.textBoxAccessToken_TextChanged);
            this.label9.Location = new System.Drawing.Point(8, 44);
            this.label9.Size = new System.Drawing.Size(90, 20);
            this.label9.Text = "Locations";
            // 
            // gridLocations
            // 
            this.gridLocations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnTopic,
            this.ColumnLat,
            this.ColumnLong});
            this.gridLocations.Location = new System.Drawing.Point(8, 66);
            this.gridLocations.Name = "gridLocations";
            this.gridLocations.Size = new System.Drawing.Size(440, 140);
            this.ColumnTopic.HeaderText = "Topic";
            this.ColumnTopic.Name = "ColumnTopic";
            this.ColumnTopic.Width = 180;
            this.ColumnLat.HeaderText = "Latitude";
            this.ColumnLat.Name = "ColumnLat";
            this.ColumnLong.HeaderText = "Longitude";
            this.ColumnLong.Name = "ColumnLong";
            this.radButtonSaveLocations.Location = new System.Drawing.Point(318, 214);
            this.radButtonSaveLocations.Name = "radButtonSaveLocations";
            this.radButtonSaveLocations.Size = new System.Drawing.Size(130, 30);
            this.radButtonSaveLocations.Text = "Save Locations";
            this.radButtonSaveLocations.Click += new System.EventHandler(this.radButtonSaveLocations_Click);
            // 
            // imageListControls: 0 play, 1 and 2 unused, 3 pause (placeholder art)
            // 
            this.imageListControls.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListControls.ImageSize = new System.Drawing.Size(32, 32);
            this.imageListControls.Images.Add(Placeholder(System.Drawing.Color.Green, 32));
            this.imageListControls.Images.Add(Placeholder(System.Drawing.Color.Gray, 32));
            this.imageListControls.Images.Add(Placeholder(System.Drawing.Color.Gray, 32));
            this.imageListControls.Images.Add(Placeholder(System.Drawing.Color.Orange, 32));
            // 
            // imageListStatus: 0 connected, 1 not connected (placeholder art)
            // 
            this.imageListStatus.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListStatus.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListStatus.Images.Add(Placeholder(System.Drawing.Color.LimeGreen, 24));
            this.imageListStatus.Images.Add(Placeholder(System.Drawing.Color.Red, 24));
            // 
            // timerDatafeed: one tick a second, counting clockSeconds down
            // 
            this.timerDatafeed.Interval = 1000;
            this.timerDatafeed.Tick += new System.EventHandler(this.timerDatafeed_Tick);
            // 
            // timerTestDatabase: retries the database while it is down
            // 
            this.timerTestDatabase.Interval = 10000;
            this.timerTestDatabase.Tick += new System.EventHandler(this.timerTestDatabase_Tick);
            // 
            // bgWorkerDatafeed
            // 
            this.bgWorkerDatafeed.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDatafeed_DoWork);
            this.bgWorkerDatafeed.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerDatafeed_RunWorkerCompleted);
            // 
            // bgWorkerLoading
            // 
            this.bgWorkerLoading.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerLoading_DoWork);
            this.bgWorkerLoading.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerLoading_RunWorkerCompleted);
            // 
            // bgWorkerTestDatabase
            // 
            this.bgWorkerTestDatabase.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerTestDatabase_DoWork);
            this.bgWorkerTestDatabase.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerTestDatabase_RunWorkerCompleted);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 300);
            this.Controls.Add(this.radPageViewMain);
            this.Name = "FormMain";
            this.Text = "New Instance";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDatafeedInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDBStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLocations)).EndInit();
            this.radPageRoadify.ResumeLayout(false);
            this.radPageSetup.ResumeLayout(false);
            this.radPageRun.ResumeLayout(false);
            this.radPageViewMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A square of one colour, standing in for the missing button and status art.
        /// </summary>
        private static System.Drawing.Bitmap Placeholder(System.Drawing.Color colour, int size)
        {
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(size, size);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image))
            {
                g.Clear(colour);
            }
            return image;
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBoxMysqlDatabase;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.TextBox textBoxMysqlPassword;
        public System.Windows.Forms.TextBox textBoxMysqlUserid;
        private System.Windows.Forms.TextBox textBoxMysqlServer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBoxDBStatus;
        private System.Windows.Forms.Timer timerDatafeed;
        private System.Windows.Forms.NumericUpDown numericUpDownDatafeedInterval;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBoxStatus;
        private System.Windows.Forms.TextBox textBoxClock;
        private System.ComponentModel.BackgroundWorker bgWorkerDatafeed;
        private System.ComponentModel.BackgroundWorker bgWorkerLoading;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBoxInstance;
        private System.Windows.Forms.Label label1;
        private Telerik.WinControls.UI.RadPageView radPageViewMain;
        private Telerik.WinControls.UI.RadPageViewPage radPageRun;
        private Telerik.WinControls.UI.RadPageViewPage radPageSetup;
        private Telerik.WinControls.UI.RadButton radButtonTestDBConnect;
        private Telerik.WinControls.UI.RadButton radButtonReadNow;
        private Telerik.WinControls.UI.RadButton radButtonPlayPause;
        private System.Windows.Forms.ImageList imageListControls;
        private System.Windows.Forms.ImageList imageListStatus;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private Telerik.WinControls.UI.RadButton radButtonGetDBInfo;
        private System.Windows.Forms.TextBox textBoxFlowURL;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxContentGroup;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Timer timerTestDatabase;
        private System.ComponentModel.BackgroundWorker bgWorkerTestDatabase;
        private Telerik.WinControls.UI.RadPageViewPage radPageRoadify;
        private System.Windows.Forms.TextBox textBoxAccessToken;
        private System.Windows.Forms.Label label5;
        private Telerik.WinControls.UI.RadButton radButtonSaveLocations;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.DataGridView gridLocations;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTopic;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLat;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLong;
    }
}
