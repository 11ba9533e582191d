/*
 * Unit tests for the shared game library. Each test loads small in-memory tables through
 * TableFile.Load, then checks Actor energy recovery and levelling, Actor.CopyTo, and Activity
 * opening windows against them. The tables are shared state, so each energy or levelling test
 * reloads them itself. Energy expectations depend on the real clock, so countdown checks accept a
 * range instead of an exact value.
 */
using System;
using Dravalix.MWKShareLib;
using UtilityLib;
using Xunit;

namespace Tests
{
    public class ShareLibTests
    {
        /// <summary>
        /// PLAYER_LV gives, for each level, the EXP needed to rise and the energy cap. Level 4 is
        /// the last row, so levels above it have no data.
        /// </summary>
        static void LoadPlayerTables()
        {
            TableFile.Load(
                new TableFile.Table
                {
                    Name = "PLAYER_LV", ID = 27, Columns = new[] { "n_ID", "n_EXP", "n_ENERGY_CUMULATIVE_MAX" },
                    Rows = new[] { new object[] { 1, 100, 10 }, new object[] { 2, 150, 12 }, new object[] { 3, 1000, 14 }, new object[] { 4, 9999, 16 } },
                },
                new TableFile.Table
                {
                    Name = "VARIABLE_INTEGER", ID = 1, Columns = new[] { "n_ID", "s_NAME", "n_VALUE_VARIABLE" },
                    Rows = new[] { new object[] { 1, "EnergyPointMax", 8 } },
                });
        }

        [Fact]
        public void ActorRecoversEnergyByTheTableAndItsCountdown()
        {
            LoadPlayerTables();
            // At one point per 5 minutes, 23 minutes recover 4 points, so 2 becomes 6. The next
            // point is due at 25 minutes, about 120 seconds away.
            Actor actor = new Actor { EnergyPoint = 2, LastUpdateEPTime = DateTime.Now.AddMinutes(-23) };
            // RecoveryEnergyTime is not in the table: the default of 5 minutes is used.
            Assert.Equal(6, actor.GetRealEnergyPoint());
            TimeSpan left = actor.GetEnergyPointCountdown(DateTime.Now);
            Assert.InRange(left.TotalSeconds, 110, 121);
            // Added EP takes in what has recovered: that is not counted again, and the period under way goes on.
            Assert.Equal(7, actor.AddEnergyPoint(1));
            Assert.Equal(7, actor.GetRealEnergyPoint());
            Assert.InRange(actor.GetEnergyPointCountdown(DateTime.Now).TotalSeconds, 110, 121);

            // A day's recovery is far more than the level-1 cap of 10, so the value stops there
            // and no countdown remains.
            actor.LastUpdateEPTime = DateTime.Now.AddDays(-1);
            Assert.Equal(10, actor.GetRealEnergyPoint());
            Assert.Equal(TimeSpan.Zero, actor.GetEnergyPointCountdown(DateTime.Now));
            Assert.Equal(7, actor.DecrementEnergyPoint(3));

            // Level 9 has no PLAYER_LV row, so GetRealEnergyPoint throws.
            actor.Level = 9;
            Assert.Throws<Exception>(() => actor.GetRealEnergyPoint());
        }

        [Fact]
        public void ActorLevelsUpThroughTheTableAndRefillsEnergy()
        {
            LoadPlayerTables();
            Actor actor = new Actor { EnergyPoint = 1 };
            int levelUps = 0;
            StaticActivityData act;
            // Of the 300 EXP, level 1 takes 100 and level 2 takes 150, which leaves 50 toward
            // level 3's 1000. The callback runs once for each level gained.
            Assert.True(actor.AddExp(300, (a, oldLevel) => { levelUps++; return new StaticActivityData(); }, out act));
            Assert.Equal(3, actor.Level);
            Assert.Equal(50, actor.EXP);
            Assert.Equal(2, levelUps);
            Assert.NotNull(act);
            // Energy ends at 8, the EnergyPointMax value in VARIABLE_INTEGER, not the 1 it started
            // with.
            Assert.Equal(8, actor.EnergyPoint);

            Assert.False(actor.AddExp(0, null, out act));
            // Level 3 uses 1000 of the 5000. Level 4 is the last row, so the remaining EXP is
            // dropped and further EXP returns false.
            Assert.True(actor.AddExp(5000, null, out act));
            Assert.Equal(4, actor.Level);
            Assert.Equal(0, actor.EXP);
            Assert.False(actor.AddExp(10, null, out act));

            int max;
            Assert.False(MWKConstData.GetValue<int>("PLAYER_LV", 99, "n_EXP", out max));
            Assert.Equal(5, MWKConstData.GetIntVariable("RecoveryEnergyTime", 5));
        }

        [Fact]
        public void ActorCopiesItsBalancesToAnother()
        {
            Actor copy = new Actor { Gold = 1, Gem = 1 };
            new Actor { Gold = 500, Gem = 7 }.CopyTo(copy);
            Assert.Equal(500, copy.Gold);
            Assert.Equal(7, copy.Gem);
        }

        static ActivityTimeRecord AllDay(int openCount)
        {
            // Opens at midnight for the whole 1440-minute day, with no cooldown.
            return new ActivityTimeRecord { s_OPEN_TIME = "0000", n_END_MINUTE = 1440, n_COOLDOWN_MINUTE = 0, n_OPEN_COUNT = openCount };
        }

        [Fact]
        public void ActivityOpensInsideItsWindowAndMovesToTheNext()
        {
            Activity today = new BossGameActivity(ActivityType.BossGame, AllDay(3));
            Assert.Equal(DateTime.Today, today.StartTime);
            Assert.True(today.CheckActivity());
            today.OnStart();
            today.OnEnd();
            Assert.Equal(DateTime.Today.AddDays(1), today.StartTime);
            Assert.False(today.CheckActivity());

            // With the third argument true, the first start is tomorrow, so the activity is closed
            // today.
            Activity passed = new BossGameActivity(ActivityType.BossGame, AllDay(3), true);
            Assert.Equal(DateTime.Today.AddDays(1), passed.StartTime);
            Assert.False(passed.CheckActivity());

            // A day's only opening, running as the activity is made, is kept open; so is one set for today's weekday.
            Assert.True(new BossGameActivity(ActivityType.BossGame, AllDay(1)).CheckActivity());
            ActivityTimeRecord weekly = AllDay(1);
            // n_OPEN_WEEK counts Monday as 1 through Sunday as 7, while DayOfWeek puts Sunday at
            // 0, hence the mapping.
            weekly.n_OPEN_WEEK = DateTime.Today.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)DateTime.Today.DayOfWeek;
            Assert.True(new BossGameActivity(ActivityType.BossGame, weekly).CheckActivity());
            today.ForceEnd = true;
            Assert.False(today.CheckActivity());
        }
    }
}
