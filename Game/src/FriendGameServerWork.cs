/*
 * Sends the friend-lottery requests (play, fetch data, refresh) to the game server. Each request
 * carries no fields and passes the caller's callback through.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class FriendGameServerWork : BaseServerWork<FriendGameServerWork>
{
	public FriendGameServerWork():base()
    {
    }

	protected override void Initialize()
	{
    }

    /// <summary>
    /// Only the play request is registered with an extra false argument; the other two use the
    /// defaults.
    /// </summary>
    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(PlayFriendLotteryCommand), typeof(PlayFriendLotteryResult), false);
        Singleton<ServerService>.Instance.RegisterService(typeof(GetFriendLotteryDataCommand), typeof(GetFriendLotteryDataResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(RefreshFriendLotteryCommand), typeof(RefreshFriendLotteryResult));
    }

    //好友やる抽選する
    public void PlayFriendLottery(ServerResultData.ServerResultCallback callback)
    {
        PlayFriendLotteryCommand cmd = new PlayFriendLotteryCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //好友やる抽選の情報を取る
    public void GetFriendLotteryData(ServerResultData.ServerResultCallback callback)
    {
        GetFriendLotteryDataCommand cmd = new GetFriendLotteryDataCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //好友やる抽選を刷新する
    public void RefreshFriendLottery(ServerResultData.ServerResultCallback callback)
    {
        RefreshFriendLotteryCommand cmd = new RefreshFriendLotteryCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
