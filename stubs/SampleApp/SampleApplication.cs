// A sample smart-client application, which the host loads like any other: it shows what it was
// given. It is no part of the host; the build installs it with its metadata into the sample install
// folder (Applications/SAMPLE.APP/1.0.0.0 next to the terminal stand-in).
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrideMex.Hosting;

namespace SampleApp
{
    public static class SampleApplication
    {
        /// <summary>
        /// The application with a window: a control listing its arguments and input properties,
        /// and a field to type notes in. The argument "properties" gives it a property page;
        /// "throw" makes it fail at start.
        /// </summary>
        public static Control CreateJaltetraApplication(string arguments, IDictionary inputProperties, IDictionary outputProperties)
        {
            Trace.WriteLine("SampleApp started in app domain " + AppDomain.CurrentDomain.Id + ": " + Describe(arguments, inputProperties).Replace(Environment.NewLine, "; "));
            string[] words = arguments.Split(' ');
            if (words.Contains("throw"))
            {
                throw new InvalidOperationException("SampleApp was asked to fail at start");
            }
            if (words.Contains("properties"))
            {
                PropertyPageCallback.CreatePropertyPageCallback = () => new TextBox { Name = "SampleProperties", Multiline = true, Width = 240, Height = 120, Text = "Sample properties" };
            }
            outputProperties["MainFrameTitle_String"] = "Sample application";
            var view = new UserControl { Name = "SampleView", Width = 480, Height = 320 };
            view.Controls.Add(new TextBox
            {
                Name = "Details",
                Multiline = true,
                ReadOnly = true,
                Bounds = new Rectangle(0, 0, 480, 290),
                TabIndex = 0,
                Text = Describe(arguments, inputProperties)
            });
            view.Controls.Add(new TextBox { Name = "Notes", Bounds = new Rectangle(0, 295, 480, 25), TabIndex = 1 });
            return view;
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
