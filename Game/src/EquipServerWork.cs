/*
 * Sends equipment requests to the game server: expanding storage space, equipping or unequipping,
 * unlocking slots, strengthening, buying lucky bags and selling. RegisterService pairs each of the
 * six command types with its result, always passing one false flag. Each method builds a new
 * command, copies its arguments and forwards the callback. Equipment items are addressed by a long
 * sequence ID, not by an item number.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class EquipServerWork : BaseServerWork<EquipServerWork>
{
	public EquipServerWork():base()
    {
    }

	protected override void Initialize()
	{
    }

    /// <summary>
    /// Each pair here passes a single false argument, unlike the two-flag form in BattleServerWork
    /// and the default form used elsewhere.
    /// </summary>
    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(ExpandEquipSpaceCommand), typeof(ExpandEquipSpaceResult),false);
        Singleton<ServerService>.Instance.RegisterService(typeof(ExchangeEquipCommand), typeof(ExchangeEquipResult),false);
        Singleton<ServerService>.Instance.RegisterService(typeof(EquipSlotUnlockCommand), typeof(EquipSlotUnlockResult),false);
        Singleton<ServerService>.Instance.RegisterService(typeof(EquipStrengCommand), typeof(EquipStrengResult),false);
        Singleton<ServerService>.Instance.RegisterService(typeof(BuyEquipLuckyBagCommand), typeof(BuyEquipLuckyBagResult),false);
        Singleton<ServerService>.Instance.RegisterService(typeof(SellEquipCommand), typeof(SellEquipResult),false);
    }



    //装備空間拡張
    public void ExpandEquipSpace(ServerResultData.ServerResultCallback callback)
    {
        ExpandEquipSpaceCommand cmd = new ExpandEquipSpaceCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //装備交換(装備&装卸きか)
    public void ExchangeEquip(long seqID, int slot, byte geton, int roleID, ServerResultData.ServerResultCallback callback)
    {
        // Four values travel together: the item's sequence ID, the target slot, a byte geton flag
        // and the role it applies to. None of them is validated here.
        ExchangeEquipCommand cmd = new ExchangeEquipCommand();
        cmd.ExchangeEquipSeqID = seqID;
        cmd.ExchangeSlot = slot;
        cmd.Geton = geton;
        cmd.RoleID = roleID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //装備スロット解放
    public void EquipSlotUnlock(int slot, ServerResultData.ServerResultCallback callback)
    {
        EquipSlotUnlockCommand cmd = new EquipSlotUnlockCommand();
        cmd.UnlockSlot = slot;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //装備强化 & ランク实装
    public void EquipStreng(long seqID, StrengType type, ServerResultData.ServerResultCallback callback)
    {
        EquipStrengCommand cmd = new EquipStrengCommand();
        // The same command serves both kinds of strengthening; StrenType carries the StrengType
        // value that tells them apart.
        cmd.EquipSeqID = seqID;
        cmd.StrenType = type;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //装備ハッピーバクの購入
    public void BuyEquipLuckyBag(int bagID, ServerResultData.ServerResultCallback callback)
    {
        BuyEquipLuckyBagCommand cmd = new BuyEquipLuckyBagCommand();
        // bagID is sent unchecked.
        cmd.LuckyBagID = bagID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //装備売却
    public void SellEquip(long seqID, ServerResultData.ServerResultCallback callback)
    {
        SellEquipCommand cmd = new SellEquipCommand();
        // Only the sequence ID is sent, so each call sells exactly one item.
        cmd.SellEquipSeqID = seqID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
