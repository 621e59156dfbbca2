/*
 * Downloads an image over HTTP and returns its bytes, or null when the request fails in any way; a
 * single static HttpClient serves every call.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ebank.Services
{
    public static class ImageService
    {
        #region Static Fields

        private const int _downloadImageTimeoutInSeconds = 15;
        /// <summary>
        /// The client is shared across calls, and each download is cut off after the 15 second
        /// timeout above.
        /// </summary>
        private static HttpClient _httpClient =
            new HttpClient { Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds) };

        #endregion

        #region Methods

        public static async Task<byte[]> DownloadImageAsync(Uri imageUrl)
        {

            try
            {
                // Set on the shared client's default headers, so it applies to every request this
                // client sends.
                _httpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue() { NoCache = true };
                using (var httpResponse = await _httpClient.GetAsync(imageUrl))
                {
                    // Only 200 counts; another success code such as 204 also yields null.
                    if (httpResponse.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        return await httpResponse.Content.ReadAsByteArrayAsync();
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Errors, timeouts included, end here, so callers see only a null result.
                var str = ex.Message;
                return null;
            }
        }

        #endregion

    }
}
