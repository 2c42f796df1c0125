// One test class a plugin. Host loads the three plugins once for the whole run through the
// example's loader: Harmony's patches are process-wide, so the tests run one after another.
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using Oc;
using Oc.Em;
using Oc.Item;
using Oc.Item.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The static constructor runs on the first access from any test class. The plugins therefore load
/// once, after Items has become OcItemDataMng.Inst.
/// </summary>
static class Host
{
    public static readonly OcItemDataMng Items = new OcItemDataMng();
    public static readonly List<BaseUnityPlugin> Plugins;

    static Host()
    {
        Items.AddItemData(new ItemData { Id = 2451, name = "Cogwheel", CategoryId = 3, PlayerCraftCount = 2, MaterialA_Id = 705 }, ItemData.WORKBENCH_CRAFT_FAMILY_ID);
        Items.AddItemData(new ItemData { Id = 40, DurabilityMax = 100 });
        // Item 41 keeps DurabilityMax 0, so an item made from it is never below its maximum.
        Items.AddItemData(new ItemData { Id = 41 });
        Plugins = Chainloader.LoadPlugins("Craftopia.exe", Paths("AnotherGeerRecipe", "DurableVehicles", "CraftopiaMODs"));
    }

    public static string[] Paths(params string[] names) => names.Select(name => AppContext.BaseDirectory + name + ".dll").ToArray();
}

public class AnotherGeerRecipeTests
{
    private readonly ItemData cogwheel = Host.Items.GetItemData(2451);

    [Fact]
    public void StartAddsACogwheelRecipeWithMaterial713()
    {
        var recipes = Host.Items.GetCraftRecipes(ItemData.WORKBENCH_CRAFT_FAMILY_ID);
        // The test expects Start to have appended a second recipe with material 713 after the
        // registered one.
        Assert.Equal(new[] { 705, 713 }, recipes.Select(recipe => recipe.MaterialA_Id));
        Assert.Same(cogwheel, recipes[0]);
        Assert.Equal((2451, "Cogwheel", 3, 2), (recipes[1].Id, recipes[1].name, recipes[1].CategoryId, recipes[1].PlayerCraftCount));
    }

    [Fact]
    public void UnassignedListAdoptsTheRecipeAndShowsPlayerCraftCount()
    {
        var list = new OcItemUI_CarftCategoryList();
        Assert.True(list.TryTakeRecipe(cogwheel, true));
        // An unassigned list is expected to take category 3, set its title, become active and hold
        // one cell.
        Assert.Equal((3, "Category 3", true, 1), (list.Category, list.Title, list.gameObject.activeSelf, list.cellList.Size));
        var cell = list.cellList[0];
        Assert.Equal((cogwheel, 2, 1), (cell.stack.Item, cell.stack.Count, cell.cellImage.RefreshLooksRequests));
    }

    [Fact]
    public void AssignedListRefusesOtherCategoriesAndAddsACellOfOneForOtherCrafting()
    {
        // Setting Category directly skips OnSetCategory, which is why Title is still null at the
        // end.
        var list = new OcItemUI_CarftCategoryList { Category = 3 };
        Assert.True(list.TryTakeRecipe(cogwheel, false));
        Assert.True(list.TryTakeRecipe(cogwheel, false));
        // This list shares the first list's cells, so refusing category 4 must leave the size at
        // 2.
        Assert.False(new OcItemUI_CarftCategoryList { Category = 4, cellList = list.cellList }.TryTakeRecipe(cogwheel, true));
        Assert.Equal((2, 1, 1, null), (list.cellList.Size, list.cellList[0].stack.Count, list.cellList[1].stack.Count, list.Title));
    }
}

public class DurableVehiclesTests
{
    [Fact]
    public void GetValueIsZeroForItemConsumptionDownInTheGamesProcessOnly()
    {
        Assert.Contains(Host.Plugins, plugin => plugin.GetType().FullName == "DurableVehicles.Plugin");
        // BepInProcess filtering means loading for another process name yields no plugins.
        Assert.Empty(Chainloader.LoadPlugins("Other.exe", Host.Paths("DurableVehicles")));
        var values = new[] { 0.25f, 0.5f };
        Assert.Equal(0f, new OcPlSkillCtrl().GetValue(values, OcPlPassiveSkillType.ItemConsumptionDown));
        Assert.Equal(0.25f, new OcPlSkillCtrl().GetValue(values, OcPlPassiveSkillType.AttackUp));
    }
}

public class CraftopiaMODsTests
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so each test gets an empty inventory that
    /// becomes OcItemUI_InventoryMng.Inst, along with fresh items.
    /// </summary>
    private readonly OcItemUI_InventoryMng inventory = new OcItemUI_InventoryMng();
    private readonly OcItem damaged = Host.Items.CreateItem(40, 3, new[] { 12, 31 });
    private readonly OcItem undamaged = Host.Items.CreateItem(41, 1, new int[0]);

    private OcItem_ChestItemList CloseChest(bool isMutilPlay, bool hasEmLocalCtrl)
    {
        // This replaces OcNetMng.Inst, which is the state the chest's close path reads.
        new OcNetMng { isMutilPlay = isMutilPlay, hasEmLocalCtrl = hasEmLocalCtrl };
        // CreateItem gives full durability (100 for item 40), so 35 marks the item as damaged.
        damaged.DurabilityNowValue = 35;
        // The same damaged object fills slots 0 and 2, and the test expects two inventory entries
        // of count 1 each.
        var chest = new OcItem_ChestItemList(damaged, undamaged, damaged);
        new OcEm_NPC_Event(chest).CloseUI();
        return chest;
    }

    [Fact]
    public void DamagedItemGoesToTheInventoryRepairedAndUndamagedStays()
    {
        var chest = CloseChest(isMutilPlay: false, hasEmLocalCtrl: true);
        Assert.Equal(new[] { 1, 1 }, inventory.Items.Select(taken => taken.Count));
        var item = inventory.Items[0].Item;
        Assert.Equal((40, 3, 100f), (item.Id, item.Level, item.DurabilityNowValue));
        Assert.Equal(new[] { 12, 31 }, Enumerable.Range(0, item.EnchantNum).Select(i => item.GetEnchant(i).Source.ID));
        // Id 0 is EmptyData's, meaning both damaged slots were emptied.
        Assert.Equal((0, 0), (chest.Item[0].Id, chest.Item[2].Id));
        Assert.Same(undamaged, chest.Item[1]);
    }

    [Theory]
    [InlineData(true, true, 9)]
    [InlineData(false, false, 9)]
    [InlineData(false, true, 0)]
    public void NothingMovesInMultiplayerOrWithoutLocalControlOrToAFullInventory(bool isMutilPlay, bool hasEmLocalCtrl, int capacity)
    {
        inventory.Capacity = capacity;
        var chest = CloseChest(isMutilPlay, hasEmLocalCtrl);
        Assert.Empty(inventory.Items);
        // The chest must still hold the very same objects in the same order.
        Assert.Equal(new[] { damaged, undamaged, damaged }, chest.Item);
    }
}
