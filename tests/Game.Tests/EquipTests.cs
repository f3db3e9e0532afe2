/*
 * Builds a small equipment scene and drags charms and powers between its containers, checking what
 * lands in Player's fields. Build places a Player with stored charms and a two-entry power list,
 * plus an EquipScreen with seven typed slots. It adds two CharmsArrayUI rows over the equipped and
 * stored arrays, and PowerSetUI and PowersUI rows over a PowerSet and the player's list. Prefabs
 * sit under an inactive root, and one frame lets Start fill every container. The tests then read
 * Player back to see which drops were accepted and written through.
 */
using System.Collections.Generic;
using DragAndDrop;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Kind = Charm.CharmKind;

namespace Game.Tests
{
    public class EquipTests : EngineTest
    {
        Player player;
        EquipScreen equip;
        CharmsArrayUI equippedRow, storedRow;
        PowerSetUI powerSet;
        PowersUI powers;
        /// <summary>
        /// One shared sprite, so icon checks can compare it by reference.
        /// </summary>
        readonly Sprite art = new Sprite { name = "Art" };

        Charm NewCharm(string name, Kind kind, float level)
        {
            var c = ScriptableObject.CreateInstance<Charm>();
            // The red channel equals the level, so a shown colour reveals which charm a slot
            // holds.
            c.name = name; c.charmType = kind; c.level = level; c.color = new Color(level, 0, 0); c.icon = art;
            return c;
        }

        static Power NewPower(string name)
        {
            var p = ScriptableObject.CreateInstance<Power>();
            p.name = name; p.color = new Color(0, 0, 1);
            return p;
        }

        /// <summary>The equipment scene in small: Score 1; stored Helm1, Helm2 (level 2), Sword1, Ring1; powers [Blink, empty].</summary>
        void Build()
        {
            Place<EventSystem>("EventSystem");
            // The trailing null gives the stored row an empty fifth entry.
            var stored = new[] { NewCharm("Helm1", Kind.FlagTwo, 1), NewCharm("Helm2", Kind.FlagTwo, 2), NewCharm("Sword1", Kind.FlagSixteen, 1), NewCharm("Ring1", Kind.FlagFour, 1), null };
            player = Place<Player>("Player", p =>
            {
                p.Score = 1; p.StoredCharms = stored; p.EquippedCharms = new Charm[2];
                p.Powers = new List<Power> { NewPower("Blink"), null };
            });
            var set = ScriptableObject.CreateInstance<PowerSet>();
            set.PowerItems = new[] { NewPower("Fireball"), NewPower("Frost") };
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            T Prefab<T>(string name) where T : Component
            {
                // Each prefab carries a RectTransform, an Image and the component itself, and its
                // Image is wired below as the icon.
                var go = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(T));
                go.transform.SetParent(prefabs.transform);
                return go.GetComponent<T>();
            }
            var slot = Prefab<Slot>("Slot");
            var charmUI = Prefab<CharmUI>("CharmItem");
            charmUI.iconImage = charmUI.GetComponent<Image>();
            var powerUI = Prefab<PowerUI>("PowerItem");
            powerUI.IconImage = powerUI.GetComponent<Image>();
            powerUI.NameLabel = DragAndDropTests.UI<Text>("Name", Vector2.zero, t => t.raycastTarget = false, powerUI.transform);
            equip = DragAndDropTests.UI<EquipScreen>("EquipScreen", Vector2.zero, e =>
            {
                e.Owner = player; e.ItemPrefab = charmUI;
                // Seven slots in a row at height 1000, 110 apart, assigned in order to the helmet,
                // weapon, shield, boots, amulet, glove and ring slots.
                var s = new Slot[7];
                for (int i = 0; i < 7; i++) s[i] = DragAndDropTests.UI<Slot>("Equip" + i, new Vector2(100 + 110 * i, 1000), x => x.gameObject.AddComponent<Image>(), e.transform);
                (e.HelmetSlot, e.WeaponSlot, e.ShieldSlot, e.BootsSlot, e.AmuletSlot, e.GloveSlot, e.RingSlot) = (s[0], s[1], s[2], s[3], s[4], s[5], s[6]);
            });
            T Row<T>(string name, float y, Draggable item, System.Action<T> setup) where T : ObjectContainer => DragAndDropTests.UI<T>(name, new Vector2(0, y), r =>
            {
                ((RectTransform)r.transform).sizeDelta = Vector2.zero;
                r.gameObject.AddComponent<GridLayoutGroup>().constraintCount = 10;
                r.SlotPrefab = slot; r.ItemPrefab = item;
                setup(r);
            });
            // Both charm rows use the same player; SlotKey chooses whether a row works on the
            // equipped or the stored array.
            equippedRow = Row<CharmsArrayUI>("EquippedRow", 800, charmUI, r => { r.Owner = player; r.SlotKey = Player.SlotKind.Equipped; });
            storedRow = Row<CharmsArrayUI>("StoredRow", 600, charmUI, r =>
            {
                r.Owner = player; r.SlotKey = Player.SlotKind.Stored;
                // This label is checked after a charm is dragged out of the stored row.
                r.DescriptionLabel = DragAndDropTests.UI<Text>("StoredLabel", new Vector2(0, 100), t => t.raycastTarget = false);
            });
            powerSet = Row<PowerSetUI>("PowerSet", 400, powerUI, r => r.SourceSet = set);
            powers = Row<PowersUI>("Powers", 200, powerUI, r => r.ActivePlayer = player);
            Frames(1); // Start fills the containers; the grids lay the slots out
        }

        static Slot SlotOf(Component container, int i) => container.transform.GetChild(i).GetComponent<Slot>();

        static void Drag(Slot from, Slot to)
        {
            // The centre is the pivot position plus the rect's centre offset, so the drag starts
            // and ends inside each slot.
            Vector2 Centre(Slot s) { var r = (RectTransform)s.transform; return (Vector2)r.position + r.rect.center; }
            EventSystem.current.Drag(Centre(from), Centre(to));
        }

        [Fact]
        public void EquipSlotsTakeOnlyTheirKindUpToTheScoreAndWriteAllSevenBack()
        {
            Build();
            Drag(SlotOf(storedRow, 2), equip.HelmetSlot);   // Sword1: wrong kind
            Drag(SlotOf(storedRow, 1), equip.HelmetSlot);   // Helm2: level 2 > Score 1
            // Both drops were refused: there is no head charm, and Helm2 is still in stored entry
            // 1.
            Assert.Null(player.HeadCharm);
            Assert.Equal("Helm2", player.StoredCharms[1].name);

            Drag(SlotOf(storedRow, 0), equip.HelmetSlot);   // Helm1
            Drag(equip.HelmetSlot, SlotOf(storedRow, 3));   // refused: Ring1 would land in the helmet slot
            Drag(SlotOf(powers, 0), equip.HelmetSlot);      // refused: Helm1 would land in the power list
            Assert.Equal("Helm1", player.HeadCharm.name);
            Assert.Equal("Blink", player.Powers[0].name);
            Drag(SlotOf(storedRow, 2), equip.WeaponSlot);   // Sword1 -> ChestCharm
            Drag(SlotOf(storedRow, 3), equip.RingSlot);     // Ring1 -> AmuletCharm, as EquipScreen maps them
            Assert.Equal(new[] { "Helm1", "Sword1", "Ring1" }, new[] { player.HeadCharm.name, player.ChestCharm.name, player.AmuletCharm.name });
            Assert.Null(player.RingCharm);
            // The three equipped charms have left the stored array; only Helm2, refused earlier,
            // remains.
            Assert.Equal(new Charm[] { null, player.StoredCharms[1], null, null, null }, player.StoredCharms);
            // The slot's item holds the same Charm as the player's field, and no drop logged
            // anything.
            Assert.Same(player.HeadCharm, equip.HelmetSlot.CurrentItem.obj);
            Assert.Empty(Debug.Logged);
        }

        [Fact]
        public void CharmRowsShowTheArraysTakeOverlappingKindsAndWriteMovesBack()
        {
            Build();
            // Helm2 has level 2, so its icon is tinted (2,0,0) with the shared sprite.
            var shown = (CharmUI)SlotOf(storedRow, 1).CurrentItem;
            Assert.Same(art, shown.iconImage.sprite);
            Assert.Equal(new Color(2, 0, 0), shown.iconImage.color);
            Assert.False(SlotOf(storedRow, 4).CurrentItem.gameObject.activeSelf); // the empty entry is hidden

            Drag(SlotOf(storedRow, 3), SlotOf(equippedRow, 1));
            // A move out of the stored row writes the moved charm's name to the row's label.
            Assert.Equal("Ring1", storedRow.DescriptionLabel.text);
            Assert.Equal(new[] { null, "Ring1" }, System.Array.ConvertAll(player.EquippedCharms, c => c?.name));
            Assert.Null(player.StoredCharms[3]);

            // AcceptedKinds is a bit mask, and a charm is taken when its kind shares a bit with
            // it.
            equippedRow.AcceptedKinds = Kind.FlagFour | Kind.FlagSixteen;
            Drag(SlotOf(storedRow, 0), SlotOf(equippedRow, 0));   // Helm1 shares no bit: refused
            Drag(SlotOf(storedRow, 2), SlotOf(equippedRow, 0));   // Sword1 does
            Assert.Equal(new[] { "Sword1", "Ring1" }, System.Array.ConvertAll(player.EquippedCharms, c => c?.name));
            Assert.Equal("Helm1", player.StoredCharms[0].name);
        }

        [Fact]
        public void PowersAreDraggedFromTheSetIntoThePlayersListAndNeverBack()
        {
            Build();
            // A power item shows its Power's name on the label and its colour on the icon.
            var fireball = (PowerUI)SlotOf(powerSet, 0).CurrentItem;
            Assert.Equal("Fireball", fireball.NameLabel.text);
            Assert.Equal(new Color(0, 0, 1), fireball.IconImage.color);
            Assert.False(SlotOf(powers, 1).CurrentItem.gameObject.activeSelf);

            Drag(SlotOf(storedRow, 0), SlotOf(powers, 1));         // a charm into the power list: refused
            Drag(SlotOf(powers, 0), SlotOf(equippedRow, 0));       // a power into a charm row: refused
            Assert.Equal(new[] { "Blink", null }, player.Powers.ConvertAll(p => p?.name));
            // Array equality is element-wise here, so both equipped entries are still null.
            Assert.Equal(new Charm[2], player.EquippedCharms);
            Assert.Equal("Helm1", player.StoredCharms[0].name);
            Assert.Empty(Debug.Logged);

            // From the set into the player's empty second entry, the list gains Fireball.
            Drag(SlotOf(powerSet, 0), SlotOf(powers, 1));
            Assert.Equal(new[] { "Blink", "Fireball" }, player.Powers.ConvertAll(p => p?.name));
            Drag(SlotOf(powers, 0), SlotOf(powerSet, 1));         // the set takes no drops
            Assert.Equal("Blink", player.Powers[0].name);
            // Blink stays in the player's list and Frost stays in the set.
            Assert.Equal("Frost", powerSet.SourceSet.PowerItems[1].name);
        }
    }
}
