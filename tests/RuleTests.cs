/*
 * Each test builds a scene through the Play helpers, drives it with command strings passed to Do,
 * and asserts on object state, captured console output or the screen text that Do returns. They
 * cover enemy row slot layout, a rejected stage setting, firing heat with two ships, the life
 * titles and the phone number validator.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void RowSlotsAlternateSidesAndStepDownAndAFullRowRefusesMore()
    {
        Game();
        Transform bees = GameObject.Find("Bees").transform;
        // Slots 0 and 1 mirror each other at x = ±0.375, slot 2 drops 0.5 to y = 1.1, and slot 4
        // moves a further 0.75 outward to x = -1.125.
        Assert.Equal((-0.375f, 1.6f), Position(bees.Find("0")));
        Assert.Equal((0.375f, 1.6f), Position(bees.Find("1")));
        Assert.Equal((-0.375f, 1.1f), Position(bees.Find("2")));
        Assert.Equal((-1.125f, 1.6f), Position(bees.Find("4")));

        EnemyRow bosses = GameObject.Find("Bosses").GetComponent<EnemyRow>();
        // Four calls fill the Bosses row, so the fifth throws; after ClearRow the first free slot
        // is "0" again.
        for (int i = 0; i < 4; i++) bosses.OccupyFirstVacantSpot();
        Assert.Equal("No vacant spots left.", Assert.Throws<Exception>(() => bosses.OccupyFirstVacantSpot()).Message);
        bosses.ClearRow();
        Assert.Equal("0", bosses.OccupyFirstVacantSpot().gameObject.name);
    }

    /// <summary>
    /// Rounding to three decimals keeps float noise from breaking the tuple equality checks.
    /// </summary>
    static (float, float) Position(Transform t) => ((float)Math.Round(t.position.x, 3), (float)Math.Round(t.position.y, 3));

    [Fact]
    public void APerWaveCountThatDoesNotDivideFortyIsRefused()
    {
        Start("Menu");
        Do("call MainMenu PlayGame");
        // Forty enemies cannot split into waves of 7 (40 / 7 leaves a remainder), so the run
        // should print the refusal message.
        SetFirstStage("enemiesPerWave", 7);
        TextWriter console = Console.Out;
        var written = new StringWriter();
        Console.SetOut(written);
        // The finally block restores the real console even if the run throws, so later tests are
        // not left writing into this buffer.
        try { Do("run 1"); }
        finally { Console.SetOut(console); }
        Assert.Contains("The enemies per wave does not divide evenly into the total number of enemies.", written.ToString());
    }

    [Fact]
    public void TwoShipsHeatHalfAShotEachAndLosingOneCostsNoLife()
    {
        Game();
        Object.Instantiate(Prefab("Player"), new Vector3(0.72f, -3.66f, 0f), Quaternion.identity);
        Do("run 70");
        OverheatBarController bar = Find<OverheatBarController>();
        Do("run 1 Z");
        // With two ships, a single fire tick brings the bar's heat to 8, checked to two decimals.
        Assert.Equal(8f, bar.getHeat(), 2);

        Shoot(Players[1], "EnemyProjectile");
        Do("run 40");
        // Only the hit second ship is removed, and the lives count stays at 3.
        Assert.Single(Players);
        Assert.Equal(3, Find<Health>().lives);
    }

    [Fact]
    public void TheTitlesShowTheLastLifeAtZeroAndDeadBelow()
    {
        Game();
        Health health = Find<Health>();
        health.lives = 0;
        string screen = Do("run 1");
        Assert.Contains("LastLifeTitle: LAST LIFE", screen);
        Assert.DoesNotContain("LivesTitle", screen);
        Assert.DoesNotContain("Heart", screen);
        health.lives = -1;
        screen = Do("run 1");
        Assert.Contains("DeadTitle: DEAD", screen);
        Assert.DoesNotContain("LastLifeTitle", screen);
    }

    [Fact]
    public void ThePhoneValidatorAddsMissingSeparatorsAndLeavesAFullNumber()
    {
        var phone = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        // Each case gives the typed text, the new character and the expected text. A missing ") "
        // or "-" is inserted before the character, and a complete number takes no more digits.
        foreach (var (typed, ch, expected) in new[] { ("(123", '4', "(123) 4"), ("(123)", '4', "(123) 4"), ("(123) 456", '7', "(123) 456-7"), ("(123) 456-7890", '1', "(123) 456-7890") })
        {
            string text = typed;
            int pos = 0;
            phone.Validate(ref text, ref pos, ch);
            Assert.Equal(expected, text);
        }
    }
}
