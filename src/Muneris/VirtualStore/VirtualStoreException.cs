/*
 * Common base type for virtual store errors, carrying only a message string.
 */
namespace Muneris.VirtualStore
{
    public class VirtualStoreException : MunerisException
    {
        public VirtualStoreException(string str) : base(str) { }
    }
}
