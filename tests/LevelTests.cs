/*
 * Plays the level end to end. Each test starts a fresh game with NewGame and then drives it in one
 * of three ways: Run commands (clicks on labelled controls, key presses, frame steps), Send, which
 * calls a message such as OnMouseDown on an object, or setting globals directly. It then checks
 * the game's objects, GlobalVariables and the recorded text screen. Both Run and Send return text
 * that the assertions search. Controls appear there as quoted text, with the style name in
 * brackets. A change to a label's wording or style therefore breaks these tests even when the game
 * still works.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// A planet counts as selected when the renderer of its child tagged PlanetSelect is enabled.
    /// The tests use this as the highlight check.
    /// </summary>
    static bool Glows(PlanetControls planet) => planet.getChildByTag("PlanetSelect").renderer.enabled;

    /// <summary>The type the planet buys this turn, as its tooltip tells it.</summary>
    string BuyingNow(PlanetControls planet)
    {
        // Hovering puts the tooltip on the screen. The tooltip's newlines appear as the two
        // characters backslash and n, so the text is split on that pair, not on real line breaks.
        Send(planet, "OnMouseOver");
        string[] lines = Regex.Match(screen, "[^\n]*toolTipContent").Value.Split("\\n");
        // Returns the line right after "Buying now:". If that line is absent, IndexOf gives -1 and
        // the first line is returned instead.
        return lines[Array.IndexOf(lines, "Buying now:") + 1];
    }

    /// <summary>Waits for the clutter spawn to launch one, at most 600 seconds.</summary>
    ClutterControls NextClutter()
    {
        // The loop stops as soon as any clutter exists. Single then fails the test if none
        // appeared in time or if more than one is present.
        for (int i = 0; i < 610 && All<ClutterControls>().Length == 0; i++)
            Run("step 10");
        return All<ClutterControls>().Single();
    }

    [Fact]
    public void LevelStartSpawnsPlanetsWithTheShipDockedAtHomeAndSelected()
    {
        NewGame();
        PlanetControls[] planets = All<PlanetControls>();
        // A new game always has seven planets with distinct names. Each has a type taken from
        // resourceTypes and a price list of eight or nine goods.
        Assert.Equal(7, planets.Length);
        Assert.Equal(7, planets.Select(p => p.planetName).Distinct().Count());
        Assert.All(planets, p => Assert.Contains(p.planetType, GlobalVariables.resourceTypes.Cast<string>()));
        Assert.All(planets, p => Assert.InRange(p.currentTurnResourceValues.Count, 8, 9));
        Assert.Equal("Home", Home.planetName);
        Assert.Equal(Ship.gameObject, Home.dockedShip);
        Assert.Equal(Home.gameObject, Ship.currentPlanet);
        Assert.Equal(Ship.gameObject, GlobalVariables.selectedShip);
        // The ship starts selected, so its renderer shows the selected-ship material.
        Assert.Equal("ShipSelected (Instance)", Ship.renderer.material.name);
    }

    [Fact]
    public void HoverShowsTheTooltipAndClickingEmptySpaceDeselects()
    {
        NewGame();
        Send(Home, "OnMouseOver");
        Assert.Contains("\"Home\" [toolTipTitle]", screen);
        Assert.Contains($"Planet Type: \\n{Home.planetType}\\n\\nBuying now:\\n", screen);
        Assert.Contains("Looking For Next Turn:\\n" + Home.getSeekingNextResource(), screen);
        // Send returns the screen after the message, so the tooltip must be gone once the mouse
        // leaves.
        Assert.DoesNotContain("toolTipTitle", Send(Home, "OnMouseExit"));
        Send(Away, "OnMouseDown");
        Assert.True(Glows(Away));
        // Clicking the background plane clears both the highlight and selectedPlanet.
        Send(All<DeselectPlane>().Single(), "OnMouseDown");
        Assert.False(Glows(Away));
        Assert.Null(GlobalVariables.selectedPlanet);
    }

    [Fact]
    public void ClickingASelectedPlanetMakesItTheShipsTargetWithRouteAndPointers()
    {
        NewGame();
        // Without a target, End Turn is drawn as a label in the disabledButton style, not as a
        // button.
        Assert.Contains("\"End Turn\" [disabledButton]", screen);
        Send(Away, "OnMouseDown");
        Assert.True(Glows(Away));
        Assert.Null(Ship.getTarget());
        // A second click on the already selected planet makes it the ship's target. That turns End
        // Turn into a real button and shows the route and pointers.
        Send(Away, "OnMouseDown");
        Assert.Equal(Away.gameObject, Ship.getTarget());
        Assert.Contains("Button \"End Turn\"", screen);
        Run("objects PlanetPointer");
        Assert.Contains("Pointer(Clone)", screen);
        Assert.Contains("PathArrow(Clone)", screen);
        Assert.Contains("route on", Run("objects Ship"));
    }

    [Fact]
    public void EndTurnFliesTheShipGrowsTheLoanAndMarksUpWhatEachPlanetBuysNow()
    {
        NewGame();
        PlanetControls away = Away;
        Target(away);
        // Ending this turn first raises a warning. Answering No keeps the ship at Home even after
        // 25 steps.
        Assert.Contains("Warning !", Run("click End Turn"));
        Run("click No", "step 25");
        Assert.Equal(Home.gameObject, Ship.currentPlanet);
        Run("click End Turn", "click Yes", "step 25");
        Assert.Equal(away.gameObject, Ship.currentPlanet);
        Assert.Equal(Ship.gameObject, away.dockedShip);
        Assert.Null(Home.dockedShip);
        Assert.Contains("\"Turns Left: 29\"", screen);
        // The loan starts at 4000, as the bank test shows, and is 4400 after one turn.
        Assert.Contains("\"Loan : $4400\"", screen);
        Assert.Contains("route off", Run("objects Ship"));
        foreach (PlanetControls planet in All<PlanetControls>())
        {
            string buying = BuyingNow(planet);
            foreach (DictionaryEntry good in planet.currentTurnResourceValues)
            {
                object[] range = (object[])GlobalVariables.resourceValues[good.Key];
                // A good of the type the planet buys this turn is priced at 1.3 times its base
                // range, checked first. A good of the planet's own type is priced at 0.7 times,
                // and any other at 1. For a base range of 10 to 20 bought now, the price must lie
                // in 13 to 26.
                float factor = Equals(range[2], buying) ? 1.3f : Equals(range[2], planet.planetType) ? 0.7f : 1;
                Assert.InRange((int)good.Value, (int)((int)range[0] * factor), (int)((int)range[1] * factor));
            }
        }
    }

    [Fact]
    public void TheRouteShowsAgainForTheNextTurnsTarget()
    {
        NewGame();
        Target(Away);
        EndTurn();
        Target(Home);
        // The route is switched off on arrival and must switch on again for the next target.
        Assert.Contains("route on", Run("objects Ship"));
    }

    [Fact]
    public void ZoomToTheDockedPlanetAndOutWithEscapeTOrClose()
    {
        NewGame();
        Dock();
        Assert.True(GlobalFunctions.isZoomed());
        Assert.Contains("\"Planet : Home\"", screen);
        Assert.Contains("\"Ship : Trader\"", screen);
        Run("key escape", "step 15");
        Assert.False(GlobalFunctions.isZoomed());
        // Zooming out restores the camera's orthographic size of 12.
        Assert.Equal(12, Camera.main.orthographicSize);
        Run("key t", "step 15");
        Assert.Contains("\"Planet : Home\"", screen);
        // T toggles the zoom: the first press zooms in, this second one zooms out, and the Close
        // button also zooms out.
        Run("key t", "step 15");
        Assert.False(GlobalFunctions.isZoomed());
        Run("key t", "step 15", "click Close", "step 15");
        Assert.False(GlobalFunctions.isZoomed());
        Assert.DoesNotContain("Planet : Home", screen);
    }

    [Fact]
    public void TheTradeWindowBuysGoods()
    {
        NewGame();
        Dock();
        // Takes the first trade button, labelled like "Name (X) : $N ea". Group 1 is the whole
        // label to click and group 3 is the unit price.
        Match good = Regex.Match(screen, @"Button ""(([^""]+) \(\w\) : \$(\d+) ea)""");
        Run("click " + good.Groups[1].Value);
        Assert.Contains($"\"Cost : ${good.Groups[3].Value}\"", screen);
        Assert.Contains("Label \"Buy\" [disabledButton]", screen);
        // The resourceAdd button raises the amount to 1 and None sets it back to 0, with Buy
        // disabled while the amount is zero.
        Assert.Contains("Label \"1\"", Run("click resourceAdd"));
        Assert.Contains("Label \"0\"", Run("click None"));
        Run("click Cancel");
        (string name, int price, int amount) = BuyMax();
        // BuyMax buys as many as money and the 100 free units of space allow, with integer
        // division. At $50 that is 80 units; at $30 it is 133, capped to 100.
        Assert.Equal(Math.Min(4000 / price, 100), amount);
        Assert.Contains($"\"Money : ${4000 - price * amount}\"", screen);
        // A cargo entry holds the amount and the total paid for it.
        Assert.Equal(new[] { amount, price * amount }, (int[])Ship.shipCargo[name]);
        Assert.Contains($"\"Used Space : {amount}\"", screen);
    }

    [Fact]
    public void CheckPlanetsListsTheOtherPlanetsDemandForNextTurn()
    {
        NewGame();
        Dock();
        Run("click Check Planets");
        Assert.Contains("\"Planets buying next turn\"", screen);
        foreach (PlanetControls planet in All<PlanetControls>())
            Assert.Equal(!planet.isHome, screen.Contains($"\"{planet.planetName} : {planet.getSeekingNextResource()}\""));
        Assert.DoesNotContain("buying next turn", Run("click Cancel"));
    }

    [Fact]
    public void ShipDetailsSellCargoAtTheDockedPlanetsPrice()
    {
        NewGame();
        Dock();
        (string name, int price, int amount) = BuyMax();
        Assert.Contains($"\"{name} (", screen);
        Run("click $");
        Assert.Contains($"\"Cargo : {amount}\"", screen);
        Assert.Contains($"\"Average Cost : ${price}ea\"", screen);
        Run("click resourceAdd", "click Sell");
        // Selling one unit at the same planet and turn returns its purchase price. With 80 bought
        // at $50, funds go from 0 to 50, which is 4000 − 50 × 79.
        Assert.Equal(4000 - price * (amount - 1), GlobalVariables.currentFunds);
        Assert.Contains($"\"Used Space : {amount - 1}\"", screen);
        // The cargo record's cost falls by one unit's price along with the amount.
        Assert.Equal(new[] { amount - 1, price * (amount - 1) }, (int[])Ship.shipCargo[name]);
    }

    [Fact]
    public void UpgradeBuysContainersAtOneThousandTimesNSquaredAndCancelDropsUnboughtOnes()
    {
        NewGame();
        GlobalVariables.currentFunds = 20000;
        Dock();
        Run("click Upgrade", "step 2", "click Add Container", "click Add Container");
        // The nth container costs 1000 × n², so two new ones cost 1000 + 4000 = 5000. Each adds 20
        // to the 100 units of space, giving 140.
        Assert.Contains("\"Cost: $5000\"", screen);
        Assert.Contains("\"Total Space : 140\"", screen);
        Run("click Cancel", "step 15");
        Assert.Contains("\"Total Space : 100\"", screen);
        // Cancel removes the unbought containers from the scene as well as from the total space.
        Assert.Empty(All<ShipContainerControls>());
        Run("click Upgrade", "step 2", "click Add Container", "click Buy", "step 15");
        Assert.Equal(19000, GlobalVariables.currentFunds);
        Run("click Upgrade", "step 2", "click Add Container");
        // After one container is owned, the next is the second and costs 1000 × 2² = 4000, leaving
        // 19000 − 4000 = 15000.
        Assert.Contains("\"Cost: $4000\"", screen);
        Run("click Buy", "step 15");
        Assert.Equal(15000, GlobalVariables.currentFunds);
        Assert.Contains("\"Total Space : 140\"", screen);
        // Bought containers lose their new flag, so a later Cancel keeps them.
        Assert.All(All<ShipContainerControls>(), c => Assert.False(c.isNew));
    }

    [Fact]
    public void BankPaysBackUpToTheSmallerOfLoanAndFunds()
    {
        NewGame();
        Assert.Contains("\"Bank\"", Run("key b"));
        // B toggles the bank window open and closed.
        Assert.DoesNotContain("\"Bank\"", Run("key b"));
        Dock();
        BuyMax();
        int funds = GlobalVariables.currentFunds;
        Run("click Close", "step 15", "click $ Bank $", "click Max");
        // After BuyMax, funds are below the 4000 loan, so Max sets the slider to the funds. Paying
        // $50 of funds leaves a loan of 3950.
        Assert.Contains($"Slider = {funds}", screen);
        Run("click Pay");
        Assert.Equal(0, GlobalVariables.currentFunds);
        Assert.Equal(4000 - funds, GlobalVariables.currentLoan);
        // Paying closes the bank window.
        Assert.DoesNotContain("\"Bank\"", screen);
    }

    [Fact]
    public void PauseMenuResumesRestartsAndQuitsToTheMainMenu()
    {
        NewGame();
        Run("click Menu", "step 30");
        Assert.True(GlobalVariables.paused);
        Assert.Contains("\"Resume Game\"", screen);
        Run("click Resume Game", "step 35");
        Assert.False(GlobalVariables.paused);
        Assert.Contains("\"Turns Left: 30\"", screen);
        Target(Away);
        // Escape opens the same menu as the Menu button. Restart clears the target and unpauses.
        Run("key escape", "step 30", "click Restart");
        Assert.Null(Ship.getTarget());
        Assert.False(GlobalVariables.paused);
        Run("click Menu", "step 30", "click Quit");
        Assert.Equal("MainMenu", Engine.sceneName);
        // Quitting from the paused menu leads to the main menu with the time scale back to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheGameEndsAtNoTurnsLeftAndSavesTheScore()
    {
        NewGame();
        for (int turn = 0; turn < 30; turn++)
        {
            // The target must be another planet, so the ship alternates: Away on even turns,
            // starting from Home, and Home on odd ones.
            Target(turn % 2 == 0 ? Away : Home);
            EndTurn();
        }
        Assert.Contains("\"Turns Left: 0\"", screen);
        Assert.Contains("Button \"End Game\"", screen);
        // The score is funds minus loan at the end of the last turn.
        int score = GlobalVariables.currentFunds - GlobalVariables.currentLoan;
        GlobalFunctions.setCargoWarning(false);
        Target(Away);
        Run("key e", "step 30");
        // The first press of E shows the score. The second saves it, and the high-score list then
        // holds only this score.
        Assert.Contains($"\"{score}\" [normalLabel]", screen);
        Run("key e", "step 30");
        Assert.Equal(new[] { score }, GlobalFunctions.getHighScore());
        // Play Again starts a new game with 30 turns after a single step.
        Assert.Contains("\"Turns Left: 30\"", Run("click Play Again", "step"));
    }

    [Fact]
    public void ClutterDriftsInLeavesOffScreenAndExplodesWithASound()
    {
        NewGame();
        // The game volume is set before the clutter spawns, so its explosion must play at 0.4.
        PlayerPrefs.SetFloat("AudioGame", 0.4f);
        ClutterControls clutter = NextClutter();
        Vector3 start = clutter.transform.position;
        Send(clutter, "OnBecameVisible");
        // Becoming visible sets the clutter moving.
        Assert.NotEqual(start, clutter.transform.position);
        Send(clutter, "OnBecameInvisible");
        // Leaving the screen right after arriving doesn't remove it; after 50 more steps it does.
        Assert.True(clutter);
        Run("step 50");
        Send(clutter, "OnBecameInvisible");
        // A destroyed object tests false, so this checks that the clutter was removed.
        Assert.False(clutter);
        clutter = NextClutter();
        Send(clutter, "OnTriggerEnter");
        Assert.False(clutter);
        Assert.Contains("playing Explosion at volume 0.4", Run("objects Explosion"));
    }

    [Fact]
    public void PlanetsTakeTheirLooksAndHalosFaceTheCamera()
    {
        NewGame();
        // One frame lets the planets apply their looks before the checks.
        Run("step");
        foreach (PlanetControls planet in All<PlanetControls>())
        {
            Vector3 scale = planet.transform.localScale;
            // Planets are scaled evenly in x and z between 1 and 1.7. The y axis is not checked.
            Assert.InRange(scale.x, 1, 1.7f);
            Assert.Equal(scale.x, scale.z);
            BillBoard halo = All<BillBoard>().Single(b => b.transform.parent == planet.transform);
            // Each halo takes its colour from the planet's material at haloColorIndex.
            Assert.Equal(planet.renderer.materials[planet.haloColorIndex].color, halo.renderer.material.color);
            // This uses Vector3's ==, which allows a 1e-5 tolerance, because Assert.Equal would
            // call the exact Equals and fail on rounding.
            Assert.True(halo.transform.rotation * Vector3.forward == Camera.main.transform.rotation * Vector3.forward);
        }
    }

    [Fact]
    public void BuyingAndTravelPlayAtTheGameVolumeAndNotWhenMuted()
    {
        NewGame();
        PlayerPrefs.SetFloat("AudioGame", 0.6f);
        Dock();
        BuyMax();
        Assert.Contains("MainObject [MainObject] (0, 0, 0) playing BuySell at volume 0.6", Run("objects MainObject"));
        // The audio toggle is clicked by the number At returns for it, not by its text. This mutes
        // the game before the next turn.
        Run("click Close", "step 15", $"click #{At("audioToggle")}");
        Target(Away);
        Run("click End Turn");
        Assert.True(GlobalVariables.endTurn);
        // With audio off, ending the turn starts no sound on MainObject.
        Assert.DoesNotContain("playing", Run("objects MainObject"));
    }
}
