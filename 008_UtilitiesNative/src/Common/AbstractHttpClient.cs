/*
 * Base for typed HTTP API clients. A derived method calls a protected verb helper, and the helper
 * uses the caller's member name, minus a trailing "Async", as the path under apiUrl, with a query
 * string appended. Each request runs through the shared retry strategy, and inside it a 502
 * response is turned into an exception so the attempt is retried. Once the retry call returns, any
 * non-success status throws. Static helpers build the query string and JSON, text or protobuf
 * bodies, and the instance disposes the IHttpClient it is given.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Web;
using Google.Protobuf;
using Utilities.Common;
using Utilities.Strings;
using UtilitiesNative.Retries;

namespace UtilitiesNative.Common
{
	public abstract class AbstractHttpClient : IDisposable
	{
		/// <summary>
		/// Static, so one strategy instance serves every call from every derived client.
		/// </summary>
		private static IRetriesStrategy RetriesStrategy { get; } = new FixedDelayRetriesStrategy(3, 1000);

		private readonly IHttpClient httpClient;
		/// <summary>
		/// RequestUri joins this to the method name with "/", so it is expected without a trailing
		/// slash.
		/// </summary>
		private readonly string apiUrl;

		protected AbstractHttpClient(IHttpClient httpClient, string apiUrl)
		{
			this.httpClient = httpClient;
			this.apiUrl = apiUrl;
		}

		public static HttpClientAdapter CreateDefaultClientAdapter()
		{
			return new HttpClientAdapter(CreateDefaultClient());
		}

		public static HttpClient CreateDefaultClient()
		{
			// The handler decompresses gzip and deflate responses before Content is read.
			return new HttpClient(new HttpClientHandler()
			{
				AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
			});
		}

		/// <summary>
		/// The compiler fills methodName with the calling member's name, so a derived GetUsersAsync
		/// that calls this requests apiUrl/GetUsers. The returned content belongs to the caller.
		/// </summary>
		protected async Task<HttpContent> GetAsync(string attributes = null, bool verbose = false, [CallerMemberName] string methodName = null)
		{
			var requestUri = RequestUri(attributes, methodName);
			// The retry helper re-invokes the lambda on each attempt, so every retry sends a fresh
			// request.
			var responseMessage = await ExecuteWithRetriesStrategyAsync(() => httpClient.GetAsync(requestUri), methodName);
			await EnsureSuccessStatusCodeAsync(responseMessage);
			return responseMessage.Content;
		}

		protected async Task<string> GetAsStringAsync(string attributes = null, bool verbose = false, [CallerMemberName] string methodName = null)
		{
			// methodName is forwarded explicitly so the path names the derived caller rather than
			// this helper.
			var content = await GetAsync(attributes, verbose, methodName);
			return await content.ReadAsStringAsync();
		}

		protected async Task<T> GetAsJsonAsync<T>(string attributes = null, bool verbose = false, [CallerMemberName] string methodName = null)
		{
			throw new NotSupportedException();
		}

		protected async Task<HttpContent> PostAsync(string attributes = null, HttpContent content = null, [CallerMemberName] string methodName = null)
		{
			var requestUri = RequestUri(attributes, methodName);
			var responseMessage = await ExecuteWithRetriesStrategyAsync(() => httpClient.PostAsync(requestUri, content), methodName);
			await EnsureSuccessStatusCodeAsync(responseMessage);
			return responseMessage.Content;
		}

		protected async Task<string> PostAsStringAsync(string attributes = null, HttpContent content = null, bool verbose = false, [CallerMemberName] string methodName = null)
		{
			var resultContent = await PostAsync(attributes, content, methodName);
			return await resultContent.ReadAsStringAsync();
		}

		protected async Task<T> PostAsJsonAsync<T>(string attributes = null, HttpContent content = null, bool verbose = false, [CallerMemberName] string methodName = null)
		{
			throw new NotSupportedException();
		}

		protected async Task<T> PostAsProtoAsync<T>(string attributes = null, HttpContent content = null, [CallerMemberName] string methodName = null)
		{
			throw new NotSupportedException();
		}

		protected async Task<T> PostAsProtoAsync<T>(MessageParser<T> messageParser, string attributes = null, HttpContent content = null, [CallerMemberName] string methodName = null) where T : IMessage<T>
		{
			// Reads the whole body as bytes, then parses it with the given parser; a parse failure
			// rethrows with the bytes attached.
			var contentByteArray = await (await PostAsync(attributes, content, methodName)).ReadAsByteArrayAsync();
			return contentByteArray.ToProto(messageParser);
		}

		protected async Task<HttpContent> PutAsync(string attributes = null, HttpContent content = null, [CallerMemberName] string methodName = null)
		{
			var requestUri = RequestUri(attributes, methodName);
			var responseMessage = await ExecuteWithRetriesStrategyAsync(() => httpClient.PutAsync(requestUri, content), methodName);
			await EnsureSuccessStatusCodeAsync(responseMessage);
			return responseMessage.Content;
		}

		protected async Task<HttpContent> DeleteAsync(string attributes = null, [CallerMemberName] string methodName = null)
		{
			var requestUri = RequestUri(attributes, methodName);
			var responseMessage = await ExecuteWithRetriesStrategyAsync(() => httpClient.DeleteAsync(requestUri), methodName);
			await EnsureSuccessStatusCodeAsync(responseMessage);
			return responseMessage.Content;
		}

		/// <summary>
		/// Example: apiUrl "base", methodName "GetUsersAsync" and attributes "id=5" give
		/// "base/GetUsers?id=5". With null attributes the result still ends in "?".
		/// </summary>
		private string RequestUri(string attributes, string methodName)
		{
			if (methodName.EndsWith("Async"))
			{
				// The range strips the last five characters, which is the length of "Async".
				methodName = methodName[..^"Async".Length];
			}
			// Only the method name is encoded here. Attributes are inserted verbatim and must
			// already be encoded, as BuildQueryAttributes does.
			return $"{apiUrl}/{HttpUtility.UrlEncode(methodName)}?{attributes}";
		}

		/// <summary>
		/// Array values expand into one pair per element and null values are dropped, so ("id",
		/// new[] {1, 2}), ("q", null), ("s", "a b") gives "id=1&amp;id=2&amp;s=a+b". A null
		/// argument array returns null, and strings are not arrays, so they stay whole.
		/// </summary>
		protected static string BuildQueryAttributes(params (string name, object value)[] attributes)
		{
			if (attributes == null)
				return null;
			var listAttributes = attributes
				.SelectMany(t =>
				{
					if (!(t.value is Array array))
						return new[] {t};
					return array.Cast<object>().Select(element =>
					{
						// ValueTuple is a struct, so this copy keeps the name and takes one
						// element as its value without altering t.
						var pair = t;
						pair.value = element;
						return pair;
					});
				})
				.Where(t => t.value != null)
				.Select(t => HttpUtility.UrlEncode(t.name) + "=" + HttpUtility.UrlEncode(t.value.ToString()));
			return listAttributes.ToStringJoin("&");
		}

		protected static HttpContent ToJsonContent(object data)
		{
			if (data == null)
				return null;
			// Null properties are omitted, and NaN or Infinity are written as JSON strings instead
			// of failing serialization.
			return JsonContent.Create(data, null, new JsonSerializerOptions()
			{
				DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
				NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
			});
		}

		protected static HttpContent ToJsonContentFromString(string value)
		{
			if (value == null)
				return null;
			// Turns the raw text into a quoted JSON string literal, so hello is sent as "hello".
			var json = JsonValue.Create(value).ToJsonString();
			return ToJsonContentFromEncoded(json);
		}

		protected static HttpContent ToJsonContentFromEncoded(string json)
		{
			if (json == null)
				return null;
			// The text is sent unchanged, so it must already be valid JSON.
			return new StringContent(json, Encoding.UTF8, new MediaTypeHeaderValue("application/json"));
		}

		protected static HttpContent ToStringContent(string json)
		{
			if (json == null)
				return null;
			return new StringContent(json, Encoding.UTF8, new MediaTypeHeaderValue("text/plain"));
		}

		protected static HttpContent ToProtobufContent(object data)
		{
			if (data == null)
				return null;
			throw new NotSupportedException();
		}

		protected static HttpContent ToProtobufContent<T>(T data) where T : IMessage<T>
		{
			if (data == null)
				return null;
			// FromProto serializes the message to its protobuf wire bytes.
			return new ByteArrayContent(data.FromProto())
			{
				Headers = {ContentType = MediaTypeHeaderValue.Parse("application/octet-stream")}
			};
		}

		/// <summary>
		/// Public, so code outside the verb helpers can reuse the same retry handling. Only
		/// exceptions thrown inside the wrapper, such as those from
		/// EnsureRecoverableFailureStatusCodeAsync, count as failed attempts. Other responses,
		/// error statuses included, come back as results for the caller to check.
		/// </summary>
		public Task<IHttpClient.IHttpResponseMessage> ExecuteWithRetriesStrategyAsync(Func<Task<IHttpClient.IHttpResponseMessage>> asyncFuncToExecute, string details = null)
		{
			return UtilitiesNative.Retries.RetriesHelper.ExecuteWithRetriesStrategyAsync(
				async () =>
				{
					var responseMessage = await asyncFuncToExecute();
					await EnsureRecoverableFailureStatusCodeAsync(responseMessage);
					return responseMessage;
				},
				RetriesStrategy,
				details,
				FailedCallback<IHttpClient.IHttpResponseMessage>());
		}

		/// <summary>
		/// Overridable to widen the set of retried statuses. The base treats only 502 Bad Gateway
		/// as recoverable and throws via EnsureSuccessStatusCode, so the retry loop sees an
		/// exception.
		/// </summary>
		protected virtual Task EnsureRecoverableFailureStatusCodeAsync(IHttpClient.IHttpResponseMessage responseMessage)
		{
			if (responseMessage.StatusCode == 502)
			{
				responseMessage.EnsureSuccessStatusCode();
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Runs once after the retry loop. The base throws for any status EnsureSuccessStatusCode
		/// rejects, which with HttpClientAdapter means any non-2xx code.
		/// </summary>
		protected virtual async Task EnsureSuccessStatusCodeAsync(IHttpClient.IHttpResponseMessage responseMessage)
		{
			try
			{
				responseMessage.EnsureSuccessStatusCode();
			}
			catch (HttpRequestException)
			{
				throw;
			}
		}

		protected virtual Func<AggregateException, Task<T>> FailedCallback<T>()
		{
			return default;
		}

		#region {IDisposable}

		/// <summary>
		/// Disposes the IHttpClient given to the constructor, so the caller must not keep using it
		/// afterwards.
		/// </summary>
		public void Dispose()
		{
			httpClient.Dispose();
		}

		#endregion

		#region {Object}

		/// <summary>
		/// The text shows only the API URL.
		/// </summary>
		public override string ToString()
		{
			return ToStringHelper.Create(this)
				.AddValue(apiUrl)
				.ToString();
		}

		#endregion
	}
}
