using System.Linq;
using System.Text.RegularExpressions;
using Dravalix.MWKShareLib;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>The two-player round played together, from the random pairing to both results (the lobby and pairing jobs are in BattleJobTests).</summary>
    public class BattleRoundJobTests
    {
        const string Pw = "secret1";
        const string Hud = "Main Camera/";
        const string Partner = "m_traBattleFriend/";

        /// <summary>From the login screen: logged in, the guide off (no tutorial in the round), in the battle lobby, waiting for a random partner.</summary>
        static void ToRandomPair(GameSession s, string mobile)
        {
            s.LogIn(mobile, Pw);
            s.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
            s.Send("click UIManage/m_UIGameSetting/m_checkClose");
            s.Send("click UIManage/m_UIGameSetting/m_backbtn");
            s.EnterBattleLobby();
            s.Send("click UIManage/m_UIDoublePlay/randomButton");
        }

        /// <summary>Waits (a second at a time, at most seconds) until the player has printed text; returns all it printed meanwhile.</summary>
        static string Await(GameSession s, string text, int seconds)
        {
            string got = s.Screen;
            for (int i = 0; i < seconds && !got.Contains(text); i++) got += s.Send("wait 1");
            return got;
        }

        /// <summary>The last number the pattern finds; absent: what a field left out of the JSON (its default, 0) stands for.</summary>
        static int Number(string screens, string pattern, bool zeroIfAbsent = false)
        {
            MatchCollection found = Regex.Matches(screens, pattern);
            Assert.True(found.Count > 0 || zeroIfAbsent, "not found: " + pattern);
            return found.Count == 0 ? 0 : int.Parse(found[^1].Groups[1].Value);
        }

        /// <summary>The player's round was scored (BattleCalculateScore) and its result shows that score and coins; gives what the server answered.</summary>
        static string ScoredAndShown(GameSession s, string screens)
        {
            Shows("screen UIManage/m_UIGameResult", screens);
            int score = Number(screens, "req\\(BattleCalculateScore\\)=\\{\"sc\":(\\d+)");
            int coins = Coins(screens);
            // The score counts up on the result screen.
            screens += Await(s, "m_UIGameResult/scoreLab: " + score + "\n", 8);
            Assert.Equal(score.ToString(), Label(screens, "UIManage/m_UIGameResult/scoreLab"));
            Assert.Equal(coins.ToString(), Label(screens, "UIManage/m_UIGameResult/coinLab"));
            string answer = Regex.Matches(screens, "res\\(BattleCalculateScore\\)=(.*)")[^1].Groups[1].Value;
            // The two-player best score is the round's.
            Assert.Contains("\"bhs\":" + score + ",", answer);
            return answer;
        }

        /// <summary>The coins the player's round sends to be added (BattleCalculateScore).</summary>
        static int Coins(string screens) => Number(screens, "req\\(BattleCalculateScore\\)=\\{[^\\n]*\"gd\":(\\d+)", true);

        [Fact]
        public void TwoPlayersPairedAtRandomPlayTheRoundSeeEachOthersCheerBombHitsAndReviveAndBothSeeTheirResult()
        {
            const string mobileA = "13999910101", mobileB = "13999910102";
            using (GameSession a = new GameSession())
            using (GameSession b = new GameSession())
            {
                Both(() => a.Register(mobileA, Pw, "duRndA"), () => b.Register(mobileB, Pw, "duRndB"));
                // One goddess bomb for A (the shop job buys it; set here in the server's state).
                GameServer.World.Running.Change(mobileA, x => x.Items.Add(new Item { ItemID = 2, Count = 1 }));
                string one = null, two = null;
                Both(() => { ToRandomPair(a, mobileA); one = Await(a, "screen m_traBattleFriend", 40); },
                     () => { ToRandomPair(b, mobileB); two = Await(b, "screen m_traBattleFriend", 40); });
                // Each is shown the other beside it.
                Shows(Hud + "m_labFriend: duRndB", one);
                Shows(Hud + "m_labFriend: duRndA", two);

                // B cheers: A sees B's message.
                two += b.Send("click " + Partner + "m_objBattleButton");
                string cheer = Label(two, Partner + "m_traMeMessage/m_labMeMessage");
                Assert.Contains(cheer, new[] { "Go for it!", "Nice shot!", "Hang in there!" });
                one += Await(a, Partner + "m_traFriendMessage/m_labMessage: " + cheer, 5);
                Shows(Partner + "m_traFriendMessage/m_labMessage: " + cheer, one);

                // A throws its bomb: the game server takes the item, B hears of it.
                one += a.Send("click " + Hud + "m_gb/m_objGoddessBomb");
                Shows("req(BattleUseItem)={\"ui\":2", one);
                two += Await(b, "\"no\":20,", 5);
                Shows("Action_PlayerItemEventResult)={\"pp\":", two);
                int bombs = -1;
                GameServer.World.Running.Change(mobileA, x => bombs = x.Items.First(i => i.ItemID == 2).Count);
                Assert.Equal(0, bombs);

                // The ducks' hits on each (the game's key 9 stops each one's fire) are seen by the other, until both fall and are
                // offered a revive; a role that outlasts level 1's ducks (the partner's fire and hearts) falls in level 2.
                string Fall(GameSession s)
                {
                    s.StopFire();
                    string got = Await(s, "m_labRebirthTimes: 3", 40);
                    return got.Contains("m_labRebirthTimes: 3") ? got : got + s.FireIntoLevelTwo() + Await(s, "m_labRebirthTimes: 3", 150);
                }
                Both(() => one += Fall(a), () => two += Fall(b));
                Shows(Partner + "m_labHp: 2", one);
                Shows(Partner + "m_labHp: 2", two);

                // A revives for coins: B sees it; B lets its countdown run out and its round ends, which A sees.
                one += a.Send("click " + Hud + "m_pr/m_objRebirth");
                one += Await(a, "res(BattleRevive)", 5);
                int coinsAfterRevive = Number(one, "res\\(BattleRevive\\)=\\{\"ad\":\\{[^}]*\"go\":(\\d+)");
                two += Await(b, "\"_r\":370", 5);
                Shows("Action_PlayerDeadResult)={\"dp\":", two);
                Shows("Action_PlayerReviveResult)={\"rp\":", two);
                Both(() => one += Await(a, "\"_r\":372", 30), () => two += Await(b, "req(Action_BattleGameOver)", 30));
                one += a.Send("wait 1");
                Assert.DoesNotContain("screen m_traBattleFriend", a.Screen);
                // The partner's pet leaves with it, no longer flying to its perch.
                Assert.DoesNotContain("Exception", one);

                // A plays on alone and falls again in level 2; each round is scored and each sees its own result in scene 0.
                Both(() => one += a.FireIntoLevelTwo() + Await(a, "screen UIManage/m_UIGameResult", 180), () => two += Await(b, "screen UIManage/m_UIGameResult", 60));
                string scoredA = null, scoredB = null;
                Both(() => scoredA = ScoredAndShown(a, one), () => scoredB = ScoredAndShown(b, two));
                // The coins each round picked up are added: to what A had left after the revive, to what B had.
                Assert.Contains("\"go\":" + (coinsAfterRevive + Coins(one)) + ",", scoredA);
                Assert.Contains("\"go\":" + (Number(two, "res\\(BattlePlayGame\\)=\\{\"ad\":\\{[^}]*\"go\":(\\d+)") + Coins(two)) + ",", scoredB);
            }
        }

        [Fact]
        public void TheDKeyDropsTheSocketInTheRoundThePartnerPlaysOnAloneAndTheNextCommandReconnects()
        {
            const string mobileA = "13999910201", mobileB = "13999910202";
            using (GameSession a = new GameSession())
            using (GameSession b = new GameSession())
            {
                Both(() => a.Register(mobileA, Pw, "duDkA"), () => b.Register(mobileB, Pw, "duDkB"));
                string one = null, two = null;
                Both(() => { ToRandomPair(a, mobileA); one = Await(a, "screen m_traBattleFriend", 40); },
                     () => { ToRandomPair(b, mobileB); two = Await(b, "screen m_traBattleFriend", 40); });

                // A's socket drops: B is told A is gone (P2P_ON_PLAYER_DISCONNECT) and loses its partner; so does A.
                one = a.Send("key D");
                two = Await(b, "\"_r\":378", 5) + b.Send("wait 1");
                Shows("Action_S2C_PlayerDisconnectResult", two);
                Assert.DoesNotContain("screen m_traBattleFriend", b.Screen);
                one += a.Send("wait 1");
                Assert.DoesNotContain("screen m_traBattleFriend", a.Screen);

                // A's next command finds no connection: A connects again, signs in and sends it again under its sequence.
                one += Await(a, "res(Dravalix.MWKShareLib.Action_ActorLoginResult)", 20) + a.Send("wait 1");
                Match failed = Regex.Match(one, "Enter mReSendResultData = resultData:(\\w+)");
                Assert.True(failed.Success, one);
                int login = one.IndexOf("req(Action_ActorLogin)");
                Match resent = new Regex("req\\(" + failed.Groups[1].Value + "\\)=\\{[^\\n]*\"_q\":(\\d+)").Match(one, login);
                Assert.True(resent.Success, one);
                Assert.Matches("req\\(" + failed.Groups[1].Value + "\\)=\\{[^\\n]*\"_q\":" + resent.Groups[1].Value + ",", one.Substring(0, login));
                Assert.Matches("\"_q\":" + resent.Groups[1].Value + ",[^\\n]*\"_r\":100", one.Substring(resent.Index));
            }
        }
    }
}
