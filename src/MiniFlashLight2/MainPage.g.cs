// What the markup compiler generates from MainPage.xaml.
namespace MiniFlashLight
{
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Button btnLightManipuSwitch;
        internal System.Windows.Controls.Grid aboutDialog;
        internal System.Windows.Controls.Image imgCloseAboutDlg;
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/MiniFlashLight;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.btnLightManipuSwitch = ((System.Windows.Controls.Button)(this.FindName("btnLightManipuSwitch")));
            this.aboutDialog = ((System.Windows.Controls.Grid)(this.FindName("aboutDialog")));
            this.imgCloseAboutDlg = ((System.Windows.Controls.Image)(this.FindName("imgCloseAboutDlg")));
        }
    }
}
