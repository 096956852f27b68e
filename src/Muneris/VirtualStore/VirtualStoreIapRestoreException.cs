/*
 * Message-only VirtualStoreException subtype, recognisable by its type alone.
 */
namespace Muneris.VirtualStore
{
    public class VirtualStoreIapRestoreException : VirtualStoreException
    {
        public VirtualStoreIapRestoreException(string msg) : base(msg) { }
    }
}
