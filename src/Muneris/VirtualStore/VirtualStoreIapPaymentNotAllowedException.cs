/*
 * Another message-only subclass of VirtualStoreException with no further state.
 */
using System;

namespace Muneris.VirtualStore
{
    public class VirtualStoreIapPaymentNotAllowedException : VirtualStoreException
    {
        public VirtualStoreIapPaymentNotAllowedException(String msg) : base(msg) { }
    }
}
