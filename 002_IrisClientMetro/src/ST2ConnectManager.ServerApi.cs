using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.Networking.Sockets;
using Windows.Storage.Streams;
using IrisClientMetro.ServerData;
using CollectYourDataHelper;
namespace IrisClientMetro 
{
	//-------------------------------------------------------------------
	// Name        :ST2ConnectManager
	// Content     :Connecting Server to Server
	//-------------------------------------------------------------------
	public partial class ST2ConnectManager : ConnectManager
	{
		//-------------------------------------------------------------------
		// API define
		//-------------------------------------------------------------------
		private async void ST2RequestGetServersAPI(NetworkingCmdItem item)
		{
			IPPortParam<string> pinParam = item.CommandData as IPPortParam<string>;

			string strMsg = "";
			int nErrorMessageCode = 0;
			CommonConnectionData notifyhandlerParam = null;
			// The 1 ms starting value is always replaced once the request returns.
			TimeSpan	elapsedTime = new TimeSpan(0, 0, 0, 0, 1);

			using (HttpWebClient client = new HttpWebClient()) {
				client.BaseAddress = pinParam.address;
				client.Command = BackendGetServerListRequestFormat;
				client.Port = pinParam.nPort;
				client.AddHeaders("User-Agent", UserAgentVersion);
				client.AddHeaders("Accept", "*/*");
				AddHeadersAuthorization(client);
				client.Method = "GET";

				var dtStart = DateTime.Now;

				strMsg = client.SendRequest();

				elapsedTime = DateTime.Now - dtStart;
				// The timing is logged for every reply, successful or not, before the status is
				// checked.
				BackendAPITracking.SendLogAsync(
					BackendAPITracking.DeviceType.dtHandset,
					BackendAPITracking.APIType.atServers,
					client.StatusCode,
					(uint)elapsedTime.TotalMilliseconds);
				if ((int)client.StatusCode != 200) {
					App.logManager.LogHttpMessage(this,
						LogManager.LogLevel.LOG_LEVEL_WARNING,
						string.Format("status = {0}, {1}, error={2}", client.StatusCode, client.StatusDescription,
							strMsg == null ? "" : strMsg));
					// A 500 is handed to the UI as the raw status code; every other non-200
					// becomes the generic send-request error.
					if((int)client.StatusCode == 500) {
						nErrorMessageCode = (int)client.StatusCode;
					}else {
						nErrorMessageCode = (int)ErrorMessageCode.ERROR_HTTP_SENDREQUEST;
					}
					goto do_next;
				}
				
				
			}// using		
			App.logManager.LogHttpMessage(this,
				LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("GetServers: status = {0}", strMsg));

			// タグ情報入手&設定
			m_tagList = new List<TagInfo>();
			// サーバーからタグリストは取得しましょう。
			if (IrisClientMetro.App.IsSupportModeP) {
				// do nothing;
			}
			else {
				BackendMessageExtractor.parseTagsListInfo(strMsg, m_tagList);
			}

			// refresh tag list
			var newparam = new SingleStreamConnectionData(item, pinParam);
			// タグリストの設定
			newparam.irisMsg = m_tagList;
			// The tag list is reported to the UI first, in its own call, so the server list that
			// follows can be matched against tags already on screen.
			InvokeUIThreadHandler(newparam, nErrorMessageCode);

			// streamer リスト情報設定
			m_streamerList = new List<StreamerInfo>();
			// The server list is parsed against the tag list just built, so this step has to
			// follow the tag parse.
			BackendMessageExtractor.parseServerListInfo(strMsg, m_streamerList, m_tagList);

			notifyhandlerParam = new SingleStreamConnectionData(item, pinParam);
			notifyhandlerParam.irisMsg = m_streamerList;// <<< only, no need to extend beyond connect manager
		
		// Both failure paths and the success path meet here, so the UI gets exactly one completion
		// report per request.
		do_next:
			if (notifyhandlerParam == null) {
				notifyhandlerParam = new CommonConnectionData(item);
			}
			// 接続完了報告
			InvokeUIThreadHandler(notifyhandlerParam, nErrorMessageCode);
						
		}// ST2RequestGetServersAPI()

		private async void ST2RequestRemoteWakeUPAPI(NetworkingCmdItem item)
		{
			// パラメータデータ抽出
			IPPortParam<string> pinParam = item.CommandData as IPPortParam<string>;
			string strMsgType = pinParam.objData as string;


			string strMsg = "";
			int nErrorMessageCode = 0;
			CommonConnectionData notifyhandlerParam = null;
			TimeSpan	elapsedTime = new TimeSpan(0, 0, 0, 0, 1);

			using (HttpWebClient client = new HttpWebClient()) {
				client.BaseAddress = pinParam.address;
				// The message type is added as the last path segment of the wake-up command.
				client.Command = string.Format("{0}/{1}", BackendRemoteWakeUPRequestFormat, strMsgType);
				client.Port = pinParam.nPort;
				client.AddHeaders("User-Agent", UserAgentVersion);
				client.AddHeaders("Accept", "*/*");
				AddHeadersAuthorization(client);
				// This header is a custom name written as "ContentType" and is not the standard
				// Content-Type header.
				client.AddHeaders("ContentType", "application/x-www-form-urlencoded");
				client.Method = "PUT";

				var dtStart = DateTime.Now;

				strMsg = client.SendRequest();

				elapsedTime = DateTime.Now - dtStart;
				BackendAPITracking.SendLogAsync(
					BackendAPITracking.DeviceType.dtHandset,
					BackendAPITracking.APIType.atRemoteWakeUp,
					client.StatusCode,
					(uint)elapsedTime.TotalMilliseconds);
				if ((int)client.StatusCode != 200) {
					App.logManager.LogHttpMessage(this,
						LogManager.LogLevel.LOG_LEVEL_WARNING,
						string.Format("status = {0}, {1}, error={2}", client.StatusCode, client.StatusDescription,
							strMsg == null ? "" : strMsg));
					// A wake-up failure only sets the error code; there is no reply body to parse,
					// so the flow simply goes on to the report.
					nErrorMessageCode = (int)ErrorMessageCode.ERROR_RSP_REMOTEWAKEUP;
				}
				
				
			}// using		

			if (notifyhandlerParam == null) {
				notifyhandlerParam = new CommonConnectionData(item);
			}
			// 接続完了報告
			InvokeUIThreadHandler(notifyhandlerParam, nErrorMessageCode);

			// The reply is logged after the UI report, so it is written even when the request
			// failed.
			App.logManager.LogHttpMessage(this,
				LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("remoteWakeUP: status = {0}", strMsg));

		}// ST2RequestRemoteWakeUPAPI()

		private async void ST2RequestGetTeamsAPI(NetworkingCmdItem item)
		{
			IPPortParam<string> pinParam = item.CommandData as IPPortParam<string>;

			string NoUse = pinParam.objData as string;

			string strMsg = "";
			int nErrorMessageCode = 0;
			CommonConnectionData notifyhandlerParam = null;
			TimeSpan	elapsedTime = new TimeSpan(0, 0, 0, 0, 1);

			using (HttpWebClient client = new HttpWebClient()) {
				client.BaseAddress = pinParam.address;
				client.Command = BackendGetTeamsListRequestFormat;
				client.Port = pinParam.nPort;
				client.AddHeaders("User-Agent", UserAgentVersion);
				client.AddHeaders("Accept", "*/*");
				AddHeadersAuthorization(client);
				// The UI language is sent with the request so the team names can come back
				// localized.
				client.AddHeaders("AcceptLanguage", SystemInfo.Language);
				client.Method = "GET";

				var dtStart = DateTime.Now;

				strMsg = client.SendRequest();

				elapsedTime = DateTime.Now - dtStart;
				BackendAPITracking.SendLogAsync(
					BackendAPITracking.DeviceType.dtHandset,
					BackendAPITracking.APIType.atTeams,
					client.StatusCode,
					(uint)elapsedTime.TotalMilliseconds);
				if ((int)client.StatusCode != 200) {
					App.logManager.LogHttpMessage(this,
						LogManager.LogLevel.LOG_LEVEL_WARNING,
						string.Format("status = {0}, {1}, error={2}", client.StatusCode, client.StatusDescription,
							strMsg == null ? "" : strMsg));
					nErrorMessageCode = (int)ErrorMessageCode.ERROR_RSP_TEAMS;
					// Only a failed request skips parsing; a 200 reply always produces a
					// TeamsInfo, even when it is empty.
					goto do_next;
				}


			}// using		
			App.logManager.LogHttpMessage(this,
				LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("GetServers: status = {0}", strMsg));

			// teams リスト情報設定
			TeamsInfo teamsInfo = new TeamsInfo();
			BackendMessageExtractor.parseTeamsListInfo(strMsg, teamsInfo);

			notifyhandlerParam = new SingleStreamConnectionData(item, pinParam);
			notifyhandlerParam.irisMsg = teamsInfo;// <<< only, no need to extend beyond connect manager

		do_next:
			if (notifyhandlerParam == null) {
				notifyhandlerParam = new CommonConnectionData(item);
			}
			// 接続完了報告
			InvokeUIThreadHandler(notifyhandlerParam, nErrorMessageCode);

		}// ST2RequestGetTeamsAPI()

		//-------------------------------------------------------------------
		// SRS API define
		//-------------------------------------------------------------------
		private async void ST2RequestRelaySrcAPI(NetworkingCmdItem item)
		{
			IPPortParam<string> pinParam = item.CommandData as IPPortParam<string>;

			string uuid = pinParam.objData as string;

			string strMsg = "";
			int nErrorMessageCode = 0;
			TimeSpan	elapsedTime = new TimeSpan(0, 0, 0, 0, 1);
			var handlerParam = new CommonConnectionData(item);

			using (HttpWebClient client = new HttpWebClient()) {
				client.BaseAddress = pinParam.address;
				client.Command = string.Format(BackendGetRelayInfoRequestFormat, uuid);
				client.Port = pinParam.nPort;
				client.AddHeaders("User-Agent", UserAgentVersion);
				client.AddHeaders("Accept", "*/*");
				AddHeadersAuthorization(client);
				client.Method = "GET";

				var dtStart = DateTime.Now;

				strMsg = client.SendRequest();

				elapsedTime = DateTime.Now - dtStart;
				BackendAPITracking.SendLogAsync(
					BackendAPITracking.DeviceType.dtHandset,
					BackendAPITracking.APIType.atRelaySrc,
					client.StatusCode,
					(uint)elapsedTime.TotalMilliseconds);
				if ((int)client.StatusCode != 200) {
					App.logManager.LogHttpMessage(this,
						LogManager.LogLevel.LOG_LEVEL_WARNING,
						string.Format("RelaySrc: status = {0}, {1}, error={2}", client.StatusCode, client.StatusDescription,
							strMsg == null ? "" : strMsg));
					// Only a 500 skips parsing. Other non-200 replies fall through to the body
					// check, where an empty body gives the no-relay error.
					if((int)client.StatusCode == 500) {
						nErrorMessageCode = (int)client.StatusCode;
						goto do_next;
					}
				}
				
				
			}// using		
			App.logManager.LogHttpMessage(this,
				LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("RelaySrc: status = {0}", strMsg));

			// A body made only of whitespace counts as no relay information.
			if (!string.IsNullOrWhiteSpace(strMsg)) {
				StreamerInfo relayInfo = new StreamerInfo();
				relayInfo = BackendMessageExtractor.parseRelayInfo(strMsg);

				StreamerInfo responseToken = new StreamerInfo();
				// The uuid comes from the request, not the reply, so the UI can match the relay
				// details to the server it asked about.
				responseToken.uuid = uuid;
				responseToken.key = relayInfo.s_key;
				responseToken.relayAddress = relayInfo.relayAddress;
				responseToken.relayPort = relayInfo.relayPort;

				handlerParam.irisMsg = responseToken;
			}else {
				nErrorMessageCode = (int)ErrorMessageCode.ERROR_BACKEND_NO_RELAYSRC;
			}

		do_next:
			// 接続完了報告
			InvokeUIThreadHandler(handlerParam, nErrorMessageCode);
						
		}// ST2RequestRelaySrcAPI()

		private async void ST2RequestService_AS_API(NetworkingCmdItem item)
		{
			IPPortParam<string> pinParam = item.CommandData as IPPortParam<string>;

			ServerDataItem serverDataItem = pinParam.objData as ServerDataItem;

			string strShareToken = serverDataItem.ShareToken;



			string strMsg = "";
			int nErrorMessageCode = 0;
			TimeSpan	elapsedTime = new TimeSpan(0, 0, 0, 0, 1);
			var handlerParam = new CommonConnectionData(item);

			using (HttpWebClient client = new HttpWebClient()) {
				client.BaseAddress = pinParam.address;
				client.Command = string.Format(BackendGetServiceInfoRequestFormat, strShareToken);
				client.Port = pinParam.nPort;
				client.AddHeaders("User-Agent", UserAgentVersion);
				client.AddHeaders("Accept", "*/*");
				AddHeadersAuthorization(client);
				client.Method = "GET";

				var dtStart = DateTime.Now;

				strMsg = client.SendRequest();

				elapsedTime = DateTime.Now - dtStart;
				BackendAPITracking.SendLogAsync(
					BackendAPITracking.DeviceType.dtHandset,
					BackendAPITracking.APIType.atServiceGet,
					client.StatusCode,
					(uint)elapsedTime.TotalMilliseconds);
				if ((int)client.StatusCode != 200) {
					App.logManager.LogHttpMessage(this,
						LogManager.LogLevel.LOG_LEVEL_WARNING,
						string.Format("Service: status = {0}, {1}, error={2}", client.StatusCode, client.StatusDescription,
							strMsg == null ? "" : strMsg));
					// The same 500 rule applies here: other error replies still reach the body
					// check below.
					if((int)client.StatusCode == 500) {
						nErrorMessageCode = (int)client.StatusCode;
						goto do_next;
					}
				}
				
				
			}// using		
			App.logManager.LogHttpMessage(this,
				LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Service: status = {0}", strMsg));

			if (!string.IsNullOrWhiteSpace(strMsg)) {
				StreamerInfo aserviceInfo = new StreamerInfo();
				aserviceInfo = BackendMessageExtractor.parseServiceInfo(strMsg);

				StreamerInfo responseToken = new StreamerInfo();
				responseToken.s_key = aserviceInfo.s_key;

				handlerParam.irisMsg = responseToken;
			}else {
				// An empty service reply reuses the no-relay error code.
				nErrorMessageCode = (int)ErrorMessageCode.ERROR_BACKEND_NO_RELAYSRC;
			}

		do_next:
			// 接続完了報告
			InvokeUIThreadHandler(handlerParam, nErrorMessageCode);
						

		}// ST2RequestService_AS_API()

		private async void ST2RequestService_RS_API(NetworkingCmdItem item)
		{
			IPPortParam<string> pinParam = item.CommandData as IPPortParam<string>;

			ServerDataItem serverDataItem = pinParam.objData as ServerDataItem;

			string strUUID = serverDataItem.UUID;


			string strMsg = "";
			int nErrorMessageCode = 0;
			TimeSpan	elapsedTime = new TimeSpan(0, 0, 0, 0, 1);
			var handlerParam = new CommonConnectionData(item);

			using (HttpWebClient client = new HttpWebClient()) {
				client.BaseAddress = pinParam.address;
				// The server UUID from the selected server data fills the single placeholder in
				// the format string.
				client.Command = string.Format(BackendGeSRSServiceTokenRequestFormat, strUUID);
				client.Port = pinParam.nPort;
				client.AddHeaders("User-Agent", UserAgentVersion);
				client.AddHeaders("Accept", "*/*");
				AddHeadersAuthorization(client);
				client.Method = "GET";

				var dtStart = DateTime.Now;

				strMsg = client.SendRequest();

				elapsedTime = DateTime.Now - dtStart;
				BackendAPITracking.SendLogAsync(
					BackendAPITracking.DeviceType.dtHandset,
					BackendAPITracking.APIType.atServiceGet,
					client.StatusCode,
					(uint)elapsedTime.TotalMilliseconds);
				if ((int)client.StatusCode != 200) {
					App.logManager.LogHttpMessage(this,
						LogManager.LogLevel.LOG_LEVEL_WARNING,
						string.Format("Service: status = {0}, {1}, error={2}", client.StatusCode, client.StatusDescription,
							strMsg == null ? "" : strMsg));
					if((int)client.StatusCode == 500) {
						nErrorMessageCode = (int)client.StatusCode;
						goto do_next;
					}
				}
				
				
			}// using		
			App.logManager.LogHttpMessage(this,
				LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Service: status = {0}", strMsg));

			if (!string.IsNullOrWhiteSpace(strMsg)) {
				StreamerInfo aserviceInfo = new StreamerInfo();
				aserviceInfo = BackendMessageExtractor.parseSRSServiceToken(strMsg);

				StreamerInfo responseToken = new StreamerInfo();
				// As with the relay request, the uuid is copied from the request so the token can
				// be tied back to its server.
				responseToken.uuid = strUUID;
				responseToken.s_token = aserviceInfo.s_token;

				handlerParam.irisMsg = responseToken;
			}else {
				nErrorMessageCode = (int)ErrorMessageCode.ERROR_BACKEND_NO_RELAYSRC;
			}

		do_next:
			// 接続完了報告
			InvokeUIThreadHandler(handlerParam, nErrorMessageCode);
						

		}// ST2RequestService_RS_API()
		//-------------------------------------------------------------------
#if LEFT_OUT
		private async Task<int> ST2SendStreamThreadProc(NetworkingCmdItem item) {

			SingleStreamConnectionData keyParam = item.CommandData as SingleStreamConnectionData;
			string strKey = (keyParam != null && keyParam.irisMsg is StreamerInfo) ? ((StreamerInfo)keyParam.irisMsg).key : null;

			// サーバ性能指定にもよるが最低100ms以上間隔を置くこと
			await Task.Delay(	100	);

			// ポート番号を変更
			string ip = SelectedServerInfo.logInInfo.address;
			string port = SelectedServerInfo.logInInfo.port;

			if (App.storageSettings != null) {
			   if (App.storageSettings.settings_server_type != 0) {
				   // A saved port replaces the login port only for a nonzero server type and a
				   // nonzero saved port. A value that is not a number makes Parse throw.
				   if ((!string.IsNullOrWhiteSpace(App.storageSettings.settings_port)) && (UInt32.Parse(App.storageSettings.settings_port) != 0)) {
					   port = App.storageSettings.settings_port;
				   }
			   }
			} 

			string sessions = "";
			ulong timestamp = (ulong)DateTime.Now.Ticks;
			int result = 0;
			CommonConnectionData param = null;
			bool is_connect_null = false;
			SingleStreamConnectionData param1;
			StreamerInfo requestInfo;

			// 	-> ここからがIRIS処理の実処理
  			var task = SendRequestAsync(ip, port, key:strKey);

            result = await task;	

			// This cast and the one at 469 read the same CommandData the key was taken from, so
			// both hold only when the item carries connection data.
			param = (CommonConnectionData)item.CommandData;// one time to void casting more than one time
			if (result < 0) {
				asyncStreamSocket = null;
				param.irisMsg = null;
			}else {
				// AsyncState is never set by SendRequestAsync, so the socket data gathered there
				// does not reach this line through the task.
				asyncStreamSocket = (CommonConnectionData)(((Task<int>)task).AsyncState);
				param.irisMsg = asyncStreamSocket.irisMsg;
			}
			
			// Only a zero result allows the entry view; any other value, including a positive one,
			// blocks it.
			can_send_entryview = (result==0 ? true : false);

			// セッションキーを入れてくれています。
			param1 = (SingleStreamConnectionData)item.CommandData;
			requestInfo = (StreamerInfo)param1.irisMsg;
			sessions = requestInfo.key;

			InvokeUIThreadHandler(param, result);
			notifyStatusDataStreamConnect(item, result);
			return result;
		}// async void 	ST2SendStreamThreadProc(NetworkingCmdItem item)

		/// <summary>
		/// This sets up the TCP connection through the shared socket instance. It always returns 0,
		/// so callers never see the negative result branch from here.
		/// </summary>
		internal async Task<int> SendRequestAsync(string address, string port, string key) {
			var param = new CommonConnectionData(null);

			// Port "443" returns 0 without opening a socket, so callers see the same result as a
			// successful TCP connect.
			if (port == "443") {
					return 0;// TLS does not yet
			} else {
				ReceiveMessageUsingStreamSocket connectionInstance = ReceiveMessageUsingStreamSocket.Instance;
				await connectionInstance.SendMessageTCPClientToServer(address, port, key);
				param.streamReader = connectionInstance.SocketReader;
				param.streamWriter = connectionInstance.SocketWriter;
				param.socket = connectionInstance.SocketInstance;
			}
			
			return 0;
		}
#endif
	}// End of public class ST2ConnectManager : ConnectManager{

}// End of namespace IrisClientMetro
