using System.Text.RegularExpressions;
using Dravalix.MWKShareLib;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>A single-player round played to its end: the levels' waves, their bosses killed, victory, result and menu.</summary>
    public class RoundEndJobTests
    {
        const string Hud = "Main Camera/";

        [Fact]
        public void ARoundPlayedThroughItsBossesEndsInVictoryAndTheResultLevelUpAndMenuShowIt()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13988810001", "secret1", "bsEnd");
                game.ToSelectFriend();
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");

                // The ducks that reach the role take hearts; the game's M key gives one back, so the player lasts the
                // round. After level 1's waves its boss comes and falls to the role's fire; the coin pool leads to level 2.
                string round = "";
                for (int i = 0; i < 60 && !round.Contains("req(CalculateScore)"); i++)
                    round += game.Send("key M") + game.Send("wait 2");
                Shows(Hud + "m_sm/m_labSceneNums[0]: 第2关", round);
                // Level 2's boss falls too; the level after the last (twice the production tables) ends the round in
                // victory, with no revive offer, and it is scored with the two bosses killed.
                Assert.DoesNotContain("m_labRebirthTimes: 3", round);
                Match sent = Regex.Match(round, "req\\(CalculateScore\\)=\\{\"sc\":(\\d+),\"ex\":(\\d+),\"gd\":(\\d+),\"kbc\":2,");
                Assert.True(sent.Success, round);
                string score = sent.Groups[1].Value;
                int exp = int.Parse(sent.Groups[2].Value), coins = int.Parse(sent.Groups[3].Value);
                // Each boss's BOSS_SETTING row (1010001, 1020001) adds its score: 1000 and 2000.
                Assert.True(int.Parse(score) > 3000, round);
                // At least what the HUD last showed (it counts up once a second, behind a last kill) with PLAYER_LV row 1's
                // f_SCORE_ADD (0.01%) that the result adds: 1 from 5000 on.
                int hud = int.Parse(Label(round, Hud + "m_labelScore"));
                Assert.InRange(int.Parse(score), hud + (int)System.Math.Round(hud * 0.0001), int.MaxValue);

                // PLAYER_LV rows 1 and 2 ask 100 and 200 EXP: the round's EXP (most of it counted by its time, which level
                // 2's events lengthen) makes level 2 or 3 with the rest over.
                Assert.InRange(exp, 100, 599);
                int level = exp < 300 ? 2 : 3;
                string result = game.UntilLong("screen UIManage/m_UILevelUp", 20);
                Shows("UIManage/m_UIGameResult/scoreLab: " + score, result);
                Shows("UIManage/m_UIGameResult/levelLab: LV." + level, result);
                Shows("UIManage/m_UILevelUp/fromLevel: LV.1", result);
                Shows("UIManage/m_UILevelUp/toLevel: LV." + level, result);

                // The score detail lists the totals the round computed.
                game.Send("click UIManage/m_UILevelUp/okButton");
                string detail = game.Send("click UIManage/m_UIGameResult/totalScoreListBtn");
                Shows("UIManage/m_UIGameScoreDetaile/totalScoreLabel: " + score, detail);
                Shows("UIManage/m_UIGameScoreDetaile/totalExpLabel: " + exp, detail);
                Shows("UIManage/m_UIGameScoreDetaile/totalCoinLabel: " + coins, detail);
                game.Send("click UIManage/m_UIGameScoreDetaile/backButton");

                string menu = game.Send("click UIManage/m_UIGameResult/homeBtn");
                Shows("screen UIManage/m_UIMainGame", menu);
                Shows("m_labLevel: LV.0" + level, menu);
                Shows("coinLabel: " + (1000 + coins), menu);
                Shows("EPLabel: 5", menu);
            }
        }

        [Fact]
        public void EXPRaisesTheLevelByEachPlayerLvRowInTurnAndStopsAtTheLastLevel()
        {
            GameSession.ServerOnly();
            // Nothing, or less than nothing, changes nothing.
            Actor actor = new Actor { Level = 1, EXP = 0, EnergyPoint = 2 };
            Assert.False(actor.AddExp(0, null, out StaticActivityData _));
            Assert.False(actor.AddExp(-5, null, out StaticActivityData _));
            Assert.Equal((1, 0, 2), ((int)actor.Level, actor.EXP, (int)actor.EnergyPoint));

            // 350 EXP at level 1: row 1 takes 100, row 2 200, so level 3 with 50 over; each level-up is reported
            // with the level left, and the EP is refilled to EnergyPointMax.
            var left = new System.Collections.Generic.List<short>();
            Assert.True(actor.AddExp(350, (a, old) => { left.Add(old); return null; }, out StaticActivityData _));
            Assert.Equal((3, 50, 5), ((int)actor.Level, actor.EXP, (int)actor.EnergyPoint));
            Assert.Equal(new short[] { 1, 2 }, left);

            // Short of the row's EXP the level stays and the EXP is kept.
            Assert.True(actor.AddExp(249, null, out StaticActivityData _));
            Assert.Equal((3, 299), ((int)actor.Level, actor.EXP));

            // The last row's level (20) keeps no EXP and takes no more.
            actor = new Actor { Level = 19, EXP = 0 };
            Assert.True(actor.AddExp(1950, null, out StaticActivityData _));
            Assert.Equal((20, 0), ((int)actor.Level, actor.EXP));
            Assert.False(actor.AddExp(500, null, out StaticActivityData _));
            Assert.Equal((20, 0), ((int)actor.Level, actor.EXP));
        }
    }
}
