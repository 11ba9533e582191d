/*
 * Defines the GameServer request to sell some of one kind of chip, and its reply, which holds the
 * actor's gold afterwards and the chip record left after the sale.
 */
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    #region 碎片相關的 Command
    [CommandTesting("販賣碎片", CommandSendTo.GameServer, CommandCategory.Chip)]
    public class SellChipCommand : MWKUserCommand
    {
        [JsonName("ci")]
        [DefaultValue(0)]
        public int ChipID = 0;

        /// <summary>
        /// ChipCount is a short, so one command can sell at most 32767 chips.
        /// </summary>
        [JsonName("cc")]
        [DefaultValue((short)0)]
        public short ChipCount = 0;
    }

    public class SellChipResult : MWKUserResult
    {
        /// <summary>
        /// ActorGold is the gold balance after the sale, held as a long.
        /// </summary>
        [JsonName("gd")]
        [DefaultValue(0L)]
        public long ActorGold = 0;

        //賣出後剩下的碎片
        [JsonName("cd")]
        [DefaultValue(null)]
        public Chip UnlockChipData = null;
    }
    #endregion
}
