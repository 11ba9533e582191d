// Stand-in for the game's servers: the two-player round's game-server commands (play, items, revive, score); the action server is in Action.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Dravalix.MWKShareLib;
using UtilityLib;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>A two-player round was started (BattlePlayGame) and not yet scored.</summary>
        public bool InBattle;
        /// <summary>Revives bought in the current two-player round, and whether the first one was paid in diamonds.</summary>
        public int BattleRelives;
        public bool BattleFirstReliveByGem;
    }

    public partial class World
    {
        partial void RegisterBattle()
        {
            Game<BattlePlayGameCommand>(BattlePlayGame);
            Game<BattleUseItemCommand>(BattleUseItem);
            Game<BattleReviveCommand>(BattleRevive);
            Game<BattleCalculateScoreCommand>(BattleCalculateScore);
            RegisterActions();
        }

        /// <summary>
        /// Starts a two-player round with the partner UnitePID: PlayCostEnergy_2Players EP is taken (refused when the
        /// actor has less); the partner's card comes back.
        /// </summary>
        Result BattlePlayGame(BattlePlayGameCommand c, Account account)
        {
            WithActor(account);
            Actor actor = account.Actor;
            int cost = Var("PlayCostEnergy_2Players", 2);
            if (actor.GetRealEnergyPoint() < cost)
                throw new Refusal(MWKResultValue.Game_EnergyPointNotEnough);
            FriendData partner = null;
            if (c.UnitePID > 0)
                partner = Card(ByPID(c.UnitePID) ?? throw new Refusal(MWKResultValue.Common_InvalidPID));
            actor.DecrementEnergyPoint((short)cost);
            account.InBattle = true;
            account.BattleRelives = 0;
            account.BattleFirstReliveByGem = false;
            return new BattlePlayGameResult { ActorData = actor, UniteFriend = partner };
        }

        /// <summary>One of the actor's items is used up in the two-player round.</summary>
        Result BattleUseItem(BattleUseItemCommand c, Account account)
        {
            Item item = UseUp(account, account.InBattle, c.UseItemID);
            return new BattleUseItemResult { UseItemID = item.ItemID, ItemCount = item.Count };
        }

        /// <summary>A revive in the two-player round, priced as Relive.</summary>
        Result BattleRevive(BattleReviveCommand c, Account account)
        {
            PayRelive(account, account.InBattle, ref account.BattleRelives, ref account.BattleFirstReliveByGem);
            return new BattleReviveResult { ActorData = account.Actor, FirstReliveByGem = account.BattleFirstReliveByGem };
        }

        /// <summary>
        /// Ends the two-player round: its coins and EXP are added, the score counts for the week's and all-time best
        /// of two-player rounds, and the chips it picked up are added.
        /// </summary>
        Result BattleCalculateScore(BattleCalculateScoreCommand c, Account account)
        {
            WithActor(account);
            if (!account.InBattle)
                throw new Refusal(MWKResultValue.Game_NotInGame);
            if (c.Score < 0 || c.Gold < 0 || c.Exp < 0)
                throw new Refusal(MWKResultValue.Common_InvalidCommandArg);
            Actor actor = account.Actor;
            account.InBattle = false;
            Give(actor.AddCurrency(CurrencyType.Gold, c.Gold));
            actor.AddExp(c.Exp, null, out StaticActivityData _);
            actor.UpdateBattleScore(c.Score);
            actor.BattleTotalBattleCount++;
            List<Chip> chips = AddChips(account, c.ChipList);
            return new BattleCalculateScoreResult { ActorData = actor, ChipList = chips, StaticAct = account.StaticAct };
        }
    }
}
