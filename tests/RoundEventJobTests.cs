using System.Text.RegularExpressions;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>The round's events (HeadType 10 of a level's production): the gold duck and the hastily-rods mini-game.</summary>
    public class RoundEventJobTests
    {
        const string Hud = "Main Camera/";
        const string Countdown = Hud + "mUIEventManage/mObjCache/mLabEvnetTime: ";

        static int Number(string screens, string label) => int.Parse(Label(screens, Hud + label));

        [Fact]
        public void AfterLevelOnesDucksTheGoldDuckAndTheHastilyRodsComeInTheirSceneAndHandBackToTheLevelThenTheRoundIsScored()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13722200011", "secret1", "evRnd");
                game.ToSelectFriend();
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");

                // After level 1's ducks the gold duck comes in the event scene (key M keeps the role's hearts): its 30 s
                // countdown shows while the role's fire hits the circle on its head.
                string round = "";
                for (int i = 0; i < 40 && !game.Screen.Contains(Countdown); i++) round += game.Send("key M") + game.Send("wait 2");
                Assert.Matches(Countdown + "00:(2\\d|30)", round);
                int score = Number(round, "m_labelScore");
                // It dies before it escapes: its MONSTER_SETTING row (11401) adds 500, and the countdown goes.
                string duck = game.Screen;
                for (int i = 0; i < 20 && game.Screen.Contains(Countdown); i++) duck += game.Send("key M") + game.Send("wait 1");
                Assert.DoesNotContain(Countdown, game.Screen);
                Assert.InRange(Number(duck, "m_labelScore"), score + 500, int.MaxValue);

                // Then the hastily-rods stage scrolls down over the role, which takes the coins of the pool that
                // HASTILY_RODS row 1 picked; past its red line the level goes on: its boss, then level 2.
                int coins = Number(duck, "m_labelCoin");
                string rods = "";
                for (int i = 0; i < 40 && !game.Screen.Contains("第2关"); i++) rods += game.Send("key M") + game.Send("wait 2");
                Assert.Matches(Regex.Escape(Hud + "m_labelCoin: ") + "(\\d{3,})", rods);
                Assert.InRange(Number(rods, "m_labelCoin"), coins + 100, int.MaxValue);
                Shows(Hud + "m_sm/m_labSceneNums[0]: 第2关", rods);

                // Without key M the role falls; the round is scored with the boss killed and the result shows it.
                string end = game.UntilLong("m_labRebirthTimes: 3", 60) + game.UntilLong("screen UIManage/m_UIGameResult", 30);
                Match sent = Regex.Match(end, "req\\(CalculateScore\\)=\\{\"sc\":(\\d+),[^\\n]*\"kbc\":1,");
                Assert.True(sent.Success, end);
                Assert.InRange(int.Parse(sent.Groups[1].Value), Number(rods, "m_labelScore"), int.MaxValue);
                Shows("scoreLab: " + sent.Groups[1].Value, game.UntilLong("scoreLab: " + sent.Groups[1].Value, 10));
                Assert.DoesNotContain("Exception", round + duck + rods + end);
            }
        }
    }
}
