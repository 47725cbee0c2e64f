/*
 * Builds Glacier HTTP requests signed with AWS Signature Version 4 and tracks each request's
 * state, attempts, status text and completion callback. A subclass fills in parameters, headers,
 * body hash and Config, then calls GetRequest. GetRequest assembles a canonical request from
 * BuildPath, BuildQuery, BuildCanonicalHeaders and BuildSignedHeaders, signs it with a key derived
 * by chained HMACs, and returns a configured HttpWebRequest. Do resolves credentials before any
 * signing. DateFormat resets error fields and enqueues the request, Stop and Cancel flag it, and
 * Finally raises Completed. Parameters and headers are kept in sorted dictionaries, so the
 * canonical strings come out in key order.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Threading;


using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


	/// <summary>
	/// Abstract base for one Glacier operation. It carries the signing inputs (parameters, headers,
	/// body hash, Config, Credentials) together with the bookkeeping a queue needs: state,
	/// attempts, timing ticks, error code and text, and a Completed event.
	/// </summary>
	public abstract class ApiRequest
	{
		public delegate void CompletedHandler(ApiRequest request);

		/// <summary>
		/// Static latch, so the process-wide ServicePointManager settings in ConfigureNetwork are
		/// applied only once.
		/// </summary>
		private static bool networkInitialized;

		private ApiRequest.CompletedHandler completed;

		private ItemKind state;

		private object stateLock;

		public TaskQueue Pool;

		public AppContext Config;

		public AppContext2 Context;

		private string bodyHash;

		private SortedDictionary<string, string> parameters;

		private SortedDictionary<string, string> headers;

		private static UTF8Encoding utf8;

		private byte[] body;

		public object Tag;

		protected StateHolder LastResponse;

		private int maxAttempts;

		private int attempt;

		private static int instanceCount;

		private int id;

		public bool StopRequested;

		protected bool Initialized;

		/// <summary>
		/// Static and shared by every request. Once a decryption of access keys has failed, later
		/// requests stop at once instead of trying to decrypt again.
		/// </summary>
		public static bool DecryptFailed;

		private GlacierAccount credentials;

		private string errorCode;

		private string errorText;

		private long startTicks;

		private long endTicks;

		private long timeoutTicks;

		private string status;

		public event ApiRequest.CompletedHandler Completed
		{
			// Lock-free subscribe. It combines the new handler with a snapshot of the list and
			// publishes the result with CompareExchange, retrying if another thread changed the
			// field in between, so concurrent adds are not lost.
			add
			{
				ApiRequest.CompletedHandler handler = this.completed;
				ApiRequest.CompletedHandler handler2;
				do
				{
					handler2 = handler;
					ApiRequest.CompletedHandler value2 = (ApiRequest.CompletedHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange<ApiRequest.CompletedHandler>(ref this.completed, value2, handler2);
				}
				while (handler != handler2);
			}
			// Same compare-and-swap loop as add, using Delegate.Remove, so concurrent removes and
			// adds do not overwrite each other.
			remove
			{
				ApiRequest.CompletedHandler handler = this.completed;
				ApiRequest.CompletedHandler handler2;
				do
				{
					handler2 = handler;
					ApiRequest.CompletedHandler value2 = (ApiRequest.CompletedHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange<ApiRequest.CompletedHandler>(ref this.completed, value2, handler2);
				}
				while (handler != handler2);
			}
		}

		static ApiRequest()
		{
			ApiRequest.networkInitialized = false;
			ApiRequest.utf8 = new UTF8Encoding();
			ApiRequest.DecryptFailed = false;
			ApiRequest.instanceCount = 0;
		}

		/// <summary>
		/// Raises the connection limit and disables Expect: 100-continue for every ServicePoint in
		/// the process. Any exception is logged and swallowed, and in that case the latch stays
		/// false so a later call can try again.
		/// </summary>
		private static void ConfigureNetwork()
		{
			try
			{
				if (!ApiRequest.networkInitialized)
				{
					ServicePointManager.DefaultConnectionLimit = 1024;
					ApiRequest.EnableSecurityProtocols();
					ApiRequest.networkInitialized = true;
					ServicePointManager.Expect100Continue = false;
				}
			}
			catch (Exception ex)
			{
				Logger.Logger.j("fail:" + ex.ToString());
			}
		}

		/// <summary>
		/// Each protocol change sits in its own try so that a runtime rejecting one flag still
		/// applies the others. The final step clears Ssl3 from the combined set.
		/// </summary>
		private static void EnableSecurityProtocols()
		{
			try
			{
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls;
			}
			catch
			{
			}
			try
			{
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
			}
			catch
			{
			}
			try
			{
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
			}
			catch
			{
			}
			try
			{
				ServicePointManager.SecurityProtocol &= ~SecurityProtocolType.Ssl3;
			}
			catch
			{
			}
		}

		protected abstract void AssignStatus();

		/// <summary>
		/// Resets the state to e and lets the subclass set its status. It returns false only when
		/// no credentials could be found, leaving the reason in ErrorText.
		/// </summary>
		public virtual bool Do()
		{
			this.Entries = ItemKind.e;
			this.AssignStatus();
			bool result;
			if (!this.EnsureCredentials())
			{
				this.ErrorText = "resources unavailable... did you authentication ?";
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Resolution order: an already Initialized request passes, then the Credentials property,
		/// then Maintenance.PathHelper as a fallback. Encrypted keys are decrypted under a lock on
		/// the credentials object, so only one thread decrypts them. On a decrypt failure the
		/// method still returns true but Stop has set StopRequested and state d, so callers must
		/// check those.
		/// </summary>
		private bool EnsureCredentials()
		{
			bool result = false;
			if (this.Initialized)
			{
				result = true;
			}
			else
			{
				if (this.Credentials == null)
				{
					this.Credentials = Maintenance.PathHelper;
				}
				if (this.Credentials == null)
				{
					Logger.Logger.j("non resources provided ");
					result = false;
				}
				else if (!this.Credentials.NeedsCredentials)
				{
					result = true;
				}
				else
				{
					lock (this.Credentials)
					{
						if (ApiRequest.DecryptFailed)
						{
							this.Stop();
							result = true;
						}
						else if (!this.Credentials.TryToDecryptAccessKeys())
						{
							ApiRequest.DecryptFailed = true;
							this.Stop();
							result = true;
						}
						else
						{
							result = true;
						}
					}
				}
			}
			return result;
		}

		private string BuildPath(string subPath)
		{
			StringBuilder stringBuilder = new StringBuilder();
			string arg = "-";
			if (this.Config != null)
			{
				ManifestEntry entry = this.Config as ManifestEntry;
				// The digest replaces "-" only when Config is a ManifestEntry with a non-empty
				// Digest: digest "123", b "v", subPath "x" gives "/123/v/x/" before AppState.f.
				if (entry != null && !string.IsNullOrEmpty(entry.Digest))
				{
					arg = entry.Digest;
				}
			}
			stringBuilder.AppendFormat("/{0}/", arg);
			if (this.Config != null)
			{
				stringBuilder.AppendFormat("{0}/", this.Config.b);
			}
			if (!string.IsNullOrEmpty(subPath))
			{
				stringBuilder.AppendFormat("{0}/", subPath);
			}
			return AppState.f(stringBuilder.ToString());
		}

		/// <summary>
		/// Joins the sorted parameters as "&amp;key" or "&amp;key=value" and trims the leading
		/// '&amp;'. For example, {"a": null, "b": "2"} gives "a&amp;b=2". Values were already
		/// escaped by SetParameter, so they are not escaped again here.
		/// </summary>
		private string BuildQuery()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string text in this.Parameters.Keys)
			{
				stringBuilder.AppendFormat("&{0}", text);
				if (!string.IsNullOrEmpty(this.Parameters[text]))
				{
					stringBuilder.AppendFormat("={0}", this.Parameters[text]);
				}
			}
			return stringBuilder.ToString().Trim(new char[]
			{
				'&'
			});
		}

		/// <summary>
		/// Emits one "name:value\n" line per header with the name lowercased, in the dictionary's
		/// sort order. For example, "X-Amz-Date" with value v gives "x-amz-date:v\n".
		/// </summary>
		private string BuildCanonicalHeaders()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string text in this.Headers.Keys)
			{
				stringBuilder.AppendFormat("{0}:{1}\n", text.ToLower(), this.Headers[text]);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Uses the same headers and the same order as BuildCanonicalHeaders, joined by ';'. For
		/// example, "a;x-amz-date". The two must stay in step or the signature will not match.
		/// </summary>
		private string BuildSignedHeaders()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string text in this.Headers.Keys)
			{
				stringBuilder.Append(text.ToLower() + ";");
			}
			return stringBuilder.ToString().Trim(new char[]
			{
				';'
			});
		}

		/// <summary>
		/// Hashes the ASCII bytes of text, so any non-ASCII characters become '?' before hashing,
		/// and returns hex produced by HexConverter.a.
		/// </summary>
		protected string ComputeSha256Hex(string text)
		{
			return HexConverter.a(new SHA256Managed().ComputeHash(new ASCIIEncoding().GetBytes(text)));
		}

		private string BuildScope(DateTime time)
		{
			return string.Format("{0}/{1}/glacier/aws4_request", global::n.f(time), this.Config.a);
		}

		private byte[] Hmac(byte[] key, byte[] data)
		{
			return new HMACSHA256(key).ComputeHash(data);
		}

		/// <summary>
		/// SigV4 key derivation. It takes HMAC-SHA256 of the date under "AWS4"+secret, then chains
		/// through the region from Config.a, "glacier" and "aws4_request". The date string must be
		/// the same n.f value used in BuildScope and BuildAuthorization.
		/// </summary>
		private byte[] GetSigningKey(DateTime time)
		{
			string text = global::n.f(time);
			ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
			byte[] dateKey = this.Hmac(aSCIIEncoding.GetBytes("AWS4" + this.Credentials.SecretKey), aSCIIEncoding.GetBytes(text));
			byte[] regionKey = this.Hmac(dateKey, aSCIIEncoding.GetBytes(this.Config.a));
			byte[] serviceKey = this.Hmac(regionKey, aSCIIEncoding.GetBytes("glacier"));
			return this.Hmac(serviceKey, aSCIIEncoding.GetBytes("aws4_request"));
		}

		private string BuildAuthorization(DateTime time, byte[] signature)
		{
			string text = global::n.f(time);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("AWS4-HMAC-SHA256 ");
			stringBuilder.AppendFormat("Credential={0}/{1}/{2}/glacier/aws4_request, ", this.Credentials.AccessKey, text, this.Config.a);
			stringBuilder.AppendFormat("SignedHeaders={0}, ", this.BuildSignedHeaders());
			stringBuilder.AppendFormat("Signature={0}", HexConverter.a(signature));
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Adds the header through the non-public WebHeaderCollection.AddWithoutValidate via
		/// reflection, skipping the validation that Headers.Add applies. This relies on that
		/// private method existing in the running framework.
		/// </summary>
		private static void AddAuthorizationHeader(HttpWebRequest request, string value)
		{
			typeof(WebHeaderCollection).GetMethod("AddWithoutValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(request.Headers, new object[]
			{
				"Authorization",
				value
			});
		}

		protected virtual HttpWebRequest GetRequest(string method)
		{
			return this.GetRequest(method, string.Empty);
		}

		/// <summary>
		/// The order matters. Headers are set before the canonical request is built, because
		/// BuildCanonicalHeaders and BuildSignedHeaders read them. The header removed at 356 is the
		/// same one that receives the authorization value at 371, so a value left by an earlier
		/// call is never signed.
		/// </summary>
		protected virtual HttpWebRequest GetRequest(string method, string path)
		{
			string newLine = StringResources.GetString(20465);
			DateTime dateTime = global::n.b(DateTime.Now);
			this.SetHeader("x-amz-date", global::n.c(dateTime));
			this.SetHeader(StringResources.GetString(61838), StringResources.GetString(61944));
			if (!string.IsNullOrEmpty(this.Credentials.Token))
			{
				this.SetHeader("x-amz-security-token", this.Credentials.Token);
			}
			string arg = this.Credentials.GetApiEndpoint(this.Config.a);
			this.SetHeader(StringResources.GetString(61898), arg);
			this.RemoveHeader(StringResources.GetString(61912));
			StringBuilder canonicalRequest = new StringBuilder();
			canonicalRequest.Append(method + newLine);
			canonicalRequest.Append(this.BuildPath(path) + newLine);
			canonicalRequest.Append(this.BuildQuery() + newLine);
			canonicalRequest.Append(this.BuildCanonicalHeaders() + newLine);
			canonicalRequest.Append(this.BuildSignedHeaders() + newLine);
			canonicalRequest.Append(this.BodyHash);
			StringBuilder stringToSign = new StringBuilder();
			stringToSign.Append(StringResources.GetString(61749));
			stringToSign.Append(global::n.d(dateTime) + newLine);
			stringToSign.Append(this.BuildScope(dateTime) + newLine);
			stringToSign.Append(this.ComputeSha256Hex(canonicalRequest.ToString()));
			byte[] signingKey = this.GetSigningKey(dateTime);
			byte[] signature = this.Hmac(signingKey, new ASCIIEncoding().GetBytes(stringToSign.ToString()));
			this.SetHeader(StringResources.GetString(61912), this.BuildAuthorization(dateTime, signature));
			// IsEnabled selects plain http; otherwise the scheme is https.
			string str = (!this.Credentials.IsEnabled) ? "https://" : "http://";
			// BuildPath and BuildQuery are called again here and must give the same strings that
			// were signed above, so Config and the parameters must not change between the two
			// calls.
			string text = str + arg + this.BuildPath(path);
			if (!string.IsNullOrEmpty(this.BuildQuery()))
			{
				text = text + "?" + this.BuildQuery();
			}
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(text));
			httpWebRequest.ContentLength = 0L;
			httpWebRequest.Method = method;
			httpWebRequest.Proxy = ProxyProvider.a();
			httpWebRequest.AllowAutoRedirect = false;
			httpWebRequest.AllowWriteStreamBuffering = false;
			httpWebRequest.UserAgent = string.Format("{0}/{1} ({2})", ReportTexts.CompanyName, ReportTexts.ProductName, ReportTexts.Signature);
			httpWebRequest.KeepAlive = true;
			httpWebRequest.SendChunked = false;
			// The endpoint header was included in signing but is taken out before headers are
			// copied onto the request. The Authorization entry is also taken out after it is added
			// by reflection, so the loop below adds neither of them.
			this.RemoveHeader(StringResources.GetString(61898));
			if (this.Headers.ContainsKey("Authorization"))
			{
				ApiRequest.AddAuthorizationHeader(httpWebRequest, this.Headers["Authorization"]);
				this.RemoveHeader("Authorization");
			}
			foreach (string text2 in this.Headers.Keys)
			{
				try
				{
					httpWebRequest.Headers.Add(text2, this.Headers[text2]);
				}
				catch
				{
					// Logs the rejected header name as base64 of its UTF-8 bytes, then rethrows,
					// so one invalid header fails the whole request build.
					Logger.Logger.j(string.Format("invalid header: {0}\n", Convert.ToBase64String(new UTF8Encoding().GetBytes(text2))));
					throw;
				}
			}
			return httpWebRequest;
		}

		/// <summary>
		/// Clears the stop flag, error fields and attempt count, then enqueues the request on its
		/// own Pool if one is set, otherwise on the shared ConfigHub queue.
		/// </summary>
		public void DateFormat()
		{
			this.StopRequested = false;
			this.ErrorCode = (this.ErrorText = "");
			this.Attempt = 0;
			if (this.Pool != null)
			{
				this.Pool.g(this);
			}
			else
			{
				ConfigHub.Changed.Right.g(this);
			}
		}

		public virtual void Stop()
		{
			this.StopRequested = true;
			this.LogStopOnRetry();
			this.Entries = ItemKind.d;
		}

		public virtual void Cancel()
		{
			this.StopRequested = true;
			this.LogCancelOnRetry();
			this.Entries = ItemKind.e;
		}

		/// <summary>
		/// Copies the delegate to a local before the null check, so an unsubscribe on another
		/// thread between the check and the call cannot cause a null invocation.
		/// </summary>
		public virtual void Finally()
		{
			if (this.Attempt > this.MaxAttempts)
			{
				Logger.Logger.i(string.Format(" {0}%  ", this.Id));
			}
			if (ItemKind.f == this.Entries)
			{
				Logger.Logger.j(string.Format("finished: {0} on {1} percent {2}%", this.ErrorCode, this.ErrorText, this.Id));
			}
			ApiRequest.CompletedHandler handler = this.completed;
			if (handler != null)
			{
				handler(this);
			}
		}

		/// <summary>
		/// Writes are serialized on stateLock, but reads are not locked.
		/// </summary>
		public ItemKind Entries
		{
			get
			{
				return this.state;
			}
			set
			{
				object obj = this.stateLock;
				lock (obj)
				{
					this.state = value;
				}
			}
		}

		/// <summary>
		/// An unrecognized state also records an error status through SetStatusError and yields an
		/// empty string.
		/// </summary>
		public string StatusText
		{
			get
			{
				string result;
				switch (this.Entries)
				{
				case ItemKind.Succeeded:
					result = "[completed]";
					break;
				case ItemKind.f:
					result = "[running]";
					break;
				case ItemKind.a:
					result = "[created]";
					break;
				case ItemKind.b:
					result = "[queued]";
					break;
				case ItemKind.c:
					result = "[retry]";
					break;
				case ItemKind.d:
					result = "[stopped]";
					break;
				default:
					this.SetStatusError("unknown task status");
					result = string.Empty;
					break;
				}
				return result;
			}
		}

		/// <summary>
		/// An unset or empty hash falls back to the SHA-256 hex of the empty string, which is the
		/// value a body-less request signs.
		/// </summary>
		public string BodyHash
		{
			get
			{
				string result;
				if (string.IsNullOrEmpty(this.bodyHash))
				{
					result = this.ComputeSha256Hex(string.Empty);
				}
				else
				{
					result = this.bodyHash;
				}
				return result;
			}
			set
			{
				this.bodyHash = value;
			}
		}

		private SortedDictionary<string, string> Parameters
		{
			get
			{
				if (this.parameters == null)
				{
					this.parameters = new SortedDictionary<string, string>();
				}
				return this.parameters;
			}
		}

		/// <summary>
		/// Non-empty values are URI-escaped once on entry. A null or empty value is stored as it
		/// is, and BuildQuery then writes the key without "=". An existing key is overwritten
		/// rather than duplicated.
		/// </summary>
		public void SetParameter(string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				value = Uri.EscapeDataString(value);
			}
			if (this.Parameters.ContainsKey(name))
			{
				this.Parameters[name] = value;
			}
			else
			{
				this.Parameters.Add(name, value);
			}
		}

		public void AddFlagParameter(string name)
		{
			this.SetParameter(name, null);
		}

		public void RemoveParameter(string name)
		{
			if (this.Parameters.ContainsKey(name))
			{
				this.Parameters.Remove(name);
			}
		}

		/// <summary>
		/// Created lazily with CaseInsensitiveComparer, so lookups, replacement and removal all go
		/// through that comparer.
		/// </summary>
		private SortedDictionary<string, string> Headers
		{
			get
			{
				if (this.headers == null)
				{
					this.headers = new SortedDictionary<string, string>(new CaseInsensitiveComparer());
				}
				return this.headers;
			}
		}

		/// <summary>
		/// value.Trim() means a null value throws NullReferenceException. Leading and trailing
		/// whitespace is removed before signing.
		/// </summary>
		public void SetHeader(string name, string value)
		{
			value = value.Trim();
			if (this.Headers.ContainsKey(name))
			{
				this.Headers[name] = value;
			}
			else
			{
				this.Headers.Add(name, value);
			}
		}

		public void SetHeaderEntry(HeaderEntry entry)
		{
			this.SetHeader(entry.a, entry.b);
		}

		public void RemoveHeader(string name)
		{
			if (this.Headers.ContainsKey(name))
			{
				this.Headers.Remove(name);
			}
		}

		public void ClearHeaders()
		{
			this.Headers.Clear();
		}

		public string Body
		{
			get
			{
				string result;
				if (this.body == null || this.body.Length == 0)
				{
					result = string.Empty;
				}
				else
				{
					result = ApiRequest.utf8.GetString(this.body);
				}
				return result;
			}
			// Null or empty input is ignored, so this setter cannot clear a body that was set
			// earlier.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					this.body = ApiRequest.utf8.GetBytes(value);
				}
			}
		}

		public StateHolder Response
		{
			get
			{
				return this.LastResponse;
			}
			set
			{
				this.LastResponse = value;
			}
		}

		public int MaxAttempts
		{
			get
			{
				return this.maxAttempts;
			}
			set
			{
				this.maxAttempts = value;
			}
		}

		public int Attempt
		{
			get
			{
				return this.attempt;
			}
			set
			{
				this.attempt = value;
			}
		}

		public int Id
		{
			get
			{
				return this.id;
			}
		}

		public GlacierAccount Credentials
		{
			get
			{
				return this.credentials;
			}
			set
			{
				this.credentials = value;
			}
		}

		/// <summary>
		/// Returns null when no credentials are assigned, otherwise their Description.
		/// </summary>
		public string CredentialsId
		{
			get
			{
				string result;
				if (this.credentials == null)
				{
					result = null;
				}
				else
				{
					result = this.credentials.Description;
				}
				return result;
			}
		}

		public string ErrorCode
		{
			get
			{
				return this.errorCode;
			}
			set
			{
				this.errorCode = value;
			}
		}

		public string ErrorText
		{
			get
			{
				return this.errorText;
			}
			set
			{
				this.errorText = value;
			}
		}

		public long StartTicks
		{
			get
			{
				return this.startTicks;
			}
			set
			{
				this.startTicks = value;
			}
		}

		public long EndTicks
		{
			get
			{
				return this.endTicks;
			}
			set
			{
				this.endTicks = value;
			}
		}

		public long TimeoutTicks
		{
			get
			{
				return this.timeoutTicks;
			}
			set
			{
				this.timeoutTicks = value;
			}
		}

		public virtual string Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		protected void LogInfo(string message)
		{
			Logger.Logger.i(message + " on " + this.Id);
		}

		protected void LogError(string message)
		{
			Logger.Logger.j(message + " on " + this.Id);
		}

		protected void LogStatus()
		{
			Logger.Logger.i(this.Status + " on " + this.Id);
		}

		protected void SetStatusInfo(string message)
		{
			this.Status = message;
			Logger.Logger.i(this.Status + " on " + this.Id);
		}

		protected void SetStatusError(string message)
		{
			this.Status = message;
			Logger.Logger.j(this.Status + " on " + this.Id);
		}

		/// <summary>
		/// Each call wraps the current status again. For example, Status "upload" with detail
		/// "timeout" becomes "FAILED:upload ; timeout", and a second call with detail "x" gives
		/// "FAILED:FAILED:upload ; timeout ; x".
		/// </summary>
		public void AppendStatusDetail(string detail)
		{
			this.Status = "FAILED:" + this.Status + " ; " + detail;
			Logger.Logger.k(this.Status + " on " + this.Id);
		}

		/// <summary>
		/// Logs only when the request is in state c, shown as "[retry]" in StatusText. Stop calls
		/// this before it changes the state, so the retry state is still visible here.
		/// </summary>
		private void LogStopOnRetry()
		{
			if (ItemKind.c == this.Entries)
			{
				Logger.Logger.i("stop: [retry] " + this.Status + " on " + this.Id);
			}
		}

		private void LogCancelOnRetry()
		{
			if (ItemKind.c == this.Entries)
			{
				Logger.Logger.i("cancel: [retry] " + this.Status + " on " + this.Id);
			}
		}
	}
