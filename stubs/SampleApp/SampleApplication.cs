// A sample smart-client application, which the host loads like any other: it shows what it was
// given. It is no part of the host; the build installs it with its metadata into the sample install
// folder (Applications/SAMPLE.APP/1.0.0.0 next to the terminal stand-in).
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrideMex.Hosting;
using PrideMex.Hosting.Service.Messaging;
using PrideMex.Util;

namespace SampleApp
{
    public static class SampleApplication
    {
        /// <summary>
        /// The application with a window: a control listing its arguments and input properties,
        /// and a field to type notes in. The argument "properties" gives it a property page;
        /// "throw" makes it fail at start. It shows what the terminal sends it (see Connect).
        /// </summary>
        public static Control CreateJaltetraApplication(string arguments, IDictionary inputProperties, IDictionary outputProperties)
        {
            Trace.WriteLine("SampleApp started in app domain " + AppDomain.CurrentDomain.Id + ": " + Describe(arguments, inputProperties).Replace(Environment.NewLine, "; "));
            string[] words = (arguments ?? "").Split(' ');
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
            Connect(words, (TextBox)view.Controls["Details"]);
            return view;
        }

        /// <summary>
        /// Takes the SC messages of the subject "sample" and the host messages the terminal sends.
        /// The argument request=text makes a host request; image=id[,id...] asks the host for
        /// images, talkbackimage=id asks for one through the talkback. A launch that gives no host
        /// access or no talkback gets a note of it instead.
        /// </summary>
        private static void Connect(string[] words, TextBox details)
        {
            Action<string> show = text =>
            {
                Trace.WriteLine("SampleApp " + text);
                if (details.IsHandleCreated)
                {
                    details.BeginInvoke((MethodInvoker)(() => details.AppendText(Environment.NewLine + text)));
                }
            };
            var services = (ServiceProviderImpl)ApplicationState.GetData("{204FDB7E-F4E3-4b70-8716-A9B4B7D61339}");
            services.ProcessScMessage.Subscribe("sample", (subject, headers, payload) => show(string.Format("got {0} ({1}): {2}",
                subject, string.Join(", ", headers.Keys.Cast<string>().Select(k => k + "=" + headers[k])), Encoding.UTF8.GetString(payload))));
            services.ProcessScMessage.BeginProcessing();

            var host = (IDictionary)ApplicationState.GetData("{579AC9A4-6DD4-4718-B63A-6F6DDBD78952}");
            if (host != null)
            {
                ((Action<Action<string>>)host["AddHandler"])(message => show("got host message " + message));
            }
            ScGetImageEventHandler answer = (imageId, cookie, result) =>
                show(string.Format("got image {0}: {1}", imageId, result.ImagePath ?? "error " + result.ErrorMessage));
            foreach (string[] pair in words.Select(w => w.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
            {
                switch (pair[0])
                {
                    case "request":
                        if (host == null)
                        {
                            show("has no host access for the request " + pair[1]);
                            break;
                        }
                        ((Action<string>)host["MakeRequest"])(pair[1]);
                        break;
                    case "image":
                        uint[] imageIds = pair[1].Split(',').Select(uint.Parse).ToArray();
                        if (imageIds.Length == 1)
                        {
                            ImageSourceService.Instance.GetImageById(imageIds[0], new object(), answer);
                        }
                        else
                        {
                            ImageSourceService.Instance.GetImageByIdBulk(imageIds, imageIds.Select(i => new object()).ToArray(), answer);
                        }
                        break;
                    case "replaceimage":
                        uint[] replacedIds = pair[1].Split(',').Select(uint.Parse).ToArray();
                        var replacedCookie = new object();
                        ImageSourceService.Instance.GetImageById(replacedIds[0], replacedCookie, answer);
                        ImageSourceService.Instance.Cancel(replacedCookie);
                        ImageSourceService.Instance.GetImageById(replacedIds[1], replacedCookie, answer);
                        break;
                    case "talkbackimage":
                        var talkback = (ScAppService)ApplicationState.GetData("{549988BB-201B-4519-8D45-AA411CB7B113}");
                        if (talkback == null)
                        {
                            show("has no talkback for the image " + pair[1]);
                            break;
                        }
                        uint id = uint.Parse(pair[1]);
                        services.ProcessScMessage.RegisterProcessImageByIdCallback(id, id, (imageId, correlationId, path, error) =>
                            show(string.Format("got image {0} through the talkback: {1}", imageId, string.IsNullOrEmpty(path) ? "error " + error : path)));
                        talkback.GetImageById(id, id);
                        break;
                }
            }
        }

        /// <summary>The application without a window, as a custom study runs; it fails at start when its context is "throw".</summary>
        public static object CreateJaltetraApplicationNoUI(string arguments, IDictionary inputProperties, IDictionary outputProperties)
        {
            Trace.WriteLine("SampleApp started without a window in app domain " + AppDomain.CurrentDomain.Id + ": " + Describe(arguments, inputProperties).Replace(Environment.NewLine, "; "));
            if ((inputProperties["CsContext"] as string) == "throw")
            {
                throw new InvalidOperationException("SampleApp was asked to fail at start");
            }
            return new object();
        }

        /// <summary>
        /// The application as the Office host runs it without a window: the cookie is the Office
        /// proxy's service container. It shows what the add-in sends it; with the application data
        /// "throw" it fails at start.
        /// </summary>
        public static void RegisterFactory(object cookie)
        {
            var services = (IServiceContainer)cookie;
            var inputProperties = (IDictionary)ApplicationState.GetData("InputProperties");
            Trace.WriteLine("SampleApp registered for Office as " + ((CreateAppArgs)services.GetService(typeof(CreateAppArgs))).ProgId
                            + " in app domain " + AppDomain.CurrentDomain.Id + ": " + Describe("", inputProperties).Replace(Environment.NewLine, "; "));
            if ((inputProperties["application data"] as string) == "throw")
            {
                throw new InvalidOperationException("SampleApp was asked to fail at start");
            }
            services.AddService(typeof(MessageHandler), new MessageHandler((schema, headers, data) =>
                Trace.WriteLine(string.Format("SampleApp got {0} from the add-in: {1}", schema, Encoding.UTF8.GetString(data)))));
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
