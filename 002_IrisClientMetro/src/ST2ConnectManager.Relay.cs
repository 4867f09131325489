/*
 * Drives the client side of a relay handshake on an already opened single-stream socket
 * connection. RequestConnectToSRCThroughRelayAsync looks up the stored connection entry and sends
 * the connect request through SendRequestToRelay. It then exchanges short messages (the ready
 * request and heartbeat echoes) until the relay answers "SRS:Ready", and finally sends the ack and
 * the authentication data. SendRequestToRelay builds the probe or connect request, reads one reply
 * and turns a non-200 status line into a result code; SendMessage and ReadReply are the write and
 * read steps every exchange uses. The DataReader and DataWriter are created once and cached on the
 * connection data, so the request and the later handshake read from the same buffered reader.
 */
namespace IrisClientMetro
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading.Tasks;
	using Windows.System;
    using Windows.Networking;
	using Windows.Networking.Sockets;
    using Windows.Storage.Streams;

    public partial class ST2ConnectManager : ConnectManager
    {
		/// <summary> 
		/// Sending src_connect request message to relay and parse the response.
		/// </summary>
		/// <param name="strKey">
		/// A string value of SRC key ID.
		/// </param>
		/// <param name="ip">
		/// A string value of IP address.
		/// </param>
		/// <param name="port">
		/// A string value of port number.
		/// </param>
		/// <returns>
		/// An integer value which represents irisResult.
		/// </returns>
        public async Task<int> RequestConnectToSRCThroughRelayAsync(string strKey,string ip, string port)
        {
			int irisResult = 0;
			string message = "";
			// The port string is parsed as base 10, so a non-numeric port throws here before any
			// lookup. The key must be built the same way as when the entry was stored: from
			// address, port and key ID.
			ulong key = GenConnectDataKey(ip, Convert.ToInt64(port, 10),strKey);
			CommonConnectionData data = null;
			bool bFound = RetrieveConnectionDataDirectly(key, out data);
			// Only a SingleStreamConnectionData entry can go through the relay; a found entry of
			// another type is handled like a missing one and gets ERR_CONNECTION_REFUSED.
			SingleStreamConnectionData ssData = data as SingleStreamConnectionData;
            StreamerInfo strInfo = null;

			if (bFound == true && ssData != null)
			{
                // bHandleResult is false, so SendRequestToRelay neither notifies nor releases the
                // entry; this method does that itself at Label_Complete, which keeps it to a
                // single release.
                var connectTask = SendRequestToRelayConnectAsync(ssData, false);
                try
                {
                    // When this wait throws, the status check below decides the result: any status
                    // other than RanToCompletion becomes ERR_CONNECT_TIMEOUT.
                    await connectTask.WithTimeout(TimeSpan.FromMilliseconds(SOCKET_CONNECT_TIMEOUT));
                }
                catch (Exception ex)
                {
                    // strInfo is used only to build the log message.
                    strInfo = ssData.ippParam.objData as StreamerInfo;
                    App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Connect to relay {0}:{1}, key {2}, timeout({3} milli-seconds)", 
                                                                                                            strInfo.relayAddress, strInfo.relayPort, strInfo.key, SOCKET_CONNECT_TIMEOUT), ex);
                }
                // A completed connect task with a non-OK result skips the handshake and reaches
                // Label_Complete carrying that code.
                if (connectTask.Status == TaskStatus.RanToCompletion)
                {
                    irisResult = connectTask.Result;
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Complete src_connect.json command...result={0}",connectTask.Result));
                    if (irisResult == CommonConstant.OK)
                    {
                        // These are the reader and writer SendRequestToRelay created and cached on
                        // ssData; its exit block has already set InputStreamOptions back to None.
                        Windows.Storage.Streams.DataReader reader = ssData.dataReader;
                        Windows.Storage.Streams.DataWriter write = ssData.dataWriter;
                        string response = "";
                        string seriesName = "";

                        // An empty read resends the ready request. The loop condition tests the
                        // raw response, so a reply made only of '\0' characters ends the loop with
                        // an empty seriesName.
                        do
                        {
						    // With None, LoadAsync waits until all requested bytes arrive, so each
						    // ReadReply(reader, 10) below completes only once 10 bytes are loaded
						    // or the stream ends.
						    if (ssData.socket.Information.ProtectionLevel == Windows.Networking.Sockets.SocketProtectionLevel.Tls12)
						    {
							    reader.InputStreamOptions = Windows.Storage.Streams.InputStreamOptions.None;
						    }

						    message = RelaySRCReadyRequestFormat;
                            response = "";

                            try
                            {
                                await SendMessage(message,write);

                                try
                                {
                                    var task = ReadReply(reader, 10);
                                    response = await task.WithTimeout(TimeSpan.FromMilliseconds(SOCKET_CONNECT_TIMEOUT));
                                }
                                catch (Exception ex)
                                {
                                    App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("TIMEOUT: Read relay response failed"), ex);
                                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("------------------------------------  type:{0}, HResult:{1:x8}, {2}", ex.GetType().ToString(), ex.HResult, ex.Message));
                                    irisResult = CommonConstant.ERR_CONNECT_TIMEOUT;
                                    goto Label_Complete;
                                }
                            }
                            catch (Exception ex)
                            {
                                irisResult = CommonConstant.ERR_CONNECT_TIMEOUT;
                                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to send {0}(err:{1})", message, irisResult), ex);
                                goto Label_Complete;
                            }

                            seriesName = response.Replace("\0", "");
                        }
                        while (response.Equals(""));

                        // A heartbeat is echoed back, and the reply to that echo replaces the one
                        // checked below.
                        if (seriesName.Equals(RelayHeartBeat))
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,"Got Heartbeat");
                            //7. Relay may respond 'HeartBeat' requeset. If IRIS server received 'HeartBeat', it should response 'HeartBeat'
                            message = RelayHeartBeat;
                            response = "";

                            try
                            {
                                await SendMessage(message, write);

                                response = await ReadReply(reader, 10).WithTimeout(TimeSpan.FromMilliseconds(SOCKET_CONNECT_TIMEOUT));
                            }
                            catch (Exception ex)
                            {
                                irisResult = CommonConstant.ERR_CONNECT_TIMEOUT;
                                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to send {0}(err:{1})", message, irisResult), ex);
                                goto Label_Complete;
                            }
                        }

                        // When no heartbeat came, response still holds the ready reply, so this
                        // gives the same seriesName as before.
                        seriesName = response.Replace("\0", "");

                        // Ends on an exact "SRS:Ready" match, or on a send or read failure; a read
                        // that stays silent, or no "SRS:Ready" within the connect timeout, fails
                        // as a connect timeout.
                        DateTime readyDeadline = DateTime.Now.AddMilliseconds(SOCKET_CONNECT_TIMEOUT);
                        // Example: a reply of "SRS:Ready\0" strips to "SRS:Ready" and ends the
                        // loop. Any other reply, including a heartbeat, sends "Heartbeat\0" and
                        // reads again.
                        while (!seriesName.Equals("SRS:Ready"))
                        {
                            response = "";
                            message = "Heartbeat\0";

                            try
                            {
                                // The deadline is checked before each send, and throwing here
                                // lands in the same catch as a failed send or read.
                                if (DateTime.Now > readyDeadline) throw new TimeoutException("SRS:Ready not received");
                                await SendMessage(message, write);

                                response = await ReadReply(reader, 10).WithTimeout(TimeSpan.FromMilliseconds(SOCKET_CONNECT_TIMEOUT));
                            }
                            catch (Exception ex)
                            {
                                irisResult = CommonConstant.ERR_CONNECT_TIMEOUT;
                                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to send {0}(err:{1})", message, irisResult), ex);
                                goto Label_Complete;
                            }

                            seriesName = response.Replace("\0", "");
                        }

                        // Start authentication when it receives SRS:Ready
                        message = RelaySRCAckdyRequestFormat;
                        try
                        {
							await SendMessage(message, write);
                            // The ack and the authentication data are sent with a 2000 ms pause
                            // between them.
                            IRISUtil.Sleep(2000);
                            // irisResult stays OK unless the ack or the authentication write
                            // throws; on success the connection entry stays registered for later
                            // use.
                            SocketWriteAuthToRelay(ssData);
                        }
                        catch (Exception ex)
                        {
                            irisResult = CommonConstant.ERR_CONNECT_TIMEOUT;
                            App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to send {0}(err:{1})", message, irisResult), ex);
                        }
                    }
                }
                else
                {
                    // A connect that timed out or faulted counts as a connect timeout, and the
                    // entry is released at the end.
                    irisResult = CommonConstant.ERR_CONNECT_TIMEOUT;
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Connect relay status={0}, result={1}", connectTask.Status.ToString(), irisResult));
                }
            }
            else
            {
				// Reached when no entry exists for the key or the entry is not single-stream.
				irisResult = CommonConstant.ERR_CONNECTION_REFUSED;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Relay connection did not open yet."));
            }

            Label_Complete:

            if (irisResult != CommonConstant.OK)
            {
                // On any non-OK result the UI handler receives whatever the lookup returned, and
                // the entry is released under the key computed at the start.
                InvokeUIThreadHandler(data, irisResult);
                ReleaseConnectionDataDirectly(key, ssData);
            }

			return irisResult;
		}

		/// <summary> 
		/// Sending src_probe request message to relay and parse the response.
		/// </summary>
		/// <param name="ssData">
		/// A SingleStreamConnectionData object.
		/// </param>
		/// <param name="bHandleResult">
		/// A boolean value that represent notify the result to invoke the callback.
		/// </param>
		/// <returns>
		/// An integer value which represents irisResult.
		/// </returns>
		public async Task<int> SendRequestToRelayProbeAsync(SingleStreamConnectionData ssData, bool bHandleResult)
		{
			// Thin wrapper that selects the probe request for SendRequestToRelay.
			return await SendRequestToRelay(RelayRequest.RR_PROBE, ssData, bHandleResult);
		}

		public async Task<int> SendRequestToRelayConnectAsync(SingleStreamConnectionData ssData, bool bHandleResult)
		{
			// Thin wrapper that selects the connect request; RequestConnectToSRCThroughRelayAsync
			// calls it with bHandleResult false.
			return await SendRequestToRelay(RelayRequest.RR_CONNECT, ssData, bHandleResult);
		}

		/// <summary> 
		/// Sending relay request message such as src_probe or src_connect to relay and parse the response.
		/// </summary>
		/// <param name="ssData">
		/// A SingleStreamConnectionData object.
		/// </param>
		/// <param name="bHandleResult">
		/// A boolean value that represent notify the result to invoke the callback.
		/// </param>
		/// <returns>
		/// An integer value which represents irisResult.
		/// </returns>
		private async Task<int> SendRequestToRelay(RelayRequest request, SingleStreamConnectionData ssData, bool bHandleResult)
		{
			// Only error paths change this value, so a reply that starts with Http200Ok returns
			// OK.
			int irisResult = CommonConstant.OK;

			Windows.Storage.Streams.DataReader reader = null;
			Windows.Storage.Streams.DataWriter write = null;
			StreamerInfo info = null;

			if (ssData != null && ssData.socket != null)
			{
				// The reader and writer are created on first use and cached on ssData, so later
				// calls reuse them and bytes already loaded into the reader stay available.
				if (ssData.dataReader == null)
				{
					ssData.dataReader = new Windows.Storage.Streams.DataReader(ssData.socket.InputStream);
				}

				if (ssData.dataWriter == null)
				{
					ssData.dataWriter = new Windows.Storage.Streams.DataWriter(ssData.socket.OutputStream);
				}

				reader = ssData.dataReader;
				// Partial lets LoadAsync return as soon as some bytes arrive, so the 1024-byte
				// read below completes with a shorter reply instead of waiting for the full 1024
				// bytes.
				reader.InputStreamOptions = Windows.Storage.Streams.InputStreamOptions.Partial;
				write = ssData.dataWriter;
				// StreamerInfo supplies the key and the relay address; without it no request can
				// be built.
				info = ssData.ippParam.objData as StreamerInfo;

				if (info != null)
				{
					App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Command {0}, start to send request to relay {1}:{2}", 
						((CommunicatingCommandType)ssData.cmdItem.CommandType).ToString(),
						info.relayAddress, 
						info.relayPort));
				}
				else
				{
					// Returning here skips the send; the exit block still runs with info null.
					irisResult = CommonConstant.ERR_INVALID_PARAMETER;

					App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Probe streamer by relay failed. Streamer information was not given."));

					goto Label_Complete; 
				}
			}
			else
			{
				// A null ssData gives ERR_INVALID_PARAMETER and a null socket gives
				// ERR_CONNECTION_REFUSED; both exit with reader and info still null.
				if (ssData == null)
				{
					irisResult = CommonConstant.ERR_INVALID_PARAMETER;
				}
				else if (ssData.socket == null)
				{
					irisResult = CommonConstant.ERR_CONNECTION_REFUSED;
				}

				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Probe streamer by relay failed. Relay connection did not open yet."));

				goto Label_Complete; 
			}

			string message = "";

			switch (request)
			{
				case RelayRequest.RR_PROBE:
					string strKeyID = "";
					// The probe sends the decoded key ID, while the connect request below sends
					// info.key unchanged.
					IRISUtil.DecodeSRCKeyID(info.key, ref strKeyID);
					message = string.Format(RelayProbeRequestFormat, strKeyID);
					break;

				case RelayRequest.RR_CONNECT:
					message = string.Format(RelayFirstConnectionRequestFormat, info.key);
					break;

				default:
					irisResult = CommonConstant.ERR_INVALID_COMMAND;
					App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("Unknown relay request {0}.", (int)request));
					goto Label_Complete; 
			}

			string response = "";

			try
			{
				await SendMessage(message, write);

				try
				{
					// A single read is made, and the reply is whatever arrived in it.
					var task = ReadReply(reader, 1024);
					response = await task.WithTimeout(TimeSpan.FromMilliseconds(SOCKET_CONNECT_TIMEOUT));
				}
				catch (Exception ex)
				{
					App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("TIMEOUT: Read relay response failed"));
					App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("------------------------------------  type:{0}, HResult:{1:x8}, {2}", ex.GetType().ToString(), ex.HResult, ex.Message));
					irisResult = CommonConstant.ERR_CONNECT_TIMEOUT;
					goto Label_Complete;
				}
			}
			catch (Exception)
			{
				// This outer catch covers a failed send; both a send failure and a read failure
				// map to ERR_CONNECT_TIMEOUT.
				irisResult = CommonConstant.ERR_CONNECT_TIMEOUT;
				goto Label_Complete; 
			}

			{
				string remainData = "";
				int nIndexProtocol = -1;
				// Example: with "A" + PROTOCOL_ENDING + "B", remainData becomes "B" and response
				// becomes "A". If nothing follows the ending, response is kept whole, ending
				// included, and remainData stays empty.
				if ((nIndexProtocol = response.IndexOf(CommunicatingCommands.PROTOCOL_ENDING))!= -1
					&& (response.Length > nIndexProtocol + CommunicatingCommands.PROTOCOL_ENDING.Length))
				{
					remainData = response.Substring(nIndexProtocol + CommunicatingCommands.PROTOCOL_ENDING.Length);
					response = response.Substring(0,nIndexProtocol);
				}

				string[] responseArray = response.Split('\n');

				// The status line counts as success only when it starts with Http200Ok.
				if (responseArray[0].IndexOf(Http200Ok) == 0)
				{
					foreach (string str in responseArray)
					{
						string keyValue = str.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");

						// This loop only logs lines that differ from RelaySSTReadyRequestFormat;
						// it has no effect on the result.
						if (string.Compare(keyValue, RelaySSTReadyRequestFormat) != 0)
						{
							App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("keyValue={0},length={1}", keyValue, keyValue.Length));
						}
					}
				}
				else
				{
					// Example: a first line of "HTTP/1.1 500 Internal" splits into three tokens,
					// and 500 is returned unchanged unless it equals ERR_FORBIDDEN or
					// ERR_NOT_FOUND. A first line with no space, such as an empty reply, gives
					// ERR_RECV_ERR.
					string[] respArray = responseArray[0].Split(' ');

					if (respArray.Length > 1)
					{
						irisResult = Convert.ToInt32(respArray[1], 10);
					}
					else
					{
						irisResult = CommonConstant.ERR_RECV_ERR;
					}

					switch (irisResult)
					{
					case CommonConstant.ERR_FORBIDDEN:
						irisResult = CommonConstant.ERR_RECV_ERR;
						break;

					case CommonConstant.ERR_NOT_FOUND:
						irisResult = CommonConstant.ERR_BAD_REQUEST;
						break;

					default:
						break;
					}

					// Every non-200 reply exits here, so the heartbeat check below runs only after
					// a 200 reply.
					goto Label_Complete;
				}

				// Both sides are lowercased, so the heartbeat matches in any case.
				if ((remainData != "") && (remainData.ToLower().Contains(RelayHeartBeat.ToLower())))
				{
					App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Got Heartbeat");
					//7. Relay may respond 'HeartBeat' requeset. If IRIS server received 'HeartBeat', it should response 'HeartBeat'
					message = RelayHeartBeat;
					response = "";
					// The heartbeat echo reads up to 10 bytes with no timeout while Partial is
					// still set; the reply is not examined, and irisResult stays OK.
					await SendMessage(message, write);

					response = await ReadReply(reader, 10);
				}
			}

            Label_Complete:

            if (reader != null)
            {
                // Resetting to None on every exit path that has a reader makes the callers' later
                // reads wait for their full byte counts.
                reader.InputStreamOptions = Windows.Storage.Streams.InputStreamOptions.None;
            }

            // When bHandleResult is true, the entry is notified and released whatever the result,
            // OK included.
            if (bHandleResult && ssData != null)
            {
                // Remove data from connection data manager.
                InvokeUIThreadHandler(ssData, irisResult);

				// The key is rebuilt from the stored address, port and key ID; with info null, an
				// empty key ID is used.
				ulong key = GenConnectDataKey(ssData.ippParam.address, ssData.ippParam.nPort, info == null ? "" : info.key);
				ReleaseConnectionDataDirectly(key, ssData);
            }

			return irisResult;
		}

		private async Task SendMessage(string message, Windows.Storage.Streams.DataWriter write)
		{
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("command =  {0}", message));

            // WriteString only buffers the text; StoreAsync pushes it to the socket.
            write.WriteString(message);

            // Flush the DataWriter
            await write.StoreAsync();
		}

		private async Task<string> ReadReply(Windows.Storage.Streams.DataReader read, int length)
		{
			// Whether this waits for the full length depends on the reader's InputStreamOptions at
			// the time of the call, Partial or None.
			uint bytesRead = await read.LoadAsync((uint)length);

			string input = "";

			if (bytesRead > 0)
			{
                // With the reader's default UTF-8 encoding a code unit is one byte, so this
                // consumes exactly the loaded bytes.
                input = read.ReadString(bytesRead);

                if (!input.Equals(""))
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("response={0}", input));
                }
			}

			// An empty string is returned when nothing was loaded, which drives the retry loop in
			// RequestConnectToSRCThroughRelayAsync.
			return input;
		}
    }
}
