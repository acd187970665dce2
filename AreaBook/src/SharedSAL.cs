/*
 * Sends every call through Send, which resolves the endpoint against Config.ServiceUrl, adds the
 * Parse application and REST key headers, writes any body as camel-cased JSON and returns the
 * response text. All calls share one HttpClient, whose handler keeps cookies in one container, so
 * the cookie that sign-in sets goes with each later call. The public methods differ only in how
 * they build the URL and read the text: the whole body, one root property, or the raw string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace AreaBook
{
    /// <summary>
    /// HTTP calls to the app's services at Config.ServiceUrl, keeping the sign-in cookie. Every failed
    /// call (no connection, a status that is not success) throws SALException.
    /// </summary>
    public static class SharedSAL
    {
        public const string EndpointSignIn = "signin";
        public const string EndpointCurrentUser = "user";
        public const string EndpointUnit = "unit";
        /// <summary>
        /// Callers fill the %@ slot with Replace, as CallingsSAL does with the unit number.
        /// </summary>
        public const string EndpointHouseholds = "units/%@/households";
        public const string EndpointCallings = "units/%@/callings";
        public const string EndpointRecords = "1/classes/Record";
        public const string EndpointBatch = "1/batch";
        public const string EndpointCreateRecord = "1/functions/createRecord";
        public const string EndpointDeleteRecord = "1/functions/deleteRecord";

        static readonly CookieContainer _cookies = new CookieContainer();
        /// <summary>
        /// A single static client for the process, so every call shares its connections and the
        /// cookie container.
        /// </summary>
        static readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = _cookies });
        /// <summary>
        /// The camel-case resolver turns C# names such as MemberIds into memberIds in request
        /// bodies. It is used only for writing; responses are parsed with default settings, where
        /// Json.NET matches names regardless of case.
        /// </summary>
        static readonly JsonSerializerSettings _settings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };

        public static async Task<T> Get<T>(string endpoint)
        {
            return JsonConvert.DeserializeObject<T>(await Send(HttpMethod.Get, endpoint, null));
        }

        /// <summary>
        /// Appends data as key=value pairs, unescaped, and reads the result from rootProperty.
        /// </summary>
        public static async Task<T> Get<T>(string endpoint, Dictionary<string, string> data, string rootProperty)
        {
            // Neither keys nor values are escaped, so a value must hold no & or =. Example:
            // where=x and limit=5 give the query where=x&limit=5.
            var query = string.Join("&", data.Select(d => d.Key + "=" + d.Value));
            var body = await Send(HttpMethod.Get, endpoint + "?" + query, null);
            // When rootProperty is missing, the indexer gives null and ToObject throws
            // NullReferenceException, not SALException.
            return JObject.Parse(body)[rootProperty].ToObject<T>();
        }

        public static async Task<T> Post<T>(string endpoint, object data)
        {
            var body = await Send(HttpMethod.Post, endpoint, data);
            // When T is string, the body is returned unparsed, because raw text is not valid JSON
            // for a string.
            return typeof(T) == typeof(string) ? (T)(object)body : JsonConvert.DeserializeObject<T>(body);
        }

        public static Task<string> Put(string endpoint, object data)
        {
            return Send(HttpMethod.Put, endpoint, data);
        }

        public static Task<string> Delete(string endpoint, string objectId)
        {
            // objectId becomes a path segment: Delete(EndpointRecords, "abc") sends DELETE
            // 1/classes/Record/abc.
            return Send(HttpMethod.Delete, endpoint + "/" + objectId, null);
        }

        public static void ClearCookies()
        {
            foreach (Cookie cookie in _cookies.GetAllCookies()) {
                cookie.Expired = true;
            }
        }

        static async Task<string> Send(HttpMethod method, string endpoint, object data)
        {
            try {
                var request = new HttpRequestMessage(method, new Uri(new Uri(Config.ServiceUrl), endpoint));
                request.Headers.Add("X-Parse-Application-Id", Config.ParseApplicationId);
                request.Headers.Add("X-Parse-REST-API-Key", Config.ParseRestAPIKey);
                if (data != null) {
                    request.Content = new StringContent(JsonConvert.SerializeObject(data, _settings), Encoding.UTF8, "application/json");
                }
                using (var response = await _client.SendAsync(request)) {
                    var body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) {
                        // The message carries the method, endpoint and status, such as "GET user
                        // answered 401 Unauthorized"; the body is dropped.
                        throw new SALException(method + " " + endpoint + " answered " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                    return body;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException) {
                // Only transport failures, timeouts (TaskCanceledException) and a malformed URL
                // are wrapped here. JSON errors in the typed methods come after Send returns and
                // pass through unchanged.
                throw new SALException(method + " " + endpoint + " failed: " + e.Message, e);
            }
        }
    }
}
