using System;
using System.Globalization;
using System.IO;
using System.Windows;
using Xunit;

namespace DisasterMgmt.Tests
{
    // Each test runs the plug-in's Main as the program starts, with the user's actions on standard
    // input; the tests share the console, so they stay in this one class and run one at a time.
    public class ProgramTests
    {
        private static string[] Run(string input, out string errors, params string[] args)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            TextWriter oldError = Console.Error;
            StringWriter output = new StringWriter();
            StringWriter error = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            Console.SetError(error);
            try
            {
                Assert.Equal(0, Application.Main(args));
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }
            errors = error.ToString();
            return output.ToString().Split("====" + Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StartLoadsMainPageAndTakesInput()
        {
            string errors;
            string[] screens = Run("crisisName Flood\ncrisisCombo 3\n", out errors);
            Assert.Equal(3, screens.Length);
            Assert.Contains("crisisCombo: 0 Select a crisis", screens[0]);
            Assert.Contains("MainMap: center 0,0 zoom 1 pins ", screens[0]);
            Assert.Contains("tabs: 0 Statistics", screens[0]);
            Assert.Contains("genderVictim: 0 Select", screens[0]);
            Assert.Contains("crisisNameLb: Crisis name", screens[0]);
            Assert.Contains("crisisName: " + Environment.NewLine, screens[0]);
            Assert.Contains("crisisName: Flood", screens[1]);
            Assert.Contains("crisisCombo: 3 China", screens[2]);
        }

        [Fact]
        public void CrisisChoiceCentresTheMap()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            string errors;
            string[] screens;
            try
            {
                screens = Run("crisisCombo 1\ncrisisCombo 0\ncrisisCombo 2\ncrisisCombo 3\n", out errors);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Contains("MainMap: center 18.539269,-72.336408 zoom 40 pins", screens[1]);
            Assert.Contains("MainMap: center 18.539269,-72.336408 zoom 40 pins", screens[2]);
            Assert.Contains("MainMap: center -0.789275,113.921327 zoom 40 pins", screens[3]);
            Assert.Contains("MainMap: center 35.86166,104.195397 zoom 40 pins", screens[4]);
        }

        [Fact]
        public void DoubleClickMarksCrisisLocation()
        {
            string errors;
            string screen = Run("MainMap 384,384\n", out errors)[1];
            string location = "-66.51326044311185,90";
            Assert.Contains("MainMap: center 0,0 zoom 1 pins " + location + " asdfasdfsadfsdafsdaf", screen);
            Assert.Contains("latLongTb: " + location, screen);
            Assert.Contains("crisisCoord: " + location, screen);
            Assert.Contains("tabs: 2 Crisis", screen);
        }

        [Fact]
        public void CrisisReportNeedsNameAndInformation()
        {
            string errors;
            string[] screens = Run("crisisButton\ncrisisCoord 1,2\ncrisisName Flood\ncrisisInfo Roads cut\ncrisisButton\n", out errors);
            Assert.Contains("crisisInfo: ----------------------This should not be empty----------------------", screens[1]);
            Assert.Contains("crisisInfo: Flood***1,2***Roads cut", screens[5]);
        }
    }
}
