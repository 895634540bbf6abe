// Stand-in for R2API's language module: text added for a token is what the game's Language returns.
namespace R2API;
public static class LanguageAPI
{
    public const string PluginGUID = "r2api.language";
    public static void Add(string key, string value) => RoR2.Language.strings[key] = value;
}
