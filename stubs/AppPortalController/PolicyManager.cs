// A stand-in for the App Portal's policy manager application (TALROTRO.APPPORTAL.CONTROLLER), which
// is not part of this product. The Office host starts it as a UI-less Office application; the build
// installs it with its metadata into Applications/TALROTRO.APPPORTAL.CONTROLLER/1.0.0.0 of the
// projects that reference it.
using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using PrideMex.Hosting;
using Talrotro;

namespace AppPortalController
{
    /// <summary>
    /// A stand-in for the App Portal's policy manager application (TALROTRO.APPPORTAL.CONTROLLER),
    /// which is no part of the host. Told of the user's session, it has the host stop the App
    /// Portal applications when the user logs out, and check them when the user logs in.
    /// </summary>
    public static class PolicyManager
    {
        public static void RegisterFactory(object cookie)
        {
            var services = (IServiceContainer)cookie;
            var reply = (Action<string, byte[]>)services.GetService(typeof(Action<string, byte[]>));
            services.AddService(typeof(MessageHandler), new MessageHandler((schema, headers, data) =>
            {
                var message = new PrideMex.Hosting.Office.Internal.TopLevelMessage();
                CodecUtil.BerDecode(message, data);
                if (message.GetSelectionId() != PrideMex.Hosting.Office.Internal.TopLevelMessage.SelectionId.SessionEvent)
                {
                    return;
                }
                bool loggedIn = message.SessionEvent.IsLogged;
                Trace.WriteLine("AppPortalController: the user is " + (loggedIn ? "logged in" : "logged out"));
                var policy = new PrideMex.Hosting.Office.Internal.TopLevelMessage
                {
                    PolicyUpdate = new PrideMex.Hosting.Office.Internal.Policy { StopExisting = !loggedIn, CheckPermissions = loggedIn }
                };
                using (var stream = new MemoryStream())
                {
                    CodecUtil.BerEncode(stream, policy);
                    reply(schema, stream.ToArray());
                }
            }));
        }
    }
}
