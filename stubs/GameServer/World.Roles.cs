// Stand-in for the game's servers: roles, pets and their chips (RoleServerWork, PetServerWork, ChipServerWork).
using System;
using System.Collections.Generic;
using System.Linq;
using Dravalix.MWKShareLib;
using UtilityLib;

namespace GameServer
{
    public partial class World
    {
        partial void RegisterRoles()
        {
            Game<BuyRoleCommand>(BuyRole);
            Game<RoleLevelUPCommand>(RoleLevelUP);
            Game<ChangeUseRoleCommand>(ChangeUseRole);
            Game<UnlockRoleCommand>(UnlockRole);
            Game<RoleLevelRewardCommand>(RoleLevelReward);
            Game<BuyPetCommand>(BuyPet);
            Game<PetLevelUPCommand>(PetLevelUP);
            Game<ChangeUsePetCommand>(ChangeUsePet);
            Game<UnlockPetCommand>(UnlockPet);
            Game<PetLevelRewardCommand>(PetLevelReward);
            Game<CancelPetCommand>(CancelPet);
            Game<SellChipCommand>(SellChip);
        }

        // ---- roles (ROLE_SETTING, 20) ----

        static ConstDataRow RoleRow(int id) => OpenRow(20, id) ?? throw new Refusal(MWKResultValue.Role_ConstDataNotExist);

        static RoleData OwnedRole(Account account, int id) =>
            account.Roles.FirstOrDefault(r => r.ConstDataID == id) ?? throw new Refusal(MWKResultValue.Role_NotExist);

        /// <summary>
        /// A role that needs no chips, or whose chips were turned in, is bought at its table price (coins before diamonds)
        /// and becomes the role in use.
        /// </summary>
        Result BuyRole(BuyRoleCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = RoleRow(c.RoleID);
            if (account.Roles.Any(r => r.ConstDataID == c.RoleID))
                throw new Refusal(MWKResultValue.Role_Exist);
            if (NeedsChips(row) && !account.Extra.RoleUnlockFlags[c.RoleID])
                throw new Refusal(MWKResultValue.Role_Lock);
            Pay(account.Actor, row);
            RoleData role = new RoleData { ConstDataID = c.RoleID, Level = 1, EquipSlotList = new List<long> { 0, 0, 0 } };
            account.Roles.Add(role);
            account.Actor.UseRoleID = c.RoleID;
            return new BuyRoleResult { ActorData = account.Actor, Role = role };
        }

        /// <summary>One level up for the n_LV{level}_NEED coins of the role's row, up to n_HIGH_LV; the role becomes the one in use.</summary>
        Result RoleLevelUP(RoleLevelUPCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = RoleRow(c.RoleID);
            RoleData role = OwnedRole(account, c.RoleID);
            if (role.Level >= (int)row["n_HIGH_LV"])
                throw new Refusal(MWKResultValue.Role_LevelMax);
            Give(account.Actor.DeleteCurrency(CurrencyType.Gold, RoleLevelCost(row, role.Level)));
            role.Level++;
            account.Actor.UseRoleID = role.ConstDataID;
            return new RoleLevelUPResult { NowMonwy = account.Actor.Gold, Role = role };
        }

        /// <summary>The coins from a role's level to the next (n_LV{level}_NEED); none from ConstDataHelp.MAX_ROLE_LV (50) on.</summary>
        public static int RoleLevelCost(ConstDataRow row, int level) => level >= 50 ? 0 : Column(row, "n_LV" + level + "_NEED");

        Result ChangeUseRole(ChangeUseRoleCommand c, Account account)
        {
            WithActor(account);
            account.Actor.UseRoleID = OwnedRole(account, c.RoleID).ConstDataID;
            return new ChangeUseRoleResult();
        }

        /// <summary>Turns in the n_CHIP_UNLOCK chips of a locked role: it can be bought from then on.</summary>
        Result UnlockRole(UnlockRoleCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = RoleRow(c.RoleID);
            if (account.Roles.Any(r => r.ConstDataID == c.RoleID))
                throw new Refusal(MWKResultValue.Role_Exist);
            if (!NeedsChips(row) || account.Extra.RoleUnlockFlags[c.RoleID])
                throw new Refusal(MWKResultValue.Role_UnLock);
            Chip chip = TakeChips(account, row);
            account.Extra.RoleUnlockFlags[c.RoleID] = true;
            return new UnlockRoleResult { UnlockChipData = chip, RoleUnlockFlags = account.Extra.RoleUnlockFlags };
        }

        /// <summary>At n_HIGH_LV the role's n_EQUIP_REWARD equipment, once, into the equipment bag.</summary>
        Result RoleLevelReward(RoleLevelRewardCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = RoleRow(c.RoleID);
            RoleData role = OwnedRole(account, c.RoleID);
            if (role.Level < (int)row["n_HIGH_LV"])
                throw new Refusal(MWKResultValue.Role_LevelUp_NotMax);
            if (role.LevelReward != eRewardFlag.NOT_REWARD)
                throw new Refusal(MWKResultValue.Role_LevelReward_Received);
            EquipData equip = RewardEquip(account, (int)row["n_EQUIP_REWARD"]);
            role.LevelReward = eRewardFlag.REWARDED;
            return new RoleLevelRewardResult { Role = role, EquipData = equip };
        }

        // ---- pets (PET_SETTING, 22) ----

        static ConstDataRow PetRow(int id) => OpenRow(22, id) ?? throw new Refusal(MWKResultValue.Pet_ConstDataNotExist);

        static PetData OwnedPet(Account account, int id) =>
            account.Pets.FirstOrDefault(p => p.ConstDataID == id) ?? throw new Refusal(MWKResultValue.Pet_PetNotExist);

        /// <summary>As BuyRole: the bought pet becomes the pet in use.</summary>
        Result BuyPet(BuyPetCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = PetRow(c.PetID);
            if (account.Pets.Any(p => p.ConstDataID == c.PetID))
                throw new Refusal(MWKResultValue.Pet_Exist);
            if (NeedsChips(row) && !account.Extra.PetUnlockFlags[c.PetID])
                throw new Refusal(MWKResultValue.Pet_Lock);
            Pay(account.Actor, row);
            PetData pet = new PetData { ConstDataID = c.PetID, Level = 1 };
            account.Pets.Add(pet);
            account.Actor.UsePetID = c.PetID;
            return new BuyPetResult { ActorData = account.Actor, Pet = pet };
        }

        /// <summary>One level up for the n_LV{level}_LVUP_GOLDEN coins of the pet's row, up to n_HIGH_LV; the pet becomes the one in use.</summary>
        Result PetLevelUP(PetLevelUPCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = PetRow(c.PetID);
            PetData pet = OwnedPet(account, c.PetID);
            if (pet.Level >= (int)row["n_HIGH_LV"])
                throw new Refusal(MWKResultValue.PetLevelUp_Max);
            Give(account.Actor.DeleteCurrency(CurrencyType.Gold, PetLevelCost(row, pet.Level)));
            pet.Level++;
            account.Actor.UsePetID = pet.ConstDataID;
            return new PetLevelUPResult { NowMonwy = account.Actor.Gold, Pet = pet };
        }

        /// <summary>The coins from a pet's level to the next (n_LV{level}_LVUP_GOLDEN); none from ConstDataHelp.MAX_PET_LV (50) on.</summary>
        public static int PetLevelCost(ConstDataRow row, int level) => level >= 50 ? 0 : Column(row, "n_LV" + level + "_LVUP_GOLDEN");

        Result ChangeUsePet(ChangeUsePetCommand c, Account account)
        {
            WithActor(account);
            account.Actor.UsePetID = OwnedPet(account, c.PetID).ConstDataID;
            return new ChangeUsePetResult();
        }

        Result UnlockPet(UnlockPetCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = PetRow(c.PetID);
            if (account.Pets.Any(p => p.ConstDataID == c.PetID))
                throw new Refusal(MWKResultValue.Pet_Exist);
            if (!NeedsChips(row) || account.Extra.PetUnlockFlags[c.PetID])
                throw new Refusal(MWKResultValue.Pet_UnLock);
            Chip chip = TakeChips(account, row);
            account.Extra.PetUnlockFlags[c.PetID] = true;
            return new UnlockPetResult { UnlockChipData = chip, PetUnlockFlags = account.Extra.PetUnlockFlags };
        }

        Result PetLevelReward(PetLevelRewardCommand c, Account account)
        {
            WithActor(account);
            ConstDataRow row = PetRow(c.PetID);
            PetData pet = OwnedPet(account, c.PetID);
            if (pet.Level < (int)row["n_HIGH_LV"])
                throw new Refusal(MWKResultValue.PetLevelUp_NotMax);
            if (pet.LevelReward != eRewardFlag.NOT_REWARD)
                throw new Refusal(MWKResultValue.PetLevelReward_Received);
            EquipData equip = RewardEquip(account, (int)row["n_EQUIP_REWARD"]);
            pet.LevelReward = eRewardFlag.REWARDED;
            return new PetLevelRewardResult { Pet = pet, EquipData = equip };
        }

        /// <summary>No pet goes along from now on (UsePetID 0).</summary>
        Result CancelPet(CancelPetCommand c, Account account)
        {
            WithActor(account);
            if (account.Actor.UsePetID == 0)
                throw new Refusal(MWKResultValue.Pet_PetNotExist);
            account.Actor.UsePetID = 0;
            return new CancelPetResult();
        }

        // ---- chips (CHIP, 34) ----

        /// <summary>Sells that many of a chip for its n_PRICE coins each.</summary>
        Result SellChip(SellChipCommand c, Account account)
        {
            WithActor(account);
            if (c.ChipCount <= 0)
                throw new Refusal(MWKResultValue.Common_InvalidCommandArg);
            ConstDataRow row = MWKConstData.Reader.GetRow(34, c.ChipID) ?? throw new Refusal(MWKResultValue.Chip_ConstDataNotExist);
            Chip chip = account.Chips.FirstOrDefault(x => x.ChipID == c.ChipID) ?? throw new Refusal(MWKResultValue.Chip_NotExist);
            if (chip.Count < c.ChipCount)
                throw new Refusal(MWKResultValue.Chip_NotEnough);
            Give(account.Actor.AddCurrency(CurrencyType.Gold, (long)(int)row["n_PRICE"] * c.ChipCount));
            chip.Count -= c.ChipCount;
            return new SellChipResult { ActorGold = account.Actor.Gold, UnlockChipData = chip };
        }

        // ---- shared ----

        /// <summary>A role or pet row that is open (n_OpenClose 1); null for any other.</summary>
        static ConstDataRow OpenRow(int table, int id)
        {
            ConstDataRow row = MWKConstData.Reader.GetRow(table, id);
            return row != null && (int)row["n_OpenClose"] == 1 ? row : null;
        }

        /// <summary>As the client's screens: a row with a chip and a chip count must be unlocked before it is sold.</summary>
        static bool NeedsChips(ConstDataRow row) => (int)row["n_CHIP_ID"] != 0 && (int)row["n_CHIP_UNLOCK"] != 0;

        /// <summary>As ConstDataHelp.BuyRoleData / BuyPetData: coins when n_GOLDEN_SELL is set, else n_DIAMOND_SELL diamonds.</summary>
        static void Pay(Actor actor, ConstDataRow row)
        {
            int gold = (int)row["n_GOLDEN_SELL"], gem = (int)row["n_DIAMOND_SELL"];
            if (gold > 0)
                Give(actor.DeleteCurrency(CurrencyType.Gold, gold));
            else if (gem > 0)
                Give(actor.DeleteCurrency(CurrencyType.Gem, gem));
        }

        static Chip TakeChips(Account account, ConstDataRow row)
        {
            int chipID = (int)row["n_CHIP_ID"], need = (int)row["n_CHIP_UNLOCK"];
            Chip chip = account.Chips.FirstOrDefault(x => x.ChipID == chipID);
            if (chip == null || chip.Count < need)
                throw new Refusal(MWKResultValue.Chip_NotEnough);
            chip.Count -= (short)need;
            return chip;
        }

        /// <summary>A new piece of equipment at level 1 in the bag, while the bag (EquipTotalSpace) has room; its number is new to the whole server.</summary>
        EquipData RewardEquip(Account account, int equipNo)
        {
            if (MWKConstData.Reader.GetRow(41, equipNo) == null)
                throw new Refusal(MWKResultValue.Equip_NotExist);
            if (account.Equips.Count >= account.Actor.EquipTotalSpace)
                throw new Refusal(MWKResultValue.Equip_NoSpace);
            return AddEquip(account, equipNo);
        }

        static int Column(ConstDataRow row, string name)
        {
            object value = row[name];
            return value == null ? 0 : Convert.ToInt32(value);
        }
    }
}
