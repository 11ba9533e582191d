using System.Linq;
using System.Text.RegularExpressions;
using Dravalix.MWKShareLib;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>What a player does inside a round besides shooting ducks: items, pausing, skills.</summary>
    public class RoundPlayJobTests
    {
        const string Hud = "Main Camera/";

        /// <summary>
        /// The role's skill on key: its object (skill) or a part of it (skill + part) shows as shown says, then the skill ends
        /// and its object goes (a heart a second keeps the role in play). Returns all it printed.
        /// </summary>
        static string SkillComesAndGoes(GameSession game, string key, string skill, string part, string shown)
        {
            string come = game.Send("key " + key);
            for (int i = 0; i < 5 && !come.Contains("object " + skill + shown); i++) come += game.Send("look " + skill + part);
            Shows("object " + skill + shown, come);
            string gone = "";
            for (int i = 0; i < 12 && !gone.Contains("no object at " + skill); i++) gone += game.Send("key M") + game.Send("wait 1") + game.Send("look " + skill);
            Shows("no object at " + skill, gone);
            return come + gone;
        }

        [Fact]
        public void WithAHelperOwnedItemsAreUsedAsTheRoundStartsThenThePlayerPausesChangesASettingResumesAndCallsASkill()
        {
            using (GameSession game = new GameSession())
            {
                const string mobile = "13988820011", helper = "13988820012";
                // Another actor on the server, offered as a helper (one of the random players).
                RoundJobTests.Ask<GetVerificationCodeResult>(new GetVerificationCodeCommand { Account = helper }, null, true);
                RoundJobTests.Ask<CreateAccountResult>(new CreateAccountCommand { Account = helper, Password = "secret1", VerificationCode = int.Parse(Code(helper)) }, null, true);
                string token = RoundJobTests.Ask<MobileLoginResult>(new AccountLoginCommand { Account = helper, Password = "secret1" }, null, true).NewToken;
                RoundJobTests.Ask<CreateActorResult>(new CreateActorCommand { Name = "irHelp" }, token);
                game.Register(mobile, "secret1", "irPlay");
                // Two goddess bombs and one add-item-time: more than a new actor's 1000 coins buy.
                GameServer.World.Running.Change(mobile, a => a.Items.AddRange(new[] { new Item { ItemID = 2, Count = 2 }, new Item { ItemID = 6, Count = 1 } }));
                game.Until("screen UIManage/m_UISimpleLogin ");
                game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
                game.Until("screen UIManage/m_UIRanklistLastWeek");
                game.Send("click UIManage/m_UIRanklistLastWeek/m_okbtn");
                game.Until("res(GetActorData)");
                // The item stone (5 diamonds) comes with the prize the server drew, its count: another STORE_ITEM_SETTING row.
                game.Send("click UIManage/m_UIMainGame/m_btnItem");
                string bought = game.Send("click UIManage/m_UIBuyGameItems/grid/itemPrefab000/selectContent");
                int prize = int.Parse(Regex.Match(bought, "res\\(BuyItem\\)=.*\"ic\":(\\d+)").Groups[1].Value);
                Assert.InRange(prize, 2, 6);
                game.Send("click UIManage/m_UIBuyGameItems/m_backbtn");
                // A random player chosen as the helper comes into the round with the role (its name on the screen).
                string offered = game.ToSelectFriend();
                string name = Label(offered, "UIManage/m_UISelectFriend/grid/itemPrefab000/nameLab");
                Assert.NotNull(name);
                game.Send("click UIManage/m_UISelectFriend/grid/itemPrefab000/dragContent");
                Shows("req(PlayGame)={\"up\":", game.Send("click UIManage/m_UISelectFriend/m_okbtn") + game.UntilLong("res(PlayGame)", 10));

                // As play begins the stone goes whole and the add-item-time is used on the server. The stone's prize shows:
                // a goddess bomb beside the two owned and the fast-item button for a few seconds (2), the middle or high
                // fast run at once (3, 4), the fast-item button (5), or the add-item-time, which spares the owned one (6).
                string start = game.UntilLong("res(UseItem)={\"ui\":6,", 40) + game.Send("wait 1");
                Shows("res(UseItem)={\"ui\":1,\"_q\"", start);
                Shows("res(UseItem)={\"ui\":6," + (prize == 6 ? "\"ic\":1," : "\"_q\""), start);
                Assert.Equal(prize == 2 ? "2+1" : "2", Label(start, Hud + "m_gb/m_objGoddessBomb/m_labCount"));
                Shows(Hud + "m_labFriend: " + name, start);
                Assert.Equal(prize == 2 || prize == 5, game.Screen.Contains("button " + Hud + "m_ufi"));
                string fast = prize == 2 || prize == 5 ? game.Send("click " + Hud + "m_ufi") : "";
                Assert.DoesNotContain("button " + Hud + "m_ufi", game.Screen);

                // Paused, the round stands still (the EXP counted by time does not move) until continued.
                string paused = game.Send("click " + Hud + "m_gpu/m_objGamePauseButton");
                Shows("button " + Hud + "m_gpu/m_objGamePauseUI/continueButton", paused);
                string exp = Label(paused, Hud + "m_labeExp");
                Assert.Equal(exp, Label(game.Send("wait 2"), Hud + "m_labeExp"));
                // The settings opened from the pause keep the drag sensitivity set there.
                Shows("slider " + Hud + "m_gpu/m_objGameSetting/m_UISliderSensitivity", game.Send("click " + Hud + "m_gpu/m_objGamePauseUI/settingButton"));
                game.Send("slide " + Hud + "m_gpu/m_objGameSetting/m_UISliderSensitivity 0.5");
                Assert.DoesNotContain("slider " + Hud + "m_gpu/m_objGameSetting", game.Send("click " + Hud + "m_gpu/m_objGameSetting/backButton"));
                Shows(Hud + "m_gpu/m_objGameSetting/m_UISliderSensitivity: 0.5", game.Send("click " + Hud + "m_gpu/m_objGamePauseUI/settingButton"));
                game.Send("click " + Hud + "m_gpu/m_objGameSetting/backButton");
                string resumed = game.Send("click " + Hud + "m_gpu/m_objGamePauseUI/continueButton");
                Shows(Hud + "m_gpu/m_objCoutDown/m_labCountDown: 3", resumed);
                Assert.DoesNotContain("button " + Hud + "m_gpu/m_objGamePauseUI/continueButton", resumed);
                Assert.Equal(exp, Label(resumed, Hud + "m_labeExp"));
                string going = game.Send("wait 3") + game.Send("wait 1");
                Assert.DoesNotContain("m_labCountDown", game.Screen);
                Assert.NotEqual(exp, Label(going, Hud + "m_labeExp"));

                // The role's first skill (key A), a wave over the screen, runs to its end.
                string skill = game.Send("key A") + game.Send("wait 4");
                Assert.DoesNotContain("Exception", start + fast + paused + resumed + going + skill);
            }
        }

        [Fact]
        public void AnotherRoleCallsItsOwnSkillAndTheChosenPetShootsAndLaunchesItsMissile()
        {
            using (GameSession game = new GameSession())
            {
                // The Mermaid and the Kitty, owned and in use, as the role and pet screens leave them when bought.
                game.RegisterPrepareAndLogIn("13733300101", "secret1", "skPet", a =>
                {
                    a.Roles.Add(new RoleData { ConstDataID = 6, Level = 1, EquipSlotList = new System.Collections.Generic.List<long> { 0, 0, 0 } });
                    a.Pets.Add(new PetData { ConstDataID = 2, Level = 1 });
                    (a.Actor.UseRoleID, a.Actor.UsePetID) = (6, 2);
                });
                game.ToSelectFriend();
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");
                Shows("\"uri\":6,\"upi\":2,", game.UntilLong("== screens (scene 1)", 20));

                // The pet comes to its perch beside the role and shoots.
                string pet = "";
                for (int i = 0; i < 15 && !pet.Contains("[PetBullet"); i++) pet += game.Send("wait 1") + game.Send("look PetBattleManage");
                Shows("object PetBattleManage/1(Clone) [PetBattle] at -1,-0.5,0", pet);
                Shows("object PetBattleManage/mPreBullet(Clone) [PetBullet, BoxCollider]", pet);

                // Key B: the Mermaid's whale swims in around the screen, then leaves and the skill ends.
                string whale = SkillComesAndGoes(game, "B", "m_preSkill[11](Clone)", "/mWhale", "/mWhale [Whale, BoxCollider");

                // Ten seconds into the fight the pet launches its missile.
                string missile = "";
                for (int i = 0; i < 10 && !missile.Contains("[ForkJi"); i++) missile += game.Send("key M") + game.Send("wait 1") + game.Send("look");
                Shows("object m_preForkJi(Clone) [ForkJi", missile);
                Assert.DoesNotContain("Exception", pet + whale + missile);
            }
        }

        [Fact]
        public void TheInventorsTwoSkillsComeAndEndInTurnAndAPetUntickedStaysOutOfTheRound()
        {
            using (GameSession game = new GameSession())
            {
                // The Inventor, owned and in use; the pet in use (the Puppy) is unticked in the pets screen.
                game.RegisterPrepareAndLogIn("13733300102", "secret1", "skInv", a =>
                {
                    a.Roles.Add(new RoleData { ConstDataID = 5, Level = 1, EquipSlotList = new System.Collections.Generic.List<long> { 0, 0, 0 } });
                    a.Actor.UseRoleID = 5;
                });
                game.Send("click UIManage/m_UIMainGame/m_btnPet");
                Shows("req(CancelPet)", game.Send("click UIManage/m_UIBuyPet/useCheckBox"));
                game.Send("click UIManage/m_UIBuyPet/returnButton");
                game.ToSelectFriend();
                game.Send("click UIManage/m_UISelectFriend/m_okbtn");
                Shows("\"uri\":5,", game.UntilLong("== screens (scene 1)", 20));
                Assert.True(game.UntilCounted(Hud + "m_labeExp", 20), game.Screen);

                // Key A's blast wave, then key B's magic clock: each comes, ends and frees the bars for the next.
                string played = SkillComesAndGoes(game, "A", "m_preSkill[8](Clone)", "", " [BlastWaveSkillAI")
                    + SkillComesAndGoes(game, "B", "m_preSkill[9](Clone)", "", " [MagicClockAI");
                Assert.DoesNotContain("[PetBattle]", game.Send("look PetBattleManage"));
                Assert.DoesNotContain("Exception", played);
            }
        }

        [Fact]
        public void TheHelperTheServerNamesIsTheRoundsAssistWhenItWasChosenOrOfferedAndNoneOtherwise()
        {
            GameData data = new GameData();
            // No friends (the list's setter also ranks the actor itself, not wanted here).
            data.mFriendList = new System.Collections.Generic.List<FriendData>();
            // UISelectFriend chose a random player (PID 7), then cleared the random list before the round.
            data.RandomFriendList = new System.Collections.Generic.List<FriendData>();
            data.AssistFriend = new FriendData { PID = 7, Name = "chosen" };
            FriendData served = new FriendData { PID = 7, Name = "chosen", Level = 3 };
            data.SetAssistFriend(served);
            Assert.Same(served, data.AssistFriend);

            // A helper neither chosen nor offered is not taken; one still in the random list is.
            data.SetAssistFriend(new FriendData { PID = 8 });
            Assert.Null(data.AssistFriend);
            FriendData offered = new FriendData { PID = 9 };
            data.RandomFriendList.Add(new FriendData { PID = 9 });
            data.SetAssistFriend(offered);
            Assert.Same(offered, data.AssistFriend);
            Assert.Same(offered, data.RandomFriendList[0]);
            data.SetAssistFriend(null);
            Assert.Null(data.AssistFriend);
        }

        [Fact]
        public void TheAddItemTimeLengthensEveryTimedItemOnceOnly()
        {
            float[] before = { GameSetting.g_fDoubleBonusTime, GameSetting.g_fDoubleFireTime, GameSetting.g_fMagnetTime, GameSetting.g_fMaxLvTime,
                GameSetting.g_fLowFastTime, GameSetting.g_fMiddleFastTime, GameSetting.g_fHighFastTime };
            bool added = GameSetting.g_bAddItemTime;
            try
            {
                GameSetting.g_bAddItemTime = false;
                ItemUI bar = new UnityEngine.GameObject("m_iu").AddComponent<ItemUI>();
                bar.AddTime(3);
                bar.AddTime(3);
                Assert.Equal(before.Select(t => t + 3), new[] { GameSetting.g_fDoubleBonusTime, GameSetting.g_fDoubleFireTime, GameSetting.g_fMagnetTime,
                    GameSetting.g_fMaxLvTime, GameSetting.g_fLowFastTime, GameSetting.g_fMiddleFastTime, GameSetting.g_fHighFastTime });
            }
            finally
            {
                (GameSetting.g_fDoubleBonusTime, GameSetting.g_fDoubleFireTime, GameSetting.g_fMagnetTime, GameSetting.g_fMaxLvTime) = (before[0], before[1], before[2], before[3]);
                (GameSetting.g_fLowFastTime, GameSetting.g_fMiddleFastTime, GameSetting.g_fHighFastTime, GameSetting.g_bAddItemTime) = (before[4], before[5], before[6], added);
            }
        }
    }
}
