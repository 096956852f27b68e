/*
 * Message-only VirtualStoreException subclass with an empty constructor body.
 */
using System;

namespace Muneris.VirtualStore
{ 
    public class VirtualStoreProductPackageNotFoundException : VirtualStoreException
    {
        public VirtualStoreProductPackageNotFoundException(String msg) : base(msg)
        { 
        }
    }
}
