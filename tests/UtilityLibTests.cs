/*
 * Covers UtilityLib's wire and helper pieces: commands written by JsonFx under short keys and
 * boxed by StringBoxer, Result and enum parsing, and ConstData lookups on a table loaded through
 * TableFile. It also checks IntFlag bit handling, the text checks in Utility, and command name
 * derivation.
 */
using System;
using Dravalix.MWKShareLib;
using JsonFx.Json;
using UtilityLib;
using Xunit;

namespace Tests
{
    public class UtilityLibTests
    {
        [Fact]
        public void CommandOnTheWireKeepsItsKeysAndValuesAndLeavesOutDefaults()
        {
            RoleLevelRewardCommand command = new RoleLevelRewardCommand { Token = "tok", CommandSeq = 7, RoleID = 3 };
            // Only the first byte of the boxed form is checked, as a marker that the JSON text was
            // packed and not stored as is.
            byte[] boxed = StringBoxer.Box(JsonWriter.Serialize(command));
            Assert.Equal(0x1f, boxed[0]);

            // The command goes on the wire under short keys: Token as _t, CommandSeq as _q, the
            // type name as _re and RoleID as ri. The unset PID and the CommandName property are
            // left out.
            string json = StringBoxer.Unbox(boxed);
            Assert.Contains("\"_t\":\"tok\"", json);
            Assert.Contains("\"_q\":7", json);
            Assert.Contains("\"_re\":\"RoleLevelRewardCommand\"", json);
            Assert.Contains("\"ri\":3", json);
            Assert.DoesNotContain("PID", json);
            Assert.DoesNotContain("CommandName", json);

            RoleLevelRewardCommand back = (RoleLevelRewardCommand)JsonReader.Deserialize(json, typeof(RoleLevelRewardCommand));
            Assert.Equal("tok", back.Token);
            Assert.Equal(7, back.CommandSeq);
            Assert.Equal(3, back.RoleID);
            // An empty array unboxes to an empty string. Null boxes to the shared EmptyData
            // instance, which Assert.Same checks by reference.
            Assert.Equal("", StringBoxer.Unbox(new byte[0]));
            Assert.Same(StringBoxer.EmptyData, StringBoxer.Box(null));
        }

        [Fact]
        public void ResultReadsItsCodeAndEnumNamesAndTheEmptyResultIsBoxed()
        {
            // EmptyResultData unboxes to "{}". Enum values are read and written by name, not by
            // number, and the key _r fills ResultValue.
            Assert.Equal("{}", StringBoxer.Unbox(Result.EmptyResultData));
            MailData.AnnexData annex = (MailData.AnnexData)JsonReader.Deserialize("{\"t\":\"Diamond\",\"n\":5}", typeof(MailData.AnnexData));
            Assert.Equal(MailData.ItemType.Diamond, annex.Type);
            Assert.Contains("\"t\":\"Exp\"", JsonWriter.Serialize(new MailData.AnnexData { Type = MailData.ItemType.Exp }));
            Assert.Equal(100, ((Result)JsonReader.Deserialize("{\"_r\":100}", typeof(Result))).ResultValue);
        }

        [Fact]
        public void TableFileAnswersRowsByIdColumnAndQuery()
        {
            // The row with ID 0 is not kept, so the table reports two rows.
            TableFile.Load(new TableFile.Table
            {
                Name = "PLAYER_LV", ID = 27, Columns = new[] { "n_ID", "n_EXP", "s_NAME" },
                Rows = new[] { new object[] { 1, 100, "one" }, new object[] { 2, 150, "two" }, new object[] { 0, 9, "dropped" } },
            });
            ConstData data = ConstData.Instance;
            Assert.Equal(2, data.GetTable(27).RowCount);
            Assert.Equal(150, data.GetRow(27, 2).GetValue<int>("n_EXP"));
            Assert.Equal("one", data.GetRow("PLAYER_LV", 1)["s_NAME"]);
            Assert.Equal(2, data.QueryFirstMatchedRow(27, "s_NAME", "two").ID);
            // A full ID is the table ID times RecordIDUpperValue plus the row ID.
            Assert.Equal(2, data.GetRowByFullID(27 * ConstData.RecordIDUpperValue + 2).ID);
            // The last row is ID 2, because the ID 0 row was dropped.
            Assert.Equal(2, data.GetLastRow("PLAYER_LV").ID);

            Assert.Null(data.GetTable(99));
            Assert.Null(data.GetRow(27, 3));
            // The indexer gives null for an unknown column, while GetValue<int> on the same column
            // throws DirectoryNotFoundException.
            Assert.Null(data.GetRow(27, 1)["n_MISSING"]);
            Assert.Empty(data.QueryMatchedRows(27, "s_NAME", "three"));
            Assert.Throws<System.IO.DirectoryNotFoundException>(() => data.GetRow(27, 1).GetValue<int>("n_MISSING"));
        }

        [Fact]
        public void IntFlagSetsGetsClearsAndIgnoresIndexesOutside0To31()
        {
            // IntFlag keeps bits 0–31 in an unsigned integer; setting or reading any other index
            // changes nothing and reads false.
            IntFlag flag = new IntFlag();
            flag.Set(2);
            flag[31] = true;
            Assert.True(flag.Get(2));
            // Bit 2 is 4 and bit 31 is 0x80000000, so Flag is their OR.
            Assert.Equal((1u << 2) | (1u << 31), flag.Flag);
            flag[2] = false;
            Assert.False(flag.Get(2));
            flag[32] = true;
            flag[-1] = true;
            Assert.False(flag[32]);
            Assert.Equal(1u << 31, flag.Flag);
            flag.Clear();
            Assert.False(flag.Any());
        }

        [Fact]
        public void UtilityChecksEmailMobileAndName()
        {
            // An email must make up the whole string. A mobile number starting with 2 fails where
            // the same digits starting with 1 pass. The first name check allows letters and digits
            // but not spaces; the second also allows Chinese characters but not punctuation.
            Assert.True(Utility.IsEmail("player@mail.example"));
            Assert.False(Utility.IsEmail("player.mail.example"));
            Assert.False(Utility.IsEmail("player@mail.example and more"));
            Assert.True(Utility.IsMobilePhone("13912345678"));
            Assert.False(Utility.IsMobilePhone("23912345678"));
            Assert.True(Utility.IsEmailOrMobile("13912345678"));
            Assert.True(Utility.IsNatural_Number("abc123"));
            Assert.False(Utility.IsNatural_Number("abc 123"));
            Assert.True(Utility.IsChain_Natural_Number("玩家abc1"));
            Assert.False(Utility.IsChain_Natural_Number("玩家!"));
        }

        [Fact]
        public void CommandServiceNameDropsTheCommandSuffix()
        {
            // CommandServiceName drops the trailing "Command" from the type name, while
            // CommandName keeps the full name.
            Assert.Equal("RoleLevelReward", new RoleLevelRewardCommand().CommandServiceName);
            Assert.Equal("RoleLevelRewardCommand", new RoleLevelRewardCommand().CommandName);
            Assert.Equal("ResetPassword", new ResetPasswordCommand().CommandServiceName);
        }
    }
}
