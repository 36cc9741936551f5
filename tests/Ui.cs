/*
 * Test harness for the reader tests. One STA thread runs queued test bodies under a message loop;
 * Run hands each body to it and waits. Helpers reach FormMain's private fields by reflection to
 * type, click and wait. A timer on that thread answers message boxes and records their texts. Db
 * reads and writes the test database over connections of its own, apart from the forms'
 * connections. The static constructor starts the local server before any test runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using ReaderUtils;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace dummyReader.Tests
{
    /// <summary>
    /// Runs a test's forms on a thread of their own with a WinForms message loop, answers each
    /// message box with its first button (OK or Yes), and reaches the forms' private members.
    /// The Roadify and Flow stand-in listens on port 18089, as the tests' App.config names it.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Token is what the reads send as access_token, and the tests expect the local server to
        /// accept it. Password comes from UPDATER_PASSWORD and is empty when that is unset.
        /// </summary>
        public const string Database = "superticker_test";
        public const string Token = "standin-token";
        public static readonly string Password = Environment.GetEnvironmentVariable("UPDATER_PASSWORD") ?? string.Empty;
        /// <summary>
        /// Message-box texts in the order the timer found them; Run clears the list before each
        /// test.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// Static field initializers run before this body, so the forms thread is started before
        /// the server. Both happen on first use of Ui.
        /// </summary>
        static Ui()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Flow preferences come from flow-test.json. The server's listening thread is a
            // background thread, so it needs no stopping.
            StandInServer.Server.Start(18089, Path.Combine(folder, "roadify.json"), Path.Combine(folder, "flow-test.json"));
        }

        /// <summary>
        /// Mono's WinForms posts background workers' completions to the first thread that made a
        /// control, so every test runs on this one thread.
        /// </summary>
        private static readonly BlockingCollection<Action> tests = StartUiThread();

        private static BlockingCollection<Action> StartUiThread()
        {
            // Test bodies pass through this queue, and each runs to completion before the next is
            // taken.
            BlockingCollection<Action> queue = new BlockingCollection<Action>();
            Thread thread = new Thread(() =>
            {
                // With this context, BackgroundWorker posts its completed events back to this
                // thread, where WaitFor pumps them.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // An exception in an event handler fails the test, instead of a dialog that no one answers.
                Application.ThreadException += (sender, e) => uncaught = uncaught ?? e.Exception;
                // A WinForms timer also ticks inside a message box's modal loop, so boxes that a
                // test triggers are answered instead of blocking it.
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
                answer.Tick += (sender, e) => AnswerMessageBoxes();
                answer.Start();
                // GetConsumingEnumerable blocks between tests and never ends, since nothing
                // completes the queue.
                foreach (Action test in queue.GetConsumingEnumerable())
                {
                    test();
                }
            }) { IsBackground = true };
            // WinForms controls and message boxes need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return queue;
        }

        /// <summary>
        /// The first exception raised by an event handler during the current test.
        /// </summary>
        private static Exception uncaught;

        /// <summary>
        /// Blocks the calling test thread until the forms thread has run the body and closed every
        /// window, then rethrows any failure from there.
        /// </summary>
        public static void Run(Action test)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            tests.Add(() =>
            {
                // Globals are static and shared by every test, so each test starts from the state
                // a fresh program has.
                Globals.exit = false;
                Globals.instances.Clear();
                Messages.Clear();
                uncaught = null;
                try { test(); }
                catch (Exception ex) { error = ex; }
                // With exit set, FormMain windows close without a prompt, so teardown never waits
                // on a message box.
                Globals.exit = true;
                // ToList copies first, because closing a form removes it from OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    form.Close();
                    form.Dispose();
                }
                // A failure thrown by the body takes precedence; a handler exception counts only
                // when the body passed.
                error = error ?? uncaught;
                done.Set();
            });
            // Two minutes bounds a forms thread that hangs, such as on a dialog no one answers.
            if (!done.Wait(TimeSpan.FromMinutes(2)))
            {
                throw new TimeoutException("The forms' thread is stuck; open: " +
                    string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
            }
            if (error != null)
            {
                // ExceptionDispatchInfo rethrows on this thread with the original stack trace
                // kept.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Runs on each timer tick. A box's text is read by reflection from its private string
        /// field whose name contains "text".
        /// </summary>
        private static void AnswerMessageBoxes()
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Messages.Add((string)box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .First(f => f.FieldType == typeof(string) && f.Name.Contains("text")).GetValue(box));
                // Sorted by Left, the first button is the leftmost; ?. skips a box with no
                // buttons.
                box.Controls.OfType<Button>().OrderBy(b => b.Left).FirstOrDefault()?.PerformClick();
            }
        }

        /// <summary>
        /// The test occupies the forms thread, so waiting must pump messages itself. Otherwise
        /// worker completions and timers could never run and done would never turn true.
        /// </summary>
        public static void WaitFor(Func<bool> done, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("The form did not get there in time.");
                }
                // DoEvents dispatches pending posts and timer ticks, and the short sleep keeps the
                // loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Fields are always looked up on FormMain, whatever form is passed. A name matching no
        /// field makes GetField return null, so GetValue throws NullReferenceException.
        /// </summary>
        public static T Get<T>(object form, string member)
        {
            return (T)typeof(FormMain).GetField(member, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(form);
        }

        public static Instance TestInstance(params string[] locations)
        {
            return new Instance
            {
                name = "Test",
                MySQLServer = "localhost",
                MySQLUserid = "Updater",
                MySQLPassword = Password,
                DatabaseName = Database,
                clockInterval = 1,
                enabled = true,
                flowURL = "127.0.0.1:18089/chameleon",
                contentGroup = "Global",
                accessToken = Token,
                locations = string.Join("~", locations)
            };
        }

        /// <summary>
        /// Opens a FormMain as the main window does, and waits for its first connection attempt.
        /// </summary>
        public static FormMain Open(Instance instance)
        {
            // Settings goes before Show, as in FormInstances_Load, because the form fills its
            // controls when it loads.
            FormMain form = new FormMain();
            form.Settings(instance);
            form.Show();
            WaitLoaded(form);
            return form;
        }

        public static void WaitLoaded(FormMain form)
        {
            // Loaded means the status picture has an image and the loading worker has finished.
            WaitFor(() => Get<PictureBox>(form, "pictureBoxDBStatus").Image != null && !Get<BackgroundWorker>(form, "bgWorkerLoading").IsBusy);
        }

        public static bool Connected(FormMain form)
        {
            // The status picture is judged by its pixel at 1,1, and LimeGreen means connected.
            return ((Bitmap)Get<PictureBox>(form, "pictureBoxDBStatus").Image).GetPixel(1, 1).ToArgb() == Color.LimeGreen.ToArgb();
        }

        public static void Type(FormMain form, string textBox, string text)
        {
            Get<TextBox>(form, textBox).Text = text;
        }

        /// <summary>
        /// Shows the button's page, as a user would, and clicks it.
        /// </summary>
        public static void Click(FormMain form, string button)
        {
            // PerformClick does nothing for a button that cannot be selected, as on a hidden tab
            // page, so the button's page is shown first.
            Button control = Get<Button>(form, button);
            // Walks up through group boxes and other containers to the TabPage holding the button.
            Control page = control.Parent;
            while (!(page is TabPage))
            {
                page = page.Parent;
            }
            Get<TabControl>(form, "radPageViewMain").SelectedTab = (TabPage)page;
            control.PerformClick();
        }

        public static void ReadNow(FormMain form)
        {
            // The read runs on bgWorkerDatafeed, so waiting until the worker is idle means its
            // results are stored before the test checks them.
            Click(form, "radButtonReadNow");
            WaitFor(() => !Get<BackgroundWorker>(form, "bgWorkerDatafeed").IsBusy);
        }
    }

    /// <summary>
    /// The test database, emptied before each test.
    /// </summary>
    static class Db
    {
        /// <summary>
        /// Same user, password and database as the test instance.
        /// </summary>
        private static readonly string connString = string.Format("server=localhost;user id=Updater;password={0};database={1}", Ui.Password, Ui.Database);

        public static void Reset(params string[] hubs)
        {
            // Foreign key checks are off only for the truncates, since MySQL refuses to truncate a
            // table that others reference. TRUNCATE also restarts each auto-increment.
            Exec("SET FOREIGN_KEY_CHECKS=0; TRUNCATE custom_tag; TRUNCATE custom; TRUNCATE custom_topic; TRUNCATE sr_users_hub; " +
                "TRUNCATE data_source; TRUNCATE agent_status; SET FOREIGN_KEY_CHECKS=1");
            foreach (string hub in hubs)
            {
                Exec("INSERT INTO sr_users_hub (hub_name) VALUES (@hub)", new MySqlParameter("@hub", hub));
            }
        }

        public static void Exec(string sql, params MySqlParameter[] parameters)
        {
            // MySqlHelper opens and closes its own connection for each call.
            MySqlHelper.ExecuteNonQuery(connString, sql, parameters);
        }

        public static object Scalar(string sql, params MySqlParameter[] parameters)
        {
            return MySqlHelper.ExecuteScalar(connString, sql, parameters);
        }

        public static long Count(string sql, params MySqlParameter[] parameters)
        {
            // COUNT(*) comes back as a long and ok as a small integer, and Convert.ToInt64 handles
            // both. A query with no rows gives null, which converts to 0.
            return Convert.ToInt64(Scalar(sql, parameters));
        }
    }
}
