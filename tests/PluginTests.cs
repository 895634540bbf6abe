/*
 * Each test loads a fresh plug-in in the constructor, destroys it in Dispose, and captures console
 * output for the diagnostic checks. Master builds a master and inventory, optionally with a body
 * at a starting level, and then gives clovers so that stats are recalculated. Level moves an
 * existing body to a new level and recalculates.
 */
using System.IO;
using Clover67;
using RoR2;
using UnityEngine;
using Xunit;

// Harmony's patches are process-wide, so every test stays in this one class.
public class PluginTests : System.IDisposable
{
    readonly StringWriter output = new();
    readonly Plugin plugin;

    /// <summary>
    /// Output is redirected first, so lines written while the plug-in loads are captured too.
    /// </summary>
    public PluginTests() { System.Console.SetOut(output); plugin = new GameObject().AddComponent<Plugin>(); }
    public void Dispose() => UnityEngine.Object.Destroy(plugin);

    static CharacterMaster Master(int clovers, float level = 1, bool body = true)
    {
        var master = new GameObject().AddComponent<CharacterMaster>();
        master.gameObject.AddComponent<Inventory>();
        if (body) master.SpawnBody().level = level;
        // Clovers are given after the level is set, so the recalculation they trigger sees that
        // level first.
        master.inventory.GiveItem(RoR2Content.Items.Clover, clovers);
        return master;
    }

    static void Level(CharacterMaster master, float level) { master.GetBody().level = level; master.GetBody().RecalculateStats(); }

    [Fact]
    public void LoadingRenamesTheCloverAndPatchesUntilDestroyed()
    {
        Assert.Equal("67 Leaf Clover", Language.GetString("ITEM_CLOVER_NAME"));
        Assert.StartsWith("Luck grows", Language.GetString("ITEM_CLOVER_PICKUP"));
        Assert.StartsWith("Gain", Language.GetString("ITEM_CLOVER_DESC"));
        Assert.NotNull(Master(1).GetComponent<CloverProgress>());
        UnityEngine.Object.Destroy(plugin);
        Assert.Null(Master(1).GetComponent<CloverProgress>());
    }

    [Fact]
    public void EveryFiveLevelsGainedAddLuckForEachCopyOnce()
    {
        // Three clovers give 3 luck; going from 1 to 13 gains 12 levels, two full steps of five,
        // adding 2 per copy for 9; repeating level 13 and ticking add nothing.
        var master = Master(3);
        Level(master, 13);
        Level(master, 13);
        master.gameObject.SendMessage("FixedUpdate");
        Assert.Equal(9, master.luck);
    }

    [Fact]
    public void LosingEveryCopyTakesLuckBackAndRestartsProgress()
    {
        var master = Master(3);
        Level(master, 13);
        master.inventory.RemoveItem(RoR2Content.Items.Clover, 3);
        Assert.Equal(0, master.luck);
        // One new clover at level 13 starts counting from there: reaching 18 gains 5 levels, so
        // luck is 1 + 1 = 2.
        master.inventory.GiveItem(RoR2Content.Items.Clover, 1);
        Level(master, 18);
        Assert.Equal(2, master.luck);
    }

    [Fact]
    public void DiagnosticLineIsWrittenOnlyWhenTheStateChanges()
    {
        var master = Master(1);
        Assert.Contains("[Clover67 TEST] master=", output.ToString());
        output.GetStringBuilder().Clear();
        master.gameObject.SendMessage("FixedUpdate");
        Assert.Empty(output.ToString());
    }

    [Fact]
    public void OnlyLevelsGainedAfterTheFirstOneSeenCount()
    {
        // Starting at level 10 counts nothing, the drop from 6 to 1 keeps the luck already earned,
        // and without a body luck stays 0.
        Assert.Equal(1, Master(1, level: 10).luck);
        var dropping = Master(1);
        Level(dropping, 6);
        Level(dropping, 1);
        Assert.Equal(2, dropping.luck);
        var bodiless = Master(1, body: false);
        bodiless.gameObject.SendMessage("FixedUpdate");
        Assert.Equal(0, bodiless.luck);
    }
}
