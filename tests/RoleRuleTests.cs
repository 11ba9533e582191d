/*
 * Loads hand-made rows for the role, pet, chip and UI text tables into TableFile, then checks the
 * ConstDataHelp lookups against them. The lookups cover which currency and price buy a role or
 * pet, and a level's cost and attack, with levels beyond the table read as level fifty. They also
 * cover how a chip's name, unlock text and owner are found from its id. Each test calls LoadTables
 * first, so every asserted figure comes from these rows.
 */
using Dravalix.MWKShareLib;
using Xunit;

namespace Tests
{
    /// <summary>The rules the role, pet and puzzle screens rest on: prices, level costs and attacks, chip names (ConstDataHelp).</summary>
    public class RoleRuleTests
    {
        /// <summary>
        /// Only levels 1, 2 and 50 have columns. n_JOB and n_NAME hold UI_TEXT ids for the names,
        /// and the f_ speed values are given as strings.
        /// </summary>
        static void LoadTables() => TableFile.Load(
            new TableFile.Table
            {
                Name = "ROLE_SETTING", ID = 20,
                Columns = new[] { "n_ID", "n_JOB", "n_CHIP_ID", "n_CHIP_UNLOCK", "n_GOLDEN_SELL", "n_DIAMOND_SELL", "n_HIGH_LV", "n_LV1_ATK", "n_LV1_NEED", "n_LV2_ATK", "n_LV2_NEED", "n_LV50_ATK", "n_LV50_NEED" },
                Rows = new[]
                {
                    new object[] { 1, 1011, 101, 20, 500, 30, 10, 16, 200, 21, 400, 261, 9999 },
                    new object[] { 2, 1012, 102, 20, 0, 30, 10, 17, 200, 22, 400, 262, 9999 },
                    new object[] { 3, 1013, 103, 20, 0, 0, 10, 18, 200, 23, 400, 263, 9999 },
                },
            },
            new TableFile.Table
            {
                Name = "PET_SETTING", ID = 22,
                Columns = new[] { "n_ID", "n_NAME", "n_CHIP_ID", "n_CHIP_UNLOCK", "n_GOLDEN_SELL", "n_DIAMOND_SELL", "n_HIGH_LV", "n_LV1_ATK", "f_LV1_SPEED", "n_LV1_LVUP_GOLDEN", "n_LV50_ATK", "f_LV50_SPEED", "n_LV50_LVUP_GOLDEN" },
                Rows = new[]
                {
                    new object[] { 1, 1201, 201, 15, 0, 30, 10, 8, "1.05", 150, 155, "3.5", 9999 },
                    new object[] { 2, 1202, 202, 15, 3000, 0, 10, 8, "1.05", 150, 155, "3.5", 9999 },
                },
            },
            new TableFile.Table
            {
                Name = "CHIP", ID = 34, Columns = new[] { "n_ID", "n_TYPE", "n_PRICE" },
                Rows = new[] { new object[] { 101, 1, 30 }, new object[] { 201, 2, 20 }, new object[] { 301, 3, 10 } },
            },
            new TableFile.Table
            {
                Name = "UI_TEXT", ID = 101, Columns = new[] { "n_ID", "s_TEXT" },
                Rows = new[]
                {
                    new object[] { 24, "Collect {0} pieces to unlock {1}." }, new object[] { 25, "Collect {0} pieces to unlock the pet {1}." },
                    new object[] { 26, "Piece of {0}" }, new object[] { 1011, "Warrior" }, new object[] { 1201, "Puppy" },
                },
            });

        [Fact]
        public void RolesAndPetsCostCoinsWhenTheyHaveACoinPriceElseDiamondsAndNothingWithoutEither()
        {
            LoadTables();
            // Both start values differ from every expected result, so each call's write can be
            // seen.
            CurrencyType type = CurrencyType.Gem;
            int money = -1;
            // Role 1 has a coin price of 500, so Gold is chosen. Role 2 has none and falls to its
            // 30 diamonds. Role 3 has neither and comes back as Gem with 0.
            ConstDataHelp.BuyRoleData(1, ref type, ref money);
            Assert.Equal((CurrencyType.Gold, 500), (type, money));
            ConstDataHelp.BuyRoleData(2, ref type, ref money);
            Assert.Equal((CurrencyType.Gem, 30), (type, money));
            ConstDataHelp.BuyRoleData(3, ref type, ref money);
            Assert.Equal((CurrencyType.Gem, 0), (type, money));

            // Pet 1 has no coin price and costs 30 diamonds; pet 2 costs 3000 coins.
            ConstDataHelp.BuyPetData(1, out type, out money);
            Assert.Equal((CurrencyType.Gem, 30), (type, money));
            ConstDataHelp.BuyPetData(2, out type, out money);
            Assert.Equal((CurrencyType.Gold, 3000), (type, money));
        }

        [Fact]
        public void ALevelCostsAndHitsByItsColumnsAndFromLevelFiftyOnCostsNothing()
        {
            LoadTables();
            int gold = 0, atk = 0;
            // Level 2 reads n_LV2_NEED, 400, and n_LV2_ATK, 21.
            ConstDataHelp.GetRoleLVData(1, 2, ref gold, ref atk);
            Assert.Equal((400, 21), (gold, atk));
            Assert.Equal(16, ConstDataHelp.GetRoleLVATK(1, 1));
            // Above the last level of the columns the level counts as 50, whose step costs nothing.
            ConstDataHelp.GetRoleLVData(1, 60, ref gold, ref atk);
            Assert.Equal((0, 261), (gold, atk));
            // Level 99 reads the same LV50 attack as level 60.
            Assert.Equal(261, ConstDataHelp.GetRoleLVATK(1, 99));
            // The maximum level is n_HIGH_LV, 10.
            Assert.Equal(10, ConstDataHelp.GetRoleMaxLV(1));

            // The speed string "1.05" comes back as the float 1.05.
            ConstDataHelp.GetPetLVData(1, 1, out gold, out atk, out float speed);
            Assert.Equal((150, 8, 1.05f), (gold, atk, speed));
            // Level 51 reads the LV50 columns for attack and speed, but the cost comes back as 0
            // even though n_LV50_LVUP_GOLDEN holds 9999.
            ConstDataHelp.GetPetLVData(1, 51, out gold, out atk, out speed);
            Assert.Equal((0, 155, 3.5f), (gold, atk, speed));
            Assert.Equal(155, ConstDataHelp.GetPetLVATK(1, 50));
        }

        [Fact]
        public void AChipIsNamedAfterItsRoleOrPetAndItsIdTellsWhichOne()
        {
            LoadTables();
            // Chip 101 belongs to role 1, whose n_JOB 1011 is Warrior in UI_TEXT, filled into
            // template 26. Chip 201 reaches Puppy the same way, through pet 1's n_NAME 1201.
            Assert.Equal("Piece of Warrior", ConstDataHelp.GetChipName(101));
            Assert.Equal("Piece of Puppy", ConstDataHelp.GetChipName(201));
            // The unlock text fills template 24 for a role and template 25 for a pet with
            // n_CHIP_UNLOCK and the name: 20 for Warrior, 15 for Puppy.
            Assert.Equal("Collect 20 pieces to unlock Warrior.", ConstDataHelp.GetChipInfo(101));
            Assert.Equal("Collect 15 pieces to unlock the pet Puppy.", ConstDataHelp.GetChipInfo(201));
            // A chip of neither kind keeps the bare template and has no unlock text.
            Assert.Equal("Piece of {0}", ConstDataHelp.GetChipName(301));
            Assert.Equal("", ConstDataHelp.GetChipInfo(301));

            // 105 gives role id 5 and 203 gives pet id 3. Neither id has a row in the tables, so
            // the split is made from the chip id alone.
            Assert.Equal(5, ConstDataHelp.GetIDBaseChipID(105, out bool role));
            Assert.True(role);
            Assert.Equal(3, ConstDataHelp.GetIDBaseChipID(203, out role));
            Assert.False(role);
        }
    }
}
