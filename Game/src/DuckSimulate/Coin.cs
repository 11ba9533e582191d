/*
 * Declares currency codes, goods and player-info categories, and a callback delegate taking a
 * ResponseState.
 */
namespace DuckSimulate
{
   /// <summary>
   /// Currency codes jump by tens after GOLD.
   /// </summary>
   public enum Coin
   {
       GOLD=1,
       RUBY=10,
       EMERALD=20,
       BLUEGEM=30,
   }
   
    public enum Goods
    {
        ALL = 0,
        COIN,
        DIAMOND,
        POWER,
        PROP,
    }
     public enum PlayerInfo
    {
        ALL=1,
        BASE,
        WALLET,
        PlayerSettings,
        ROLE,
        PET,
        GOODS,
        PASS,
        FRIEND,
    }


     public delegate void DoResponse(ResponseState state);
}
