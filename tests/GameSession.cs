using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UtilityLib;

namespace Tests
{
    /// <summary>
    /// The program as a user runs it: the server stand-in in this process (started once, its log kept here), and the
    /// player with the game in a process of its own per session, fed typed lines and read back screen by screen.
    /// </summary>
    public sealed partial class GameSession : IDisposable
    {
        static readonly object serverLock = new object();
        static StringWriter serverLog;
        static string loginUrl, spkPath;

        readonly Process player;
        readonly StringBuilder output = new StringBuilder();
        readonly string dataDir;
        int blocks;
        DateTime lastLine;

        /// <summary>What the player printed after the last line sent (its Debug.Log lines and screens).</summary>
        public string Screen { get; private set; }

        public static string Repo
        {
            get
            {
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "MWKClient.slnx"))) return d.FullName;
                throw new DirectoryNotFoundException("MWKClient.slnx");
            }
        }

        static string Config => new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;

        static void StartServer()
        {
            lock (serverLock)
            {
                if (loginUrl == null)
                {
                    spkPath = Path.Combine(Path.GetTempPath(), "mwk-tests-" + Guid.NewGuid().ToString("N") + ".spk");
                    GameServer.Program.Main(new[] { "--tables", Path.Combine(Repo, "data", "tables"), "--write-spk", spkPath });
                    int[] ports = Enumerable.Range(0, 4).Select(_ => FreePort()).ToArray();
                    serverLog = new StringWriter();
                    Console.SetOut(TextWriter.Synchronized(serverLog));
                    ConstData.Instance.Clear();
                    new Thread(() => GameServer.Program.Main(new[] { "--login-port", ports[0] + "", "--game-port", ports[1] + "", "--patch-port", ports[2] + "", "--action-port", ports[3] + "" })) { IsBackground = true }.Start();
                    for (int i = 0; i < 300 && !ServerLog.Contains("ready"); i++) Thread.Sleep(50);
                    loginUrl = "http://127.0.0.1:" + ports[0] + "/";
                }
                // The library tests share the process-wide table reader: the server reads the game's tables.
                ConstData.Instance.Clear();
                ConstData.Instance.Load(spkPath);
            }
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Asserts that a screen shows a text, printing the whole screen when it does not.</summary>
        public static void Shows(string text, string screen) => Xunit.Assert.True(screen.Contains(text), "not found: " + text + "\n" + screen);

        /// <summary>The text a label shows last in the screens given.</summary>
        public static string Label(string screens, string path) => Regex.Matches(screens, Regex.Escape(path) + ": (.*)").Select(m => m.Groups[1].Value.TrimEnd()).LastOrDefault();

        public static string ServerLog => serverLog == null ? "" : serverLog.ToString();

        /// <summary>The last verification code the server sent for an account or mobile number.</summary>
        public static string Code(string account)
        {
            MatchCollection codes = Regex.Matches(ServerLog, "verification code for " + Regex.Escape(account) + @": (\d+)");
            return codes.Count == 0 ? null : codes[codes.Count - 1].Groups[1].Value;
        }

        /// <summary>Starts the player on scene 0; env adds settings (e.g. the China Mobile account).</summary>
        public GameSession(params (string, string)[] env)
        {
            StartServer();
            dataDir = Path.Combine(Path.GetTempPath(), "mwk-player-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dataDir, "StreamingAssets"));
            File.Copy(spkPath, Path.Combine(dataDir, "StreamingAssets", "MWK_GAMEDATA.spk"));
            string bin = Path.Combine("bin", Config, "net10.0");
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8,
            };
            foreach (string a in new[] { Path.Combine(Repo, "stubs", "Player", bin, "Player.dll"), "--game", Path.Combine(Repo, "Game", bin, "Game.dll"), "--data", dataDir })
                start.ArgumentList.Add(a);
            start.Environment["MWK_LOGIN_URL"] = loginUrl;
            foreach ((string key, string value) in env) start.Environment[key] = value;
            player = Process.Start(start);
            player.OutputDataReceived += (s, e) => { lock (output) { if (e.Data != null) { output.AppendLine(e.Data); lastLine = DateTime.UtcNow; if (e.Data.StartsWith("== ")) blocks++; } } };
            player.BeginOutputReadLine();
            Await(1);
        }

        /// <summary>Types one line into the player and returns what it printed up to its next screens.</summary>
        public string Send(string line)
        {
            int before;
            lock (output) before = blocks;
            player.StandardInput.WriteLine(line);
            player.StandardInput.Flush();
            return Await(before + 1);
        }

        string Await(int count)
        {
            Stopwatch waited = Stopwatch.StartNew();
            while (waited.Elapsed < TimeSpan.FromSeconds(60))
            {
                lock (output)
                {
                    // The block's lines follow its header at once: it is whole when the output has been quiet a moment.
                    if (blocks >= count && DateTime.UtcNow - lastLine > TimeSpan.FromMilliseconds(200))
                    {
                        string all = output.ToString();
                        int from = all.LastIndexOf("\n> ", StringComparison.Ordinal);
                        Screen = from < 0 ? all : all.Substring(from + 1);
                        return Screen;
                    }
                }
                if (player.HasExited) throw new InvalidOperationException("the player ended:\n" + output);
                Thread.Sleep(50);
            }
            throw new TimeoutException("no screens after 60 s:\n" + output);
        }

        /// <summary>Waits (a second at a time, at most 20) until the screen shows text, as a user waits out a slow load; returns all it printed meanwhile.</summary>
        public string Until(string text)
        {
            string screens = Screen;
            for (int i = 0; i < 20 && !Screen.Contains(text); i++) screens += Send("wait 1");
            return screens;
        }

        /// <summary>Fills and sends the register screen from the login screen with the code the server sent; returns the register button's reply.</summary>
        public string Register(string mobile, string password, string nickname)
        {
            Send("click UIManage/m_UISimpleLogin/registerButton");
            Send("type UIManage/m_UIUserRigister/m_uiLabels[0] " + mobile);
            Send("click UIManage/m_UIUserRigister/m_btnsendConfirmNum");
            for (int i = 0; i < 20 && Code(mobile) == null; i++) Send("wait 1");
            Send("type UIManage/m_UIUserRigister/m_uiLabels[1] " + password);
            Send("type UIManage/m_UIUserRigister/m_uiLabels[2] " + password);
            Send("type UIManage/m_UIUserRigister/m_uiLabels[3] " + nickname);
            Send("type UIManage/m_UIUserRigister/m_uiLabels[4] " + Code(mobile));
            return Send("click UIManage/m_UIUserRigister/m_btnRegisterUser");
        }

        /// <summary>Registers and logs in (the day's first login: past last week's ranking): the main menu is showing after it, its data fetched.</summary>
        public string RegisterAndLogIn(string mobile, string password, string nickname)
        {
            Register(mobile, password, nickname);
            Until("screen UIManage/m_UISimpleLogin ");
            Send("click UIManage/m_UISimpleLogin/accounLoginButton");
            Until("screen UIManage/m_UIRanklistLastWeek");
            Send("click UIManage/m_UIRanklistLastWeek/m_okbtn");
            return Until("res(GetActorData)");
        }

        public void Dispose()
        {
            try
            {
                if (!player.HasExited) { player.StandardInput.WriteLine("quit"); player.StandardInput.Close(); }
                if (!player.WaitForExit(10000)) player.Kill();
            }
            catch (InvalidOperationException) { }
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
            string log = Environment.GetEnvironmentVariable("MWK_TEST_LOG");
            if (log != null) lock (output) File.AppendAllText(log, output.ToString());
        }
    }
}
