/*
 * End-to-end tests of the reader window. Each test body runs through Ui.Run on one shared forms
 * thread and starts by emptying the test database with Db.Reset. It then opens FormMain windows,
 * drives their private controls by field name, and checks three things: the window, the captured
 * message-box texts and the database tables. The local server that Ui starts answers both the feed
 * and the Flow requests. The tests share the database and Globals, so they run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using ReaderUtils;
using Xunit;

namespace dummyReader.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// Each location string is name|latitude|longitude, the same form the grid saves.
        /// TestInstance joins several with tildes, and each name becomes the name of that
        /// location's topic.
        /// </summary>
        private const string Downtown = "Downtown|40.7071|-74.0111";
        private const string Midtown = "Midtown|40.765|-73.976";

        /// <summary>
        /// A saved instance with correct settings connects as its window opens, lists Global before
        /// the hubs, sends an active heartbeat and registers its data source once.
        /// </summary>
        [Fact]
        public void SavedInstanceConnectsWhenOpened()
        {
            Ui.Run(() =>
            {
                // Two hub rows give the content-group box entries to list after Global.
                Db.Reset("Hub A", "Hub B");
                FormMain form = Ui.Open(Ui.TestInstance());

                // Open has already waited for the first connection attempt, so the status picture
                // is settled here.
                Assert.True(Ui.Connected(form));
                Assert.Equal(new[] { "Global", "Hub A", "Hub B" }, Ui.Get<ComboBox>(form, "comboBoxContentGroup").Items.Cast<string>());
                // The heartbeat row is keyed by module and machine, so with one machine this finds
                // the module's single row.
                Assert.Equal("Reader Active", Db.Scalar("SELECT message FROM agent_status WHERE module='Custom'"));
                // A second registration of the same source would leave two rows with one name, so
                // the count checks that the lookup found or inserted exactly one.
                Assert.Equal(1, Db.Count("SELECT COUNT(*) FROM data_source WHERE name='Roadify'"));
            });
        }

        /// <summary>
        /// Round trip through instances.xml: one instance filled in by hand, another deleted after
        /// a prompt, the file written at exit and read back at start.
        /// </summary>
        [Fact]
        public void InstancesAreSavedAtExitAndReopenedAtStart()
        {
            Ui.Run(() =>
            {
                Db.Reset();
                // A file left by an earlier test would reopen its instances and break the Single
                // calls below.
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "instances.xml"));
                FormInstances main = new FormInstances();
                main.Show();
                // The first menu item is New Instance, which opens a blank FormMain.
                main.MainMenuStrip.Items[0].PerformClick();
                FormMain form = Application.OpenForms.OfType<FormMain>().Single();
                Ui.WaitLoaded(form);
                // The window title follows the instance-name box.
                Ui.Type(form, "textBoxInstance", "Harbour");
                Assert.Equal("Harbour", form.Text);
                Ui.Type(form, "textBoxMysqlPassword", Ui.Password);
                Ui.Type(form, "textBoxMysqlDatabase", Ui.Database);
                Ui.Type(form, "textBoxAccessToken", Ui.Token);
                DataGridView grid = Ui.Get<DataGridView>(form, "gridLocations");
                // Grid columns are name, latitude and longitude. The row without a latitude is
                // dropped when saving, as the saved locations string checked at the end shows.
                grid.Rows.Add("Wall St", "40.7068", "-74.0111");
                grid.Rows.Add("No latitude", "", "-74.0111");
                Ui.Click(form, "radButtonSaveLocations");

                // A second instance closed by the user is deleted, after a prompt.
                main.MainMenuStrip.Items[0].PerformClick();
                // Filtering out the first window leaves the one the second click opened.
                FormMain deleted = Application.OpenForms.OfType<FormMain>().Single(f => f != form);
                Ui.WaitLoaded(deleted);
                // While Globals.exit is false, closing asks first. The timer in Ui answers with
                // the first button, so the instance is deleted and its window disposed.
                deleted.Close();
                Assert.Contains("Are you sure you want to delete this instance?", Ui.Messages);
                Assert.True(deleted.IsDisposed);

                // Closing the main window sets Globals.exit and closes each FormMain so it adds
                // its settings back. It then writes instances.xml.
                main.Close();
                Assert.Empty(Application.OpenForms.OfType<FormMain>());

                // The closing handler left exit set. Clearing it gives the reopened window the
                // state a fresh start would have.
                Globals.exit = false;
                // Load reads instances.xml and opens one window per saved instance. Only Harbour
                // was saved, so Single finds that one.
                new FormInstances().Show();
                FormMain reopened = Application.OpenForms.OfType<FormMain>().Single();
                Ui.WaitLoaded(reopened);
                Assert.Equal("Harbour", reopened.Text);
                // A connection proves that the password and database typed earlier were saved
                // along with the name.
                Assert.True(Ui.Connected(reopened));
                // GetInstance reads the settings back from the reopened window, so the token and
                // locations are checked as loaded from the file.
                Instance saved = reopened.GetInstance();
                Assert.Equal(Ui.Token, saved.accessToken);
                Assert.Equal("Wall St|40.7068|-74.0111", saved.locations);
            });
        }

        /// <summary>
        /// A wrong password fails the manual test and disables the content group. Once the right
        /// one is typed, the retry timer reconnects by itself and stops.
        /// </summary>
        [Fact]
        public void ConnectionTestFailsOnWrongPasswordAndRetriesUntilItIsRight()
        {
            Ui.Run(() =>
            {
                Db.Reset("Hub A");
                FormMain form = Ui.Open(Ui.TestInstance());
                Ui.Type(form, "textBoxMysqlPassword", "wrong");
                Ui.Click(form, "radButtonTestDBConnect");
                // The test button reports through a message box, whose text Ui records.
                Assert.Equal("Could not connect to database.", Ui.Messages.Last());
                Assert.False(Ui.Connected(form));
                // The content-group box stays disabled while there is no connection.
                Assert.False(Ui.Get<ComboBox>(form, "comboBoxContentGroup").Enabled);

                Ui.Type(form, "textBoxMysqlPassword", Ui.Password);
                // There is no click here: WaitFor pumps messages, so timerTestDatabase can fire
                // and retry with the new password.
                Ui.WaitFor(() => Ui.Connected(form));
                Assert.False(Ui.Get<Timer>(form, "timerTestDatabase").Enabled);
                Assert.True(Ui.Get<ComboBox>(form, "comboBoxContentGroup").Enabled);
            });
        }

        /// <summary>
        /// Get DB Info fills the server and database boxes from the Flow preferences served from
        /// flow-test.json, then tests the connection.
        /// </summary>
        [Fact]
        public void FlowUrlFillsTheDatabaseAndTestsIt()
        {
            Ui.Run(() =>
            {
                Db.Reset();
                Instance instance = Ui.TestInstance();
                instance.MySQLServer = "127.0.0.1";
                instance.DatabaseName = "missing";
                FormMain form = Ui.Open(instance);
                Assert.False(Ui.Connected(form));

                Ui.Click(form, "radButtonGetDBInfo");
                Assert.Equal("localhost", Ui.Get<TextBox>(form, "textBoxMysqlServer").Text);
                Assert.Equal(Ui.Database, Ui.Get<TextBox>(form, "textBoxMysqlDatabase").Text);
                Assert.Equal("Successful connection to database.", Ui.Messages.Last());
                Assert.True(Ui.Connected(form));
            });
        }

        /// <summary>
        /// An empty Flow URL is refused before any request. A URL that yields no preferences gets
        /// its own message and leaves the server box unchanged.
        /// </summary>
        [Fact]
        public void FlowUrlThatIsEmptyOrGivesNothingLeavesTheBoxes()
        {
            Ui.Run(() =>
            {
                Db.Reset();
                Instance instance = Ui.TestInstance();
                instance.MySQLServer = "127.0.0.1";
                FormMain form = Ui.Open(instance);

                Ui.Type(form, "textBoxFlowURL", "");
                Ui.Click(form, "radButtonGetDBInfo");
                Assert.Equal("Please enter a Flow URL", Ui.Messages.Last());

                // Port 1 is expected to give no preferences, which FlowConnect returns as an empty
                // list rather than an error.
                Ui.Type(form, "textBoxFlowURL", "127.0.0.1:1/chameleon");
                Ui.Click(form, "radButtonGetDBInfo");
                Assert.Equal("Couldn't get attributes from that url", Ui.Messages.Last());
                // The server box keeps the instance's value, since there was nothing to copy in.
                Assert.Equal("127.0.0.1", Ui.Get<TextBox>(form, "textBoxMysqlServer").Text);
            });
        }

        /// <summary>
        /// A named content group puts the hub's ID on the topics it creates. Global then makes its
        /// own topic with no hub instead of reusing the hub's.
        /// </summary>
        [Fact]
        public void ContentGroupGivesNewTopicsItsHub()
        {
            Ui.Run(() =>
            {
                Db.Reset("Hub A");
                Instance instance = Ui.TestInstance(Downtown);
                instance.contentGroup = "Hub A";
                FormMain form = Ui.Open(instance);
                // One read of the Downtown location creates its topic and items.
                Ui.ReadNow(form);
                // Only one hub and one topic exist at this point, so each scalar reads a single
                // row.
                Assert.Equal(Db.Scalar("SELECT ID FROM sr_users_hub"), Db.Scalar("SELECT hubID FROM custom_topic"));

                // Global reads only the topics with no hub, so it makes its own and leaves the hub's.
                Ui.Get<ComboBox>(form, "comboBoxContentGroup").SelectedItem = "Global";
                Ui.ReadNow(form);
                // Three items under each of the two topics give six in all.
                Assert.Equal(1, Db.Count("SELECT COUNT(*) FROM custom_topic WHERE hubID IS NULL"));
                Assert.Equal(6, Db.Count("SELECT COUNT(*) FROM custom"));
            });
        }

        /// <summary>
        /// Play and pause switch the datafeed timer and the heartbeat message, and a new interval
        /// resets the clock to whole minutes.
        /// </summary>
        [Fact]
        public void PlayPauseSwitchesTheReaderAndIntervalRestartsTheCountdown()
        {
            Ui.Run(() =>
            {
                Db.Reset();
                Instance instance = Ui.TestInstance();
                // With enabled false the reader opens paused: image 0 and the timer off.
                instance.enabled = false;
                FormMain form = Ui.Open(instance);
                Button play = Ui.Get<Button>(form, "radButtonPlayPause");
                Assert.Equal(0, play.ImageIndex);
                Assert.False(Ui.Get<Timer>(form, "timerDatafeed").Enabled);

                Ui.Click(form, "radButtonPlayPause");
                // Image 3 marks the running state.
                Assert.Equal(3, play.ImageIndex);
                Assert.True(Ui.Get<Timer>(form, "timerDatafeed").Enabled);
                Assert.Equal("Reader Active", Db.Scalar("SELECT message FROM agent_status"));

                Ui.Click(form, "radButtonPlayPause");
                Assert.Equal(0, play.ImageIndex);
                Assert.Equal("Reader Inactive", Db.Scalar("SELECT message FROM agent_status"));

                // Setting the interval to 3 restarts the countdown at 3:00 at once, without a
                // read.
                Ui.Get<NumericUpDown>(form, "numericUpDownDatafeedInterval").Value = 3;
                Assert.Equal("3:00", Ui.Get<TextBox>(form, "textBoxClock").Text);
            });
        }

        /// <summary>
        /// A read turns each location's nearby departures into items and tags. A second read
        /// updates tags in place, and a location with no stops loses its items.
        /// </summary>
        [Fact]
        public void ReadNowStoresUpdatesAndDropsItems()
        {
            Ui.Run(() =>
            {
                Db.Reset();
                // Downtown and Midtown become two topics.
                FormMain form = Ui.Open(Ui.TestInstance(Downtown, Midtown));
                Ui.ReadNow(form);
                // EndsWith lets the status box hold text before the latest status.
                Assert.EndsWith("Feed read successfully.", Ui.Get<TextBox>(form, "textBoxStatus").Text);
                // After a read the countdown starts over at TestInstance's one-minute interval.
                Assert.Equal("1:00", Ui.Get<TextBox>(form, "textBoxClock").Text);
                foreach (string topic in new[] { "Downtown", "Midtown" })
                {
                    Assert.Equal(3, Db.Count("SELECT COUNT(*) FROM custom C JOIN custom_topic T ON C.topicID=T.ID WHERE T.name=@topic",
                        new MySqlParameter("@topic", topic)));
                }
                // Six items with 13 tags each.
                Assert.Equal(6 * 13, Db.Count("SELECT COUNT(*) FROM custom_tag"));
                Assert.Equal("subway", Db.Scalar("SELECT TAG.`value` FROM custom_tag TAG JOIN custom C ON TAG.customID=C.ID " +
                    "WHERE C.datafeedChar='R1-4' AND TAG.`key`='routeType'"));
                // Route 4 at Wall St gives both direction lists; its one item keeps the first.
                Assert.Equal("Woodlawn,Woodlawn,Woodlawn", Db.Scalar("SELECT GROUP_CONCAT(TAG.`value` ORDER BY TAG.ID) FROM custom_tag TAG " +
                    "JOIN custom C ON TAG.customID=C.ID WHERE C.datafeedChar='R1-4' AND TAG.`key` LIKE 'direction%'"));

                // A later read updates the departure tags that changed, in place.
                Db.Exec("UPDATE custom_tag SET `value`='stale' WHERE `key`='departureTime1'");
                // The concatenated IDs fingerprint the tag rows. Deleting and reinserting would
                // give new auto-increment IDs and change this string.
                object tagIDs = Db.Scalar("SELECT GROUP_CONCAT(ID ORDER BY ID) FROM custom_tag");
                Ui.ReadNow(form);
                Assert.Equal(0, Db.Count("SELECT COUNT(*) FROM custom_tag WHERE `value`='stale'"));
                Assert.Equal(tagIDs, Db.Scalar("SELECT GROUP_CONCAT(ID ORDER BY ID) FROM custom_tag"));

                // A location moved away from its stops loses its items and their tags.
                DataGridView grid = Ui.Get<DataGridView>(form, "gridLocations");
                // Row 1 is Midtown, since TestInstance listed it second. Columns 1 and 2 are its
                // latitude and longitude, both set to 0.
                grid[1, 1].Value = grid[2, 1].Value = "0";
                Ui.Click(form, "radButtonSaveLocations");
                Ui.ReadNow(form);
                // Only Downtown's three items and their 39 tags remain.
                Assert.Equal(3, Db.Count("SELECT COUNT(*) FROM custom"));
                Assert.Equal(3 * 13, Db.Count("SELECT COUNT(*) FROM custom_tag"));
            });
        }

        /// <summary>
        /// Three failures each mark the heartbeat as not ok: a refused token, a database that
        /// rejects the password, and two locations sharing a name.
        /// </summary>
        [Fact]
        public void FailedReadsAreReportedAndLoggedAndKeepTheItems()
        {
            Ui.Run(() =>
            {
                Db.Reset();
                FormMain form = Ui.Open(Ui.TestInstance(Downtown));
                Ui.ReadNow(form);
                // The local server answers a wrong token with 401. The read reports this in the
                // status box, sends it in the heartbeat and writes it to ErrorLog.txt.
                Ui.Type(form, "textBoxAccessToken", "wrong-token");
                Ui.ReadNow(form);
                Assert.Contains("(401) Unauthorized", Ui.Get<TextBox>(form, "textBoxStatus").Text);
                // There is one agent_status row, so this reads its ok flag, and 0 means not ok.
                Assert.Equal(0, Db.Count("SELECT ok FROM agent_status"));
                Assert.Contains("(401) Unauthorized", (string)Db.Scalar("SELECT message FROM agent_status"));
                Assert.Contains("(401) Unauthorized", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt")));
                // The items from the first read survive the failed one.
                Assert.Equal(3, Db.Count("SELECT COUNT(*) FROM custom"));

                // A database that is down when the read starts.
                Ui.Type(form, "textBoxAccessToken", Ui.Token);
                // Db connects with the right password, so the test can still read agent_status.
                Ui.Type(form, "textBoxMysqlPassword", "wrong");
                Ui.ReadNow(form);
                Assert.EndsWith("Could not connect to database.", Ui.Get<TextBox>(form, "textBoxStatus").Text);
                Assert.Equal(0, Db.Count("SELECT ok FROM agent_status"));

                // Two locations with one topic stop the read.
                Ui.Type(form, "textBoxMysqlPassword", Ui.Password);
                // A second row named Downtown at other coordinates puts two locations under one
                // topic name, and the read stops with an error containing "same key".
                Ui.Get<DataGridView>(form, "gridLocations").Rows.Add("Downtown", "40.765", "-73.976");
                Ui.Click(form, "radButtonSaveLocations");
                Ui.ReadNow(form);
                Assert.Contains("same key", Ui.Get<TextBox>(form, "textBoxStatus").Text);
                Assert.Equal(0, Db.Count("SELECT ok FROM agent_status"));
            });
        }
    }
}
