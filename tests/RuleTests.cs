/*
 * Checks the rules of a level: when a turn may end, how the loan grows, the limits on buying, the
 * cost of cargo after a sale, and container upgrades. Each test starts a new game and then acts
 * through clicks, keys and sends, sometimes setting global funds or the game mode directly first.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules the level's jobs rest on, each through the screens that use it.</summary>
public class RuleTests : Play
{
    [Fact]
    public void EndTurnWaitsForANewTargetAndWarnsOnlyWithoutCargo()
    {
        NewGame();
        // With no new target chosen yet, the e key neither warns nor ends the turn.
        Assert.DoesNotContain("Warning !", Run("key e", "step"));
        Assert.False(GlobalVariables.endTurn);
        Dock();
        BuyMax();
        Run("click Close", "step 15");
        Target(Away);
        Assert.DoesNotContain("Warning !", Run("click End Turn"));
        Assert.True(GlobalVariables.endTurn);
        // The second e after docking must not end another turn, because no new target has been
        // chosen; the loan is 4000 × 1.1 = 4400 and one turn has been used.
        Run("key e", "step 25", "key e", "step");
        Assert.Contains("\"Loan : $4400\"", screen);
        Assert.Contains("\"End Turn\" [disabledButton]", screen);
        Assert.Contains("\"Turns Left: 29\"", screen);
    }

    [Fact]
    public void TheTurnCounterCountsUpInAFreeGame()
    {
        NewGame();
        GlobalVariables.gameMode = 0;
        // Restart re-reads game mode 0, so the counter shows turns played, counting up from 0.
        Run("click Menu", "step 30", "click Restart", "step");
        Assert.Contains("\"Turn : 0\"", screen);
        Target(Away);
        EndTurn();
        Assert.Contains("\"Turn : 1\"", screen);
        Target(Home);
        // Once the ship is at Away, choosing Home as the next target enables End Turn again.
        Assert.Contains("Button \"End Turn\"", screen);
    }

    [Fact]
    public void TheLoanGrowsTenPercentEachTurnRoundedDown()
    {
        NewGame();
        Run("click $ Bank $");
        // One click of the add button stages $1 of repayment, which leaves a loan of 3999.
        Run($"click #{At("bankAdd")}", "click Pay");
        Assert.Equal(3999, GlobalVariables.currentLoan);
        Target(Away);
        EndTurn();
        // 3999 × 1.1 = 4398.9, rounded down to 4398; the next turn gives 4398 × 1.1 = 4837.8, so
        // 4837.
        Assert.Equal(4398, GlobalVariables.currentLoan);
        Target(Home);
        EndTurn();
        Assert.Contains("\"Loan : $4837\"", screen);
    }

    [Fact]
    public void TheMostOneCanBuyIsBoundByFundsThenBySpace()
    {
        NewGame();
        Dock();
        string good = Regex.Match(screen, @"Button ""([^""]+ \(\w\) : \$(\d+) ea)""").Groups[1].Value;
        int price = int.Parse(Regex.Match(good, @"\$(\d+)").Groups[1].Value);
        // The funds cover three units and one dollar more, so Max must stop at 3 because of funds.
        GlobalVariables.currentFunds = price * 3 + 1;
        Assert.Contains("Slider = 3", Run("click " + good, "click Max"));
        GlobalVariables.currentFunds = 1000000;
        Run("click Cancel", "click " + good, "click Max");
        // With a million dollars in funds, Max is bound by the 100 units of free space instead;
        // after that purchase the hold is full, so Max gives 0 and Buy is disabled.
        Assert.Contains("Slider = 100", screen);
        Run("click Buy", "click " + good, "click Max");
        Assert.Contains("Slider = 0", screen);
        Assert.Contains("Label \"Buy\" [disabledButton]", screen);
    }

    [Fact]
    public void SellingKeepsTheAverageCostOfWhatRemains()
    {
        NewGame();
        string good = (string)new System.Collections.ArrayList(Home.currentTurnResourceValues.Keys)[0];
        int price = (int)Home.currentTurnResourceValues[good];
        // Three units bought for 250 in total give an average cost of 83 each, rounded down from
        // 83.3.
        Ship.addCargo(good, 3, 250);
        Dock();
        Run("click $");
        Assert.Contains("\"Average Cost : $83ea\"", screen);
        Run("click resourceAdd", "click Sell");
        // Selling one unit leaves 2 units with a total cost of 167, which keeps the average near
        // 83; the funds rise by one unit's price.
        Assert.Equal(new[] { 2, 167 }, (int[])Ship.shipCargo[good]);
        Assert.Equal(4000 + price, GlobalVariables.currentFunds);
    }

    [Fact]
    public void AContainerIsOfferedOnlyWhenTheFundsCoverTheNextOne()
    {
        NewGame();
        GlobalVariables.currentFunds = 1500;
        Dock();
        // After one container is staged, the remaining 500 cannot pay for another, so the button
        // is disabled.
        Run("click Upgrade", "step 2", "click Add Container");
        Assert.Contains("Label \"Add Container\" [disabledButton]", screen);
        Run("click Buy", "step 15");
        Assert.Equal(500, GlobalVariables.currentFunds);
        // The container costs 1000 and adds 20 units of space, 100 to 120.
        Assert.Contains("\"Total Space : 120\"", screen);
        GlobalVariables.currentFunds = 4000;
        Assert.Contains("Button \"Add Container\"", Run("click Upgrade", "step 2"));
    }
}
