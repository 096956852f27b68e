/*
 * VirtualStoreException subclass whose constructor does nothing beyond passing the message.
 */
using System;

namespace Muneris.VirtualStore
{
    public class VirtualStoreProductNotFoundException : VirtualStoreException
    {
        public VirtualStoreProductNotFoundException(String msg) : base(msg)
        {
        }
    }
}
