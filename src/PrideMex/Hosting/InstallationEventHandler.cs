/*
 * Declares the event-handler signature raised when an installation is canceled.
 */
namespace PrideMex.Hosting
{
    internal delegate void InstallationCanceledEventHandler(object sender, InstallationCanceledEventArgs e);
}
