// Stand-in for Acumatica: PX.Caching page cache control (the host's ICacheControl<PageCache> service).
using System;

namespace PX.Caching
{
	public class PageCache
	{
	}

	public interface ICacheControl<T>
	{
		void InvalidateCache();
	}

	public class CacheControl<T> : ICacheControl<T>
	{
		private int _invalidations;

		public int Invalidations => _invalidations;

		public void InvalidateCache()
		{
			System.Threading.Interlocked.Increment(ref _invalidations);
		}
	}
}
