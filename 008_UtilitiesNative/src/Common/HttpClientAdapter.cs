/*
 * Implements IHttpClient on top of HttpClient. Each verb awaits the matching HttpClient call and
 * wraps the response, so callers see only its status, content and success check. Dispose disposes
 * the wrapped HttpClient.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace UtilitiesNative.Common
{
	public class HttpClientAdapter : IHttpClient
	{
		private class HttpResponseMessageImpl : IHttpClient.IHttpResponseMessage
		{
			private readonly HttpResponseMessage httpResponseMessage;

			public HttpResponseMessageImpl(HttpResponseMessage httpResponseMessage)
			{
				this.httpResponseMessage = httpResponseMessage;
			}

			public void EnsureSuccessStatusCode()
			{
				// Throws HttpRequestException for any non-2xx status.
				httpResponseMessage.EnsureSuccessStatusCode();
			}

			/// <summary>
			/// Casts the enum to its numeric code, so Bad Gateway becomes 502, the value
			/// AbstractHttpClient compares against.
			/// </summary>
			public int StatusCode => (int) httpResponseMessage.StatusCode;

			public HttpContent Content => httpResponseMessage.Content;
		}

		private readonly HttpClient httpClient;

		public HttpClientAdapter(HttpClient httpClient)
		{
			this.httpClient = httpClient;
		}

		public async Task<IHttpClient.IHttpResponseMessage> GetAsync(string requestUri)
		{
			// Requests pass through unchanged; no retries or status checks happen here.
			return new HttpResponseMessageImpl(await httpClient.GetAsync(requestUri));
		}

		public async Task<IHttpClient.IHttpResponseMessage> PostAsync(string requestUri, HttpContent content)
		{
			return new HttpResponseMessageImpl(await httpClient.PostAsync(requestUri, content));
		}

		public async Task<IHttpClient.IHttpResponseMessage> PutAsync(string requestUri, HttpContent content)
		{
			return new HttpResponseMessageImpl(await httpClient.PutAsync(requestUri, content));
		}

		public async Task<IHttpClient.IHttpResponseMessage> DeleteAsync(string requestUri)
		{
			return new HttpResponseMessageImpl(await httpClient.DeleteAsync(requestUri));
		}

		#region {IDisposable}

		public void Dispose()
		{
			httpClient.Dispose();
		}

		#endregion
	}
}
