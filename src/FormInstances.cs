using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using ReaderUtils;

namespace dummyReader
{
    /// <summary>
    /// The main window. It reopens the saved instances at start, opens new ones, and saves every
    /// open instance to instances.xml beside the program when it closes.
    /// </summary>
    public class FormInstances : Form
    {
        private static readonly string instancesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "instances.xml");
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<Instance>));

        public FormInstances()
        {
            Text = "Roadify Reader";
            Size = new System.Drawing.Size(320, 120);
            MenuStrip menu = new MenuStrip();
            menu.Items.Add("New Instance", null, (sender, e) => new FormMain().Show());
            Controls.Add(menu);
            MainMenuStrip = menu;
            Load += FormInstances_Load;
            FormClosing += FormInstances_FormClosing;
        }

        private void FormInstances_Load(object sender, EventArgs e)
        {
            if (File.Exists(instancesFile))
            {
                using (FileStream stream = File.OpenRead(instancesFile))
                {
                    Globals.instances = (List<Instance>)serializer.Deserialize(stream);
                }
            }
            foreach (Instance instance in Globals.instances)
            {
                // Settings comes before Show, because FormMain_Load fills the controls from it.
                FormMain form = new FormMain();
                form.Settings(instance);
                form.Show();
            }
        }

        private void FormInstances_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each FormMain closes without a prompt and adds its settings back in FormMain_FormClosed.
            Globals.exit = true;
            Globals.instances.Clear();
            foreach (FormMain form in Application.OpenForms.OfType<FormMain>().ToList())
            {
                form.Close();
            }
            using (FileStream stream = File.Create(instancesFile))
            {
                serializer.Serialize(stream, Globals.instances);
            }
        }
    }
}
