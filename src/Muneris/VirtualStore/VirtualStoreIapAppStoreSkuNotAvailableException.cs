/*
 * VirtualStoreException subtype that only passes its message to the base.
 */
using System;

namespace Muneris.VirtualStore
{
    public class VirtualStoreIapAppStoreSkuNotAvailableException : VirtualStoreException
    {
        public VirtualStoreIapAppStoreSkuNotAvailableException(String msg) : base(msg) { }
    }
}
