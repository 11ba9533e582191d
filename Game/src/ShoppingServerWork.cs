/*
 * Wraps each store request in a fresh command, fills in the caller's arguments and sends it to the
 * game server; the caller's callback receives the reply. RegisterService pairs all seven command
 * types with their result types, each with the trailing true.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// Store requests, all sent to the game server.
/// </summary>
public class ShoppingServerWork : BaseServerWork<ShoppingServerWork>
{
	public ShoppingServerWork():base()
    {
    }

	/// <summary>
	/// Empty: this class keeps no state between requests.
	/// </summary>
	protected override void Initialize()
	{
    }

    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(BuyItemCommand), typeof(BuyItemResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(ShoppingCommand), typeof(ShoppingResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(BuyEPCommand), typeof(BuyEPResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(BuyGoldCommand), typeof(BuyGoldResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(BuyChestCommand), typeof(BuyChestResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(AlipayGetOutTradeNoCommand), typeof(AlipayGetOutTradeNoResult), true);
        Singleton<ServerService>.Instance.RegisterService(typeof(CmgpayGetOutTradeNoCommand), typeof(CmgpayGetOutTradeNoResult), true);
    }

    public void BuyItem(int itemID, ServerResultData.ServerResultCallback callback)
    {
        BuyItemCommand cmd = new BuyItemCommand();
        // Only the item id is sent. No check is made here, so any id reaches the server.
        cmd.ItemID = itemID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void Shopping(ShoppingCommand.BuyType buyType, int number, ServerResultData.ServerResultCallback callback)
    {
        ShoppingCommand cmd = new ShoppingCommand();
        // The buy type and number go as given, so a zero or negative number is passed on
        // unchecked.
        cmd.Type = buyType;
        cmd.Number = number;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void BuyEP(ServerResultData.ServerResultCallback callback)
    {
        // The command is sent with no fields set.
        BuyEPCommand cmd = new BuyEPCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void BuyGold(bool isBulk, ServerResultData.ServerResultCallback callback)
    {
        BuyGoldCommand cmd = new BuyGoldCommand();
        // Only the bulk flag is sent.
        cmd.IsBulk = isBulk;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void BuyChest(int chestID, ServerResultData.ServerResultCallback callback)
    {
        BuyChestCommand cmd = new BuyChestCommand();
        // Only the chest id is sent.
        cmd.ChestID = chestID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void AlipayGetOutTradeNo(AlipayType alipayType, ServerResultData.ServerResultCallback callback)
    {
        AlipayGetOutTradeNoCommand cmd = new AlipayGetOutTradeNoCommand();
        // Only the payment type is set, in the command's lowercase type field.
        cmd.type = alipayType;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    public void CmgpayGetOutTradeNo(CmgpayType cmgpayType, ServerResultData.ServerResultCallback callback)
    {
        CmgpayGetOutTradeNoCommand cmd = new CmgpayGetOutTradeNoCommand();
        // As above, for the other payment type: only type is set.
        cmd.type = cmgpayType;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
