using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>The pickups a level brings down the role's way: taken, each counts on the HUD.</summary>
    public class RoundPickupJobTests
    {
        const string Hud = "Main Camera/";

        [Fact]
        public void TheFirstLevelsDoubleBonusAndMagnetFallToTheRoleAndCountOnTheHudTheMagnetDoubled()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13711100101", "secret1", "pkUp");
                game.ToSelectFriend();
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");
                game.UntilLong("== screens (scene 1)", 10);

                // After its ducks level 1 drops a double bonus, then a magnet, down the middle onto the role (key M gives
                // back the hearts the ducks take). Each pickup counts 100 on the HUD (g_nGetItemScore), the magnet,
                // taken while the double bonus lasts, 200: the score rises by 300 within two seconds, more than the
                // level's kills and coins bring in that time.
                string round = "";
                var scores = new System.Collections.Generic.List<int>();
                for (int i = 0; i < 45 && (scores.Count < 3 || scores[^1] - scores[^3] < 300); i++)
                {
                    round += game.Send("key M") + game.Send("wait 1");
                    int.TryParse(Label(round, Hud + "m_labelScore"), out int score);
                    scores.Add(score);
                }
                Assert.True(scores.Count >= 3 && scores[^1] - scores[^3] >= 300, round);
                Assert.DoesNotContain("m_labRebirthTimes", round);
                Assert.DoesNotContain("Exception", round);
            }
        }
    }
}
