/*
 * Tests the example game job by job through its own scenes. Each test starts a scene with Start or
 * Game from Play, advances it with Do commands such as "run N keys", "call Object Method",
 * "select" and "type", and checks the screen text these return or the live objects found by tag,
 * name or type. RunUntil repeats one-frame runs until its condition holds or a frame limit passes.
 * Shoot drops a shot prefab on a target and runs one frame. Engine state is global, so each test
 * depends on the Play constructor resetting prefs, time scale, the capture flag and the random
 * seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job, through the example's scenes.</summary>
public class JobTests : Play
{
    [Fact]
    public void MainMenuPlaysTheGameAndQuits()
    {
        Start("Menu");
        // After a scene change the returned screen text starts with "scene" and the new scene's
        // name.
        Assert.StartsWith("scene Game", Do("call MainMenu PlayGame"));
        // Started again because PlayGame has left the menu for the Game scene.
        Start("Menu");
        Do("call MainMenu QuitGame");
        // The stub's Application.Quit only raises quitting, so the host's Quitting flag is what
        // shows the call.
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void OptionsSetTheVolumeAndClearTheScores()
    {
        Start("Menu");
        PlayerPrefs.SetInt("HighScore", 500);
        Assert.Contains("Options: -20", Do("call Options SetVolume -20"));
        // The stub mixer just keeps what was set, so this reads back the value SetVolume passed
        // on.
        Find<OptionsController>().audioMixer.GetFloat("volume", out float volume);
        Assert.Equal(-20f, volume);
        Do("call Options clearScores");
        Assert.Equal(0, PlayerPrefs.GetInt("HighScore", 0));
    }

    [Fact]
    public void StagesSendFortyEnemiesThenTheNextStageThenEndless()
    {
        // Invincible so that enemies cannot end the game while the test waits through two whole
        // stages.
        Game(invincible: true);
        StageController stages = Find<StageController>();
        // Holds every enemy ever seen, so destroyed ones still count toward the running total.
        var sent = new HashSet<EnemyStateController>();
        void KillAll()
        {
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
        }
        foreach (string next in new[] { "Stage 2", "Endless" })
        {
            // Each stage is expected to send 40 enemies, so the total is 40 for the first pass and
            // 80 for the second.
            int total = sent.Count + 40;
            bool Sent()
            {
                sent.UnionWith(Object.FindObjectsOfType<EnemyStateController>());
                return sent.Count >= total;
            }
            // The last wave is sent but none of it has spawned yet: the stage waits for it.
            RunUntil(() => Sent() | stages.DoneWithWaves());
            KillAll();
            // KillAll's destroys are queued, so two frames let them take effect before checking
            // that the next stage has not begun.
            Assert.DoesNotContain(next, Do("run 2"));
            RunUntil(Sent);
            // 120 more frames and a last count show that no enemy beyond the 40 arrives.
            Do("run 120");
            Sent();
            Assert.Equal(total, sent.Count);
            // While an enemy is still alive the stage does not move on; clearing the field is what
            // lets it.
            Assert.DoesNotContain(next, Do("run 1"));
            KillAll();
            Assert.Contains("StageText: " + next, Do("run 2"));
        }
        // The stub Animator never clears a trigger, so this holds whichever switch set it.
        Assert.Contains("StageText", Find<StageController>().switchStageAnim.Triggers);
        // The 80 enemies of both stages split as 40 bees, 32 butterflies and 8 bosses.
        Assert.Equal(new[] { 40, 32, 8 }, new[] { "Bee", "Butterfly", "Boss" }.Select(n => sent.Count(e => e.gameObject.name == n + "(Clone)")));
        Assert.All(sent, e => Assert.NotNull(e.EntryPoint));
    }

    [Fact]
    public void AnEnemyEntersLoopsAndSettlesInTheFirstVacantSlot()
    {
        Game();
        EnemyStateController first = null;
        RunUntil(() => (first = Find<EnemyStateController>()) != null);
        Vector2 start = first.transform.position;
        // The enemy first appears within 0.01 of one of the EntryPoint objects.
        Assert.Contains(GameObject.FindGameObjectsWithTag("EntryPoint"), p => Vector2.Distance(p.transform.position, start) < 0.01f);
        float turned = 0f, heading = first.transform.eulerAngles.z;
        RunUntil(() =>
        {
            // Arguments are evaluated left to right, so DeltaAngle gets the old heading and the
            // assignment then moves heading on. Summing these shortest steps counts a full loop
            // even across the 0/360 wrap.
            turned += Mathf.Abs(Mathf.DeltaAngle(heading, heading = first.transform.eulerAngles.z));
            return first.transform.parent != null;
        });
        Assert.True(turned >= 360f);
        Transform spot = first.transform.parent;
        // Settling means being parented to a slot, here the first one, named 0, under Bees.
        Assert.Equal("0", spot.gameObject.name);
        Assert.Equal("Bees", spot.parent.gameObject.name);
        // Once settled it sits on the slot's position to three decimals, at angle 0.
        Assert.Equal(0f, Vector2.Distance(spot.position, first.transform.position), 3);
        Assert.Equal(0f, first.transform.eulerAngles.z);
    }

    [Fact]
    public void AnEntryDiveHeadsWhereTheShipWasAndIsRemovedPastTheBottom()
    {
        Game();
        // A chance of 1 makes the first enemy's entry dive certain.
        SetFirstStage("chanceForEnemiesToDiveOnEntry", 1f);
        EnemyStateController diver = null;
        RunUntil(() => (diver = Find<EnemyStateController>()) != null && diver.transform.position.y < 0f);
        // The ship moves left only once the dive is under way. A diver still near x 0 lower down
        // shows the dive kept the aim it took earlier.
        Do("run 40 LeftArrow");
        float xAtShip = float.NaN;
        RunUntil(() =>
        {
            if (float.IsNaN(xAtShip) && diver.transform.position.y < -3.66f) xAtShip = diver.transform.position.x;
            return diver == null;
        }, 300);
        Assert.True(diver == null);
        // Precision 0 rounds to whole numbers, so any x within about half a unit of 0 passes.
        Assert.Equal(0f, xAtShip, 0);
        // No life was lost, so the diver missed the moved ship.
        Assert.Equal(3, Find<Health>().lives);
    }

    [Fact]
    public void OnceTheWavesAreSentEnemiesLeaveTheirSlotsAndWeaveDownWrappingToTheTop()
    {
        Game(invincible: true);
        StageController stages = Find<StageController>();
        var settled = new HashSet<EnemyStateController>();
        bool leftEarly = false, wrapped = false;
        EnemyStateController diver = null;
        float lastY = 0f;
        Assert.True(RunUntil(() =>
        {
            foreach (EnemyStateController e in Object.FindObjectsOfType<EnemyStateController>())
            {
                // An enemy seen parented and later unparented has left its slot. leftEarly notes
                // any that leave before every wave has been sent.
                if (e.transform.parent != null) settled.Add(e);
                else if (settled.Remove(e))
                {
                    leftEarly |= !stages.DoneWithWaves();
                    // The first butterfly to leave its slot becomes the one diver the test
                    // follows.
                    if (diver == null && e.gameObject.name == "Butterfly(Clone)") diver = e;
                }
                // Then only the diver roams, with no ship and no bee near the origin: only the
                // enemies by its slot can call it back.
                if (diver != null && e != diver && (e.transform.parent == null || e.gameObject.name == "Bee(Clone)")) Object.Destroy(e.gameObject);
            }
            if (diver == null) return false;
            foreach (GameObject ship in Players) Object.Destroy(ship);
            // A wrap is a jump from below y -5.9 on one frame to above 5.9 on the next.
            wrapped |= lastY < -5.9f && diver.transform.position.y > 5.9f;
            lastY = diver.transform.position.y;
            return wrapped;
        }));
        Assert.False(leftEarly);
        // On that wrap it goes back to its slot instead of diving again.
        RunUntil(() => diver.transform.parent != null || diver.transform.position.y < -5.9f);
        // The wait ends either at a slot or at another fall past -5.9, and only the slot passes.
        Assert.True(diver.transform.parent != null);
    }

    [Fact]
    public void ABossBeamCapturesTheShipAndKillingItFreesASecondShip()
    {
        Game(invincible: true);
        GameObject beam = null, ship = Players[0];
        var settled = new HashSet<Transform>();
        float firstTurn = 0f;
        Assert.True(RunUntil(() =>
        {
            foreach (EnemyCollision boss in Object.FindObjectsOfType<EnemyCollision>().Where(e => e.gameObject.name == "Boss(Clone)"))
            {
                // firstTurn keeps the heading of the first frame a settled boss is seen out of its
                // slot. DeltaAngle(0, z) maps z into -180..180; for example, z 350 becomes -10, so
                // the sign gives the turn's direction.
                if (boss.transform.parent != null) settled.Add(boss.transform);
                else if (settled.Contains(boss.transform) && firstTurn == 0f) firstTurn = Mathf.DeltaAngle(0f, boss.transform.eulerAngles.z);
            }
            return (beam = GameObject.Find("Beam(Clone)")) != null;
        }));
        // A boss's capture dive first swings to a positive heading.
        Assert.True(firstTurn > 0f);
        // Steers the ship toward the beam's x one frame at a time, for at most 150 frames.
        for (int i = 0; i < 150 && !EnemyStateController.isPlayerCaptured; i++)
            Do("run 1 " + (ship.transform.position.x < beam.transform.position.x ? "RightArrow" : "LeftArrow"));
        Assert.True(EnemyStateController.isPlayerCaptured);
        // Exactly one boss must be carrying the ship, and that boss is followed from here on.
        GameObject boss = Object.FindObjectsOfType<EnemyCollision>().Single(e => e.carryingShip).gameObject;
        Assert.Contains("CapturedShip", Do("run 1"));
        // The capture costs one life and removes the captured ship, leaving one player.
        Assert.Equal(2, Find<Health>().lives);
        Assert.True(ship == null);
        Assert.Single(Players);
        // The carrier goes back to its slot and dives again.
        Do("run 70");
        Do("run 1 I");
        // The carrier must first settle in a slot and then dive below y -1.9, within 600 and 1800
        // frames.
        Assert.True(RunUntil(() => boss.transform.parent != null, 600));
        Assert.True(RunUntil(() => boss.transform.position.y < -1.9f, 1800));

        // Two hits kill a boss, as the scoring test below shows.
        Shoot(boss, "PlayerProjectile");
        Shoot(boss, "PlayerProjectile");
        RunUntil(() => boss == null, 120);
        Do("run 1");
        // Killing the carrier frees the ship, giving two players 0.72 apart in x.
        Assert.Equal(2, Players.Length);
        Assert.Equal(0.72f, Mathf.Abs(Players[0].transform.position.x - Players[1].transform.position.x), 2);
        Assert.False(EnemyStateController.isPlayerCaptured);
    }

    [Fact]
    public void ArrowKeysMoveAndTiltTheShipWithinItsBoundsAndTwoShipsKeepApart()
    {
        Game();
        // Holding RightArrow for 60 frames reaches the right bound at x 3.6, with a tilt of 340°,
        // which is 20° clockwise.
        Do("run 60 RightArrow");
        GameObject ship = Players[0];
        Assert.Equal(3.6f, ship.transform.position.x, 2);
        Assert.Equal(340f, ship.transform.eulerAngles.z, 0);
        Do("run 100 LeftArrow");
        Assert.Equal(-3.6f, ship.transform.position.x, 2);

        // Places a second ship 0.72 to the right, the same gap a freed ship keeps.
        Object.Instantiate(Prefab("Player"), ship.transform.position + new Vector3(0.72f, 0f, 0f), Quaternion.identity);
        Do("run 70");
        Do("run 1 I");
        Do("run 100 RightArrow");
        // Against the right bound the pair keeps its gap: 3.6 - 0.72 = 2.88. On the left, -3.6 +
        // 0.72 = -2.88.
        Assert.Equal(new[] { 2.88f, 3.6f }, Players.Select(p => (float)Math.Round(p.transform.position.x, 2)).OrderBy(x => x));
        Do("run 100 LeftArrow");
        Assert.Equal(new[] { -3.6f, -2.88f }, Players.Select(p => (float)Math.Round(p.transform.position.x, 2)).OrderBy(x => x));
    }

    [Fact]
    public void TheGunFiresAtItsIntervalAndStopsWhenOverheated()
    {
        Game(invincible: true);
        OverheatBarController bar = Find<OverheatBarController>();
        GameObject[] Shots() => GameObject.FindGameObjectsWithTag("PlayerProjectile");
        Do("run 60 Z");
        Assert.Equal(4, Shots().Length);
        // Holding Z for 60 frames gives 4 shots and an expected heat of 4 * 8 - 15 = 17, checked
        // to a whole number.
        Assert.Equal(4 * 8f - 15f, bar.getHeat(), 0);

        Assert.True(RunUntil(() => bar.overheating, 600, "Z"));
        Assert.Contains("OverTitle: OVERHEATED", Host.Screen());
        // Once overheated, the fill turns red: r is 1 and g is at most 0.05.
        Assert.Equal(1f, bar.fill.color.r);
        Assert.InRange(bar.fill.color.g, 0f, 0.05f);
        var fired = new HashSet<GameObject>(Shots());
        while (bar.overheating)
        {
            Do("run 1 Z");
            // Subset checks that every shot now present was already in fired. Shots may leave, but
            // no new one may appear while the bar is overheated.
            Assert.Subset(fired, new HashSet<GameObject>(Shots()));
        }
        // Once the bar has cooled, a shot not in fired appears within 30 frames of holding Z.
        Assert.True(RunUntil(() => !fired.IsSupersetOf(Shots()), 30, "Z"));
    }

    [Fact]
    public void AShotCostsOneHealthAndAKillDissolvesAndScoresOnce()
    {
        Game();
        GameObject boss = null;
        RunUntil(() => (boss = GameObject.Find("Boss(Clone)")) != null);
        Do("run 10");
        Shoot(boss, "PlayerProjectile");
        // The first hit leaves 1 health and a HitEffect; the second kills the boss and leaves a
        // DeathEffect.
        Assert.Equal(1, boss.GetComponent<EnemyCollision>().health);
        Assert.NotNull(GameObject.Find("HitEffect(Clone)"));
        Shoot(boss, "PlayerProjectile");
        Assert.True(boss.GetComponent<EnemyCollision>().dead);
        Assert.NotNull(GameObject.Find("DeathEffect(Clone)"));
        Assert.True(RunUntil(() => boss == null, 60));
        // The label's own "Score: " follows the object's name, hence the word twice. The trailing
        // space rules out 1500, and the 30 extra frames check that the kill scored only once.
        Assert.Contains("Score: Score: 150 ", Do("run 30"));
    }

    [Fact]
    public void EnemyShotsFlyAlongTheirHeadingAndABurstShotCopiesItselfTwice()
    {
        Game();
        // At 180° the shot's up vector is (0, -1), so it flies straight down from (2, 2).
        GameObject shot = Object.Instantiate(Prefab("BossProjectile"), new Vector3(2f, 2f, 0f), Quaternion.Euler(0f, 0f, 180f));
        Do("run 30");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("EnemyProjectile").Length);
        // The shot and its two copies are present. After 30 frames the original keeps x 2 and has
        // dropped to y -0.5.
        Assert.Equal((2f, -0.5f), ((float)Math.Round(shot.transform.position.x, 2), (float)Math.Round(shot.transform.position.y, 1)));
        Do("run 120");
        Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyProjectile"));
    }

    [Fact]
    public void HitsCostLivesUntilTheLoseSceneAndInvincibilityWardsThemOff()
    {
        Game();
        // The 70 frames wait out the first ship's spawn protection, so the next hit counts.
        Do("run 70");
        GameObject ship = Players[0];
        Shoot(ship, "EnemyProjectile");
        Assert.Equal(2, Find<Health>().lives);
        // 40 frames later the hit ship is gone, a new one is in play, and the Heart3 image is no
        // longer shown.
        string screen = Do("run 40");
        Assert.True(ship == null);
        Assert.Single(Players);
        Assert.Contains("Heart2: image", screen);
        Assert.DoesNotContain("Heart3", screen);

        Shoot(Players[0], "EnemyProjectile");
        Do("run 70");
        Do("run 1 I");
        Shoot(Players[0], "EnemyProjectile");
        Assert.Equal(2, Find<Health>().lives);
        Do("run 1 I");

        // Three more hits take lives to 1, 0 and -1, with 100 frames run after each.
        for (int lives = 1; lives >= -1; lives--)
        {
            Shoot(Players[0], "EnemyProjectile");
            Assert.Equal(lives, Find<Health>().lives);
            screen = Do("run 100");
        }
        // After the hit that takes lives to -1, the Lose scene has loaded.
        Assert.StartsWith("scene Lose", screen);
    }

    [Fact]
    public void TheScoreIsShownSavedAndCarriedIntoTheNextGame()
    {
        Game();
        GameObject bee = null;
        RunUntil(() => (bee = GameObject.Find("Bee(Clone)")) != null);
        Do("run 10");
        Shoot(bee, "PlayerProjectile");
        // A bee is worth 50, and the high score follows it at once.
        Assert.Contains("Score: Score: 50    High Score: 50", Do("run 1"));
        Assert.Contains("LoseScore: Score: 50    High Score: 50", Start("Lose"));
        // Retry starts the score at 0 but keeps the saved high score of 50. Both outputs are
        // joined so one search covers them.
        Assert.Contains("Score: Score: 0    High Score: 50", Do("call LoseMenu Retry") + Do("run 1"));
    }

    [Fact]
    public void EscapePausesAndResumesAndThePauseMenuLeaves()
    {
        Game();
        Do("run 30");
        Assert.Contains("PausePanel: Paused", Do("run 1 Escape"));
        Vector3 before = Players[0].transform.position;
        Do("run 30 RightArrow");
        // While paused, 30 frames of RightArrow leave the ship where it was.
        Assert.Equal(before.x, Players[0].transform.position.x);
        Assert.DoesNotContain("Paused", Do("run 1 Escape"));
        // Time.timeScale is checked back at 1 after each way out of the pause.
        Assert.Equal(1f, Time.timeScale);

        Do("run 1 Escape");
        Assert.DoesNotContain("Paused", Do("call PauseMenu Retry"));
        Assert.Equal(1f, Time.timeScale);
        Do("run 1 Escape");
        Assert.StartsWith("scene Menu", Do("call PauseMenu MoveMenu"));
        Assert.Equal(1f, Time.timeScale);
        Game();
        Do("call PauseMenu QuitGame");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void TheLoseMenuRetriesGoesToTheMenuAndQuits()
    {
        Start("Lose");
        Assert.StartsWith("scene Game", Do("call LoseMenu Retry"));
        // Each button leaves the Lose scene, so the scene is started again before the next one is
        // tried.
        Start("Lose");
        Assert.StartsWith("scene Menu", Do("call LoseMenu Menu"));
        Start("Lose");
        Do("call LoseMenu QuitGame");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void TheDropdownSampleShowsTheSelectionOrAnError()
    {
        Start("Dropdown");
        // With no selection the dropdown is at -1, and the button reports an error.
        Assert.Contains("Text: Error: Please make a selection", Do("call DropdownSample OnButtonClick"));
        // Selecting index 2 hides the placeholder, which the stub dropdown shows only at -1.
        Assert.DoesNotContain("Placeholder", Do("select DropdownWithPlaceholder 2"));
        Assert.Contains("Text: Selected values:\n0 - 2", Do("call DropdownSample OnButtonClick"));
    }

    [Fact]
    public void OnlyDigitsGetIntoADigitField()
    {
        Start("Dropdown");
        // The letter is dropped, leaving 123 with the caret after the third digit.
        Assert.StartsWith("typed 123 caret 3", Do("type Digit 12a3"));
    }

    [Fact]
    public void TypedDigitsBecomeAPhoneNumber()
    {
        Start("Dropdown");
        // Ten digits become (123) 456-7890, whose 14 characters put the caret at the end.
        Assert.StartsWith("typed (123) 456-7890 caret 14", Do("type PhoneNumber 1234567890"));
    }
}
