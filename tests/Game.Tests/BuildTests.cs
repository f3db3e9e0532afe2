/*
 * Two test classes. The first checks FourLaneHash32.Hash over ASCII bytes with seed 0 against
 * fixed expected values. SceneScriptTests, built on EngineTest, registers scene factories, loads a
 * menu and sends it StartGame, then checks the active scene and which objects remain. It also runs
 * a Cloner for timed batches of frames and counts its copies.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class FourLaneHash32Tests
    {
        // Published vectors of the 32-bit four-lane hash (seed 0 of "", "abc", a 16+ byte input).
        [Theory]
        [InlineData("", 0u, 0x02CC5D05u)]
        [InlineData("abc", 0u, 0x32D153FFu)]
        [InlineData("Nobody inspects the spammish repetition", 0u, 0xE2293B2Fu)]
        public void HashesLikeThePublishedVectors(string text, uint seed, uint expected)
        {
            // ASCII gives one byte per character here, so data.Length, the count passed to Hash,
            // is the text's character count.
            var data = Encoding.ASCII.GetBytes(text);
            Assert.Equal(expected, FourLaneHash32.Hash(data, data.Length, seed));
        }
    }

    public class SceneScriptTests : EngineTest
    {
        [Fact]
        public void StartGameLoadsTheNamedSceneAndDropsTheOldObjects()
        {
            SceneManager.Register("Menu", () => new GameObject("MainMenu").AddComponent<MainMenu>().SceneName = "Level");
            SceneManager.Register("Level", () => new GameObject("LevelRoot"));
            SceneManager.LoadScene("Menu");
            GameObject.Find("MainMenu").SendMessage("StartGame");
            Assert.Equal("Level", SceneManager.GetActiveScene().name);
            Assert.Null(GameObject.Find("MainMenu"));
            Assert.NotNull(GameObject.Find("LevelRoot"));
        }

        [Fact]
        public void ClonerSpawnsItsCopiesOnceAfterTheDelay()
        {
            var cloner = Place<Cloner>("Cloner", c => { c.Prefab = new GameObject("Coin"); c.SpawnThreshold = 1; c.CopiesPerSpawn = 3; });
            Frames(30);
            Assert.DoesNotContain(Engine.Objects, g => g.name == "Coin(Clone)");
            // After 30 frames there are no clones, and after 90 frames there are exactly three.
            // The Cloner then compares equal to null, so it is gone once it has spawned.
            Frames(60);
            Assert.Equal(3, Engine.Objects.Count(g => g.name == "Coin(Clone)"));
            Assert.True(cloner == null);
        }
    }
}
