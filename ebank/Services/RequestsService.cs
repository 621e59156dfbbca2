/*
 * Sends JSON requests to an HTTP API through one static HttpClient and turns each reply into a
 * TResult. Every call checks connectivity first, then resets the client's default headers, sends
 * the request, and either deserializes the body or builds an error result. Offline and non-success
 * replies are reported inside the result through SessionTag rather than thrown, so TResult must
 * implement IResponse and have a parameterless constructor.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using ebank.Models.Interfases;
using ebank.Models.Base;

namespace ebank.Services
{
    public class RequestsService : IRequestsService
    {
        #region Fields

        private readonly JsonSerializer _serializer = new JsonSerializer();
        /// <summary>
        /// Static, so every RequestsService shares one client and its default headers.
        /// </summary>
        private static HttpClient _instance;

        #endregion

        #region Constructors

        #endregion

        #region Methods

        private static HttpClient HttpClientInstance
        {
            get
            {
                // Created on first use and reused after.
                return _instance ?? CreateInstance();
            }
        }

        private static HttpClient CreateInstance()
        {
            // GZip decompression pairs with the gzip Accept-Encoding added in SetupHttpClient. The
            // 30 second timeout makes a slow call throw TaskCanceledException, which these methods
            // do not catch.
            _instance = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip });
            _instance.Timeout = new TimeSpan(0, 0, 30);

            return _instance;
        }

        public async Task<TResult> GetAsync<TResult>(string uri)
        {
            TResult ret = await CheckInternetConnection<TResult>();
            // For a reference type, a non-null value here is the offline error object, returned
            // without touching the network.
            if (ret != null)
            {
                return ret;
            }

            SetupHttpClient();

            HttpResponseMessage response = await HttpClientInstance.GetAsync(uri).ConfigureAwait(false);
            return await HandleResponse<TResult>(response);

        }

        public Task<TResult> PostAsync<TResult>(string uri, TResult data)
        {
            // The request and the reply share one type.
            return PostAsync<TResult, TResult>(uri, data);

        }

        public async Task<TResult> PostAsync<TRequest, TResult>(string uri, TRequest data)
        {
            
            TResult ret = await CheckInternetConnection<TResult>();
            if (ret != null)
            {
                return ret;
            }

            SetupHttpClient();

            // Serialization runs on the thread pool.
            var json = await Task.Run(() => JsonConvert.SerializeObject(data)).ConfigureAwait(false);
            var httpContent = new StringContent(json, Encoding.UTF8, "application/json");

            HttpResponseMessage response = await HttpClientInstance.PostAsync(uri, httpContent).ConfigureAwait(false);
            return await HandleResponse<TResult>(response);

        }

        public Task<TResult> PutAsync<TResult>(string uri, TResult data)
        {
            return PutAsync<TResult, TResult>(uri, data);
        }

        public async Task<TResult> PutAsync<TRequest, TResult>(string uri, TRequest data)
        {
            var ret = await CheckInternetConnection<TResult>();
            if (ret != null)
            {
                return ret;
            }

            SetupHttpClient();

            var json = await Task.Run(() => JsonConvert.SerializeObject(data)).ConfigureAwait(false);
            var httpContent = new StringContent(json, Encoding.UTF8, "application/json");

            HttpResponseMessage response = await HttpClientInstance.PutAsync(uri, httpContent).ConfigureAwait(false);
            return await HandleResponse<TResult>(response);

        }

        #endregion

        #region Utility Methods

        private async Task<TResult> CheckInternetConnection<TResult>()
        {
            // Anything but full internet access, including constrained or local-only networks,
            // counts as offline.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                return await Task.Run(() =>
                {
                    return ErrorResponse<TResult>("Problema de Comunicación. Revise su conexión a internet...");
                });
            }
            // This is null for reference types, which tells callers to go ahead.
            return default;
        }

        private void SetupHttpClient()
        {
            // Headers are reset on every request because the client and its default headers are
            // shared by all callers.
            var client = HttpClientInstance;

            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.AcceptEncoding.Clear();
            client.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue() { NoCache = true };

            var authToken = Helpers.Settings.ApiAuthToken;
            // Uses the token current at the time of the call; when it is empty, any header left
            // from an earlier call is removed.
            if (!string.IsNullOrEmpty(authToken))
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
            else
                client.DefaultRequestHeaders.Authorization = null;
        }

        private async Task<TResult> HandleResponse<TResult>(HttpResponseMessage response)
        {
            // Non-success codes become an error result holding the status, such as Status=NotFound
            // for a 404, and the body is not read.
            if (!response.IsSuccessStatusCode)
            {
                return ErrorResponse<TResult>($"Problema de Comunicación. Status={response.StatusCode}");
            }
            using (var stream = await response.Content.ReadAsStreamAsync())
            using (var reader = new StreamReader(stream))
            using (var json = new JsonTextReader(reader))
            {
                // Streams the body into the serializer without building a string first.
                return await Task.Run(() => _serializer.Deserialize<TResult>(json)).ConfigureAwait(false);
            }
        }
        private TResult ErrorResponse<TResult>(string message)
        {
            // Needs a parameterless constructor, and a TResult that does not implement IResponse
            // throws InvalidCastException here.
            var response = (IResponse)Activator.CreateInstance<TResult>();

            response.SessionTag = new BaseCallInfo
            {
                IsSuccessFull = false,
                Message = message
            };

            return (TResult)response;
        }

        #endregion
    }

}
