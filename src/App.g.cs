// What Silverlight's build generates from App.xaml.
using System;
using System.Windows;

namespace DisasterMgmt
{
    public partial class App : Application
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/DisasterMgmt;component/App.xaml", UriKind.Relative));
        }
    }
}
