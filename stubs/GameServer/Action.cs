// Stand-in for the game's servers: the action (battle) server, which keeps the connected players, pairs two and relays their round to each other.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Dravalix.MWKShareLib;
using JsonFx.Json;
using UtilityLib;

namespace GameServer
{
    /// <summary>One connection to the action server and the player it signed in as (Action_ActorLogin).</summary>
    public class ActionPlayer
    {
        readonly TcpClient client;
        readonly Stream stream;
        public Account Account;
        public int PID => Account?.Actor?.PID ?? 0;
        /// <summary>In the battle lobby: others may pair with or invite this player.</summary>
        public bool InLobby;
        /// <summary>The player this one invited and waits for (0: none).</summary>
        public int InviteTo;
        public ActionRoom Room;
        public bool Ready;
        public int TotalGameTime;
        /// <summary>The positions and score sent since the partner last asked (UpdatePlayerPos).</summary>
        public List<Postion> Moves = new List<Postion>();
        public int Score;

        public ActionPlayer(TcpClient client) { this.client = client; stream = client.GetStream(); }

        public void Send(MWKUserResult result)
        {
            result.serverNowTime = DateTime.Now;
            byte[] head = Encoding.UTF8.GetBytes(result.GetType().Name), body = StringBoxer.Box(JsonWriter.Serialize(result));
            try
            {
                lock (stream)
                {
                    Program.WriteBlock(stream, head);
                    Program.WriteBlock(stream, body);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Close() => client.Close();
    }

    /// <summary>Two paired players from the game's start to their game over; the shared monsters' HP and random events.</summary>
    public class ActionRoom
    {
        public readonly List<ActionPlayer> Players = new List<ActionPlayer>();
        public int InviterPID;
        public short MapNo;
        /// <summary>Both were told to start (P2P_S2C_ON_READY_GO): from then on a partner's loss is told as a disconnect.</summary>
        public bool Started;
        public readonly Dictionary<int, long> MonsterHP = new Dictionary<int, long>();
        public readonly List<short> Events = new List<short>();
    }

    public partial class World
    {
        /// <summary>A push carries a sequence no client waits for, so its ResultValue dispatches it.</summary>
        const int PushSeq = -1;

        readonly Dictionary<int, ActionPlayer> online = new Dictionary<int, ActionPlayer>();
        readonly List<ActionPlayer> randomWait = new List<ActionPlayer>();
        readonly Dictionary<string, (Type result, Func<MWKUserCommand, ActionPlayer, MWKUserResult> run)> actions
            = new Dictionary<string, (Type, Func<MWKUserCommand, ActionPlayer, MWKUserResult>)>();

        void Act<TC, TR>(Func<TC, ActionPlayer, TR> run) where TC : MWKUserCommand where TR : MWKUserResult, new()
            => actions[typeof(TC).Name] = (typeof(TR), (c, p) => run((TC)c, p));

        void RegisterActions()
        {
            Act<Action_ActorLoginCommand, Action_ActorLoginResult>(ActionLogin);
            Act<Action_EnterBattleLobbyCommand, Action_EnterBattleLobbyResult>(EnterLobby);
            Act<Action_LeaveBattleCommand, Action_LeaveBattleResult>((c, p) => { LeaveLobby(Signed(p)); return new Action_LeaveBattleResult(); });
            Act<Action_AutoPairCommand, Action_AutoPairResult>(AutoPair);
            Act<Action_LeaveRandomPairCommand, Action_LeaveRandomPairResult>((c, p) => { randomWait.Remove(Signed(p)); return new Action_LeaveRandomPairResult(); });
            Act<Action_FriendPairCommand, Action_FriendPairResult>(FriendPair);
            Act<Action_InviteBattleCommand, Action_InviteBattleResult>(InviteBattle);
            Act<Action_ReplyInviteBattleCommand, Action_ReplyInviteBattleResult>(ReplyInvite);
            Act<Action_BattleReadyGoCommand, Action_S2C_ReadyGoResult>(ReadyGo);
            Act<Action_UpdatePlayerPosCommand, Action_UpdatePlayerPosResult>(UpdatePlayerPos);
            Act<Action_AttackMonsterCommand, Action_AttackMonsterResult>(AttackMonster);
            Act<Action_BattleResetMonsterHPCommand, Action_BattleResetMonsterHPResult>(ResetMonsterHP);
            Act<Action_BattleGetRandomEventCommand, Action_BattleGetRandomEventResult>(RandomEvent);
            Act<Action_AttackPlayerCommand, Action_AttackPlayerResult>((c, p) =>
            {
                Relay(Signed(p), MWKResultValue.P2P_S2C_ATTACK_PLAYER, new Action_S2C_AttackPlayerResult { PlayerPID = p.PID, PlayerHP = c.PlayerHP });
                return new Action_AttackPlayerResult();
            });
            Act<Action_BattleItemEventCommand, Action_BattleItemEventResult>((c, p) =>
            {
                Relay(Signed(p), MWKResultValue.P2P_ON_PLAYER_ITEM_EVENT, new Action_PlayerItemEventResult { PlayerPID = p.PID, ItemNo = c.ItemNo });
                return new Action_BattleItemEventResult();
            });
            Act<Action_BattleDeadCommand, Action_PlayerDeadResult>((c, p) =>
            {
                Relay(Signed(p), MWKResultValue.P2P_ON_DEAD, new Action_PlayerDeadResult { DeadPlayerPID = p.PID });
                return new Action_PlayerDeadResult { DeadPlayerPID = p.PID };
            });
            Act<Action_BattleReviveCommand, Action_BattleReviveResult>((c, p) =>
            {
                Relay(Signed(p), MWKResultValue.P2P_ON_REVIVE, new Action_PlayerReviveResult { RevivePlayerPID = p.PID });
                return new Action_BattleReviveResult();
            });
            Act<Action_BattleBossShowUpCommand, Action_S2C_BossShowUpResult>((c, p) =>
            {
                Relay(Signed(p), MWKResultValue.P2P_S2C_BOSS_SHOW_UP, new Action_S2C_BossShowUpResult { BossNo = c.BossNo });
                return new Action_S2C_BossShowUpResult { BossNo = c.BossNo };
            });
            Act<Action_CheerUpCommand, Action_S2C_CheerUpPlayerResult>((c, p) =>
            {
                Relay(Signed(p), MWKResultValue.P2P_S2C_CHEERUP_PLAYER, new Action_S2C_CheerUpPlayerResult { StringID = c.StringID });
                return new Action_S2C_CheerUpPlayerResult { StringID = c.StringID };
            });
            Act<Action_BattleGameOverCommand, Action_GameOverResult>(GameOver);
        }

        /// <summary>
        /// Reads the connection's commands until it closes, answering each with its result class (the command's
        /// sequence in it); a command it does not know gets Common_InvalidCommand.
        /// </summary>
        public void Talk(TcpClient client)
        {
            ActionPlayer player = new ActionPlayer(client);
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    while (true)
                    {
                        string name = Encoding.UTF8.GetString(Program.ReadBlock(stream));
                        string json = StringBoxer.Unbox(Program.ReadBlock(stream));
                        MWKUserResult result = Perform(player, name, json);
                        player.Send(result);
                    }
                }
                catch (EndOfStreamException) { }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
            lock (Lock)
                Gone(player);
        }

        /// <summary>Runs one command of the player's connection (its type name and JSON) and gives the reply.</summary>
        public MWKUserResult Perform(ActionPlayer player, string name, string json)
        {
            string service = name.EndsWith(Command.CommandSuffixString) ? name.Substring(0, name.Length - Command.CommandSuffixString.Length) : name;
            MWKUserResult result;
            MWKUserCommand command = null;
            try
            {
                if (!actions.TryGetValue(name, out var action))
                    throw new Refusal(MWKResultValue.Common_InvalidCommand);
                command = (MWKUserCommand)JsonReader.Deserialize(json, typeof(MWKUserResult).Assembly.GetType("Dravalix.MWKShareLib." + name));
                lock (Lock)
                {
                    result = action.run(command, player);
                    result.ResultValue = (int)MWKResultValue.Common_Success;
                    result.CommandSeq = command.CommandSeq;
                }
            }
            catch (Exception e)
            {
                Refusal refusal = e as Refusal;
                if (refusal == null)
                    Console.WriteLine("[action] " + service + ": " + e);
                Type type = actions.TryGetValue(name, out var action) ? action.result : typeof(MWKUserResult);
                result = (MWKUserResult)Activator.CreateInstance(type);
                result.ResultValue = (int)(refusal != null ? refusal.Code : MWKResultValue.Common_ServerException);
                result.CommandSeq = command?.CommandSeq ?? 0;
            }
            Console.WriteLine("[action] {0} -> {1}", service, (MWKResultValue)result.ResultValue);
            return result;
        }

        static ActionPlayer Signed(ActionPlayer p) => p.Account == null ? throw new Refusal(MWKResultValue.NOT_SIGN_IN) : p;

        /// <summary>
        /// Signs the connection in as the token's actor. A new connection of a player still online (a reconnect)
        /// takes the old one's place in the lobby and its room, and the old connection is closed.
        /// </summary>
        Action_ActorLoginResult ActionLogin(Action_ActorLoginCommand c, ActionPlayer p)
        {
            Account account = c.Token != null && tokens.TryGetValue(c.Token, out Account a) && a.Actor != null ? a : throw new Refusal(MWKResultValue.NOT_SIGN_IN);
            p.Account = account;
            if (online.TryGetValue(p.PID, out ActionPlayer old) && old != p)
            {
                p.InLobby = old.InLobby;
                p.InviteTo = old.InviteTo;
                p.Room = old.Room;
                p.Ready = old.Ready;
                p.TotalGameTime = old.TotalGameTime;
                p.Moves.AddRange(old.Moves);
                p.Score = old.Score;
                if (p.Room != null)
                    p.Room.Players[p.Room.Players.IndexOf(old)] = p;
                int waiting = randomWait.IndexOf(old);
                if (waiting >= 0)
                    randomWait[waiting] = p;
                old.Account = null;
                old.Close();
            }
            online[p.PID] = p;
            return new Action_ActorLoginResult();
        }

        /// <summary>A closed connection leaves the lobby, its wait and its room; the partner is told.</summary>
        void Gone(ActionPlayer p)
        {
            if (p.Account == null || !online.TryGetValue(p.PID, out ActionPlayer current) || current != p)
                return;
            online.Remove(p.PID);
            LeaveLobby(p);
            // Before the start the partner learns it from the start itself (its partner is not online).
            if (p.Room != null && p.Room.Started)
                Relay(p, MWKResultValue.P2P_ON_PLAYER_DISCONNECT, new Action_S2C_PlayerDisconnectResult { DisconnectPlayerPID = p.PID });
            LeaveRoom(p);
        }

        /// <summary>Back in the lobby the player's last round is over (left without a game over: the partner hears it now).</summary>
        Action_EnterBattleLobbyResult EnterLobby(Action_EnterBattleLobbyCommand c, ActionPlayer p)
        {
            if (Signed(p).Room != null)
            {
                Relay(p, MWKResultValue.P2P_ON_PLAYER_GAME_OVER, new Action_PlayerGameOverResult { GameOverPlayerPID = p.PID });
                LeaveRoom(p);
            }
            p.InLobby = true;
            return new Action_EnterBattleLobbyResult();
        }

        void LeaveLobby(ActionPlayer p)
        {
            p.InLobby = false;
            p.InviteTo = 0;
            randomWait.Remove(p);
        }

        void LeaveRoom(ActionPlayer p)
        {
            ActionRoom room = p.Room;
            if (room == null)
                return;
            room.Players.Remove(p);
            p.Room = null;
            p.Ready = false;
            // A partner waiting for the start starts alone.
            foreach (ActionPlayer other in room.Players.Where(o => o.Ready).ToList())
                ReadyGoIfAll(other);
        }

        /// <summary>The other player of p's room (null: none).</summary>
        static ActionPlayer Partner(ActionPlayer p) => p.Room?.Players.FirstOrDefault(o => o != p);

        void Relay(ActionPlayer from, MWKResultValue code, MWKUserResult push) => Push(Partner(from), code, push);

        static void Push(ActionPlayer to, MWKResultValue code, MWKUserResult push)
        {
            if (to == null)
                return;
            push.ResultValue = (int)code;
            push.CommandSeq = PushSeq;
            Console.WriteLine("[action] push {0} to {1}", code, to.PID);
            to.Send(push);
        }

        /// <summary>Whether p may be paired with or invited now: online, in the lobby, in no room.</summary>
        bool Free(ActionPlayer p) => p != null && p.Account != null && p.InLobby && p.Room == null && online.TryGetValue(p.PID, out ActionPlayer o) && o == p;

        /// <summary>
        /// Pairs with the first player waiting for a random partner who is not a friend; with nobody waiting,
        /// waits for one. With only friends waiting: Battle_AllWaitListIsFriend (they pair through an invitation).
        /// </summary>
        Action_AutoPairResult AutoPair(Action_AutoPairCommand c, ActionPlayer p)
        {
            Signed(p);
            if (p.Room != null)
                throw new Refusal(MWKResultValue.Battle_ReplyInvite_NotEnoughRoom);
            p.InLobby = true;
            randomWait.RemoveAll(w => !Free(w));
            List<ActionPlayer> others = randomWait.Where(w => w != p).ToList();
            ActionPlayer partner = others.FirstOrDefault(w => !p.Account.Friends.Contains(w.PID) && !w.Account.Friends.Contains(p.PID));
            if (partner == null && others.Count > 0)
                throw new Refusal(MWKResultValue.Battle_AllWaitListIsFriend);
            if (partner == null)
            {
                if (!randomWait.Contains(p))
                    randomWait.Add(p);
                return new Action_AutoPairResult();
            }
            Start(partner, p);
            return new Action_AutoPairResult { TargetData = Card(partner.Account) };
        }

        /// <summary>The player's friends among FriendList who are free to play now.</summary>
        Action_FriendPairResult FriendPair(Action_FriendPairCommand c, ActionPlayer p)
        {
            Signed(p).InLobby = true;
            List<FriendData> free = (c.FriendList ?? new List<int>()).Distinct()
                .Where(pid => p.Account.Friends.Contains(pid) && online.TryGetValue(pid, out ActionPlayer f) && Free(f))
                .Select(pid => Card(online[pid].Account)).ToList();
            return new Action_FriendPairResult { FriendList = free };
        }

        /// <summary>Sends the invitation (P2P_INVITE) to a friend free to play; the inviter waits for the answer.</summary>
        Action_InviteBattleResult InviteBattle(Action_InviteBattleCommand c, ActionPlayer p)
        {
            Signed(p);
            if (!online.TryGetValue(c.BattlePID, out ActionPlayer target) || target == p || !Free(target))
                throw new Refusal(MWKResultValue.Battle_TargetNotExist);
            if (p.InviteTo == target.PID)
                throw new Refusal(MWKResultValue.Battle_DoubleInvite);
            p.InLobby = true;
            p.InviteTo = target.PID;
            randomWait.Remove(p);
            Push(target, MWKResultValue.P2P_INVITE, new Action_SendInviteBattleToTargetResult { InvitePID = p.PID, InviteName = p.Account.Actor.Name });
            return new Action_InviteBattleResult();
        }

        /// <summary>Yes: the game starts for both (P2P_GAME_START). No: the inviter hears so (P2P_REPLY_INVITE_NO).</summary>
        Action_ReplyInviteBattleResult ReplyInvite(Action_ReplyInviteBattleCommand c, ActionPlayer p)
        {
            Signed(p);
            if (!online.TryGetValue(c.InviterPID, out ActionPlayer inviter) || inviter.Account == null)
                throw new Refusal(MWKResultValue.Battle_ReplyInvite_InviterIsGone);
            if (inviter.InviteTo != p.PID)
                throw new Refusal(MWKResultValue.Battle_ReplyInvite_NotInviterTraget);
            if (inviter.Room != null || p.Room != null)
                throw new Refusal(MWKResultValue.Battle_ReplyInvite_NotEnoughRoom);
            if (!inviter.InLobby)
                throw new Refusal(MWKResultValue.Battle_ReplyInvite_InviterIsNotInWait);
            inviter.InviteTo = 0;
            if (!c.Answer)
                Push(inviter, MWKResultValue.P2P_REPLY_INVITE_NO, new Action_ReplyInviteBattleResult { InviterPID = inviter.PID, Answer = false });
            else
                Start(inviter, p);
            return new Action_ReplyInviteBattleResult { InviterPID = c.InviterPID, Answer = c.Answer };
        }

        /// <summary>Puts the two in a new room on a random map and tells both (P2P_GAME_START, both players' cards).</summary>
        void Start(ActionPlayer inviter, ActionPlayer other)
        {
            ActionRoom room = new ActionRoom { InviterPID = inviter.PID, MapNo = (short)random.Next(1, Math.Max(2, Var("SceneNumber", 4))) };
            foreach (ActionPlayer p in new[] { inviter, other })
            {
                LeaveLobby(p);
                p.Room = room;
                p.Ready = false;
                p.Moves.Clear();
                p.Score = 0;
                room.Players.Add(p);
            }
            foreach (ActionPlayer p in room.Players)
                Push(p, MWKResultValue.P2P_GAME_START, new Action_GameStartResult
                {
                    TargetDataList = room.Players.Select(x => Card(x.Account)).ToList(), InviterPID = room.InviterPID, MapNo = room.MapNo,
                });
        }

        /// <summary>What the partner sees of a player: its actor, role and pet.</summary>
        static FriendData Card(Account a) => new FriendData
        {
            PID = a.Actor.PID, Name = a.Actor.Name, Level = a.Actor.Level, EXP = a.Actor.EXP, CreateTime = a.Actor.CreateTime,
            RoleID = a.Actor.UseRoleID, ConstDataID = a.Actor.UseRoleID, RoleLV = a.Roles.Where(r => r.ConstDataID == a.Actor.UseRoleID).Select(r => r.Level).FirstOrDefault(),
            PetID = a.Actor.UsePetID, PetLV = a.Pets.Where(x => x.ConstDataID == a.Actor.UsePetID).Select(x => x.Level).FirstOrDefault(),
            WeeklyHighScore = a.Actor.WeeklyHighScore, HighestScore = a.Actor.HighestScore, LastLoginTime = a.Actor.LastLoginTime,
            BattleHighestScore = a.Actor.BattleHighestScore, BattleWeeklyHighScore = a.Actor.BattleWeeklyHighScore,
        };

        /// <summary>The player has loaded the round; once both have (or the partner is gone) both start (P2P_S2C_ON_READY_GO).</summary>
        Action_S2C_ReadyGoResult ReadyGo(Action_BattleReadyGoCommand c, ActionPlayer p)
        {
            Signed(p).Ready = true;
            p.TotalGameTime = c.TotalGameTime;
            ReadyGoIfAll(p);
            return new Action_S2C_ReadyGoResult { TotalGameTime = c.TotalGameTime };
        }

        void ReadyGoIfAll(ActionPlayer p)
        {
            List<ActionPlayer> players = p.Room?.Players ?? new List<ActionPlayer> { p };
            if (players.Any(x => !x.Ready))
                return;
            if (p.Room != null)
                p.Room.Started = true;
            foreach (ActionPlayer x in players)
            {
                x.Ready = false;
                Push(x, MWKResultValue.P2P_S2C_ON_READY_GO, new Action_S2C_ReadyGoResult { isBattleFriendOnline = players.Count > 1, TotalGameTime = x.TotalGameTime });
            }
        }

        /// <summary>Keeps the player's positions and score; answers with the partner's since it last asked.</summary>
        Action_UpdatePlayerPosResult UpdatePlayerPos(Action_UpdatePlayerPosCommand c, ActionPlayer p)
        {
            Signed(p).Moves.AddRange(c.PlayerPosList ?? new List<Postion>());
            p.Score = c.PlayerScore;
            ActionPlayer partner = Partner(p);
            if (partner == null)
                return new Action_UpdatePlayerPosResult { PlayerPID = p.PID, PlayerScore = 0 };
            List<Postion> moves = partner.Moves.ToList();
            partner.Moves.Clear();
            return new Action_UpdatePlayerPosResult { PlayerPID = partner.PID, PlayerPosList = moves.Count > 0 ? moves : null, PlayerScore = partner.Score };
        }

        /// <summary>
        /// The pair's damage on a shared monster: a boss (BOSS_SETTING) or the gold duck (MONSTER_SETTING) has twice its
        /// HP for two players, as each player's round counts it. At 0 both hear of its death (P2P_S2C_BOSS_DEAD).
        /// </summary>
        Action_AttackMonsterResult AttackMonster(Action_AttackMonsterCommand c, ActionPlayer p)
        {
            ActionRoom room = Signed(p).Room ?? (p.Room = new ActionRoom { Players = { p } });
            if (!room.MonsterHP.TryGetValue(c.MonsterNo, out long hp))
            {
                ConstDataRow boss = MWKConstData.Reader.GetRow(30, c.MonsterNo), monster = MWKConstData.Reader.GetRow(24, c.MonsterNo);
                if (boss != null)
                    hp = (int)boss["n_HP"] * 2L;
                else if (monster != null)
                    hp = (int)monster["n_HP"] * 2L;
                else
                    throw new Refusal(MWKResultValue.Battle_NoMonster);
            }
            if (hp <= 0)
            {
                // A player whose copy came on after the death was told (it stood in no scene then) hears of it again.
                Push(Signed(p), MWKResultValue.P2P_S2C_BOSS_DEAD, new Action_S2C_BossDeadResult { BossNo = c.MonsterNo });
                return new Action_AttackMonsterResult { MonsterNo = c.MonsterNo, MonsterHP = 0 };
            }
            hp = Math.Max(0, hp - Math.Max(0, c.Damage));
            room.MonsterHP[c.MonsterNo] = hp;
            if (hp == 0)
                foreach (ActionPlayer x in room.Players)
                    Push(x, MWKResultValue.P2P_S2C_BOSS_DEAD, new Action_S2C_BossDeadResult { BossNo = c.MonsterNo });
            return new Action_AttackMonsterResult { MonsterNo = c.MonsterNo, MonsterHP = hp };
        }

        /// <summary>The monster comes back whole the next time it is attacked.</summary>
        Action_BattleResetMonsterHPResult ResetMonsterHP(Action_BattleResetMonsterHPCommand c, ActionPlayer p)
        {
            Signed(p).Room?.MonsterHP.Remove(c.MonsterNo);
            return new Action_BattleResetMonsterHPResult { MonsterNo = c.MonsterNo };
        }

        /// <summary>The room's n-th random event (0-2), drawn by whichever player asks first, so both play the same.</summary>
        Action_BattleGetRandomEventResult RandomEvent(Action_BattleGetRandomEventCommand c, ActionPlayer p)
        {
            if (c.EventIndex < 0)
                throw new Refusal(MWKResultValue.Common_InvalidCommandArg);
            List<short> events = Signed(p).Room?.Events ?? new List<short>();
            while (events.Count <= c.EventIndex)
                events.Add((short)random.Next(0, 3));
            return new Action_BattleGetRandomEventResult { EventIndex = c.EventIndex, RandomEventNo = events[c.EventIndex] };
        }

        /// <summary>The player's round is over: the partner hears so (P2P_ON_PLAYER_GAME_OVER) and plays on alone.</summary>
        Action_GameOverResult GameOver(Action_BattleGameOverCommand c, ActionPlayer p)
        {
            Relay(Signed(p), MWKResultValue.P2P_ON_PLAYER_GAME_OVER, new Action_PlayerGameOverResult { GameOverPlayerPID = p.PID });
            LeaveRoom(p);
            return new Action_GameOverResult { Score = c.Score, Exp = c.Exp };
        }
    }
}
