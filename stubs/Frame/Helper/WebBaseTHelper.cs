// Stand-in for the host framework's HTTP helper (NormeLor.Frame.Core.Common.Helper): real HTTP
// through System.Net.Http, each call's outcome as a result instead of an exception.
using NormeLor.Frame.Core.Common.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace NormeLor.Frame.Core.Common.Helper
{
    /// <summary>
    /// How a reply's JSON member names are read.
    /// </summary>
    public enum SerializeJson
    {
        /// <summary>
        /// camelCase names, matched without regard to case.
        /// </summary>
        CamelCase
    }

    /// <summary>
    /// Sends a request and reads a 2xx reply into Value with Success true; any other status, or a
    /// failure to reach the server or read the reply, gives Success false with Code and Msg.
    /// </summary>
    public static class WebBaseTHelper
    {
        private static readonly HttpClient Client = new HttpClient();
        private static readonly JsonSerializerOptions CamelCaseOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        public static ResultBaseTModel<T> HttpClientPost<T>(string url, string body, IDictionary<string, string> headers = null, string contentType = "application/json", SerializeJson? serializeJson = null)
            => HttpClientPostAsync<T>(url, body, headers, contentType, serializeJson).GetAwaiter().GetResult();

        public static ResultBaseTModel<T> HttpClientGet<T>(string url, IDictionary<string, string> headers = null, string contentType = "application/json", SerializeJson? serializeJson = null)
            => HttpClientGetAsync<T>(url, headers, contentType, serializeJson).GetAwaiter().GetResult();

        public static ResultBaseTModel<T> HttpClientPatch<T>(string url, string body, IDictionary<string, string> headers = null, string contentType = "application/json", SerializeJson? serializeJson = null)
            => HttpClientPatchAsync<T>(url, body, headers, contentType, serializeJson).GetAwaiter().GetResult();

        public static ResultBaseTModel<T> HttpClientDelete<T>(string url, string body, IDictionary<string, string> headers = null, string contentType = "application/json", SerializeJson? serializeJson = null)
            => HttpClientDeleteAsync<T>(url, body, headers, contentType, serializeJson).GetAwaiter().GetResult();

        public static Task<ResultBaseTModel<T>> HttpClientPostAsync<T>(string url, string body, IDictionary<string, string> headers = null, string contentType = "application/json", SerializeJson? serializeJson = null)
            => SendAsync<T>(HttpMethod.Post, url, body, headers, contentType, serializeJson);

        public static Task<ResultBaseTModel<T>> HttpClientGetAsync<T>(string url, IDictionary<string, string> headers = null, string contentType = "application/json", SerializeJson? serializeJson = null)
            => SendAsync<T>(HttpMethod.Get, url, null, headers, contentType, serializeJson);

        public static Task<ResultBaseTModel<T>> HttpClientPatchAsync<T>(string url, string body, IDictionary<string, string> headers = null, string contentType = "application/json", SerializeJson? serializeJson = null)
            => SendAsync<T>(HttpMethod.Patch, url, body, headers, contentType, serializeJson);

        public static Task<ResultBaseTModel<T>> HttpClientDeleteAsync<T>(string url, string body, IDictionary<string, string> headers = null, string contentType = "application/json", SerializeJson? serializeJson = null)
            => SendAsync<T>(HttpMethod.Delete, url, body, headers, contentType, serializeJson);

        private static async Task<ResultBaseTModel<T>> SendAsync<T>(HttpMethod method, string url, string body, IDictionary<string, string> headers, string contentType, SerializeJson? serializeJson)
        {
            ResultBaseTModel<T> result = new ResultBaseTModel<T>();
            try
            {
                using HttpRequestMessage request = new HttpRequestMessage(method, url);
                request.Headers.Accept.ParseAdd(contentType);
                if (body != null)
                {
                    request.Content = new StringContent(body, Encoding.UTF8, contentType);
                }
                foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using HttpResponseMessage response = await Client.SendAsync(request).ConfigureAwait(false);
                string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    result.Value = serializeJson == SerializeJson.CamelCase
                        ? JsonSerializer.Deserialize<T>(text, CamelCaseOptions)
                        : JsonSerializer.Deserialize<T>(text);
                    result.Success = true;
                }
                else
                {
                    result.Code = ((int)response.StatusCode).ToString();
                    result.Msg = $"{method} {url}: {(int)response.StatusCode} {response.ReasonPhrase} {text}".TrimEnd();
                }
            }
            catch (Exception ex)
            {
                result.Code = ex.GetType().Name;
                result.Msg = $"{method} {url}: {ex.Message}";
            }
            return result;
        }
    }
}
