/*
 * Plays the role, pet and puzzle-piece screens as a user would, then logs in again to check that
 * the server kept each change. Grant edits the server's running state directly to hand an actor
 * coins and chips. PaidPlayer registers, grants and takes the day's first login to the main menu.
 * LogInAgain takes a later login past the notice, back to the menu. The coin figures asserted
 * follow from the grants plus the 1000 coins a new actor starts with: 13000 granted, less a 5000
 * purchase, shows 9000. Each price paid is then subtracted from that total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>Roles, pets and puzzle pieces, from the main menu as a user runs them.</summary>
    public class RoleJobTests
    {
        /// <summary>
        /// Path prefixes of the role, pet and puzzle screens; control names are appended to them.
        /// </summary>
        const string Role = "UIManage/m_UIBuyRole/", Pet = "UIManage/m_UIBuyPet/", Puzzle = "UIManage/uiPuzzle/";

        /// <summary>
        /// Adds coins and chips to an actor in the server's state, as rounds, chests and the friend lottery pay them
        /// out; the client sees them at its next login.
        /// </summary>
        static void Grant(string mobile, long gold, params (int chip, short count)[] chips)
        {
            // The edit runs as a callback on the account found by its mobile number, changing the
            // running world rather than anything the client holds.
            GameServer.World.Running.Change(mobile, account =>
            {
                account.Actor.Gold += gold;
                // Each pair adds to a chip that is already held, or first adds a new Chip record
                // with that id. A repeated id in the list therefore accumulates rather than
                // duplicates.
                foreach ((int id, short count) in chips)
                {
                    Chip chip = account.Chips.FirstOrDefault(c => c.ChipID == id);
                    if (chip == null) account.Chips.Add(chip = new Chip { ChipID = id });
                    chip.Count += count;
                }
            });
        }

        /// <summary>Registers, is paid coins and chips, and logs in (the day's first login) to the main menu.</summary>
        static GameSession PaidPlayer(string mobile, string nickname, long gold, params (int, short)[] chips)
        {
            GameSession game = new GameSession();
            game.Register(mobile, "secret1", nickname);
            // The grant falls between registering and the first login, so that the login's actor
            // data already includes it.
            Grant(mobile, gold, chips);
            game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
            game.Until("screen UIManage/m_UIRanklistLastWeek");
            game.Send("click UIManage/m_UIRanklistLastWeek/m_okbtn");
            // The session is returned still open; the caller's using block disposes of it.
            game.Until("res(GetActorData)");
            return game;
        }

        /// <summary>Logs out through the settings and in again, past the notice: the menu then shows what the server returned at login.</summary>
        static string LogInAgain(GameSession game)
        {
            game.Send("click UIManage/m_UIMainGame/m_btnEntergamesetting");
            game.Send("click UIManage/m_UIGameSetting/m_btnLogout");
            game.Send("click UIManage/m_UISimpleLogin/accounLoginButton");
            // Not the day's first login: the operators' notice comes before the menu.
            game.Until("button UIManage/m_UINotice/m_okbtn");
            game.Send("click UIManage/m_UINotice/m_okbtn");
            // Returns the text up to the actor data, where the menu's coin label reflects what the
            // server kept.
            return game.Until("res(GetActorData)");
        }

        [Fact]
        public void RolesAreBrowsedAndLevelledUpUntilTheCoinsRunOutAndStaySoAfterLoggingInAgain()
        {
            using (GameSession game = new GameSession())
            {
                game.RegisterAndLogIn("13944400101", "secret1", "rlLv1");
                string first = game.Send("click UIManage/m_UIMainGame/m_btnplayer");
                Shows(Role + "nameLabel: Warrior", first);
                // With the "checkbox " prefix, Label reads the box's state, "ticked" or "clear",
                // rather than a text.
                Assert.Equal("ticked", Label(first, "checkbox " + Role + "useCheckBox"));

                // The next role is locked: it shows the pieces it needs, and no unlock button while they are short.
                string locked = game.Send("click " + Role + "nextButton");
                Assert.Equal("Princess", Label(locked, Role + "nameLabel"));
                // Pieces held against pieces needed; the new actor holds none of Princess's.
                Assert.Equal("0/20", Label(locked, Role + "itemNumberLabel"));
                Assert.Equal("Piece of Princess", Label(locked, Role + "itemNameLabel"));
                Assert.DoesNotContain("button " + Role + "unlcokButton", locked);
                string skill = game.Send("click " + Role + "skill1Button");
                Assert.Equal("Magic Light", Label(skill, Role + "skillInfoPanel/skillName"));
                Assert.Equal("Nine lights strike the ducks.", Label(skill, Role + "skillInfoPanel/skillInfo"));
                // Closes the skill panel so the role buttons can be reached again.
                game.Send("click " + Role + "skillInfoPanel/backButton");

                // Back to Warrior, the role owned from the start, to level it up.
                game.Send("click " + Role + "lastButton");
                string up = game.Send("click " + Role + "levelUpButton");
                // The level-up request names role id 1.
                Shows("req(RoleLevelUP)={\"ri\":1", up);
                Assert.Equal("LV.2", Label(up, Role + "levelUpLastLevelLabel"));
                // 1000 coins less 200 for level 2 leave 800. Level 3 costs 400 and leaves 400, and
                // the 600 for the next level is then shown.
                Assert.Equal("800", Label(up, Role + "coinLabel"));
                up = game.Send("click " + Role + "levelUpButton");
                Assert.Equal("LV.3", Label(up, Role + "levelUpLastLevelLabel"));
                Assert.Equal("600", Label(up, Role + "levelUpMoneyLabel"));
                Assert.Equal("400", Label(up, Role + "coinLabel"));
                // 400 coins do not pay the 600 of the next level: the screen says so and asks the server nothing.
                string short_ = game.Send("click " + Role + "levelUpButton");
                Shows("normalContentLab: 金币不足,请充值!", short_);
                Assert.DoesNotContain("req(RoleLevelUP)", short_);
                game.Send("click MessageBoxManager(Clone)/confirmButton");
                game.Send("click " + Role + "returnButton");

                // After logging in again, the menu shows the 400 coins the server kept.
                Shows("coinLabel: 400", LogInAgain(game));
                string again = game.Send("click UIManage/m_UIMainGame/m_btnplayer");
                Assert.Equal("LV.3", Label(again, Role + "levelUpLastLevelLabel"));
                Assert.Equal("400", Label(again, Role + "coinLabel"));
            }
        }
        [Fact]
        public void PiecesUnlockARoleThatIsBoughtLevelledToTheTopPaysItsEquipmentAndGivesWayToTheChosenRole()
        {
            // 13000 coins on top of the starting 1000, and 25 pieces of chip 102, Princess's.
            using (GameSession game = PaidPlayer("13944400102", "rlUn1", 13000, (102, 25)))
            {
                game.Send("click UIManage/m_UIMainGame/m_btnplayer");
                // 25 pieces held against the 20 needed, so the unlock button shows.
                Assert.Equal("25/20", Label(game.Send("click " + Role + "nextButton"), Role + "itemNumberLabel"));
                string unlocked = game.Send("click " + Role + "unlcokButton");
                // Unlocking spends 20 of the 25 pieces, and the server reports 5 left of chip 102.
                Shows("res(UnlockRole)={\"cd\":{\"ci\":102,\"c\":5}", unlocked);
                Assert.Equal("5/20", Label(unlocked, Role + "itemNumberLabel"));
                // Once unlocked, the role shows its coin price.
                Assert.Equal("5000", Label(unlocked, Role + "buyMoneyLabel"));
                string bought = game.Send("click " + Role + "buyButton");
                // 14000 less the 5000 price leaves 9000.
                Assert.Equal("9000", Label(bought, Role + "coinLabel"));
                // The bought role is the one played with.
                Assert.Equal("ticked", Label(bought, "checkbox " + Role + "useCheckBox"));

                string top = null;
                // Nine clicks take the role from level 1 to level 10, and they spend the remaining
                // 9000 coins exactly.
                for (int level = 1; level < 10; level++) top = game.Send("click " + Role + "levelUpButton");
                Assert.Equal("LV.10", Label(top, Role + "fullLevelLevelLabel"));
                Assert.Equal("0", Label(top, Role + "coinLabel"));
                // At the top level the equipment reward can be claimed once; afterwards its button
                // is replaced by the received label.
                string reward = game.Send("click " + Role + "receiveEquipButton");
                Shows("\"eqd\":{\"sid\":", reward);
                Shows("label " + Role + "hasReceivedLabel", reward);
                Assert.DoesNotContain("button " + Role + "receiveEquipButton", reward);

                string warrior = game.Send("click " + Role + "lastButton");
                // The bought Princess took over as the role in use, so Warrior's box is now clear.
                Assert.Equal("clear", Label(warrior, "checkbox " + Role + "useCheckBox"));
                string chosen = game.Send("click " + Role + "useCheckBox");
                // Ticking Warrior's box sends ChangeUseRole with role id 1.
                Shows("req(ChangeUseRole)={\"ri\":1", chosen);
                Assert.Equal("ticked", Label(chosen, "checkbox " + Role + "useCheckBox"));
                game.Send("click " + Role + "returnButton");

                LogInAgain(game);
                // The role screen opens on the chosen role, Warrior, and the next role keeps its
                // top level and its claimed reward.
                Assert.Equal("Warrior", Label(game.Send("click UIManage/m_UIMainGame/m_btnplayer"), Role + "nameLabel"));
                string again = game.Send("click " + Role + "nextButton");
                Assert.Equal("LV.10", Label(again, Role + "fullLevelLevelLabel"));
                Shows("label " + Role + "hasReceivedLabel", again);
            }
        }

        [Fact]
        public void PetsAreLevelledCancelledChosenUnlockedBoughtAndRewardedButNotBoughtWithoutTheDiamonds()
        {
            // 9000 coins plus the starting 1000, and 20 each of chips 202 and 203, used to unlock
            // the second and third pets on the screen.
            using (GameSession game = PaidPlayer("13944400103", "rlPt1", 9000, (202, 20), (203, 20)))
            {
                string puppy = game.Send("click UIManage/m_UIMainGame/m_btnPet");
                Assert.Equal("Puppy", Label(puppy, Pet + "nameLabel"));
                Assert.Equal("ticked", Label(puppy, "checkbox " + Pet + "useCheckBox"));
                string up = game.Send("click " + Pet + "levelUpButton");
                Shows("req(PetLevelUP)={\"pi\":1", up);
                Assert.Equal("LV.2", Label(up, Pet + "levelUpLastLevelLabel"));
                // 10000 less 150 for the pet's level 2 leaves 9850.
                Assert.Equal("9850", Label(up, Pet + "coinLabel"));
                // The pet in use is let go by its box, and taken again.
                string cancelled = game.Send("click " + Pet + "useCheckBox");
                Shows("req(CancelPet)", cancelled);
                Assert.Equal("clear", Label(cancelled, "checkbox " + Pet + "useCheckBox"));
                // The second click on the box sends ChangeUsePet for pet id 1.
                string chosen = game.Send("click " + Pet + "useCheckBox");
                Shows("req(ChangeUsePet)={\"pi\":1", chosen);
                Assert.Equal("ticked", Label(chosen, "checkbox " + Pet + "useCheckBox"));

                // 20 pieces held against the 20 needed is just enough to unlock.
                Assert.Equal("20/20", Label(game.Send("click " + Pet + "nextButton"), Pet + "itemNumberLabel"));
                Assert.Equal("3000", Label(game.Send("click " + Pet + "unlcokButton"), Pet + "buyMoneyLabel"));
                string kitty = game.Send("click " + Pet + "buyButton");
                // 9850 less Kitty's 3000 leaves 6850, and the newly bought pet becomes the one in
                // use.
                Assert.Equal("6850", Label(kitty, Pet + "coinLabel"));
                Assert.Equal("ticked", Label(kitty, "checkbox " + Pet + "useCheckBox"));
                string top = null;
                // Nine level-ups take Kitty to level 10 for 6750 coins, leaving 100.
                for (int level = 1; level < 10; level++) top = game.Send("click " + Pet + "levelUpButton");
                Assert.Equal("LV.10", Label(top, Pet + "fullLevelLevelLabel"));
                Assert.Equal("100", Label(top, Pet + "coinLabel"));
                string reward = game.Send("click " + Pet + "receiveEquipButton");
                // The reward reply marks pet 2 at level 10 as rewarded.
                Shows("res(PetLevelReward)={\"pd\":{\"cdi\":2,\"lv\":10,\"lr\":\"REWARDED\"}", reward);
                Shows("label " + Pet + "hasReceivedLabel", reward);

                game.Send("click " + Pet + "nextButton");
                // The third pet is unlocked with chip 203, and its price is in diamonds.
                string dragon = game.Send("click " + Pet + "unlcokButton");
                Assert.Equal("30", Label(dragon, Pet + "buyMoneyLabel"));
                // 30 diamonds, 10 held: the screen says so and asks the server nothing.
                string short_ = game.Send("click " + Pet + "buyButton");
                Shows("normalContentLab: 钻时不足,请充值!", short_);
                Assert.DoesNotContain("req(BuyPet)", short_);
                game.Send("click MessageBoxManager(Clone)/confirmButton");
                game.Send("click " + Pet + "returnButton");

                // The 100 coins left after levelling survive the new login.
                Shows("coinLabel: 100", LogInAgain(game));
                string again = game.Send("click UIManage/m_UIMainGame/m_btnPet");
                // The pet screen opens on Kitty, the pet last in use, still at its top level with
                // the reward taken.
                Assert.Equal("Kitty", Label(again, Pet + "nameLabel"));
                Assert.Equal("LV.10", Label(again, Pet + "fullLevelLevelLabel"));
                Shows("label " + Pet + "hasReceivedLabel", again);
            }
        }

        [Fact]
        public void PiecesOfARoleNotOwnedAreSoldForCoinsThoseOfAnOwnedRoleAreNot()
        {
            // With 0 coins granted, the actor holds only the starting 1000. It also holds 25
            // pieces of Princess's chip 102 and 3 of Warrior's chip 101.
            using (GameSession game = PaidPlayer("13944400104", "rlPz1", 0, (102, 25), (101, 3)))
            {
                game.Send("click UIManage/m_UIMainGame/m_btnItem");
                string list = game.Send("click UIManage/m_UIBuyGameItems/puzzleButton");
                // Princess is not owned, so her pieces show in the sellable colour with their
                // count.
                Shows("puzzleName: [2B5B9B]Piece of Princess[-]", list);
                Shows("puzzleCount: [2B5B9B]25[-]", list);
                // Role 1 is owned: its pieces show in red, without a sell button.
                Shows("puzzleName: [FF0000]Piece of Warrior[-]", list);
                // The list holds two entries but only one sell button. Later clones carry a "#n"
                // suffix, which the pattern allows.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(list, @"button UIManage/uiPuzzle/puzzleListGrid/prePuzzle\(Clone\)(#\d)?/sellButton"));

                // The first clone is the sellable Princess entry; its tips panel states the piece
                // name, count and earnings.
                string tips = game.Send("click " + Puzzle + "puzzleListGrid/prePuzzle(Clone)/sellButton");
                string text = Label(tips, Puzzle + "mSellPuzzleTips/tipsContent");
                Assert.Equal("[2B5B9B]Sell [006CFF]Piece of Princess[-]?[-]", text);
                Shows("[2B5B9B]Pieces sold: [006CFF]25[-][-]", tips);
                // 25 pieces earn 1000 coins, 40 apiece.
                Shows("[2B5B9B]Coins earned: [FF0000]1000[-][-]", tips);
                string sold = game.Send("click " + Puzzle + "mSellPuzzleTips/okButton");
                // The whole stack, all 25 of chip 102, is sold in a single request.
                Shows("req(SellChip)={\"ci\":102,\"cc\":25", sold);
                Assert.DoesNotContain("puzzleName: [2B5B9B]Piece of Princess", sold);
                Shows("puzzleName: [FF0000]Piece of Warrior[-]", sold);
                // 1000 starting coins plus 1000 from the sale make 2000.
                Assert.Equal("2000", Label(game.Send("click " + Puzzle + "m_backbtn"), "UIManage/m_UIBuyGameItems/coinLab"));
                game.Send("click UIManage/m_UIBuyGameItems/m_backbtn");

                Shows("coinLabel: 2000", LogInAgain(game));
                game.Send("click UIManage/m_UIMainGame/m_btnItem");
                string again = game.Send("click UIManage/m_UIBuyGameItems/puzzleButton");
                Assert.DoesNotContain("Piece of Princess", again);
                Shows("puzzleName: [FF0000]Piece of Warrior[-]", again);
            }
        }
    }
}
