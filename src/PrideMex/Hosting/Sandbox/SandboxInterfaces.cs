/*
 * Declares the callback invoked with an application's cookie when it closes.
 */
namespace PrideMex.Hosting.Sandbox
{
    public delegate void ApplicationClosed(string cookie);
}
