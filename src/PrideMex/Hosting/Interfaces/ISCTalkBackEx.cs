/*
 * Declares a talkback extension that lets callers record an error description.
 */
namespace PrideMex.Hosting.Interfaces
{
    internal interface ISCTalkBackEx
    {
        void SetErrorDescription(string description);
    }
}
