/*
 * Sends UseMailCommand for one mail's sequence ID through the game server and passes the
 * UseMailResult reply to the caller's callback. The type pair is registered with RegisterService's
 * two-argument form.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class MailServerWork : BaseServerWork<MailServerWork>
{
	public MailServerWork():base()
    {
    }

	protected override void Initialize()
	{
    }

    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(UseMailCommand), typeof(UseMailResult));
    }

    //メールの添付を受け取る
    public void UseMail(long mailSeqID, ServerResultData.ServerResultCallback callback)
    {
        UseMailCommand cmd = new UseMailCommand();
        cmd.MailSeqID = mailSeqID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
