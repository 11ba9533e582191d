/*
 * Registers the App Store purchase command and result with ServerService, then sends a transaction
 * identifier and its receipt to the game server, handing the reply to the given callback.
 */
using System;
using Dravalix.MWKShareLib;

public class AppStoreServerWork : BaseServerWork<AppStoreServerWork>
{

	protected override void Initialize()
	{
	}

	protected override void RegisterService()
	{
		// Registration pairs the command type with its result type, so the game server's reply can
		// be read as an AppStorePurchaseResult.
		ServerService.Instance.RegisterService(typeof(AppStorePurchaseCommand), typeof(AppStorePurchaseResult), true, true);
	}

	public void AppStorePurchase(String TransactionIdentifier, String Receipt, ServerResultData.ServerResultCallback  callback)
	{
		AppStorePurchaseCommand command = new AppStorePurchaseCommand();
		command.TransactionIdentifier = TransactionIdentifier;
		command.Receipt = Receipt;

		ServerService.Instance.SendToGameServer(command, callback);

	}


}
