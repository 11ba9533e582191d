/*
 * Sends commands to a login server, a game server (both HTTP) and an action server (socket), and
 * routes each reply back to the caller's callback. A command's service must be registered first,
 * because every send and every reply looks up its registered flags and response type by service
 * name. Pending requests are kept in two tables keyed by CommandSeq, one for HTTP and one for the
 * socket, and a reply is matched to its request through that key. Before the callback runs, errors
 * are turned into message boxes, retries, reconnects or a forced return to the login screen.
 */
using UnityEngine;
using System;
using System.Net;
using System.Collections.Generic;
using System.Threading;
using JsonFx.Json;
using UtilityLib;
using GameFramework;
using Dravalix.MWKShareLib;
using Debug = UnityEngine.Debug;

public class ServerService : Singleton<ServerService>
{
		/// <summary>
		/// Per-service settings: whether to show the connecting indicator while a request is
		/// pending, whether to show error boxes, and the type that replies are deserialized into.
		/// </summary>
		class RegisterServiceData
		{
				public string serviceName;
				public Type responseType;
				public bool isShowConnecting = false;
				public bool isShowError = true;
		}

		private const long SERVER_TIMEOUT_TICKS = 100000000; //10 seconds.

		private string mActionServerIP = string.Empty;
		private int mActionServerPort;
		/// <summary>
		/// In milliseconds, so this waits 1 second after reconnecting.
		/// </summary>
		private int mWaitActionConnectSeconds = 1000;

		private const int CHECK_NETWORK_TIMES = 5;
		/// <summary>
		/// Counts socket no-network retries across requests; it is reset to 0 after the fifth retry
		/// or after a successful reconnect and resend.
		/// </summary>
		private int mConnectingCount;
		public int ReConnectCount {
				get {
						return mConnectingCount;
				}
				set {
						mConnectingCount = value;
				}
		}
		public void SetActioniServerConnectInfo (string connectIP, int connectPort)
		{
				mActionServerIP = connectIP;
				mActionServerPort = connectPort;
		}

		public int GetWaitActioniServerConnectTime ()
		{
				return mWaitActionConnectSeconds;
		}

		/// <summary>
		/// The socket request waiting to be resent once the action server is reconnected and the
		/// actor login succeeds.
		/// </summary>
		private ServerResultData mReSendResultData;

		public delegate void SyncDatasCallback (Dravalix.MWKShareLib.SynchronousData syncData);
		public SyncDatasCallback syncDatasCallback;

		private HttpConnection
				mLoginHttpConnection = new HttpConnection ();
		private HttpConnection
				mGameHttpConnection = new HttpConnection ();

		private GameFramework.SocketConnection mActionSocketConnection = new GameFramework.SocketConnection ();

		/// <summary>
		/// Keyed by service name, which is the request type name without the command suffix.
		/// </summary>
		private Dictionary<string, RegisterServiceData>
				mServiceDatas = new Dictionary<string, RegisterServiceData> ();
		/// <summary>
		/// HTTP requests awaiting a reply, keyed by CommandSeq; commands that are not
		/// MWKUserCommand all share key 0, so a second such request replaces the first.
		/// </summary>
		private Dictionary<int, ServerResultData>
				mCommandDatas = new Dictionary<int, ServerResultData> ();
		/// <summary>
		/// Socket requests awaiting a reply, keyed by CommandSeq; HandleSocketResult removes each
		/// entry as it is handled.
		/// </summary>
		private Dictionary<int, ServerResultData>
				mCommandDatas_Socket = new Dictionary<int, ServerResultData> ();
		/// <summary>
		/// Shared by game-server and action-server sends, so sequence numbers do not collide
		/// between the two pending tables.
		/// </summary>
		private int currentSeqID = 0;

		public string token;

		private System.Action mDisconnectEvent;

		/// <summary>
		/// A successful reply is matched by the CommandSeq inside the deserialized payload, while a
		/// failed one is matched by the event's seqID. A reply with no pending entry still gets a
		/// fresh ServerResultData, with no command or callback attached.
		/// </summary>
		private void SocketServerEventHandler (GameEvent evt)
		{
				SocketServerServiceEvent sse = evt as SocketServerServiceEvent;

				string result = StringBoxer.Unbox (sse.responseData);
				ServerResultData resultData = null;
				if (sse.serverConnectError == ServerConnectError.NONE) {
						// sse.realType is the concrete result type carried by the event, not the
						// registered response type used on the HTTP path.
						MWKUserResult userResult = JsonReader.Deserialize (result, sse.realType) as MWKUserResult;
						if (mCommandDatas_Socket.ContainsKey (userResult.CommandSeq)) {
								resultData = mCommandDatas_Socket [userResult.CommandSeq];
						} else {
								resultData = new ServerResultData ();
						}

						resultData.result = userResult;                          
						resultData.serverConnectError = sse.serverConnectError;
						HandleSocketResult (resultData);
				} else if (mCommandDatas_Socket.ContainsKey (sse.seqID)) {
						resultData = mCommandDatas_Socket [sse.seqID];
						resultData.serverConnectError = sse.serverConnectError;
						HandleSocketResult (resultData);
				}
				//for debug
				if (resultData != null && resultData.result != null)
						Debug.Log ("[SocketService Response]res(" + resultData.result + ")=" + result);
		}

		private List<MWKResultValue> mPassErrorMessage = new List<MWKResultValue> ();

		/// <summary>
		/// Unlike HandleAllResult, this path does not check ResultValue, call syncDatasCallback or
		/// update the server time; the callback receives the result as it is.
		/// </summary>
		private void HandleSocketResult (ServerResultData resultData)
		{
				int commandID = 0;
				if (resultData.command is Dravalix.MWKShareLib.MWKUserCommand) {
						Dravalix.MWKShareLib.MWKUserCommand ucommand = resultData.command as Dravalix.MWKShareLib.MWKUserCommand;
						commandID = ucommand.CommandSeq;
				}
            
				bool isShowError = false;
				// Removing the entry here means a later reply with the same sequence is treated as
				// unmatched.
				if (mCommandDatas_Socket.ContainsKey (commandID)) {
						RegisterServiceData regServiceData = mServiceDatas[resultData.command.CommandServiceName];
						isShowError = regServiceData.isShowError;
						mCommandDatas_Socket.Remove (commandID);	
						if (regServiceData.isShowConnecting) {
								HideConnecting ();
						}
				}
				if (resultData.serverConnectError != ServerConnectError.NONE) {
						Debug.Log (resultData.serverConnectError);
						if (resultData.serverConnectError == ServerConnectError.TIMEOUT) {
								TimeOutHandler (resultData, isShowError);
						} else if (resultData.serverConnectError == ServerConnectError.NO_NETWORK) {
								// isShowError is passed as false, so the retry logic in the box
								// callback runs at once with no message shown.
								NoConnectingHandler_Socket (resultData, false);
						} else {
								SendCallbackHandler (resultData);
						}
				} else {
						SendCallbackHandler (resultData);
				}
		}

		/// <summary>
		/// Each call adds one to ReConnectCount. For example, four failed sends in a row reconnect
		/// and retry, and the fifth gives up: it hands the saved request to its callback with the
		/// error and resets the counter and the saved request.
		/// </summary>
		private void NoConnectingHandler_Socket (ServerResultData resultData, bool isShowError)
		{
				string message = "网络异常,建议确认网络通畅后重试.";
				// While this flag is set, the error goes straight to the callback with no
				// reconnect attempt.
				if (MainManage.IsBattleFriendExsit) {
						SendCallbackHandler (resultData);
						return;
				}
				ShowErrorMessage (resultData.command.CommandServiceName, message, () => {
						ReConnectCount = ReConnectCount + 1;
						if (ReConnectCount >= CHECK_NETWORK_TIMES) {
								if (mReSendResultData != null) {
										Debug.Log ("       Enter mConnectingCount>5:" + mReSendResultData.command.CommandServiceName);
										SendCallbackHandler (mReSendResultData);	
								}
								ReConnectCount = 0;
								mReSendResultData = null;
						} else {
								// A port of 0 means SetActioniServerConnectInfo was never called,
								// so no reconnect is tried.
								if (mActionServerPort > 0) {
										// The actor login is not saved, because the reconnect
										// below sends its own actor login.
										if (resultData.command is Action_ActorLoginCommand) {				
										} else {
												mReSendResultData = resultData;
												Debug.Log ("       Enter mReSendResultData = resultData:" + resultData.command.CommandServiceName);
										}
										ConnectToActionServer (mActionServerIP, mActionServerPort);					
										// Waits the wait time, while frames go on, so the
										// socket has a chance to connect before the login goes
										// out.
										StartCoroutine (AfterConnectWait (() => BaseServerWork<ActorServerWork>.Instance.SendActorLoginToActionServer ((ServerResultData serverResultData) => {
					
												// The saved request is resent only after a
												// successful login, since the server needs the
												// logged-in actor first.
												if (serverResultData.isResultSuccess) {
														ResendToActionServer (mReSendResultData);
														ReConnectCount = 0;
														mReSendResultData = null;
												}
										})));
								}		
						}	
				}, isShowError);
		}

		/// <summary>
		/// Uses real time so that Time.timeScale does not change the wait; with the default 1000 ms
		/// the action runs on the first frame at least 1 s later.
		/// </summary>
		private System.Collections.IEnumerator AfterConnectWait (Action action)
		{
				float until = Time.realtimeSinceStartup + GetWaitActioniServerConnectTime () / 1000f;
				while (Time.realtimeSinceStartup < until)
						yield return null;
				action ();
		}

		/// <summary>
		/// The command keeps its original CommandSeq, PID and token, so the resent request replaces
		/// any pending entry under the same key.
		/// </summary>
		public void ResendToActionServer (ServerResultData resultData)
		{
				if (resultData == null || resultData.command == null)
						return;

				Dravalix.MWKShareLib.MWKUserCommand ucommand = resultData.command as Dravalix.MWKShareLib.MWKUserCommand;

				if (!mCommandDatas_Socket.ContainsKey (ucommand.CommandSeq)) {
						mCommandDatas_Socket.Add (ucommand.CommandSeq, resultData);
						BeginToPost (resultData);
				} else {
						mCommandDatas_Socket [ucommand.CommandSeq] = resultData;
						BeginToPost (resultData);
				}
		}

		public void Initialize ()
		{
				// Replies and disconnects arrive as events, so these listeners must be in place
				// before the first send.
				EventService.Instance.RegisterListener (ServerServiceEvent.EVENT_NAME, ServerEventHandler);
				EventService.Instance.RegisterListener (SocketServerServiceEvent.EVENT_NAME, SocketServerEventHandler);
				EventService.Instance.RegisterListener (SocketServerDisconnectServiceEvent.EVENT_NAME, SocketServerDisconnectEventHandler);
				ServerResultData.RegisterResultCallbak ();

				// Result codes in this list are passed to the callback with no error box shown.
				mPassErrorMessage.Add (MWKResultValue.ALREADY_IN_BATTLEFIELD); //已经派兵,且尚未抵达目的地 	// 222,
				mPassErrorMessage.Add (MWKResultValue.REGION_IS_NOT_CURRENT_REGION); //此据点已结束战斗,将在10秒后回报战报	// 221,
				mPassErrorMessage.Add (MWKResultValue.TARGET_POSITION_IN_BATTLE); //据点尚未结束战斗 // 223,
				mPassErrorMessage.Add (MWKResultValue.CAN_BATTLE_IMMEDIATELY); //派遣小队 已经到达当前位置, 但是没有发起战斗	// 226,
				mPassErrorMessage.Add (MWKResultValue.NORMAL_VERIFY_CODE_CORRECT); //一般验证码核对正确  // 240,
            
				// This clears registrations, so RegisterService calls have to come after
				// Initialize. Pending socket requests are not cleared.
				mServiceDatas.Clear ();
				mCommandDatas.Clear ();
		}

		/// <summary>
		/// A duplicate registration is ignored, so the first flags and response type given for a
		/// service stay in force.
		/// </summary>
		public void RegisterService (Type requestType, Type responseType, bool isShowConnecting = false, bool isShowError = true)
		{
				string serviceName = GetCommandServiceName (requestType);

				if (!mServiceDatas.ContainsKey (serviceName)) {
						RegisterServiceData serviceData = new RegisterServiceData ();
						serviceData.serviceName = serviceName;
						serviceData.responseType = responseType;
						serviceData.isShowConnecting = isShowConnecting;
						serviceData.isShowError = isShowError;
						mServiceDatas.Add (serviceName, serviceData);
				}
		}

		public void SetConnectionSetting (ServerType serverType, string url)
		{
				if (serverType == ServerType.LoginServer) {
						mLoginHttpConnection.SetSetting (url, SERVER_TIMEOUT_TICKS);
				} else if (serverType == ServerType.GameServer) {
						mGameHttpConnection.SetSetting (url, SERVER_TIMEOUT_TICKS);
				} else if (serverType == ServerType.ActionServer) {
						// The socket connection takes only the timeout; its host and port come
						// from ConnectToActionServer.
						mActionSocketConnection.SetSetting (SERVER_TIMEOUT_TICKS);
				}
		}

		public void ConnectToActionServer (string host, int port)
		{
				mActionSocketConnection.connect (host, port);
		}

		public void DisConnectToActionServer ()
		{
				mActionSocketConnection.disconnect ();
		}

		/// <summary>
		/// Handlers are combined into one delegate and all of them run on each disconnect event.
		/// </summary>
		public void AddDisconnectEvent (System.Action disconnectEvent)
		{
				mDisconnectEvent += disconnectEvent;
		}

		public void SocketServerDisconnectEventHandler (GameEvent evt)
		{
				if (mDisconnectEvent != null)
						mDisconnectEvent ();
		}

		public void SendToGameServer (MWKUserCommand command, ServerResultData.ServerResultCallback callback)
		{
				// A command that already has a nonzero CommandSeq keeps it, so a resend reuses its
				// pending entry. Otherwise the counter value is used, for example 5, and the
				// counter moves to 6.
				command.Token = token;
				if (command.CommandSeq == 0) {
						command.CommandSeq = currentSeqID++;
				}
				SendToServer (ServerType.GameServer, command, callback);
		}

		/// <summary>
		/// Login commands get no token and no new sequence number.
		/// </summary>
		public void SendToLoginServer (Command command, ServerResultData.ServerResultCallback callback)
		{
				SendToServer (ServerType.LoginServer, command, callback);
		}

		/// <summary>
		/// Unlike SendToGameServer, this always takes a fresh sequence number and also stamps the
		/// current actor's PID.
		/// </summary>
		public void SendToActionServer (MWKUserCommand command, ServerResultData.ServerResultCallback callback)
		{
				command.PID = SingletonSystem<GameData>.Instance.ActorData.PID;
				command.Token = token;
				command.CommandSeq = currentSeqID++;

				ServerResultData resultData = new ServerResultData ();
				resultData.serverCallback = callback;
				resultData.command = command;
				resultData.serverType = ServerType.ActionServer;
				if (!mCommandDatas_Socket.ContainsKey (command.CommandSeq)) {
						mCommandDatas_Socket.Add (command.CommandSeq, resultData);
						BeginToPost (resultData);
				} else {
						mCommandDatas_Socket [command.CommandSeq] = resultData;
						BeginToPost (resultData);
				}
		}

		private void SendToServer (ServerType serverType, Command command, ServerResultData.ServerResultCallback callback)
		{
				// This lookup sits outside the try, so an unregistered service throws to the
				// caller instead of showing an error box.
				RegisterServiceData registerServiceData = mServiceDatas [command.CommandServiceName];

				try {
						ServerResultData resultData = new ServerResultData ();
						resultData.serverCallback = callback;
						resultData.command = command;
						resultData.serverType = serverType;
						int commandID = 0;
						if (command is Dravalix.MWKShareLib.MWKUserCommand) {
								Dravalix.MWKShareLib.MWKUserCommand ucommand = command as Dravalix.MWKShareLib.MWKUserCommand;
								commandID = ucommand.CommandSeq;
						}

						if (!mCommandDatas.ContainsKey (commandID)) {
								mCommandDatas.Add (commandID, resultData);
								BeginToPost (resultData);
						} else {
								mCommandDatas [commandID] = resultData;
								BeginToPost (resultData);
						}
				} catch (Exception exception) {
						Debug.LogException (exception);
						ShowErrorMessage (string.Empty, exception.Message, null, registerServiceData.isShowError);
				}
		}

		private void BeginToPost (ServerResultData resultData)
		{
				// With no internet reachability the request is never sent and the no-network
				// handling runs at once; this check comes before the indicator is shown.
				if (Application.internetReachability == NetworkReachability.NotReachable) {
						resultData.serverConnectError = ServerConnectError.NO_NETWORK;
						resultData.errorMessage = "网络异常,建议确认网络通畅后重试.";
						HandleAllResult (resultData, true);
						return;
				}

				RegisterServiceData registerServiceData = mServiceDatas [resultData.command.CommandServiceName];

				if (registerServiceData.isShowConnecting) {
						ShowConneting ();
				}

				// The command is serialized to JSON and boxed into bytes; replies are unboxed and
				// parsed the same way.
				string requestJson = JsonWriter.Serialize (resultData.command);
				byte[] packetData = StringBoxer.Box (requestJson);
				Debug.Log ("[ServerService]req(" + resultData.command.CommandServiceName + ")=" + requestJson);

				int commandID = 0;
				if (resultData.command is Dravalix.MWKShareLib.MWKUserCommand) {
						Dravalix.MWKShareLib.MWKUserCommand ucommand = resultData.command as Dravalix.MWKShareLib.MWKUserCommand;
						commandID = ucommand.CommandSeq;
				}

				if (resultData.serverType == ServerType.LoginServer) {
						mLoginHttpConnection.AsycPostRequest (commandID
																, resultData.command.CommandServiceName
																, packetData);
				} else if (resultData.serverType == ServerType.GameServer) {
						mGameHttpConnection.AsycPostRequest (commandID
																, resultData.command.CommandServiceName
																, packetData);
				} else if (resultData.serverType == ServerType.ActionServer) {
						if (mActionSocketConnection.Connected) {
								// The status is set to OK before sending, so socket results carry
								// OK unless something replaces it.
								resultData.statusCode = HttpStatusCode.OK;
								mActionSocketConnection.send (commandID
                                                               , packetData
                                                               , resultData.command.CommandName);
						} else {
								// A closed socket is reported as no network, which leads into the
								// reconnect flow of NoConnectingHandler_Socket.
								resultData.serverConnectError = ServerConnectError.NO_NETWORK; 
								HandleSocketResult (resultData);
						}
				}
		}
    
		private void HandleAllResult (ServerResultData resultData, bool isShowError)
		{
				int commandID = 0;
				if (resultData.command is Dravalix.MWKShareLib.MWKUserCommand) {
						Dravalix.MWKShareLib.MWKUserCommand ucommand = resultData.command as Dravalix.MWKShareLib.MWKUserCommand;
						commandID = ucommand.CommandSeq;
				}

				if (mCommandDatas.ContainsKey (commandID)) {
						mCommandDatas.Remove (commandID);
				}

				RegisterServiceData registerServiceData = mServiceDatas [resultData.command.CommandServiceName];
				// The indicator is hidden only when no HTTP request is still pending, so
				// overlapping requests keep it visible.
				if (mCommandDatas.Count == 0 && registerServiceData.isShowConnecting) {
						HideConnecting ();
				}

				if (resultData.serverConnectError != ServerConnectError.NONE) {
						Debug.Log (resultData.errorMessage);
						if (resultData.serverConnectError == ServerConnectError.TIMEOUT) {
								TimeOutHandler (resultData, registerServiceData.isShowError);
						} else if (resultData.serverConnectError == ServerConnectError.NO_NETWORK) {
								NoConnectingHandler (resultData, registerServiceData.isShowError);
						} else if (resultData.serverConnectError == ServerConnectError.SYSTEM_EXCEPTION) {
								if (resultData.statusCode != HttpStatusCode.OK) {
										WebErrorHandler (resultData, registerServiceData.isShowError);
								}
						} else {
								string message = resultData.errorMessage;
								ShowErrorMessage (resultData.command.CommandServiceName, message, () => {
										SendCallbackHandler (resultData);
								}, registerServiceData.isShowError);
						}
				} else {
						if (resultData.result == null) {
								MainManage.GetMessageBoxManager ().AddNewMessage (resultData.command.CommandServiceName, "封包是空的.", "确定.", null, MessageBoxManager.MessageType.Normal);
						} else if (resultData.result.ResultValue != 100) {
								ServerGameResultError (resultData, () => { 
										SendCallbackHandler (resultData);
								}, registerServiceData.isShowError);
						} else {
								if (resultData.result is Dravalix.MWKShareLib.MWKUserResult) {
										Dravalix.MWKShareLib.MWKUserResult userResult = resultData.result as Dravalix.MWKShareLib.MWKUserResult;
										if (syncDatasCallback != null) {
												// Synchronized data is applied before the caller's
												// callback, so the callback sees the updated state.
												syncDatasCallback (userResult.SyncData);
										}
								}        
								SendCallbackHandler (resultData);
								UpdateServerTime (resultData.result);
						}		
				}
		}

		private void SendCallbackHandler (ServerResultData resultData)
		{
				resultData.Send ();
		}

		private void UpdateServerTime (Result result)
		{
				if (result is MWKUserResult) {
						MWKUserResult res = result as MWKUserResult;
						Singleton<ServerTimeSystem>.Instance.SetServerTime (res.serverNowTime);
				}
		}

		private void ServerEventHandler (GameEvent evt)
		{
				ServerServiceEvent sse = evt as ServerServiceEvent;

				// Replies for unregistered services are only logged. Replies whose seqID is no
				// longer pending are deserialized and then dropped.
				if (mServiceDatas.ContainsKey (sse.serviceName)) {
						RegisterServiceData registerServiceData = mServiceDatas [sse.serviceName];

						string result = StringBoxer.Unbox (sse.responseData);
						Debug.Log ("[ServerService]res(" + registerServiceData.serviceName + ")=" + result);
						object responseData = JsonReader.Deserialize (result, registerServiceData.responseType);

						if (mCommandDatas.ContainsKey (sse.seqID)) {
								ServerResultData resultData = mCommandDatas [sse.seqID];
								resultData.errorMessage = sse.errorMessage;
								resultData.statusCode = sse.statusCode;
								resultData.result = responseData as UtilityLib.Result;
								resultData.serverConnectError = sse.serverConnectError;
								HandleAllResult (resultData, registerServiceData.isShowError);
						}
				} else {
						Debug.Log ("[ServerService]mServiceDatas does not contain " + sse.serviceName);
				}
		}

		/// <summary>
		/// For example, if the suffix is "Command", ActorLoginCommand becomes ActorLogin. Lookups
		/// by command.CommandServiceName find an entry only when that name matches this derived
		/// one.
		/// </summary>
		private string GetCommandServiceName (Type type)
		{
				string name = type.Name;

				if (name.EndsWith (UtilityLib.Command.CommandSuffixString)) {
						return name.Remove (name.Length - UtilityLib.Command.CommandSuffixString.Length
											, UtilityLib.Command.CommandSuffixString.Length);
				}

				return name;
		}

		private void ShowErrorMessage (string title, string message, Action callback, bool isShowError)
		{
				string contentMsg = message;
				// The title is always cleared, so boxes show only the message.
				title = string.Empty;
				if (isShowError) {
						MainManage.GetMessageBoxManager ().AddNewMessage (title, contentMsg, "OK", callback, MessageBoxManager.MessageType.Normal);
				} else if (callback != null) {
						callback ();
				}
		}

		/// <summary>
		/// The count is kept on the request itself. Each press of OK reposts it, and on the fifth
		/// press the game goes offline and returns to the login UI without calling the caller's
		/// callback.
		/// </summary>
		private void NoConnectingHandler (ServerResultData resultData, bool isShowError)
		{
				string message = "网络异常,建议确认网络通畅后重试.";
				ShowErrorMessage (resultData.command.CommandServiceName, message, () => {
						resultData.connectingCount++;

						if (resultData.connectingCount >= CHECK_NETWORK_TIMES) {
								SingletonSystem<GameData>.Instance.currentState = GameData.GameState.OFFLINE;
								UIManage.m_UIManageInstance.SelectUI (ViewState.UISimpleLogin, false);
						} else {
								// The request is pending again, so its answer is not dropped.
								mCommandDatas [resultData.command is MWKUserCommand ? ((MWKUserCommand)resultData.command).CommandSeq : 0] = resultData;
								BeginToPost (resultData);
						}	
				}, isShowError);
		}

		private void TimeOutHandler (ServerResultData resultData, bool isShowError)
		{
				GetLastResultDataCommand command = new GetLastResultDataCommand ();
				MWKUserCommand mwkcommand = resultData.command as MWKUserCommand;
				string message = "连线逾时";
				if (mwkcommand != null) {
						ShowErrorMessage (resultData.command.CommandServiceName, message, () => {
								command.CommandSeq = mwkcommand.CommandSeq;
								// Only game-server commands are resent after a timeout; on the
								// other servers the callback is called with the error.
								if (resultData.serverType == ServerType.GameServer) {
										SendToGameServer (mwkcommand, resultData.serverCallback);
								} else {
										SendCallbackHandler (resultData);
								}
						}, isShowError);
				} else {
						ShowErrorMessage (resultData.command.CommandServiceName, message, () => {
								SendCallbackHandler (resultData);
						}, isShowError);
				}
		}

		/// <summary>
		/// When errors are hidden, every code goes straight to the callback. NOT_SIGN_IN never
		/// calls the caller's callback; it sends the player back to the login screen instead.
		/// </summary>
		private void ServerGameResultError (ServerResultData resultData, Action callback, bool isShowError)
		{
				if (isShowError) {
						if (resultData.result.ResultValue == (int)Dravalix.MWKShareLib.MWKResultValue.NEED_VERIFY_CODE) {
								UIManage.m_UIManageInstance.ShowNeedBindAccountMessage ();
								if (callback != null) {
										callback ();				
								}
						} else if (resultData.result.ResultValue == (int)Dravalix.MWKShareLib.MWKResultValue.NOT_SIGN_IN) {							
								string message = ConstDataHelp.GetServerResultText (resultData.result.ResultValue);
								ShowErrorMessage (resultData.command.CommandServiceName, message, () => {
										SingletonSystem<GameData>.Instance.currentState
                                                = GameData.GameState.OFFLINE;
										UIManage.m_UIManageInstance.SelectUI (ViewState.UISimpleLogin, false);
								}, isShowError);
						} else {
								if (mPassErrorMessage.Contains ((MWKResultValue)resultData.result.ResultValue)) {
										if (callback != null) {
												callback ();				
										}
								} else {					
										string message = ConstDataHelp.GetServerResultText (resultData.result.ResultValue);																														
										ShowErrorMessage (resultData.command.CommandServiceName, message, callback, isShowError);
								}
						}
				} else {
						if (callback != null) {
								callback ();				
						}
				}
		}

		/// <summary>
		/// Each listed status code selects a fixed message, and any other code gets a generic one.
		/// The callback runs after the user presses OK, or at once when errors are hidden.
		/// </summary>
		private void WebErrorHandler (ServerResultData resultData, bool isShowError)
		{
				if (isShowError) {
						Debug.Log (resultData.statusCode);
						string message = resultData.errorMessage;
						switch (resultData.statusCode) {
						case HttpStatusCode.OK:                                   //200
								SendCallbackHandler (resultData);
								return; 
						case HttpStatusCode.RequestTimeout:                                //408
								message = "客户端没有在服务器期望请求的时间内发送请求.";
								break;                        
						case HttpStatusCode.BadRequest:                                   //400
								message = "服务器未能识别请求.";
								break;
						case HttpStatusCode.Forbidden:                                    //403
								message = "服务器拒绝满足请求.";
								break;
						case HttpStatusCode.InternalServerError:                          //500
								message = "服务器上发生了一般错误.";
								break;  
						case HttpStatusCode.NotImplemented:
								message = "500 – 内部服务器错误.";
								break;                          
						default:
								message = "服务器连接失败,请稍后再连.";
								break;
						}

						ShowErrorMessage (resultData.command.CommandServiceName, message, () => {
								SendCallbackHandler (resultData);
						}, isShowError);
				} else {
						SendCallbackHandler (resultData);
				}        
		}

		public void ShowConneting ()
		{
				// The null check lets these calls be made before the connecting UI exists.
				if (UIManage.m_UIManageInstance.m_UIConnecting != null) {
						NGUITools.SetActive (UIManage.m_UIManageInstance.m_UIConnecting.gameObject, true);
				}    
		}

		public void HideConnecting ()
		{
				if (UIManage.m_UIManageInstance.m_UIConnecting != null) {
						NGUITools.SetActive (UIManage.m_UIManageInstance.m_UIConnecting.gameObject, false);
				}
		}
}
