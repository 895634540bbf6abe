// Stand-in for the game: the classes the plug-in uses, and what the game does when items change.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
namespace RoR2;
public class ItemDef { }
public static class RoR2Content { public static class Items { public static readonly ItemDef Clover = new(); } }
public class Inventory : MonoBehaviour
{
    readonly Dictionary<ItemDef, int> counts = new();
    public int GetItemCountPermanent(ItemDef item) => counts.GetValueOrDefault(item);
    public void GiveItem(ItemDef item, int count) { counts[item] = GetItemCountPermanent(item) + count; GetComponent<CharacterMaster>().OnInventoryChanged(); }
    public void RemoveItem(ItemDef item, int count) => GiveItem(item, -System.Math.Min(count, GetItemCountPermanent(item)));
}
public class CharacterMaster : MonoBehaviour
{
    public float luck;
    CharacterBody body;
    public Inventory inventory => GetComponent<Inventory>();
    public CharacterBody GetBody() => body;
    /// <summary>
    /// Takes no position or rotation, unlike the game's SpawnBody, and only creates a bare body
    /// linked to this master.
    /// </summary>
    public CharacterBody SpawnBody() { body = new GameObject().AddComponent<CharacterBody>(); body.master = this; return body; }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void OnInventoryChanged() { if (body) body.RecalculateStats(); }
}
public class CharacterBody : MonoBehaviour
{
    public float level = 1;
    public CharacterMaster master;
    // The game's own luck: +1 for each permanent clover held.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RecalculateStats() => master.luck = master.inventory.GetItemCountPermanent(RoR2Content.Items.Clover);
}
public static class Language
{
    internal static readonly Dictionary<string, string> strings = new();
    public static string GetString(string token) => strings.GetValueOrDefault(token, token);
}
