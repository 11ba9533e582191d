// Stand-in for the game's servers: friends, mail, daily quests, achievements, activities and the friend-point lottery.
using System;
using System.Collections.Generic;
using System.Linq;
using Dravalix.MWKShareLib;
using UtilityLib;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>Friend PID -> when this actor last gave that friend a point / EP.</summary>
        public Dictionary<int, DateTime> PointSent = new Dictionary<int, DateTime>(), EPSent = new Dictionary<int, DateTime>();
        /// <summary>The day the quest counters below belong to, and the counts at its start.</summary>
        public DateTime QuestDay;
        public long RoundsAtDayStart;
        public int WeeklyAtDayStart, DayBestScore, PointsGivenToday;
        public HashSet<int> QuestsReceived = new HashSet<int>(), AchievementsReceived = new HashSet<int>();
        public FriendLotteryData Lottery;
    }

    public partial class World
    {
        long nextMailSeq = 1;

        partial void RegisterSocial()
        {
            Game<InviteFriendCommand>(InviteFriend);
            Game<ConfirmFriendCommand>(ConfirmFriend);
            Game<DeleteFriendCommand>(DeleteFriend);
            Game<BuyFriendCountCommand>(BuyFriendCount);
            Game<GiveFriendPointCommand>(GiveFriendPoint);
            Game<GiveFriendEPCommand>(GiveFriendEP);
            Game<UseMailCommand>(UseMail);
            Game<ReceivedDailyQuestRewardCommand>(DailyQuestReward);
            Game<ReceivedAchievementRewardCommand>(AchievementReward);
            Game<ReceviedStaticActivityRewardCommand>(StaticActivityReward);
            Game<GetFriendLotteryDataCommand>(GetFriendLottery);
            Game<RefreshFriendLotteryCommand>(RefreshFriendLottery);
            Game<PlayFriendLotteryCommand>(PlayFriendLottery);
        }

        // ---- friends ----

        Account Friend(Account account, int pid)
        {
            Account friend = ByPID(pid);
            if (friend == null || !account.Friends.Contains(pid))
                throw new Refusal(MWKResultValue.Friend_NotExist);
            return friend;
        }

        /// <summary>A friend request: it arrives in the other actor's mail box as an invitation (FriendInviteList).</summary>
        Result InviteFriend(InviteFriendCommand c, Account account)
        {
            WithActor(account);
            Account target = ByPID(c.FriendPID) ?? throw new Refusal(MWKResultValue.Friend_NotExist);
            if (target == account)
                throw new Refusal(MWKResultValue.Friend_InviteNotSelf);
            if (account.Friends.Contains(c.FriendPID))
                throw new Refusal(MWKResultValue.Friend_Exist);
            if (target.Inviters.Contains(account.Actor.PID))
                throw new Refusal(MWKResultValue.Friend_InviteExist);
            if (account.Friends.Count >= account.FriendData.MaxCount)
                throw new Refusal(MWKResultValue.Friend_FriendMax);
            if (target.Friends.Count >= target.FriendData.MaxCount)
                throw new Refusal(MWKResultValue.Friend_TargetFriendMax);
            target.Inviters.Add(account.Actor.PID);
            return new InviteFriendResult();
        }

        /// <summary>Answers an invitation; it is used up either way, and a yes makes each the other's friend.</summary>
        Result ConfirmFriend(ConfirmFriendCommand c, Account account)
        {
            WithActor(account);
            if (c.FriendPID == account.Actor.PID)
                throw new Refusal(MWKResultValue.Friend_ConfirmNotSelf);
            if (!account.Inviters.Remove(c.FriendPID))
                throw new Refusal(MWKResultValue.Friend_InviteNotExist);
            Account inviter = ByPID(c.FriendPID) ?? throw new Refusal(MWKResultValue.Friend_InviteNotExist);
            if (!c.Answer)
                return new ConfirmFriendResult();
            if (account.Friends.Contains(c.FriendPID))
                throw new Refusal(MWKResultValue.Friend_Exist);
            if (account.Friends.Count >= account.FriendData.MaxCount)
                throw new Refusal(MWKResultValue.Friend_FriendMax);
            if (inviter.Friends.Count >= inviter.FriendData.MaxCount)
                throw new Refusal(MWKResultValue.Friend_TargetFriendMax);
            account.Friends.Add(inviter.Actor.PID);
            inviter.Friends.Add(account.Actor.PID);
            inviter.Inviters.Remove(account.Actor.PID);
            return new ConfirmFriendResult { NewFriend = FriendsOf(account).First(f => f.PID == inviter.Actor.PID) };
        }

        Result DeleteFriend(DeleteFriendCommand c, Account account)
        {
            WithActor(account);
            Account friend = Friend(account, c.FriendPID);
            account.Friends.Remove(c.FriendPID);
            friend.Friends.Remove(account.Actor.PID);
            return new DeleteFriendResult { FriendPID = c.FriendPID };
        }

        /// <summary>FRIENDS_SPACE_ADD_NUMBER more friends for GEM_COST_FRIEND_SPACE diamonds.</summary>
        Result BuyFriendCount(BuyFriendCountCommand c, Account account)
        {
            WithActor(account);
            Give(account.Actor.DeleteCurrency(CurrencyType.Gem, Var("GEM_COST_FRIEND_SPACE", 10)));
            account.FriendData.MaxCount += (short)Var("FRIENDS_SPACE_ADD_NUMBER", 5);
            return new BuyFriendCountResult { Count = account.FriendData.MaxCount, Gem = account.Actor.Gem };
        }

        /// <summary>
        /// GIVE_FRIEND_POINT friend points, once per TIME_CAN_SEND_FP minutes per friend; they arrive as a mail from
        /// the giver, taken within the friend's daily receive limit.
        /// </summary>
        Result GiveFriendPoint(GiveFriendPointCommand c, Account account)
        {
            WithActor(account);
            Account friend = Friend(account, c.FriendPID);
            DateTime now = DateTime.Now;
            if (account.PointSent.TryGetValue(c.FriendPID, out DateTime sent) && now < sent.AddMinutes(Var("TIME_CAN_SEND_FP", 60)))
                throw new Refusal(MWKResultValue.Friend_GivePointInCD);
            account.PointSent[c.FriendPID] = now;
            account.PointsGivenToday++;
            SendMail(friend, MailData.MailType.Message, account, "Friend points", account.Actor.Name + " sent you friend points.",
                new MailData.AnnexData { Type = MailData.ItemType.Brand, Num = Var("GIVE_FRIEND_POINT", 10) });
            return new GiveFriendPointResult { FriendPID = c.FriendPID, SendTime = now };
        }

        /// <summary>GiveEP energy points, once a day per friend, sent as a mail.</summary>
        Result GiveFriendEP(GiveFriendEPCommand c, Account account)
        {
            WithActor(account);
            Account friend = Friend(account, c.FriendPID);
            DateTime now = DateTime.Now;
            if (account.EPSent.TryGetValue(c.FriendPID, out DateTime sent) && sent.Date == now.Date)
                throw new Refusal(MWKResultValue.Friend_GiveEPInCD);
            account.EPSent[c.FriendPID] = now;
            SendMail(friend, MailData.MailType.Message, account, "Energy", account.Actor.Name + " sent you energy.",
                new MailData.AnnexData { Type = MailData.ItemType.BabyBottle, Num = Var("GiveEP", 1) });
            return new GiveFriendEPResult { FriendPID = c.FriendPID, SendEPTime = now };
        }

        /// <summary>Puts a mail in an actor's box; the actor gets it at its next login or GetActorData.</summary>
        public void SendMail(Account to, MailData.MailType type, Account from, string title, string message, MailData.AnnexData annex)
        {
            to.Mails.Add(new MailData
            {
                SequenceID = nextMailSeq++, Type = type, FromPID = from?.Actor.PID ?? 0, FromActorName = from?.Actor.Name,
                TitleString = title, Message = message, Annex = annex ?? new MailData.AnnexData(), CreateTime = DateTime.Now,
            });
        }

        // ---- mail ----

        /// <summary>Takes a mail and its attachment; friend points count within the daily receive limit.</summary>
        Result UseMail(UseMailCommand c, Account account)
        {
            WithActor(account);
            int index = account.Mails.FindIndex(m => m.SequenceID == c.MailSeqID);
            if (index < 0)
                throw new Refusal(MWKResultValue.Mail_DataNotExist);
            MailData mail = account.Mails[index];
            Actor actor = account.Actor;
            UseMailResult result = new UseMailResult();
            MailData.AnnexData annex = mail.Annex;
            if (annex != null && annex.Num > 0)
            {
                switch (annex.Type)
                {
                    case MailData.ItemType.Coin:
                        Give(actor.AddCurrency(CurrencyType.Gold, annex.Num));
                        result.gold = actor.Gold;
                        break;
                    case MailData.ItemType.Diamond:
                        Give(actor.AddCurrency(CurrencyType.Gem, annex.Num));
                        result.gem = actor.Gem;
                        break;
                    case MailData.ItemType.Exp:
                        actor.AddExp(annex.Num, LevelActivity(account), out StaticActivityData _);
                        result.EXP = actor.EXP;
                        result.ActorLV = actor.Level;
                        break;
                    case MailData.ItemType.BabyBottle:
                        AddEP(actor, annex.Num);
                        result.pPoint = actor.EnergyPoint;
                        break;
                    case MailData.ItemType.Item:
                        AddItem(account, annex.ItemID, annex.Num);
                        result.item = new MailData.AnnexData { Type = annex.Type, ItemID = annex.ItemID, Num = annex.Num };
                        break;
                    case MailData.ItemType.HeadPortrait:
                    case MailData.ItemType.Brand:
                        ActorFriendData fd = account.FriendData;
                        int take = Math.Min(annex.Num, (int)fd.FriendPointReceiveLimit);
                        fd.FriendPoint = (short)Math.Min(short.MaxValue, fd.FriendPoint + take);
                        fd.FriendPointReceiveLimit -= (short)take;
                        result.FPoint = fd.FriendPoint;
                        result.ReceiveLimit = fd.FriendPointReceiveLimit;
                        break;
                }
            }
            account.Mails.RemoveAt(index);
            if (index < account.MailsSent)
                account.MailsSent--;
            result.StaticAct = account.StaticAct;
            return result;
        }

        // ---- daily quests and achievements (sent with every reply as SyncData) ----

        /// <summary>
        /// The day's quest counters: rounds played since the day began (MISSION_SETTING n_TYPE 1), the day's best
        /// score, seen as a weekly high score raised today (type 2), friend points given (type 3).
        /// </summary>
        void QuestDayOf(Account a)
        {
            Actor actor = a.Actor;
            if (a.QuestDay != DateTime.Today)
            {
                a.QuestDay = DateTime.Today;
                a.RoundsAtDayStart = actor.TotalBattleCount + actor.BattleTotalBattleCount;
                a.WeeklyAtDayStart = actor.WeeklyHighScore;
                a.DayBestScore = 0;
                a.PointsGivenToday = 0;
                a.QuestsReceived.Clear();
                StaticActivityData.Record everyday = a.StaticAct.TotalRecord[(int)StaticActivityData.MainType.Everyday - 1];
                everyday.Value++;
            }
            if (actor.WeeklyHighScore > a.WeeklyAtDayStart)
                a.DayBestScore = Math.Max(a.DayBestScore, actor.WeeklyHighScore);
            a.StaticAct.TotalRecord[(int)StaticActivityData.MainType.Upgrade - 1].Value = actor.Level;
        }

        static int QuestValue(Account a, int type)
        {
            switch (type)
            {
                case 1: return (int)(a.Actor.TotalBattleCount + a.Actor.BattleTotalBattleCount - a.RoundsAtDayStart);
                case 2: return a.DayBestScore;
                case 3: return a.PointsGivenToday;
                default: return 0;
            }
        }

        List<DailyQuestData> QuestsOf(Account a) => Table(45).Select(r =>
        {
            int value = QuestValue(a, (int)r["n_TYPE"]), count = (int)r["n_COUNT"];
            return new DailyQuestData
            {
                QuestID = r.ID, Value = Math.Min(value, count),
                enState = a.QuestsReceived.Contains(r.ID) ? DailyQuestData.State.Received : value >= count ? DailyQuestData.State.Ready : DailyQuestData.State.None,
            };
        }).ToList();

        /// <summary>Achievement values: n_TYPE 1 (SingleScore) is the highest score of one round.</summary>
        static int AchievementValue(Account a, int type) => type == (int)AchievementData.Type.SingleScore ? Math.Max(a.Actor.HighestScore, a.Actor.BattleHighestScore) : 0;

        /// <summary>The achievements of each type in n_NUMBER order, up to the first one not yet received.</summary>
        List<AchievementData> AchievementsOf(Account a)
        {
            List<AchievementData> list = new List<AchievementData>();
            foreach (IGrouping<int, ConstDataRow> type in Table(46).GroupBy(r => (int)r["n_TYPE"]))
                foreach (ConstDataRow r in type.OrderBy(r => (int)r["n_NUMBER"]))
                {
                    int value = AchievementValue(a, type.Key), count = (int)r["n_COUNT"];
                    bool received = a.AchievementsReceived.Contains(r.ID);
                    list.Add(new AchievementData
                    {
                        ID = r.ID, enType = (AchievementData.Type)type.Key, Order = (byte)(int)r["n_NUMBER"], Value = Math.Min(value, count),
                        enState = received ? AchievementData.State.Received : value >= count ? AchievementData.State.Ready : AchievementData.State.None,
                    });
                    if (!received)
                        break;
                }
            return list;
        }

        /// <summary>
        /// Called for every game-server reply: the actor's daily quests and achievements go with it as SyncData,
        /// and the friends it lists carry when this actor last gave each a point.
        /// </summary>
        public void Sync(Command command, Result result)
        {
            MWKUserResult user = result as MWKUserResult;
            Account account = (command as MWKUserCommand)?.Token is string token && tokens.TryGetValue(token, out Account a) ? a : null;
            if (user == null || account?.Actor == null || account.StaticAct == null)
                return;
            QuestDayOf(account);
            user.SyncData = new SynchronousData { DailyQuestList = QuestsOf(account), AchievementList = AchievementsOf(account) };
            List<FriendData> friends = (result as ActorLoginResult)?.FriendList ?? (result as GetActorDataResult)?.NewData?.FriendList;
            foreach (FriendData f in friends ?? new List<FriendData>())
                if (account.PointSent.TryGetValue(f.PID, out DateTime sent))
                    f.SendFPTime = sent;
        }

        Result DailyQuestReward(ReceivedDailyQuestRewardCommand c, Account account)
        {
            WithActor(account);
            QuestDayOf(account);
            ConstDataRow row = MWKConstData.Reader.GetRow(45, c.QuestID) ?? throw new Refusal(MWKResultValue.DailyQuest_NotExist);
            if (account.QuestsReceived.Contains(row.ID))
                throw new Refusal(MWKResultValue.DailyQuest_ReceivRewardFail_Finish);
            if (QuestValue(account, (int)row["n_TYPE"]) < (int)row["n_COUNT"])
                throw new Refusal(MWKResultValue.DailyQuest_ReceivRewardFail_Run);
            Give(account.Actor.AddCurrency(CurrencyType.Gem, (int)row["n_DIAMOND_REWARD"]));
            account.QuestsReceived.Add(row.ID);
            return new ReceivedDailyQuestRewardResult { ActorGem = account.Actor.Gem };
        }

        /// <summary>Claims the current achievement of a type (the first in n_NUMBER order not yet received).</summary>
        Result AchievementReward(ReceivedAchievementRewardCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow[] rows = Table(46).Where(r => (int)r["n_TYPE"] == (int)c.ReceivType).OrderBy(r => (int)r["n_NUMBER"]).ToArray();
            if (rows.Length == 0)
                throw new Refusal(MWKResultValue.Achievement_NotExist);
            ConstDataRow row = rows.FirstOrDefault(r => !account.AchievementsReceived.Contains(r.ID)) ?? throw new Refusal(MWKResultValue.Achievement_ReceivRewardFail_Finish);
            if (AchievementValue(account, (int)c.ReceivType) < (int)row["n_COUNT"])
                throw new Refusal(MWKResultValue.Achievement_ReceivRewardFail_Run);
            Give(account.Actor.AddCurrency(CurrencyType.Gem, (int)row["n_DIAMOND_REWARD"]));
            account.AchievementsReceived.Add(row.ID);
            return new ReceivedAchievementRewardResult { ActorGem = account.Actor.Gem };
        }

        // ---- activities ----

        Func<Actor, short, StaticActivityData> LevelActivity(Account account) => (actor, oldLevel) =>
        {
            account.StaticAct.TotalRecord[(int)StaticActivityData.MainType.Upgrade - 1].Value = actor.Level;
            return account.StaticAct;
        };

        /// <summary>
        /// An ACTIVITY_SETTING row's rewards (REWARD_TYPE: 1 coins, 2 diamonds, 3 EP, 5 shop item, 6 chip), once,
        /// when its activity (ACTIVITY_TIME of its content type) is on and its record has reached n_COUNT.
        /// </summary>
        Result StaticActivityReward(ReceviedStaticActivityRewardCommand c, Account account)
        {
            WithActor(account);
            QuestDayOf(account);
            ConstDataRow row = MWKConstData.Reader.GetRow(48, c.ActivityID) ?? throw new Refusal(MWKResultValue.Common_ActorNoActivityData);
            int type = (int)row["n_CONTENT_TYPE"];
            ConstDataRow time = Table(47).FirstOrDefault(t => (int)t["n_CONTENT_TYPE"] == type);
            if ((int)row["n_SWITCH"] == 0 || time == null || (int)time["n_SWITCH"] == 0)
                throw new Refusal(MWKResultValue.StaticActivity_Off);
            if (DateTime.TryParse((string)time["s_END_DATE"], out DateTime end) && DateTime.Today > end)
                throw new Refusal(MWKResultValue.StaticActivity_OverDate);
            StaticActivityData.Record record = account.StaticAct.TotalRecord[type - 1];
            if (record.Received.Contains(row.ID))
                throw new Refusal(MWKResultValue.StaticActivity_ReceivedReward);
            if (record.Value < (int)row["n_COUNT"])
                throw new Refusal(MWKResultValue.StaticActivity_NotEnoughCount);
            Actor actor = account.Actor;
            ReceviedStaticActivityRewardResult result = new ReceviedStaticActivityRewardResult();
            for (int i = 1; i <= Math.Min(5, (int)row["n_REWARD_TOTAL"]); i++)
            {
                int rewardType = (int)row["n_REWARD_TYPE_" + i], id = (int)row["n_REWARD_ID_" + i], count = (int)row["n_REWARD_COUNT_" + i];
                switch (rewardType)
                {
                    case 1: Give(actor.AddCurrency(CurrencyType.Gold, count)); break;
                    case 2: Give(actor.AddCurrency(CurrencyType.Gem, count)); break;
                    case 3: AddEP(actor, count); break;
                    case 5: result.ItemData = AddItem(account, id, count); break;
                    case 6: result.ChipData = AddChip(account, id, count); break;
                }
            }
            record.Received.Add(row.ID);
            result.ActorData = actor;
            result.Actdata = account.StaticAct;
            return result;
        }

        // ---- friend-point lottery ----

        /// <summary>A FRIEND_SLOT row drawn by the weights of today's weekday column (n_PRO_MON .. n_PRO_SUN).</summary>
        ConstDataRow DrawSlotRow(IEnumerable<ConstDataRow> rows)
        {
            string column = "n_PRO_" + new[] { "SUN", "MON", "TUE", "WEN", "THU", "FRI", "SAT" }[(int)DateTime.Today.DayOfWeek];
            ConstDataRow[] all = rows.Where(r => (int)r[column] > 0).ToArray();
            int total = all.Sum(r => (int)r[column]);
            if (total <= 0)
                throw new Refusal(MWKResultValue.FriendLottery_CreateSlotFailed);
            int pick = random.Next(total);
            foreach (ConstDataRow r in all)
                if ((pick -= (int)r[column]) < 0)
                    return r;
            return all[all.Length - 1];
        }

        /// <summary>Eight slots, each a FRIEND_SLOT row drawn by weight with an amount between its n_REFRESH_MIN and n_REFRESH_MAX.</summary>
        FriendLotteryData NewLottery() => new FriendLotteryData
        {
            LastUpdateTime = DateTime.Now,
            SlotList = Enumerable.Range(0, 8).Select(_ => DrawSlotRow(Table(32))).Select(r => new FriendSlot
            {
                ID = r.ID, Type = (FriendSlotType)(int)r["n_Type"], Num = random.Next((int)r["n_REFRESH_MIN"], (int)r["n_REFRESH_MAX"] + 1),
            }).ToList(),
        };

        Result GetFriendLottery(GetFriendLotteryDataCommand c, Account account)
        {
            WithActor(account);
            if (account.Lottery == null || account.Lottery.LastUpdateTime.Date != DateTime.Today)
                account.Lottery = NewLottery();
            return new GetFriendLotteryDataResult { GameData = account.Lottery };
        }

        /// <summary>New slots for FriendSlotRefCostNumber of the FriendSlotRefCostType currency.</summary>
        Result RefreshFriendLottery(RefreshFriendLotteryCommand c, Account account)
        {
            WithActor(account);
            CurrencyType cost = (CurrencyType)Var("FriendSlotRefCostType", (int)CurrencyType.Gem);
            int price = Var("FriendSlotRefCostNumber", 10);
            Give(account.Actor.DeleteCurrency(cost, price));
            account.FriendData.FriendLotteryRefreshCount++;
            account.Lottery = NewLottery();
            return new RefreshFriendLotteryResult { RefreshCount = account.FriendData.FriendLotteryRefreshCount, CostType = cost, Price = price, LotteryData = account.Lottery };
        }

        /// <summary>One play for LOTTERY_FRIENDSHIP_ONECE friend points: one of the slots, drawn by its row's weight, is given.</summary>
        Result PlayFriendLottery(PlayFriendLotteryCommand c, Account account)
        {
            WithActor(account);
            if (account.Lottery == null || account.Lottery.SlotList == null || account.Lottery.SlotList.Count == 0)
                throw new Refusal(MWKResultValue.FriendLottery_SlotNotExist);
            if (account.Lottery.LastUpdateTime.Date != DateTime.Today)
                throw new Refusal(MWKResultValue.FriendLottery_SlotOverdue);
            int cost = Var("LOTTERY_FRIENDSHIP_ONECE", 20);
            ActorFriendData fd = account.FriendData;
            if (fd.FriendPoint < cost)
                throw new Refusal(MWKResultValue.FriendLottery_PointNotEnough);
            ConstDataRow row = DrawSlotRow(account.Lottery.SlotList.Select(s => MWKConstData.Reader.GetRow(32, s.ID)).Where(r => r != null).Distinct());
            List<FriendSlot> drawn = account.Lottery.SlotList.Where(s => s.ID == row.ID).ToList();
            FriendSlot slot = drawn[random.Next(drawn.Count)];
            fd.FriendPoint -= (short)cost;
            Actor actor = account.Actor;
            PlayFriendLotteryResult result = new PlayFriendLotteryResult { Reward = slot, StaticAct = account.StaticAct };
            switch (slot.Type)
            {
                case FriendSlotType.Gold: Give(actor.AddCurrency(CurrencyType.Gold, slot.Num)); result.value = actor.Gold; break;
                case FriendSlotType.GEM: Give(actor.AddCurrency(CurrencyType.Gem, slot.Num)); result.value = actor.Gem; break;
                case FriendSlotType.EP: AddEP(actor, slot.Num); result.value = actor.EnergyPoint; break;
                case FriendSlotType.EXP: actor.AddExp(slot.Num, LevelActivity(account), out StaticActivityData _); result.value = actor.EXP; break;
                default: throw new Refusal(MWKResultValue.FriendLottery_GiveRewardFailed);
            }
            result.FriendPoint = fd.FriendPoint;
            result.ActorLV = actor.Level;
            return result;
        }
    }
}
