// Stand-in for UnityEngine.WWW: a download. No address is reached here; it ends at once, with no data.
namespace UnityEngine
{
	public class WWW : System.IDisposable
	{
		public WWW(string url)
		{
			this.url = url;
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "offline"; } }
		public Texture2D texture { get { return new Texture2D(); } }

		public void Dispose()
		{
		}
	}
}
