using System;
using Windows.Storage;
using Windows.Web.Http;
using Windows.Web.Http.Filters;
using Windows.Security.Cryptography.Core;
using Windows.Security.Cryptography;
using Windows.Storage.Streams;
using System.Text;
using System.Threading.Tasks;
using System.Threading;

namespace IrisClientMetro
{
#if LEFT_OUT
    public interface IHttpWebClient
    {
        string BaseAddress { get; set; }
        int Port { get; set; }
        string Command { get; set; }

        void AddHeaders(string strName, string strValue);
        string SendRequest();
        void Dispose();

    }
#endif


    public abstract class BaseHttpWebClient : IHttpWebClient, IDisposable
    {
        /// <summary>
        /// In milliseconds. It applies both to the async request and to the blocking wait in
        /// SendRequest.
        /// </summary>
        public const int TIMEOUT = 8000;
        private string m_strMethod;
        private bool m_bEnableDebug;

        public BaseHttpWebClient()
        {
            StatusCode = 0;
        }

        public string BaseAddress { get; set; }
        public int Port { get; set; }

        public virtual string Command { get; set; }

        protected void LogException(LogManager.LogLevel level, string strMsg, Exception ex)
        {
            if (EnableDebug == true)
            {
                App.logManager.LogException(this, level, strMsg, ex);
            }
        }

        // abstract methods
        public abstract void AddHeaders(string strName, string strValue);
        public abstract string SendRequest();
        public abstract void Dispose();

        // properties
        public bool EnableDebug
        {
            get { return this.m_bEnableDebug; }
            set { this.m_bEnableDebug = value; }
        }
        /// <summary>
        /// Matches POST and PUT case-insensitively. Any other value becomes GET, so Method always
        /// reads as one of three uppercase names. The value must not be null.
        /// </summary>
        public string Method
        {
            get { return this.m_strMethod; }
            set
            {
                if (value.ToUpperInvariant() == "POST")
                {
                    this.m_strMethod = value.ToUpperInvariant();
                }
                else if (value.ToUpperInvariant() == "PUT")
                {
                    this.m_strMethod = value.ToUpperInvariant();
                }
                else
                {
                    this.m_strMethod = "GET";
                }
            }
        }
        public string PostData { get; set; }
        public string Response { get; set; }

        public virtual HttpStatusCode StatusCode { get; set; }
        public virtual string StatusDescription { get; set; }
    }

    public class HttpWebClient : BaseHttpWebClient
    {
        private HttpClient m_client;
        private string m_strContentType;
        public HttpWebClient()
        {
            this.m_client = new HttpClient();
        }

        private async Task<string> SendRequest2()
        {
            this.StatusCode = 0;
            bool bTimeout = false;

            string strBaseAddress = this.BaseAddress;
            int nIndex = this.BaseAddress.IndexOf("://");
            if (nIndex < 0)
            {
                nIndex = 0;
            }
            else
            {
                nIndex += 3;
            }

            nIndex = this.BaseAddress.IndexOf("/", nIndex);
            if (nIndex < 0)
            {
                strBaseAddress += string.Format(":{0}", this.Port);
            }
            else
            {
                strBaseAddress = strBaseAddress.Insert(nIndex, string.Format(":{0}", this.Port));
            }

            // Command is appended verbatim. When BaseAddress has no path, it must start with "/";
            // otherwise it runs into the port digits.
            Uri uri = new Uri(strBaseAddress + base.Command);
            HttpResponseMessage resp = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            cts.CancelAfter(TIMEOUT);

            if (this.Method == "POST")
            {
                try
                {
                    if (this.PostData == null)
                    {
                        this.PostData = "";
                    }

                    var req = new HttpRequestMessage(HttpMethod.Post, uri);
                    // The content type comes from AddHeaders("ContentType") and is used only for
                    // POST and PUT bodies.
                    req.Content = new HttpStringContent(this.PostData, Windows.Storage.Streams.UnicodeEncoding.Utf8, m_strContentType);

                    resp = await this.m_client.PostAsync(uri, req.Content).AsTask(cts.Token);
                }
                catch (TaskCanceledException ex)
                {
                    bTimeout = true;
                    LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, "POST error", ex);
		        }
		        catch (Exception ex)
		        {
                    LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, "POST error", ex);
                }
            }
            else if (this.Method == "PUT")
            {
                try
                {
                    if (this.PostData == null)
                    {
                        this.PostData = "";
                    }

                    var req = new HttpRequestMessage(HttpMethod.Post, uri);
                    req.Content = new HttpStringContent(this.PostData, Windows.Storage.Streams.UnicodeEncoding.Utf8, m_strContentType);

                    resp = await this.m_client.PutAsync(uri, req.Content).AsTask(cts.Token);
                }
                catch (TaskCanceledException ex)
                {
                    bTimeout = true;
                    LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, "PUT error", ex);
                }
                catch (Exception ex)
                {
                    LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, "PUT error", ex);
                }
            }
            else
            {
                try
                {
                    resp = await this.m_client.GetAsync(uri).AsTask(cts.Token);
                }
                catch (TaskCanceledException ex)
                {
                    bTimeout = true;
                    LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, "GET error", ex);
                }
                catch (Exception ex)
                {
                    LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, "GET error", ex);
                }
            }

            // A timeout yields status 408 with an empty Response, instead of reading a response
            // message.
            if (bTimeout == true)
            {
                this.StatusCode = HttpStatusCode.RequestTimeout;
                this.Response = "";
            }
            else
            {
                this.StatusCode = resp.StatusCode;
                this.StatusDescription = resp.ReasonPhrase;

                // The body is read as text whatever the status code.
                this.Response = await resp.Content.ReadAsStringAsync();
            }

            return this.Response;
        }

        // override methods
        public override void AddHeaders(string strName, string strValue)
        {
            // Names are matched case-insensitively, and unknown names are ignored. Values go into
            // DefaultRequestHeaders, so they apply to every later request on this client.
            if (strName.ToUpperInvariant() == "USER-AGENT")
            {
                this.m_client.DefaultRequestHeaders.Add("User-Agent", strValue);
            }
            else if (strName.ToUpperInvariant() == "ACCEPT")
            {
                this.m_client.DefaultRequestHeaders.Accept.Add(new Windows.Web.Http.Headers.HttpMediaTypeWithQualityHeaderValue(strValue));
            }
            else if (strName.ToUpperInvariant() == "ACCEPTLANGUAGE")
            {
                this.m_client.DefaultRequestHeaders.AcceptLanguage.Add(new Windows.Web.Http.Headers.HttpLanguageRangeWithQualityHeaderValue(strValue));
            }
            else if (strName.ToUpperInvariant() == "AUTHORIZATION")
            {
                // The caller passes the unencoded value, which is UTF-8 encoded and Base64ed here.
                // For example, "a:b" becomes "Basic YTpi".
                byte[] byteBuf = UTF8Encoding.UTF8.GetBytes(strValue);
                this.m_client.DefaultRequestHeaders.Authorization = new Windows.Web.Http.Headers.HttpCredentialsHeaderValue("Basic", Convert.ToBase64String(byteBuf));
            }
            else if (strName.ToUpperInvariant() == "AUTHORIZATIONT1")
            {
                byte[] byteBuf = UTF8Encoding.UTF8.GetBytes(strValue);
                string strValue2 = string.Format("T1 {0}", Convert.ToBase64String(byteBuf));
                // Uses the custom T1 scheme, added as a raw header string without validation.
                this.m_client.DefaultRequestHeaders.TryAppendWithoutValidation("Authorization", strValue2);
            }
            else if (strName.ToUpperInvariant() == "CONTENTTYPE")
            {
                this.m_strContentType = strValue;
            }
        }
        /// <summary>
        /// Blocks until the request completes or TIMEOUT elapses. It returns the body on completion
        /// and "" on timeout or failure. After a timeout here, the request may still finish and
        /// update StatusCode and Response.
        /// </summary>
        public override string SendRequest()
        {
            Task<string> task = SendRequest2();

            CancellationTokenSource timeoutToken = new CancellationTokenSource();
            timeoutToken.CancelAfter(TIMEOUT);
            
		    try
            {
                // Throws OperationCanceledException when the wait times out, or AggregateException
                // if the request faulted. Both are only logged.
                task.Wait(timeoutToken.Token);
			}
            catch (Exception ex)
            {
				LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, "Fail to get response", ex);
			}

            if (task.Status == TaskStatus.RanToCompletion)
            {
                return task.Result;
            }
            else
            {
                return "";
            }
        }
        public override void Dispose()
        {
        }
    }
}
