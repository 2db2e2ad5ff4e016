/*
 * Turns the screen itself into the light: on means a white page background with a black app bar
 * foreground, off means black with white. The page shares the app-wide ApplicationBar with
 * MainPage, attaching its click handlers on arrival and removing them on departure. It keeps its
 * own on/off flag in PhoneApplicationService state between visits. TurnOnLight and TurnOffLight
 * are the only places that change the flag, and each then restyles the switch text, icons and
 * colours together.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace MiniFlashLight
{
    public partial class ScreenLightPage : PhoneApplicationPage
    {
        #region AppBarButtons
        ApplicationBar appBar;
        ApplicationBarIconButton btnLEDLightPage;
        ApplicationBarIconButton btnScreenLightPage;
        ApplicationBarIconButton btnSwitch;
        ApplicationBarIconButton btnHelp;
        #endregion

        bool lightIsOn = false;
        /// <summary>
        /// This state key is separate from MainPage's, so the two lights are remembered
        /// independently.
        /// </summary>
        readonly string lightStateKeyName = "ScreenLightIsOn";
        bool themeIsDark;

        #region ScreenLightPage
        // Constructor
        public ScreenLightPage()
        {
            InitializeComponent();
            InitAppBar();
        }

        private void InitAppBar()
        {
            appBar = Application.Current.Resources["GlobalAppBar"] as ApplicationBar;
            btnLEDLightPage = appBar.Buttons[0] as ApplicationBarIconButton;
            btnScreenLightPage = appBar.Buttons[1] as ApplicationBarIconButton;
            btnSwitch = appBar.Buttons[2] as ApplicationBarIconButton;
            btnHelp = appBar.Buttons[3] as ApplicationBarIconButton;

            btnLEDLightPage.Text = AppResources.AppBarBtn_LED_ButtonText;
            btnScreenLightPage.Text = AppResources.AppBarBtn_Screen_ButtonText;
            btnSwitch.Text = AppResources.AppBarBtn_Switch_ButtonText_ON;
            btnHelp.Text = AppResources.AppBarBtn_Help_ButtonText;
        }

        /// <summary>
        /// Icon choice follows the background rather than the theme. Lit (white background) takes
        /// the _Dark icons, and unlit (black) takes the _Light ones. The switch icon uses the Off
        /// image in both cases.
        /// </summary>
        private void ResetAppBarIconImages()
        {
            string str_btnLEDLightPage, str_btnScreenLightPage, str_btnSwitch, str_btnHelp;

            if (lightIsOn)
            {
                str_btnLEDLightPage = "/Images/AppBarBtn_LEDLight_Dark.png";
                str_btnScreenLightPage = "/Images/AppBarBtn_ScreenLight_Dark.png";
                str_btnHelp = "/Images/AppBarBtn_Help_Dark.png";
                str_btnSwitch = "/Images/AppBarBtn_Switch_Off_Dark.png";
            }
            else
            {
                str_btnLEDLightPage = "/Images/AppBarBtn_LEDLight_Light.png";
                str_btnScreenLightPage = "/Images/AppBarBtn_ScreenLight_Light.png";
                str_btnHelp = "/Images/AppBarBtn_Help_Light.png";
                str_btnSwitch = "/Images/AppBarBtn_Switch_Off_Light.png";
            }

            btnLEDLightPage.IconUri = new Uri(str_btnLEDLightPage, UriKind.Relative);
            btnScreenLightPage.IconUri = new Uri(str_btnScreenLightPage, UriKind.Relative);
            btnSwitch.IconUri = new Uri(str_btnSwitch, UriKind.Relative);
            btnHelp.IconUri = new Uri(str_btnHelp, UriKind.Relative);
        }

        private void TurnOnLight()
        {
            lightIsOn = true;
            // As on MainPage, the switch label names the next action, so a lit screen shows the
            // OFF label.
            btnSwitch.Text = AppResources.AppBarBtn_Switch_ButtonText_OFF;
            ResetAppBarIconImages();
            LayoutRoot.Background = new SolidColorBrush(Colors.White);
            // The foreground is flipped to black so app bar text stays visible against the white
            // page.
            appBar.ForegroundColor = Colors.Black;
        }

        private void TurnOffLight()
        {
            lightIsOn = false;
            btnSwitch.Text = AppResources.AppBarBtn_Switch_ButtonText_ON;
            ResetAppBarIconImages();
            LayoutRoot.Background = new SolidColorBrush(Colors.Black);
            appBar.ForegroundColor = Colors.White;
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

        // 帮助按钮被点击
        private void btnHelp_Click(object sender, EventArgs e)
        {
            aboutDialog.Visibility = System.Windows.Visibility.Visible;
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Saved so a later OnNavigatedTo restores the same state. The handlers are then
            // removed because the app bar buttons are shared with MainPage.
            Microsoft.Phone.Shell.PhoneApplicationService.Current.State[lightStateKeyName] = lightIsOn;

            btnSwitch.Click -= btnSwitch_Click;
            btnHelp.Click -= btnHelp_Click;
            base.OnNavigatedFrom(e);
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Only the button for the other page is enabled.
            btnLEDLightPage.IsEnabled = true;
            btnScreenLightPage.IsEnabled = false;
            btnSwitch.Click += btnSwitch_Click;
            btnHelp.Click += btnHelp_Click;

            aboutDialog.Visibility = System.Windows.Visibility.Collapsed;

            var darktheme = (System.Windows.Visibility)Application.Current.Resources["PhoneDarkThemeVisibility"];

            themeIsDark = darktheme == Visibility.Visible;

            // On a first visit there is no key, so the else branch lights the screen. After
            // leaving with the light off, the saved false leads to TurnOffLight. Either way one of
            // the two methods runs, so text, icons and colours are set on every arrival.
            if (Microsoft.Phone.Shell.PhoneApplicationService.Current.State.ContainsKey(lightStateKeyName))
            {
                lightIsOn = (bool)Microsoft.Phone.Shell.PhoneApplicationService.Current.State[lightStateKeyName];
                if (lightIsOn)
                {
                    TurnOnLight();
                }
                else
                {
                    TurnOffLight();
                }
            }
            else
            {
                TurnOnLight();
            }


            base.OnNavigatedTo(e);
        }

        private void imgCloseAboutDlg_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            aboutDialog.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion ScreenLightPage
    }
}
