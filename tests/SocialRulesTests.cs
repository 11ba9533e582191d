using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Tests.TableFile;

namespace Tests
{
    /// <summary>The rules the quest and achievement screens rest on: what the SyncData lists make of the managers' state.</summary>
    public class SocialRulesTests
    {
        static readonly string[] Columns = { "n_ID", "n_NAME", "n_TYPE", "n_NUMBER", "n_EXPLAIN", "n_COUNT", "n_DIAMOND_REWARD" };

        [Fact]
        public void DailyQuestsFillAfterANewLoginAndLaterBatchesOnlyUpdateTheQuestsHeld()
        {
            Load(new Table { Name = "MISSION_SETTING", ID = 45, Columns = Columns, Rows = new[]
            {
                new object[] { 1, 1601, 1, 1, 1621, 3, 2 },
                new object[] { 3, 1603, 3, 3, 1623, 1, 1 },
            } });
            GameData data = SingletonSystem<GameData>.Instance;
            DailyQuestManager quests = SingletonSystem<DailyQuestManager>.Instance;
            data.DailyQuestList = new List<DailyQuestData> { new DailyQuestData { QuestID = 1 } };

            // A new login drops the last actor's quests: the first batch of the next one is taken whole.
            data.ResetData();
            quests.UpdateList(new List<DailyQuestData> { new DailyQuestData { QuestID = 1, Value = 1 }, new DailyQuestData { QuestID = 3 } });
            Assert.Equal(1, quests.GetQuest(1).Value);
            Assert.Equal(DailyQuestData.State.None, quests.GetQuest(3).enState);

            // Later batches replace the quests by ID; one the list does not hold is dropped.
            quests.UpdateList(new List<DailyQuestData> { new DailyQuestData { QuestID = 3, Value = 1, enState = DailyQuestData.State.Ready }, new DailyQuestData { QuestID = 9 } });
            Assert.Equal(DailyQuestData.State.Ready, quests.GetQuest(3).enState);
            Assert.Null(quests.GetQuest(9));
            Assert.Equal(2, data.DailyQuestList.Count);
            // A quest to claim is listed first, and tells the menu there is something new.
            Assert.Equal(new[] { 3, 1 }, quests.sortList.Select(q => q.n_ID));
            Assert.True(quests.hasNew);
        }

        [Fact]
        public void AnAchievementTypeShowsItsHighestOpenStepReadyFirstAndTheStepsBeforeItAsRewarded()
        {
            Load(new Table { Name = "ACHIEVEMENT_SETTING", ID = 46, Columns = Columns, Rows = new[]
            {
                new object[] { 1, 1701, 1, 1, 1721, 10000, 5 },
                new object[] { 2, 1702, 1, 2, 1722, 50000, 10 },
                new object[] { 3, 1703, 1, 3, 1723, 100000, 15 },
            } });
            GameData data = SingletonSystem<GameData>.Instance;
            AchievementManager achievements = SingletonSystem<AchievementManager>.Instance;
            data.AchievementList = null;

            // Step 1 taken, step 2 reached: step 2 is the type's open entry and is shown first, step 1 turns Rewarded.
            achievements.UpdateList(new List<AchievementData>
            {
                new AchievementData { ID = 1, Value = 10000, enState = AchievementData.State.Received },
                new AchievementData { ID = 2, Value = 20000, enState = AchievementData.State.Ready },
            });
            Assert.True(achievements.hasNew);
            Assert.Equal(new[] { 2, 1 }, achievements.sortList.Select(a => a.n_ID));
            Assert.Equal(AchievementData.State.Rewarded, achievements.GetAchievement(1).enState);

            // Claiming step 2 opens step 3; unknown rows are added, so it shows as the open entry in progress.
            achievements.UpdateList(new List<AchievementData>
            {
                new AchievementData { ID = 2, Value = 50000, enState = AchievementData.State.Received },
                new AchievementData { ID = 3, Value = 50000, enState = AchievementData.State.None },
            });
            Assert.False(achievements.hasNew);
            Assert.Equal(3, achievements.sortList.First().n_ID);
            Assert.Equal(AchievementData.State.Rewarded, achievements.GetAchievement(2).enState);
        }

        [Fact]
        public void TheLoginRewardIsTakenOnceADay()
        {
            GameData data = SingletonSystem<GameData>.Instance;
            data.ResetData();
            // No reward record yet (a new actor): the reward can be taken.
            Assert.True(data.HasWeekPriceCanReceive());
            data.ActorDailyRewardData = new Dravalix.MWKShareLib.DailyRewardData { GotCountFromWeek = 1, ReceviedDailyRewardTime = System.DateTime.Now.AddDays(-1) };
            Assert.True(data.HasWeekPriceCanReceive());
            data.ActorDailyRewardData = new Dravalix.MWKShareLib.DailyRewardData { GotCountFromWeek = 2, ReceviedDailyRewardTime = System.DateTime.Now };
            Assert.False(data.HasWeekPriceCanReceive());
        }
    }
}
