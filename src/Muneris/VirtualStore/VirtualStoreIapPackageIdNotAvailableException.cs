/*
 * Adds no members; its type alone sets it apart from other VirtualStoreException cases.
 */
using System;

namespace Muneris.VirtualStore
{
    public class VirtualStoreIapPackageIdNotAvailableException : VirtualStoreException
    {
        public VirtualStoreIapPackageIdNotAvailableException(String msg) : base(msg) { }
    }
}
