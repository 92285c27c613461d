// Stand-in for the game's player manager; LayOutPark plays the game's part and builds the Park as the mod finds it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RUMBLE.Managers
{
    public class PlayerController : Component
    {
    }

    public class Player
    {
        public PlayerController Controller;
        // The player's name tag, kept by the lay-out so the host can read it.
        public Image Tag;
    }

    public class PlayerManager : Component
    {
        public List<Player> AllPlayers = new List<Player>();
        public Player localPlayer;

        // The local player comes first; its tag is at child 7, 0, 0 of its controller, every other
        // player's at child 8, 0, 0, and all tags share one material.
        public static PlayerManager LayOutPark(int players)
        {
            Transform initializable = new GameObject("Initializable", new GameObject("Game Instance").transform).transform;
            PlayerManager manager = new GameObject("PlayerManager", initializable).AddComponent<PlayerManager>();
            Material shared = new Material(new Shader());
            for (int i = 0; i < players; i++)
            {
                Player player = new Player();
                player.Controller = new GameObject("Player " + (i + 1)).AddComponent<PlayerController>();
                for (int child = 0; child <= 8; child++)
                {
                    Transform slot = new GameObject(child.ToString(), player.Controller.transform).transform;
                    if (child == (i == 0 ? 7 : 8))
                    {
                        player.Tag = new GameObject("0", new GameObject("0", slot).transform).AddComponent<Image>();
                        player.Tag.material = shared;
                    }
                }
                manager.AllPlayers.Add(player);
            }
            manager.localPlayer = manager.AllPlayers[0];
            return manager;
        }
    }
}
