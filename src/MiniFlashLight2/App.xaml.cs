using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Devices;
using System.Windows.Threading;

namespace MiniFlashLight
{
    public partial class App : Application
    {
        #region AppBarButtons
        ApplicationBarIconButton btnLEDLightPage;
        ApplicationBarIconButton btnScreenLightPage;
        ApplicationBarIconButton btnSwitch;
        ApplicationBarIconButton btnHelp;
        #endregion

        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;
            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();
            // Disabling user idle detection keeps the phone from locking or dimming on inactivity,
            // so a light left on stays on.
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            // Must follow InitializeComponent, because the "GlobalAppBar" resource it reads is
            // loaded from App.xaml there.
            InitAppBar();
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {

        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {

        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {

        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With no debugger attached nothing is done here and e.Handled stays false.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
        }

        private void InitAppBar()
        {
            // The buttons are found by position: 0 LED page, 1 screen page, 2 switch, 3 help.
            // Reordering the bar in XAML silently swaps them, and a missing resource makes the
            // `as` casts yield null and throw on the next line.
            ApplicationBar appBar = Application.Current.Resources["GlobalAppBar"] as ApplicationBar;
            btnLEDLightPage = appBar.Buttons[0] as ApplicationBarIconButton;
            btnScreenLightPage = appBar.Buttons[1] as ApplicationBarIconButton;
            btnSwitch = appBar.Buttons[2] as ApplicationBarIconButton;
            btnHelp = appBar.Buttons[3] as ApplicationBarIconButton;
        }

        /// <summary>
        /// The LED button is enabled only on ScreenLightPage, which is reached by Navigate from
        /// MainPage. Going back returns to that MainPage instead of stacking a second one.
        /// </summary>
        private void btnLEDLightPage_Click(object sender, EventArgs e)
        {
            RootFrame.GoBack();
        }

        private void btnScreenLightPage_Click(object sender, EventArgs e)
        {
            // This button is disabled while ScreenLightPage is shown, so the page is not pushed
            // twice in a row.
            RootFrame.Navigate(new System.Uri("/ScreenLightPage.xaml", System.UriKind.Relative));
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // RootVisual is set only once the first navigation completes, so the splash screen
            // stays up until a page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            // Handle navigation failures  
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;          
        }

        #endregion
    }
}
