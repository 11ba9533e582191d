/*
 * Checks the screens between login and play. These cover choosing a nickname for an account that
 * has no actor, the day's first-login patch download and last week's ranking, the main menu's
 * figures against the server's actor data, and the tutorial's first steps. Each test runs its own
 * GameSession, sends input commands and reads the text they return. Shows and Label are
 * GameSession's static helpers, brought in by the static using: one asserts that a line is
 * present, the other reads a control's value from the text.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    public class MenuJobTests
    {
        [Fact]
        public void AnAccountWithoutActorChoosesARandomOrTypedNicknameButNotASensitiveOne()
        {
            using (GameSession game = new GameSession())
            {
                // The first account takes the nickname mjNk1, so the second registration below
                // collides with it.
                game.Register("13922200101", "secret1", "mjNk1");
                // The second account's nickname is taken: it is made without an actor.
                Shows("That nickname is already taken.", game.Register("13922200102", "secret1", "mjNk1"));
                // Dismisses the message box and backs out of the register screen, then logs the
                // second account in by hand from the login screen.
                game.Send("click MessageBoxManager(Clone)/confirmButton");
                game.Send("click UIManage/m_UIUserRigister/m_backbtn");
                game.Send("type UIManage/m_UISimpleLogin/accounInput 13922200102");
                game.Send("type UIManage/m_UISimpleLogin/passwordInput secret1");
                game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                Shows("screen UIManage/m_UIInputNickName", game.Until("screen UIManage/m_UIInputNickName"));

                // The random-name button fills the nickname field, and its value is read back from
                // the returned text.
                string random = Label(game.Send("click UIManage/m_UIInputNickName/m_btnGetNickName"), "UIManage/m_UIInputNickName/m_labUserName");
                // The table's first line is a header and is skipped; the second tab-separated
                // column holds the names that the random pick must come from.
                string[] names = File.ReadAllLines(Path.Combine(GameSession.Repo, "data", "tables", "31_RANDOM_NAME.tsv")).Skip(1).Select(l => l.Split('\t')[1]).ToArray();
                Assert.Contains(random, names);

                // mjGM contains GM, so it is refused both under the field and in a message box,
                // before any CreateActor request is sent.
                game.Send("type UIManage/m_UIInputNickName/m_labUserName mjGM");
                string refused = game.Send("click UIManage/m_UIInputNickName/m_okbtn");
                Shows("m_labUserName: \"GM\" is not allowed. Please choose another.", refused);
                Shows("normalContentLab: \"GM\" is not allowed. Please choose another.", refused);
                Assert.DoesNotContain("req(CreateActor)", refused);

                // The message box is dismissed first, then an allowed name is typed over the
                // refused one.
                game.Send("click MessageBoxManager(Clone)/confirmButton");
                game.Send("type UIManage/m_UIInputNickName/m_labUserName mjNk2");
                string menu = game.Send("click UIManage/m_UIInputNickName/m_okbtn");
                Shows("screen UIManage/m_UIMainGame", menu);
                Shows("m_labName: mjNk2", menu);
            }
        }

        [Fact]
        public void TheDaysFirstLoginDownloadsThePatchAndShowsLastWeeksRankingTheSecondDoesNeither()
        {
            using (GameSession game = new GameSession())
            {
                game.Register("13922200201", "secret1", "mjRank");
                string loading = game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                // The table file is the one changed file: all of it is fetched.
                Match first = Regex.Match(loading, @"m_labprogress: 100%\(\[ff0000\](\d+\.\d\d)M\[-\]/(\d+\.\d\d)M\)");
                Assert.True(first.Success, loading);
                // Group 1 is the megabytes done and group 2 the total. Equal values mean the
                // download reached its full size, and a nonzero total means something was fetched.
                Assert.Equal(first.Groups[2].Value, first.Groups[1].Value);
                Assert.NotEqual("0.00", first.Groups[2].Value);

                // No last week's score: the weekly results are skipped, the ranking holds the actor alone.
                string ranking = game.Until("screen UIManage/m_UIRanklistLastWeek");
                Assert.DoesNotContain("screen UIManage/m_UIResultsThisWeek", ranking);
                Shows("m_prerankItem000/m_labrankNum: 1", ranking);
                Shows("m_prerankItem000/m_labplayerID: mjRank", ranking);
                Shows("m_prerankItem000/m_labPlayerScroe: 0", ranking);
                // The ranking's OK leads on to the main menu, which shows the same actor.
                Shows("m_labplayerID: mjRank", game.Send("click UIManage/m_UIRanklistLastWeek/m_okbtn"));

                game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
                // Logging out brings back the login screen with the account still filled, so the
                // next click logs straight in again.
                game.Send("click UIManage/m_UIGameSetting/m_btnLogout");
                // The local manifest matches the server's: nothing new, a total of 0 (the done count is the last run's).
                string again = game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                Shows("Warning: local", again);
                Assert.Matches(@"m_labprogress: 100%\(\[ff0000\]\d+\.\d\dM\[-\]/0\.00M\)", again);
                // Not the day's first login: on to the lobby (past the intro movie and any notices), no ranking.
                string lobby = game.Until("PlayFullScreenMovie");
                // The intro movie is the marker awaited; no ranking screen may appear in the text
                // gathered up to it.
                Shows("PlayFullScreenMovie: StoryBackground.mp4", lobby);
                Assert.DoesNotContain("m_UIRanklistLastWeek", lobby);
            }
        }

        [Fact]
        public void TheMainMenuShowsWhatTheServerHoldsAndAFullEPHasNoRecoveryTime()
        {
            using (GameSession game = new GameSession())
            {
                // RegisterAndLogIn returns the text up to the main menu, including the server's
                // GetActorData response.
                string menu = game.RegisterAndLogIn("13922200401", "secret1", "mjMenu");
                // Captures everything after the equals sign of the GetActorData response line.
                string actor = Regex.Match(menu, @"res\(GetActorData\)=(.*)").Groups[1].Value;
                // Reads one field from that response. For "n":"mjMenu", key n yields mjMenu. The
                // optional quote lets unquoted numbers match too, and the capture stops at the
                // next comma or quote.
                string Value(string key) => Regex.Match(actor, "\"" + key + "\":\"?([^,\"]*)").Groups[1].Value;
                // Keys n, go, ge and ep must match the name, coin, diamond and EP labels exactly
                // as the server sent them.
                Assert.Equal(Value("n"), Label(menu, "UIManage/m_UIMainGame/m_labName"));
                Assert.Equal(Value("go"), Label(menu, "UIManage/m_UIMainGame/coinLabel"));
                Assert.Equal(Value("ge"), Label(menu, "UIManage/m_UIMainGame/daimondLabel"));
                Assert.Equal(Value("ep"), Label(menu, "UIManage/m_UIMainGame/EPLabel"));
                // A new actor's fixed figures: level 1 shown with two digits, a maximum of 5 EP
                // and 50 friend points.
                Assert.Equal("LV.01", Label(menu, "UIManage/m_UIMainGame/m_labLevel"));
                Assert.Equal("/5", Label(menu, "UIManage/m_UIMainGame/maxEPLabel"));
                Assert.Equal("50", Label(menu, "UIManage/m_UIMainGame/friendPointLabel"));

                // Holding the EP icon shows the recovery time; at the maximum there is none to wait for.
                Shows("epTimeLabel: EP is full", game.Send("press UIManage/m_UIMainGame/epInfoClick"));
            }
        }

        [Fact]
        public void TheTutorialGreetsANewActorAndMovesOnOnlyThroughTheGuidedButton()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13922200501", "secret1", "mjTch");
                // The greeting carries the actor's nickname, so it is awaited by its opening word
                // and then checked in full.
                Shows("m_labContent: Welcome, mjTch! I will show you around.", game.Until("m_labContent: Welcome"));
                // A tap on the tutorial layer moves the first step on to the shooting hint.
                game.Send("click UIManage/m_newTeaching");
                Shows("m_labContent: Tap the screen to shoot at the ducks.", game.Until("m_labContent: Tap"));
                // Step 2 points at the item shop: a tap elsewhere does not move it on.
                Shows("m_labContent: Tap the screen to shoot at the ducks.", game.Send("click UIManage/m_newTeaching"));
                // Only the guided button moves step 2 on: the item shop opens, and the tutorial
                // goes on to the coins step.
                Shows("screen UIManage/m_UIBuyGameItems", game.Send("click UIManage/m_UIMainGame/m_btnItem"));
                Shows("m_labContent: Coins dropped by ducks are yours to keep.", game.Until("m_labContent: Coins"));
            }
        }
    }
}
