using System;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    public sealed partial class GameSession
    {
        /// <summary>
        /// Registers, lets the test set the account up on the server as a player further on than a new one would be
        /// (its own call), then logs in to the main menu.
        /// </summary>
        public string RegisterPrepareAndLogIn(string mobile, string password, string nickname, Action<GameServer.Account> prepare)
        {
            Register(mobile, password, nickname);
            GameServer.World.Running.Change(mobile, prepare);
            Send("click UIManage/m_UISimpleLogin/accounLoginButton");
            Until("screen UIManage/m_UIRanklistLastWeek");
            Send("click UIManage/m_UIRanklistLastWeek/m_okbtn");
            return Until("res(GetActorData)");
        }
    }

    /// <summary>The equipment jobs from the main menu: the bag and wear slots, strengthening, lucky bags.</summary>
    public class EquipJobTests
    {
        const string Equip = "UIManage/m_UIEquip/", Bag = "UIManage/m_UILuckyBag/", Info = "UIManage/m_UIEquipInformation/", Upgrade = "UIManage/m_UIUpgradeEquip/";

        /// <summary>Opens the lucky bags from the equipment screen, buys the copper bag and closes its result; returns the result screen.</summary>
        static string BuyCopperBag(GameSession game)
        {
            game.Send("click UIManage/m_UIMainGame/m_btnEquipment");
            game.Send("click " + Equip + "luckyBagButton");
            // The bags show in reverse table order: the copper bag (1) is the last of four.
            string result = game.Send("click " + Bag + "list/grid/itemPrefab003/exchangeButton");
            // The bag shakes for two seconds before it shows what came out.
            result += game.Send("wait 3");
            game.Send("click " + Bag + "resultPanel/backButton");
            return result;
        }

        [Fact]
        public void ALuckyBagForCoinsGivesEquipmentIntoTheBagAndOneForDiamondsNeedsThem()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13955500101", "secret1", "eqBag");
                string result = BuyCopperBag(game);
                Shows("req(BuyEquipLuckyBag)={\"lu\":1", result);
                Shows("coinLabel: 700", result);
                string prize = Label(result, Bag + "resultPanel/nameLabel");
                Assert.Contains(prize, new[] { "Wooden Ring", "Copper Bracelet", "Leather Boots" });
                Shows("resultPanel/countLabel: 1", result);

                // The gold bag costs 30 diamonds, the new actor has 10: the code refuses before asking the server.
                string refused = game.Send("click " + Bag + "list/grid/itemPrefab001/exchangeButton");
                Shows("normalContentLab: Not enough diamonds.", refused);
                Assert.DoesNotContain("req(BuyEquipLuckyBag)", refused);
                game.Send("click MessageBoxManager(Clone)/confirmButton");

                // The bag now holds the prize, as the server said.
                string bag = game.Send("click " + Bag + "m_backbtn");
                Shows(Equip + "spaceLabel: 1", bag);
                string info = game.Send("click " + Equip + "equipPageList/grid/itemPrefab000");
                Shows(Info + "equipNameLabel: " + prize, info);
                Shows(Info + "equipLevelLabel: LV.1", info);
            }
        }
    }
}
