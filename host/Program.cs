// The start: Unity's part for the boot scene. One GameObject with GameControl (which builds the rest itself),
// or with `droid` the bot client's object, then the player loop until Application.Quit.
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "droid")
            {
                // DroidControl.Awake looks up the other two, so they are on the object first.
                GameObject droid = new GameObject("Droid");
                droid.AddComponent<DroidPostOffice>();
                droid.AddComponent<DroidFishManager>();
                droid.AddComponent<DroidControl>();
            }
            else
            {
                new GameObject("Game Control").AddComponent<GameControl>();
            }
            EngineLoop.Run();
        }
    }
}
