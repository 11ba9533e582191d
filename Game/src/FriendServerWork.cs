/*
 * Sends friend-list requests to the game server: confirming, deleting, inviting, gifting EP or
 * points, and buying more friend slots. RegisterService pairs seven command types with their
 * results using default options. Each method builds a fresh command, sets the friend's PID where
 * one is needed, and forwards the callback.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class FriendServerWork : BaseServerWork<FriendServerWork>
{
	public FriendServerWork():base()
    {
    }

	protected override void Initialize()
	{
    }

    /// <summary>
    /// The CalculateScore pair is registered here as well as in GameServerWork, and no send method
    /// in this class uses it.
    /// </summary>
    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(CalculateScoreCommand), typeof(CalculateScoreResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(ConfirmFriendCommand), typeof(ConfirmFriendResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(DeleteFriendCommand), typeof(DeleteFriendResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(GiveFriendEPCommand), typeof(GiveFriendEPResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(InviteFriendCommand), typeof(InviteFriendResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(BuyFriendCountCommand), typeof(BuyFriendCountResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(GiveFriendPointCommand), typeof(GiveFriendPointResult));
    }

    //友達承認
    public void ConfirmFriend(int FriendPID, bool Answer, ServerResultData.ServerResultCallback callback)
    {
        ConfirmFriendCommand cmd = new ConfirmFriendCommand();
        // The Answer flag picks between accepting and declining, so one command covers both
        // replies.
        cmd.FriendPID = FriendPID;
        cmd.Answer = Answer;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //友達削除
    public void DeleteFriend(int FriendPID, ServerResultData.ServerResultCallback callback)
    {
        DeleteFriendCommand cmd = new DeleteFriendCommand();
        cmd.FriendPID = FriendPID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //友達EP贈呈
    public void GiveFriendEP(int FriendPID, ServerResultData.ServerResultCallback callback)
    {
        // This sends GiveFriendEPCommand, a different command type from the GiveFriendPointCommand
        // that GiveFriendPoint sends.
        GiveFriendEPCommand cmd = new GiveFriendEPCommand();
        cmd.FriendPID = FriendPID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //友達勧誘
    public void InviteFriend(int FriendPID, ServerResultData.ServerResultCallback callback)
    {
        InviteFriendCommand cmd = new InviteFriendCommand();
        cmd.FriendPID = FriendPID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //友達枠の購入
    public void BuyFriendCount(ServerResultData.ServerResultCallback callback)
    {
        // No count or price is sent; the request is only the command type.
        BuyFriendCountCommand cmd = new BuyFriendCountCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //ポイント贈呈
    public void GiveFriendPoint(int friendPID, ServerResultData.ServerResultCallback callback)
    {
        GiveFriendPointCommand cmd = new GiveFriendPointCommand();
        // friendPID is copied unchecked, the same as the FriendPID parameter of the other methods.
        cmd.FriendPID = friendPID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
