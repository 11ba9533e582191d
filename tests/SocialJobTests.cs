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

                // Bob is second on the menu's friend strip: Ann gives him a point, and not again so soon.
                string bob = "UIManage/m_UIMainGame/m_scorllUIgrid/m_prefriendItem(Clone)#2";
                Shows(bob + "/m_labplayerID: soBob", menu);
                Shows("normalContentLab: Give a friend point to soBob?", a.Send("click " + bob + "/m_btnNeverSendState"));
                Assert.Contains("res(GiveFriendPoint)={\"fid\":", a.Send("click " + Box + "/twoButton"));
                a.Send("click " + bob + "/m_btnNeverSendState");
                Shows("normalContentLab: You gave this friend a point a short while ago. Try again later.", a.Send("click " + Box + "/twoButton"));
                a.Send("click " + Box + "/confirmButton");

                // Bob finds the point in his mail (friends tab) and takes it: 50 + 10 friend points.
                Assert.Equal("50", Label(LogInAgain(b), "UIManage/m_UIMainGame/friendPointLabel"));
                b.Send("click UIManage/m_UIMainGame/m_btnMail");
                string gift = b.Send("click " + Mail + "/mTagButton[1]");
                Shows(Mail + "/grid/itemPrefab000/m_labmailsubtopic: soAnn", gift);
                Shows(Mail + "/grid/itemPrefab000/m_labrewardNum: +10", gift);
                b.Send("click " + Mail + "/grid/itemPrefab000/m_btnselfOpenMail");
                Assert.Contains("\"fp\":60", b.Send("click " + Box + "/confirmButton"));
                b.Send("wait 1");
                Assert.Equal("60", Label(b.Send("click " + Mail + "/m_backbtn"), "UIManage/m_UIMainGame/friendPointLabel"));
            }
        }
    }
}
