/*
 * Drives the phone's LED as a flashlight page. A VideoCamera is created each time the page is
 * shown, its lamp is enabled once it reports Initialized, and the light counts as on while it
 * records. The page shares the app-wide ApplicationBar resource with the other page, so it sets
 * button text once in the constructor but attaches click handlers on arrival. On leaving it
 * detaches them, saves lightIsOn into PhoneApplicationService state and disposes the camera.
 * UpdateUILight redraws the switch button and background from lightIsOn and themeIsDark, while
 * TurnOnLight and TurnOffLight set the flag, redraw and start or stop recording.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone;
using Microsoft.Phone.Shell;

namespace MiniFlashLight
{
    public partial class MainPage : PhoneApplicationPage
    {
        #region AppBarButtons
        /// <summary>
        /// This is the same ApplicationBar object that ScreenLightPage fetches from application
        /// resources, so text, enabled state and handlers set here are seen there too.
        /// </summary>
        ApplicationBar appBar;
        ApplicationBarIconButton btnLEDLightPage;
        ApplicationBarIconButton btnScreenLightPage;
        ApplicationBarIconButton btnSwitch;
        ApplicationBarIconButton btnHelp;
        #endregion

        /// <summary>
        /// True while the light should be lit. It is restored from page state in OnNavigatedTo and
        /// read by the camera's Initialized handler to decide whether to start recording.
        /// </summary>
        bool lightIsOn = false;
        /// <summary>
        /// This key in PhoneApplicationService.State differs from ScreenLightPage's key, so each
        /// page remembers its own on/off state.
        /// </summary>
        readonly string lightStateKeyName = "LEDLightIsOn";
        /// <summary>
        /// Set in OnNavigatedTo; true selects the _Light icon files.
        /// </summary>
        bool themeIsDark;
        /// <summary>
        /// Both vCam and camVlzer are null outside the span between OnNavigatedTo and
        /// OnNavigatedFrom, and TurnOnLight and TurnOffLight dereference vCam, so they depend on
        /// the page being shown.
        /// </summary>
        VideoCamera vCam;
        CameraVisualizer camVlzer;

        #region PhoneApplicationPage
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            InitAppBar();
        }

        private void InitAppBar()
        {
            // Indices 0 to 3 below assume the resource's buttons are in the order LED page, screen
            // page, switch, help.
            appBar = Application.Current.Resources["GlobalAppBar"] as ApplicationBar;
            btnLEDLightPage = appBar.Buttons[0] as ApplicationBarIconButton;
            btnScreenLightPage = appBar.Buttons[1] as ApplicationBarIconButton;
            btnSwitch = appBar.Buttons[2] as ApplicationBarIconButton;
            btnHelp = appBar.Buttons[3] as ApplicationBarIconButton;

            btnLEDLightPage.Text = AppResources.AppBarBtn_LED_ButtonText;
            btnScreenLightPage.Text = AppResources.AppBarBtn_Screen_ButtonText;
            // The switch starts with the ON label, and UpdateUILight swaps in the OFF label while
            // lit, so the label names the action a tap will take.
            btnSwitch.Text = AppResources.AppBarBtn_Switch_ButtonText_ON;
            btnHelp.Text = AppResources.AppBarBtn_Help_ButtonText;
        }

        /// <summary>
        /// Sets all four icons for the current theme. For example, a dark theme with the light off
        /// gives AppBarBtn_Switch_Off_Light.png. UpdateUILight later replaces only the switch icon.
        /// </summary>
        private void InitAppBarIconImages()
        {
            string str_btnLEDLightPage, str_btnScreenLightPage, str_btnSwitch, str_btnHelp;

            if (themeIsDark)
            {
                str_btnLEDLightPage = "/Images/AppBarBtn_LEDLight_Light.png";
                str_btnScreenLightPage = "/Images/AppBarBtn_ScreenLight_Light.png";
                str_btnHelp = "/Images/AppBarBtn_Help_Light.png";
                if (lightIsOn) str_btnSwitch = "/Images/AppBarBtn_Switch_On_Light.png";
                else str_btnSwitch = "/Images/AppBarBtn_Switch_Off_Light.png";
            }
            else
            {
                str_btnLEDLightPage = "/Images/AppBarBtn_LEDLight_Dark.png";
                str_btnScreenLightPage = "/Images/AppBarBtn_ScreenLight_Dark.png";
                str_btnHelp = "/Images/AppBarBtn_Help_Dark.png";
                if (lightIsOn) str_btnSwitch = "/Images/AppBarBtn_Switch_On_Dark.png";
                else str_btnSwitch = "/Images/AppBarBtn_Switch_Off_Dark.png";
            }

            btnLEDLightPage.IconUri = new Uri(str_btnLEDLightPage, UriKind.Relative);
            btnScreenLightPage.IconUri = new Uri(str_btnScreenLightPage, UriKind.Relative);
            btnSwitch.IconUri = new Uri(str_btnSwitch, UriKind.Relative);
            btnHelp.IconUri = new Uri(str_btnHelp, UriKind.Relative);
        }

        private void InitVideoCamera()
        {
            // A new camera is made on each visit, and DisposeVideoCamera releases it when the page
            // is left.
            vCam = new VideoCamera();
            vCam.Initialized += VideoCameraInitlized;

            camVlzer = new CameraVisualizer();
            // The visualizer is kept collapsed: it is placed in the tree and given the camera as
            // its source, but never shown.
            camVlzer.Visibility = System.Windows.Visibility.Collapsed;
            // The Contains check keeps the same visualizer from being added to LayoutRoot twice.
            if(!LayoutRoot.Children.Contains(camVlzer)) LayoutRoot.Children.Add(camVlzer);
            camVlzer.SetSource(vCam);
        }

        private void DisposeVideoCamera()
        {
            // Each release step is null-guarded, so a second call, or a call before
            // InitVideoCamera, skips it.
            if (vCam != null)
            {
                // Recording is stopped and the handler detached before Dispose, so this page no
                // longer handles the camera's Initialized event afterwards.
                if (vCam.IsRecording) vCam.StopRecording();
                vCam.Initialized -= VideoCameraInitlized;
                vCam.Dispose();
                vCam = null;
            }
            if(camVlzer != null)
            {
                LayoutRoot.Children.Remove(camVlzer);
                camVlzer = null;
            }

            GC.Collect();
        }

        private void VideoCameraInitlized(object sender, EventArgs e)
        {
            // The lamp is enabled only once the camera reports ready. Recording also starts here
            // if lightIsOn is already true.
            vCam.LampEnabled = true;

            if (lightIsOn) vCam.StartRecording();

            UpdateUILight();
        }

        private void UpdateUILight()
        {
            // The work is queued to the page's Dispatcher, so the redraw runs on the UI thread
            // after the caller returns and reads lightIsOn as it is then, not as it was at the
            // call.
            Dispatcher.BeginInvoke(() =>
            {
                string str_btnSwitch;
                ImageBrush iB = new ImageBrush();

                if (lightIsOn)
                {
                    btnSwitch.Text = AppResources.AppBarBtn_Switch_ButtonText_OFF;

                    if (themeIsDark)
                    {
                        // A dark theme uses the _Light icon variants, and a light theme the _Dark
                        // ones.
                        str_btnSwitch = "/Images/AppBarBtn_Switch_On_Light.png";
                    }
                    else
                    {
                        str_btnSwitch = "/Images/AppBarBtn_Switch_On_Dark.png";
                    }
                    btnSwitch.IconUri = new Uri(str_btnSwitch, UriKind.Relative);

                    var bmpImg = new BitmapImage(new Uri("/Images/LEDLightPageBackground_On.png", UriKind.Relative));
                    iB.ImageSource = bmpImg;
                    LayoutRoot.Background = iB;
                }
                else
                {
                    btnSwitch.Text = AppResources.AppBarBtn_Switch_ButtonText_ON;

                    if (themeIsDark)
                    {
                        str_btnSwitch = "/Images/AppBarBtn_Switch_Off_Light.png";
                    }
                    else
                    {
                        str_btnSwitch = "/Images/AppBarBtn_Switch_Off_Dark.png";
                    }
                    btnSwitch.IconUri = new Uri(str_btnSwitch, UriKind.Relative);

                    var bmpImg = new BitmapImage(new Uri("/Images/LEDLightPageBackground_Off.png", UriKind.Relative));
                    iB.ImageSource = bmpImg;
                    LayoutRoot.Background = iB;
                }
            });
        }

        private void TurnOnLight()
        {
            // The flag is set before UpdateUILight so the queued redraw sees the new state. The
            // IsRecording check stops a second start from being issued.
            lightIsOn = true;
            UpdateUILight();
            if (!vCam.IsRecording) vCam.StartRecording();
        }

        private void TurnOffLight()
        {
            lightIsOn = false;
            UpdateUILight();
            if (vCam.IsRecording) vCam.StopRecording();
        }

        private void btnSwitch_Click(object sender, EventArgs e)
        {
            if(!lightIsOn)
            {
                TurnOnLight();
            }
            else
            {
                TurnOffLight();
            }
        }

        // 手电开关按钮被用户点击
        private void btnLightManipuSwitch_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same toggle as the app bar switch, so both controls act on the one
            // lightIsOn flag.
            btnSwitch_Click(sender, e);
        }

        // 帮助按钮被点击
        private void btnHelp_Click(object sender, EventArgs e)
        {
            aboutDialog.Visibility = System.Windows.Visibility.Visible;
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Saved before the camera is disposed, so a return visit knows whether the light was
            // on.
            Microsoft.Phone.Shell.PhoneApplicationService.Current.State[lightStateKeyName] = lightIsOn;
            // The buttons belong to the shared app bar. Left attached, these handlers would also
            // run on taps made on ScreenLightPage, and OnNavigatedTo would add them a second time
            // on return.
            btnSwitch.Click -= btnSwitch_Click;
            btnHelp.Click -= btnHelp_Click;

            DisposeVideoCamera();
            base.OnNavigatedFrom(e);
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Disables the button for the page already shown.
            btnLEDLightPage.IsEnabled = false;
            btnScreenLightPage.IsEnabled = true;
            aboutDialog.Visibility = System.Windows.Visibility.Collapsed;
            btnSwitch.Click += btnSwitch_Click;
            btnHelp.Click += btnHelp_Click;

            // This platform resource is Visible under the dark theme.
            var darktheme = (System.Windows.Visibility)Application.Current.Resources["PhoneDarkThemeVisibility"];

            themeIsDark = darktheme == Visibility.Visible;
            appBar.ForegroundColor = Colors.White;

            InitAppBarIconImages();

            InitVideoCamera();

            // When the key is missing, as on a first visit, lightIsOn stays false. The camera
            // reacts to the flag in VideoCameraInitlized, not here.
            if (Microsoft.Phone.Shell.PhoneApplicationService.Current.State.ContainsKey(lightStateKeyName))
            {
                lightIsOn = (bool)Microsoft.Phone.Shell.PhoneApplicationService.Current.State[lightStateKeyName];
            }

            base.OnNavigatedTo(e);
        }

        private void imgCloseAboutDlg_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            aboutDialog.Visibility = System.Windows.Visibility.Collapsed;
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the back press keeps the app open unless the user chooses OK in the
            // confirmation box.
            bool exit = Utilities.ConfirmOnExitApp();
            if (!exit) e.Cancel = true;

            base.OnBackKeyPress(e);
        }
        #endregion PhoneApplicationPage
    }
}
