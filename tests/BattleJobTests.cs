using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Dravalix.MWKShareLib;
using GameFramework;
using JsonFx.Json;
using UtilityLib;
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

        /// <summary>Makes two registered actors friends in the server's state (the friends job, in SocialJobTests, makes them through the game).</summary>
        static void MakeFriends(string mobile1, string mobile2)
        {
            GameServer.World.Running.Change(mobile1, one => GameServer.World.Running.Change(mobile2, two =>
            {
                one.Friends.Add(two.Actor.PID);
                two.Friends.Add(one.Actor.PID);
            }));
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
                string paired = a.Until("friendNameLabel: btRndB");
                Shows(DoubleScreen + "friendNameLabel: btRndB", paired);
                (string one, string two) = PlayTogether(a, b);
                Assert.Matches(DoubleScreen + "prepareTime: Starting in [1-4] s", paired + one);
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
        public void AFriendRefusesAnInvitationThenAcceptsTheNextButLeavesBeforeTheStart()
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
                // The partner leaves before the round starts: the player loads it and starts alone.
                b.Dispose();
                Shows("req(BattlePlayGame)", a.Until("screens (scene 1)"));
                string start = a.Until("\"_r\":373");
                Assert.Matches("Action_S2C_ReadyGoResult\\)=\\{\"_q\":-1", start);
                Assert.DoesNotContain("\"fl\":true", start);
            }
        }

        [Fact]
        public void APlayerWithTooLittleEPIsKeptOutOfTheTwoPlayerLobby()
        {
            const string mobile = "13999900301";
            using (GameSession a = new GameSession())
            {
                string menu = a.RegisterAndLogIn(mobile, Pw, "btEpA");
                // Two two-player rounds started from another device of the account spend four of the five EP.
                string token = Regex.Matches(menu, "\"_t\":\"([0-9a-f]+)\"")[^1].Groups[1].Value;
                for (int i = 0; i < 2; i++)
                    Assert.Contains("\"_r\":100", GameServer.Program.Answer("BattlePlayGame", false, StringBoxer.Box(JsonWriter.Serialize(new BattlePlayGameCommand { Token = token }))));
            }
            using (GameSession a = new GameSession())
            {
                Shows("EPLabel: 1", a.LogIn(mobile, Pw));
                string refused = a.Send("click UIManage/m_UIMainGame/m_btnEnterDoubleGame");
                Shows("normalContentLab: 您的奶瓶不足，无法进入双人合作大厅!", refused);
                Assert.DoesNotContain("req(GetBattleServerInfo)", refused);
            }
        }
    }
}

namespace Tests
{
    /// <summary>The rules the battle jobs rest on: the dispatch of the action server's pushes, the socket's reconnect and resend, EP spending.</summary>
    public class BattleRulesTests
    {
        static readonly object once = new object();
        static bool initialized;

        /// <summary>The game's server service in this process, as UIManage starts it, with an actor signed in.</summary>
        static void Start()
        {
            lock (once)
            {
                if (initialized) return;
                initialized = true;
                Singleton<ServerService>.Instance.Initialize();
                Singleton<ServerService>.Instance.SetConnectionSetting(ServerType.ActionServer, null);
                // As the login does (the device's saves are left alone).
                GameData.Instance.saveLocalDataManager = new NoSaves();
                GameData.Instance.ActorData = new Actor { PID = 4242, Name = "btRule" };
            }
        }

        sealed class NoSaves : ISaveLocalDataManager
        {
            public void SaveLoginTime(Actor actor, DateTime dateTime) { }
            public DateTime ReadLoginTime(Actor actor) => DateTime.MinValue;
            public void SaveMailStatus(Actor actor, Dictionary<string, MailStatusData> mailStatus) { }
            public Dictionary<string, MailStatusData> ReadMailStatus(Actor actor) => new Dictionary<string, MailStatusData>();
            public void SaveLoginAccount(string account) { }
            public string ReadLoginAccount() => null;
            public void SaveLoginPassword(string password) { }
            public string ReadLoginPassword() => null;
        }

        static ServerResultData Push(MWKUserResult result, MWKResultValue code)
        {
            result.ResultValue = (int)code;
            result.CommandSeq = -1;
            return new ServerResultData { result = result };
        }

        [Fact]
        public void PushesWithoutARequesterAreDispatchedByTheirResultCode()
        {
            Start();
            lock (once)
            {
                GameData data = GameData.Instance;
                data.InviteBattleMessageList.Clear();
                Push(new Action_SendInviteBattleToTargetResult { InvitePID = 77, InviteName = "btHost" }, MWKResultValue.P2P_INVITE).Send();
                Assert.Equal("btHost", Assert.Single(data.InviteBattleMessageList).InviteName);
                Assert.Equal(77, data.InviteBattleMessageList[0].InvitePID);

                // The start: the round's total time is the server's; a partner gone offline is dropped.
                data.BattleFriend = new FriendData { PID = 78 };
                data.bIsReadyGo = false;
                Push(new Action_S2C_ReadyGoResult { isBattleFriendOnline = true, TotalGameTime = 120 }, MWKResultValue.P2P_S2C_ON_READY_GO).Send();
                Assert.True(data.bIsReadyGo);
                Assert.Equal(120f, MainManage.g_fGameTotalPlayTime);
                Assert.Equal(78, data.BattleFriend.PID);
                Push(new Action_S2C_ReadyGoResult { isBattleFriendOnline = false, TotalGameTime = 90 }, MWKResultValue.P2P_S2C_ON_READY_GO).Send();
                Assert.Null(data.BattleFriend);

                // Without a partner on the field the partner's HP and game over change nothing.
                Push(new Action_S2C_AttackPlayerResult { PlayerPID = 78, PlayerHP = 2 }, MWKResultValue.P2P_S2C_ATTACK_PLAYER).Send();
                Push(new Action_PlayerGameOverResult { GameOverPlayerPID = 78 }, MWKResultValue.P2P_ON_PLAYER_GAME_OVER).Send();
                // A code with no reaction is dropped; a reply goes to its requester, not to the reactions.
                Push(new MWKUserResult(), MWKResultValue.Common_Success).Send();
                UtilityLib.Result replied = null;
                ServerResultData reply = Push(new Action_SendInviteBattleToTargetResult { InvitePID = 79 }, MWKResultValue.P2P_INVITE);
                reply.serverCallback = r => replied = r.result;
                reply.Send();
                Assert.Same(reply.result, replied);
                Assert.Single(data.InviteBattleMessageList);
            }
        }

        /// <summary>A stand-in action server that answers every command with success and its sequence, and notes what it got.</summary>
        sealed class EchoServer : IDisposable
        {
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Got = new List<string>();
            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            public EchoServer()
            {
                listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            TcpClient client = listener.AcceptTcpClient();
                            new Thread(() => Serve(client)) { IsBackground = true }.Start();
                        }
                    }
                    catch (SocketException) { }
                }) { IsBackground = true }.Start();
            }

            void Serve(TcpClient client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    while (true)
                    {
                        string name = Encoding.UTF8.GetString(Read(stream));
                        MWKUserCommand command = (MWKUserCommand)JsonReader.Deserialize(StringBoxer.Unbox(Read(stream)), typeof(MWKUserCommand).Assembly.GetType("Dravalix.MWKShareLib." + name));
                        lock (Got) Got.Add(name + "#" + command.CommandSeq);
                        string resultName = name.Replace("Command", "Result");
                        MWKUserResult result = (MWKUserResult)Activator.CreateInstance(typeof(MWKUserCommand).Assembly.GetType("Dravalix.MWKShareLib." + resultName) ?? typeof(MWKUserResult));
                        result.ResultValue = (int)MWKResultValue.Common_Success;
                        result.CommandSeq = command.CommandSeq;
                        Write(stream, Encoding.UTF8.GetBytes(result.GetType().Name));
                        Write(stream, StringBoxer.Box(JsonWriter.Serialize(result)));
                    }
                }
                catch (Exception) { client.Close(); }
            }

            static byte[] Read(Stream stream)
            {
                byte[] length = new byte[4];
                stream.ReadExactly(length, 0, 4);
                byte[] data = new byte[(length[0] << 24) | (length[1] << 16) | (length[2] << 8) | length[3]];
                stream.ReadExactly(data, 0, data.Length);
                return data;
            }

            static void Write(Stream stream, byte[] data)
            {
                stream.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length }, 0, 4);
                stream.Write(data, 0, data.Length);
            }

            public void Dispose() => listener.Stop();
        }

        /// <summary>Runs frames of the server service (its events, then the engine's frame with its coroutines) until done, at most 20 s.</summary>
        static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 400 && !done(); i++)
            {
                EventService.Instance.update();
                UnityEngine.Internal.Engine.Frame(0.05f);
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void ADroppedSocketReconnectsSignsInAgainAndResendsTheCommandOrGivesUpAfterFiveTries()
        {
            Start();
            lock (once)
            {
                ServerService service = Singleton<ServerService>.Instance;
                using (EchoServer server = new EchoServer())
                {
                    service.SetActioniServerConnectInfo("127.0.0.1", server.Port);
                    service.ConnectToActionServer("127.0.0.1", server.Port);
                    ServerResultData first = null;
                    BaseServerWork<BattleServerWork>.Instance.CheerUp(5, r => first = r);
                    Pump(() => first != null);
                    Assert.True(first.isResultSuccess);

                    // The D key: the socket drops; the next command reconnects, signs in and is sent again.
                    service.DisConnectToActionServer();
                    ServerResultData resent = null;
                    BaseServerWork<BattleServerWork>.Instance.CheerUp(6, r => resent = r);
                    Pump(() => resent != null);
                    Assert.True(resent.isResultSuccess);
                    int seq = ((MWKUserCommand)resent.command).CommandSeq;
                    lock (server.Got)
                        Assert.Equal(new[] { "Action_CheerUpCommand#" + (seq - 1), "Action_ActorLoginCommand#" + (seq + 1), "Action_CheerUpCommand#" + seq }, server.Got.GetRange(server.Got.Count - 3, 3));
                    Assert.Equal(0, service.ReConnectCount);
                    service.DisConnectToActionServer();
                }

                // With the server gone each sign-in fails too: after five tries the command gets its error.
                ServerResultData failed = null;
                BaseServerWork<BattleServerWork>.Instance.CheerUp(7, r => failed = r);
                Pump(() => failed != null);
                Assert.Equal(ServerConnectError.NO_NETWORK, failed.serverConnectError);
                Assert.False(failed.isResultSuccess);
                Assert.Equal(0, service.ReConnectCount);
            }
        }

        [Fact]
        public void SpendingEPKeepsThePartOfTheRecoveryPeriodAlreadyGone()
        {
            string spk = Path.Combine(Path.GetTempPath(), "mwk-battle-ep-" + Guid.NewGuid().ToString("N") + ".spk");
            GameServer.SpkWriter.Write(Path.Combine(GameSession.Repo, "data", "tables"), spk);
            lock (once)
            {
                ConstData.Instance.Clear();
                ConstData.Instance.Load(spk);
                File.Delete(spk);
                int period = MWKConstData.GetIntVariable("RecoveryEnergyTime", 5);
                // Full for long: what is left is paid from and recovery starts now.
                Actor full = new Actor { Level = 1, EnergyPoint = 1, LastUpdateEPTime = DateTime.Now.AddDays(-1) };
                short left = full.DecrementEnergyPoint(1);
                Assert.Equal(left, full.GetRealEnergyPoint());
                Assert.InRange(full.GetEnergyPointCountdown(DateTime.Now).TotalSeconds, period * 60 - 2, period * 60);
                // Two minutes into a period: the point it was counting to still comes after the rest of it.
                Actor counting = new Actor { Level = 1, EnergyPoint = 1, LastUpdateEPTime = DateTime.Now.AddMinutes(-period - 2) };
                Assert.Equal(0, counting.DecrementEnergyPoint(2));
                Assert.Equal(0, counting.GetRealEnergyPoint());
                Assert.InRange(counting.GetEnergyPointCountdown(DateTime.Now).TotalSeconds, (period - 2) * 60 - 2, (period - 2) * 60 + 1);
            }
        }
    }
}
