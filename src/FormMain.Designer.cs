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
