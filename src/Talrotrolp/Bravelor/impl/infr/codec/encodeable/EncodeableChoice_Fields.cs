/*
 * Defines -1 as the selection id of a choice with nothing selected.
 */
namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    public struct EncodeableChoice_Fields
    {
        public static readonly int INVALID_SELECTIONID = -1;
    }
}
