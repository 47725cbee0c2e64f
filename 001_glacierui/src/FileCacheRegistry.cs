/*
 * Hands out one shared FileCache2 per path so that every caller tracks the same ranges, locking
 * the dictionary for each lookup and change.
 */
using System.Collections.Generic;

public static class FileCacheRegistry {
    /// <summary>
    /// The length matters only when the cache is first created; later calls with a different length
    /// get the existing cache unchanged.
    /// </summary>
    public static FileCache2 GetOrCreate(string path, long length) {
        lock (FileCacheRegistry.caches) {
            if (!FileCacheRegistry.caches.ContainsKey(path)) {
                FileCacheRegistry.caches.Add(path, new FileCache2(path, length));
            }
            return FileCacheRegistry.caches[path];
        }
    }
    /// <summary>
    /// Only forgets the cache; its files and metadata stay on disk unless Clear was called.
    /// </summary>
    public static void Remove(string path) {
        lock (FileCacheRegistry.caches) {
            if (!FileCacheRegistry.caches.ContainsKey(path)) {
                Logger.Instance.Warning(StringTable.a(51360) + path);
            }
            else {
                FileCacheRegistry.caches.Remove(path);
            }
        }
    }
    private static Dictionary<string, FileCache2> caches;
    static FileCacheRegistry() {
        FileCacheRegistry.caches = new Dictionary<string, FileCache2>();
    }
}
