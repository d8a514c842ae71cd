/*
 * Keeps rendered preview HTML in memory under string keys, bounded by a total size in UTF-8 bytes.
 * CachePage evicts the entries with the oldest LastAccessUtc until the new page fits.
 * GetCachedPage refreshes that timestamp on each hit, so recently read pages last longest.
 * _currentSizeBytes is the running sum of the stored entries' SizeBytes and changes only under the
 * write lock. Every locked call waits at most five seconds and on timeout gives up quietly instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Document_Viewer.Services
{
    /// <summary>
    /// Thread-safe preview cache manager with LRU (Least Recently Used) eviction.
    /// Reduces repeated HTML rendering for large document previews.
    /// 
    /// Features:
    /// - Thread-safe with ReaderWriterLockSlim (multiple readers, exclusive writers)
    /// - LRU eviction: removes oldest entries when cache exceeds size limit
    /// - Automatic cleanup on dispose
    /// </summary>
    public sealed class PreviewCacheManager : IDisposable
    {
        private const int DefaultMaxCacheSize = 50 * 1024 * 1024; // 50 MB
        private const int MaxPageCount = 1000;
        private const int ReaderWriterLockTimeoutMs = 5000;

        private readonly long _maxSizeBytes;
        private readonly Dictionary<string, CacheEntry> _cache;
        private readonly ReaderWriterLockSlim _cacheLock;
        private long _currentSizeBytes = 0;
        private bool _disposed = false;

        private sealed class CacheEntry
        {
            public string Key { get; set; }
            public string Html { get; set; }
            public long SizeBytes { get; set; }
            public DateTime LastAccessUtc { get; set; }
        }

        /// <summary>
        /// Creates a new cache manager instance.
        /// </summary>
        /// <param name="maxSizeBytes">Maximum cache size in bytes (default: 50 MB)</param>
        public PreviewCacheManager(long maxSizeBytes = DefaultMaxCacheSize)
        {
            // Zero or a negative size falls back to the 50 MB default, so the budget is always
            // positive.
            _maxSizeBytes = maxSizeBytes > 0 ? maxSizeBytes : DefaultMaxCacheSize;
            _cache = new Dictionary<string, CacheEntry>();
            _cacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        }

        /// <summary>
        /// Retrieves cached preview HTML for a given cache key.
        /// Updates LRU timestamp on hit.
        /// </summary>
        /// <param name="cacheKey">Unique key</param>
        /// <returns>Cached HTML, or null if not found</returns>
        public string GetCachedPage(string cacheKey)
        {
            ThrowIfDisposed();
            ArgumentNullException.ThrowIfNull(cacheKey);

            // A timed-out read is reported the same way as a miss.
            if (!_cacheLock.TryEnterReadLock(ReaderWriterLockTimeoutMs))
                return null;

            try
            {
                if (_cache.TryGetValue(cacheKey, out CacheEntry entry))
                {
                    // A hit moves this entry to the back of the eviction order by stamping the
                    // current UTC time.
                    entry.LastAccessUtc = DateTime.UtcNow;
                    return entry.Html;
                }
                return null;
            }
            finally
            {
                _cacheLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Caches a preview HTML page with size-based eviction.
        /// </summary>
        /// <param name="cacheKey">Unique key</param>
        /// <param name="html">Preview HTML content</param>
        public void CachePage(string cacheKey, string html)
        {
            ThrowIfDisposed();
            ArgumentNullException.ThrowIfNull(cacheKey);
            ArgumentNullException.ThrowIfNull(html);

            // The size counted is the UTF-8 encoded length, so "héllo" counts 6 bytes, not 5
            // characters. Pages larger than a quarter of the budget are refused before the lock is
            // taken, and any older entry under that key is kept. With the 50 MB default, that
            // limit is 13,107,200 bytes.
            long htmlSizeBytes = Encoding.UTF8.GetByteCount(html);

            // Don't cache extremely large pages
            if (htmlSizeBytes > _maxSizeBytes / 4)
                return;

            if (!_cacheLock.TryEnterWriteLock(ReaderWriterLockTimeoutMs))
                return;

            try
            {
                // Remove existing entry if present
                if (_cache.TryGetValue(cacheKey, out CacheEntry existing))
                {
                    // Subtracting the old copy's size first means re-caching a key is measured
                    // only by its new content. The old copy can therefore never cause evictions.
                    _currentSizeBytes -= existing.SizeBytes;
                    _cache.Remove(cacheKey);
                }

                // Evict old entries until there's room
                while (_currentSizeBytes + htmlSizeBytes > _maxSizeBytes && _cache.Count > 0)
                {
                    // Example: with a 100-byte budget holding A (40 bytes, read earlier) and B (50
                    // bytes), adding 30 bytes gives 90 + 30 = 120 > 100, so A is removed. Then 50
                    // + 30 = 80 fits and the loop stops. Each pass sorts all entries to find the
                    // oldest. The Count guard stops the loop on an empty cache, and the new page
                    // then fits because it is at most a quarter of the budget.
                    string oldestKey = _cache.Values
                        .OrderBy(e => e.LastAccessUtc)
                        .First()
                        .Key;

                    _currentSizeBytes -= _cache[oldestKey].SizeBytes;
                    _cache.Remove(oldestKey);
                }

                // Add new entry
                _cache[cacheKey] = new CacheEntry
                {
                    Key = cacheKey,
                    Html = html,
                    SizeBytes = htmlSizeBytes,
                    LastAccessUtc = DateTime.UtcNow
                };

                _currentSizeBytes += htmlSizeBytes;
            }
            finally
            {
                _cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Clears the entire cache.
        /// </summary>
        public void Clear()
        {
            ThrowIfDisposed();

            if (!_cacheLock.TryEnterWriteLock(ReaderWriterLockTimeoutMs))
                return;

            try
            {
                _cache.Clear();
                _currentSizeBytes = 0;
            }
            finally
            {
                _cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Gets current cache size in bytes.
        /// </summary>
        public long CurrentSizeBytes
        {
            get
            {
                if (!_cacheLock.TryEnterReadLock(ReaderWriterLockTimeoutMs))
                    return 0;

                try
                {
                    return _currentSizeBytes;
                }
                finally
                {
                    _cacheLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Gets cache statistics.
        /// </summary>
        public (int EntryCount, long SizeKB) GetCacheStats()
        {
            if (!_cacheLock.TryEnterReadLock(ReaderWriterLockTimeoutMs))
                return (0, 0);

            try
            {
                // SizeKB uses integer division, so 1,536 bytes reports 1.
                return (_cache.Count, _currentSizeBytes / 1024);
            }
            finally
            {
                _cacheLock.ExitReadLock();
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("PreviewCacheManager");
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            if (_cacheLock.TryEnterWriteLock(ReaderWriterLockTimeoutMs))
            {
                try
                {
                    _cache.Clear();
                    _currentSizeBytes = 0;
                }
                finally
                {
                    _cacheLock.ExitWriteLock();
                    _cacheLock.Dispose();
                }
            }

            // After this point GetCachedPage, CachePage and Clear throw ObjectDisposedException,
            // and a second Dispose returns at once.
            _disposed = true;
        }
    }
}
