using System;
using System.Collections;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    public sealed partial class GameSession
    {
        /// <summary>Logs in the account on the login screen (typed, as on a new device) to the main menu, past last week's ranking if the day shows it.</summary>
        public string LogIn(string mobile, string password)
        {
            Send("type UIManage/m_UISimpleLogin/accounInput " + mobile);
            Send("type UIManage/m_UISimpleLogin/passwordInput " + password);
            string screens = Send("click UIManage/m_UISimpleLogin/accounLoginButton");
            for (int i = 0; i < 20 && !Screen.Contains("m_UIRanklistLastWeek/m_okbtn") && !screens.Contains("res(GetActorData)"); i++) screens += Send("wait 1");
            if (Screen.Contains("m_UIRanklistLastWeek/m_okbtn")) Send("click UIManage/m_UIRanklistLastWeek/m_okbtn");
            return Until("res(GetActorData)");
        }

        /// <summary>Opens the two-player screen from the main menu and waits until it is in the battle lobby.</summary>
        public string EnterBattleLobby()
        {
            string screens = Send("click UIManage/m_UIMainGame/m_btnEnterDoubleGame");
            return screens + Until("res(Dravalix.MWKShareLib.Action_EnterBattleLobbyResult)");
        }

        /// <summary>Runs what two players do at the same time, each on a thread of its own.</summary>
        public static void Both(Action one, Action two) => Task.WaitAll(Task.Run(one), Task.Run(two));
    }

    public class BattleJobTests
    {
        const string Pw = "secret1";
        const string DoubleScreen = "UIManage/m_UIDoublePlay/";

        /// <summary>
        /// Makes two registered actors friends in the server's state. Test-only: the friend commands (InviteFriend,
        /// ConfirmFriend) are not in the server stand-in of this branch, so the game's own way is not open yet.
        /// </summary>
        static void MakeFriends(string mobile1, string mobile2)
        {
            object world = typeof(GameServer.Program).GetField("world", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (((GameServer.World)world).Lock)
            {
                IDictionary accounts = (IDictionary)typeof(GameServer.World).GetField("accounts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(world);
                GameServer.Account one = (GameServer.Account)accounts[mobile1], two = (GameServer.Account)accounts[mobile2];
                one.Friends.Add(two.Actor.PID);
                two.Friends.Add(one.Actor.PID);
            }
        }

        /// <summary>Waits out the pair's countdown: both start the round (BattlePlayGame) and load it; returns what each printed.</summary>
        static (string, string) PlayTogether(GameSession a, GameSession b)
        {
            string one = null, two = null;
            Both(() => one = a.Until("screens (scene 1)"), () => two = b.Until("screens (scene 1)"));
            return (one, two);
        }

        [Fact]
        public void TwoPlayersLeaveTheLobbyThenPairAtRandomAndStartARoundTogether()
        {
            using (GameSession a = new GameSession())
            using (GameSession b = new GameSession())
            {
                Both(() => a.RegisterAndLogIn("13999900101", Pw, "btRndA"), () => b.RegisterAndLogIn("13999900102", Pw, "btRndB"));
                string lobby = a.EnterBattleLobby();
                Shows("req(GetBattleServerInfo)", lobby);
                Shows("req(Action_ActorLogin)", lobby);
                Shows(DoubleScreen + "playerNameLabel: btRndA", lobby);
                // Leaving the lobby closes the window; the server lets the player go.
                string left = a.Send("click " + DoubleScreen + "returnButton");
                Shows("req(Action_LeaveBattle)", left);
                Assert.DoesNotContain("screen UIManage/m_UIDoublePlay", a.Until("res(Dravalix.MWKShareLib.Action_LeaveBattleResult)"));

                a.EnterBattleLobby();
                Shows(DoubleScreen + "messageLabel: Waiting for the other player...", a.Send("click " + DoubleScreen + "randomButton"));
                b.EnterBattleLobby();
                b.Send("click " + DoubleScreen + "randomButton");
                // Each sees the other as partner, then both pay the two-player EP and load the round.
                Shows(DoubleScreen + "friendNameLabel: btRndA", b.Until("friendNameLabel: btRndA"));
                Shows(DoubleScreen + "friendNameLabel: btRndB", a.Until("friendNameLabel: btRndB"));
                (string one, string two) = PlayTogether(a, b);
                Assert.Matches("req\\(BattlePlayGame\\)=\\{\"up\":\\d+", one);
                Assert.Matches("res\\(BattlePlayGame\\)=\\{\"ad\":\\{[^}]*\"ep\":3", one);
                Shows("\"n\":\"btRndA\"", two);
                // Both loaded: the server starts them together, each told the partner is there.
                Both(() => one = a.Until("\"_r\":373"), () => two = b.Until("\"_r\":373"));
                Shows("\"fl\":true", one);
                Shows("\"fl\":true", two);
            }
        }

        [Fact]
        public void AFriendRefusesAnInvitationThenAcceptsTheNext()
        {
            using (GameSession a = new GameSession())
            using (GameSession b = new GameSession())
            {
                Both(() => a.Register("13999900201", Pw, "btInvA"), () => b.Register("13999900202", Pw, "btInvB"));
                MakeFriends("13999900201", "13999900202");
                Both(() => { a.LogIn("13999900201", Pw); a.EnterBattleLobby(); }, () => { b.LogIn("13999900202", Pw); b.EnterBattleLobby(); });

                // The friends free to play: the other one, in the lobby.
                string friends = a.Send("click " + DoubleScreen + "friendButton");
                friends += a.Until("friendList/grid/itemPrefab000/nameLabel");
                Shows(DoubleScreen + "friendList/grid/itemPrefab000/nameLabel: btInvB", friends);
                Shows(DoubleScreen + "messageLabel: Waiting for the other player...", a.Send("click " + DoubleScreen + "friendList/grid/itemPrefab000"));

                b.Until(DoubleScreen + "doublePlayMessageGroup");
                string invites = b.Send("click " + DoubleScreen + "doublePlayMessageGroup");
                Shows("mUIDoublelayBattleInviteList/inviteList/grid/itemPrefab000/nameLabel: btInvA", invites);
                b.Send("click UIManage/mUIDoublelayBattleInviteList/inviteList/grid/itemPrefab000/cancelButton");
                Shows("normalContentLab: Your invitation was declined.", a.Until("declined"));
                a.Send("click MessageBoxManager(Clone)/confirmButton");

                a.Send("click " + DoubleScreen + "friendButton");
                a.Send("click " + DoubleScreen + "friendList/grid/itemPrefab000");
                b.Until(DoubleScreen + "doublePlayMessageGroup");
                b.Send("click " + DoubleScreen + "doublePlayMessageGroup");
                b.Send("click UIManage/mUIDoublelayBattleInviteList/inviteList/grid/itemPrefab000/confirmButton");
                Shows(DoubleScreen + "friendNameLabel: btInvA", b.Until("friendNameLabel: btInvA"));
                Shows(DoubleScreen + "friendNameLabel: btInvB", a.Until("friendNameLabel: btInvB"));
                (string one, string two) = PlayTogether(a, b);
                Shows("req(BattlePlayGame)", one);
                Shows("req(BattlePlayGame)", two);
            }
        }

        /// <summary>Both enter the lobby and pair at random; the game starts for both (EP paid) and they load the round.</summary>
        static (string, string) PairAtRandom(GameSession a, GameSession b)
        {
            a.EnterBattleLobby();
            a.Send("click " + DoubleScreen + "randomButton");
            b.EnterBattleLobby();
            b.Send("click " + DoubleScreen + "randomButton");
            return PlayTogether(a, b);
        }

        [Fact]
        public void APlayerWithTooLittleEPIsKeptOutOfTheTwoPlayerLobby()
        {
            const string one = "13999900301", two = "13999900302";
            GameSession a = new GameSession(), b = new GameSession();
            try
            {
                // Two rounds together spend four of the five EP.
                Both(() => a.RegisterAndLogIn(one, Pw, "btEpA"), () => b.RegisterAndLogIn(two, Pw, "btEpB"));
                PairAtRandom(a, b);
                a.Dispose(); b.Dispose();
                a = new GameSession(); b = new GameSession();
                Both(() => a.LogIn(one, Pw), () => b.LogIn(two, Pw));
                Assert.Matches("res\\(BattlePlayGame\\)=\\{\"ad\":\\{[^}]*\"ep\":1", PairAtRandom(a, b).Item1);
                a.Dispose();

                a = new GameSession();
                a.LogIn(one, Pw);
                string refused = a.Send("click UIManage/m_UIMainGame/m_btnEnterDoubleGame");
                Shows("normalContentLab: 您的奶瓶不足，无法进入双人合作大厅!", refused);
                Assert.DoesNotContain("req(GetBattleServerInfo)", refused);
            }
            finally { a.Dispose(); b.Dispose(); }
        }
    }
}
