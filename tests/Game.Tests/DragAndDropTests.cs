/*
 * Exercises drag and drop between slot containers, the availability tint of a slot, a hover
 * tooltip, and a shop between two inventories. The constructor places an EventSystem and builds
 * inactive slot and item prefabs, and every slot's accept and reject events feed the accepted and
 * refused counters. UI and Grid build RectTransform objects inactive, set them up and then
 * activate them so that Awake sees the settings. Drag sends one EventSystem drag from a child
 * slot's centre to another's. Each test reads the backing arrays, lists or inventories afterwards,
 * so every drop is traced back to the data.
 */
using System;
using System.Collections.Generic;
using DragAndDrop;
using DragAndDropShop;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DragAndDropTests : EngineTest
    {
        readonly Slot slotPrefab;
        readonly Draggable itemPrefab;
        /// <summary>
        /// Drops accepted and rejected by any slot cloned from slotPrefab, counted over the whole
        /// test.
        /// </summary>
        int accepted, refused;

        /// <summary>A container that takes no drops, as a drag-out-only catalogue is.</summary>
        class DragOutOnly : ObjectContainerArray { public override bool AllowsDrop() => false; }

        public DragAndDropTests()
        {
            Place<EventSystem>("EventSystem");
            var prefabs = new GameObject("Prefabs");
            // The Prefabs root is inactive, so the prefabs under it take no part in the scene;
            // only the grids' copies do.
            prefabs.SetActive(false);
            slotPrefab = UI<Slot>("Slot", Vector2.zero, s =>
            {
                s.gameObject.AddComponent<Image>();
                s.OnAccepted.AddListener(() => accepted++);
                s.OnRejected.AddListener(() => refused++);
            }, prefabs.transform);
            itemPrefab = UI<Draggable>("Item", Vector2.zero, d => d.gameObject.AddComponent<Image>(), prefabs.transform);
        }

        internal static T UI<T>(string name, Vector2 at, Action<T> setup = null, Transform parent = null) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            // Starting inactive lets setup run before Awake, as Place does. SetParent with false
            // keeps local values, and at becomes the local position.
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = at;
            var c = go.AddComponent<T>();
            setup?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>A row of slots at height y, filled in its Start (InventoryUI) or by the given fill.</summary>
        T Grid<T>(string name, float y, Action<T> setup = null) where T : ObjectContainer => UI<T>(name, new Vector2(500, y), g =>
        {
            g.SlotPrefab = slotPrefab;
            g.ItemPrefab = itemPrefab;
            // Eight columns per row, so the grid layout gives each slot its own position for drags
            // to target.
            g.gameObject.AddComponent<GridLayoutGroup>().constraintCount = 8;
            setup?.Invoke(g);
        });

        /// <summary>
        /// A slot's world centre is its pivot position plus the rect's centre offset, which keeps
        /// the point inside the slot whatever its pivot.
        /// </summary>
        static Vector2 Center(Transform t) => (Vector2)t.position + ((RectTransform)t).rect.center;
        static Slot SlotOf(ObjectContainer c, int i) => c.transform.GetChild(i).GetComponent<Slot>();
        static void Drag(ObjectContainer from, int i, ObjectContainer to, int j) =>
            EventSystem.current.Drag(Center(from.transform.GetChild(i)), Center(to.transform.GetChild(j)));

        [Fact]
        public void ItemsMoveSwapAndGoBackWhenRefused()
        {
            var a = new object[] { "x", "y", null };
            var b = new List<string> { "z", null };
            var left = Grid<ObjectContainerArray>("Left", 1000);
            var right = Grid<ObjectContainerList<string>>("Right", 500);
            var closed = Grid<DragOutOnly>("Closed", 200);
            // The three containers take different data: an object array through CreateSlots, and a
            // string list and a one-item array through _Load.
            left.CreateSlots(a);
            right._Load(b);
            closed._Load(new object[] { "w" });
            Frames(1);

            // Moving x into the list's empty second entry writes null into the array and x into
            // the list. The item now points to its new slot and sits centred on it.
            Drag(left, 0, right, 1);
            Assert.Equal(new object[] { null, "y", null }, a);
            Assert.Equal(new[] { "z", "x" }, b);
            Draggable moved = SlotOf(right, 1).CurrentItem;
            Assert.Equal(("x", SlotOf(right, 1)), (moved.obj, moved.slot));
            Assert.Equal(Center(SlotOf(right, 1).transform), Center(moved.transform));

            // Dropping y onto z swaps them: both sides are written, and each item's slot points
            // back to its holder.
            Drag(left, 1, right, 0);
            Assert.Equal(new object[] { null, "z", null }, a);
            Assert.Equal(new[] { "y", "x" }, b);
            Assert.Same(SlotOf(left, 1), SlotOf(left, 1).CurrentItem.slot);

            // The closed container refuses the drop, and a drop at (3000, 3000) lands on nothing.
            // Neither changes the data, and only the first counts as a refusal. That makes two
            // accepts (the move and the swap) and one refusal, with nothing left mid-drag.
            Drag(right, 0, closed, 0);
            EventSystem.current.Drag(Center(right.transform.GetChild(1)), new Vector2(3000, 3000));
            Assert.Equal(new[] { "y", "x" }, b);
            Assert.Equal("w", SlotOf(closed, 0).CurrentItem.obj);
            Assert.Equal(Center(SlotOf(right, 1).transform), Center(SlotOf(right, 1).CurrentItem.transform));
            Assert.Equal((2, 1), (accepted, refused));
            Assert.Null(Draggable.draggable);
        }

        [Fact]
        public void SettingAvailableTintsTheSlotWhiteOrGrey()
        {
            var slot = UI<Slot>("Slot", Vector2.zero, s => s.gameObject.AddComponent<Image>());
            // Setting Available false tints the slot grey, while ApplyAvailability(true) tints it
            // white and also sets Available.
            slot.Available = false;
            Assert.Equal(Color.grey, slot.GetComponent<Image>().color);
            slot.ApplyAvailability(true);
            Assert.Equal((Color.white, true), (slot.GetComponent<Image>().color, slot.Available));
        }

        [Fact]
        public void TooltipShowsTheHoveredTextByQuadrantAndHidesOverNothing()
        {
            // The panel and text ignore raycasts, so the tooltip never hovers over itself.
            var panel = UI<Image>("TooltipPanel", Vector2.zero, p => p.raycastTarget = false);
            var text = UI<Text>("TooltipText", Vector2.zero, t => t.raycastTarget = false, panel.transform);
            UI<Image>("Sword", new Vector2(900, 1500), i => i.gameObject.AddComponent<ToolTipSimple>().TooltipText = "A sword");
            var shield = UI<ToolTipSimple>("Shield", new Vector2(100, 100), t => t.TooltipText = "A shield");
            // The mouse at (110, 90) falls on this child icon, and the text still comes from its
            // ToolTipSimple parent.
            UI<Image>("ShieldIcon", Vector2.zero, null, shield.transform);
            UI<Image>("Blank", new Vector2(500, 500), i => i.gameObject.AddComponent<ToolTipSimple>().TooltipText = "");
            Place<Tooltip>("Tooltip", t => { t.TooltipRoot = panel.gameObject; t.TooltipText = text; });
            var rect = (RectTransform)panel.transform;

            Input.mousePosition = new Vector3(900, 1500);
            Frames(1);
            Assert.True(panel.gameObject.activeSelf);
            // Near the top right the pivot is (1,1), so the panel extends down and left from the
            // cursor; near the bottom left the pivot is (0,0).
            Assert.Equal(("A sword", new Vector3(900, 1500, 0), new Vector2(1, 1)), (text.text, rect.position, rect.pivot));

            Input.mousePosition = new Vector3(110, 90);
            Frames(1);
            Assert.Equal(("A shield", new Vector2(0, 0)), (text.text, rect.pivot));

            // An empty tooltip text at (500, 500) and no object at (700, 700) both hide the panel.
            foreach (var empty in new[] { new Vector3(500, 500), new Vector3(700, 700) })
            {
                Input.mousePosition = empty;
                Frames(1);
                Assert.False(panel.gameObject.activeSelf);
            }
        }

        [Fact]
        public void ShopChargesTheBuyerPaysTheSellerAndRefusesWhatCannotBePaid()
        {
            Item New(int cost) { var i = ScriptableObject.CreateInstance<Item>(); i.cost = cost; return i; }
            Item sword = New(50), crown = New(500), potion = New(10);
            // Capacity serves as money here: the shop starts at 0 and the bag at 100.
            var shop = Place<Inventory>("Shop", i => { i.IsEnabled = true; i.Capacity = 0; i.Items = new[] { sword, crown, null }; });
            var bag = Place<Inventory>("Bag", i => { i.IsEnabled = true; i.Capacity = 100; i.Items = new[] { potion, null }; });
            var shopUI = Grid<InventoryUI>("ShopGrid", 1000, g => g.LinkedInventory = shop);
            var bagUI = Grid<InventoryUI>("BagGrid", 500, g => g.LinkedInventory = bag);
            Frames(1);

            // Buying the sword moves 50 from bag to shop, giving 100 - 50 and 0 + 50.
            Drag(shopUI, 0, bagUI, 1);
            Assert.Equal(new[] { null, crown, null }, shop.Items);
            Assert.Equal(new[] { potion, sword }, bag.Items);
            Assert.Equal((0 + 50, 100 - 50), (shop.Capacity, bag.Capacity));

            // The crown costs 500, more than the bag's 50, so the drop is refused and nothing
            // moves.
            Drag(shopUI, 1, bagUI, 1);
            Assert.Equal(new[] { potion, sword }, bag.Items);
            Assert.Equal((1, 1), (accepted, refused));

            shop.IsEnabled = false;
            // A disabled shop refuses to buy the potion, so no money changes hands and the
            // refusals reach 2.
            Drag(bagUI, 0, shopUI, 2);
            Assert.Equal(new[] { null, crown, null }, shop.Items);
            Assert.Equal((50, 50, 2), (shop.Capacity, bag.Capacity, refused));

            Drag(shopUI, 1, shopUI, 0);        // inside one inventory, even a disabled one: free
            Assert.Equal(new[] { crown, null, null }, shop.Items);
            Assert.Equal((50, 50), (shop.Capacity, bag.Capacity));

            // A swap: 500 - 10 + 1 = 491 is just affordable; the potion goes back to the shop, which pays for it.
            shop.IsEnabled = true;
            bag.Capacity = 491;
            Drag(shopUI, 0, bagUI, 0);
            Assert.Equal(new[] { potion, null, null }, shop.Items);
            Assert.Equal(new[] { crown, sword }, bag.Items);
            // The shop gains 500 and pays 10 for the potion. The bag ends at 491 - 500 + 10 = 1.
            Assert.Equal((50 + 500 - 10, 491 - 500 + 10), (shop.Capacity, bag.Capacity));
        }
    }
}
