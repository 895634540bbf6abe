// Stand-in for the BepInEx plug-in loader: the attributes, the plug-in base class and its log.
using System.Reflection;
namespace BepInEx
{
    public class BepInPlugin : System.Attribute
    {
        public string Name { get; }
        public BepInPlugin(string GUID, string Name, string Version) => this.Name = Name;
    }
    public class BepInDependency : System.Attribute { public BepInDependency(string GUID) { } }
    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected Logging.ManualLogSource Logger { get; }
        protected BaseUnityPlugin() => Logger = new(GetType().GetCustomAttribute<BepInPlugin>().Name);
    }
}
namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        /// <summary>
        /// Writes straight to the console, unlike BepInEx, which hands messages to its log
        /// listeners.
        /// </summary>
        public void LogInfo(object data) => System.Console.WriteLine($"[Info: {sourceName}] {data}");
    }
}
