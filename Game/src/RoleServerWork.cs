/*
 * Wraps each role request in a fresh command and sends it to the game server; the caller's
 * callback receives the reply. RegisterService pairs each of the five command types with its
 * result type.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// Role requests, all sent to the game server.
/// </summary>
public class RoleServerWork : BaseServerWork<RoleServerWork>
{
	/// <summary>
	/// Adds nothing to the base constructor.
	/// </summary>
	public RoleServerWork():base()
    {
    }

	/// <summary>
	/// Empty: this class keeps no state of its own.
	/// </summary>
	protected override void Initialize()
	{
    }

    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(BuyRoleCommand), typeof(BuyRoleResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(RoleLevelUPCommand), typeof(RoleLevelUPResult), true);
        // ChangeUseRole is the only pair registered without the trailing true that the others
        // pass.
        Singleton<ServerService>.Instance.RegisterService(typeof(ChangeUseRoleCommand), typeof(ChangeUseRoleResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(UnlockRoleCommand), typeof(UnlockRoleResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(RoleLevelRewardCommand), typeof(RoleLevelRewardResult), true);
    }

    /// <summary>
    /// Only the role id goes into the command. No check is made here, so any id reaches the server.
    /// </summary>
    public void BuyRole(int roleID, ServerResultData.ServerResultCallback callback)
    {
        BuyRoleCommand cmd = new BuyRoleCommand();
        cmd.RoleID = roleID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void RoleLevelUP(int roleID, ServerResultData.ServerResultCallback callback)
    {
        RoleLevelUPCommand cmd = new RoleLevelUPCommand();
        cmd.RoleID = roleID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void ChangeUseRole(int roleID, ServerResultData.ServerResultCallback callback)
    {
        ChangeUseRoleCommand cmd = new ChangeUseRoleCommand();
        cmd.RoleID = roleID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void UnlockRole(int roleID, ServerResultData.ServerResultCallback callback)
    {
        UnlockRoleCommand cmd = new UnlockRoleCommand();
        cmd.RoleID = roleID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //満級報酬
    public void ReceiveMaxLevelReward(int roleID, ServerResultData.ServerResultCallback callback)
    {
        // Uses the level-reward command with only the role id set, like the other role calls.
        RoleLevelRewardCommand cmd = new RoleLevelRewardCommand();
        cmd.RoleID = roleID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
