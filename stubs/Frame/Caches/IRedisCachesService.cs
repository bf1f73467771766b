// Stand-in for the host's cache plug-in contract (NormeLor.Service.Plugin.Caches): the string and
// hash calls the FeiShu plug-in makes on the host's Redis cache.
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.Caches
{
    public interface IRedisCachesService
    {
        /// <summary>
        /// The value stored under key, or defaultValue when there is none or it has expired.
        /// </summary>
        Task<T> StringGetAsync<T>(string key, T defaultValue);

        /// <summary>
        /// Stores value under key for the given seconds; an existing value is replaced only when
        /// overwrite is true. Returns whether the value was stored.
        /// </summary>
        Task<bool> StringAddAsync<T>(string key, T value, int seconds, bool overwrite);

        /// <summary>
        /// Stores value as the field of the hash at key; an existing field is replaced only when
        /// overwrite is true. Returns whether the value was stored.
        /// </summary>
        Task<bool> HashAddAsync<T>(string key, string field, T value, bool overwrite);

        /// <summary>
        /// The field of the hash at key, or defaultValue when there is none.
        /// </summary>
        Task<T> HashGetAsync<T>(string key, string field, T defaultValue);
    }
}
