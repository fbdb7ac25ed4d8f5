/*
 * Wraps an HttpClient as an IHttpClient; disposing the wrapper disposes it.
 */
using System.Net.Http;

namespace UtilitiesNative.Common
{
	public static class HttpClientExtentions
	{
		public static IHttpClient Wrap(this HttpClient httpClient)
		{
			return new HttpClientAdapter(httpClient);
		}
	}
}
