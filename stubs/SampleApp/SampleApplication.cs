// A sample smart-client application, which the host loads like any other: it shows what it was
// given. It is no part of the host; the build installs it with its metadata into the sample install
// folder (Applications/SAMPLE.APP/1.0.0.0 next to the terminal stand-in).
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SampleApp
{
    public static class SampleApplication
    {
        /// <summary>The application with a window: a control listing its arguments and input properties.</summary>
        public static Control CreateJaltetraApplication(string arguments, IDictionary inputProperties, IDictionary outputProperties)
        {
            Trace.WriteLine("SampleApp started in app domain " + AppDomain.CurrentDomain.Id + ": " + Describe(arguments, inputProperties).Replace(Environment.NewLine, "; "));
            outputProperties["MainFrameTitle_String"] = "Sample application";
            return new TextBox
            {
                Name = "SampleView",
                Multiline = true,
                ReadOnly = true,
                Width = 480,
                Height = 320,
                Text = Describe(arguments, inputProperties)
            };
        }

        /// <summary>The application without a window, as a custom study runs.</summary>
        public static object CreateJaltetraApplicationNoUI(string arguments, IDictionary inputProperties, IDictionary outputProperties)
        {
            Trace.WriteLine("SampleApp started without a window in app domain " + AppDomain.CurrentDomain.Id + ": " + Describe(arguments, inputProperties).Replace(Environment.NewLine, "; "));
            return new object();
        }

        private static string Describe(string arguments, IDictionary inputProperties)
        {
            var text = new StringBuilder("Arguments: " + arguments + Environment.NewLine);
            foreach (string key in inputProperties.Keys.Cast<string>().OrderBy(k => k))
            {
                text.AppendLine(key + " = " + inputProperties[key]);
            }
            return text.ToString();
        }
    }
}
