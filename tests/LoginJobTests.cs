/*
 * Plays one full sign-up through the UI: registering, being refused for mismatched passwords, then
 * logging in and reaching the main menu showing the new actor's name and starting coins.
 */
using Xunit;

namespace Tests
{
    public class LoginJobTests
    {
        [Fact]
        public void RegisterWithTheCodeThenLogInReachesTheMainMenuWithTheNewActor()
        {
            using (GameSession game = new GameSession())
            {
                Assert.Contains("screen UIManage/m_UISimpleLogin", game.Screen);
                game.Send("click UIManage/m_UISimpleLogin/registerButton");
                game.Send("type UIManage/m_UIUserRigister/m_uiLabels[0] 13900000001");
                game.Send("click UIManage/m_UIUserRigister/m_btnsendConfirmNum");
                game.Send("type UIManage/m_UIUserRigister/m_uiLabels[1] secret123");
                game.Send("type UIManage/m_UIUserRigister/m_uiLabels[2] secret124");
                game.Send("type UIManage/m_UIUserRigister/m_uiLabels[3] Tester");
                // The confirmation code is worked out from the phone number by GameSession.Code,
                // so the test does not need to read it from the screen.
                game.Send("type UIManage/m_UIUserRigister/m_uiLabels[4] " + GameSession.Code("13900000001"));
                // Fields 1 and 2 hold different passwords here, so the register click must be
                // refused on the client: no CreateAccount request is sent and the register screen
                // stays open.
                string mismatch = game.Send("click UIManage/m_UIUserRigister/m_btnRegisterUser");
                Assert.DoesNotContain("req(CreateAccount)", mismatch);
                Assert.Contains("screen UIManage/m_UIUserRigister", mismatch);
                game.Send("type UIManage/m_UIUserRigister/m_uiLabels[2] secret123");
                string back = game.Send("click UIManage/m_UIUserRigister/m_btnRegisterUser");
                // A successful registration goes back to the login screen with the new account
                // number already in its input, which is why the next click can log in straight
                // away.
                Assert.Contains("accounInput/label: 13900000001", back);

                game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                // The first login of the day shows last week's ranking before the main menu.
                Assert.Contains("screen UIManage/m_UIRanklistLastWeek", game.Until("screen UIManage/m_UIRanklistLastWeek"));
                string menu = game.Send("click UIManage/m_UIRanklistLastWeek/m_okbtn");
                Assert.Contains("screen UIManage/m_UIMainGame", menu);
                Assert.Contains("m_labName: Tester", menu);
                Assert.Contains("coinLabel: 1000", menu);
            }
        }
    }
}
