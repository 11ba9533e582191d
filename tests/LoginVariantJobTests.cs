/*
 * Drives the game client through scripted sessions to check the login paths other than a plain
 * first registration. Each test opens its own GameSession in a using block and sends it click and
 * type commands. It then checks the text that each command returns, or the text that Until gathers
 * until a marker line appears. FirstDeviceLogin is the first step shared by the guest tests and
 * leaves the session on the main menu. The China Mobile test differs only in the name and value
 * pair it hands to the session when the session is built.
 */
using Xunit;

namespace Tests
{
    /// <summary>The other ways in: account and password, the device's guest account, the China Mobile sign-in, binding a guest, a forgotten password.</summary>
    public class LoginVariantJobTests
    {
        /// <summary>
        /// Path prefix of the simple login screen. It ends in a slash so control names can be
        /// appended directly, and TrimEnd('/') turns it back into the screen name that the "screen
        /// ..." lines report.
        /// </summary>
        const string Simple = "UIManage/m_UISimpleLogin/";

        /// <summary>Logs in with the login screen's device button and names the new actor: the main menu shows after it.</summary>
        static string FirstDeviceLogin(GameSession game, string nickname)
        {
            // A device with no actor yet is led on to the nickname screen, so that screen is
            // awaited before anything is typed into it.
            game.Send("click " + Simple + "loginButton");
            Assert.Contains("screen UIManage/m_UIInputNickName", game.Until("screen UIManage/m_UIInputNickName"));
            game.Send("type UIManage/m_UIInputNickName/m_labUserName " + nickname);
            // Returns the text that the OK click reports; callers look in it for the new actor's
            // name label on the main menu.
            return game.Send("click UIManage/m_UIInputNickName/m_okbtn");
        }

        [Fact]
        public void AccountLoginRefusesAWrongPasswordWithTheServersTextThenLogsIn()
        {
            using (GameSession game = new GameSession())
            {
                // Only the password is typed after Register; the account field is left as Register
                // leaves it, so the login that follows uses that account.
                game.Register("13911100001", "secret123", "lvAcc");
                game.Send("type " + Simple + "passwordInput wrong999");
                string refused = game.Send("click " + Simple + "accounLoginButton");
                Assert.Contains("normalContentLab: Wrong account or password.", refused);
                // The refused login stays on the simple login screen rather than moving on.
                Assert.Contains("screen " + Simple.TrimEnd('/'), refused);

                game.Send("type " + Simple + "passwordInput secret123");
                game.Send("click " + Simple + "accounLoginButton");
                // This is the day's first login, so last week's ranking comes before the main
                // menu; its OK button leads on to the menu, whose name label is checked.
                Assert.Contains("screen UIManage/m_UIRanklistLastWeek", game.Until("screen UIManage/m_UIRanklistLastWeek"));
                Assert.Contains("m_labName: lvAcc", game.Send("click UIManage/m_UIRanklistLastWeek/m_okbtn"));
            }
        }

        [Fact]
        public void DeviceLoginMakesAGuestAccountThatTheSameDeviceGetsBack()
        {
            using (GameSession game = new GameSession())
            {
                // FirstDeviceLogin's returned text is the main menu, so the new guest's name must
                // already show there.
                Assert.Contains("m_labName: lvGst", FirstDeviceLogin(game, "lvGst"));
                // A guest may bind its account: the settings offer it.
                Assert.Contains("button UIManage/m_UIGameSetting/m_btnRegister\n", game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting"));

                // Logging out from the settings screen brings back the simple login screen, where
                // the same device button is pressed again.
                game.Send("click UIManage/m_UIGameSetting/m_btnLogout");
                // The same device logs in to the same actor: no nickname asked.
                Assert.Contains("\"n\":\"lvGst\"", game.Send("click " + Simple + "loginButton"));
                // The three-second wait gives the client time in which a nickname screen would
                // have appeared.
                Assert.DoesNotContain("m_UIInputNickName", game.Send("wait 3"));
            }
        }

        [Fact]
        public void ChinaMobileSignInLogsInTheAccountItHandsOver()
        {
            // The session is built with MWK_CMG_ACCOUNT set to lvcmg1. The device button then
            // sends a CMGAccountLogin request carrying that account.
            using (GameSession game = new GameSession(("MWK_CMG_ACCOUNT", "lvcmg1")))
            {
                Assert.Contains("req(CMGAccountLogin)={\"acc\":\"lvcmg1\"", game.Send("click " + Simple + "loginButton"));
                Assert.Contains("screen UIManage/m_UIInputNickName", game.Until("screen UIManage/m_UIInputNickName"));
                // The handed-over account has no actor yet, so it is named like a new guest before
                // the menu shows.
                game.Send("type UIManage/m_UIInputNickName/m_labUserName lvCmg");
                string menu = game.Send("click UIManage/m_UIInputNickName/m_okbtn");
                Assert.Contains("m_labName: lvCmg", menu);
                // The China Mobile account counts as bound: the settings offer no binding.
                Assert.DoesNotContain("button UIManage/m_UIGameSetting/m_btnRegister\n", game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting"));
            }
        }

        [Fact]
        public void BindingAGuestToAPhoneRefusesAWrongCodeThenBinds()
        {
            using (GameSession game = new GameSession())
            {
                FirstDeviceLogin(game, "lvBnd");
                game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
                game.Send("click UIManage/m_UIGameSetting/m_btnRegister");
                // The bind screen's labels are indexed: 0 holds the phone, 1 and 2 the password
                // and its confirmation, and 4 the verification code. Label 3 is not touched here.
                game.Send("type UIManage/m_UIBindRegister/m_uiLabels[0] 13911100004");
                // Requests a code for this phone; GameSession.Code then reads back the code that
                // was issued for that number.
                game.Send("click UIManage/m_UIBindRegister/m_btnsendConfirmNum");
                game.Send("type UIManage/m_UIBindRegister/m_uiLabels[1] secret123");
                game.Send("type UIManage/m_UIBindRegister/m_uiLabels[2] secret123");
                string code = GameSession.Code("13911100004");
                // Any code other than the real one is wrong. 222222 is typed if the real code
                // happens to be 111111, and 111111 otherwise, so the first attempt always fails.
                game.Send("type UIManage/m_UIBindRegister/m_uiLabels[4] " + (code == "111111" ? "222222" : "111111"));
                string refused = game.Send("click UIManage/m_UIBindRegister/m_btnRegisterUser");
                Assert.Contains("m_uiLabels[4]: The verification code is wrong.", refused);
                // The wrong code is reported under the code field, and the bind screen stays open
                // for another try.
                Assert.Contains("screen UIManage/m_UIBindRegister", refused);

                game.Send("type UIManage/m_UIBindRegister/m_uiLabels[4] " + code);
                string bound = game.Send("click UIManage/m_UIBindRegister/m_btnRegisterUser");
                // After binding, the settings screen comes back without its register button. The
                // trailing newline keeps the match to that button's own line.
                Assert.Contains("screen UIManage/m_UIGameSetting", bound);
                Assert.DoesNotContain("button UIManage/m_UIGameSetting/m_btnRegister\n", bound);
            }
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheCodeOnceTheConfirmationMatches()
        {
            using (GameSession game = new GameSession())
            {
                game.Register("13911100005", "secret123", "lvFgt");
                // The forgot-password screen opens with the account already copied from the login
                // screen.
                Assert.Contains("accountInput/label: 13911100005", game.Send("click " + Simple + "forgetPasswordButton"));
                // Requests the code that GameSession.Code reads further on.
                game.Send("click UIManage/m_UIForgetPassword/verificationBtn");
                game.Send("type UIManage/m_UIForgetPassword/passwordInput newpass77");
                // The confirmation differs from the new password by one character, so the first OK
                // must be refused.
                game.Send("type UIManage/m_UIForgetPassword/confirmPasswordInput newpass78");
                game.Send("type UIManage/m_UIForgetPassword/verificationInput " + GameSession.Code("13911100005"));
                string mismatch = game.Send("click UIManage/m_UIForgetPassword/m_okbtn");
                Assert.Contains("confirmPasswordInput/label: 确认密码不符合", mismatch);
                // The mismatch is caught by the client itself: no ResetPassword request goes out.
                Assert.DoesNotContain("req(ResetPassword)", mismatch);

                game.Send("type UIManage/m_UIForgetPassword/confirmPasswordInput newpass77");
                // A matching confirmation with the right code resets the password and returns to
                // the simple login screen.
                Assert.Contains("screen " + Simple.TrimEnd('/'), game.Send("click UIManage/m_UIForgetPassword/m_okbtn"));
                // Only the new password is tried, and it must lead through the ranking to this
                // account's actor.
                game.Send("type " + Simple + "passwordInput newpass77");
                game.Send("click " + Simple + "accounLoginButton");
                Assert.Contains("screen UIManage/m_UIRanklistLastWeek", game.Until("screen UIManage/m_UIRanklistLastWeek"));
                Assert.Contains("m_labName: lvFgt", game.Send("click UIManage/m_UIRanklistLastWeek/m_okbtn"));
            }
        }
    }
}
