// Plays the host's part: creates the mod from its MelonInfo attribute as the loader does, loads the
// Loader and the Park, then plays one frame with each given key down and one with it up.
// Usage: dotnet run --project example -- <players in the Park> <keys 1 to 5>...
using System;
using System.Reflection;
using MelonLoader;
using RUMBLE.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            MelonInfoAttribute info = Assembly.Load("ParkTeamNames").GetCustomAttribute<MelonInfoAttribute>();
            MelonMod mod = (MelonMod)Activator.CreateInstance(info.SystemType);
            Load(mod, "Loader");
            mod.OnFixedUpdate();
            Load(mod, "Park");
            // The Park's players are not there yet: this step fails and the next one retries.
            mod.OnFixedUpdate();
            PlayerManager park = PlayerManager.LayOutPark(int.Parse(args[0]));
            mod.OnFixedUpdate();
            Material own = park.localPlayer.Tag.material;
            for (int k = 1; k < args.Length; k++)
            {
                KeyCode key = KeyCode.Alpha1 + int.Parse(args[k]) - 1;
                Frame(mod, key, null);
                Frame(mod, null, key);
                Console.Write("key " + args[k] + ":");
                for (int i = 1; i < park.AllPlayers.Count; i++)
                {
                    Material tag = park.AllPlayers[i].Tag.material;
                    Console.Write(" player " + (i + 1) + " " + (tag == own ? "own" : tag.color.r == 1 ? "red" : "blue"));
                }
                Console.WriteLine();
            }
        }

        private static void Load(MelonMod mod, string scene)
        {
            SceneManager.LoadScene(scene);
            mod.OnSceneWasLoaded(0, scene);
        }

        private static void Frame(MelonMod mod, KeyCode? down, KeyCode? up)
        {
            Input.Down = down;
            Input.Up = up;
            mod.OnUpdate();
            mod.OnFixedUpdate();
        }
    }
}
