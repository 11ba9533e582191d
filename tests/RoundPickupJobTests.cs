using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>The pickups a level brings down the role's way: taken, each counts on the HUD.</summary>
    public class RoundPickupJobTests
    {
        const string Hud = "Main Camera/";

        [Fact]
        public void TheFirstLevelsPickupsFallToTheRoleAndEachTakenAddsItsItemScoreDoubledWhileTheDoubleBonusLasts()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13711100101", "secret1", "pkUp");
                game.ToSelectFriend();
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");
                game.UntilLong("== screens (scene 1)", 10);

                // Level 1 drops a heart, double fire, double bonus, max level, a shield, a magnet and fast 150 down the
                // middle onto the role (key M gives back the hearts the ducks take). Each pickup counts 100
                // (g_nGetItemScore); the four taken while the double bonus lasts count 200: 1100, where the level's
                // ducks and coins alone make a few hundred.
                string round = "";
                int score = 0;
                for (int i = 0; i < 20 && score < 1100; i++)
                {
                    round += game.Send("key M") + game.Send("wait 2");
                    int.TryParse(Label(round, Hud + "m_labelScore"), out score);
                }
                Assert.True(score >= 1100, round);
                Assert.DoesNotContain("m_labRebirthTimes", round);
                Assert.DoesNotContain("Exception", round);
            }
        }
    }
}
