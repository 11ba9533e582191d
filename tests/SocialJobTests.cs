using System.Text.RegularExpressions;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    public class SocialJobTests
    {
        const string Box = "MessageBoxManager(Clone)";
        const string Friends = "UIManage/m_UIFriendList";
        const string Mail = "UIManage/m_UIMail";

        /// <summary>Logs out and in again (not the day's first login) and closes the notice: the main menu shows what the server holds now.</summary>
        static string LogInAgain(GameSession game)
        {
            game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
            game.Send("click UIManage/m_UIGameSetting/m_btnLogout");
            game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
            game.Until("screen UIManage/m_UINotice");
            return game.Send("click UIManage/m_UINotice/m_okbtn");
        }

        [Fact]
        public void TwoAccountsBefriendThroughAMailedInvitationAndAGivenPointArrivesAsMail()
        {
            using (GameSession a = new GameSession())
            using (GameSession b = new GameSession())
            {
                a.RegisterAndLogIn("13977700101", "secret1", "soAnn");
                string pid = Label(a.Send("click UIManage/m_UIMainGame/m_btnFriendList"), Friends + "/m_labUserID/label");
                a.Send("click " + Friends + "/m_backbtn");

                b.RegisterAndLogIn("13977700102", "secret1", "soBob");
                b.Send("click UIManage/m_UIMainGame/m_btnFriendList");
                b.Send("click " + Friends + "/m_btnaddFriend");
                Shows("normalContentLab: Please enter a player ID.", b.Send("click " + Friends + "/m_btnConfrimAddFriend"));
                b.Send("click " + Box + "/confirmButton");
                b.Send("click " + Friends + "/m_btnaddFriend");
                b.Send("type " + Friends + "/m_labFriendPID 99999");
                Shows("normalContentLab: No player has that ID.", b.Send("click " + Friends + "/m_btnConfrimAddFriend"));
                b.Send("click " + Box + "/confirmButton");
                b.Send("click " + Friends + "/m_btnaddFriend");
                b.Send("type " + Friends + "/m_labFriendPID " + pid);
                Assert.Contains("res(InviteFriend)", b.Send("click " + Friends + "/m_btnConfrimAddFriend"));
                b.Send("click " + Friends + "/m_backbtn");

                // The invitation waits in Ann's mail box, on the invitations tab.
                LogInAgain(a);
                a.Send("click UIManage/m_UIMainGame/m_btnMail");
                string invites = a.Send("click " + Mail + "/mTagButton[3]");
                Assert.Equal("1", Label(invites, Mail + "/m_labMailNum[3]"));
                Shows(Mail + "/grid/itemPrefab000/m_labmailsubtopic: soBob", invites);
                Shows("normalContentLab: LV.1soBob想要与你成为好友！", a.Send("click " + Mail + "/grid/itemPrefab000/m_btnselfOpenMail"));
                Assert.Contains("\"n\":\"soBob\"", a.Send("click " + Box + "/twoButton"));
                Assert.Equal("0", Label(a.Send("wait 1"), Mail + "/m_labMailNum[3]"));
                a.Send("click " + Mail + "/m_backbtn");
                string list = a.Send("click UIManage/m_UIMainGame/m_btnFriendList");
                Assert.Equal("1/20", Label(list, Friends + "/m_labtotalShowFriendNum"));
                Shows(Friends + "/grid/itemPrefab000/m_labFriendName: soBob", list);
                string menu = a.Send("click " + Friends + "/m_backbtn");

                // Ann heads Bob's friend strip (the lower ID at equal scores): he gives her a point, and not again so soon.
                string ann = "UIManage/m_UIMainGame/m_scorllUIgrid/m_prefriendItem(Clone)";
                Shows(ann + "/m_labplayerID: soAnn", LogInAgain(b));
                Shows("pointContentLab: Give a friend point to soAnn?", b.Send("click " + ann + "/m_btnNeverSendState"));
                Assert.Contains("res(GiveFriendPoint)={\"fid\":" + pid, b.Send("click " + Box + "/twoButton"));
                b.Send("click " + ann + "/m_btnNeverSendState");
                Shows("normalContentLab: You gave this friend a point a short while ago. Try again later.", b.Send("click " + Box + "/twoButton"));
                b.Send("click " + Box + "/confirmButton");
                // That was the day's quest "Give a friend a point": listed first, its diamond is Bob's to take, once.
                string quest = "UIManage/m_UIQuest/listComponent/grid/itemPrefab000";
                string quests = b.Send("click UIManage/m_UIMainGame/m_btnQuest");
                Shows(quest + "/nameLabel: Give a friend a point", quests);
                Shows(quest + "/progressLabel: 1[ffff00]/1[-]", quests);
                Assert.Contains("res(ReceivedDailyQuestReward)={\"ge\":11", b.Send("click " + quest + "/receiveButton"));
                string taken = b.Send("wait 1");
                Assert.Contains(quest + "/hasReceivedLabel", taken);
                Assert.DoesNotContain(quest + "/receiveButton", taken);
                // The achievements tab: the first step of one-round scores, not reached by an actor who has not played.
                string steps = b.Send("click UIManage/m_UIQuest/achieventCheckbox");
                Shows(quest + "/nameLabel: Rookie", steps);
                Shows(quest + "/progressLabel: 0[ffff00]/10000[-]", steps);
                Assert.Contains(quest + "/inProgressLabel", steps);
                Assert.Equal("11", Label(b.Send("click UIManage/m_UIQuest/backButton"), "UIManage/m_UIMainGame/daimondLabel"));
                // Set up: a round of 12000 (playing one that long takes minutes); after the next login Rookie is Bob's to take, once.
                GameServer.World.Running.Change("13977700102", bob => bob.Actor.HighestScore = 12000);
                LogInAgain(b);
                b.Send("click UIManage/m_UIMainGame/m_btnQuest");
                Shows(quest + "/progressLabel: 10000[ffff00]/10000[-]", b.Send("click UIManage/m_UIQuest/achieventCheckbox"));
                Assert.Contains("res(ReceivedAchievementReward)", b.Send("click " + quest + "/receiveButton"));
                Assert.DoesNotContain(quest + "/receiveButton", b.Send("wait 1"));
                Assert.Equal("16", Label(b.Send("click UIManage/m_UIQuest/backButton"), "UIManage/m_UIMainGame/daimondLabel"));
                b.Send("click UIManage/m_UIMainGame/m_btnFriendList");
                b.Send("click " + Friends + "/m_btnaddFriend");
                b.Send("type " + Friends + "/m_labFriendPID " + pid);
                Shows("normalContentLab: You are friends already.", b.Send("click " + Friends + "/m_btnConfrimAddFriend"));

                // Ann finds the point in her mail (friends tab) and takes it: 50 + 10 friend points.
                Assert.Equal("50", Label(LogInAgain(a), "UIManage/m_UIMainGame/friendPointLabel"));
                a.Send("click UIManage/m_UIMainGame/m_btnMail");
                string gift = a.Send("click " + Mail + "/mTagButton[1]");
                Shows(Mail + "/grid/itemPrefab000/m_labmailsubtopic: soBob", gift);
                Shows(Mail + "/grid/itemPrefab000/m_labrewardNum: +10", gift);
                a.Send("click " + Mail + "/grid/itemPrefab000/m_btnselfOpenMail");
                Assert.Contains("\"fp\":60", a.Send("click " + Box + "/confirmButton"));
                a.Send("wait 1");
                Assert.Equal("60", Label(a.Send("click " + Mail + "/m_backbtn"), "UIManage/m_UIMainGame/friendPointLabel"));

                // Ann looks at Bob's profile and deletes him: her list is empty again.
                a.Send("click UIManage/m_UIMainGame/m_btnFriendList");
                Shows("UIManage/m_UIPlayerInformation/nameLabel: soBob", a.Send("click " + Friends + "/grid/itemPrefab000/m_btnShowSelfInformation"));
                Assert.Contains("res(DeleteFriend)={\"fid\":", a.Send("click UIManage/m_UIPlayerInformation/deleteFriendButton"));
                Assert.Equal("0/20", Label(a.Screen, Friends + "/m_labtotalShowFriendNum"));
                Assert.DoesNotContain(Friends + "/grid/itemPrefab000/m_labFriendName", a.Screen);
            }
        }

        [Fact]
        public void AnActorTakesItsLoginAndActivityRewardsOnceBuysFriendSlotsAndQuitsWithTheBackKey()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13977700201", "secret1", "soCat");
                const string Menu = "UIManage/m_UIMainGame";

                // The first online reward is due a minute after the actor began: until then the button only previews it.
                string wait = Label(game.Send("click " + Menu + "/onlineButton"), Menu + "/onlineRewardNeedTimeLab");
                Assert.DoesNotContain("req(ReceviedOnlineReward)", game.Screen);
                System.DateTime due = System.DateTime.UtcNow + System.TimeSpan.ParseExact(wait, @"mm\:ss", null);

                // Day 1 of the week's login rewards: 100 coins, then the button is gone until tomorrow.
                game.Send("click " + Menu + "/m_btnSign");
                Assert.Contains("res(ReceviedDailyReward)={\"gd\":1100", game.Send("click UIManage/m_UILoginReward/getRewardButton"));
                Assert.DoesNotContain("button UIManage/m_UILoginReward/getRewardButton", game.Screen);
                Assert.Equal("1100", Label(game.Send("click UIManage/m_UILoginReward/m_backbtn"), Menu + "/coinLabel"));
                Assert.DoesNotContain("button UIManage/m_UILoginReward/getRewardButton", game.Send("click " + Menu + "/m_btnSign"));
                game.Send("click UIManage/m_UILoginReward/m_backbtn");

                // The daily-login activity: "Log in 1 day" (third on the list) is done and gives 200 coins, once.
                string details = Menu + "/actionWindow/mainAction/uiDetailsAction/actionListGird/preActionItem(Clone)";
                game.Send("click " + Menu + "/actionButton");
                string activity = game.Send("click " + Menu + "/actionWindow/mainAction/actionItemListGird/preActionItem(Clone)/detailButton");
                Shows(details + "#3/getRewardConditionLab: Log in 1 day", activity);
                Shows(details + "/rewardTotalNeedFinishedNum: /3", activity);
                Shows(details + "/riceiveRewardsButton is not enabled", game.Send("click " + details + "/riceiveRewardsButton"));
                Assert.Contains("\"go\":1300", game.Send("click " + details + "#3/riceiveRewardsButton"));
                Assert.Contains("res(ReceviedStaticActivityReward)", game.Screen);
                Assert.Equal("1300", Label(game.Send("wait 1"), Menu + "/coinLabel"));
                game.Send("click " + Menu + "/actionWindow/mainAction/uiDetailsAction/backButton");
                game.Send("click " + Menu + "/actionWindow/mainAction/backButton");

                // Five more friend slots for the ten diamonds; then there are none left for more.
                game.Send("click " + Menu + "/m_btnFriendList");
                Shows("normalContentLab: Spend 10 diamonds for 5 more friend slots?", game.Send("click " + Friends + "/m_btnAddFriendMaxNum"));
                Assert.Contains("res(BuyFriendCount)={\"c\":25", game.Send("click " + Box + "/twoButton"));
                Assert.Equal("0/25", Label(game.Screen, Friends + "/m_labtotalShowFriendNum"));
                game.Send("click " + Friends + "/m_btnAddFriendMaxNum");
                Shows("normalContentLab: Not enough diamonds.", game.Send("click " + Box + "/twoButton"));
                game.Send("click " + Box + "/confirmButton");
                game.Send("click " + Friends + "/m_backbtn");

                // Once due, the online reward gives its 100 coins.
                int left = (int)System.Math.Ceiling((due - System.DateTime.UtcNow).TotalSeconds) + 1;
                if (left > 0) game.Send("wait " + left);
                Assert.DoesNotContain("label " + Menu + "/onlineRewardNeedTimeLab", game.Send("click " + Menu + "/onlineButton"));
                Assert.Contains("res(ReceviedOnlineReward)={\"gd\":1400", game.Send("click " + Menu + "/onlineWindow/onlineRewards/receiveOnlineRewardsButton"));
                Assert.Equal("1400", Label(game.Send("wait 1"), Menu + "/coinLabel"));

                // The back key asks the billing SDK's exit dialog, which ends the game.
                Assert.Throws<System.InvalidOperationException>(() => game.Send("key Escape"));
            }
        }

        [Fact]
        public void TheSlotMachineSpinsForFriendPointsAndRefreshesItsSlotsForDiamonds()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13977700301", "secret1", "soDan");
                const string Slots = "UIManage/m_UIMainGame/gamblingWindow/m_aniGamblingBounce/mUIGambling";

                // Eight slots drawn by the server, each shown with its amount.
                string machine = game.Send("click UIManage/m_UIMainGame/openGamblingButton");
                Match drawn = Regex.Match(machine, @"res\(GetFriendLotteryData\)=\{""gd"":\{""sl"":\[(.*?)\]");
                Assert.Equal(8, Regex.Matches(drawn.Groups[1].Value, @"""n"":").Count);
                Assert.Equal(Regex.Match(drawn.Groups[1].Value, @"""n"":(\d+)").Groups[1].Value, Label(machine, Slots + "/mLabItemCount[0]"));

                // A pull of the lever costs 20 of the 50 friend points; the marker stops on the prize the server drew.
                string spin = game.Send("drag " + Slots + "/mBtnPlay 0 -50");
                Assert.Contains("res(PlayFriendLottery)={\"rw\":", spin);
                Assert.Contains("\"fp\":30", spin);
                string won = game.Until("mLabShow: You won");
                Shows(Slots + "/mLabTotalFrindShip: 30", won);
                Assert.Matches(@"showBubble/mLabShow: You won (Coins|Energy|Diamonds|Experience) \d+", won);

                // New slots for 10 of the 10 diamonds; the next refresh finds too few diamonds.
                Shows("normalContentLab: Refresh the slots for 10 diamonds?", game.Send("click " + Slots + "/mBtnUpdate"));
                Assert.Contains("res(RefreshFriendLottery)={\"rc\":1", game.Send("click " + Box + "/twoButton"));
                Shows("normalContentLab: Not enough diamonds. Buy some now?", game.Send("click " + Slots + "/mBtnUpdate"));
                game.Send("click " + Box + "/oneButton");
                game.Send("click " + Slots + "/mBtnBack");
                Assert.Equal("0", Label(game.Screen, "UIManage/m_UIMainGame/daimondLabel"));
            }
        }
    }
}
