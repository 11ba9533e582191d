// Stand-in for the game's servers: the in-memory state (accounts, actors and what they own) and the commands that change it.
using System;
using System.Collections.Generic;
using System.Linq;
using Dravalix.MWKShareLib;
using UtilityLib;

namespace GameServer
{
    /// <summary>A reply that refuses a command: the dispatcher answers with this MWKResultValue.</summary>
    public class Refusal : Exception
    {
        public readonly MWKResultValue Code;
        public Refusal(MWKResultValue code) : base(code.ToString()) { Code = code; }
    }

    /// <summary>One account and everything its actor owns.</summary>
    public partial class Account
    {
        public string Name, Password, UnityID;
        public bool Bound;
        public Actor Actor;
        public ActorExtraData Extra;
        public ActorFriendData FriendData;
        public DailyRewardData Daily;
        public StaticActivityData StaticAct;
        public List<RoleData> Roles = new List<RoleData>();
        public List<PetData> Pets = new List<PetData>();
        public List<Item> Items = new List<Item>();
        public List<Chip> Chips = new List<Chip>();
        public List<EquipData> Equips = new List<EquipData>();
        public List<MailData> Mails = new List<MailData>();
        public int MailsSent;
        public DateTime ScoreWeek;
        public List<int> Friends = new List<int>(), Inviters = new List<int>();
    }

    /// <summary>
    /// The servers' state. Every command runs under one lock; values and prices come from the tables
    /// (MWKConstData.Reader, loaded from data/tables at start).
    /// </summary>
    public partial class World
    {
        public readonly object Lock = new object();
        public string GameUrl, PatchUrl, ActionHost = "127.0.0.1";
        public int ActionPort;

        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
        readonly Dictionary<(VerificationCodeType, string), int> codes = new Dictionary<(VerificationCodeType, string), int>();
        readonly List<string> broadcasts = new List<string>();
        /// <summary>The operators' notices that every actor gets at login (until each one's ValidTime).</summary>
        public readonly List<OfficialNotificationData> Notices = new List<OfficialNotificationData>
        {
            new OfficialNotificationData { ID = 1, ShowType = NoticeShowType.Notice, Title = "Welcome", Text = "Double coins every weekend!", CreateTime = DateTime.Today, ValidTime = DateTime.Today.AddYears(1) },
        };
        readonly Random random = new Random();
        int nextPID = 10001;

        /// <summary>Service name -> (true for the login server, handler).</summary>
        public readonly Dictionary<string, (bool login, Func<Command, Result> run)> Services = new Dictionary<string, (bool, Func<Command, Result>)>();

        public World()
        {
            Login<AccountLoginCommand>(AccountLogin);
            Login<MobileLoginCommand>(MobileLogin);
            Login<CMGAccountLoginCommand>(CMGLogin);
            Login<CreateAccountCommand>(CreateAccount);
            Login<GetVerificationCodeCommand>(GetVerificationCode);
            Login<ResetPasswordCommand>(ResetPassword);
            Game<BindingAccountCommand>(BindingAccount);
            Game<CreateActorCommand>(CreateActor);
            Game<ActorLoginCommand>(ActorLogin);
            Game<GetActorDataCommand>(GetActorData);
            Game<RoutineJobCommand>(RoutineJob);
            Game<ReceviedNoviceTeachingRewardCommand>(NoviceTeachingReward);
            Game<ReceviedDailyRewardCommand>(DailyReward);
            Game<ReceviedOnlineRewardCommand>(OnlineReward);
            Game<GetBattleServerInfoCommand>(BattleServerInfo);
            RegisterRoles();
            RegisterEquip();
            RegisterShop();
            RegisterSocial();
            RegisterRound();
            RegisterBattle();
        }

        // Each area of the game server registers its commands in a file of its own (World.*.cs).
        partial void RegisterRoles();
        partial void RegisterEquip();
        partial void RegisterShop();
        partial void RegisterSocial();
        partial void RegisterRound();
        partial void RegisterBattle();

        void Login<T>(Func<T, Result> run) where T : Command
            => Services[Program.ServiceName(typeof(T))] = (true, c => run((T)c));

        void Game<T>(Func<T, Account, Result> run) where T : MWKUserCommand
            => Services[Program.ServiceName(typeof(T))] = (false, c => run((T)c, Signed((T)c)));

        Account Signed(MWKUserCommand command)
        {
            Account account;
            if (command.Token == null || !tokens.TryGetValue(command.Token, out account))
                throw new Refusal(MWKResultValue.NOT_SIGN_IN);
            return account;
        }

        /// <summary>The actor of a token, for the action server; null when the token names none.</summary>
        public Actor ActorOf(string token) => token != null && tokens.TryGetValue(token, out Account a) ? a.Actor : null;

        // ---- login server ----

        MobileLoginResult SignIn(Account account)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = account;
            return new MobileLoginResult { NewToken = token, GameServerAddress = GameUrl, PatchServerAddress = PatchUrl, IsBind = account.Bound };
        }

        Account Find(string name) => name != null && accounts.TryGetValue(name, out Account a) ? a : null;

        Result AccountLogin(AccountLoginCommand c)
        {
            if (string.IsNullOrEmpty(c.Account) || string.IsNullOrEmpty(c.Password))
                throw new Refusal(MWKResultValue.Login_InvalidArgument);
            Account account = Find(c.Account) ?? throw new Refusal(MWKResultValue.Login_AccountNotExist);
            if (account.Password != c.Password)
                throw new Refusal(MWKResultValue.USER_LOGIN_MISMATCH);
            return SignIn(account);
        }

        /// <summary>A device's guest account, made on its first login; it stays a guest until BindingAccount.</summary>
        Result MobileLogin(MobileLoginCommand c)
        {
            if (string.IsNullOrEmpty(c.UnityID))
                throw new Refusal(MWKResultValue.Login_InvalidArgument);
            Account account = accounts.Values.FirstOrDefault(a => a.UnityID == c.UnityID);
            if (account == null)
                accounts["guest:" + c.UnityID] = account = new Account { Name = "guest:" + c.UnityID, UnityID = c.UnityID };
            return SignIn(account);
        }

        /// <summary>The account the China Mobile sign-in handed over: found by name, made on first use.</summary>
        Result CMGLogin(CMGAccountLoginCommand c)
        {
            if (string.IsNullOrEmpty(c.Account))
                throw new Refusal(MWKResultValue.Login_InvalidArgument);
            Account account = Find(c.Account);
            if (account == null)
                accounts[c.Account] = account = new Account { Name = c.Account, Bound = true };
            return SignIn(account);
        }

        Result GetVerificationCode(GetVerificationCodeCommand c)
        {
            string name = c.Account ?? "";
            if (c.CodeType == VerificationCodeType.ResetPassword)
            {
                if (Find(name) == null)
                    throw new Refusal(MWKResultValue.USER_HAVE_NO_PHONE);
            }
            else
            {
                if (!Utility.IsEmailOrMobile(name))
                    throw new Refusal(MWKResultValue.USER_INVALID_MOBILE_PHONE_NUMBER);
                if (Find(name) != null)
                    throw new Refusal(c.CodeType == VerificationCodeType.BindAccount ? MWKResultValue.USER_AlREADY_REGISTER : MWKResultValue.USER_EXIST);
            }
            int code = random.Next(100000, 1000000);
            codes[(c.CodeType, name)] = code;
            Console.WriteLine("verification code for {0}: {1}", name, code);
            return new GetVerificationCodeResult();
        }

        bool TakeCode(VerificationCodeType type, string account, int code)
        {
            if (account == null || !codes.TryGetValue((type, account), out int issued) || issued != code)
                return false;
            codes.Remove((type, account));
            return true;
        }

        Result CreateAccount(CreateAccountCommand c)
        {
            if (string.IsNullOrEmpty(c.Account) || string.IsNullOrEmpty(c.Password))
                throw new Refusal(MWKResultValue.CreateAccount_InvalidArgument);
            if (!Utility.IsEmailOrMobile(c.Account))
                throw new Refusal(MWKResultValue.USER_INVALID);
            if (Find(c.Account) != null)
                throw new Refusal(MWKResultValue.USER_EXIST);
            if (!TakeCode(VerificationCodeType.CreateAccount, c.Account, c.VerificationCode))
                throw new Refusal(MWKResultValue.USER_INVALID_VERIFICATION_CODE);
            accounts[c.Account] = new Account { Name = c.Account, Password = c.Password, Bound = true };
            return new CreateAccountResult();
        }

        Result ResetPassword(ResetPasswordCommand c)
        {
            Account account = Find(c.Account) ?? throw new Refusal(MWKResultValue.USER_HAVE_NO_PHONE);
            if (string.IsNullOrEmpty(c.NewPassword))
                throw new Refusal(MWKResultValue.Common_InvalidCommandArg);
            if (!TakeCode(VerificationCodeType.ResetPassword, c.Account, c.VerificationCode))
                throw new Refusal(MWKResultValue.USER_CHANGE_PASSWORD_MISMATCH);
            account.Password = c.NewPassword;
            return new ResetPasswordResult();
        }

        // ---- game server: account and actor ----

        /// <summary>Turns the token's guest account into an account with a name (phone or mail) and password.</summary>
        Result BindingAccount(BindingAccountCommand c, Account account)
        {
            if (account.Bound)
                throw new Refusal(MWKResultValue.BindingAccount_Binded);
            if (string.IsNullOrEmpty(c.Account) || string.IsNullOrEmpty(c.Password))
                throw new Refusal(MWKResultValue.BindingAccount_InvalidArgument);
            if (!Utility.IsEmailOrMobile(c.Account))
                throw new Refusal(MWKResultValue.USER_INVALID_MOBILE_PHONE_NUMBER);
            if (Find(c.Account) != null)
                throw new Refusal(MWKResultValue.USER_AlREADY_REGISTER);
            if (!TakeCode(VerificationCodeType.BindAccount, c.Account, c.VerificationCode))
                throw new Refusal(MWKResultValue.USER_INVALID_VERIFICATION_CODE);
            accounts.Remove(account.Name);
            account.Name = c.Account;
            account.Password = c.Password;
            account.Bound = true;
            accounts[account.Name] = account;
            return new BindingAccountResult();
        }

        /// <summary>
        /// The actor starts at level 1 with the new-account gifts of VARIABLE_INTEGER, full EP, the first free
        /// role and pet of ROLE_SETTING / PET_SETTING, and its share of the equipment and friend limits.
        /// </summary>
        Result CreateActor(CreateActorCommand c, Account account)
        {
            if (account.Actor != null)
                throw new Refusal(MWKResultValue.ActorLogin_MaxLimit);
            string name = (c.Name ?? "").Trim();
            if (name.Length == 0 || Table(104).Any(r => name.Contains((string)r["s_TEXT"])))
                throw new Refusal(MWKResultValue.CreateActor_NameErr);
            if (accounts.Values.Any(a => a.Actor != null && string.Equals(a.Actor.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new Refusal(MWKResultValue.USER_AlREADY_EXIST_ACTOR);
            DateTime now = DateTime.Now;
            int role = Starter(20), pet = Starter(22);
            account.Actor = new Actor
            {
                PID = nextPID++, Name = name, Level = 1, CreateTime = now, LastLoginTime = now, LastUpdateEPTime = now,
                Gold = Var("FirstCreatGift_Gold", 0), Gem = Var("FirstCreatGift_Diamond", 0),
                EnergyPoint = (short)Var("EnergyPointMax", 5), UseRoleID = role, UsePetID = pet,
                EquipTotalSpace = (short)Var("EquipSpaceLimit", 20), EquipInUseSpace = 1, AllEquipRecord = new byte[16],
            };
            account.Extra = new ActorExtraData { OnlineRewardStep = 0, OnlineRewardTime = now };
            account.Extra.RoleUnlockFlags[role] = true;
            account.Extra.PetUnlockFlags[pet] = true;
            account.FriendData = new ActorFriendData
            {
                FriendPoint = (short)Var("FirstCreatGift_Friend", 0), MaxCount = (short)Var("FriendMaxCount", 20),
                FriendPointReceiveLimit = (short)Var("ReceiveLimit", 100),
            };
            account.Daily = new DailyRewardData();
            account.StaticAct = new StaticActivityData { TotalRecord = Enumerable.Range(0, 3).Select(i => new StaticActivityData.Record { Received = new List<int>() }).ToList() };
            account.Roles.Add(new RoleData { ConstDataID = role, Level = 1, EquipSlotList = new List<long> { 0, 0, 0 } });
            if (pet > 0)
                account.Pets.Add(new PetData { ConstDataID = pet, Level = 1 });
            Broadcast(45, name);
            return new CreateActorResult();
        }

        /// <summary>The first row of a role/pet table that costs neither gold nor diamonds (else the first row).</summary>
        static int Starter(int table)
        {
            ConstDataRow[] rows = Table(table);
            ConstDataRow free = rows.FirstOrDefault(r => (int)r["n_GOLDEN_SELL"] == 0 && (int)r["n_DIAMOND_SELL"] == 0) ?? rows.FirstOrDefault();
            return free == null ? 0 : free.ID;
        }

        Account WithActor(Account account)
        {
            if (account.Actor == null)
                throw new Refusal(MWKResultValue.Common_ActorNotExist);
            NewDay(account);
            return account;
        }

        /// <summary>What restarts with a new day (online rewards, daily buy counts, friend point limit) and week (daily login rewards).</summary>
        void NewDay(Account a)
        {
            DateTime now = DateTime.Now, last = a.Actor.LastLoginTime;
            if (last.Date != now.Date)
            {
                a.Extra.DailyBuyEPCount = 0;
                a.Extra.DailyBuyGoldCount = 0;
                a.Extra.OnlineRewardStep = 0;
                a.Extra.OnlineRewardTime = now;
                a.FriendData.FriendPointReceiveLimit = (short)Var("ReceiveLimit", 100);
                a.FriendData.FriendLotteryRefreshCount = 0;
            }
            if (Week(last) != Week(now))
                a.Daily.GotCountFromWeek = 0;
            a.Actor.LastLoginTime = now;
            NewWeek(a);
        }

        /// <summary>A new week moves the weekly high score to last week's (none when a whole week went by) and starts again.</summary>
        static Account NewWeek(Account a)
        {
            DateTime week = Week(DateTime.Now);
            if (a.ScoreWeek != week)
            {
                a.Actor.LastWeekHighScore = a.ScoreWeek == week.AddDays(-7) ? a.Actor.WeeklyHighScore : 0;
                a.Actor.WeeklyHighScore = 0;
                a.Actor.BattleWeeklyHighScore = 0;
                a.ScoreWeek = week;
            }
            return a;
        }

        static DateTime Week(DateTime t) => t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7));

        Result ActorLogin(ActorLoginCommand c, Account account)
        {
            if (account.Actor == null)
                throw new Refusal(MWKResultValue.ActorLogin_ActorNotExist);
            WithActor(account);
            account.MailsSent = account.Mails.Count;
            return new ActorLoginResult
            {
                ActorData = account.Actor, ExtraData = account.Extra, RoleList = account.Roles, PetList = account.Pets,
                ItemList = account.Items, ChipList = account.Chips, ActorDailyRewardData = account.Daily, MailList = account.Mails,
                OfficialNotificationList = Notices.Where(n => n.ValidTime > DateTime.Now).ToList(), ActorFriendData = account.FriendData,
                FriendList = FriendsOf(account), FriendInviteList = InvitersOf(account), EquipList = account.Equips, StaticAct = account.StaticAct,
            };
        }

        Result GetActorData(GetActorDataCommand c, Account account)
        {
            WithActor(account);
            List<MailData> fresh = account.Mails.Skip(account.MailsSent).ToList();
            account.MailsSent = account.Mails.Count;
            return new GetActorDataResult
            {
                NewData = new GetActorDataResult.ActorNewData
                {
                    ActorData = account.Actor, ExtraData = account.Extra, NewMailList = fresh.Count > 0 ? fresh : null,
                    FriendList = FriendsOf(account), FriendInviteList = InvitersOf(account),
                },
            };
        }

        List<FriendData> FriendsOf(Account account) => account.Friends.Select(ByPID).Where(a => a != null).Select(NewWeek).Select(a => new FriendData
        {
            PID = a.Actor.PID, Name = a.Actor.Name, Level = a.Actor.Level, EXP = a.Actor.EXP, CreateTime = a.Actor.CreateTime,
            RoleID = a.Actor.UseRoleID, ConstDataID = a.Actor.UseRoleID, RoleLV = a.Roles.Where(r => r.ConstDataID == a.Actor.UseRoleID).Select(r => r.Level).FirstOrDefault(),
            PetID = a.Actor.UsePetID, PetLV = a.Pets.Where(p => p.ConstDataID == a.Actor.UsePetID).Select(p => p.Level).FirstOrDefault(),
            WeeklyHighScore = a.Actor.WeeklyHighScore, LastWeekHighScore = a.Actor.LastWeekHighScore, HighestScore = a.Actor.HighestScore,
            TotalBattleCount = a.Actor.TotalBattleCount, LastLoginTime = a.Actor.LastLoginTime,
        }).ToList();

        List<InviterData> InvitersOf(Account account) => account.Inviters.Select(ByPID).Where(a => a != null)
            .Select(a => new InviterData { PID = a.Actor.PID, Name = a.Actor.Name, Level = a.Actor.Level, RoleID = a.Actor.UseRoleID }).ToList();

        Account ByPID(int pid) => accounts.Values.FirstOrDefault(a => a.Actor != null && a.Actor.PID == pid);

        /// <summary>The latest server-wide news (e.g. new players), newest last.</summary>
        Result RoutineJob(RoutineJobCommand c, Account account) => new RoutineJobResult { BroadcastList = broadcasts.ToList() };

        void Broadcast(int systemText, params object[] args)
        {
            string text = (string)MWKConstData.Reader.GetRow(102, systemText)?["s_TEXT"];
            if (text == null)
                return;
            for (int i = 0; i < args.Length; i++)
                text = text.Replace("{" + i + "}", args[i].ToString());
            broadcasts.Add(text);
            if (broadcasts.Count > 10)
                broadcasts.RemoveAt(0);
        }

        Result BattleServerInfo(GetBattleServerInfoCommand c, Account account)
        {
            WithActor(account);
            return new GetBattleServerInfoResult { ConnectIP = ActionHost, ConnectPort = ActionPort };
        }

        // ---- game server: rewards ----

        Result NoviceTeachingReward(ReceviedNoviceTeachingRewardCommand c, Account account)
        {
            WithActor(account);
            if (account.Extra.ReceviedNoviceTeachingReward)
                throw new Refusal(MWKResultValue.ReceviedNoviceTeachingReward_Recevied);
            Give(account.Actor.AddCurrency(CurrencyType.Gold, Var("NoviceTeachingReward", 0)));
            account.Extra.ReceviedNoviceTeachingReward = true;
            return new ReceviedNoviceTeachingRewardResult { ActorGold = account.Actor.Gold };
        }

        /// <summary>The EVERYDAY_REWAROD row of the next login day of the week, once a day.</summary>
        Result DailyReward(ReceviedDailyRewardCommand c, Account account)
        {
            WithActor(account);
            DailyRewardData daily = account.Daily;
            if (daily.ReceviedDailyRewardTime.Date == DateTime.Now.Date)
                throw new Refusal(MWKResultValue.DailyReward_AlreadyReceivedReward);
            ConstDataRow row = MWKConstData.Reader.QueryFirstMatchedRow(21, "n_LOGIN_DAY", daily.GotCountFromWeek + 1)
                ?? throw new Refusal(MWKResultValue.DailyReward_DataNotExist);
            Actor actor = account.Actor;
            Give(actor.AddCurrency(CurrencyType.Gold, (int)row["n_GET_GOLD"]));
            Give(actor.AddCurrency(CurrencyType.Gem, (int)row["n_GET_DIAMOND"]));
            AddEP(actor, (int)row["n_GET_ENERGY"]);
            int itemID = (int)row["n_GET_ITEM_ID"];
            Item item = itemID > 0 ? AddItem(account, itemID, (int)row["n_GET_ITEM_COUNT"]) : null;
            daily.GotCountFromWeek++;
            daily.ReceviedDailyRewardTime = DateTime.Now;
            return new ReceviedDailyRewardResult
            {
                ActorGold = actor.Gold, ActorGem = actor.Gem, ActorEP = actor.EnergyPoint, ItemID = itemID,
                ItemCount = item == null ? (short)0 : item.Count, ActorDailyRewardData = daily,
            };
        }

        /// <summary>The ONLINE_REWARD row after the actor's step, once its n_CHECKPOINT minutes have passed since the last one.</summary>
        Result OnlineReward(ReceviedOnlineRewardCommand c, Account account)
        {
            WithActor(account);
            ActorExtraData extra = account.Extra;
            ConstDataRow row = MWKConstData.Reader.GetRow(44, extra.OnlineRewardStep + 1) ?? throw new Refusal(MWKResultValue.OnlineReward_MaxStep);
            if (DateTime.Now < extra.OnlineRewardTime.AddMinutes((int)row["n_CHECKPOINT"]))
                throw new Refusal(MWKResultValue.OnlineReward_RemainTime);
            Actor actor = account.Actor;
            Give(actor.AddCurrency(CurrencyType.Gold, (int)row["n_GOLD_REWARD"]));
            Give(actor.AddCurrency(CurrencyType.Gem, (int)row["n_DIAMOND_REWARD"]));
            AddEP(actor, (int)row["n_ENERGY_REWARD"]);
            account.FriendData.FriendPoint = (short)Math.Min(short.MaxValue, account.FriendData.FriendPoint + (int)row["n_FRIEND_REWARD"]);
            int chipID = (int)(MWKConstData.Reader.GetRow(20, actor.UseRoleID)?["n_CHIP_ID"] ?? 0);
            Chip chip = account.Chips.FirstOrDefault(x => x.ChipID == chipID) ?? new Chip { ChipID = chipID };
            if ((int)row["n_CHIP01_REWARD"] > 0 && !account.Chips.Contains(chip))
                account.Chips.Add(chip);
            chip.Count += (short)(int)row["n_CHIP01_REWARD"];
            extra.OnlineRewardStep++;
            extra.OnlineRewardTime = DateTime.Now;
            return new ReceviedOnlineRewardResult
            {
                ActorGold = actor.Gold, ActorGem = actor.Gem, ActorEP = actor.EnergyPoint, FriendPoint = account.FriendData.FriendPoint,
                ChipData = chip, ExtraData = extra,
            };
        }

        static void Give(MWKResultValue result)
        {
            if (result != MWKResultValue.Common_Success)
                throw new Refusal(result);
        }

        /// <summary>Adds EP (AddEnergyPoint counts the EP recovered so far in first).</summary>
        static void AddEP(Actor actor, int add)
        {
            if (add <= 0)
                return;
            actor.AddEnergyPoint((short)add);
        }

        static Item AddItem(Account account, int itemID, int count)
        {
            Item item = account.Items.FirstOrDefault(i => i.ItemID == itemID);
            if (item == null)
                account.Items.Add(item = new Item { ItemID = itemID });
            item.Count = (short)Math.Min(short.MaxValue, item.Count + count);
            return item;
        }

        static Chip AddChip(Account account, int chipID, int count)
        {
            Chip chip = account.Chips.FirstOrDefault(x => x.ChipID == chipID);
            if (chip == null)
                account.Chips.Add(chip = new Chip { ChipID = chipID });
            chip.Count = (short)Math.Min(short.MaxValue, chip.Count + count);
            return chip;
        }

        /// <summary>The pieces a round counted, added to the account's; gives the account's pieces of those kinds.</summary>
        static List<Chip> AddChips(Account account, List<Chip> got) =>
            (got ?? new List<Chip>()).Where(x => x != null && x.Count > 0).Select(x => AddChip(account, x.ChipID, x.Count)).ToList();

        // ---- tables ----

        static int Var(string name, int fallback) => MWKConstData.GetIntVariable(name, fallback);

        static ConstDataRow[] Table(int id) => MWKConstData.Reader.GetTable(id)?.Rows ?? ConstDataTable.EmptyRows;
    }
}
