// Plays the host: makes the game's data, loads the three plugins as the game's process through the
// BepInEx stand-in, then does what the game does that reaches each plugin's patches.
using System;
using System.Linq;
using BepInEx;
using Oc;
using Oc.Em;
using Oc.Item;
using Oc.Item.UI;

// Registers two workbench recipes that share material 705 and two tools with a maximum durability,
// then loads the three plugin assemblies from the output folder for the process "Craftopia.exe".
// It then runs three game paths and prints what comes out: recipes offered to category lists,
// skill values, and a chest whose UI closes.
var items = new OcItemDataMng();
items.AddItemData(new ItemData { Id = 2451, name = "Cogwheel", CategoryId = 3, PlayerCraftCount = 2, MaterialA_Id = 705 }, ItemData.WORKBENCH_CRAFT_FAMILY_ID);
items.AddItemData(new ItemData { Id = 2460, name = "Nail", CategoryId = 4, PlayerCraftCount = 5, MaterialA_Id = 705 }, ItemData.WORKBENCH_CRAFT_FAMILY_ID);
items.AddItemData(new ItemData { Id = 40, name = "Sword", DurabilityMax = 100 });
items.AddItemData(new ItemData { Id = 41, name = "Axe", DurabilityMax = 80 });
// Each path is the output folder plus the name plus ".dll", so the three assemblies must sit next
// to the example's own build output.
var paths = new[] { "AnotherGeerRecipe", "DurableVehicles", "CraftopiaMODs" }.Select(name => AppContext.BaseDirectory + name + ".dll");
// LoadPlugins has already called every plugin's Awake and then Start by the time it returns, so
// whatever they set up is in place before any step below runs.
foreach (var plugin in Chainloader.LoadPlugins("Craftopia.exe", paths.ToArray()))
    Console.WriteLine("Loaded " + plugin.GetType());

Console.WriteLine("\n-- The workbench's craft screen opens");
var lists = new[] { new OcItemUI_CarftCategoryList(), new OcItemUI_CarftCategoryList() };
foreach (var recipe in items.GetCraftRecipes(ItemData.WORKBENCH_CRAFT_FAMILY_ID))
    lists.FirstOrDefault(list => list.TryTakeRecipe(recipe, true));
foreach (var list in lists)
    for (int i = 0; i < list.cellList.Size; i++)
        Console.WriteLine($"{list.Title}: {list.cellList[i].stack.Item.name} x{list.cellList[i].stack.Count}, material {list.cellList[i].stack.Item.MaterialA_Id}");

Console.WriteLine("\n-- The player's skill control answers");
foreach (var skillType in new[] { OcPlPassiveSkillType.AttackUp, OcPlPassiveSkillType.ItemConsumptionDown })
    Console.WriteLine($"{skillType}: {new OcPlSkillCtrl().GetValue(new[] { 0.25f, 0.5f }, skillType)}");

Console.WriteLine("\n-- An NPC event's chest UI closes");
// The constructor makes this the OcNetMng.Inst, with isMutilPlay false and hasEmLocalCtrl true.
new OcNetMng();
var inventory = new OcItemUI_InventoryMng();
// The third slot holds the EmptyData item, whose Id is 0.
var chest = new OcItem_ChestItemList(items.CreateItem(40, 3, new[] { 12, 31 }), items.CreateItem(41, 1, new int[0]), new OcItem(items.EmptyData, 0));
// The sword starts at its full 100 durability, so it is set to 35 to make it damaged.
chest.Item[0].DurabilityNowValue = 35;
new OcEm_NPC_Event(chest) { name = "Blacksmith" }.CloseUI();
foreach (var (item, place) in inventory.Items.Select(taken => (taken.Item, "Inventory x" + taken.Count)).Concat(chest.Item.Select(item => (item, "Chest"))))
    Console.WriteLine($"{place}: {item.DisplayName} level {item.Level}, {item.EnchantNum} enchants, durability {item.DurabilityNowValue}/{item.DurabilityMaxValue}");
