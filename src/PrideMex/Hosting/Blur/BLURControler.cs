/*
 * Declares the numeric message codes and version number of the Blur protocol, plus an interface
 * that supplies a service provider and an init action.
 */
using System;
using IServiceProvider = System.IServiceProvider;

namespace PrideMex.Hosting.Blur
{
    static internal class BlurProtocol
    {
        public enum MessageType
        {
            ScBlurCreateObj = 1,
            ScBlurDestroyObj = 2,
            ScBlurMessage = 3,
            ScBlurTalkback = 4,
            ScBlurCreateRouter = 5,
            ScBlurHwndReq = 6,
            ScBlurHwndResp = 7,
            ScBlurSchemaMsg = 8,
            ScBlurCreateRouterAck = 9,
            ScBlurDestroyRouter = 10,
            ScBlurSlRouterGreeting = 11, // SL knows the routerId, and wants an ack
            ScBlurServiceMsg = 12
        }

        public const int ProtocolVersion = 2;
    }

    public interface IAppCommunicationComponent
    {
        IServiceProvider GetServiceProvider();
        /// <summary>
        /// Returns an Action rather than running initialization, so the caller decides when it
        /// runs.
        /// </summary>
        Action GetInitAction(CreateAppArgs args);
    }
}
