// Stand-in for the game's servers: the shop's commands (items, chests, gold exchange, EP) and the pay orders, which no payment ever settles.
using System;
using System.Collections.Generic;
using System.Linq;
using Dravalix.MWKShareLib;
using UtilityLib;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>The pay orders opened for this account (Alipay and China Mobile); none is ever paid.</summary>
        public List<string> Orders = new List<string>();
    }

    public partial class World
    {
        int nextOrder = 1;
        /// <summary>The item stone (STORE_ITEM_SETTING row 1): its count is the prize it holds, the ID of another row.</summary>
        const int ItemStone = 1;
        /// <summary>The add-item-time (STORE_ITEM_SETTING row 6), one of the stone's prizes.</summary>
        const int AddItemTime = 6;

        partial void RegisterShop()
        {
            Game<BuyItemCommand>(BuyItem);
            Game<BuyChestCommand>(BuyChest);
            Game<BuyGoldCommand>(BuyGold);
            Game<BuyEPCommand>(BuyEP);
            Game<AlipayGetOutTradeNoCommand>((c, a) => OpenOrder(c.type == AlipayType.BuyGem || c.type == AlipayType.Relive, "AP", a));
            Game<CmgpayGetOutTradeNoCommand>((c, a) => OpenOrder(c.type == CmgpayType.BuyGem || c.type == CmgpayType.Relive, "CM", a));
            Game<AppStorePurchaseCommand>(AppStorePurchase);
            Game<ReceviedFirstPayRewardCommand>(FirstPayReward);
        }

        /// <summary>
        /// One more of a STORE_ITEM_SETTING item for both its prices (coins and diamonds); n_USE_LIMIT, when set, caps how many are
        /// held. The item stone gets its prize instead, one of the other rows drawn alike (the tables give no chances).
        /// </summary>
        Result BuyItem(BuyItemCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = MWKConstData.Reader.GetRow(28, c.ItemID) ?? throw new Refusal(MWKResultValue.Item_ItemNotExist);
            int limit = (int)row["n_USE_LIMIT"];
            Item held = account.Items.FirstOrDefault(i => i.ItemID == c.ItemID);
            if (limit > 0 && held != null && held.Count >= limit)
                throw new Refusal(MWKResultValue.Item_ItemOverLimit);
            Pay(account.Actor, (int)row["n_NEED_GOLDEN"], (int)row["n_NEED_DIAMOND"]);
            Item item = AddItem(account, c.ItemID, c.ItemID == ItemStone ? Draw(Table(28).Where(r => r.ID != ItemStone).Select(r => (r.ID, 1))) : 1);
            return new BuyItemResult { ActorData = account.Actor, ItemCount = item.Count };
        }

        /// <summary>Takes both prices or neither.</summary>
        static void Pay(Actor actor, long gold, long gem)
        {
            Give(actor.CheckDeleteCurrency(CurrencyType.Gold, gold));
            Give(actor.CheckDeleteCurrency(CurrencyType.Gem, gem));
            Give(actor.DeleteCurrency(CurrencyType.Gold, gold));
            Give(actor.DeleteCurrency(CurrencyType.Gem, gem));
        }

        /// <summary>
        /// A CHEST row that is switched on, for its price (n_NEED_TYPE 1 coins, 2 diamonds): a role piece, a pet piece or an item,
        /// drawn by the row's weights; which piece or item by the CHIP / STORE_ITEM_SETTING weights n_CHEST1_CHANCE.
        /// </summary>
        Result BuyChest(BuyChestCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow chest = MWKConstData.Reader.GetRow(38, c.ChestID) ?? throw new Refusal(MWKResultValue.Chest_GetRecordError);
            if ((int)chest["n_SWITCH"] == 0)
                throw new Refusal(MWKResultValue.Chest_Disable);
            int needType = (int)chest["n_NEED_TYPE"];
            if (needType != 1 && needType != 2)
                throw new Refusal(MWKResultValue.Chest_CostTypeError);
            CurrencyType cost = needType == 1 ? CurrencyType.Gold : CurrencyType.Gem;
            Give(account.Actor.DeleteCurrency(cost, (int)chest["n_NEED_COST"]));

            var kinds = new[] { (ChestRewardType.RoleChip, (int)chest["n_RPO_ROLECHIP"]), (ChestRewardType.PetChip, (int)chest["n_RPO_PETCHIP"]), (ChestRewardType.Item, (int)chest["n_PRO_ITEM"]) };
            ChestRewardType kind = Draw(kinds);
            BuyChestResult result = new BuyChestResult { CostType = cost, value = cost == CurrencyType.Gold ? account.Actor.Gold : account.Actor.Gem, RewardType = kind };
            if (kind == ChestRewardType.Item)
            {
                result.ID = Draw(Table(28).Select(r => (r.ID, (int)r["n_CHEST1_CHANCE"])));
                result.AddNum = (int)chest["n_ITEM_NUMBER"];
                result.Num = AddItem(account, result.ID, result.AddNum).Count;
            }
            else
            {
                int type = kind == ChestRewardType.RoleChip ? 1 : 2;
                result.ID = Draw(Table(34).Where(r => (int)r["n_TYPE"] == type).Select(r => (r.ID, (int)r["n_CHEST1_CHANCE"])));
                result.AddNum = (int)chest[kind == ChestRewardType.RoleChip ? "n_ROLECHIP_NUMBER" : "n_PETCHIP_NUMBER"];
                result.Num = AddChip(account, result.ID, result.AddNum).Count;
            }
            return result;
        }

        /// <summary>One of the choices at random by weight; the first when no weight is set.</summary>
        T Draw<T>(IEnumerable<(T value, int weight)> choices)
        {
            var list = choices.ToList();
            if (list.Count == 0)
                throw new Refusal(MWKResultValue.Chest_GetRewardError);
            int total = list.Sum(x => Math.Max(0, x.weight));
            int pick = total > 0 ? random.Next(total) : 0;
            foreach (var choice in list)
                if ((pick -= Math.Max(0, choice.weight)) < 0)
                    return choice.value;
            return list[0].value;
        }

        /// <summary>
        /// Diamonds to coins, once or ChangeGoldenContinuous times: each exchange costs the CHANGE_EXPEND row after the day's count
        /// (the last row past the table) and gives ChangeGolden coins, times 1, 2 or 3 by the CHANGE_CRIT weights. A bulk exchange
        /// stops at the first one the diamonds no longer pay for; the first must be paid.
        /// </summary>
        Result BuyGold(BuyGoldCommand c, Account account)
        {
            WithActor(account);
            Actor actor = account.Actor;
            int times = c.IsBulk ? Var("ChangeGoldenContinuous", 1) : 1, rows = Table(36).Length;
            ConstDataRow crit = MWKConstData.Reader.GetRow(35, 1);
            List<BuyGoldResultData> done = new List<BuyGoldResultData>();
            for (int i = 0; i < times; i++)
            {
                ConstDataRow price = MWKConstData.Reader.GetRow(36, Math.Min(account.Extra.DailyBuyGoldCount + 1, rows)) ?? throw new Refusal(MWKResultValue.ConstData_DataNotExist);
                int cost = (int)price["n_EXPEND_DIAMOND"];
                if (actor.CheckDeleteCurrency(CurrencyType.Gem, cost) != MWKResultValue.Common_Success && done.Count > 0)
                    break;
                Give(actor.DeleteCurrency(CurrencyType.Gem, cost));
                int times3 = crit == null ? 1 : Draw(new[] { (1, (int)crit["n_1CRIT"]), (2, (int)crit["n_2CRIT"]), (3, (int)crit["n_3CRIT"]) });
                BuyGoldResultData one = new BuyGoldResultData { Cost = cost, Crit = times3, Get = Var("ChangeGolden", 0) * times3 };
                Give(actor.AddCurrency(CurrencyType.Gold, one.Get));
                if (account.Extra.DailyBuyGoldCount < byte.MaxValue)
                    account.Extra.DailyBuyGoldCount++;
                done.Add(one);
            }
            return new BuyGoldResult { ActorData = actor, ExtraData = account.Extra, ResultList = done };
        }

        /// <summary>A full bar of EP (the level's n_ENERGY_CUMULATIVE_MAX) for the CHANGE_ENERGY row after the day's count (the last row past the table).</summary>
        Result BuyEP(BuyEPCommand c, Account account)
        {
            WithActor(account);
            Actor actor = account.Actor;
            ConstDataRow price = MWKConstData.Reader.GetRow(37, Math.Min(account.Extra.DailyBuyEPCount + 1, Table(37).Length)) ?? throw new Refusal(MWKResultValue.ConstData_DataNotExist);
            Give(actor.DeleteCurrency(CurrencyType.Gem, (int)price["n_EXPEND_DIAMOND"]));
            int max = (int)(MWKConstData.Reader.GetRow(27, actor.Level)?["n_ENERGY_CUMULATIVE_MAX"] ?? Var("EnergyPointMax", 5));
            AddEP(actor, max);
            if (account.Extra.DailyBuyEPCount < byte.MaxValue)
                account.Extra.DailyBuyEPCount++;
            return new BuyEPResult { ActorData = actor, ExtraData = account.Extra };
        }

        /// <summary>
        /// Opens a pay order (Alipay or China Mobile) for a bound account. The pay services would settle it on the servers'
        /// side; none does here, so no order is ever paid and nothing is credited for it.
        /// </summary>
        Result OpenOrder(bool knownType, string channel, Account account)
        {
            WithActor(account);
            if (!account.Bound)
                throw new Refusal(MWKResultValue.Alipay_AccountNotBind);
            if (!knownType)
                throw new Refusal(MWKResultValue.Alipay_TypeError);
            string order = channel + account.Actor.PID + "-" + nextOrder++;
            account.Orders.Add(order);
            if (channel == "AP")
                return new AlipayGetOutTradeNoResult { outTradeNo = order };
            return new CmgpayGetOutTradeNoResult { outTradeNo = order };
        }

        /// <summary>The App Store's receipt check: no receipt can be verified here, so every purchase is refused.</summary>
        Result AppStorePurchase(AppStorePurchaseCommand c, Account account)
        {
            WithActor(account);
            if (string.IsNullOrEmpty(c.TransactionIdentifier) || string.IsNullOrEmpty(c.Receipt))
                throw new Refusal(MWKResultValue.AppStorePurchase_CommandArg);
            throw new Refusal(MWKResultValue.AppStorePurchase_Invalid);
        }

        /// <summary>The first-pay gift (twice the diamonds of the first top-up) once the first top-up is paid (FirstPayCash 1), once.</summary>
        Result FirstPayReward(ReceviedFirstPayRewardCommand c, Account account)
        {
            WithActor(account);
            if (account.Extra.FirstPayCash != (byte)FirstPayType.FirstPayDone)
                throw new Refusal(MWKResultValue.FirstPayReward_NotPay);
            Give(account.Actor.AddCurrency(CurrencyType.Gem, 2L * account.Extra.FirstPayCashBuyGem));
            account.Extra.FirstPayCash = (byte)FirstPayType.ReceivedReward;
            return new ReceviedFirstPayRewardResult { ActorGem = account.Actor.Gem, ChipList = new List<Chip>(), EquipList = new List<EquipData>() };
        }
    }
}
