/*
 * Drives a GameSession through text commands ("click", "slide") and checks the screen text each
 * command returns for the settings, logout and help flows. Each test registers and logs in its own
 * account, then asserts on substrings of what Send or Until returns. The session is disposed when
 * its using block ends.
 */
using Xunit;

namespace Tests
{
    public class SettingsJobTests
    {
        /// <summary>
        /// Path prefix of the settings screen, joined to a control name both to address a slider,
        /// checkbox or button in a command and to match that control's line in the returned text.
        /// </summary>
        const string Setting = "UIManage/m_UIGameSetting/";

        /// <summary>
        /// The first visit must show music 0.5, sensitivity 0.2 and the version. Music 0.8,
        /// sensitivity 0.6 and guide off must then survive leaving through back and reopening,
        /// while the untouched sound slider keeps 0.5.
        /// </summary>
        [Fact]
        public void SettingsShowTheFirstRunValuesAndKeepWhatWasChangedWhileTheGuideBoxesStayOnePair()
        {
            using (GameSession game = new GameSession())
            {
                // The next click is sent at once from the main menu, so this test relies on login
                // leaving the session there.
                game.RegisterAndLogIn("13933300011", "secret11", "stSet");
                string first = game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
                Assert.Contains("slider " + Setting + "m_UISliderMusic: 0.5", first);
                Assert.Contains("slider " + Setting + "m_UISliderSensitivity: 0.2", first);
                Assert.Contains("m_versionNumber: 1.0.0", first);
                // Clicking the ticked "guide on" box cannot clear both: it stays ticked.
                string again = game.Send("click " + Setting + "m_checkOpen");
                Assert.Contains("checkbox " + Setting + "m_checkOpen: ticked", again);
                Assert.Contains("checkbox " + Setting + "m_checkClose: clear", again);

                // The slider value goes after the control path as decimal text, and the later
                // check expects it back in the same form, such as 0.8.
                game.Send("slide " + Setting + "m_UISliderMusic 0.8");
                game.Send("slide " + Setting + "m_UISliderSensitivity 0.6");
                // Ticking the "guide off" box clears the "guide on" box, so the pair stays
                // one-of-two. The back button then answers with the main menu screen.
                game.Send("click " + Setting + "m_checkClose");
                Assert.Contains("screen UIManage/m_UIMainGame", game.Send("click " + Setting + "m_backbtn"));
                // Settings is reopened rather than read from the back click's reply, so the checks
                // cover values that were kept and not just shown.
                string kept = game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
                Assert.Contains("slider " + Setting + "m_UISliderMusic: 0.8", kept);
                Assert.Contains("slider " + Setting + "m_UISliderSound: 0.5", kept);
                Assert.Contains("slider " + Setting + "m_UISliderSensitivity: 0.6", kept);
                Assert.Contains("checkbox " + Setting + "m_checkOpen: clear", kept);
                Assert.Contains("checkbox " + Setting + "m_checkClose: ticked", kept);
            }
        }

        /// <summary>
        /// After the guide is turned off and the player logs out from settings, the login screen
        /// keeps the account number. Logging in again passes through the notice screen, and no
        /// story movie plays this time.
        /// </summary>
        [Fact]
        public void LogOutReturnsToTheLoginScreenAndLoggingInAgainShowsTheNoticeWithoutTheStoryOnceTheGuideIsOff()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13933300012", "secret12", "stOut");
                // With the guide on (a new device), the story movie plays on the way to the main menu.
                Assert.Contains("PlayFullScreenMovie: StoryBackground.mp4", game.Screen);
                game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
                game.Send("click " + Setting + "m_checkClose");
                // The reply lists the login screen but not the settings screen, so logout replaces
                // settings rather than stacking on top of it.
                string login = game.Send("click " + Setting + "m_btnLogout");
                Assert.Contains("screen UIManage/m_UISimpleLogin", login);
                Assert.DoesNotContain("screen UIManage/m_UIGameSetting", login);
                Assert.Contains("accounInput/label: 13933300012", login);

                game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                // The notice is read through Until with its screen line as the target, rather than
                // from the login click's own reply.
                string notice = game.Until("screen UIManage/m_UINotice");
                Assert.Contains("m_UINotice/m_labtitle: Welcome", notice);
                Assert.Contains("m_UINotice/m_labnoticeContent: Double coins every weekend!", notice);
                Assert.DoesNotContain("PlayFullScreenMovie", notice);
                // OK after the last notice leads on to the main menu.
                string menu = game.Send("click UIManage/m_UINotice/m_okbtn");
                // The main menu shows the name given at registration, which confirms the same
                // account is back in.
                Assert.Contains("m_labName: stOut", menu);
                Assert.DoesNotContain("screen UIManage/m_UINotice", menu);
            }
        }

        /// <summary>
        /// Help opens on a tab listing two entries. The first entry opens a detail panel with its
        /// title and text, and back closes that panel. Tab 2 lists nothing, and tab 4 holds the
        /// entry missing from the first tab.
        /// </summary>
        [Fact]
        public void HelpListsEachTabsEntriesOpensOneWithItsTextAndShowsNothingForAnEmptyTab()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13933300013", "secret13", "stHlp");
                string main = game.Send("click UIManage/m_UIMainGame/m_btnHelp");
                Assert.Contains("labHelpName: How to play", main);
                Assert.Contains("labHelpName: Roles and pets", main);
                Assert.DoesNotContain("labHelpName: Friends", main);
                // The clone path addresses the first listed entry, and the asserted title shows it
                // is "How to play".
                string bounce = game.Send("click UIManage/m_UIHelp/uiGrid/preHelpItem(Clone)/helpButton");
                Assert.Contains("helpBounce/labHelpTitel: How to play", bounce);
                Assert.Contains("helpBounce/labHelpContent: Tap to shoot. Catch drops for coins and power.", bounce);
                Assert.DoesNotContain("screen UIManage/m_UIHelp/helpBounce", game.Send("click UIManage/m_UIHelp/helpBounce/m_backbtn"));
                // The "operation" tab has no entries: its list is empty.
                Assert.DoesNotContain("labHelpName", game.Send("click UIManage/m_UIHelp/arrButtons[2]"));
                // Tabs are chosen by array index; "Friends" appears only under tab 4, which is why
                // the first list lacked it.
                Assert.Contains("labHelpName: Friends", game.Send("click UIManage/m_UIHelp/arrButtons[4]"));
            }
        }
    }
}
