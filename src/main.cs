/*
 * Lets number keys 1 to 5, in the Park scene, cycle an Image material on other players' controller
 * objects through three choices: the local player's own material, red and blue. OnSceneWasLoaded
 * only records the scene and raises a flag. OnFixedUpdate then creates the arrays on the Loader
 * scene or, on Park, finds the PlayerManager and builds the materials, lowering the flag only when
 * that setup finishes. OnUpdate turns key presses into pending requests, which the next
 * OnFixedUpdate applies. The arrays exist only after Loader has been loaded.
 */
using MelonLoader;
using UnityEngine;
using RUMBLE.Managers;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: MelonInfo(typeof(ParkTeamNames.main), "ParkTeamNames", "1.0.0", null)]

namespace ParkTeamNames
{
    public class main : MelonMod
    {
        private string currentScene = "";
        /// <summary>
        /// Stays true until setup for the new scene completes, and OnUpdate ignores keys while it
        /// is true.
        /// </summary>
        private bool sceneChanged = false;
        private PlayerManager playerManager;
        /// <summary>
        /// One flag per key, cleared on press and set again on key up, so holding a key counts as a
        /// single press.
        /// </summary>
        private bool[] KeyReleased;
        /// <summary>
        /// Requests written in OnUpdate and consumed by the next OnFixedUpdate, so the material
        /// swap happens in the fixed step.
        /// </summary>
        private bool[] KeyPressed;
        /// <summary>
        /// Per-key index into material, kept in the range 0 to 2.
        /// </summary>
        private int[] ColorType;
        /// <summary>
        /// Slot 0 is the local player's existing material, slot 1 is red and slot 2 is blue.
        /// </summary>
        private Material[] material;

        public override void OnSceneWasLoaded(int buildIndex, string sceneName)
        {
            currentScene = sceneName;
            sceneChanged = true;
        }

        public override void OnUpdate()
        {
            // Keys wait until the Park setup in OnFixedUpdate has found its player manager.
            if (currentScene == "Park" && !sceneChanged)
            {
                // Keybinds
                if (Input.GetKeyDown(KeyCode.Alpha1) && KeyReleased[0] && playerManager.AllPlayers.Count >= 2)
                {
                    KeyPressed[0] = true;
                    // Advances the choice with a wrap-around, so 2 becomes 3 and then resets to 0.
                    ColorType[0]++;
                    if (ColorType[0] == 3) ColorType[0] = 0;
                    KeyReleased[0] = false;
                }
                if (Input.GetKeyUp(KeyCode.Alpha1) && !KeyReleased[0])
                {
                    KeyReleased[0] = true;
                }
                if (Input.GetKeyDown(KeyCode.Alpha2) && KeyReleased[1] && playerManager.AllPlayers.Count >= 3)
                {
                    KeyPressed[1] = true;
                    ColorType[1]++;
                    if (ColorType[1] == 3) ColorType[1] = 0;
                    KeyReleased[1] = false;
                }
                if (Input.GetKeyUp(KeyCode.Alpha2) && !KeyReleased[1])
                {
                    KeyReleased[1] = true;
                }
                if (Input.GetKeyDown(KeyCode.Alpha3) && KeyReleased[2] && playerManager.AllPlayers.Count >= 4)
                {
                    KeyPressed[2] = true;
                    ColorType[2]++;
                    if (ColorType[2] == 3) ColorType[2] = 0;
                    KeyReleased[2] = false;
                }
                if (Input.GetKeyUp(KeyCode.Alpha3) && !KeyReleased[2])
                {
                    KeyReleased[2] = true;
                }
                if (Input.GetKeyDown(KeyCode.Alpha4) && KeyReleased[3] && playerManager.AllPlayers.Count >= 5)
                {
                    KeyPressed[3] = true;
                    ColorType[3]++;
                    if (ColorType[3] == 3) ColorType[3] = 0;
                    KeyReleased[3] = false;
                }
                if (Input.GetKeyUp(KeyCode.Alpha4) && !KeyReleased[3])
                {
                    KeyReleased[3] = true;
                }
                if (Input.GetKeyDown(KeyCode.Alpha5) && KeyReleased[4] && playerManager.AllPlayers.Count >= 6)
                {
                    KeyPressed[4] = true;
                    ColorType[4]++;
                    if (ColorType[4] == 3) ColorType[4] = 0;
                    KeyReleased[4] = false;
                }
                if (Input.GetKeyUp(KeyCode.Alpha5) && !KeyReleased[4])
                {
                    KeyReleased[4] = true;
                }
            }
        }

        public override void OnFixedUpdate()
        {
            if (sceneChanged)
            {
                if (currentScene == "Loader")
                {
                    // Creates fresh key state, with every key treated as released so the first
                    // press counts.
                    KeyPressed = new bool[5];
                    KeyReleased = new bool[5];
                    KeyReleased[0] = true;
                    KeyReleased[1] = true;
                    KeyReleased[2] = true;
                    KeyReleased[3] = true;
                    KeyReleased[4] = true;

                    ColorType = new int[5];

                    material = new Material[3];
                }
                else if (currentScene == "Park")
                {
                    try
                    {
                        playerManager = GameObject.Find("Game Instance/Initializable/PlayerManager").GetComponent<PlayerManager>();

                        // A failure anywhere in this chain jumps to the catch block, which leaves
                        // sceneChanged true so the lookup is retried on the next fixed step.
                        material[0] = playerManager.localPlayer.Controller.gameObject.transform.GetChild(7).GetChild(0).GetChild(0).GetComponent<Image>().material;
                        // The new materials reuse the original's shader, so they differ from it
                        // only in the colour set below.
                        material[1] = new Material(playerManager.localPlayer.Controller.gameObject.transform.GetChild(7).GetChild(0).GetChild(0).GetComponent<Image>().material.shader);
                        material[2] = new Material(material[1].shader);
                        material[1].color = new Color(1, 0, 0, 1);
                        material[2].color = new Color(0, 0, 1, 1);

                        // Each entry into Park starts every key back on the original material.
                        for (int i = 0; i < 5; i++)
                        {
                            ColorType[i] = 0;
                        }
                    }
                    catch
                    {
                        // Unable to find Local Player
                        return;
                    }
                }
                // Reached after Loader setup, after successful Park setup, and for any other
                // scene.
                sceneChanged = false;
            }
            else if (currentScene == "Park")
            {
                for (int i = 0; i < 5; i++)
                {
                    if (KeyPressed[i])
                    {
                        // Index i + 1 skips AllPlayers[0], so key 1 drives the second entry, key 5
                        // the sixth; a press is dropped if that player left since the key.
                        if (i + 1 < playerManager.AllPlayers.Count)
                            playerManager.AllPlayers[i + 1].Controller.gameObject.transform.GetChild(8).GetChild(0).GetChild(0).GetComponent<Image>().material = material[ColorType[i]];
                        // The request is cleared even when the player is gone, so a stale press is
                        // not applied later.
                        KeyPressed[i] = false;
                    }
                }
            }
        }
    }
}
