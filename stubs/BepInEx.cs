// Stand-in for BepInEx, the plugin loader: the attributes the plugins carry and the loading that
// BepInEx does for them. Not the loader itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    public abstract class BaseUnityPlugin : MonoBehaviour { }

    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public class BepInProcess : Attribute
    {
        public readonly string ProcessName;

        public BepInProcess(string ProcessName) => this.ProcessName = ProcessName;
    }

    public static class Chainloader
    {
        // Adds each BepInPlugin whose BepInProcess, if any, names the process, calling its Awake
        // at once; then each one's Start, as Unity does before the first frame.
        public static List<BaseUnityPlugin> LoadPlugins(string processName, params string[] assemblyPaths)
        {
            var plugins = new List<BaseUnityPlugin>();
            foreach (var type in assemblyPaths.SelectMany(path => Assembly.LoadFrom(path).GetTypes()))
            {
                var processes = type.GetCustomAttributes<BepInProcess>().Select(process => process.ProcessName);
                if (type.IsSubclassOf(typeof(BaseUnityPlugin)) && type.IsDefined(typeof(BepInPlugin))
                    && (!processes.Any() || processes.Contains(processName)))
                {
                    plugins.Add((BaseUnityPlugin)Activator.CreateInstance(type));
                    Call(plugins[^1], "Awake");
                }
            }
            plugins.ForEach(plugin => Call(plugin, "Start"));
            return plugins;
        }

        private static void Call(BaseUnityPlugin plugin, string message) =>
            plugin.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(plugin, null);
    }
}
