namespace Talrotro.Util
{
	internal class CONST
	{
		// Message Tail: 0x55555555
		public const uint MSG_TAIL = 0x55555555;
	}
}
