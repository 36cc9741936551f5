/*
 * Runs one reader instance as a window. On a countdown it requests nearby transit trips for each
 * configured location from a web service and syncs the stops and routes it finds into MySQL tables
 * of items and their tags. FormMain_Load starts bgWorkerLoading to test the database;
 * ToggleDBStatus then loads the content groups and, with ToggleEnabledStatus, decides whether
 * timerDatafeed counts down. At zero the tick starts bgWorkerDatafeed, whose DoWork opens its own
 * connection and calls ReadFeed, and RunWorkerCompleted reports the result, sends a heartbeat and
 * restarts the countdown. Settings and GetInstance move the configuration in and out of an
 * Instance, and Globals.exit decides whether closing saves the instance or asks to delete it.
 */
using BLSoft;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ReaderUtils;
using Newtonsoft.Json.Linq;

namespace dummyReader
{
    public partial class FormMain : Form
    {
        #region CONSTANTS
        private const string MYSQL_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// The format takes the access token as {0} and the latitude and longitude as {1} and {2},
        /// with %2C, a URL-encoded comma, between them. For example, latitude "43.65" and longitude
        /// "-79.38" give location=43.65%2C-79.38. string.Format puts the coordinates in exactly as
        /// typed, without URL encoding.
        /// </summary>
        private const string URL = "https://roadify.io/nearby_trips.json?access_token={0}&location={1}%2C{2}";
        /// <summary>
        /// The RoadifyURL setting of App.config, in the same format, or URL where it is absent.
        /// </summary>
        private static readonly string RoadifyURL = ConfigurationManager.AppSettings["RoadifyURL"] ?? URL;
        #endregion

        #region PRIVATE VARIABLES
        /// <summary>
        /// FormMain_Load sets this while it writes saved values into controls, so the handlers that
        /// check it don't copy those values back. textBoxInstance_TextChanged and
        /// comboBoxContentGroup_SelectedIndexChanged do not check it.
        /// </summary>
        private bool ignoreEvents = false;
        /// <summary>
        /// Built in ToggleDBStatus when a connection test succeeds. Every HeartBeat call checks
        /// dbOK first, so it is used only after a successful test.
        /// </summary>
        private AgentStatus agentStatus;
        /// <summary>
        /// The hub of the selected content group, or null for "Global". A new topic row is inserted
        /// with this hub.
        /// </summary>
        private int? hubID = null;
        private bool enabled = false;
        /// <summary>
        /// True after the last connection test succeeded. Together with enabled it decides whether
        /// the countdown and Read Now are on.
        /// </summary>
        private bool dbOK = false;
        /// <summary>
        /// dbConn and dbCommand serve the feed run on its worker thread. The GUI pair serves the
        /// startup load, the retry timer, the Test button and the hub list, so the two sides never
        /// share a connection.
        /// </summary>
        private MySqlConnection dbConn;
        private MySqlConnection dbConnGUI;
        private MySqlCommand dbCommand;
        private MySqlCommand dbCommandGUI;
        /// <summary>
        /// The source ID under which ReadFeed filters and writes items. It is 0 until
        /// ToggleDBStatus looks it up, and 0 again if that lookup throws.
        /// </summary>
        private int dataSourceID;
        /// <summary>
        /// The locations ReadFeed requests, one for each saved grid row.
        /// radButtonSaveLocations_Click replaces the list rather than changing it.
        /// </summary>
        private List<Transit> listTransit = new List<Transit>();
        /// <summary>
        /// Maps each content group name shown in the combo box to its hub ID, with "Global" mapped
        /// to null.
        /// </summary>
        private Dictionary<string, int?> contentGroups = new Dictionary<string, int?>();
        #endregion

        #region PROPERTIES
        /// <summary>
        /// A SQL fragment appended to the WHERE clauses of ReadFeed's two SELECTs, such as " AND
        /// hubID=5" for hub 5 or " AND hubID IS NULL" for Global. It stays empty, adding no hub
        /// filter, until a content group is selected.
        /// </summary>
        private string _hubClause = string.Empty;
        /// <summary>
        /// Reads and writes go through locker because the UI thread sets the value and the feed
        /// worker reads it.
        /// </summary>
        private string hubClause
        {
            get { lock (locker) { return _hubClause; } }
            set { lock (locker) { _hubClause = value; } }
        }

        /// <summary>
        /// The saved content group name. ToggleDBStatus selects it in the combo box once the hub
        /// list loads, and falls back to "Global".
        /// </summary>
        private string contentGroup = "Global";
        private string _accessToken = string.Empty;
        /// <summary>
        /// Put into every request URL. The UI thread sets it from the text box and the feed worker
        /// reads it, so access takes the lock.
        /// </summary>
        private string accessToken
        {
            get { lock (locker) { return _accessToken; } }
            set { lock (locker) { _accessToken = value; } }
        }

        /// <summary>
        /// Used as the window title and as the prefix of every error log line.
        /// </summary>
        private string instanceName = string.Empty;
        private string originalInstanceName = string.Empty;
        private string _MySQLServer = "localhost";
        /// <summary>
        /// The connection settings are read by DBInit on the feed worker and by DBInitGUI on other
        /// workers while the UI thread writes them, so each access takes locker.
        /// </summary>
        private string MySQLServer
        {
            get { lock (locker) { return _MySQLServer; } }
            set { lock (locker) { _MySQLServer = value; } }
        }
        private string _MySQLUserid = "Updater";
        private string MySQLUserid
        {
            get { lock (locker) { return _MySQLUserid; } }
            set { lock (locker) { _MySQLUserid = value; } }
        }
        private string _MySQLPassword = "<password>";
        private string MySQLPassword
        {
            get { lock (locker) { return _MySQLPassword; } }
            set { lock (locker) { _MySQLPassword = value; } }
        }
        private static string _DatabaseName = "superticker";
        private string DatabaseName
        {
            get { lock (locker) { return _DatabaseName; } }
            set { lock (locker) { _DatabaseName = value; } }
        }
        /// <summary>
        /// Kept as text. It goes into the connection strings unchanged, and ToggleDBStatus parses
        /// it for AgentStatus.
        /// </summary>
        private string MySQLPort = "3306";
        /// <summary>
        /// The base address the Get DB Info button hands to FlowConnect.
        /// </summary>
        private string flowURL = "localhost/chameleon";

        /// <summary>
        /// Minutes between reads. The numeric box limits it to 1 through 1440.
        /// </summary>
        private int clockInterval = 1;
        /// <summary>
        /// The message of the last error in a run, or empty. The tick clears it before starting the
        /// worker, DoWork and ReadFeed overwrite it on each failure, and RunWorkerCompleted treats
        /// empty as success.
        /// </summary>
        private string errMsg = string.Empty;
        /// <summary>
        /// Seconds left until the next read. FormMain_Load resets it from clockInterval.
        /// </summary>
        private int _clockSeconds = 5 * 60;
        /// <summary>
        /// Setting it also shows the time as minutes and zero-padded seconds: 125 gives "2:05" and
        /// 60 gives "1:00". Because the setter writes to textBoxClock, it is only set from handlers
        /// that run on the UI thread.
        /// </summary>
        private int clockSeconds
        {
            get { return this._clockSeconds; }
            set
            {
                _clockSeconds = value;
                textBoxClock.Text = string.Format("{0}:{1:00}", _clockSeconds / 60, _clockSeconds % 60);
            }
        }

        /// <summary>
        /// Guards the string settings shared between the UI thread and the background workers.
        /// </summary>
        private readonly object locker = new object();
        #endregion

        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the fields into the controls, so values passed to Settings before the form loads
        /// appear on screen. The database check then runs on bgWorkerLoading, off the UI thread,
        /// and its completion handler sets the status.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            originalInstanceName = this.Text;

            // While this is set, the TextChanged and ValueChanged handlers for these boxes return
            // early, so filling the boxes doesn't write the values back.
            ignoreEvents = true;
            // Starts the countdown at the full interval; 1 minute gives 60 seconds, shown as
            // "1:00".
            clockSeconds = clockInterval * 60;
            numericUpDownDatafeedInterval.Value = clockInterval;

            textBoxAccessToken.Text = accessToken;
            textBoxMysqlServer.Text = MySQLServer;
            textBoxMysqlDatabase.Text = DatabaseName;
            textBoxMysqlUserid.Text = MySQLUserid;
            textBoxMysqlPassword.Text = MySQLPassword;
            ignoreEvents = false;

            // Empty objects, so the connection methods have something to work on before the first
            // init. DBInit and DBInitGUI replace the connections with configured ones and point
            // the commands at them.
            dbConn = new MySqlConnection();
            dbCommand = new MySqlCommand();
            dbConnGUI = new MySqlConnection();
            dbCommandGUI = new MySqlCommand();

            textBoxFlowURL.Text = flowURL;
            // Its completion handler calls ToggleDBStatus and ToggleEnabledStatus, which set the
            // status picture, the content groups and whether the countdown runs.
            bgWorkerLoading.RunWorkerAsync();
        }

        /// <summary>
        /// A final heartbeat marks the agent as stopped, but only when the database was reachable.
        /// The instance is saved to Globals.instances only while the whole application exits; a
        /// window closed by confirming deletion is left out.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (dbOK)
            {
                agentStatus.HeartBeat(false, "Application Closed", 0);
            }

            if (Globals.exit)
            {
                Globals.instances.Add(GetInstance());
            }
        }

        /// <summary>
        /// Takes a snapshot of the current settings, with the locations serialized by
        /// WriteLocations. Settings reads the same fields back.
        /// </summary>
        public Instance GetInstance()
        {
            return new Instance
            {
                name = instanceName,
                MySQLServer = MySQLServer,
                MySQLUserid = MySQLUserid,
                MySQLPassword = MySQLPassword,
                DatabaseName = DatabaseName,
                clockInterval = clockInterval,
                enabled = enabled,
                flowURL = flowURL,
                contentGroup = contentGroup,
                accessToken = accessToken,
                locations = WriteLocations()
            };
        }

        /// <summary>
        /// Loads a saved instance. FormMain_Load copies most of these fields into the controls. The
        /// name is written to the controls at once by the instance property, and ReadLocations adds
        /// the locations to the grid and listTransit at once.
        /// </summary>
        public void Settings(Instance instance)
        {
            this.instance = instance.name;
            MySQLServer = instance.MySQLServer;
            MySQLUserid = instance.MySQLUserid;
            MySQLPassword = instance.MySQLPassword;
            DatabaseName = instance.DatabaseName;
            clockInterval = instance.clockInterval;
            enabled = instance.enabled;
            flowURL = instance.flowURL;
            contentGroup = instance.contentGroup;
            accessToken = instance.accessToken;
            ReadLocations(instance.locations);
        }

        /// <summary>
        /// One assignment sets the name text box, the window title and instanceName. The text box's
        /// TextChanged handler then sets the same value again.
        /// </summary>
        public string instance
        {
        set
        {
                instanceName = textBoxInstance.Text = this.Text = value;
        }
        }

        #region LOCATIONS
        /// <summary>
        /// Joins the locations as topic|latitude|longitude entries separated by "~". Two locations
        /// ("A","1","2") and ("B","3","4") build "~A|1|2~B|3|4", and removing the leading "~" gives
        /// "A|1|2~B|3|4". An empty list gives an empty string.
        /// </summary>
        private string WriteLocations()
        {
            string result = string.Empty;
            foreach (Transit transit in listTransit)
            {
                result += "~" + transit.topic + "|" + transit.latitude + "|" + transit.longitude;
            }
            if (result.Length > 0)
            {
                result = result.Remove(0, 1);
            }
            return result;
        }

        /// <summary>
        /// Reverses WriteLocations and adds each entry to both the grid and listTransit. An entry
        /// that doesn't split into exactly three parts is skipped, so an empty string adds nothing.
        /// The format relies on no value containing "~" or "|".
        /// </summary>
        private void ReadLocations(string locations)
        {
            string[] entries = locations.Split('~');
            foreach (string entry in entries)
            {
                string[] parts = entry.Split('|');
                if (parts.Length == 3)
                {
                    gridLocations.Rows.Add(new object[] { parts[0], parts[1], parts[2] });
                    listTransit.Add(new Transit(parts[0], parts[1], parts[2]));
                }
            }
        }
        #endregion

        #region DATABASE
        /// <summary>
        /// Builds a new feed connection from the current settings on every run and points the
        /// reused dbCommand at it. Connect Timeout and Default Command Timeout are in seconds.
        /// </summary>
        private void DBInit()
        {
            string connString = string.Format("data source={0};user id={1};password={2};database={3};port={4};" +
                "Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4",
                MySQLServer, MySQLUserid, MySQLPassword, DatabaseName, MySQLPort);
            dbConn = new MySqlConnection(connString);
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Connection = dbConn;
        }

        /// <summary>
        /// Opens the feed connection unless it is already open. A failure is logged and returned as
        /// false instead of thrown.
        /// </summary>
        private bool DBConnect()
        {
            try
            {
                if (dbConn.State != ConnectionState.Open)
                {
                    dbConn.Open();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: Error connecting to the database: {1}", instanceName, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// An error while closing is logged and returned as false.
        /// </summary>
        public bool DBDisconnect()
        {
            try
            {
                dbConn.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: Error disconnecting to the database: {1}", instanceName, ex.Message));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Works like DBInit, for the GUI connection and command.
        /// </summary>
        private void DBInitGUI()
        {
            string connString = string.Format("data source={0};user id={1};password={2};database={3};port={4};" +
                "Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4",
                MySQLServer, MySQLUserid, MySQLPassword, DatabaseName, MySQLPort);
            dbConnGUI = new MySqlConnection(connString);
            dbCommandGUI.CommandType = CommandType.Text;
            dbCommandGUI.Connection = dbConnGUI;
        }

        /// <summary>
        /// Opens the GUI connection if needed. The workers that call it ignore the return value and
        /// check dbConnGUI.State in their completion handlers instead.
        /// </summary>
        private bool DBConnectGUI()
        {
            try
            {
                if (dbConnGUI.State != ConnectionState.Open)
                {
                    dbConnGUI.Open();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: Error connecting to the database: {1}", instanceName, ex.Message));
                return false;
            }
            return true;
        }

        public bool DBDisconnectGUI()
        {
            try
            {
                dbConnGUI.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: Error disconnecting to the database: {1}", instanceName, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Records whether the reader runs and shows pause (image 3) while it runs and play (image
        /// 0) while it is stopped. The heartbeat is sent as healthy in both cases, with the state
        /// in its message.
        /// </summary>
        private void ToggleEnabledStatus(bool ok)
        {
            enabled = ok;
            if (ok)
            {
                radButtonPlayPause.ImageIndex = 3;
                if (dbOK)
                {
                    agentStatus.HeartBeat(true, "Reader Active", clockInterval);
                }
            }
            else
            {
                radButtonPlayPause.ImageIndex = 0;
                if (dbOK)
                {
                    agentStatus.HeartBeat(true, "Reader Inactive", clockInterval);
                }
            }

            // The countdown and Read Now need both a working database and an enabled reader; if
            // either is missing, both stay off.
            timerDatafeed.Enabled = radButtonReadNow.Enabled = dbOK && enabled;
        }

        /// <summary>
        /// Applies the result of a connection test. On success it rebuilds AgentStatus, sends a
        /// heartbeat, looks up the source ID and reloads the content groups through dbCommandGUI.
        /// That means the GUI connection must still be open when this is called with true, and
        /// callers close it afterwards.
        /// </summary>
        private void ToggleDBStatus(bool ok)
        {
            dbOK = ok;
            if (ok)
            {
                // int.TryParse overwrites port even when it fails. "3306" gives 3306, but text
                // that isn't a number gives 0, not the 3306 set above.
                int port = 3306;
                int.TryParse(MySQLPort, out port);
                agentStatus = new AgentStatus(MySQLServer, port, DatabaseName, MySQLUserid, MySQLPassword);
                agentStatus.ModuleName = "Custom";
                pictureBoxDBStatus.Image = imageListStatus.Images[0];
                if (enabled)
                {
                    agentStatus.HeartBeat(true, "Reader Active", clockInterval);
                }
                else
                {
                    agentStatus.HeartBeat(true, "Reader Inactive", clockInterval);
                }

                // Reset first, so a failed lookup leaves 0 rather than an older ID.
                dataSourceID = 0;
                try
                {
                    SourceTracking source = new SourceTracking(dbConnGUI, "");
                    dataSourceID = source.GetSourceId("Roadify", "Roadify", SourceTracking.SourceType.OTHER, "https://www.roadify.com/");
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, ex.Message));
                }

                // Global is always the first choice and maps to a null hub. Hub names become
                // dictionary keys, so a name that appears twice in sr_users_hub makes Add throw.
                comboBoxContentGroup.Items.Clear();
                contentGroups.Clear();
                comboBoxContentGroup.Items.Add("Global");
                contentGroups.Add("Global", null);
                dbCommandGUI.CommandText = "SELECT ID, hub_name FROM sr_users_hub";
                MySqlDataReader rdr = dbCommandGUI.ExecuteReader();
                if (rdr.HasRows == true)
                {
                    while (rdr.Read() == true)
                    {
                        string name = rdr.GetString(1);
                        contentGroups.Add(name, rdr.GetInt32(0));
                        comboBoxContentGroup.Items.Add(name);
                    }
                }
                rdr.Close();
                // In a DropDownList combo box, setting Text selects the matching item and fires
                // SelectedIndexChanged, which sets hubID and hubClause. If the saved group no
                // longer exists, nothing is selected, so "Global" is selected instead.
                comboBoxContentGroup.Text = contentGroup;
                if (comboBoxContentGroup.SelectedIndex < 0)
                {
                    comboBoxContentGroup.Text = "Global";
                }
            }
            else
            {
                pictureBoxDBStatus.Image = imageListStatus.Images[1];
            }

            // The retry timer runs only while the database is down. Every 10 seconds its tick
            // starts another test.
            timerTestDatabase.Enabled = !dbOK;
            comboBoxContentGroup.Enabled = dbOK;
            timerDatafeed.Enabled = radButtonReadNow.Enabled = dbOK && enabled;
        }
        #endregion

        #region EVENTS
        /// <summary>
        /// Runs the test on the UI thread under a wait cursor. The text boxes are copied first, so
        /// the test uses what is on screen, including values filled in while events were ignored.
        /// ToggleDBStatus(true) runs before DBDisconnectGUI because it reads the hub list through
        /// the open connection.
        /// </summary>
        private void buttonTestDBConnect_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            MySQLServer = textBoxMysqlServer.Text;
            DatabaseName = textBoxMysqlDatabase.Text;
            MySQLUserid = textBoxMysqlUserid.Text;
            MySQLPassword = textBoxMysqlPassword.Text;

            DBInitGUI();
            if (!DBConnectGUI())
            {
                ToggleDBStatus(false);
                MessageBox.Show("Could not connect to database.");
            }
            else
            {
                ToggleDBStatus(true);
                MessageBox.Show("Successful connection to database.");
                DBDisconnectGUI();
            }
            Cursor = Cursors.Default;
        }
        #endregion

        #region CLOCK
        /// <summary>
        /// Runs once a second while the reader is enabled and the database is up. At zero the timer
        /// and both buttons are turned off before the worker starts, so no further tick or click
        /// can call RunWorkerAsync while the worker is busy, which would throw.
        /// </summary>
        private void timerDatafeed_Tick(object sender, EventArgs e)
        {
            clockSeconds--;
            if (clockSeconds == 0)
            {
                timerDatafeed.Stop();
                radButtonPlayPause.Enabled = radButtonReadNow.Enabled = false;
                errMsg = "Reading Feed";
                textBoxStatus.Text = string.Format("{0}  {1}", DateTime.Now.ToLongTimeString(), errMsg);
                // Cleared after it is shown, so the completion handler sees only errors raised
                // during this run.
                errMsg = string.Empty;
                bgWorkerDatafeed.RunWorkerAsync();
            }
        }
        #endregion

        #region FEED PROCESSING
        /// <summary>
        /// Runs on the UI thread after each feed run. It reports the outcome, sends a healthy or
        /// failed heartbeat and restarts the countdown at the full interval. The timer and buttons
        /// resume only if the database and the reader are both still on.
        /// </summary>
        private void backgroundWorkerDatafeed_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only the last error written during the run is reported here. Earlier ones are in the
            // error log. An exception that left the worker is that last error.
            if (e.Error != null)
            {
                errMsg = e.Error.Message;
            }
            if (errMsg.Length == 0)
            {
                errMsg = "Feed read successfully.";
                if (dbOK)
                {
                    agentStatus.HeartBeat(true, errMsg, clockInterval);
                }
            }
            else
            {
                if (dbOK)
                {
                    agentStatus.HeartBeat(false, errMsg, clockInterval);
                }
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, errMsg));
            }

            textBoxStatus.Text = string.Format("{0}  {1}", DateTime.Now.ToLongTimeString(), errMsg);

            clockSeconds = clockInterval * 60;
            if (dbOK && enabled)
            {
                timerDatafeed.Start();
                radButtonPlayPause.Enabled = radButtonReadNow.Enabled = true;
            }
        }

        /// <summary>
        /// Runs on the worker thread. The finally closes the connection even when ReadFeed throws,
        /// and the exception then reaches RunWorkerCompleted as e.Error.
        /// </summary>
        private void backgroundWorkerDatafeed_DoWork(object sender, DoWorkEventArgs e)
        {
            DBInit();
            // If connecting fails, the run ends here and errMsg reports the failure.
            if (!DBConnect())
            {
                errMsg = "Could not connect to database.";
                return;
            }

            try
            {
                ReadFeed();
            }
            finally
            {
                DBDisconnect();
            }
        }

        /// <summary>
        /// One configured location: the topic its items are stored under and the coordinates, as
        /// text, that go into the request.
        /// </summary>
        private class Transit
        {
            public string topic = string.Empty;
            public string latitude = string.Empty;
            public string longitude = string.Empty;

            public Transit(string topic, string latitude, string longitude)
            {
                this.topic = topic;
                this.latitude = latitude;
                this.longitude = longitude;
            }
        }

        /// <summary>
        /// One stop and route from the feed, with up to three directions and departure times. Its
        /// id is the stop id and the route id joined with a dash.
        /// </summary>
        private class Route
        {
            public string id = string.Empty;
            public string zone = string.Empty;
            public string stop = string.Empty;
            public string routeID = string.Empty;
            public string route = string.Empty;
            public string routeType = string.Empty;
            public string routeColour = string.Empty;
            public string routeTextColour = string.Empty;
            public string direction1 = string.Empty;
            public string direction2 = string.Empty;
            public string direction3 = string.Empty;
            public string departureTime1 = string.Empty;
            public string departureTime2 = string.Empty;
            public string departureTime3 = string.Empty;
        }

        /// <summary>
        /// A key and value stored in custom_tag. The first constructor builds tags from the feed,
        /// typed "text" unless another type is given. The second holds a stored tag with its row
        /// ID, which updates use.
        /// </summary>
        private class DTag
        {
            public int id = 0;
            public string k = string.Empty;
            public string v = string.Empty;
            public string t = "text";
            public DTag(string k, string v, string t = "text")
            {
                this.k = k;
                this.v = v;
                this.t = t;
            }
            public DTag(int id, string k, string v)
            {
                this.id = id;
                this.k = k;
                this.v = v;
            }
        }

        /// <summary>
        /// Syncs the stored items with the feed in three stages. It fetches routes for each
        /// location, loads the stored items and tags for this source and hub, then updates, inserts
        /// and deletes inside one transaction. Each stage catches its own errors, logs them and
        /// carries on, so later stages work with whatever the earlier ones gathered.
        /// </summary>
        private void ReadFeed()
        {
            Dictionary<string, List<Route>> dataTransit = new Dictionary<string, List<Route>>();
            HashSet<string> failedTopics = new HashSet<string>();
            foreach (Transit transit in listTransit)
            {
                // Topics are dictionary keys, so two locations with the same topic make this Add
                // throw outside the try below. The exception leaves ReadFeed and
                // RunWorkerCompleted reports it.
                dataTransit.Add(transit.topic, new List<Route>());
                // A failure for one location is logged and stored in errMsg, and the loop moves on
                // to the next location. That location keeps an empty route list and its stored
                // items. A response without "stops" or "routes" arrays also fails here.
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format(RoadifyURL, accessToken, transit.latitude, transit.longitude));
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    {
                        // The reader detects the encoding from a byte order mark and reads UTF-8
                        // when there is none.
                        string json = new StreamReader(stream, true).ReadToEnd();

                        JObject obj = JObject.Parse(json);
                        JArray stops = (JArray)obj["stops"];
                        foreach (JToken stop in stops)
                        {
                            JObject stopObj = (JObject)stop;
                            string id = (string)stopObj["id"];
                            string zone = (string)stopObj["zone"];
                            string name = (string)stopObj["name"];
                            JArray routes = (JArray)stopObj["routes"];
                            foreach (JToken route in routes)
                            {
                                JObject routeObj = (JObject)route;
                                string routeID = (string)routeObj["id"];
                                string routeName = (string)routeObj["name"];
                                string routeColour = (string)routeObj["color"];
                                string routeTextColour = (string)routeObj["colorText"];
                                string routeType = (string)routeObj["routeType"];
                                // Numeric route type codes become names. Any other value,
                                // including a missing one, is kept unchanged.
                                switch (routeType)
                                {
                                    case "0":
                                        {
                                            routeType = "streetcar";
                                        }
                                        break;
                                    case "1":
                                        {
                                            routeType = "subway";
                                        }
                                        break;
                                    case "2":
                                        {
                                            routeType = "rail";
                                        }
                                        break;
                                    case "3":
                                        {
                                            routeType = "bus";
                                        }
                                        break;
                                    case "4":
                                        {
                                            routeType = "ferry";
                                        }
                                        break;
                                    case "5":
                                        {
                                            routeType = "cable car";
                                        }
                                        break;
                                    case "6":
                                        {
                                            routeType = "gondola";
                                        }
                                        break;
                                    case "7":
                                        {
                                            routeType = "funicular";
                                        }
                                        break;
                                }
                                JArray trips = (JArray)routeObj["trips"];
                                // These are set once per route, not once per trip, so a slot
                                // filled by an earlier trip or by direction0 keeps its value
                                // unless a later list overwrites it. For example, a direction1
                                // list with one entry replaces only slot 1.
                                string direction1 = string.Empty;
                                string direction2 = string.Empty;
                                string direction3 = string.Empty;
                                string departureTime1 = string.Empty;
                                string departureTime2 = string.Empty;
                                string departureTime3 = string.Empty;
                                foreach (JToken trip in trips)
                                {
                                    JObject tripObj = (JObject)trip;
                                    if (tripObj["direction0"] != null)
                                    {
                                        JArray directions = (JArray)tripObj["direction0"];
                                        // Counts the entries read, and the loop stops after the
                                        // third. A list of five fills slots 1 to 3 with its first
                                        // three entries.
                                        int dcount = 1;
                                        foreach (JToken direction in directions)
                                        {
                                            JObject directionObj = (JObject)direction;
                                            switch (dcount)
                                            {
                                                case 1:
                                                    {
                                                        direction1 = (string)directionObj["direction"];
                                                        departureTime1 = (string)directionObj["depTime"];
                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        direction2 = (string)directionObj["direction"];
                                                        departureTime2 = (string)directionObj["depTime"];
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        direction3 = (string)directionObj["direction"];
                                                        departureTime3 = (string)directionObj["depTime"];
                                                    }
                                                    break;
                                            }
                                            dcount++;
                                            if (dcount > 3)
                                            {
                                                break;
                                            }
                                        }
                                        // The key is the stop id, a dash, then the route id. For
                                        // example, stop "1200" with route "7" gives "1200-7". It
                                        // is stored as datafeedChar, and later reads use it to
                                        // find the same item again, so a stop and route keep only
                                        // the first list found for them.
                                        Route add = new Route
                                        {
                                            id = id + "-" + routeID,
                                            zone = zone,
                                            stop = name,
                                            routeID = routeID,
                                            route = routeName,
                                            routeType = routeType,
                                            routeColour = routeColour,
                                            routeTextColour = routeTextColour,
                                            direction1 = direction1,
                                            direction2 = direction2,
                                            direction3 = direction3,
                                            departureTime1 = departureTime1,
                                            departureTime2 = departureTime2,
                                            departureTime3 = departureTime3
                                        };
                                        if (!dataTransit[transit.topic].Exists(r => r.id == add.id))
                                        {
                                            dataTransit[transit.topic].Add(add);
                                        }
                                    }
                                    // The second direction list is handled the same way. It builds
                                    // a Route with the same id as the block above, kept only when
                                    // that block or an earlier trip added none.
                                    if (tripObj["direction1"] != null)
                                    {
                                        JArray directions = (JArray)tripObj["direction1"];
                                        int dcount = 1;
                                        foreach (JToken direction in directions)
                                        {
                                            JObject directionObj = (JObject)direction;
                                            switch (dcount)
                                            {
                                                case 1:
                                                    {
                                                        direction1 = (string)directionObj["direction"];
                                                        departureTime1 = (string)directionObj["depTime"];
                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        direction2 = (string)directionObj["direction"];
                                                        departureTime2 = (string)directionObj["depTime"];
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        direction3 = (string)directionObj["direction"];
                                                        departureTime3 = (string)directionObj["depTime"];
                                                    }
                                                    break;
                                            }
                                            dcount++;
                                            if (dcount > 3)
                                            {
                                                break;
                                            }
                                        }
                                        Route add = new Route
                                        {
                                            id = id + "-" + routeID,
                                            zone = zone,
                                            stop = name,
                                            routeID = routeID,
                                            route = routeName,
                                            routeColour = routeColour,
                                            routeTextColour = routeTextColour,
                                            routeType = routeType,
                                            direction1 = direction1,
                                            direction2 = direction2,
                                            direction3 = direction3,
                                            departureTime1 = departureTime1,
                                            departureTime2 = departureTime2,
                                            departureTime3 = departureTime3
                                        };
                                        if (!dataTransit[transit.topic].Exists(r => r.id == add.id))
                                        {
                                            dataTransit[transit.topic].Add(add);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    failedTopics.Add(transit.topic);
                    errMsg = ex.Message;
                    ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, ex.Message));
                }
            }

            // existingTopics maps each topic ID to its stored items' datafeedChar keys and row
            // IDs; existingTopicsTopicIDs maps topic names to IDs. Rows with a null datafeedChar
            // are skipped, so this code never matches or deletes them.
            Dictionary<int, Dictionary<string, int>> existingTopics = new Dictionary<int, Dictionary<string, int>>();
            Dictionary<string, int> existingTopicsTopicIDs = new Dictionary<string, int>();
            try
            {
                dbCommand.CommandText = string.Format("SELECT C.ID, C.datafeedChar, T.ID, T.name " +
                    "FROM custom C JOIN custom_topic T ON C.topicID=T.ID " +
                    "WHERE C.sourceID={0}{1}", dataSourceID, hubClause);
                using (MySqlDataReader rdr = dbCommand.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        int customID = rdr.GetInt32(0);
                        if (!rdr.IsDBNull(1))
                        {
                            string datafeedChar = rdr.GetString(1);
                            int topicID = rdr.GetInt32(2);
                            string topicName = rdr.GetString(3);

                            if (!existingTopics.ContainsKey(topicID))
                            {
                                existingTopics.Add(topicID, new Dictionary<string, int>());
                            }
                            // Two stored items with the same key under one topic make this Add
                            // throw. The catch below then ends the load with the maps only partly
                            // filled.
                            existingTopics[topicID].Add(datafeedChar, customID);

                            if (!existingTopicsTopicIDs.ContainsKey(topicName))
                            {
                                existingTopicsTopicIDs.Add(topicName, topicID);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, ex.Message));
            }

            // Maps each stored item's row ID to its tags by key, keeping each tag's row ID and
            // value for the comparison below.
            Dictionary<int, Dictionary<string, DTag>> existingTags = new Dictionary<int, Dictionary<string, DTag>>();
            try
            {
                dbCommand.CommandText = string.Format("SELECT TAG.ID, TAG.`key`, TAG.`value`, TAG.customID " +
                    "FROM custom_tag TAG JOIN custom C ON TAG.customID=C.ID JOIN custom_topic T ON C.topicID=T.ID " +
                    "WHERE C.sourceID={0}{1}", dataSourceID, hubClause);
                using (MySqlDataReader rdr = dbCommand.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        int tagID = rdr.GetInt32(0);
                        string tagKey = rdr.GetString(1);
                        string tagValue = rdr.GetString(2);
                        int customID = rdr.GetInt32(3);

                        if (!existingTags.ContainsKey(customID))
                        {
                            existingTags.Add(customID, new Dictionary<string, DTag>());
                        }

                        // Two tags with the same key on one item make this Add throw, and the
                        // catch below ends the load there.
                        existingTags[customID].Add(tagKey, new DTag(tagID, tagKey, tagValue));
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, ex.Message));
            }

            // All the writes below come before the single Commit at the end. Errors in single
            // steps are caught, so Commit is still reached after them.
            using (MySqlTransaction trans = dbConn.BeginTransaction())
            {
                foreach (KeyValuePair<string, List<Route>> transitFeed in dataTransit)
                {
                    // Stays 0 when the topic is neither found nor created; TryGetValue also sets 0
                    // on a miss. The items of such a topic are skipped.
                    int topicID = 0;
                    try
                    {
                        // A topic name not found among the stored items is created, under the
                        // selected hub unless the group is Global. Its new ID is remembered for
                        // the rest of the run.
                        if (!existingTopicsTopicIDs.TryGetValue(transitFeed.Key, out topicID))
                        {
                            if (!hubID.HasValue)
                            {
                                dbCommand.CommandText = string.Format("INSERT INTO custom_topic (name, broadcastName) VALUES ('{0}', '{0}')",
                                   MySqlHelper.EscapeString(transitFeed.Key));
                            }
                            else
                            {
                                dbCommand.CommandText = string.Format("INSERT INTO custom_topic (name, broadcastName, hubID) VALUES ('{0}', '{0}', {1})",
                                   MySqlHelper.EscapeString(transitFeed.Key), hubID);
                            }
                            dbCommand.ExecuteNonQuery();
                            // LastInsertedId is the auto-increment ID of the insert just run.
                            topicID = (int)dbCommand.LastInsertedId;
                            existingTopicsTopicIDs.Add(transitFeed.Key, topicID);
                        }
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, ex.Message));
                    }

                    // The items of a location whose request failed are kept: taken out of
                    // existingTopics, they are not deleted below.
                    if (failedTopics.Contains(transitFeed.Key))
                    {
                        // This must happen before the route loop. The failed location's route list
                        // is empty, so nothing else touches its stored items.
                        existingTopics.Remove(topicID);
                    }

                    if (topicID != 0)
                    {
                        foreach (Route routeFeed in transitFeed.Value)
                        {
                            try
                            {
                                List<DTag> feedTags = new List<DTag>();
                                feedTags.Add(new DTag("zone", routeFeed.zone));
                                feedTags.Add(new DTag("stop", routeFeed.stop));
                                feedTags.Add(new DTag("routeID", routeFeed.routeID));
                                feedTags.Add(new DTag("route", routeFeed.route));
                                feedTags.Add(new DTag("routeColour", routeFeed.routeColour));
                                feedTags.Add(new DTag("routeTextColour", routeFeed.routeTextColour));
                                feedTags.Add(new DTag("routeType", routeFeed.routeType));
                                feedTags.Add(new DTag("direction1", routeFeed.direction1));
                                feedTags.Add(new DTag("departureTime1", routeFeed.departureTime1));
                                feedTags.Add(new DTag("direction2", routeFeed.direction2));
                                feedTags.Add(new DTag("departureTime2", routeFeed.departureTime2));
                                feedTags.Add(new DTag("direction3", routeFeed.direction3));
                                feedTags.Add(new DTag("departureTime3", routeFeed.departureTime3));

                                // A topic with stored items has each route matched by its
                                // stop-route key: a match updates changed tags, and no match
                                // inserts a new item. A topic with no stored items has every route
                                // inserted.
                                if (existingTopics.ContainsKey(topicID))
                                {
                                    int customID = 0;
                                    if (existingTopics[topicID].TryGetValue(routeFeed.id, out customID))
                                    {
                                        // Only tags whose stored value differs are updated. Keys
                                        // missing from the stored set, or an item with no stored
                                        // tags, get none added.
                                        foreach (DTag tag in feedTags)
                                        {
                                            if (existingTags.ContainsKey(customID) && existingTags[customID].ContainsKey(tag.k) && existingTags[customID][tag.k].v != tag.v)
                                            {
                                                dbCommand.CommandText = string.Format("UPDATE custom_tag SET `value`='{0}' WHERE ID={1}",
                                                    MySqlHelper.EscapeString(tag.v), existingTags[customID][tag.k].id);
                                                dbCommand.ExecuteNonQuery();
                                            }
                                        }
                                        // Marks the item as still in the feed, so the delete pass
                                        // below leaves it alone.
                                        existingTopics[topicID].Remove(routeFeed.id);
                                    }
                                    else
                                    {
                                        // output is set to 1, and datafeedChar holds the
                                        // stop-route key that the next run matches on.
                                        dbCommand.CommandText = string.Format("INSERT INTO custom (topicID, output, datafeedChar, sourceID) " +
                                            "VALUES({0}, 1, '{1}', {2})",
                                            topicID, MySqlHelper.EscapeString(routeFeed.id), dataSourceID);
                                        dbCommand.ExecuteNonQuery();
                                        customID = (int)dbCommand.LastInsertedId;
                                        foreach (DTag tag in feedTags)
                                        {
                                            // The key and type come from the fixed names above;
                                            // only the value comes from the feed, and it is
                                            // escaped.
                                            dbCommand.CommandText = string.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) " +
                                                "VALUES ({0}, '{1}', '{2}', '{3}')",
                                                customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                            dbCommand.ExecuteNonQuery();
                                        }
                                    }
                                }
                                else
                                {
                                    // The same insert as above, for a topic that has no stored
                                    // items.
                                    dbCommand.CommandText = string.Format("INSERT INTO custom (topicID, output, datafeedChar, sourceID) " +
                                        "VALUES({0}, 1, '{1}', {2})",
                                        topicID, MySqlHelper.EscapeString(routeFeed.id), dataSourceID);
                                    dbCommand.ExecuteNonQuery();
                                    int customID = (int)dbCommand.LastInsertedId;
                                    foreach (DTag tag in feedTags)
                                    {
                                        dbCommand.CommandText = string.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) " +
                                            "VALUES ({0}, '{1}', '{2}', '{3}')",
                                            customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                errMsg = ex.Message;
                                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, ex.Message));
                            }
                        }
                    }
                }

                // Items still in existingTopics did not appear in this read's feed for their
                // topic, so they are deleted. Those of a location whose request failed were taken
                // out above.
                try
                {
                    // Only custom rows are deleted here; this code deletes no custom_tag rows.
                    foreach (int topicID in existingTopics.Keys)
                    {
                        foreach (int customID in existingTopics[topicID].Values)
                        {
                            dbCommand.CommandText = string.Format("DELETE FROM custom WHERE ID={0}", customID);
                            dbCommand.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, ex.Message));
                }

                try
                {
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: {1}", instanceName, ex.Message));
                }
            }
        }

        /// <summary>
        /// Setting one second and calling the tick directly makes the decrement reach zero at once,
        /// so the read starts through the same path the timer uses. The button is enabled only
        /// while the countdown runs.
        /// </summary>
        private void buttonReadNow_Click(object sender, EventArgs e)
        {
            clockSeconds = 1;
            timerDatafeed_Tick(null, null);
        }

        #endregion

        #region GUI
        /// <summary>
        /// Connects off the UI thread. The completion handler reads the result from the connection
        /// state.
        /// </summary>
        private void bgWorkerLoading_DoWork(object sender, DoWorkEventArgs e)
        {
            DBInitGUI();
            DBConnectGUI();
        }

        /// <summary>
        /// ToggleDBStatus(true) is called before the disconnect because it loads the hub list
        /// through the open GUI connection. ToggleEnabledStatus then applies the saved enabled
        /// flag, which sets the button image and the countdown.
        /// </summary>
        private void bgWorkerLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (dbConnGUI.State == ConnectionState.Open)
            {
                ToggleDBStatus(true);
                DBDisconnectGUI();
            }
            else
            {
                ToggleDBStatus(false);
            }
            ToggleEnabledStatus(enabled);
        }

        /// <summary>
        /// Changing the interval restarts the countdown at the full new value; 5 minutes gives 300
        /// seconds, shown as "5:00".
        /// </summary>
        private void numericUpDownDatafeedInterval_ValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) { return; }
            clockInterval = (int)numericUpDownDatafeedInterval.Value;
            clockSeconds = clockInterval * 60;
        }

        /// <summary>
        /// Keeps the title, and the name used in logs and saved instances, in step with the box.
        /// </summary>
        private void textBoxInstance_TextChanged(object sender, EventArgs e)
        {
            this.Text = instanceName = textBoxInstance.Text;
        }

        /// <summary>
        /// Fills the server and database boxes from the Flow preferences DBLocation and DBName,
        /// then clicks Test, which copies the boxes into the settings and connects. Both values
        /// must be non-empty.
        /// </summary>
        private void radButtonGetDBInfo_Click(object sender, EventArgs e)
        {
            if (textBoxFlowURL.Text.Length == 0)
            {
                MessageBox.Show("Please enter a Flow URL");
                return;
            }
            flowURL = textBoxFlowURL.Text;
            FlowConnect flow = new FlowConnect(flowURL);
            if (flow != null)
            {
                ICollection<FlowPreferenceItem> preferences = flow.GetPreferences();
                string dbLocation = preferences.GetValue("DBLocation");
                string dbName = preferences.GetValue("DBName");
                if (dbLocation.Length > 0 && dbName.Length > 0)
                {
                    textBoxMysqlServer.Text = dbLocation;
                    textBoxMysqlDatabase.Text = dbName;
                    radButtonTestDBConnect.PerformClick();
                }
                else
                {
                    MessageBox.Show("Couldn't get attributes from that url");
                }
            }
            else
            {
                MessageBox.Show("Couldn't get attributes from that url");
            }
        }

        /// <summary>
        /// Resolves the chosen group to its hub and builds the clause that ReadFeed appends.
        /// TryGetValue leaves hubID null for a name not in the map, which gives Global's clause.
        /// Hub 12 gives " AND hubID=12".
        /// </summary>
        private void comboBoxContentGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            contentGroup = comboBoxContentGroup.Text;
            contentGroups.TryGetValue(contentGroup, out hubID);
            if (hubID.HasValue)
            {
                hubClause = string.Format(" AND hubID={0}", hubID);
            }
            else
            {
                hubClause = " AND hubID IS NULL";
            }
        }

        /// <summary>
        /// This handler and the next three keep the settings in step with typing, except while
        /// FormMain_Load fills the boxes.
        /// </summary>
        private void textBoxMysqlServer_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) { return; }
            MySQLServer = textBoxMysqlServer.Text;
        }

        private void textBoxMysqlDatabase_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) { return; }
            DatabaseName = textBoxMysqlDatabase.Text;
        }

        private void textBoxMysqlUserid_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) { return; }
            MySQLUserid = textBoxMysqlUserid.Text;
        }

        private void textBoxMysqlPassword_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) { return; }
            MySQLPassword = textBoxMysqlPassword.Text;
        }

        /// <summary>
        /// Skips a tick while a test is still running, since a connect can take up to its 30-second
        /// timeout, longer than the 10-second interval.
        /// </summary>
        private void timerTestDatabase_Tick(object sender, EventArgs e)
        {
            if (!bgWorkerTestDatabase.IsBusy)
            {
                bgWorkerTestDatabase.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Like bgWorkerLoading_DoWork, it connects off the UI thread and leaves the result in the
        /// connection state.
        /// </summary>
        private void bgWorkerTestDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            DBInitGUI();
            DBConnectGUI();
        }

        /// <summary>
        /// Only success changes anything: ToggleDBStatus(true) stops this retry timer and restarts
        /// the countdown if the reader is enabled. On failure the status stays down and the timer
        /// tries again.
        /// </summary>
        private void bgWorkerTestDatabase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (dbConnGUI.State == ConnectionState.Open)
            {
                ToggleDBStatus(true);
                DBDisconnectGUI();
            }
        }

        private void textBoxAccessToken_TextChanged(object sender, EventArgs e)
        {
            if (!ignoreEvents)
            {
                accessToken = textBoxAccessToken.Text;
            }
        }

        /// <summary>
        /// EndEdit commits any cell still being edited, so its value is read below.
        /// </summary>
        private void radButtonSaveLocations_Click(object sender, EventArgs e)
        {
            gridLocations.EndEdit();
            // The list is rebuilt from the grid. Rows with any empty or missing cell, including
            // the grid's blank new row, are left out. Changes apply from the next read: the list
            // is a new one, so a read under way keeps enumerating the old one.
            listTransit = new List<Transit>();
            for (int row = 0; row < gridLocations.Rows.Count; row++)
            {
                if (gridLocations[0, row].Value != null && gridLocations[1, row].Value != null && gridLocations[2, row].Value != null)
                {
                    string topic = gridLocations[0, row].Value.ToString().Trim();
                    string latitude = gridLocations[1, row].Value.ToString().Trim();
                    string longitude = gridLocations[2, row].Value.ToString().Trim();
                    if (topic.Length > 0 && latitude.Length > 0 && longitude.Length > 0)
                    { 
                        listTransit.Add(new Transit(topic, latitude, longitude));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Unless the whole application is exiting, closing a window deletes its instance, so Yes
        /// is needed; No cancels the close.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(Globals.exit)
            {
                return;
            }
            if (MessageBox.Show("Are you sure you want to delete this instance?", "Delete Instance", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Switches the reader between running and stopped through ToggleEnabledStatus, which also
        /// sets the icon, the heartbeat and the countdown.
        /// </summary>
        private void radButtonPlayPause_Click(object sender, EventArgs e)
        {
            ToggleEnabledStatus(!enabled);
        }
    }
}
