// The Equip scene, as its scene file would hold it: a Player with charms of each kind at two levels
// and a few powers, the EquipScreen's seven slots, the two charm rows (equipped and stored), the power
// set and the player's power list. Screen pixels, y up; the rows lay their slots out after frame 1.
// Art is missing: every icon is the blank placeholder sprite.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DragAndDrop;

public static partial class Scenes
{
    static void BuildEquip()
    {
        Place<EventSystem>("EventSystem");
        var blank = new Sprite { name = "Blank" };
        Charm C(string name, Charm.CharmKind kind, float level, Color color)
        {
            var c = ScriptableObject.CreateInstance<Charm>();
            c.name = name; c.charmType = kind; c.level = level; c.color = color; c.icon = blank;
            return c;
        }
        Power P(string name, Color color)
        {
            var p = ScriptableObject.CreateInstance<Power>();
            p.name = name; p.color = color; p.icon = blank;
            return p;
        }
        // Kinds as EquipScreen's slots take them: 2 helmet, 16 weapon, 8 shield or boots, 64 amulet, 32 glove, 4 ring; Standard none.
        var red = new Color(1, 0, 0); var blue = new Color(0, 0, 1); var green = new Color(0, 1, 0);
        var stored = new[]
        {
            C("Helm1", Charm.CharmKind.FlagTwo, 1, red), C("Helm2", Charm.CharmKind.FlagTwo, 2, red),
            C("Sword1", Charm.CharmKind.FlagSixteen, 1, blue), C("Sword2", Charm.CharmKind.FlagSixteen, 2, blue),
            C("Guard1", Charm.CharmKind.FlagEight, 1, green), C("Guard2", Charm.CharmKind.FlagEight, 2, green),
            C("Amulet1", Charm.CharmKind.FlagSixtyFour, 1, red), C("Amulet2", Charm.CharmKind.FlagSixtyFour, 2, red),
            C("Glove1", Charm.CharmKind.FlagThirtyTwo, 1, blue), C("Glove2", Charm.CharmKind.FlagThirtyTwo, 2, blue),
            C("Ring1", Charm.CharmKind.FlagFour, 1, green), C("Ring2", Charm.CharmKind.FlagFour, 2, green),
            C("Plain1", Charm.CharmKind.Standard, 1, Color.white),
        };
        var fireball = P("Fireball", red);
        var player = Place<Player>("Player", p =>
        {
            p.Score = 1;
            p.HeadCharm = C("OldHelm", Charm.CharmKind.FlagTwo, 0, Color.grey);
            p.EquippedCharms = new[] { C("Plain2", Charm.CharmKind.Standard, 2, Color.white), null, null, null };
            p.StoredCharms = new Charm[20];
            stored.CopyTo(p.StoredCharms, 0);
            p.Powers = new System.Collections.Generic.List<Power> { P("Blink", green), null, null };
        });
        var spells = ScriptableObject.CreateInstance<PowerSet>();
        spells.name = "Spells";
        spells.PowerItems = new[] { fireball, P("Frost", blue), P("Heal", green) };

        // Prefabs: under an inactive root, so they are not in play; the containers copy them.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var slotPrefab = UI<Slot>("Slot", 0, 0, prefabs.transform, s => s.gameObject.AddComponent<Image>());
        var charmPrefab = UI<CharmUI>("CharmItem", 0, 0, prefabs.transform, c => c.iconImage = c.gameObject.AddComponent<Image>());
        var powerPrefab = UI<PowerUI>("PowerItem", 0, 0, prefabs.transform, p =>
        {
            p.IconImage = p.gameObject.AddComponent<Image>();
            p.NameLabel = UI<Text>("Name", 0, 0, p.transform, t => t.raycastTarget = false);
        });

        var equip = UI<EquipScreen>("EquipScreen", 0, 0, null, e => { e.Owner = player; e.ItemPrefab = charmPrefab; });
        Slot S(string name, int i) => UI<Slot>(name, 100 + i * 130, 1750, equip.transform, s => s.gameObject.AddComponent<Image>());
        equip.HelmetSlot = S("HelmetSlot", 0); equip.WeaponSlot = S("WeaponSlot", 1); equip.ShieldSlot = S("ShieldSlot", 2);
        equip.BootsSlot = S("BootsSlot", 3); equip.AmuletSlot = S("AmuletSlot", 4); equip.GloveSlot = S("GloveSlot", 5);
        equip.RingSlot = S("RingSlot", 6);

        Row<CharmsArrayUI>("EquippedRow", 1550, 4, slotPrefab, charmPrefab, r =>
        {
            r.Owner = player; r.SlotKey = Player.SlotKind.Equipped;
            r.DescriptionLabel = UI<Text>("EquippedLabel", 600, 1550, null, t => t.raycastTarget = false);
        });
        Row<CharmsArrayUI>("StoredRow", 1400, 10, slotPrefab, charmPrefab, r =>
        {
            r.Owner = player; r.SlotKey = Player.SlotKind.Stored;
            r.DescriptionLabel = UI<Text>("StoredLabel", 600, 1150, null, t => t.raycastTarget = false);
        });
        Row<PowerSetUI>("PowerSetRow", 950, 5, slotPrefab, powerPrefab, r => r.SourceSet = spells);
        Row<PowersUI>("PlayerPowers", 800, 5, slotPrefab, powerPrefab, r => r.ActivePlayer = player);
    }

    /// <summary>A container whose slots a grid lays out from its top-left corner at (50, y), cells of 100 with a gap of 10.</summary>
    static T Row<T>(string name, float y, int perRow, Slot slotPrefab, Draggable itemPrefab, System.Action<T> setup) where T : ObjectContainer =>
        UI<T>(name, 50, y, null, r =>
        {
            ((RectTransform)r.transform).sizeDelta = Vector2.zero;
            var grid = r.gameObject.AddComponent<GridLayoutGroup>();
            grid.constraintCount = perRow; grid.spacing = new Vector2(10, 10);
            r.SlotPrefab = slotPrefab; r.ItemPrefab = itemPrefab;
            setup(r);
        });

    /// <summary>A UI object (with a RectTransform) at a screen point, as the scene file holds it.</summary>
    static T UI<T>(string name, float x, float y, Transform parent, System.Action<T> setup = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }
}
