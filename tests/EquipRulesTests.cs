using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dravalix.MWKShareLib;
using UnityEngine.Internal;
using Xunit;

namespace Tests
{
    /// <summary>The rules the equipment jobs rest on: the bag's order, the wear slots' states, the effect texts, the actor's checks.</summary>
    public class EquipRulesTests
    {
        static readonly string[] equipColumns = { "n_ID", "n_NAME", "s_PHOTO", "n_RANK", "n_EQUIP_TYPE", "n_PRICE", "n_EFECT_TYPE", "n_EFECT_EXPLAIN", "f_LV1", "f_LV2", "f_LV3", "n_STORY_EXPLAIN" };

        /// <summary>Equipment 1-4 of ranks C, S, B, A (4 is a role's own piece, type 0), their names and one effect text.</summary>
        static void LoadTables()
        {
            TableFile.Load(
                new TableFile.Table
                {
                    Name = "EQUIP_ITEM_SETTING", ID = 41, Columns = equipColumns, Rows = new[]
                    {
                        new object[] { 1, 11, "c", 1, 1, 100, 1, 20, 0.5f, 1.0f, 1.5f, 0 },
                        new object[] { 2, 12, "s", 4, 1, 900, 1, 20, 2.0f, 4.0f, 6.0f, 0 },
                        new object[] { 3, 13, "b", 2, 2, 300, 1, 20, 1.0f, 2.0f, 3.0f, 0 },
                        new object[] { 4, 14, "a", 3, 0, 600, 1, 20, 1.5f, 3.0f, 4.5f, 0 },
                    },
                },
                new TableFile.Table
                {
                    Name = "UI_TEXT", ID = 101, Columns = new[] { "n_ID", "s_TEXT" }, Rows = new[]
                    {
                        new object[] { 11, "Ring" }, new object[] { 12, "Crown" }, new object[] { 13, "Charm" }, new object[] { 14, "Sword" },
                        new object[] { 20, "Attack +{0}%" },
                    },
                });
        }

        /// <summary>The game's data as at login: saves in a folder of the test's own.</summary>
        static GameData Data()
        {
            Engine.Configure(Path.Combine(Path.GetTempPath(), "mwk-equip-" + Guid.NewGuid().ToString("N")));
            GameData data = SingletonSystem<GameData>.Instance;
            data.saveLocalDataManager = SaveLocalDataManager.Instance;
            return data;
        }

        static EquipData Piece(long seq, int equipNo, short level = 1) => new EquipData { SeqID = seq, EquipNo = equipNo, EquipLevel = level };

        [Fact]
        public void TheBagListsSThenAThenBThenCKeepingTheOrderWithinARank()
        {
            LoadTables();
            GameData data = Data();
            data.ActorData = new Actor { PID = 1 };
            data.UpdateServerEquipDateToClient(new List<EquipData> { Piece(10, 1), Piece(11, 2), Piece(12, 3), Piece(13, 1), Piece(14, 4) });
            Assert.Equal(new long[] { 11, 14, 12, 10, 13 }, data.ReadListOwnEquipment.Select(e => e.mEquipData.SeqID));
            Assert.Equal(new[] { EquipmentQuality.S_Quality, EquipmentQuality.A_Quality, EquipmentQuality.B_Quality, EquipmentQuality.C_Quality, EquipmentQuality.C_Quality },
                data.ReadListOwnEquipment.Select(e => e.mQuality));

            // A lucky bag's piece joins at its rank; a sold one leaves.
            data.AddNewEquipment(15, 2, 1);
            data.RemoveAnEquipData(12);
            Assert.Equal(new long[] { 11, 15, 14, 10, 13 }, data.ReadListOwnEquipment.Select(e => e.mEquipData.SeqID));
            Assert.Null(data.GetEquipData(12));

            // The server's empty list empties the bag.
            data.UpdateServerEquipDateToClient(null);
            Assert.Empty(data.ReadListOwnEquipment);
        }

        [Fact]
        public void ASlotIsWornOrEmptyWhenOpenAndLockedUntilItsRuleIsMet()
        {
            LoadTables();
            GameData data = Data();
            data.UpdateServerEquipDateToClient(new List<EquipData> { Piece(20, 1) });
            RoleData wearer = new RoleData { ConstDataID = 1, Level = 1, EquipSlotList = new List<long> { 20, 0, 0 } };
            RoleData bare = new RoleData { ConstDataID = 2, Level = 1, EquipSlotList = new List<long> { 0, 0, 0 } };
            data.ActorData = new Actor { PID = 1, Level = 19, UseRoleID = 1, EquipInUseSpace = 1, EquipTotalSpace = 20, AllEquipRecord = new byte[16] };
            data.RoleList = new List<RoleData> { wearer, bare };

            Assert.Equal(RoleWearEquipSlotStatus.HasEquip, data.CheckRoleWearStatus(1, wearer));
            Assert.Equal(RoleWearEquipSlotStatus.Empty, data.CheckRoleWearStatus(1, bare));
            Assert.Equal(1, data.GetEquipSlotIDByRole(wearer, 20));
            Assert.Equal(0, data.GetEquipSlotIDByRole(bare, 20));
            // Slot 2 opens at actor level 20, slot 3 with four roles: until then locked, then empty (ready to unlock).
            Assert.Equal(RoleWearEquipSlotStatus.Lock, data.CheckRoleWearStatus(2, wearer));
            Assert.Equal(RoleWearEquipSlotStatus.Lock, data.CheckRoleWearStatus(3, wearer));
            data.ActorData.Level = 20;
            Assert.Equal(RoleWearEquipSlotStatus.Empty, data.CheckRoleWearStatus(2, wearer));
            Assert.Equal(RoleWearEquipSlotStatus.Lock, data.CheckRoleWearStatus(3, wearer));
            // Slot 1 wants role 1 at level 15 once it is locked.
            data.ActorData.EquipInUseSpace = 0;
            Assert.Equal(RoleWearEquipSlotStatus.Lock, data.CheckRoleWearStatus(1, wearer));
            wearer.Level = 15;
            Assert.Equal(RoleWearEquipSlotStatus.Empty, data.CheckRoleWearStatus(1, wearer));

            // The bag's cells: a piece, empty space, then one cell to buy more; nothing past it.
            Assert.Equal(UIEquipListItem.SpaceType.Equip, UIEquipListItem.CheckSpaceType(data.GetEquipData(20), 0));
            Assert.Equal(UIEquipListItem.SpaceType.Empty, UIEquipListItem.CheckSpaceType(null, 19));
            Assert.Equal(UIEquipListItem.SpaceType.AddSpace, UIEquipListItem.CheckSpaceType(null, 20));
            Assert.Equal(UIEquipListItem.SpaceType.None, UIEquipListItem.CheckSpaceType(null, 21));
        }

        [Fact]
        public void TheEffectTextShowsTheValueOfThePiecesLevelAndZeroBeyondTheTable()
        {
            LoadTables();
            Assert.Equal("Attack +1.5%", ConstDataHelp.GetEquipExplain(1, 3));
            Assert.Equal("Attack +4%", ConstDataHelp.GetEquipExplain(2, 2));

            GameData data = Data();
            data.UpdateServerEquipDateToClient(new List<EquipData> { Piece(30, 3, 2), Piece(31, 4, 11) });
            EquipmentCoreData charm = data.GetEquipData(30), sword = data.GetEquipData(31);
            Assert.Equal("Attack +2%", charm.mEquipEffectInstructions);
            Assert.Equal(2f, charm.mEquipedIncrease);
            Assert.Equal("Charm", charm.mEquipmentName);
            Assert.Equal(300, charm.mEquipmentSellPrice);
            Assert.Equal(EquipmentWearState.NotWear, charm.mWearState);
            // Only levels 1 to 10 have a value; a role's own piece (type 0) is worn by no one else.
            Assert.Equal("Attack +0%", sword.mEquipEffectInstructions);
            Assert.Equal(EquipmentWearState.Initiative, sword.mWearState);

            // Strengthened, the piece the game keeps takes its new level's value.
            data.UpdateEquipmentData(Piece(30, 3, 3));
            Assert.Equal("Attack +3%", charm.mEquipEffectInstructions);
            Assert.Equal(3f, charm.mEquipedIncrease);

            // The catalogue shows every piece at level 1.
            Assert.Equal(new[] { "Attack +0.5%", "Attack +2%", "Attack +1%", "Attack +1.5%" }, data.GetLocalAllEquipmentData().Select(e => e.mEquipEffectInstructions));
        }

        [Fact]
        public void TheActorPaysOnlyWhatItHasAndKeepsItsSlotAndCollectionBits()
        {
            Actor actor = new Actor { Gold = 300, Gem = 10, AllEquipRecord = new byte[16] };
            Assert.Equal(MWKResultValue.Common_Success, actor.CheckDeleteCurrency(CurrencyType.Gold, 300));
            Assert.Equal(MWKResultValue.Common_GoldNotEnough, actor.DeleteCurrency(CurrencyType.Gold, 301));
            Assert.Equal(MWKResultValue.Common_GemNotEnough, actor.DeleteCurrency(CurrencyType.Gem, 11));
            Assert.Equal(MWKResultValue.Common_InvalidCommandArg, actor.CheckDeleteCurrency(CurrencyType.Gem, -1));
            Assert.Equal((300L, 10), (actor.Gold, actor.Gem));
            Assert.Equal(MWKResultValue.Common_Success, actor.DeleteCurrency(CurrencyType.Gem, 10));
            Assert.Equal(0, actor.Gem);

            // Wear slots 1-3 are bits 0-2; unlocking twice changes nothing, other slots never open.
            Assert.True(actor.UnlockEquipSlot(2));
            Assert.True(actor.UnlockEquipSlot(2));
            Assert.Equal(2, actor.EquipInUseSpace);
            Assert.True(actor.IsEquipSlotUnlock(2));
            Assert.False(actor.IsEquipSlotUnlock(1));
            Assert.False(actor.UnlockEquipSlot(4));
            Assert.False(actor.IsEquipSlotUnlock(0));

            // The collection remembers each piece ever owned.
            Assert.False(actor.GetAllEquipRecord(3));
            actor.SetAllEquipRecord(3, true);
            actor.SetAllEquipRecord(6, true);
            Assert.True(actor.GetAllEquipRecord(3));
            Assert.Equal(2, actor.GetAllEquipCount());
            Assert.Equal(128, actor.GetAllEquipCount(false));
        }
    }
}
