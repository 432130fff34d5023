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
        Assert.StartsWith("scene Game", Do("call MainMenu PlayGame"));
        Start("Menu");
        Do("call MainMenu QuitGame");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void OptionsSetTheVolumeAndClearTheScores()
    {
        Start("Menu");
        PlayerPrefs.SetInt("HighScore", 500);
        Assert.Contains("Options: -20", Do("call Options SetVolume -20"));
        Find<OptionsController>().audioMixer.GetFloat("volume", out float volume);
        Assert.Equal(-20f, volume);
        Do("call Options clearScores");
        Assert.Equal(0, PlayerPrefs.GetInt("HighScore", 0));
    }

    [Fact]
    public void StagesSendFortyEnemiesThenTheNextStageThenEndless()
    {
        Game(invincible: true);
        var sent = new HashSet<EnemyStateController>();
        foreach (string next in new[] { "Stage 2", "Endless" })
        {
            int total = sent.Count + 40;
            bool Sent()
            {
                sent.UnionWith(Object.FindObjectsOfType<EnemyStateController>());
                return sent.Count >= total;
            }
            RunUntil(Sent);
            Do("run 120");
            Sent();
            Assert.Equal(total, sent.Count);
            Assert.DoesNotContain(next, Do("run 1"));
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
            Assert.Contains("StageText: " + next, Do("run 2"));
        }
        Assert.Contains("StageText", Find<StageController>().switchStageAnim.Triggers);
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
        Assert.Contains(GameObject.FindGameObjectsWithTag("EntryPoint"), p => Vector2.Distance(p.transform.position, start) < 0.01f);
        float turned = 0f, heading = first.transform.eulerAngles.z;
        RunUntil(() =>
        {
            turned += Mathf.Abs(Mathf.DeltaAngle(heading, heading = first.transform.eulerAngles.z));
            return first.transform.parent != null;
        });
        Assert.True(turned >= 360f);
        Transform spot = first.transform.parent;
        Assert.Equal("0", spot.gameObject.name);
        Assert.Equal("Bees", spot.parent.gameObject.name);
        Assert.Equal(0f, Vector2.Distance(spot.position, first.transform.position), 3);
        Assert.Equal(0f, first.transform.eulerAngles.z);
    }

    [Fact]
    public void AnEntryDiveHeadsWhereTheShipWasAndIsRemovedPastTheBottom()
    {
        Game();
        Stage stage = Field<Stage[]>(Find<StageController>(), "stages")[0];
        typeof(Stage).GetField("chanceForEnemiesToDiveOnEntry", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(stage, 1f);
        EnemyStateController diver = null;
        RunUntil(() => (diver = Find<EnemyStateController>()) != null && diver.transform.position.y < 0f);
        Do("run 40 LeftArrow");
        float xAtShip = float.NaN;
        RunUntil(() =>
        {
            if (float.IsNaN(xAtShip) && diver.transform.position.y < -3.66f) xAtShip = diver.transform.position.x;
            return diver == null;
        }, 300);
        Assert.True(diver == null);
        Assert.Equal(0f, xAtShip, 0);
        Assert.Equal(3, Find<Health>().lives);
    }
}
