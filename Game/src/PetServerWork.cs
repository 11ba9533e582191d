/*
 * Wraps each pet request in a fresh command and sends it to the game server; the caller's callback
 * receives the reply. RegisterService pairs each of the six command types with its result type.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// Pet requests, all sent to the game server.
/// </summary>
public class PetServerWork : BaseServerWork<PetServerWork>
{
	public PetServerWork():base()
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
        // ChangeUsePet and CancelPet are the two pairs registered without the trailing true that
        // the other four pass.
        Singleton<ServerService>.Instance.RegisterService(typeof(BuyPetCommand), typeof(BuyPetResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(PetLevelUPCommand), typeof(PetLevelUPResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(ChangeUsePetCommand), typeof(ChangeUsePetResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(UnlockPetCommand), typeof(UnlockPetResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(PetLevelRewardCommand), typeof(PetLevelRewardResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(CancelPetCommand), typeof(CancelPetResult));
    }

    /// <summary>
    /// Only the pet id goes into the command. Nothing is checked on this side, so any id, zero or
    /// negative included, reaches the server.
    /// </summary>
    public void BuyPet(int petID, ServerResultData.ServerResultCallback callback)
    {
        BuyPetCommand cmd = new BuyPetCommand();
        cmd.PetID = petID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void PetLevelUP(int petID, ServerResultData.ServerResultCallback callback)
    {
        PetLevelUPCommand cmd = new PetLevelUPCommand();
        cmd.PetID = petID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void ChangeUsePet(int petID, ServerResultData.ServerResultCallback callback)
    {
        ChangeUsePetCommand cmd = new ChangeUsePetCommand();
        cmd.PetID = petID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void UnlockPet(int petID, ServerResultData.ServerResultCallback callback)
    {
        UnlockPetCommand cmd = new UnlockPetCommand();
        cmd.PetID = petID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //満級報酬
    public void ReceiveMaxLevelReward(int petID, ServerResultData.ServerResultCallback callback)
    {
        // Uses the level-reward command with only the pet id set, like the other pet calls.
        PetLevelRewardCommand cmd = new PetLevelRewardCommand();
        cmd.PetID = petID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //ペットを使わない
    public void CancelPet(ServerResultData.ServerResultCallback callback)
    {
        // The command is sent with no fields set, since no pet is named.
        CancelPetCommand cmd = new CancelPetCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
