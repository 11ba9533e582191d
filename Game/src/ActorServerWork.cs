/*
 * Registers the actor login, actor data and action-server login services with ServerService, then
 * wraps each in a send method that builds an empty command and forwards the caller's callback. The
 * first two go over HTTP to the game server; the action-server login goes over the socket.
 */
using System;
using Dravalix.MWKShareLib;
using System.Security.Cryptography;
using UtilityLib;





public class ActorServerWork : BaseServerWork<ActorServerWork>
{
    protected override void Initialize()
    {
    }

    protected override void RegisterService()
    {
			// The two flags are isShowConnecting and isShowError, so only this HTTP login shows
			// the connecting indicator.
			ServerService.Instance.RegisterService(typeof(ActorLoginCommand), typeof(ActorLoginResult),  true,  true);
			ServerService.Instance.RegisterService(typeof(GetActorDataCommand), typeof(GetActorDataResult), false, true);
			ServerService.Instance.RegisterService(typeof(Action_ActorLoginCommand), typeof(Action_ActorLoginResult), false, true);
    }

    public void SendActorLogin(ServerResultData.ServerResultCallback  callback)
    {
			ActorLoginCommand command = new ActorLoginCommand();
			ServerService.Instance.SendToGameServer(command, callback);
    }

		//GetActorDataCommand
		public void GetActorData(ServerResultData.ServerResultCallback  callback)
		{
			GetActorDataCommand command = new GetActorDataCommand();
			ServerService.Instance.SendToGameServer(command, callback);
		}

		public void SendActorLoginToActionServer(ServerResultData.ServerResultCallback  callback)
		{
			Action_ActorLoginCommand command = new Action_ActorLoginCommand();
			ServerService.Instance.SendToActionServer(command,callback);
		}
}
