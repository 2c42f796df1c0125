/*
 * Repairs items by swapping them for fresh copies once an NPC event's chest UI has closed. A
 * Harmony postfix reads the chest's item list and builds a new item for every slot with the same
 * ID, level and enchant IDs. A second pass compares each chest item's current durability with its
 * copy's maximum. Damaged items that the player's inventory takes go there as the copy, and
 * their slot is cleared. Awake applies every patch in this assembly, which is what activates
 * the postfix.
 */
using BepInEx;
using UnityEngine;
using Oc;
using Oc.Item;
using Oc.Item.UI;
using HarmonyLib;
using Oc.Em;

namespace CraftopiaMODs
{

    [BepInPlugin("me.example.pugin.Craftopia.SmithOVerride", "WeaponReapierBlacksmith", "1.1")]
    public class SmithOverride : BaseUnityPlugin
    {
        public void Awake()
        {
            Debug.Log("Hello, world!");
            DoPatching();
        }

        /// <summary>
        /// Scans the executing assembly for Harmony-attributed classes such as Patch01, so patches
        /// in this assembly need no separate registration.
        /// </summary>
        public static void DoPatching() => new Harmony("me.example.pugin.Craftopia.SmithOVerride").PatchAll(System.Reflection.Assembly.GetExecutingAssembly());

    }

    [HarmonyPatch(typeof(OcEm_NPC_Event), nameof(OcEm_NPC_Event.CloseUI))]
    class Patch01
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [HarmonyReversePatch]
        [HarmonyPatch(typeof(OcEm_NPC_ChestBase), nameof(OcEm_NPC_ChestBase.CloseUI))]
        static void NPC_ChestBase_CloseUI_dummy(OcEm_NPC_Event inst)
        {
        }
        [HarmonyPatch(typeof(OcEm_NPC_Event), nameof(OcEm_NPC_Event.CloseUI))]
        static void Postfix(OcEm_NPC_Event __instance)
        {
            // Take out chestItemList.            
            var chestItemList = Traverse.Create(__instance).Field("_ChestItemList").GetValue<OcItem_ChestItemList>();

            // Work runs only when this machine needs local control of the NPC and the item array
            // is non-empty.
            if (OcNetMng.Inst.needEmLocalCtrl() && chestItemList.Item.Length > 0)
            {
                // Both arrays are indexed by chest slot, so the two passes line up slot for slot.
                OcItem[] freshItems = new OcItem[chestItemList.ChestSize];
                int[] itemCounts = new int[chestItemList.ChestSize];
                for (int i = 0; i < freshItems.Length; i++)
                {
                    // Holds the enchant source IDs so the copy keeps the original enchantments.
                    int[] enchantIds = new int[4];
                    for (int j = 0; j < chestItemList.Item[i].EnchantNum; j++)
                    {
                        enchantIds[j] = chestItemList.Item[i].GetEnchant(j).Source.ID;
                    }
                    // A slot holds one item.
                    itemCounts[i] = 1;
                    freshItems[i] = OcItemDataMng.Inst.CreateItem((int)chestItemList.Item[i].Id, chestItemList.Item[i].Level
                        , enchantIds);
                }
                for (int i = 0; i < freshItems.Length; i++)
                {
                    Debug.Log("WeaponReapierBlacksmith:Try repair " + chestItemList.Item[i].DisplayName);
                    // Equal values mean nothing to repair, e.g. a current 100 against a copy's
                    // maximum of 100.
                    if (chestItemList.Item[i].DurabilityNowValue == freshItems[i].DurabilityMaxValue)
                    {
                        Debug.Log("WeaponReapierBlacksmith:" + chestItemList.Item[i].DisplayName + " is Unrepairable.");
                    }
                    else if (!OcNetMng.Inst.isMutilPlay && OcItemUI_InventoryMng.Inst.TryTakeItem(freshItems[i], itemCounts[i], OcItemUI_InventoryMng.ItemTakeTrigger.ChestMng))
                    {
                        Debug.Log("WeaponReapierBlacksmith:" + chestItemList.Item[i].DisplayName + " was Repair complete.");
                        // Clearing the slot after handing over the copy keeps the damaged original
                        // from also staying in the chest.
                        chestItemList.Item[i] = new OcItem(OcItemDataMng.Inst.EmptyData, 0);
                    }
                }


            }


        }


    }
}
