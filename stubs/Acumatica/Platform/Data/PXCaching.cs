// Stand-in for Acumatica: PX.Caching page cache control (the host's ICacheControl<PageCache> service).
using System;

namespace PX.Caching
{
	/// <summary>The cache of rendered pages.</summary>
	public class PageCache
	{
	}

	/// <summary>Invalidates a cache of kind T.</summary>
	public interface ICacheControl<T>
	{
		void InvalidateCache();
	}

	/// <summary>The host's cache control: counts invalidations so a test can read them.</summary>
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
