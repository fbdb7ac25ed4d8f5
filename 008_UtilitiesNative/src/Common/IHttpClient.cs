/*
 * Minimal HTTP verb interface that AbstractHttpClient sends through, so another implementation can
 * replace HttpClient. Responses expose only a status code, content and a success check.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UtilitiesNative.Common
{
	public interface IHttpClient : IDisposable
	{
		public interface IHttpResponseMessage
		{
			void EnsureSuccessStatusCode();
			int StatusCode { get; }
			HttpContent Content { get; }
		}

		Task<IHttpResponseMessage> GetAsync(string requestUri);
		Task<IHttpResponseMessage> PostAsync(string requestUri, HttpContent content);
		Task<IHttpResponseMessage> PutAsync(string requestUri, HttpContent content);
		Task<IHttpResponseMessage> DeleteAsync(string requestUri);
	}
}
