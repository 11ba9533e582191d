/*
 * Registers the SellChipCommand/SellChipResult pair with default options and sends chip-sale
 * requests to the game server.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class ChipServerWork : BaseServerWork<ChipServerWork>
{
	public ChipServerWork():base()
    {
    }

	protected override void Initialize()
	{
    }

    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(SellChipCommand), typeof(SellChipResult));
    }


    //販売糸玉
    public void SellChip(int chipID, short chipCount, ServerResultData.ServerResultCallback callback)
    {
        SellChipCommand cmd = new SellChipCommand();
        cmd.ChipID = chipID;
        // chipCount is a short, so one request can carry at most 32767.
        cmd.ChipCount = chipCount;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
