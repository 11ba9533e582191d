using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Dravalix.MWKShareLib;
using UnityEngine;
using UnityEngine.Internal;
using UtilityLib;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>The shop jobs from the main menu: items, chests, the gold exchange, the game shop with its real-money packs and EP, the first-pay gift.</summary>
    public class ShopJobTests
    {
        const string Items = "UIManage/m_UIBuyGameItems/", Shop = "UIManage/m_UIGameShop/";

        [Fact]
        public void ItemsChestsAndCoinsAreBoughtWithWhatTheActorHasAndKeptByTheServer()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13966601001", "secret1", "shItem");
                string shop = game.Send("click UIManage/m_UIMainGame/m_btnItem");
                Shows(Items + "grid/itemPrefab002/nameLab: Double Power", shop);
                Shows(Items + "grid/itemPrefab002/moneyLab: 500", shop);
                Shows(Items + "grid/itemPrefab006/nameLab: Lucky Chest", shop);
                // No pieces yet: no puzzle button.
                Assert.DoesNotContain("button " + Items + "puzzleButton", shop);

                string bought = game.Send("click " + Items + "grid/itemPrefab002/selectContent");
                Shows("res(BuyItem)", bought);
                Shows(Items + "coinLab: 500", bought);
                Shows(Items + "grid/itemPrefab002/hasCountLab: 1", bought);
                game.Send("wait 1");
                // 800 coins for the goddess bomb: 500 are not enough, the shop offers the gold exchange and asks the server nothing.
                string shortOf = game.Send("click " + Items + "grid/itemPrefab001/selectContent");
                Shows("normalContentLab: Coins: not enough. Buy more?", shortOf);
                Assert.DoesNotContain("req(BuyItem)", shortOf);
                game.Send("click MessageBoxManager(Clone)/oneButton");
                game.Send("click " + Items + "m_backbtn");

                // The chest list holds the chests that are switched on; a chest costs its price and gives what the server drew.
                string chests = game.Send("click UIManage/m_UIMainGame/m_btnChest");
                Shows("UIManage/m_UIChest/grid/itemPrefab000/nameLabel: Lucky Chest", chests);
                Shows("UIManage/m_UIChest/grid/itemPrefab001/nameLabel: Coin Chest", chests);
                Assert.DoesNotContain("Royal Chest", chests);
                string chest = game.Send("click UIManage/m_UIChest/grid/itemPrefab000/buyButton");
                Shows("UIManage/m_UIChestBuySuccess/chestNameLabel: Lucky Chest", chest);
                Assert.Matches("\"v\":5,", chest);
                Assert.Matches("itemNameLabel: (Piece of \\w+|Double Power|Double Reward|Magnet)", chest);
                // The draw may be one more Double Power.
                int doublePower = chest.Contains("itemNameLabel: Double Power") ? 2 : 1;
                game.Send("click UIManage/m_UIChestBuySuccess/cancelButton");
                Shows("normalContentLab: Coins: not enough. Buy more?", game.Send("click UIManage/m_UIChest/grid/itemPrefab001/buyButton"));
                game.Send("click MessageBoxManager(Clone)/oneButton");
                game.Send("click UIManage/m_UIChest/backButton");

                // Diamonds to coins: the first exchange of the day costs 1 diamond.
                Shows("UIManage/m_UIGoldExchange/exchangeDaimondLabel: 1", game.Send("click UIManage/m_UIMainGame/addCoinButton"));
                string exchanged = game.Send("click UIManage/m_UIGoldExchange/exchangeOnceButton");
                string got = Regex.Match(exchanged, "\"rl\":\\[\\{\"c\":1,\"g\":(\\d+)").Groups[1].Value;
                Assert.Equal(got, Label(exchanged, "UIManage/m_UIGoldExchange/getMoneyCountLabel"));
                Shows("UIManage/m_UIGoldExchange/exchangeDaimondLabel: 2", exchanged);
                Assert.Equal(got, Label(exchanged, "UIManage/m_UIGoldExchange/list/grid/itemPrefab000/coinLabel"));
                game.Send("click UIManage/m_UIGoldExchange/backButton");

                // A second look, from a new login: the server kept the coins, diamonds, item and exchange count.
                string again = game.LogInAgain();
                Shows("UIManage/m_UIMainGame/coinLabel: " + (500 + int.Parse(got)), again);
                Shows("UIManage/m_UIMainGame/daimondLabel: 4", again);
                Shows(Items + "grid/itemPrefab002/hasCountLab: " + doublePower, game.Send("click UIManage/m_UIMainGame/m_btnItem"));
                game.Send("click " + Items + "m_backbtn");

                // Bought again until an item is drawn: it is counted among the items at once, not as a piece.
                GameServer.World.Running.Change("13966601001", a => a.Actor.Gem = 200);
                game.LogInAgain();
                game.Send("click UIManage/m_UIMainGame/m_btnChest");
                string drawn = game.Send("click UIManage/m_UIChest/grid/itemPrefab000/buyButton");
                for (int i = 0; i < 39 && !drawn.Contains("\"rt\":\"_CRTT\""); i++) drawn = game.Send("click UIManage/m_UIChestBuySuccess/buyButton");
                Match item = Regex.Match(drawn, "\"rt\":\"_CRTT\",\"id\":(\\d+),\"an\":\\d+,\"n\":(\\d+)");
                Assert.True(item.Success, drawn);
                game.Send("click UIManage/m_UIChestBuySuccess/cancelButton");
                game.Send("click UIManage/m_UIChest/backButton");
                Shows(Items + $"grid/itemPrefab{int.Parse(item.Groups[1].Value) - 1:000}/hasCountLab: " + item.Groups[2].Value, game.Send("click UIManage/m_UIMainGame/m_btnItem"));
            }
        }

        [Fact]
        public void TheGameShopSellsPacksForMoneyThatNoPaymentPassesAndEPForDiamonds()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13966601002", "secret1", "shPay");
                // No top-up yet: the first-pay gift is not offered (its button shows with the gift), and the screen leads to the shop;
                // its own close is its one way back.
                Assert.DoesNotContain("button UIManage/m_UIFirstPay/m_backbtn", game.Send("click UIManage/m_UIMainGame/m_btnFirstPay"));
                Shows("m_objContentTwo/m_objGetRewardsButton is not shown", game.Send("click UIManage/m_UIFirstPay/m_objContentTwo/m_objGetRewardsButton"));
                string shop = game.Send("click UIManage/m_UIFirstPay/m_okbtn");
                Shows(Shop + "grid/itemPrefab000/m_labSellNum: 60", shop);
                Shows(Shop + "grid/itemPrefab001/m_labSellPrice: ¥30", shop);
                Shows(Shop + "grid/itemPrefab002/m_labNumDiscount: +136", shop);
                Assert.DoesNotContain("itemPrefab003", shop);
                Shows(Shop + "diamondLabel: 10", shop);

                // The 300-diamond pack through China Mobile: the order is opened, the billing answers cancelled.
                game.Send("click " + Shop + "grid/itemPrefab001");
                string billing = game.Send("click " + Shop + "m_okbtn");
                Shows("res(CmgpayGetOutTradeNo)", billing);
                Shows("Result:BuyGem|3|002", billing);
                Shows("titleLab: 支付失败", billing);
                Shows("normalContentLab: 支付失败,\n中途主动取消支付操作", billing);
                game.Send("click MessageBoxManager(Clone)/confirmButton");
                string alipay = game.Send("click " + Shop + "alipayButton");
                Shows("res(AlipayGetOutTradeNo)", alipay);
                Shows("titleLab: 支付宝错误", alipay);
                Shows("normalContentLab: 支付失败,\n中途主动取消支付操作", alipay);
                game.Send("click MessageBoxManager(Clone)/confirmButton");
                Shows(Shop + "diamondLabel: 10", game.Screen);

                // EP for diamonds: 2, then 4; 6 are more than the 4 left, and the server says so.
                Shows(Shop + "epPriceLabel: 2", game.Screen);
                string ep = game.Send("click " + Shop + "buyEPButton");
                Shows(Shop + "epLabel: 10", ep);
                Shows(Shop + "diamondLabel: 8", ep);
                Shows(Shop + "epPriceLabel: 4", ep);
                Shows(Shop + "diamondLabel: 4", game.Send("click " + Shop + "buyEPButton"));
                Shows("normalContentLab: Not enough diamonds.", game.Send("click " + Shop + "buyEPButton"));
                game.Send("click MessageBoxManager(Clone)/confirmButton");

                // A second look: the server kept the EP and the diamonds it took, and no top-up.
                game.Send("click " + Shop + "m_backbtn");
                string again = game.LogInAgain();
                Shows("UIManage/m_UIMainGame/daimondLabel: 4", again);
                Shows("UIManage/m_UIMainGame/EPLabel: 15", again);
                Shows("button UIManage/m_UIMainGame/m_btnFirstPay", again);
            }
        }
    }

    /// <summary>The rules the shop jobs rest on: what each pay answer tells the player, a pack's price, and the price checks before a purchase.</summary>
    public class ShopRulesTests
    {
        /// <summary>The screen that started a payment, told of its end (as the game shop and the revive are).</summary>
        public class PayScreen : MonoBehaviour
        {
            public List<bool> Results = new List<bool>();
            void AlipayResultCallBack(bool isSuccess) { Results.Add(isSuccess); }
        }

        /// <summary>Runs an action in the engine stand-in in this process and returns the messages the game showed meanwhile.</summary>
        static List<string> Messages(Action action)
        {
            List<string> lines = new List<string>();
            Action<string> output = Engine.Output;
            Engine.Output = lines.Add;
            try { action(); } finally { Engine.Output = output; }
            return lines.FindAll(l => l.StartsWith("Warning: AddNewMessage=")).ConvertAll(l => l.Substring("Warning: AddNewMessage=".Length));
        }

        static void LoadGameTables()
        {
            string spk = Path.Combine(Path.GetTempPath(), "mwk-shop-" + Guid.NewGuid().ToString("N") + ".spk");
            GameServer.SpkWriter.Write(Path.Combine(GameSession.Repo, "data", "tables"), spk);
            ConstData.Instance.Clear();
            ConstData.Instance.Load(spk);
            File.Delete(spk);
        }

        [Fact]
        public void EachAlipayAndChinaMobileAnswerGivesItsMessageAndTheScreenHearsItFailed()
        {
            Engine.Configure(Path.Combine(Path.GetTempPath(), "mwk-pay-" + Guid.NewGuid().ToString("N")));
            UIManage manage = new GameObject("UIManage").AddComponent<UIManage>();
            manage.m_UIPromptBounced = new GameObject("prompt").AddComponent<UIPromptBounced>();
            PayScreen screen = new GameObject("shop").AddComponent<PayScreen>();
            GameObject receiver = new GameObject("alipay");
            receiver.transform.parent = screen.transform;
            receiver.AddComponent<Alipay>();
            // A box of its own, as one that an earlier test left open would hold back the first message.
            typeof(MainManage).GetField("m_MessageBoxManager", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);

            var answers = new (string method, string answer, string message)[]
            {
                ("AlipayCallBack", "resultStatus={4000};memo={};result={}", "支付失败, 系统异常"),
                ("AlipayCallBack", "resultStatus={4006};memo={};result={}", "支付失败,订单支付失败"),
                ("AlipayCallBack", "resultStatus={6001};memo={};result={}", "支付失败,\n中途主动取消支付操作"),
                ("AlipayCallBack", "resultStatus={3000};memo={};result={}", "支付失败,\n请先安装支付宝安卓端"),
                ("CmgpayCallBack", "BuyGem|0|001", "支付异常"),
                ("CmgpayCallBack", "BuyGem|2|001", "支付失败,订单支付失败"),
                ("CmgpayCallBack", "BuyGem|3|001", "支付失败,\n中途主动取消支付操作"),
            };
            foreach (var (method, answer, message) in answers)
            {
                Assert.Equal(new List<string> { message }, Messages(() => receiver.SendMessage(method, answer)));
                MainManage.GetMessageBoxManager().SendMessage("ClickConfirmButton");
                // The confirmed box shrinks away before the next answer comes: its tween ends (no frames run here).
                TweenScale closing = MainManage.GetMessageBoxManager().boxGroup.GetComponent<TweenScale>();
                closing.onFinished(closing);
            }
            // The screen hears of each end only once its message is confirmed, and never of a success.
            Assert.Equal(answers.Length, screen.Results.Count);
            Assert.DoesNotContain(true, screen.Results);
            // Gone from the scene, so that no later test's frames start it (UIManage's Start initialises the server service).
            foreach (GameObject made in new[] { manage.gameObject, manage.m_UIPromptBounced.gameObject, screen.gameObject })
                made.SetActive(false);
        }

        [Fact]
        public void APackShowsItsYuanPriceAndBonusUntilTheAppStoreListsItsOwnPrice()
        {
            Engine.Configure(Path.Combine(Path.GetTempPath(), "mwk-pack-" + Guid.NewGuid().ToString("N")));
            GameObject entry = new GameObject("pack");
            ShopItem pack = entry.AddComponent<ShopItem>();
            UILabel Label(string name) { GameObject o = new GameObject(name); o.transform.parent = entry.transform; return o.AddComponent<UILabel>(); }
            pack.m_labSellNum = Label("num"); pack.m_labSellPrice = Label("price"); pack.m_labNumDiscount = Label("bonus"); pack.m_labNumGiving = Label("giving");
            pack.data = new CHINAMOBILE_STORE_SETTING { n_NUMBER = 300, f_NEED_COST = 30, n_REWARD_N = 30, n_REWARD_P = 10 };
            pack.Redraw();
            Assert.Equal("300", pack.m_labSellNum.text);
            Assert.Equal("¥30", pack.m_labSellPrice.text);
            Assert.Equal("+30", pack.m_labNumDiscount.text);
            Assert.Equal("送10%", pack.m_labNumGiving.text);
            // No product listed: the price stays; a listed product's price (the store's own string) replaces it.
            InAppPurchaseManager.ReceiveProductList(new SKGetProductResult());
            Assert.Equal("¥30", pack.m_labSellPrice.text);
            InAppPurchaseManager.ReceiveProductList(new SKGetProductResult { products = { new SKProduct { price = "$4.99" } } });
            Assert.Equal("$4.99", pack.m_labSellPrice.text);
        }

        [Fact]
        public void APurchaseGoesAheadOnlyWhenTheBalanceCoversThePriceElseTheShopOffersMore()
        {
            Engine.Configure(Path.Combine(Path.GetTempPath(), "mwk-price-" + Guid.NewGuid().ToString("N")));
            LoadGameTables();
            UIManage manage = new GameObject("UIManage").AddComponent<UIManage>();
            SingletonSystem<GameData>.Instance.saveLocalDataManager = SaveLocalDataManager.Instance;
            SingletonSystem<GameData>.Instance.ActorData = new Actor { PID = 77, Gold = 100, Gem = 3 };
            bool ok = false;
            Assert.Empty(Messages(() => ok = manage.CheckEnoughMoney(CurrencyType.Gold, 100)));
            Assert.True(ok);
            Assert.Empty(Messages(() => ok = manage.CheckEnoughMoney(CurrencyType.Diamond, 3)));
            Assert.True(ok);
            Assert.Equal(new List<string> { "Coins: not enough. Buy more?" }, Messages(() => ok = manage.CheckEnoughMoney(CurrencyType.Golden, 101)));
            Assert.False(ok);
            Assert.Equal(new List<string> { "Diamonds: not enough. Buy more?" }, Messages(() => ok = manage.CheckEnoughMoney(CurrencyType.Gem, 4)));
            Assert.False(ok);
            manage.gameObject.SetActive(false);
        }
    }

    public sealed partial class GameSession
    {
        /// <summary>From the main menu: logs out through the settings and in again with the saved account, past the notices; the main menu shows what the server returned.</summary>
        public string LogInAgain()
        {
            Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
            Send("click UIManage/m_UIGameSetting/m_btnLogout");
            Send("click UIManage/m_UISimpleLogin/accounLoginButton");
            string screens = Until("screen UIManage/m_UINotice");
            if (Screen.Contains("screen UIManage/m_UINotice"))
                screens += Send("click UIManage/m_UINotice/m_okbtn");
            return screens + Until("screen UIManage/m_UIMainGame");
        }
    }
}
