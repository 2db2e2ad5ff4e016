using System;
using System.IO;
using Microsoft.Phone.Shell;
using WindowsPhone;
using Xunit;

namespace MiniFlashLight.Tests
{
    // The app, its views and pages driven through the phone as the host drives them.
    public class AppTests
    {
        static Phone Launch(bool darkTheme = true)
        {
            return new Phone(typeof(App), darkTheme);
        }

        [Fact]
        public void LaunchShowsLedPageWithAppBar()
        {
            var screen = Launch().Screen();
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);
            Assert.StartsWith("MainPage", screen);
            Assert.Contains("[led] /Images/AppBarBtn_LEDLight_Light.png (disabled)", screen);
            // The trailing newline pins the end of the line, which proves that no (disabled)
            // suffix follows for this button.
            Assert.Contains("[screen] /Images/AppBarBtn_ScreenLight_Light.png\n", screen);
            Assert.Contains("[turn on] /Images/AppBarBtn_Switch_Off_Light.png", screen);
        }

        [Fact]
        public void BothSwitchesLightAndPutOutTheLamp()
        {
            var phone = Launch();
            phone.Tap("turn on");
            Assert.True(phone.LampLit);
            // LayoutRoot's background prints the URI of its image, so this line shows which
            // background image the page has.
            Assert.Contains("LayoutRoot /Images/LEDLightPageBackground_On.png", phone.Screen());
            Assert.Contains("[turn off] /Images/AppBarBtn_Switch_On_Light.png", phone.Screen());
            // The page's own button is tapped by its x:Name, so the click goes through
            // Button.RaiseClick and not through the app bar.
            phone.Tap("btnLightManipuSwitch");
            Assert.False(phone.LampLit);
            Assert.Contains("LayoutRoot /Images/LEDLightPageBackground_Off.png", phone.Screen());
            Assert.Contains("[turn on] /Images/AppBarBtn_Switch_Off_Light.png", phone.Screen());
        }

        [Fact]
        public void EachLightKeepsItsStateAcrossPages()
        {
            var phone = Launch();
            phone.Tap("turn on");
            phone.Tap("screen");
            // Leaving the LED page puts the lamp out and coming back relights it, since LampLit
            // needs both an enabled lamp and a recording camera.
            Assert.False(phone.LampLit);
            phone.Tap("turn off");
            phone.Tap("led");
            Assert.True(phone.LampLit);
            Assert.Contains("[turn off]", phone.Screen());
            phone.Tap("screen");
            Assert.Contains("LayoutRoot Black", phone.Screen());
        }

        [Fact]
        public void ScreenLightOpensLitAndSwitchesToBlack()
        {
            var phone = Launch();
            phone.Tap("screen");
            var screen = phone.Screen();
            // The page name starts the text, and the root grid follows at two spaces' indent,
            // printed with its background color.
            Assert.StartsWith("ScreenLightPage\n  Grid LayoutRoot White", screen);
            Assert.Contains("foreground Black", screen);
            Assert.Contains("[led] /Images/AppBarBtn_LEDLight_Dark.png\n", screen);
            Assert.Contains("[screen] /Images/AppBarBtn_ScreenLight_Dark.png (disabled)", screen);
            Assert.Contains("[turn off] /Images/AppBarBtn_Switch_Off_Dark.png", screen);
            phone.Tap("turn off");
            screen = phone.Screen();
            Assert.Contains("LayoutRoot Black", screen);
            Assert.Contains("foreground White", screen);
            Assert.Contains("[turn on] /Images/AppBarBtn_Switch_Off_Light.png", screen);
        }

        [Fact]
        public void DisabledButtonDoesNothingAndBackReturnsToLedPage()
        {
            var phone = Launch();
            // The led button is disabled on this page, so RaiseClick skips its handlers and the
            // page stays. Tap still returns true.
            phone.Tap("led");
            Assert.StartsWith("MainPage", phone.Screen());
            phone.Tap("screen");
            phone.Back();
            Assert.StartsWith("MainPage", phone.Screen());
            Assert.Contains("[led] /Images/AppBarBtn_LEDLight_Light.png (disabled)", phone.Screen());
        }

        [Fact]
        public void AboutDialogOpensAndClosesOnBothPages()
        {
            var phone = Launch();
            foreach (var page in new[] { "MainPage", "ScreenLightPage" })
            {
                if (page == "ScreenLightPage") phone.Tap("screen");
                phone.Tap("help");
                // Four spaces of indent put the dialog one level under the page's root grid, and
                // six put its text blocks one level under the dialog. Screen leaves out any
                // element whose Visibility isn't Visible, along with its children, which is how
                // the closed dialog drops out.
                Assert.Contains("Grid aboutDialog Black\n      TextBlock MiniFlashLight\n      TextBlock LED:", phone.Screen());
                Assert.Contains("TextBlock By the MiniFlashLight developers", phone.Screen());
                phone.Tap("imgCloseAboutDlg");
                Assert.DoesNotContain("aboutDialog", phone.Screen());
            }
        }

        [Fact]
        public void BackOnLedPageAsksBeforeExit()
        {
            var phone = Launch();
            var output = new StringWriter();
            Console.SetOut(output);
            // Each Back on the LED page shows a box and reads one line: cancel keeps the app open
            // and ok closes it.
            Console.SetIn(new StringReader("cancel\nok\n"));
            phone.Back();
            Assert.False(phone.Closed);
            Assert.StartsWith("MainPage", phone.Screen());
            phone.Back();
            Assert.True(phone.Closed);
            Assert.Contains("MiniFlashLight: Exit MiniFlashLight?", output.ToString());
        }

        [Fact]
        public void LightThemeShowsDarkIcons()
        {
            var screen = Launch(darkTheme: false).Screen();
            Assert.Contains("[led] /Images/AppBarBtn_LEDLight_Dark.png (disabled)", screen);
            Assert.Contains("[turn on] /Images/AppBarBtn_Switch_Off_Dark.png", screen);
        }
    }
}
