// Stand-in for Telerik UI for WinForms, which is not served here: each control is the plain
// WinForms control it stands for, with nothing beyond what FormMain's InitializeComponent uses.
namespace Telerik.WinControls.UI
{
    public class RadPageView : System.Windows.Forms.TabControl { }

    public class RadPageViewPage : System.Windows.Forms.TabPage { }

    public class RadButton : System.Windows.Forms.Button { }

    public class RadGroupBox : System.Windows.Forms.GroupBox { }
}
