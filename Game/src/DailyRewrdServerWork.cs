/*
 * Sends reward-claim requests for login, first-payment, tutorial, online, static-activity,
 * achievement and daily-quest rewards to the game server via SendToGameServer. RegisterService
 * pairs each of the seven command types with its result type using the default options. Each
 * public method builds a fresh command, sets at most one identifying field, and forwards the
 * caller's callback unchanged. No state is kept between calls.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class DailyRewrdServerWork : BaseServerWork<DailyRewrdServerWork>
{
	public DailyRewrdServerWork():base()
    {
    }

	protected override void Initialize()
	{
    }

    /// <summary>
    /// Unlike BattleServerWork, no extra flags are passed, so every pair takes RegisterService's
    /// default arguments. Command names here mix the Recevied and Received spellings, and each call
    /// must use the exact type name.
    /// </summary>
    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(ReceviedDailyRewardCommand), typeof(ReceviedDailyRewardResult));   //登陸報酬
        Singleton<ServerService>.Instance.RegisterService(typeof(ReceviedFirstPayRewardCommand), typeof(ReceviedFirstPayRewardResult));   //初課金報酬
        Singleton<ServerService>.Instance.RegisterService(typeof(ReceviedNoviceTeachingRewardCommand), typeof(ReceviedNoviceTeachingRewardResult));   //初心チュートリアル報酬
        Singleton<ServerService>.Instance.RegisterService(typeof(ReceviedOnlineRewardCommand), typeof(ReceviedOnlineRewardResult));   //オンライン報酬
        Singleton<ServerService>.Instance.RegisterService(typeof(ReceviedStaticActivityRewardCommand), typeof(ReceviedStaticActivityRewardResult));   //特定活動報酬
        Singleton<ServerService>.Instance.RegisterService(typeof(ReceivedAchievementRewardCommand), typeof(ReceivedAchievementRewardResult));   //成就報酬
        Singleton<ServerService>.Instance.RegisterService(typeof(ReceivedDailyQuestRewardCommand), typeof(ReceivedDailyQuestRewardResult));   //日常任務報酬
    }


    //日タスク報酬
    public void ReceviedDailyReward(ServerResultData.ServerResultCallback callback)
    {
        // The command has no fields set; it is a bare claim request.
        ReceviedDailyRewardCommand cmd = new ReceviedDailyRewardCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //初課金報酬
    public void ReceviedFirstPayReward(ServerResultData.ServerResultCallback callback)
    {
        // No purchase details are sent; the request is only the command type.
        ReceviedFirstPayRewardCommand cmd = new ReceviedFirstPayRewardCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //オンラインタスク報酬
    public void ReceviedOnlineReward(ServerResultData.ServerResultCallback callback)
    {
        // No fields are set, as with the daily and first-pay requests.
        ReceviedOnlineRewardCommand cmd = new ReceviedOnlineRewardCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //静的活動報酬
    public void ReceivedStaticActivityReward(int activityID,ServerResultData.ServerResultCallback callback)
    {
        ReceviedStaticActivityRewardCommand cmd = new ReceviedStaticActivityRewardCommand();
        // activityID is copied unchecked into the command.
        cmd.ActivityID = activityID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //成就報酬
    public void ReceivedAchievementReward(AchievementData.Type receivType , ServerResultData.ServerResultCallback callback)
    {
        ReceivedAchievementRewardCommand cmd = new ReceivedAchievementRewardCommand();
        // The achievement category is passed as an AchievementData.Type enum value. Only the type
        // is sent, with no individual achievement ID.
        cmd.ReceivType = receivType;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //日常任務報酬
    public void ReceivedDailyQuestReward(int QuestID ,ServerResultData.ServerResultCallback callback)
    {
        ReceivedDailyQuestRewardCommand cmd = new ReceivedDailyQuestRewardCommand();
        // QuestID is copied unchecked into the command.
        cmd.QuestID = QuestID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //初心チュートリアル報酬
    public void ReceviedNoviceTeachingReward(ServerResultData.ServerResultCallback callback)
    {
        // No fields are set; this is a bare claim request.
        ReceviedNoviceTeachingRewardCommand cmd = new ReceviedNoviceTeachingRewardCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
