// The shop scenes, as their scene files would hold them: an event system, the shop's and the player's
// inventories with their InventoryUI grids (slot and item prefabs kept under an inactive holder), and a
// tooltip. In "Shop" both inventories trade; in "ShopClosed" the shop's inventory is disabled.
using System;
using DragAndDrop;
using DragAndDropShop;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildShop() => BuildShop(true);
    static void BuildShopClosed() => BuildShop(false);

    static void BuildShop(bool shopOpen)
    {
        Place<EventSystem>("EventSystem");
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var slot = PlaceUI<Slot>("Slot", Vector2.zero, new Vector2(100, 100), LoggingSlot, prefabs.transform);
        var item = PlaceUI<Draggable>("Item", Vector2.zero, new Vector2(80, 80), d =>
        {
            d.gameObject.AddComponent<Image>();
            d.gameObject.AddComponent<ToolTipSimple>().TooltipText = "Drag it to the other grid to buy or sell it";
        }, prefabs.transform);

        var shop = Place<Inventory>("ShopInventory", i =>
        {
            i.IsEnabled = shopOpen;
            i.Capacity = 0;
            i.Items = new[] { NewItem("Sword", 50), NewItem("Shield", 30), NewItem("Crown", 500), null, null, null };
        });
        var player = Place<Inventory>("PlayerInventory", i =>
        {
            i.IsEnabled = true;
            i.Capacity = 100;
            i.Items = new[] { NewItem("Potion", 10), null, null, null, null, null };
        });
        PlaceGrid("ShopGrid", new Vector2(540, 1400), shop, slot, item);
        PlaceGrid("PlayerGrid", new Vector2(540, 600), player, slot, item);

        var panel = PlaceUI<Image>("TooltipPanel", Vector2.zero, new Vector2(300, 80), p => p.raycastTarget = false);
        var text = PlaceUI<Text>("TooltipText", Vector2.zero, new Vector2(280, 60), t => t.raycastTarget = false, panel.transform);
        Place<Tooltip>("Tooltip", t => { t.TooltipRoot = panel.gameObject; t.TooltipText = text; });
    }

    static Item NewItem(string name, int cost)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        item.name = name;
        item.cost = cost;
        return item;
    }

    /// <summary>A 3-column grid of slots showing the inventory's items.</summary>
    static void PlaceGrid(string name, Vector2 position, Inventory inventory, Slot slot, Draggable item) =>
        PlaceUI<InventoryUI>(name, position, new Vector2(320, 210), g =>
        {
            g.LinkedInventory = inventory;
            g.SlotPrefab = slot;
            g.ItemPrefab = item;
            g.gameObject.AddComponent<Image>();
            g.gameObject.AddComponent<GridLayoutGroup>().constraintCount = 3;
            g.GetComponent<GridLayoutGroup>().spacing = new Vector2(10, 10);
        });

    /// <summary>A UI object as the scene file holds it: a RectTransform at a screen point with a size, its script set before Awake.</summary>
    public static T PlaceUI<T>(string name, Vector2 position, Vector2 size, Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        var rect = (RectTransform)go.transform;
        rect.localPosition = position;
        rect.sizeDelta = size;
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }
}
