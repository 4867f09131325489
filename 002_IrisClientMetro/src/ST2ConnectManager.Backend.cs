/*
 * Sends HTTP requests to a backend server for account verification, device registration, account
 * creation, password reset, purchase reporting and feature list retrieval. Each request method
 * reads the target address and port from the command item's IPPortParam and builds a disposable
 * HttpWebClient with common headers. It times SendRequest, reports the status and elapsed
 * milliseconds to BackendAPITracking, and maps the outcome to a result. VerifyAccount and
 * GetFeatureList return a result object, while the async void methods pass a data object and a
 * numeric code to InvokeUIThreadHandler. Shared state: VerifyAccount appends notification text to
 * m_NotificationContent, and GetFeatureList replaces m_featureList, which BackendLogin then
 * forwards together with BackendVerifyStatus.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Windows.Data.Xml.Dom;
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.UI.Core;
using Windows.Web.Http.Filters;
using Windows.Web.Http;
using Windows.Storage;
using CollectYourDataHelper;
using Windows.Networking.Connectivity;

namespace IrisClientMetro
{
    public partial class ST2ConnectManager : ConnectManager
    {

        private async Task<int> SetCallerInfo()
        {
            int nRet = 0;

            return nRet;
        }

        #region Backend requests

        /// <summary>
        /// Sends a PUT whose query, built from BackendUserVerifyRequestFormat, carries the
        /// URL-encoded SPID, the encrypted SPIDPW, the device UUID and the index produced by the
        /// encryption. It then fills a status result from the HTTP status and the parsed body.
        /// Notification text found in the body is queued once in m_NotificationContent.
        /// </summary>
        public async Task<BEVerifyResult> VerifyAccount(NetworkingCmdItem item)
        {
            BEStatusResult result = new BEStatusResult();
            IPPortParam<string> IPParam = item.CommandData as IPPortParam<string>;
            string strResponse = "";
            string strBackendStatus = "";
            int nIndex = 0;
            // nIndex is an out value of this same encryption call and is sent with the ciphertext,
            // so the two must stay paired.
            string strEncryptPW = AESCrypt.AES_Encrypt_E1(SPIDPW, out nIndex, 0);

            using (HttpWebClient client = new HttpWebClient())
            {
                client.BaseAddress = IPParam.address;
                client.Command = string.Format(BackendUserVerifyRequestFormat, WebUtility.UrlEncode(SPID), WebUtility.UrlEncode(strEncryptPW), SystemInfo.UUID, nIndex);
                // The two-step verification part is appended only when CODE2SV holds a code;
                // Enable2SVTrust is sent as 1 or 0.
                if (!string.IsNullOrEmpty(CODE2SV))
                {
                    client.Command += string.Format(BackendUserVerify2SVRequestFormat, WebUtility.UrlEncode(CODE2SV), Enable2SVTrust ? 1 : 0);
                }
                client.Port = IPParam.nPort;
                client.AddHeaders("User-Agent", UserAgentVersion);
                client.AddHeaders("Accept", "*/*");
                client.AddHeaders("AcceptLanguage", SystemInfo.Language);
                client.AddHeaders("ContentType", "application/json");
                client.Method = "PUT";

                // Only SendRequest is timed. The cast to uint drops the fraction, so 153.8 ms is
                // reported as 153.
                DateTime startTime = DateTime.Now;
                strResponse = client.SendRequest();
                TimeSpan elapsed = DateTime.Now - startTime;
                BackendAPITracking.SendLogAsync(BackendAPITracking.DeviceType.dtHandset, BackendAPITracking.APIType.atVerifyUser, client.StatusCode, (uint)elapsed.TotalMilliseconds);

                // 401, 402, 403 and 404 are copied into StatusCode as is. 500 is copied too, and
                // the backend status text is also fetched for parsing below. Any other non-OK
                // status, such as 502, becomes 40422. On OK the switch is skipped and StatusCode
                // keeps its initial value until parsing.
                if (client.StatusCode != Windows.Web.Http.HttpStatusCode.Ok)
                {
                    switch (client.StatusCode)
                    {
                        case Windows.Web.Http.HttpStatusCode.Unauthorized:
                        case Windows.Web.Http.HttpStatusCode.PaymentRequired:
                        case Windows.Web.Http.HttpStatusCode.Forbidden:
                        case Windows.Web.Http.HttpStatusCode.NotFound:
                            result.StatusCode = (uint)client.StatusCode;
                            break;
                        case Windows.Web.Http.HttpStatusCode.InternalServerError:
                            result.StatusCode = (uint)client.StatusCode;
                            strBackendStatus = getBackendStatus();
                            break;
                        default:
                            result.StatusCode = 40422;
                            break;
                    }
                }

                if (!string.IsNullOrWhiteSpace(strResponse))
                {
                    // For a 500 the response body is ignored and the fetched backend status text
                    // is parsed instead. For every other status, including 401 to 404 and the
                    // 40422 case, the body is parsed as verify JSON.
                    if (client.StatusCode == Windows.Web.Http.HttpStatusCode.InternalServerError)
                        BackendMessageExtractor.parseBEStatus(strBackendStatus, ref result);
                    else
                        BackendMessageExtractor.ParseVerifyJson(strResponse, result);

                    // A linear search by text keeps duplicates out of the list. When the list is
                    // empty the search is skipped and the entry is added directly. New entries
                    // always start with IsShown false.
                    if (!string.IsNullOrEmpty(result.NotificationText))
                    {
                        if (m_NotificationContent.Count > 0)
                        {
                            bool blnAlreadyListed = false;
                            for (int i = 0; i < m_NotificationContent.Count; i++)
                            {
                                if (m_NotificationContent[i].m_strText == result.NotificationText)
                                {
                                    blnAlreadyListed = true;
                                    break;
                                }
                            }
                            if (!blnAlreadyListed)
                            {
                                NotificationContent content = new NotificationContent();
                                content.m_strText = result.NotificationText;
                                content.IsShown = false;
                                m_NotificationContent.Add(content);
                            }
                        }
                        else
                        {
                            NotificationContent content = new NotificationContent();
                            content.m_strText = result.NotificationText;
                            content.IsShown = false;
                            m_NotificationContent.Add(content);
                        }
                    }
                }
                else
                {
                    // An empty or whitespace body sets only Error, from the LOGIN_021 resource.
                    // StatusCode keeps whatever the switch assigned, or its initial value on OK.
                    result.Error = App.GetAppInstance().AppResLoader.GetString("LOGIN_021");
                }

                // The log line includes the full response body along with both status values.
                App.logManager.LogHttpMessage(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("VerifyAccount: status = {0}, {1}, xml={2}", result.StatusCode, client.StatusDescription, strResponse));
            }
            return result;
        }

        /// <summary>
        /// Registers this device with a form POST carrying the UUID, device name,
        /// "platform/version" and MAC address, plus the authorization headers. It is async void, so
        /// callers cannot await it; the outcome arrives only through InvokeUIThreadHandler.
        /// </summary>
        public async void InitSRCDevice(NetworkingCmdItem item)
        {
            IPPortParam<string> IPParam = item.CommandData as IPPortParam<string>;
            string strResponse = "";
            Windows.Web.Http.HttpStatusCode statusCode;

            using (HttpWebClient client = new HttpWebClient())
            {
                client.BaseAddress = IPParam.address;
                client.Command = string.Format(BackendInitSRCDevoceRequestFormat);
                client.Port = IPParam.nPort;
                client.AddHeaders("User-Agent", UserAgentVersion);
                client.AddHeaders("Accept", "*/*");
                AddHeadersAuthorization(client);
                client.AddHeaders("AcceptLanguage", SystemInfo.Language);
                client.AddHeaders("ContentType", "application/x-www-form-urlencoded");
                client.Method = "POST";
                client.PostData = string.Format("dev_uuid={0}&name={1}&platform={2}/{3}&macaddr={4}", SystemInfo.UUID, networkBroker.DeviceName, SystemInfo.m_strOSPlatform, SystemInfo.m_strOSVer, SystemInfo.m_macaddr);

                DateTime startTime = DateTime.Now;
                strResponse = client.SendRequest();
                TimeSpan elapsed = DateTime.Now - startTime;
                // The status is copied out before the client is disposed, because every branch
                // below runs after the using block.
                statusCode = client.StatusCode;
                BackendAPITracking.SendLogAsync(BackendAPITracking.DeviceType.dtHandset, BackendAPITracking.APIType.atSRCInit, statusCode, (uint)elapsed.TotalMilliseconds);
            }

            App.logManager.LogHttpMessage(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("CreateUser: status = {0}", strResponse));

            // The outcome codes are as follows. OK with parsed status 20200 passes the raw
            // response with code 0. OK with any other parsed status passes the parsed error text
            // with code 15. A 500 passes the HTTP status itself. Anything else passes the
            // "TextUnableReachServer" string with code 27.
            if (statusCode == Windows.Web.Http.HttpStatusCode.Ok)
            {
                BEStatusResult result = new BEStatusResult();
                BackendMessageExtractor.ParseErrorMessageJson(strResponse, result);
                if (result.StatusCode == 20200)
                {
                    // The success data wraps IPParam, so the handler keeps the address, and
                    // irisMsg carries the raw JSON for further parsing.
                    SingleStreamConnectionData data = new SingleStreamConnectionData(item, IPParam, null);
                    data.irisMsg = strResponse;
                    InvokeUIThreadHandler(data, 0);
                }
                else
                {
                    CommonConnectionData data = new CommonConnectionData(item, null);
                    // CommandData is reused to carry the error text to the handler. After this the
                    // item no longer holds its IPPortParam.
                    item.CommandData = result.Error;
                    InvokeUIThreadHandler(data, 15);
                }
            }
            else if (statusCode == Windows.Web.Http.HttpStatusCode.InternalServerError)
            {
                InvokeUIThreadHandler(new CommonConnectionData(item, null), (int)statusCode);
            }
            else
            {
                CommonConnectionData data = new CommonConnectionData(item, null);
                item.CommandData = App.GetAppInstance().AppResLoader.GetString("TextUnableReachServer");
                InvokeUIThreadHandler(data, 27);
            }
        }

        /// <summary>
        /// Creates an account with a form POST of the URL-encoded email, the encrypted password and
        /// confirmation, the method tag E1 and an index. Unlike InitSRCDevice it sends no
        /// authorization header. It uses the same 0/15/500/27 outcome codes as InitSRCDevice.
        /// </summary>
        public async void CreateUser(NetworkingCmdItem item)
        {
            IPPortParam<string> IPParam = item.CommandData as IPPortParam<string>;
            CreateAccountInfo accountInfo = IPParam.objData as CreateAccountInfo;
            string strResponse = "";
            int nIndex = 0;
            string strEncryptPW = AESCrypt.AES_Encrypt_E1(accountInfo.password, out nIndex, 0);
            // The first call's nIndex is passed into the second encryption, which writes a new
            // nIndex. Only this final value is sent as auth_i, after both ciphertexts.
            string strEncryptConfirmPW = AESCrypt.AES_Encrypt_E1(accountInfo.confirmationPassword, out nIndex, nIndex);
            Windows.Web.Http.HttpStatusCode statusCode;

            using (HttpWebClient client = new HttpWebClient())
            {
                client.BaseAddress = IPParam.address;
                client.Command = string.Format(BackendUserCreateRequestFormat);
                client.Port = IPParam.nPort;
                client.AddHeaders("User-Agent", UserAgentVersion);
                client.AddHeaders("Accept", "*/*");
                client.AddHeaders("AcceptLanguage", SystemInfo.Language);
                client.AddHeaders("ContentType", "application/x-www-form-urlencoded");
                client.Method = "POST";
                client.PostData = string.Format("email={0}&password={1}&password_confirmation={2}&auth_m=E1&auth_i={3}", WebUtility.UrlEncode(accountInfo.account), WebUtility.UrlEncode(strEncryptPW), WebUtility.UrlEncode(strEncryptConfirmPW), nIndex);

                DateTime startTime = DateTime.Now;
                strResponse = client.SendRequest();
                TimeSpan elapsed = DateTime.Now - startTime;
                statusCode = client.StatusCode;
                BackendAPITracking.SendLogAsync(BackendAPITracking.DeviceType.dtHandset, BackendAPITracking.APIType.atCreateUser, statusCode, (uint)elapsed.TotalMilliseconds);
            }

            App.logManager.LogHttpMessage(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("CreateUser: status = {0}", strResponse));

            if (statusCode == Windows.Web.Http.HttpStatusCode.Ok)
            {
                BEStatusResult result = new BEStatusResult();
                BackendMessageExtractor.ParseErrorMessageJson(strResponse, result);
                if (result.StatusCode == 20200)
                {
                    SingleStreamConnectionData data = new SingleStreamConnectionData(item, IPParam, null);
                    data.irisMsg = strResponse;
                    InvokeUIThreadHandler(data, 0);
                }
                else
                {
                    CommonConnectionData data = new CommonConnectionData(item, null);
                    item.CommandData = result.Error;
                    InvokeUIThreadHandler(data, 15);
                }
            }
            else if (statusCode == Windows.Web.Http.HttpStatusCode.InternalServerError)
            {
                InvokeUIThreadHandler(new CommonConnectionData(item, null), (int)statusCode);
            }
            else
            {
                CommonConnectionData data = new CommonConnectionData(item, null);
                item.CommandData = App.GetAppInstance().AppResLoader.GetString("TextUnableReachServer");
                InvokeUIThreadHandler(data, 27);
            }
        }

        public async void ResetPassword(NetworkingCmdItem item)
        {
            IPPortParam<string> IPParam = item.CommandData as IPPortParam<string>;
            ForgetPasswordInfo passwordInfo = IPParam.objData as ForgetPasswordInfo;
            byte[] byteAccount = System.Text.Encoding.UTF8.GetBytes(passwordInfo.account);
            string strAccount = Convert.ToBase64String(byteAccount);
            string strResponse = "";
            Windows.Web.Http.HttpStatusCode statusCode;

            using (HttpWebClient client = new HttpWebClient())
            {
                client.BaseAddress = IPParam.address;
                client.Command = string.Format(BackendResetPasswordRequestFormat, strAccount);
                client.Port = IPParam.nPort;
                client.AddHeaders("User-Agent", UserAgentVersion);
                client.AddHeaders("Accept", "*/*");
                client.AddHeaders("AcceptLanguage", SystemInfo.Language);
                AddHeadersAuthorization(client);
                client.Method = "GET";

                DateTime startTime = DateTime.Now;
                strResponse = client.SendRequest();
                TimeSpan elapsed = DateTime.Now - startTime;
                statusCode = client.StatusCode;
                BackendAPITracking.SendLogAsync(BackendAPITracking.DeviceType.dtHandset, BackendAPITracking.APIType.atResetPwd, statusCode, (uint)elapsed.TotalMilliseconds);
            }

            App.logManager.LogHttpMessage(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("ResetPwd: status = {0}", strResponse));

            // OK with 20200 gives code 0, and OK with any other status gives the error text and
            // code 18. A 404 also gives 18, but CommandData still holds the IPPortParam rather
            // than error text. A 500 passes 500, and any other status gives 27 without setting any
            // text.
            if (statusCode == Windows.Web.Http.HttpStatusCode.Ok)
            {
                BEStatusResult result = new BEStatusResult();
                BackendMessageExtractor.ParseErrorMessageJson(strResponse, result);
                if (result.StatusCode == 20200)
                {
                    SingleStreamConnectionData data = new SingleStreamConnectionData(item, IPParam, null);
                    data.irisMsg = strResponse;
                    InvokeUIThreadHandler(data, 0);
                }
                else
                {
                    CommonConnectionData data = new CommonConnectionData(item, null);
                    item.CommandData = result.Error;
                    InvokeUIThreadHandler(data, 18);
                }
            }
            else if (statusCode == Windows.Web.Http.HttpStatusCode.NotFound)
            {
                InvokeUIThreadHandler(new CommonConnectionData(item, null), 18);
            }
            else if (statusCode == Windows.Web.Http.HttpStatusCode.InternalServerError)
            {
                InvokeUIThreadHandler(new CommonConnectionData(item, null), (int)statusCode);
            }
            else
            {
                CommonConnectionData data = new CommonConnectionData(item, null);
                InvokeUIThreadHandler(data, 27);
            }
        }

        /// <summary>
        /// Reports a purchase with a GET whose query carries the SKU, price, currency, URL-encoded
        /// timestamp, transaction, Base64 receipt and extra info. No response body is logged here.
        /// Apart from 20200 (code 0) and 500, every outcome, whether a parsed error or another HTTP
        /// status, is reported with code 18.
        /// </summary>
        public async void Purchase(NetworkingCmdItem item)
        {
            IPPortParam<string> IPParam = item.CommandData as IPPortParam<string>;
            PurchaseInfo purchaseInfo = IPParam.objData as PurchaseInfo;
            string strResponse = "";
            Windows.Web.Http.HttpStatusCode statusCode;

            using (HttpWebClient client = new HttpWebClient())
            {
                client.BaseAddress = IPParam.address;
                // The receipt is UTF-8 encoded and then Base64 encoded before formatting, so its
                // raw characters never appear in the query.
                byte[] byteReceipt = System.Text.Encoding.UTF8.GetBytes(purchaseInfo.m_strReceipt);
                string strReceipt = Convert.ToBase64String(byteReceipt);
                client.Command = string.Format(PurchaseFormat, purchaseInfo.m_strSKU, purchaseInfo.m_strPrice, purchaseInfo.m_strCurrency, WebUtility.UrlEncode(purchaseInfo.m_strTimestamp), purchaseInfo.m_strTransaction, strReceipt, purchaseInfo.m_strInfo);
                client.Port = IPParam.nPort;
                client.AddHeaders("User-Agent", UserAgentVersion);
                client.AddHeaders("Accept", "*/*");
                AddHeadersAuthorization(client);
                client.Method = "GET";

                DateTime startTime = DateTime.Now;
                strResponse = client.SendRequest();
                TimeSpan elapsed = DateTime.Now - startTime;
                statusCode = client.StatusCode;
                BackendAPITracking.SendLogAsync(BackendAPITracking.DeviceType.dtHandset, BackendAPITracking.APIType.atPurchase, statusCode, (uint)elapsed.TotalMilliseconds);
            }

            if (statusCode == Windows.Web.Http.HttpStatusCode.Ok)
            {
                BEStatusResult result = new BEStatusResult();
                BackendMessageExtractor.ParseErrorMessageJson(strResponse, result);
                if (result.StatusCode == 20200)
                {
                    SingleStreamConnectionData data = new SingleStreamConnectionData(item, IPParam, null);
                    data.irisMsg = strResponse;
                    InvokeUIThreadHandler(data, 0);
                }
                else
                {
                    item.CommandData = result.Error;
                    InvokeUIThreadHandler(new CommonConnectionData(item, null), 18);
                }
            }
            else if (statusCode == Windows.Web.Http.HttpStatusCode.InternalServerError)
            {
                InvokeUIThreadHandler(new CommonConnectionData(item, null), (int)statusCode);
            }
            else
            {
                InvokeUIThreadHandler(new CommonConnectionData(item, null), 18);
            }
        }

        /// <summary>
        /// Checks the proxy setup, then fetches the feature list and reports BackendVerifyStatus to
        /// the handler. Any exception goes to the handler with code 16.
        /// </summary>
        public async void BackendLogin(NetworkingCmdItem item)
        {
            try
            {
                // The address and port strings are joined with nothing between them, so any
                // separator must already be part of one of the two values.
                Uri uriBackend = new Uri(string.Concat(BackendServerAddress, BackendServerPort));
                ProxyConfiguration proxyConfig = await NetworkInformation.GetProxyConfigurationAsync(uriBackend);
                // This only logs a warning when a direct connection is possible while proxies are
                // listed; the requests below are unchanged.
                if (proxyConfig != null && proxyConfig.CanConnectDirectly && proxyConfig.ProxyUris.Count > 0)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "WPAD issue, can connect directly w/ proxy enabled");
                }

                Task<BEVerifyResult> featureTask = GetFeatureList(item);
                // Wait(100) waits at most 100 ms. Reading Result afterwards still blocks until the
                // task finishes, and if the task faulted it throws into the catch block below.
                featureTask.Wait(100);
                // GetFeatureList sets StatusCode only through its parser on an OK response.
                // Otherwise this stores the initial value of a new BEStatusResult.
                BackendVerifyStatus = featureTask.Result.StatusCode;
            }
            catch (Exception exp)
            {
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Login backend error: ", exp);
                CommonConnectionData errorData = new CommonConnectionData(item, null);
                if (errorData != null)
                    errorData.irisMsg = m_featureList;
                // On failure the handler gets code 16 and whatever m_featureList currently holds,
                // which may come from an earlier call.
                InvokeUIThreadHandler(errorData, 16);
                return;
            }

            CommonConnectionData data = new CommonConnectionData(item, null);
            if (data != null)
            {
                IPPortParam<string> IPParam = item.CommandData as IPPortParam<string>;
                data.irisMsg = m_featureList;
                // The handler receives the inner payload from IPParam.objData in CommandData, not
                // the address wrapper.
                data.cmdItem.CommandData = IPParam.objData;
            }
            // The stored verify status becomes the handler code, so the handler has to accept
            // backend status values as well as the small codes used elsewhere.
            InvokeUIThreadHandler(data, (int)BackendVerifyStatus);
        }

        /// <summary>
        /// Sends an authorized GET for the feature list and returns a status result. Only an OK
        /// response changes shared state or fills the result; any other status returns the result
        /// unparsed and leaves m_featureList as it was.
        /// </summary>
        public async Task<BEVerifyResult> GetFeatureList(NetworkingCmdItem item)
        {
            BEStatusResult result = new BEStatusResult();
            IPPortParam<string> IPParam = item.CommandData as IPPortParam<string>;
            string strResponse = "";
            Windows.Web.Http.HttpStatusCode statusCode;

            using (HttpWebClient client = new HttpWebClient())
            {
                client.BaseAddress = IPParam.address;
                client.Command = string.Format(BackendGetFeatureListRequestFormat);
                client.Port = IPParam.nPort;
                client.AddHeaders("User-Agent", UserAgentVersion);
                client.AddHeaders("Accept", "*/*");
                AddHeadersAuthorization(client);
                client.Method = "GET";

                DateTime startTime = DateTime.Now;
                strResponse = client.SendRequest();
                TimeSpan elapsed = DateTime.Now - startTime;
                statusCode = client.StatusCode;
                BackendAPITracking.SendLogAsync(BackendAPITracking.DeviceType.dtHandset, BackendAPITracking.APIType.atFeatures, statusCode, (uint)elapsed.TotalMilliseconds);
            }

            App.logManager.LogHttpMessage(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("GetFeatures: status = {0}", strResponse));

            if (statusCode == Windows.Web.Http.HttpStatusCode.Ok)
            {
                // A new list is assigned instead of clearing the old one, so any reference taken
                // earlier, such as an irisMsg already handed to the UI, keeps its old contents.
                m_featureList = new List<FeatureInfo>();
                BackendMessageExtractor.parseFeatureListInfo(strResponse, m_featureList, result);
            }
            return result;
        }

        #endregion
    }
}
