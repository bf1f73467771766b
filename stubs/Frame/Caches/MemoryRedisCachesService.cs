// Stand-in for the host's Redis cache plug-in: the same calls done in memory, expiry handed to
// Microsoft.Extensions.Caching.Memory. Values are kept as JSON, so a read gives a copy of what was
// stored, as a Redis round trip does.
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.Caches
{
    /// <summary>
    /// Keeps every key in a MemoryCache inside this process, so entries vanish when it ends and no
    /// other process sees them, unlike a Redis server, which outlives its clients and is shared by
    /// them.
    /// </summary>
    public class MemoryRedisCachesService : IRedisCachesService
    {
        private readonly MemoryCache cache = new MemoryCache(new MemoryCacheOptions());
        private readonly object gate = new object();

        public Task<T> StringGetAsync<T>(string key, T defaultValue)
        {
            return Task.FromResult(cache.TryGetValue(key, out string json) ? JsonSerializer.Deserialize<T>(json) : defaultValue);
        }

        public Task<bool> StringAddAsync<T>(string key, T value, int seconds, bool overwrite)
        {
            if (seconds <= 0)
            {
                return Task.FromResult(false);
            }
            lock (gate)
            {
                if (!overwrite && cache.TryGetValue(key, out string _))
                {
                    return Task.FromResult(false);
                }
                cache.Set(key, JsonSerializer.Serialize(value), TimeSpan.FromSeconds(seconds));
            }
            return Task.FromResult(true);
        }

        public Task<bool> HashAddAsync<T>(string key, string field, T value, bool overwrite)
        {
            ConcurrentDictionary<string, string> hash;
            lock (gate)
            {
                hash = cache.GetOrCreate(key, entry => new ConcurrentDictionary<string, string>());
            }
            string json = JsonSerializer.Serialize(value);
            if (overwrite)
            {
                hash[field] = json;
                return Task.FromResult(true);
            }
            return Task.FromResult(hash.TryAdd(field, json));
        }

        public Task<T> HashGetAsync<T>(string key, string field, T defaultValue)
        {
            if (cache.TryGetValue(key, out ConcurrentDictionary<string, string> hash) && hash.TryGetValue(field, out string json))
            {
                return Task.FromResult(JsonSerializer.Deserialize<T>(json));
            }
            return Task.FromResult(defaultValue);
        }
    }
}
