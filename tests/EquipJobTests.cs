using System;
using Dravalix.MWKShareLib;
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
            Until("screen UIManage/m_UISimpleLogin ");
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

        [Fact]
        public void APlayerFurtherOnUnlocksASlotWearsAndTakesOffSellsAndExpandsTheBag()
        {
            using (GameSession game = new GameSession())
            {
                // Level 20 meets slot 2's rule, 250 diamonds pay for it and one bag expansion; a Wooden Ring is in the bag.
                game.RegisterPrepareAndLogIn("13955500201", "secret1", "eqWear", a =>
                {
                    a.Actor.Level = 20;
                    a.Actor.Gem = 250;
                    a.Equips.Add(new EquipData { SeqID = 900001, OwnerPID = a.Actor.PID, EquipNo = 1, EquipLevel = 1 });
                });
                Shows(Equip + "spaceLabel: 1", game.Send("click UIManage/m_UIMainGame/m_btnEquipment"));

                // Slot 3 wants four roles: the code lets a locked slot be.
                string locked = game.Send("click " + Equip + "woreSpaces[2]");
                Assert.DoesNotContain("AddNewMessage", locked);
                Shows("normalContentLab: Unlock this slot for 100 diamonds?", game.Send("click " + Equip + "woreSpaces[1]"));
                string unlocked = game.Send("click MessageBoxManager(Clone)/twoButton");
                Shows("req(EquipSlotUnlock)={\"us\":2", unlocked);
                Shows(Equip + "diamondLabel: 150", unlocked);

                // Two open slots: wearing asks which; confirming with none chosen wears nothing.
                game.Send("click " + Equip + "equipPageList/grid/itemPrefab000");
                Shows(Info + "buttonGrid/Button_01/textLabel: 穿戴", game.Send("wait 1"));
                Shows("exchangeBox/list/grid/itemPrefab001", game.Send("click " + Info + "buttonGrid/Button_01"));
                Assert.DoesNotContain("req(ExchangeEquip)", game.Send("click " + Equip + "exchangeBox/confirmButton"));
                game.Send("click " + Equip + "equipPageList/grid/itemPrefab000");
                game.Send("wait 1");
                game.Send("click " + Info + "buttonGrid/Button_01");
                game.Send("click " + Equip + "exchangeBox/list/grid/itemPrefab001");
                string worn = game.Send("click " + Equip + "exchangeBox/confirmButton");
                Shows("req(ExchangeEquip)={\"ro\":1,\"ex\":2", worn);
                Shows(Equip + "woreSpaces[1]/equipItemPrefab(Clone)", worn);

                Shows(Equip + "expaneBox/messageLabel: Expand the equipment bag to 25 spaces for 110 diamonds?", game.Send("click " + Equip + "addSpaceButton"));
                Shows(Equip + "maxSpaceLabel: /25", game.Send("click " + Equip + "expaneBox/confirmButton"));

                // A second look after logging in again: the server kept the slot, the worn piece and the space.
                game.Send("click " + Equip + "m_backbtn");
                game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
                game.Send("click UIManage/m_UIGameSetting/m_btnLogout");
                game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                game.Until("screen UIManage/m_UINotice");
                // The main menu shows the role's worn piece in its second slot.
                Shows("UIManage/m_UIMainGame/equipList[1]/equipItemPrefab(Clone)", game.Send("click UIManage/m_UINotice/m_okbtn"));
                string again = game.Send("click UIManage/m_UIMainGame/m_btnEquipment");
                Shows(Equip + "maxSpaceLabel: /25", again);
                Shows(Equip + "diamondLabel: 40", again);
                Shows(Equip + "woreSpaces[1]/equipItemPrefab(Clone)", again);

                // Off again, then sold for its price.
                game.Send("click " + Equip + "woreSpaces[1]");
                Shows(Info + "buttonGrid/Button_01/textLabel: 取下", game.Send("wait 1"));
                string off = game.Send("click " + Info + "buttonGrid/Button_01");
                Shows("req(ExchangeEquip)={\"gt\":1,\"ro\":1,\"ex\":2", off);
                Assert.DoesNotContain("woreSpaces[1]/equipItemPrefab(Clone)", off);
                game.Send("click " + Equip + "equipPageList/grid/itemPrefab000");
                game.Send("wait 1");
                Shows("normalContentLab: Sell Wooden Ring for 200 coins?", game.Send("click " + Info + "buttonGrid/Button_00"));
                string sold = game.Send("click MessageBoxManager(Clone)/twoButton");
                Shows("req(SellEquip)={\"se\":900001", sold);
                Shows(Equip + "coinLabel: 1200", sold);
                Shows(Equip + "spaceLabel: 0", sold);

                // The next 5 spaces cost 140 diamonds: the code asks to buy diamonds instead.
                string short_ = game.Send("click " + Equip + "addSpaceButton");
                Shows("normalContentLab: Diamonds", short_);
                Assert.DoesNotContain("expaneBox/messageLabel: Expand", short_);
            }
        }

        [Fact]
        public void WithTheFirstAndThirdSlotsOpenAPieceGoesIntoEitherAndSwapsWithTheWornOne()
        {
            using (GameSession game = new GameSession())
            {
                // Slots 1 and 3 open, a Wooden Ring worn in slot 1, two more pieces in the bag.
                game.RegisterPrepareAndLogIn("13755500101", "secret1", "eqSwap", a =>
                {
                    a.Actor.EquipInUseSpace = 5;
                    foreach (int no in new[] { 1, 5, 6 }) a.Equips.Add(new EquipData { SeqID = 900100 + no, OwnerPID = a.Actor.PID, EquipNo = no, EquipLevel = 1 });
                    a.Roles[0].EquipSlotList = new System.Collections.Generic.List<long> { 900101, 0, 0 };
                });
                game.Send("click UIManage/m_UIMainGame/m_btnEquipment");
                // The chooser shows the worn piece in slot 1 beside the empty slot 3.
                game.Send("click " + Equip + "equipPageList/grid/itemPrefab001");
                game.Send("wait 1");
                Shows("exchangeBox/list/grid/itemPrefab000/equipItemPrefab(Clone)", game.Send("click " + Info + "buttonGrid/Button_01"));
                game.Send("click " + Equip + "exchangeBox/list/grid/itemPrefab001");
                Shows("req(ExchangeEquip)={\"ro\":1,\"ex\":3,\"eq\":900105", game.Send("click " + Equip + "exchangeBox/confirmButton"));
                game.Send("click " + Equip + "equipPageList/grid/itemPrefab002");
                game.Send("wait 1");
                game.Send("click " + Info + "buttonGrid/Button_01");
                game.Send("click " + Equip + "exchangeBox/list/grid/itemPrefab000");
                string swapped = game.Send("click " + Equip + "exchangeBox/confirmButton");
                Shows("res(ExchangeEquip)={\"ro\":1,\"bl\":[900106,0,900105]", swapped);
                Assert.DoesNotContain("screen " + Info, swapped);

                // Logged in again, the menu shows both worn pieces.
                game.Send("click " + Equip + "m_backbtn");
                string again = game.LogInAgain();
                Shows("UIManage/m_UIMainGame/equipList[2]/equipItemPrefab(Clone)", again);
                Assert.DoesNotContain("Exception", swapped + again);
            }
        }

        /// <summary>Strengthens in one of the three ways and closes the result after its two seconds; returns the screens meanwhile.</summary>
        static string Strengthen(GameSession game, string way)
        {
            string result = game.Send("click " + Upgrade + way);
            result += game.Send("wait 2.5");
            return result + game.Send("click " + Upgrade + "uiResultPanel/successConfirmButton");
        }

        [Fact]
        public void StrengtheningWithCoinsAndDiamondsFillsThePrayerThatStrengthensOnceMoreUntilTheDiamondsRunOut()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13955500301", "secret1", "eqUp");
                string prize = Label(BuyCopperBag(game), Bag + "resultPanel/nameLabel");
                game.Send("click " + Bag + "m_backbtn");
                game.Send("click " + Equip + "upgradeEquipButton");
                // Nothing chosen yet: the code keeps the three ways shut.
                Shows(Upgrade + "coinUpgradeGroup is not enabled", game.Send("click " + Upgrade + "coinUpgradeGroup"));
                game.Send("click " + Upgrade + "selectEquipButton");
                game.Send("click UIManage/m_UIEquipSelection/pageList/grid/itemPrefab000");
                game.Send("click UIManage/m_UIEquipSelection/backButton");
                string chosen = game.Send("wait 1");
                Shows(Upgrade + "equipNameLabel: " + prize, chosen);
                Shows(Upgrade + "equipNextLevelLabel: +1", chosen);
                // A copper piece at level 1: 100 coins, sure to work; or 5 diamonds.
                Shows(Upgrade + "coinValueLabel: 100", chosen);
                Shows(Upgrade + "coinPercentLabel: 100%强化成功", chosen);
                Shows(Upgrade + "diamondValueLabel: 5", chosen);
                Shows(Upgrade + "prayCountLabel: 0", chosen);
                Shows(Upgrade + "prayUpgradeGroup is not enabled", game.Send("click " + Upgrade + "prayUpgradeGroup"));

                string coins = Strengthen(game, "coinUpgradeGroup");
                Assert.Matches("req\\(EquipStreng\\)=\\{\"se\":\\d+,", coins);
                Shows("uiResultPanel/successGetPrayLabel: 获得女神祈祷值：0", coins);
                Shows(Upgrade + "equipLevelLabel: +1", coins);

                // Each diamond strengthening gives 150 prayer points; 300 make one prayer.
                string first = Strengthen(game, "daimondUpgradeGroup");
                Shows("uiResultPanel/successGetPrayLabel: 获得女神祈祷值：150", first);
                Shows(Upgrade + "prayPointLabel: 祈祷值:150/300", first);
                string prayer = Strengthen(game, "daimondUpgradeGroup");
                Shows("uiResultPanel/successPrayLabel: 可使用女神祈祷次数：1", prayer);
                Shows(Upgrade + "prayCountLabel: 1", prayer);
                Shows(Upgrade + "prayPointLabel: 祈祷值:0/300", prayer);

                string done = Strengthen(game, "prayUpgradeGroup");
                Assert.Matches("req\\(EquipStreng\\)=\\{\"se\":\\d+,\"et\":\"Lady\"", done);
                Assert.Matches("res\\(EquipStreng\\)=.*\"elv\":5", done);
                Shows(Upgrade + "equipLevelLabel: +4", done);
                Shows(Upgrade + "prayCountLabel: 0", done);

                // Level 5 wants 10 diamonds and none are left: the code asks to buy some, the server is not asked.
                string refused = game.Send("click " + Upgrade + "daimondUpgradeGroup");
                Shows("normalContentLab: Diamonds", refused);
                Assert.DoesNotContain("req(EquipStreng)", refused);
                game.Send("click MessageBoxManager(Clone)/oneButton");

                // Back on the equipment screen the piece in the bag shows its new level.
                Shows(Equip + "equipPageList/grid/itemPrefab000/equipItem/levelLabel: +4", game.Send("click " + Upgrade + "backButton"));
            }
        }
    }
}
