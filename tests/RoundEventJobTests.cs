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
        public void InLevelTwoTheGoldDuckAndTheHastilyRodsComeInTheirSceneAndHandBackToTheLevelThenTheRoundIsScored()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13722200011", "secret1", "evRnd");
                game.ToSelectFriend();
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");

                // Key M keeps the role's hearts through level 1 and its boss; level 2 (the infinity table) holds the events.
                string round = "";
                for (int i = 0; i < 45 && !game.Screen.Contains("第2关"); i++) round += game.Send("key M") + game.Send("wait 2");
                Shows(Hud + "m_sm/m_labSceneNums[0]: 第2关", game.Screen);
                int coins = Number(game.Screen, "m_labelCoin");

                // The gold duck comes in the event scene: its 30 s countdown shows while the role's fire hits the circle
                // on its head; it dies before it escapes, its MONSTER_SETTING row (21401) adds 1000, and the countdown goes.
                for (int i = 0; i < 40 && !game.Screen.Contains(Countdown); i++) round += game.Send("key M") + game.Send("wait 2");
                Assert.Matches(Countdown + "00:(2\\d|30)", game.Screen);
                int score = Number(game.Screen, "m_labelScore");
                string duck = game.Screen;
                for (int i = 0; i < 20 && game.Screen.Contains(Countdown); i++) duck += game.Send("key M") + game.Send("wait 1");
                Assert.DoesNotContain(Countdown, game.Screen);
                Assert.InRange(Number(duck, "m_labelScore"), score + 1000, int.MaxValue);

                // The hastily-rods stage (before or after it) scrolls down over the role, which takes the gems and coins
                // of the pool that HASTILY_RODS row 2 picked (gems are worth 10 to 100 coins); past its red line the level
                // goes on.
                string rods = game.Screen;
                for (int i = 0; i < 40 && Number(game.Screen, "m_labelCoin") < coins + 100; i++) rods += game.Send("key M") + game.Send("wait 2");
                Assert.InRange(Number(rods, "m_labelCoin"), coins + 100, int.MaxValue);

                // Without key M the role falls (or the level's boss falls first); the round is scored and the result shows it.
                string end = game.UntilLong("m_labRebirthTimes: 3", 60) + game.UntilLong("screen UIManage/m_UIGameResult", 30);
                Match sent = Regex.Match(end, "req\\(CalculateScore\\)=\\{\"sc\":(\\d+),[^\\n]*\"kbc\":[12],");
                Assert.True(sent.Success, end);
                Assert.InRange(int.Parse(sent.Groups[1].Value), Number(rods, "m_labelScore"), int.MaxValue);
                Shows("scoreLab: " + sent.Groups[1].Value, game.UntilLong("scoreLab: " + sent.Groups[1].Value, 10));
                Assert.DoesNotContain("Exception", round + duck + rods + end);
            }
        }
    }
}
