/*
 * Adds an extra workbench recipe and replaces how the crafting UI files recipes into category
 * lists. On Awake the plugin applies every Harmony patch in this assembly. On Start it clones one
 * item definition, changes that clone's first material, and appends the clone to the workbench
 * entry of the item manager's craft map. The prefix then takes over TryTakeRecipe for each
 * category list.
 */
using BepInEx;
using HarmonyLib;
using Oc;
using Oc.Item;
using Oc.Item.UI;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace AnotherGeerRecipe
{
    [HarmonyPatch(typeof(OcItemUI_CarftCategoryList), "TryTakeRecipe")]
    public class PatchOcItemUI_CarftCategoryList
    {
        /// <summary>
        /// Returning false skips the game's own TryTakeRecipe, so __result alone decides whether
        /// the recipe was accepted.
        /// </summary>
        public static bool Prefix(
          ItemData itemData,
          bool isPlayerCraft,
          OcItemUI_CarftCategoryList __instance,
          ref bool __result,
          OcItemUI_Cell_List ___cellList)
        {
            Traverse categoryList = new Traverse(__instance);
            Traverse<int> category = categoryList.Property<int>("Category", null);
            // A category of -1 means the list is still unassigned, so the first recipe offered
            // sets it and shows the list.
            if (category.Value == -1)
            {
                category.Value = itemData.CategoryId;
                categoryList.Method("OnSetCategory", new object[0]).GetValue();
                categoryList.Property<GameObject>("gameObject", null).Value.SetActive(true);
            }
            if (category.Value != itemData.CategoryId)
            {
                __result = false;
                return false;
            }
            // The old size is the index of the slot that SetSize adds; for example, size 3 grows
            // to 4, and the new cell is list[3].
            int size = ___cellList.Size;
            ___cellList.SetSize(___cellList.Size + 1);
            OcItemStack_Temporary itemStackTemporary = new OcItemStack_Temporary(itemData, isPlayerCraft ? itemData.PlayerCraftCount : 1);
            OcItemUI_Cell ocItemUiCell = new Traverse(___cellList).Field<List<OcItemUI_Cell>>("list").Value[size];
            ocItemUiCell.stack.TryTakeAll(itemStackTemporary);
            // The cell's looks are refreshed only when it took the whole temporary stack.
            if (itemStackTemporary.IsEmpty)
                ocItemUiCell.cellImage.RequestRefreshLooks();
            __result = true;
            return false;
        }
    }
}

namespace AnothercogwheelRecipe
{
    [BepInPlugin("net.beldatra.craftopia.mod.AnotherCogwheelRecipe", "Another cogwheel Recipe", "1.0.0.0")]
    public class AnotherCogwheelRecipe : BaseUnityPlugin
    {
        private void Awake()
        {
            new Harmony("net.beldatra.craftopia.mod.AnotherCogwheelRecipe").PatchAll(Assembly.GetExecutingAssembly());
        }

        private void Start()
        {
            // The instantiated copy keeps item 2451 itself unchanged; only the copy gets
            // materialA_Id 713.
            ItemData itemData = UnityEngine.Object.Instantiate<ItemData>(SingletonMonoBehaviour<OcItemDataMng>.Inst.GetItemData(2451));
            Traverse newItemData = new Traverse(itemData);
            newItemData.Field<int>("materialA_Id").Value = 713;

            Traverse itemDataMng = new Traverse(SingletonMonoBehaviour<OcItemDataMng>.Inst);
            var craftBenchMap = itemDataMng.Field<Dictionary<int, List<ItemData>>>("craftBenchMap").Value;
            craftBenchMap[ItemData.WORKBENCH_CRAFT_FAMILY_ID].Add(itemData);
        }
    }
}
