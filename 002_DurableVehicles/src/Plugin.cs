/*
 * Registers a Harmony prefix on OcPlSkillCtrl.GetValue that returns zero for ItemConsumptionDown
 * and lets every other skill type run the original method.
 */
using BepInEx;
using HarmonyLib;
using Oc;
using System;

namespace DurableVehicles
{

    [BepInPlugin("me.examplemodder.plugin.craftopia.durablevehicles", "Durable Vehicles", "0.0.0.1")]
    [BepInProcess("Craftopia.exe")]
    public class Plugin : BaseUnityPlugin
    {
        void Awake()
        {
            // PatchAll finds the nested Patch class by its attribute and applies it when the
            // plugin starts.
            new Harmony("me.examplemodder.plugin.craftopia.durablevehicles").PatchAll();
        }

        /// <summary>
        /// The Type array selects the GetValue overload taking float[] and OcPlPassiveSkillType.
        /// </summary>
        [HarmonyPatch(typeof(OcPlSkillCtrl), "GetValue", new Type[] { typeof(float[]), typeof(OcPlPassiveSkillType) })]
        public class Patch
        {
            // Harmony binds skillType by name, so it must match the original parameter's name.
            static bool Prefix(ref float __result, OcPlPassiveSkillType skillType)
            {
                if (skillType == OcPlPassiveSkillType.ItemConsumptionDown)
                {
                    __result = 0;
                    // Returning false skips the original, leaving __result at zero.
                    return false;
                }
                return true;
            }
        }
    }
}
