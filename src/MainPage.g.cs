// What Silverlight's build generates from MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Maps.MapControl;

namespace DisasterMgmt
{
    public partial class MainPage : UserControl
    {
        internal Grid LayoutRoot;
        internal ComboBox crisisCombo, genderVictim;
        internal Map MainMap;
        internal Label latLongTb, imageUploadStatus, crisisNameLb;
        internal TabControl tabs;
        internal Canvas statsCanvas;
        internal TextBox fNameVictim, lNameVictim, ageVictim, crisisCoord, crisisName, crisisInfo;
        internal Button imageVictim, crisisButton;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/DisasterMgmt;component/MainPage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            crisisCombo = (ComboBox)FindName("crisisCombo");
            MainMap = (Map)FindName("MainMap");
            latLongTb = (Label)FindName("latLongTb");
            tabs = (TabControl)FindName("tabs");
            statsCanvas = (Canvas)FindName("statsCanvas");
            fNameVictim = (TextBox)FindName("fNameVictim");
            lNameVictim = (TextBox)FindName("lNameVictim");
            ageVictim = (TextBox)FindName("ageVictim");
            genderVictim = (ComboBox)FindName("genderVictim");
            imageVictim = (Button)FindName("imageVictim");
            imageUploadStatus = (Label)FindName("imageUploadStatus");
            crisisCoord = (TextBox)FindName("crisisCoord");
            crisisNameLb = (Label)FindName("crisisNameLb");
            crisisName = (TextBox)FindName("crisisName");
            crisisInfo = (TextBox)FindName("crisisInfo");
            crisisButton = (Button)FindName("crisisButton");
        }
    }
}
