using System;
using System.Windows;
using System.Windows.Controls;

namespace NvrSetup
{
    /// <summary>
    /// The device "Info" window. MainPage opens it with nothing to show (its button stays
    /// disabled and hidden), so it only carries a title and a button that closes it.
    /// </summary>
    public partial class DeviceInfo : ChildWindow
    {
        public DeviceInfo()
        {
            InitializeComponent();

            this.Title = App.GetString("STR_DEVICE_BTN_INFO");
            OKButton.Content = App.GetString("STR_USER_BTN_OK");
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // OKButton.Click 시
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
