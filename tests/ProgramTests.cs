/*
 * Runs the whole application through Application.Main, feeding it scripted "name value" lines on
 * standard input and cutting standard output into screens at each "====" marker. Main prints one
 * screen at startup and one after each action line, so each test checks the state lines of an
 * element on chosen screens. Two of the upload tests pass a site address as Main's first argument:
 * either a live in-process web app built with DataHandler.Map, or an address where the POST fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace DisasterMgmt.Tests
{
    // The tests share the console, so they stay in this one class and run one at a time.
    public class ProgramTests
    {
        private const string Victim = "fNameVictim Ann\nlNameVictim Lee\nageVictim 30\n";
        private readonly StringWriter errors = new StringWriter();

        /// <summary>
        /// Asserting exit code 0 also requires the page to mark as handled any exception that
        /// reaches UnhandledException. A line read by the file dialog produces no screen of its
        /// own, so screens[n] follows the nth action line.
        /// </summary>
        private string[] Run(string input, params string[] args)
        {
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            Console.SetError(errors);
            Assert.Equal(0, Application.Main(args));
            return output.ToString().Split("====" + Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void CrisisChoiceCentresTheMap()
        {
            // German culture writes decimals with a comma, so passing shows that map state is
            // formatted invariantly.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            string[] screens = Run("crisisCombo 1\ncrisisCombo 0\ncrisisCombo 2\ncrisisCombo 3\n");
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Contains("crisisCombo: 0 Select a crisis", screens[0]);
            // Choosing item 0 after item 1 leaves item 1's centre, so the first two centres match;
            // zoom 40 survives because the stub map stores it unclamped.
            string[] centres = { "18.539269,-72.336408", "18.539269,-72.336408", "-0.789275,113.921327", "35.86166,104.195397" };
            for (int i = 0; i < 4; i++)
            {
                Assert.Contains("MainMap: center " + centres[i] + " zoom 40 pins", screens[i + 1]);
            }
        }

        [Fact]
        public void DoubleClickMarksCrisisLocation()
        {
            // At zoom 1 the world is 512 pixels wide, so point 384,384 sits a quarter world right
            // of and below centre 0,0: x = 0.75 gives longitude 90 and y = 0.75 gives latitude
            // -66.513. Zoom staying at 1 shows the double-click was marked handled.
            string screen = Run("MainMap 384,384\n")[1];
            string location = "-66.51326044311185,90";
            Assert.Contains("MainMap: center 0,0 zoom 1 pins " + location + " asdfasdfsadfsdafsdaf", screen);
            Assert.Contains("latLongTb: " + location, screen);
            Assert.Contains("crisisCoord: " + location, screen);
            Assert.Contains("tabs: 2 Crisis", screen);
        }

        [Fact]
        public void CrisisReportNeedsNameAndInformation()
        {
            // The button is pressed three times: first with everything empty, then with only the
            // information filled in, then with the coordinates and name added.
            string[] screens = Run("crisisButton\ncrisisInfo Roads cut\ncrisisButton\ncrisisCoord 1,2\ncrisisName Flood\ncrisisButton\n");
            Assert.Contains("crisisNameLb: ----------------------This should not be empty----------------------", screens[1]);
            Assert.Contains("crisisInfo: Roads cut", screens[3]);
            Assert.Contains("crisisInfo: Flood***1,2***Roads cut", screens[6]);
            Assert.Contains("crisisNameLb: Crisis name", screens[6]);
        }

        [Fact]
        public async Task VictimImageIsUploadedToTheSite()
        {
            string root = Directory.CreateTempSubdirectory().FullName;
            string photo = Path.Combine(root, "photo.png");
            File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
            // Port 0 lets the system pick a free port, which is read back from site.Urls after
            // start. Logging is off, so only screens reach the console.
            using (WebApplication site = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0", "--contentRoot", root, "--Logging:LogLevel:Default", "None" }))
            {
                DataHandler.Map(site);
                await site.StartAsync();
                // The first image press comes before any gender is chosen. The second reads the
                // photo path, and its dispatcher-queued upload callback finishes before screen 6
                // prints.
                string[] screens = Run(Victim + "imageVictim\ngenderVictim 2\nimageVictim\n" + photo + "\n", site.Urls.First());
                Assert.Contains("imageUploadStatus: all fields required", screens[4]);
                Assert.Contains("imageUploadStatus: Details uploaded ok", screens[6]);
            }
            FileInfo stored = new DirectoryInfo(Path.Combine(root, "uploads")).GetFiles("*.png").Single();
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(stored.FullName));
            Assert.Equal("Ann***Lee***30***2", File.ReadAllText(stored.FullName + ".txt"));
            // The name is three dots, a yyyyMMddHHmmss timestamp and .png.
            Assert.Matches(@"^\.\.\.\d{14}\.png$", stored.Name);
            Assert.InRange(DateTime.Now - DateTime.ParseExact(stored.Name.Substring(3, 14), "yyyyMMddHHmmss", null), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void FailedUploadIsReportedToThePageAndInputGoesOn()
        {
            // The temp file exists, so the dialog accepts it. The POST to port 1 fails when the
            // upload stream closes, and the next line still gets its screen.
            string[] screens = Run(Victim + "genderVictim 1\nimageVictim\n" + Path.GetTempFileName() + "\ncrisisName Flood\n", "http://127.0.0.1:1/");
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application ", errors.ToString());
            Assert.DoesNotContain("Details uploaded ok", screens[5]);
            Assert.Contains("crisisName: Flood", screens[6]);
        }
    }
}
