// Does the host's part: loads the plug-in, plays the game's calls that the arguments name, then unloads it.
using System;
using Clover67;
using RoR2;
using UnityEngine;

var plugin = new GameObject().AddComponent<Plugin>();
Console.WriteLine(Language.GetString("ITEM_CLOVER_NAME") + ": " + Language.GetString("ITEM_CLOVER_PICKUP"));
var master = new GameObject().AddComponent<CharacterMaster>();
var inventory = master.gameObject.AddComponent<Inventory>();
var body = master.SpawnBody();
foreach (var step in args)
{
    // This is the text after the first '=', so "give=3" gives "3"; a step without '=' makes
    // IndexOf return -1, so the whole step becomes the value.
    var value = step[(step.IndexOf('=') + 1)..];
    switch (step.Split('=')[0])
    {
        case "give": inventory.GiveItem(RoR2Content.Items.Clover, int.Parse(value)); break;
        case "remove": inventory.RemoveItem(RoR2Content.Items.Clover, int.Parse(value)); break;
        case "level": body.level = float.Parse(value); body.RecalculateStats(); break;
        // Exits with code 1 at once, so the Destroy call below never runs.
        default: Console.WriteLine($"Unknown step: {step}"); return 1;
    }
    // Lets every component on the master's object run FixedUpdate before its luck is printed.
    master.gameObject.SendMessage("FixedUpdate");
    Console.WriteLine($"{step}: luck={master.luck}");
}
UnityEngine.Object.Destroy(plugin);
return 0;
