// Stand-in for the game's own assembly, not the game: only what the plugins, the example and the
// tests call. Patched members are kept from being inlined and keep their parameter names.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Oc.Item;
using UnityEngine;

namespace Oc
{
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        protected SingletonMonoBehaviour() => Inst = (T)this;

        public static T Inst { get; private set; }
    }

    public enum OcPlPassiveSkillType { AttackUp, ItemConsumptionDown }

    public class OcPlSkillCtrl : MonoBehaviour
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public float GetValue(float[] values, OcPlPassiveSkillType skillType) => values[(int)skillType];
    }

    public class OcNetMng : SingletonMonoBehaviour<OcNetMng>
    {
        public bool isMutilPlay;
        public bool hasEmLocalCtrl = true;

        public bool needEmLocalCtrl() => hasEmLocalCtrl;
    }

    public class OcItemDataMng : SingletonMonoBehaviour<OcItemDataMng>
    {
        private readonly Dictionary<int, ItemData> itemDataMap = new();
        private Dictionary<int, List<ItemData>> craftBenchMap = new();

        public OcItemDataMng() => AddItemData(EmptyData);

        public ItemData EmptyData { get; } = new ItemData { name = "Empty" };

        public void AddItemData(ItemData itemData, int? craftFamilyId = null)
        {
            itemDataMap[itemData.Id] = itemData;
            if (craftFamilyId is int familyId)
            {
                craftBenchMap.TryAdd(familyId, new());
                craftBenchMap[familyId].Add(itemData);
            }
        }

        public ItemData GetItemData(int id) => itemDataMap[id];

        public List<ItemData> GetCraftRecipes(int craftFamilyId) => craftBenchMap[craftFamilyId];

        public OcItem CreateItem(int id, int level, int[] enchantIds) => new OcItem(GetItemData(id), level, enchantIds);
    }
}

namespace Oc.Item
{
    public class ItemData : Object
    {
        public const int WORKBENCH_CRAFT_FAMILY_ID = 1;

        private int materialA_Id;

        public int Id, CategoryId, PlayerCraftCount;
        public float DurabilityMax;

        public int MaterialA_Id { get => materialA_Id; set => materialA_Id = value; }
    }

    public class OcItemStack
    {
        public ItemData Item { get; protected set; }
        public int Count { get; protected set; }
        public bool IsEmpty => Count == 0;

        public bool TryTakeAll(OcItemStack other)
        {
            if (!IsEmpty && Item != other.Item)
                return false;
            (Item, Count, other.Count) = (other.Item, Count + other.Count, 0);
            return true;
        }
    }

    public class OcItemStack_Temporary : OcItemStack
    {
        public OcItemStack_Temporary(ItemData itemData, int count) => (Item, Count) = (itemData, count);
    }

    public class OcEnchantSource { public int ID; }

    public class OcEnchant { public OcEnchantSource Source; }

    public class OcItem
    {
        private readonly ItemData data;
        private readonly List<OcEnchant> enchants;

        /// <summary>A fresh item at full durability; enchant id 0 is no enchant.</summary>
        public OcItem(ItemData itemData, int level, params int[] enchantIds)
        {
            (data, Level, DurabilityNowValue) = (itemData, level, itemData.DurabilityMax);
            enchants = enchantIds.Where(id => id != 0).Select(id => new OcEnchant { Source = new OcEnchantSource { ID = id } }).ToList();
        }

        public int Level;
        public float DurabilityNowValue;
        public int Id => data.Id;
        public string DisplayName => data.name;
        public float DurabilityMaxValue => data.DurabilityMax;
        public int EnchantNum => enchants.Count;

        public OcEnchant GetEnchant(int index) => enchants[index];
    }

    public class OcItem_ChestItemList
    {
        public OcItem[] Item;

        public OcItem_ChestItemList(params OcItem[] items) => Item = items;

        public int ChestSize => Item.Length;
    }
}

namespace Oc.Item.UI
{
    public class OcItemUI_CellImage
    {
        public int RefreshLooksRequests;

        public void RequestRefreshLooks() => RefreshLooksRequests++;
    }

    public class OcItemUI_Cell
    {
        public OcItemStack stack = new();
        public OcItemUI_CellImage cellImage = new();
    }

    public class OcItemUI_Cell_List
    {
        private List<OcItemUI_Cell> list = new();

        public int Size => list.Count;

        public OcItemUI_Cell this[int index] => list[index];

        public void SetSize(int size)
        {
            while (list.Count < size)
                list.Add(new OcItemUI_Cell());
        }
    }

    // Hidden and unassigned (-1) until it takes a recipe.
    public class OcItemUI_CarftCategoryList : MonoBehaviour
    {
        public OcItemUI_Cell_List cellList = new();

        public OcItemUI_CarftCategoryList() => gameObject.SetActive(false);

        public int Category { get; set; } = -1;
        public string Title { get; private set; }

        private void OnSetCategory() => Title = "Category " + Category;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryTakeRecipe(ItemData itemData, bool isPlayerCraft) => false;
    }

    public class OcItemUI_InventoryMng : SingletonMonoBehaviour<OcItemUI_InventoryMng>
    {
        public enum ItemTakeTrigger { ChestMng }

        public List<(OcItem Item, int Count)> Items = new();
        public int Capacity = 9;

        public bool TryTakeItem(OcItem item, int count, ItemTakeTrigger trigger)
        {
            if (Items.Count == Capacity)
                return false;
            Items.Add((item, count));
            return true;
        }
    }
}

namespace Oc.Em
{
    public class OcEm_NPC_ChestBase : MonoBehaviour
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void CloseUI() => Debug.Log(name + ": UI closed");
    }

    public class OcEm_NPC_Event : OcEm_NPC_ChestBase
    {
        private OcItem_ChestItemList _ChestItemList;

        public OcEm_NPC_Event(OcItem_ChestItemList chestItemList) => _ChestItemList = chestItemList;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CloseUI() => base.CloseUI();
    }
}
