// Stand-in for the game's servers: the equipment commands (bag, wear slots, selling, expanding, strengthening, lucky bags).
using System;
using System.Collections.Generic;
using System.Linq;
using Dravalix.MWKShareLib;
using UtilityLib;

namespace GameServer
{
    public partial class World
    {
        // The prices and rules the client shows and checks (its DataSetting): slot unlocks in diamonds and what each
        // needs, and the bag bought in blocks of 5 spaces, the first block for 20 diamonds and each further one 30 more.
        static readonly int[] UnlockGems = { 0, 50, 100, 300 };
        const int UnlockSlot1RoleID = 1, UnlockSlot1RoleLevel = 15, UnlockSlot2ActorLevel = 20, UnlockSlot3RoleCount = 4;
        const int SpaceBlock = 5, SpaceFirstCost = 20, SpaceCostAdd = 30;
        const int SlotCount = 3;

        enum BagItem { Coin = 0, ShopItem, Piece, Equip }

        long nextEquipSeq = 1;

        /// <summary>The running world: a test's own call may prepare an account through it (see Change).</summary>
        public static World Running { get; private set; }

        partial void RegisterEquip()
        {
            Running = this;
            Game<ExchangeEquipCommand>(ExchangeEquip);
            Game<SellEquipCommand>(SellEquip);
            Game<ExpandEquipSpaceCommand>(ExpandEquipSpace);
            Game<EquipSlotUnlockCommand>(EquipSlotUnlock);
            Game<EquipStrengCommand>(EquipStreng);
            Game<BuyEquipLuckyBagCommand>(BuyEquipLuckyBag);
        }

        /// <summary>Changes an account's state as a test sets it up (e.g. a player further on than a new one).</summary>
        public void Change(string account, Action<Account> change)
        {
            lock (Lock)
                change(Find(account) ?? throw new ArgumentException("no account " + account));
        }

        EquipData OwnEquip(Account account, long seqID)
            => account.Equips.FirstOrDefault(e => e.SeqID == seqID) ?? throw new Refusal(MWKResultValue.Equip_NotExist);

        static ConstDataRow EquipSetting(int equipNo)
            => MWKConstData.Reader.GetRow(41, equipNo) ?? throw new Refusal(MWKResultValue.Equip_NoDataExist);

        /// <summary>A new piece of EQUIP_ITEM_SETTING's equipNo at level 1 in the account's bag (numbered across the world), recorded as owned.</summary>
        public EquipData AddEquip(Account account, int equipNo)
        {
            EquipSetting(equipNo);
            EquipData equip = new EquipData { SeqID = nextEquipSeq++, OwnerPID = account.Actor.PID, EquipNo = equipNo, EquipLevel = 1 };
            account.Equips.Add(equip);
            account.Actor.SetAllEquipRecord(equipNo, true);
            return equip;
        }

        static int Int(ConstDataRow row, string column) => row[column] is int value ? value : 0;

        static List<long> Slots(RoleData role)
        {
            if (role.EquipSlotList == null)
                role.EquipSlotList = new List<long>();
            while (role.EquipSlotList.Count < SlotCount)
                role.EquipSlotList.Add(0);
            return role.EquipSlotList;
        }

        /// <summary>
        /// Geton 0 puts the piece in the role's slot (the piece there before comes off), 1 takes it off that slot.
        /// The slot must be open; a role wears no two pieces of one kind, and a role's own piece (type 0) is worn by none.
        /// </summary>
        Result ExchangeEquip(ExchangeEquipCommand c, Account account)
        {
            WithActor(account);
            RoleData role = account.Roles.FirstOrDefault(r => r.ConstDataID == c.RoleID) ?? throw new Refusal(MWKResultValue.Role_NotExist);
            if (c.ExchangeSlot < 1 || c.ExchangeSlot > SlotCount)
                throw new Refusal(MWKResultValue.Equip_WrongSlot);
            if (!account.Actor.IsEquipSlotUnlock(c.ExchangeSlot))
                throw new Refusal(MWKResultValue.Equip_UnLock);
            EquipData equip = OwnEquip(account, c.ExchangeEquipSeqID);
            List<long> slots = Slots(role);
            int at = c.ExchangeSlot - 1;
            long takenOff;
            if (c.Geton == 0)
            {
                if (Int(EquipSetting(equip.EquipNo), "n_EQUIP_TYPE") == 0)
                    throw new Refusal(MWKResultValue.Equip_WrongSlot);
                if (slots.Where((s, i) => i != at && s != 0).Any(s => account.Equips.Any(e => e.SeqID == s && e.EquipNo == equip.EquipNo)))
                    throw new Refusal(MWKResultValue.Equip_Same);
                takenOff = slots[at];
                slots[at] = equip.SeqID;
            }
            else
            {
                if (slots[at] != equip.SeqID)
                    throw new Refusal(MWKResultValue.Equip_NotExist);
                takenOff = equip.SeqID;
                slots[at] = 0;
            }
            return new ExchangeEquipResult { RoleID = role.ConstDataID, EquipSlotList = slots, TakeOffEquipSeqID = takenOff };
        }

        /// <summary>Sells a piece for its EQUIP_ITEM_SETTING price in coins; the roles that wore it lose it.</summary>
        Result SellEquip(SellEquipCommand c, Account account)
        {
            WithActor(account);
            EquipData equip = OwnEquip(account, c.SellEquipSeqID);
            Give(account.Actor.AddCurrency(CurrencyType.Gold, Int(EquipSetting(equip.EquipNo), "n_PRICE")));
            account.Equips.Remove(equip);
            foreach (RoleData role in account.Roles)
            {
                List<long> slots = Slots(role);
                for (int i = 0; i < slots.Count; i++)
                    if (slots[i] == equip.SeqID)
                        slots[i] = 0;
            }
            return new SellEquipResult { ActorData = account.Actor, RoleList = account.Roles, SellEquipSeqID = equip.SeqID };
        }

        /// <summary>The price in diamonds of the next block of bag space and the space after it.</summary>
        public static (int cost, int space) NextSpace(int totalSpace)
        {
            int blocks = totalSpace / SpaceBlock;
            return (totalSpace == 0 ? 0 : SpaceFirstCost + SpaceCostAdd * (blocks - 1), (blocks + 1) * SpaceBlock);
        }

        /// <summary>Buys the next block of bag space, up to the limit of VARIABLE_INTEGER's EquipSpaceMax.</summary>
        Result ExpandEquipSpace(ExpandEquipSpaceCommand c, Account account)
        {
            WithActor(account);
            Actor actor = account.Actor;
            int max = Var("EquipSpaceMax", 50);
            if (actor.EquipTotalSpace >= max)
                throw new Refusal(MWKResultValue.Equip_ExpandLimit);
            (int cost, int space) = NextSpace(actor.EquipTotalSpace);
            if (actor.DeleteCurrency(CurrencyType.Gem, cost) != MWKResultValue.Common_Success)
                throw new Refusal(MWKResultValue.Equip_NotEnoughGem);
            actor.EquipTotalSpace = (short)Math.Min(max, space);
            return new ExpandEquipSpaceResult { ActorData = actor };
        }

        /// <summary>
        /// Opens a wear slot for all roles once its rule is met (slot 1: role 1 at level 15, slot 2: the actor at
        /// level 20, slot 3: four roles owned), for its price in diamonds.
        /// </summary>
        Result EquipSlotUnlock(EquipSlotUnlockCommand c, Account account)
        {
            WithActor(account);
            Actor actor = account.Actor;
            int slot = c.UnlockSlot;
            if (slot < 1 || slot > SlotCount)
                throw new Refusal(MWKResultValue.Equip_WrongSlot);
            if (actor.IsEquipSlotUnlock(slot))
                throw new Refusal(MWKResultValue.Equip_SlotInUse);
            bool ruleMet = slot == 1 ? account.Roles.Any(r => r.ConstDataID == UnlockSlot1RoleID && r.Level >= UnlockSlot1RoleLevel)
                : slot == 2 ? actor.Level >= UnlockSlot2ActorLevel
                : account.Roles.Count >= UnlockSlot3RoleCount;
            if (!ruleMet)
                throw new Refusal(MWKResultValue.Equip_LevelLimit);
            if (actor.DeleteCurrency(CurrencyType.Gem, UnlockGems[slot]) != MWKResultValue.Common_Success)
                throw new Refusal(MWKResultValue.Equip_NotEnoughGem);
            actor.UnlockEquipSlot(slot);
            return new EquipSlotUnlockResult { ActorData = actor };
        }

        /// <summary>
        /// Strengthens a piece by one level with the EQUIP_STRENGTHEN row of its level: coins (by its rank) or
        /// diamonds, or one goddess prayer. A miss gives prayer points by rank, a diamond hit its own; each
        /// PrayValueLimit points make one prayer.
        /// </summary>
        Result EquipStreng(EquipStrengCommand c, Account account)
        {
            WithActor(account);
            Actor actor = account.Actor;
            EquipData equip = OwnEquip(account, c.EquipSeqID);
            if (equip.EquipLevel >= Var("EquipLevelLimit", 10))
                throw new Refusal(MWKResultValue.Equip_MaxLevel);
            ConstDataRow row = MWKConstData.Reader.GetRow(43, equip.EquipLevel) ?? throw new Refusal(MWKResultValue.Equip_NoDataExist);
            string rank = "CBAS".Substring(Math.Clamp(Int(EquipSetting(equip.EquipNo), "n_RANK"), 1, 4) - 1, 1);
            int chance;
            switch (c.StrenType)
            {
                case StrengType.Gold:
                    if (actor.DeleteCurrency(CurrencyType.Gold, Int(row, "n_" + rank + "_GOLD_COST")) != MWKResultValue.Common_Success)
                        throw new Refusal(MWKResultValue.Equip_NotEnoughGold);
                    chance = Int(row, "n_GOLD_UP_PRO");
                    break;
                case StrengType.Gem:
                    if (actor.DeleteCurrency(CurrencyType.Gem, Int(row, "n_DIAMOND_COST")) != MWKResultValue.Common_Success)
                        throw new Refusal(MWKResultValue.Equip_NotEnoughGem);
                    chance = Int(row, "n_DIAMOND_UP_PRO");
                    break;
                case StrengType.Lady:
                    int prayers = Math.Max(1, Int(row, "n_POINT_COST"));
                    if (actor.PrayCount < prayers)
                        throw new Refusal(MWKResultValue.Equip_NotEnoughPrayPoint);
                    actor.PrayCount -= (short)prayers;
                    chance = Int(row, "n_POINT_UP_PRO");
                    break;
                default:
                    throw new Refusal(MWKResultValue.Common_InvalidCommandArg);
            }
            int points;
            if (random.Next(100) < chance)
            {
                equip.EquipLevel++;
                points = c.StrenType == StrengType.Gem ? Int(row, "n_SUCCESS_GET_POINT") : 0;
            }
            else
                points = Int(row, "n_" + rank + "_FAIL_GET_POINT");
            int limit = Math.Max(1, Var("PrayValueLimit", 300));
            int total = actor.PrayPoint + points;
            actor.PrayCount = (short)Math.Min(short.MaxValue, actor.PrayCount + total / limit);
            actor.PrayPoint = (short)(total % limit);
            return new EquipStrengResult { ActorData = actor, EquipData = equip };
        }

        /// <summary>
        /// Buys a LUCKY_BAG_SETTING bag with coins (sale type 1), diamonds (2) or equipment pieces (3) and draws one of
        /// its n_ITEM_TOTAL prizes by their n_ITEMnn_PRO weights: coins, a shop item, pieces or a piece of equipment.
        /// The bag needs a free space in the equipment bag.
        /// </summary>
        Result BuyEquipLuckyBag(BuyEquipLuckyBagCommand c, Account account)
        {
            WithActor(account);
            Actor actor = account.Actor;
            ConstDataRow bag = MWKConstData.Reader.GetRow(42, c.LuckyBagID) ?? throw new Refusal(MWKResultValue.Equip_NoDataExist);
            if (account.Equips.Count >= actor.EquipTotalSpace)
                throw new Refusal(MWKResultValue.Equip_NoSpace);
            var prizes = Enumerable.Range(1, Int(bag, "n_ITEM_TOTAL")).Select(i => "n_ITEM" + i.ToString("D2") + "_")
                .Select(p => (type: (BagItem)Int(bag, p + "TYPE"), id: Int(bag, p + "ID"), weight: Int(bag, p + "PRO"), count: Int(bag, p + "NUM")))
                .Where(p => p.weight > 0).ToList();
            if (prizes.Count == 0)
                throw new Refusal(MWKResultValue.Equip_LuckyBagChooseNone);
            int price = Int(bag, "n_SALE_NUMBER");
            switch (Int(bag, "n_SALE_TYPE"))
            {
                case 1:
                    if (actor.DeleteCurrency(CurrencyType.Gold, price) != MWKResultValue.Common_Success)
                        throw new Refusal(MWKResultValue.Equip_NotEnoughGold);
                    break;
                case 2:
                    if (actor.DeleteCurrency(CurrencyType.Gem, price) != MWKResultValue.Common_Success)
                        throw new Refusal(MWKResultValue.Equip_NotEnoughGem);
                    break;
                case 3:
                    if (actor.EquipPiece < price)
                        throw new Refusal(MWKResultValue.Equip_NotEnoughPiece);
                    actor.EquipPiece -= (short)price;
                    break;
                default:
                    throw new Refusal(MWKResultValue.Common_InvalidCommandArg);
            }
            int draw = random.Next(prizes.Sum(p => p.weight));
            var prize = prizes.SkipWhile(p => (draw -= p.weight) >= 0).First();
            BuyEquipLuckyBagResult result = new BuyEquipLuckyBagResult { ActorData = actor, ItemType = (byte)prize.type, ItemID = prize.id, ItemCount = (short)prize.count };
            switch (prize.type)
            {
                case BagItem.Coin:
                    Give(actor.AddCurrency(CurrencyType.Gold, prize.count));
                    break;
                case BagItem.ShopItem:
                    AddItem(account, prize.id, prize.count);
                    break;
                case BagItem.Piece:
                    actor.EquipPiece = (short)Math.Min(short.MaxValue, actor.EquipPiece + prize.count);
                    break;
                case BagItem.Equip:
                    result.EquipSeqID = AddEquip(account, prize.id).SeqID;
                    break;
            }
            return result;
        }
    }
}
