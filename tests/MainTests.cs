using System;
using System.Reflection;
using MelonLoader;
using RUMBLE.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace ParkTeamNames.Tests
{
    // One class: the stand-ins hold static state, so these tests must not run in parallel.
    public class MainTests
    {
        private readonly MelonMod mod;

        public MainTests()
        {
            // typeof(main) only selects the mod's assembly; the instance comes from the type its
            // MelonInfo attribute names, as in the host.
            mod = (MelonMod)Activator.CreateInstance(typeof(main).Assembly.GetCustomAttribute<MelonInfoAttribute>().SystemType);
            Load("Loader");
            mod.OnFixedUpdate();
            Load("Park");
        }

        private void Load(string scene)
        {
            // LoadScene empties the scene roots before the mod hears of the load, so the new scene
            // starts with no players.
            SceneManager.LoadScene(scene);
            mod.OnSceneWasLoaded(0, scene);
        }

        /// <summary>
        /// Input.Down and Up stay as set until the next Frame, and OnUpdate sees them before
        /// OnFixedUpdate runs.
        /// </summary>
        private void Frame(KeyCode? down, KeyCode? up)
        {
            Input.Down = down;
            Input.Up = up;
            mod.OnUpdate();
            mod.OnFixedUpdate();
        }

        private void Press(KeyCode key)
        {
            Frame(key, null);
            Frame(null, key);
        }

        [Fact]
        public void ParkSetupRetriesUntilThePlayersAreThere()
        {
            // A key before the players are there is ignored.
            Press(KeyCode.Alpha1);
            PlayerManager park = PlayerManager.LayOutPark(2);
            Material own = park.localPlayer.Tag.material;
            mod.OnFixedUpdate();

            Press(KeyCode.Alpha1);
            Material red = park.AllPlayers[1].Tag.material;
            Assert.Equal(new Color(1, 0, 0, 1), red.color);
            Assert.Same(own.shader, red.shader);
            Assert.Equal(new Color(1, 1, 1, 1), own.color);
        }

        [Fact]
        public void KeysCycleTheirPlayersTagRedBlueAndBack()
        {
            PlayerManager park = PlayerManager.LayOutPark(3);
            mod.OnFixedUpdate();
            Image second = park.AllPlayers[1].Tag;
            Image third = park.AllPlayers[2].Tag;
            Material own = second.material;

            // Two down frames with no up between leave the tag red, one step of the cycle rather
            // than two; the next full press then gives blue.
            Frame(KeyCode.Alpha1, null);
            Frame(KeyCode.Alpha1, null);
            Assert.Equal(new Color(1, 0, 0, 1), second.material.color);
            Frame(null, KeyCode.Alpha1);
            Press(KeyCode.Alpha1);
            Assert.Equal(new Color(0, 0, 1, 1), second.material.color);
            Press(KeyCode.Alpha1);
            // The third press returns the very material the tag started with, not a copy.
            Assert.Same(own, second.material);

            // Key 2 turns player 3's tag red, and key 3, past the last of three players, leaves
            // both tags unchanged.
            Press(KeyCode.Alpha2);
            Press(KeyCode.Alpha3);
            Assert.Same(own, second.material);
            Assert.Equal(new Color(1, 0, 0, 1), third.material.color);

            // Player 3 leaves between the key and the fixed step.
            Input.Down = KeyCode.Alpha2;
            mod.OnUpdate();
            park.AllPlayers.RemoveAt(2);
            // No assert follows: the step passes as long as it does not throw.
            mod.OnFixedUpdate();
        }

        [Fact]
        public void EachParkLoadStartsTheCycleAgain()
        {
            PlayerManager.LayOutPark(2);
            mod.OnFixedUpdate();
            Press(KeyCode.Alpha1);

            // After the reload a single press gives red again, not blue.
            Load("Park");
            PlayerManager park = PlayerManager.LayOutPark(2);
            mod.OnFixedUpdate();
            Press(KeyCode.Alpha1);
            Assert.Equal(new Color(1, 0, 0, 1), park.AllPlayers[1].Tag.material.color);
        }
    }
}
