/*
 * Describes one mail record: its kind, sender PID and name, title, body, creation time, and an
 * optional attachment with its own kind, item ID and amount. MailType and ItemType number their
 * members from 0 in the order they are declared. Adding a member anywhere but at the end therefore
 * shifts the numbers of the members after it.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 郵件
    /// </summary>
    [Serializable]
    public class MailData
    {
        /// <summary>
        /// Message is set to 0 and the rest follow in order: Gift is 1, BattleReport 2 and
        /// CardReorganizeAccept 3.
        /// </summary>
        public enum MailType
        {
            Message = 0,
            Gift,
            BattleReport,
            CardReorganizeAccept,
        }

        /// <summary>
        /// Coin is 0 and each member after it adds one, so Box is 7.
        /// </summary>
        public enum ItemType
        {
            Coin = 0,
            Diamond,
            Exp,
            BabyBottle,
            Item,
            HeadPortrait,
            Brand,
            Box,
        }

        /// <summary>
        /// 附件
        /// </summary>
        [Serializable]
        public class AnnexData
        {
            [JsonName("t")]
            [DefaultValue(ItemType.Coin)]
            public ItemType Type = ItemType.Coin;

            [JsonName("ii")]
            [DefaultValue(0)]
            public int ItemID = 0;

            /// <summary>
            /// Num is how many of the attachment; Type and ItemID say what it is.
            /// </summary>
            [JsonName("n")]
            [DefaultValue(0)]
            public int Num = 0;
        }

        /// <summary>
        /// SequenceID is a long, wider than the int IDs used elsewhere.
        /// </summary>
        [JsonName("sid")]
        [DefaultValue(0L)]
        public long SequenceID = 0;

        [JsonName("t")]
        [DefaultValue(MailType.Message)]
        public MailType Type = MailType.Message;

        [JsonName("fp")]
        [DefaultValue(0)]
        public int FromPID = 0;

        [JsonName("fn")]
        [DefaultValue(null)]
        public string FromActorName = null;

        [JsonName("ti")]
        [DefaultValue(null)]
        public string TitleString = null;

        [JsonName("m")]
        [DefaultValue(null)]
        public string Message = null;

        /// <summary>
        /// Annex is null by default, which is the state of a mail with no attachment.
        /// </summary>
        [JsonName("a")]
        [DefaultValue(null)]
        public AnnexData Annex = null;

        [JsonName("ct")]
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        public DateTime CreateTime = MWKConstData.EmptyDateTime;
    }
}
