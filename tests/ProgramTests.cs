using System;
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
            return output.ToString().Split("----" + Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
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
    }
}
