/*
 * A VirtualStoreException subtype whose only content is the message it forwards.
 */
using System;

namespace Muneris.VirtualStore
{
    public class VirtualStoreIapBadReceiptException : VirtualStoreException
    {
        public VirtualStoreIapBadReceiptException(String msg) : base(msg) { }
    }
}
