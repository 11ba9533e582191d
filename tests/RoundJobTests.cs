using System;
using System.Text.RegularExpressions;
using Dravalix.MWKShareLib;
using JsonFx.Json;
using UtilityLib;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    public sealed partial class GameSession
    {
        /// <summary>Waits up to seconds (one at a time) until the screen shows text; returns all it printed meanwhile.</summary>
        public string UntilLong(string text, int seconds)
        {
            string screens = Screen;
            for (int i = 0; i < seconds && !Screen.Contains(text); i++) screens += Send("wait 1");
            return screens;
        }

        /// <summary>The server stand-in of the tests, started without a player.</summary>
        public static void ServerOnly() => StartServer();

        /// <summary>Waits up to seconds until the label at path shows a number above 0.</summary>
        public bool UntilCounted(string path, int seconds)
        {
            for (int i = 0; i < seconds; i++, Send("wait 1"))
                if (int.TryParse(Label(Screen, path), out int n) && n > 0) return true;
            return false;
        }

        /// <summary>Once the role fires (a duck's score counts), the game's key 9 stops its fire: the ducks reach it.</summary>
        public void StopFire()
        {
            Xunit.Assert.True(UntilCounted("Main Camera/m_labelScore", 30), Screen);
            Send("key Alpha9");
        }

        /// <summary>
        /// The game's key 8 fires again until level 2 (level 1 ends with its boss) or a fall; key 9 then stops the fire,
        /// and level 2's ducks reach the role. Returns all it printed.
        /// </summary>
        public string FireIntoLevelTwo()
        {
            string screens = Send("key Alpha8");
            for (int i = 0; i < 150 && !Screen.Contains("第2关") && !Screen.Contains("m_labRebirthTimes"); i++) screens += Send("wait 1");
            return screens + Send("key Alpha9");
        }

        /// <summary>From the main menu of a new actor: the guide off (no tutorial in the round), then into the friend choice.</summary>
        public string ToSelectFriend()
        {
            Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
            Send("click UIManage/m_UIGameSetting/m_checkClose");
            Send("click UIManage/m_UIGameSetting/m_backbtn");
            return Send("click UIManage/m_UIMainGame/m_btnEnterGame");
        }
    }

    public class RoundJobTests
    {
        const string Hud = "Main Camera/";

        /// <summary>The token the player sent last, to send the server what a second device of the account would.</summary>
        static string Token(string screens) => Regex.Matches(screens, "\"_t\":\"([0-9a-f]+)\"")[^1].Groups[1].Value;

        static string Server(MWKUserCommand command, string token)
        {
            command.Token = token;
            return GameServer.Program.Answer(GameServer.Program.ServiceName(command.GetType()), false, StringBoxer.Box(JsonWriter.Serialize(command)));
        }

        [Fact]
        public void ARoundFromTheMenuPlaysUntilThePlayerFallsThenScoresAndTheMenuShowsIt()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13988800001", "secret1", "rdEnd");
                // A friend with a weekly score of 5 heads the week's ranking (the menu fetches it when it shows again): any duck beats it.
                const string friend = "13744400101";
                Ask<GetVerificationCodeResult>(new GetVerificationCodeCommand { Account = friend }, null, true);
                Ask<CreateAccountResult>(new CreateAccountCommand { Account = friend, Password = "secret1", VerificationCode = int.Parse(GameSession.Code(friend)) }, null, true);
                string its = Ask<MobileLoginResult>(new AccountLoginCommand { Account = friend, Password = "secret1" }, null, true).NewToken;
                Ask<CreateActorResult>(new CreateActorCommand { Name = "rdFrnd" }, its);
                Ask<ActorLoginResult>(new ActorLoginCommand(), its);
                GameServer.World.Running.Change(friend, f => GameServer.World.Running.Change("13988800001", p =>
                {
                    f.Actor.WeeklyHighScore = 5;
                    f.Friends.Add(p.Actor.PID);
                    p.Friends.Add(f.Actor.PID);
                }));
                Shows("sysAssistCount: 5", game.ToSelectFriend());
                Shows("req(GetRandomPlayer)", game.Screen);
                string loading = game.Send("click UIManage/m_UISelectFriend/m_okbtn");
                Shows("valueChangeEffectPrefab(Clone)/uiLabel: -1", loading);
                string round = game.UntilLong("== screens (scene 1)", 10);
                Shows("res(PlayGame)={\"ad\":{", round);
                Shows("\"ep\":4", round);

                // Ducks come down the bullets' way and die: their score counts on the HUD.
                Assert.True(game.UntilCounted(Hud + "m_labelScore", 20), game.Screen);

                // A shot duck's coin falls to the player and counts.
                Assert.True(game.UntilCounted(Hud + "m_labelCoin", 20), game.Screen);

                // Ducks that reach the player take its three hearts (the game's key 9 stops its fire): the revive offer counts down, then the round is scored.
                game.StopFire();
                Shows("m_labRebirthTimes: 3", game.UntilLong("m_labRebirthTimes: 3", 40));
                string end = game.UntilLong("screen UIManage/m_UIGameResult", 30);
                Match sent = Regex.Match(end, "req\\(CalculateScore\\)=\\{\"sc\":(\\d+),\"ex\":(\\d+)");
                Assert.True(sent.Success, end);
                // At least what the HUD last showed: a bullet still flying may hit a duck after the screen was printed.
                Assert.InRange(int.Parse(sent.Groups[1].Value), int.Parse(Label(end, Hud + "m_labelScore")), int.MaxValue);
                // The result counts up to the score sent.
                Shows("UIManage/m_UIGameResult/scoreLab: " + sent.Groups[1].Value, game.UntilLong("scoreLab: " + sent.Groups[1].Value, 10));
                Shows("\"tbc\":1", end);
                int coins = int.Parse(Regex.Match(end, "req\\(CalculateScore\\)=\\{[^}]*\"gd\":(\\d+)").Groups[1].Value);
                Assert.True(coins > 0, end);

                // The round lifted the player above the friend: the rank-up screen shows both, then the result's buttons.
                string up = game.UntilLong("screen UIManage/m_UIRankMoveUp", 10);
                Shows("/nameLab: rdEnd", up);
                Shows("/nameLab: rdFrnd", up);
                game.UntilLong("button UIManage/m_UIRankMoveUp/m_backbtn", 10);
                game.Send("click UIManage/m_UIRankMoveUp/m_backbtn");
                game.UntilLong("homeBtn", 10);
                // Showing off the score opens the share view, which the share SDK's stand-in answers: nothing was shared.
                Shows("state: Cancel", game.Send("click UIManage/m_UIGameResult/mainContentGroup/showOffBtn"));
                string menu = game.Send("click UIManage/m_UIGameResult/homeBtn");
                Shows("screen UIManage/m_UIMainGame", menu);
                Shows("EPLabel: 4", menu);
                Shows("coinLabel: " + (1000 + coins), menu);
                // The week's ranking on the menu: the player first with the round's score.
                Shows("m_prefriendItem(Clone)/m_labplayerID: rdEnd", menu);
                Shows("m_prefriendItem(Clone)/m_labPlayerScroe: " + sent.Groups[1].Value, menu);

                // No EP left (the other four spent from another device): the round is refused with the server's message.
                string token = Token(end);
                for (int i = 0; i < 4; i++)
                    Assert.Contains("\"_r\":100", Server(new PlayGameCommand(), token));
                game.Send("click UIManage/m_UIMainGame/m_btnEnterGame");
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");
                string refused = game.UntilLong("res(PlayGame)", 10);
                refused += game.Send("wait 1");
                Shows("normalContentLab: Not enough EP. Wait for it to recover or buy more.", refused);
                Assert.DoesNotContain("scene 1", refused);
            }
        }
    

        [Fact]
        public void AFallenPlayerRevivesForCoinsThenCannotPayTheNextReviveAndTheRoundEnds()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13988800002", "secret1", "rdRev");
                game.ToSelectFriend();
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");
                game.StopFire();
                // The first revive costs RELIVE row 1's first price, 500 of the 1000 coins.
                string offer = game.UntilLong("m_labRebirthTimes: 3", 60);
                Shows(Hud + "m_pr/m_objRebirth/m_labDiamondCount: 500", offer);
                string revived = game.Send("click " + Hud + "m_pr/m_objRebirth");
                Shows("res(Relive)={\"ad\":{\"pid\":", revived);
                Shows("\"go\":500", revived);
                // The offer closes with its labels.
                Assert.DoesNotContain("label " + Hud + "m_pr/m_objRebirth", revived);
                Assert.DoesNotContain("CalculateScore", revived);

                // Row 2 asks 1000 coins or 10 diamonds; with 500 coins the round offers the paid revive, which the billing refuses.
                game.FireIntoLevelTwo();
                string second = game.UntilLong("m_labRebirthTimes: 2", 120);
                Shows(Hud + "m_pr/m_objRebirth/m_labDiamondCount: 1000", second);
                string pay = game.Send("click " + Hud + "m_pr/m_objRebirth");
                Shows(Hud + "m_rebirthPay/costRMBValue: Pay 20 to revive?", pay);
                Assert.DoesNotContain("req(Relive)", pay);
                string unpaid = game.Send("click " + Hud + "m_rebirthPay/rebirthButton");
                Shows("normalContentLab: 支付失败,\n中途主动取消支付操作", unpaid);
                // Once the failure is confirmed the countdown goes on, and at its end the round is scored.
                unpaid += game.Send("click MessageBoxManager(Clone)/confirmButton");
                string end = game.UntilLong("screen UIManage/m_UIGameResult", 20);
                Assert.DoesNotContain("req(Relive)", unpaid + end);
                // The coins picked up are added to the 500 left.
                Match gold = Regex.Match(end, "req\\(CalculateScore\\)=\\{[^}]*\"gd\":(\\d+)");
                Assert.True(gold.Success, end);
                Shows("\"go\":" + (500 + int.Parse(gold.Groups[1].Value)), end);
            }
        }
    

        internal static T Ask<T>(Command command, string token, bool login = false) where T : Result
        {
            if (command is MWKUserCommand user) user.Token = token;
            string reply = GameServer.Program.Answer(GameServer.Program.ServiceName(command.GetType()), login, StringBoxer.Box(JsonWriter.Serialize(command)));
            return (T)JsonReader.Deserialize(reply, typeof(T));
        }

        static int Code<T>(MWKUserCommand command, string token) where T : Result => Ask<T>(command, token).ResultValue;

        [Fact]
        public void TheServerChargesEPAndRevivesByTheReliveRowsAndScoresOnlyAStartedRoundWithItsLevelUps()
        {
            GameSession.ServerOnly();
            const string mobile = "13988800003";
            Ask<GetVerificationCodeResult>(new GetVerificationCodeCommand { Account = mobile }, null, true);
            Ask<CreateAccountResult>(new CreateAccountCommand { Account = mobile, Password = "secret1", VerificationCode = int.Parse(GameSession.Code(mobile)) }, null, true);
            string token = Ask<MobileLoginResult>(new AccountLoginCommand { Account = mobile, Password = "secret1" }, null, true).NewToken;
            Assert.Equal(100, Code<CreateActorResult>(new CreateActorCommand { Name = "rdRule" }, token));

            // Nothing is scored, revived or used outside a round.
            Assert.Equal((int)MWKResultValue.Game_NotInGame, Code<CalculateScoreResult>(new CalculateScoreCommand { Score = 10 }, token));
            Assert.Equal((int)MWKResultValue.Game_NotInGame, Code<ReliveResult>(new ReliveCommand(), token));

            PlayGameResult play = Ask<PlayGameResult>(new PlayGameCommand(), token);
            Assert.Equal(4, play.ActorData.EnergyPoint);
            Assert.Equal((int)MWKResultValue.Item_ItemNotExist, Code<UseItemResult>(new UseItemCommand { UseItemID = 1 }, token));

            // RELIVE row 1: 500 coins (the first price, affordable); row 2 stays with coins, 1000, which the 500 left do not pay.
            Assert.Equal(500, Ask<ReliveResult>(new ReliveCommand(), token).ActorData.Gold);
            Assert.Equal((int)MWKResultValue.Common_GoldNotEnough, Code<ReliveResult>(new ReliveCommand(), token));

            // PLAYER_LV row 1 needs 100 EXP: 150 makes level 2 with 50 over; the score is the week's and the best.
            CalculateScoreResult score = Ask<CalculateScoreResult>(new CalculateScoreCommand { Score = 300, Exp = 150, Gold = 20, ChipList = new System.Collections.Generic.List<Chip> { new Chip { ChipID = 7, Count = 2 } } }, token);
            Assert.Equal(100, score.ResultValue);
            Assert.Equal(2, score.ActorData.Level);
            Assert.Equal(50, score.ActorData.EXP);
            Assert.Equal(5, score.ActorData.EnergyPoint);
            Assert.Equal(520, score.ActorData.Gold);
            Assert.Equal(300, score.ActorData.WeeklyHighScore);
            Assert.Equal(300, score.ActorData.HighestScore);
            Assert.Equal(1, score.ActorData.TotalBattleCount);
            Assert.Equal(2, Assert.Single(score.ChipList).Count);
            Assert.Equal((int)MWKResultValue.Game_NotInGame, Code<CalculateScoreResult>(new CalculateScoreCommand { Score = 300 }, token));

            // The level-up refilled the EP; with it spent the next round is refused. A lower score keeps the best.
            for (int ep = 4; ep >= 0; ep--)
                Assert.Equal(ep, Ask<PlayGameResult>(new PlayGameCommand(), token).ActorData.EnergyPoint);
            Assert.Equal((int)MWKResultValue.Game_EnergyPointNotEnough, Code<PlayGameResult>(new PlayGameCommand(), token));
            Assert.Equal(300, Ask<CalculateScoreResult>(new CalculateScoreCommand { Score = 100 }, token).ActorData.HighestScore);
        }
    

        [Fact]
        public void TheRevivePriceIsTheRowsFirstAffordableCostThenTheFirstsCurrencyAndThePaidReviveAsksTheThirdPrice()
        {
            GameSession.ServerOnly();
            GameData data = new GameData();
            // The actor as the login left it (its setter also keeps the device's login record, not wanted here).
            typeof(GameData).GetField("mActorData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(data, new Actor { Level = 1, Gold = 1000, Gem = 10 });
            Assert.True(data.GetCurrentReliveCost(out CurrencyType type, out int price));
            Assert.Equal((CurrencyType.Gold, 500), (type, price));
            Assert.Equal(10, data.GetReliveCash());

            // Short of coins, the first revive is paid in diamonds (row 1's second price).
            data.ActorData.Gold = 100;
            Assert.True(data.GetCurrentReliveCost(out type, out price));
            Assert.Equal((CurrencyType.Gem, 5), (type, price));

            // After a revive in diamonds the second asks row 2's diamonds; 3 do not pay it.
            data.ReliveTimes = 1;
            data.isFirstRelieveUseDiamond = true;
            data.ActorData.Gem = 3;
            Assert.False(data.GetCurrentReliveCost(out type, out price));
            Assert.Equal((CurrencyType.Gem, 10), (type, price));
            Assert.Equal(20, data.GetReliveCash());

            // The last of ReliveMax (3) revives costs no cash; none is offered beyond it.
            data.ReliveTimes = 2;
            Assert.Equal(0, data.GetReliveCash());
            data.ReliveTimes = 3;
            Assert.False(data.GetCurrentReliveCost(out type, out price));
        }
    }
}
