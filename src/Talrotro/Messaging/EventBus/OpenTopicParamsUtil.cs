/*
 * Converts between the public OpenTopicMode enum and its Msg wire counterpart, pairing CreateNew,
 * OpenAlways and OpenExisting with the MODE_ values of the same meaning. SubscribeEx uses
 * ToMsgType when it builds a Subscribe request.
 */
using System;

namespace Talrotro.Messaging.EventBus
{
	internal static class OpenTopicParamsUtil
    {
        public static OpenTopicMode FromMsgType(Msg.OpenTopicMode msgType) {
            switch (msgType) {
                case Msg.OpenTopicMode.MODE_CREATE_NEW:
                    return OpenTopicMode.CreateNew;
                case Msg.OpenTopicMode.MODE_OPEN_ALWAYS:
                    return OpenTopicMode.OpenAlways;
                case Msg.OpenTopicMode.MODE_OPEN_EXISTING:
                    return OpenTopicMode.OpenExisting;
                // A value outside the three known ones, such as a cast integer, throws
                // InvalidOperationException naming the value; ToMsgType below does the same.
                default:
                    throw new InvalidOperationException($"Invalid Msg.OpenTopicMode - {msgType}");
            }
        }

		public static Msg.OpenTopicMode ToMsgType(OpenTopicMode mode) {
            switch (mode) {
                case OpenTopicMode.CreateNew:
                    return Msg.OpenTopicMode.MODE_CREATE_NEW;
                case OpenTopicMode.OpenAlways:
                    return Msg.OpenTopicMode.MODE_OPEN_ALWAYS;
                case OpenTopicMode.OpenExisting:
                    return Msg.OpenTopicMode.MODE_OPEN_EXISTING;
                default:
                    throw new InvalidOperationException($"Invalid OpenTopicMode - {mode}");
            }
        }
    }
}
