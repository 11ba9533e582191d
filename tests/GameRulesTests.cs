/*
 * Checks the login-to-menu rules from two sides. Two tests run the real player through GameSession
 * against a login URL that refuses connections or never answers. One calls LoadAssetManager's
 * download callback by reflection. The others call SaveLocalDataManager and the ConstData lookups
 * directly. Each test that saves points Engine.Configure at a new temp folder, so no test reads
 * another test's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine.Internal;
using UtilityLib;
using Xunit;

namespace Tests
{
    /// <summary>The rules the login-to-menu jobs rest on: ServerService's error handling, local saves, table lookups.</summary>
    public class GameRulesTests
    {
        /// <summary>
        /// Binds loopback port 0 so the OS picks a free port, then stops listening, so nothing
        /// listens on the returned port and connections to it are refused.
        /// </summary>
        static int ClosedPort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Fills the login screen's account and password fields; the tests then click the login
        /// button themselves.
        /// </summary>
        static void TypeLogin(GameSession game)
        {
            game.Send("type UIManage/m_UISimpleLogin/accounInput 13944400001");
            game.Send("type UIManage/m_UISimpleLogin/passwordInput secret123");
        }

        [Fact]
        public void NoNetworkOffersARetryFiveTimesThenGoesBackToTheLoginScreen()
        {
            using (GameSession game = new GameSession(("MWK_LOGIN_URL", "http://127.0.0.1:" + ClosedPort() + "/")))
            {
                TypeLogin(game);
                string error = game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                Assert.Contains("normalContentLab: 网络异常,建议确认网络通畅后重试.", error);
                // Confirm clicks 1 to 4 each send AccountLogin again and show the error again; the
                // fifth confirm sends nothing and returns to the login screen.
                for (int retry = 1; retry < 5; retry++)
                {
                    Assert.Contains("req(AccountLogin)", game.Send("click MessageBoxManager(Clone)/confirmButton"));
                    Assert.Contains("normalContentLab: 网络异常", game.Screen);
                }
                string offline = game.Send("click MessageBoxManager(Clone)/confirmButton");
                Assert.DoesNotContain("req(AccountLogin)", offline);
                Assert.Contains("screen UIManage/m_UISimpleLogin", offline);
            }
        }

        [Fact]
        public void AServerThatDoesNotAnswerTimesOutWithAMessage()
        {
            // This listener accepts connections but never reads or replies, so the request stays
            // open until the client gives up.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                using (GameSession game = new GameSession(("MWK_LOGIN_URL", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/")))
                {
                    TypeLogin(game);
                    game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                    // Waiting 11 seconds lets the client's timeout fire and show its message box.
                    Assert.Contains("normalContentLab: 连线逾时", game.Send("wait 11"));
                    Assert.Contains("screen UIManage/m_UISimpleLogin", game.Send("click MessageBoxManager(Clone)/confirmButton"));
                }
            }
            finally { silent.Stop(); }
        }

        [Fact]
        public void APatchListThatCannotBeFetchedShowsTheNetworkErrorAndOkFetchesItAgain()
        {
            Engine.Configure(Path.Combine(Path.GetTempPath(), "mwk-patch-" + Guid.NewGuid().ToString("N")));
            // A box of its own, as one that an earlier test left open would hold the message back.
            typeof(MainManage).GetField("m_MessageBoxManager", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            // Points the patch download at a closed port, so fetching the patch list fails.
            ResourceManager.Instance.DownloadURL = "http://127.0.0.1:" + ClosedPort() + "/";
            LoadAssetManager loader = new UnityEngine.GameObject("loader").AddComponent<LoadAssetManager>();
            List<string> lines = new List<string>();
            // Routes Engine.Output into lines; the finally block restores it, so later tests print
            // as before.
            Action<string> output = Engine.Output;
            Engine.Output = lines.Add;
            try
            {
                // What the list's download hands over when the patch server cannot be reached (no frames run here).
                typeof(LoadAssetManager).GetMethod("DownloadOutputCallback", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(loader, new object[] { "Connection refused", null });
                Assert.Contains("Warning: AddNewMessage=网络异常,建议确认网络通畅后重试.", lines);
                // Confirming the box must request the list again, which the check below finds by
                // its URL and query prefix.
                MainManage.GetMessageBoxManager().SendMessage("ClickConfirmButton");
            }
            finally { Engine.Output = output; }
            Assert.Contains(lines, l => l.StartsWith(ResourceManager.Instance.DownloadURL + "OutPutFile.txt?p="));
            // The retry started a download coroutine; it is stopped because no frames run here to
            // finish it.
            loader.StopAllCoroutines();
        }

        [Fact]
        public void LocalSavesKeepMailStatusAndLoginTimePerActor()
        {
            Engine.Configure(Path.Combine(Path.GetTempPath(), "mwk-saves-" + Guid.NewGuid().ToString("N")));
            Actor actor = new Actor { PID = 42 };
            Dictionary<string, MailStatusData> status = new Dictionary<string, MailStatusData>
            {
                { "System7", new MailStatusData { mailStyle = MailStyle.System, SeqID = 7, IsRead = true } },
            };
            SaveLocalDataManager.Instance.SaveMailStatus(actor, status);
            Dictionary<string, MailStatusData> read = SaveLocalDataManager.Instance.ReadMailStatus(actor);
            Assert.True(read["System7"].IsRead);
            Assert.Equal(7, read["System7"].SeqID);
            // Another PID reads an empty dictionary, so mail status is stored per actor, not
            // shared.
            Assert.Empty(SaveLocalDataManager.Instance.ReadMailStatus(new Actor { PID = 43 }));

            // Before any save, the login time reads as DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, SaveLocalDataManager.Instance.ReadLoginTime(actor));
            DateTime login = new DateTime(2026, 12, 1, 8, 30, 0);
            SaveLocalDataManager.Instance.SaveLoginTime(actor, login);
            Assert.Equal(login, SaveLocalDataManager.Instance.ReadLoginTime(actor));
        }

        [Fact]
        public void TableLookupsFillRowClassesByColumnAndReplaceTextArguments()
        {
            // Builds a table package from the repo's table sources into a temp file. The file is
            // deleted right after Load, so the checks rely on Load having read it in full.
            string spk = Path.Combine(Path.GetTempPath(), "mwk-lookups-" + Guid.NewGuid().ToString("N") + ".spk");
            GameServer.SpkWriter.Write(Path.Combine(GameSession.Repo, "data", "tables"), spk);
            // Clears the process-wide reader first, as GameSession also loads its own package into
            // it.
            ConstData.Instance.Clear();
            ConstData.Instance.Load(spk);
            File.Delete(spk);

            ConstDataRow row = ConstData.Instance.GetRow((int)ConstTableID.PLAYER_LV, 2);
            // Get<T> must fill each field from the column of the same name; each field is compared
            // with the raw row.
            PLAYER_LV level = ConstDataHelp.Get<PLAYER_LV>((int)ConstTableID.PLAYER_LV, 2);
            Assert.Equal((int)row["n_EXP"], level.n_EXP);
            Assert.Equal((float)row["f_STAR_ADD"], level.f_STAR_ADD);
            // A row ID that isn't in the table gives null rather than an exception.
            Assert.Null(ConstDataHelp.Get<PLAYER_LV>((int)ConstTableID.PLAYER_LV, 99999));
            Assert.Equal((int)ConstData.Instance.GetRow(1, 1)["n_VALUE_VARIABLE"], ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.EnergyPointMax));

            string template = (string)ConstData.Instance.GetRow((int)ConstTableID.SYSTEM_TEXT, 26)["s_TEXT"];
            Assert.Contains("{0}", template);
            // GetSystemText puts the argument in place of {0}, so the result must equal a plain
            // Replace on the template.
            Assert.Equal(template.Replace("{0}", "Ann"), ConstDataHelp.GetSystemText(26, "Ann"));
        }
    }
}
