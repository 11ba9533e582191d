// Stand-in for the game's servers: the solo round's commands (random helpers, play, items, revive, score).
using System;
using System.Collections.Generic;
using System.Linq;
using Dravalix.MWKShareLib;
using UtilityLib;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>A round was started (PlayGame) and not yet scored.</summary>
        public bool InRound;
        /// <summary>Revives bought in the current round, and whether the first one was paid in diamonds.</summary>
        public int Relives;
        public bool FirstReliveByGem;
        /// <summary>The prize of the item stone held as the round started (0 when none).</summary>
        public int StonePrize;
    }

    public partial class World
    {
        partial void RegisterRound()
        {
            Game<GetRandomPlayerCommand>(GetRandomPlayer);
            Game<PlayGameCommand>(PlayGame);
            Game<UseItemCommand>(UseItem);
            Game<ReliveCommand>(Relive);
            Game<CalculateScoreCommand>(CalculateScore);
        }

        FriendData AsFriend(Account a) => FriendsOfPIDs(new[] { a.Actor.PID }).FirstOrDefault();

        List<FriendData> FriendsOfPIDs(IEnumerable<int> pids)
        {
            Account holder = new Account { Friends = pids.ToList() };
            return FriendsOf(holder);
        }

        /// <summary>Up to FriendRecommend other actors, neither the asker nor one of the friends it names, at random.</summary>
        Result GetRandomPlayer(GetRandomPlayerCommand c, Account account)
        {
            WithActor(account);
            HashSet<int> leave = new HashSet<int>(c.FriendList ?? new List<int>()) { account.Actor.PID };
            List<int> others = accounts.Values.Where(a => a.Actor != null && !leave.Contains(a.Actor.PID)).Select(a => a.Actor.PID)
                .OrderBy(_ => random.Next()).Take(Var("FriendRecommend", 5)).ToList();
            return new GetRandomPlayerResult { RandomList = FriendsOfPIDs(others) };
        }

        /// <summary>
        /// Starts a round: PlayCostEnergy EP is taken (refused when the actor has less), the helper (a friend, or an
        /// other actor at most FriendRecommend times: SysUniteCount) is handed back, the gain won earlier is used up.
        /// </summary>
        Result PlayGame(PlayGameCommand c, Account account)
        {
            WithActor(account);
            Actor actor = account.Actor;
            int cost = Var("PlayCostEnergy", 1);
            if (actor.GetRealEnergyPoint() < cost)
                throw new Refusal(MWKResultValue.Game_EnergyPointNotEnough);
            FriendData helper = null;
            if (c.UnitePID > 1)
            {
                Account other = ByPID(c.UnitePID) ?? throw new Refusal(MWKResultValue.Common_InvalidPID);
                if (!account.Friends.Contains(c.UnitePID))
                {
                    if (actor.SysUniteCount >= Var("FriendRecommend", 5))
                        throw new Refusal(MWKResultValue.Game_SysUniteCountMax);
                    actor.SysUniteCount++;
                }
                helper = AsFriend(other);
            }
            actor.DecrementEnergyPoint((short)cost);
            account.InRound = true;
            account.Relives = 0;
            account.FirstReliveByGem = false;
            account.StonePrize = account.Items.FirstOrDefault(i => i.ItemID == ItemStone)?.Count ?? 0;
            return new PlayGameResult { ActorData = actor, UniteFriend = helper, GainID = actor.UseGainEffect() };
        }

        /// <summary>One of the actor's items is used up in the round.</summary>
        Result UseItem(UseItemCommand c, Account account)
        {
            Item item = UseUp(account, account.InRound, c.UseItemID);
            return new UseItemResult { UseItemID = item.ItemID, ItemCount = item.Count };
        }

        /// <summary>
        /// Takes one of an item while the actor is in a round (of one or two players); the item stone goes whole with its prize.
        /// The add-item-time that the round's stone held is asked for by that item's ID (ItemUI.AddItemTime): it is the stone's, once.
        /// </summary>
        Item UseUp(Account account, bool playing, int itemID)
        {
            WithActor(account);
            if (!playing)
                throw new Refusal(MWKResultValue.Game_NotInGame);
            Item item = account.Items.FirstOrDefault(i => i.ItemID == itemID);
            if (itemID == AddItemTime && account.StonePrize == AddItemTime)
            {
                account.StonePrize = 0;
                return item ?? new Item { ItemID = itemID };
            }
            if (item == null)
                throw new Refusal(MWKResultValue.Item_ItemNotExist);
            if (item.Count <= 0)
                throw new Refusal(MWKResultValue.Item_ItemNotEnough);
            item.Count = (short)(itemID == ItemStone ? 0 : item.Count - 1);
            return item;
        }

        /// <summary>
        /// The n-th revive of a round costs RELIVE row n, at most ReliveMax: the first its first price if the actor has
        /// it, else its second; later ones the price of the kind the first was paid in.
        /// </summary>
        Result Relive(ReliveCommand c, Account account)
        {
            PayRelive(account, account.InRound, ref account.Relives, ref account.FirstReliveByGem);
            return new ReliveResult { ActorData = account.Actor };
        }

        /// <summary>Pays the next revive of a round (of one or two players) as Relive tells, counting it in relives.</summary>
        void PayRelive(Account account, bool playing, ref int relives, ref bool firstByGem)
        {
            WithActor(account);
            if (!playing)
                throw new Refusal(MWKResultValue.Game_NotInGame);
            int n = relives + 1;
            ConstDataRow row = MWKConstData.Reader.GetRow(26, n);
            if (n > Var("ReliveMax", 3) || row == null)
                throw new Refusal(MWKResultValue.Game_ReliveMax);
            Actor actor = account.Actor;
            bool second = n == 1
                ? actor.CheckDeleteCurrency((CurrencyType)(int)row["n_NEED1_TYPE"], (int)row["n_NEED1_NUMBER"]) != MWKResultValue.Common_Success
                : firstByGem;
            string need = second ? "2" : "1";
            Give(actor.DeleteCurrency((CurrencyType)(int)row["n_NEED" + need + "_TYPE"], (int)row["n_NEED" + need + "_NUMBER"]));
            if (n == 1)
                firstByGem = second;
            relives = n;
        }

        /// <summary>
        /// Ends the round: the coins and EXP it counted are added (levels rise by PLAYER_LV), the score counts for the
        /// week's and all-time best, and the chips it picked up are added.
        /// </summary>
        Result CalculateScore(CalculateScoreCommand c, Account account)
        {
            WithActor(account);
            if (!account.InRound)
                throw new Refusal(MWKResultValue.Game_NotInGame);
            if (c.Score < 0 || c.Gold < 0 || c.Exp < 0)
                throw new Refusal(MWKResultValue.Common_InvalidCommandArg);
            Actor actor = account.Actor;
            account.InRound = false;
            Give(actor.AddCurrency(CurrencyType.Gold, c.Gold));
            actor.AddExp(c.Exp, null, out StaticActivityData _);
            actor.UpdateScore(c.Score);
            actor.TotalBattleCount++;
            List<Chip> chips = AddChips(account, c.ChipList);
            return new CalculateScoreResult { ActorData = actor, ChipList = chips, StaticAct = account.StaticAct };
        }
    }
}
