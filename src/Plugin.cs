/*
 * Adds luck that grows with level to the vanilla Clover item. Each CharacterMaster that holds one
 * gets a CloverProgress component, which counts the levels gained since pickup. Refresh runs from
 * three places: an inventory-change postfix, a RecalculateStats postfix and the component's own
 * FixedUpdate. Each call moves master.luck by the difference between the new bonus and the bonus
 * already applied.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using R2API;
using RoR2;
using UnityEngine;
namespace Clover67
{
    [BepInPlugin(Id, "67 Leaf Clover", "0.1.2")]
    [BepInDependency(LanguageAPI.PluginGUID)]
    public sealed class Plugin : BaseUnityPlugin
    {
        public const string Id = "com.taltevel.clover67";
        Harmony patches;
        /// <summary>
        /// Static so that CloverProgress can log through the plugin's logger; Awake sets it.
        /// </summary>
        internal static ManualLogSource Diagnostics;

        void Awake()
        {
            Diagnostics = Logger;
            LanguageAPI.Add("ITEM_CLOVER_NAME", "67 Leaf Clover");
            LanguageAPI.Add("ITEM_CLOVER_PICKUP", "Luck grows every 5 levels gained while holding this item.");
            LanguageAPI.Add("ITEM_CLOVER_DESC", "Gain <style=cIsUtility>+1 luck</style> <style=cStack>(+1 per stack)</style>. Every <style=cIsUtility>5 levels gained</style> after your first pickup grants another <style=cIsUtility>+1 luck</style> <style=cStack>(+1 per stack)</style>. Additional copies share your progress. Losing all copies resets progress.");
            patches = new Harmony(Id);
            patches.PatchAll(typeof(Plugin).Assembly);
            Logger.LogInfo("67 Leaf Clover 0.1.2 loaded. First in-game validation required.");
        }

        void OnDestroy() => patches?.UnpatchSelf();
    }

    public sealed class CloverProgress : MonoBehaviour
    {
        bool holding, hasLevel;
        /// <summary>
        /// appliedBonus is the part of master.luck this component currently owns. levelsGained
        /// counts only level rises seen while holding.
        /// </summary>
        int lastLevel, levelsGained, appliedBonus;
        string lastReport;

        public void Refresh(CharacterMaster master, bool vanillaLuckRebuilt)
        {
            // RecalculateStats can rebuild master.luck before this postfix;
            // reapply only clovers we contributed.
            if (vanillaLuckRebuilt) appliedBonus = 0;
            int copies = master.inventory ? master.inventory.GetItemCountPermanent(RoR2Content.Items.Clover) : 0;
            var body = master.GetBody();
            // With no clovers left, the owned bonus comes back off master.luck and all progress
            // clears, so a later pickup starts from zero.
            if (copies <= 0) { master.luck -= appliedBonus; appliedBonus = 0; if (holding) Plugin.Diagnostics.LogInfo($"[Clover67 TEST] master={master.GetInstanceID()} All clovers removed; progress reset; actualLuck={master.luck}"); lastReport = null; holding = hasLevel = false; levelsGained = 0; return; }
            if (!holding) { holding = true; hasLevel = false; levelsGained = 0; }
            if (body)
            {
                int level = Mathf.FloorToInt(body.level);
                // The first level seen after pickup is only a baseline. Drops are not counted but
                // still move the baseline, so going from 7 to 9 adds 2.
                if (hasLevel && level > lastLevel) levelsGained += level - lastLevel;
                lastLevel = level; hasLevel = true;
            }
            // Integer division: 2 copies with 12 levels gained give 2 * (12 / 5) = 4.
            int target = copies * (levelsGained / 5);
            // Adding only the difference makes repeated calls harmless: with 4 already applied and
            // a target of 4, luck stays unchanged.
            master.luck += target - appliedBonus; appliedBonus = target;
            string report = $"master={master.GetInstanceID()} level={lastLevel} copies={copies} levelsSincePickup={levelsGained} growthBonus={target} actualLuck={master.luck}";
            // Logs only when some reported value changes, since this runs every physics tick.
            if (report != lastReport) { Plugin.Diagnostics.LogInfo("[Clover67 TEST] " + report); lastReport = report; }
        }
        /// <summary>
        /// Polling each physics tick keeps the bonus current between inventory and stats events.
        /// </summary>
        void FixedUpdate() { var master = GetComponent<CharacterMaster>(); if (master) Refresh(master, false); }
    }

    [HarmonyPatch(typeof(CharacterMaster), "OnInventoryChanged")]
    internal static class InventoryPatch
    {
        static void Postfix(CharacterMaster __instance)
        {
            var progress = __instance.GetComponent<CloverProgress>();
            // The component is added only once a clover is held; after that it stays and handles
            // removal.
            if (!progress && __instance.inventory && __instance.inventory.GetItemCountPermanent(RoR2Content.Items.Clover) > 0) progress = __instance.gameObject.AddComponent<CloverProgress>();
            if (progress) progress.Refresh(__instance, false);
        }
    }
    [HarmonyPatch(typeof(CharacterBody), nameof(CharacterBody.RecalculateStats))]
    internal static class StatsPatch
    {
        static void Postfix(CharacterBody __instance)
        {
            var master = __instance.master; if (!master) return;
            var progress = master.GetComponent<CloverProgress>();
            if (!progress && master.inventory && master.inventory.GetItemCountPermanent(RoR2Content.Items.Clover) > 0) progress = master.gameObject.AddComponent<CloverProgress>();
            // True because the existing comment in Refresh treats luck as already rebuilt here, so
            // the full bonus is added again.
            if (progress) progress.Refresh(master, true);
        }
    }
}
