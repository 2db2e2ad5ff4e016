/*
 * Shows an OK/Cancel exit confirmation box and returns true only when the user picks OK.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MiniFlashLight
{
    public static class Utilities
    {
        public static bool ConfirmOnExitApp()
        {
            var rl = MessageBox.Show(AppResources.ConfirmOnExitAppTipMessage, AppResources.AppTitle, MessageBoxButton.OKCancel);

            return rl == MessageBoxResult.OK;
        }
    }
}
