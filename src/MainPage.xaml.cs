/*
 * Drives a map and two data-entry forms on a Silverlight page. Picking a crisis item recenters the
 * map, and double-clicking the map drops a pushpin whose coordinates fill latLongTb and
 * crisisCoord. crisisButton_Click joins the crisis fields into crisisInfo. imageVictim_Click
 * checks the victim fields, asks for a file, then calls uploadImage twice: once for the file and
 * once for the details text. Both uploads go to DataHandler.ashx under the same timestamp name,
 * and uploadData copies the bytes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Design;
using System.IO;
using System.Net;




namespace DisasterMgmt
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Parses "latitude,longitude" strings into Location values for the combo handler.
        /// </summary>
        private LocationConverter locConverter = new LocationConverter();
        public MainPage()
        {
            InitializeComponent();
            MainMap.AnimationLevel = AnimationLevel.Full;
        }

        private void crisisCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check covers the handler running before crisisCombo has been assigned.
            if (crisisCombo != null)
            {
                Location location;
                // Index 0 has no branch, so the view stays unchanged; indices 1–3 each center the
                // map on a fixed point with zoom argument 40.
                if (crisisCombo.SelectedIndex == 1)
                {
                    location = (Location)locConverter.ConvertFrom("18.539269,-72.336408");
                    MainMap.SetView(location, 40);
                }

                if (crisisCombo.SelectedIndex == 2)
                {
                    location = (Location)locConverter.ConvertFrom("-0.789275,113.921327");
                    MainMap.SetView(location, 40);
                }

                if (crisisCombo.SelectedIndex == 3)
                {
                    location = (Location)locConverter.ConvertFrom("35.86166,104.195397");
                    MainMap.SetView(location, 40);
                }
            }
        }


        private void ChangeMapView_Click(object sender, RoutedEventArgs e)
        {
        }


        private void MapWithPushpins_MouseDoubleClick(object sender, MapMouseEventArgs e)
        {
            // Marking the event handled stops the map's default double-click zoom.
            e.Handled = true;

            Location location;

            latLongTb.Content = "";

            // Converts the clicked pixel position in the viewport into a geographic Location.
            location = MainMap.ViewportPointToLocation(e.ViewportPoint);
            latLongTb.Content = location.ToString();
            Pushpin pin = new Pushpin();
            
            ToolTipService.SetToolTip(pin, "asdfasdfsadfsdafsdaf");
            pin.Location = location;
            crisisCoord.Text = pin.Location.ToString();

            // Index 2 selects the third tab.
            tabs.SelectedIndex = 2;
            MainMap.Children.Add(pin);
        }



        private void MainMap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void crisisButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the name and info are checked, so an empty crisisCoord gives "name******info".
            if (crisisName.Text == "" || crisisInfo.Text == "")
            {
                crisisNameLb.Content = "----------------------";
                crisisNameLb.Content += "This should not be empty";
                crisisNameLb.Content += "----------------------";
            }
            else
            {
                crisisNameLb.Content = "Crisis name";
                // For example, name "Flood", coordinates "1,2" and info "x" give
                // "Flood***1,2***x", which replaces the info text.
                string result = crisisName.Text + "***" + crisisCoord.Text + "***" + crisisInfo.Text;
                crisisInfo.Text = "";
                crisisInfo.Text = result;
            }
        }

        private void MainMap_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        void uploadImage(string fileName, Stream data)
        {
            // The relative URI resolves against the page that hosts the application.
            Uri url = new Uri(string.Format("/DataHandler.ashx?filename=...{0}", fileName), UriKind.Relative);
            WebClient c = new WebClient();
            // Runs once the request stream is open, with e.Result as that stream; the using block
            // disposes data after the copy, and the status text is set afterwards.
            c.OpenWriteCompleted += (s, e) => {
                using (data)
                {
                    uploadData(data, e.Result);
                    e.Result.Close();
                }
                imageUploadStatus.Content = "Details uploaded ok";
            };
            c.OpenWriteAsync(url);
        }

        void uploadData(Stream input, Stream output)
        {
            // Copies in 4096-byte chunks until Read returns 0; a 10000-byte input is written as
            // 4096, 4096 and 1808 bytes.
            byte[] buffer = new byte[4096];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) != 0)
                output.Write(buffer, 0, bytesRead);
        }

        public void imageVictim_Click(object sender, RoutedEventArgs e)
        {

            // SelectedIndex below 1 counts the first gender entry as no choice.
            if (fNameVictim.Text == "" || lNameVictim.Text== "" || ageVictim.Text == "" || genderVictim.SelectedIndex < 1)
            {
                imageUploadStatus.Content = "all fields required";
            }
            else
            {
                //1.0 Victim Details
                string fName = fNameVictim.Text;
                string lName = lNameVictim.Text;
                string theAge = ageVictim.Text;
                // Sends the gender as its index number, not its label.
                string gender = genderVictim.SelectedIndex.ToString();


                //2.0 Victim Image
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Multiselect = false;
                ofd.Filter = "All files (*.*)|*.*|PNG Images (*.png)|*.png";
                if (ofd.ShowDialog() == true)
                {

                    string docName = ofd.File.Name;
                    int dotIndex = docName.LastIndexOf('.');
                    // Keeps the dot, so "a.b.png" gives ".png"; a name without a dot gives "".
                    string ext = dotIndex >= 0 ? docName.Substring(dotIndex, docName.Length - dotIndex) : "";
                    // The "HH" pattern is a 24-hour clock, so 01:00 and 13:00 on the same day give
                    // different names, e.g. "20240101130000.png".
                    string newFileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ext;


                    uploadImage(newFileName, ofd.File.OpenRead());
                    // Names the details file after the image plus ".txt", e.g.
                    // "20240101130000.png.txt", holding "first***last***age***genderIndex".
                    uploadImage(newFileName + ".txt", new MemoryStream(System.Text.Encoding.UTF8.GetBytes(string.Join("***", fName, lName, theAge, gender))));
                    // Clears the status at once, before either asynchronous upload has finished.
                    imageUploadStatus.Content = "";
                }
            }

        }

    }
}
