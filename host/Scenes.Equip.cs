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
            C("Plain1", Charm.CharmKind.Standard, 1, Color.white), C("Plain2", Charm.CharmKind.Standard, 2, Color.white),
        };
        var fireball = P("Fireball", red);
        var player = Place<Player>("Player", p =>
        {
            p.Score = 1;
            p.HeadCharm = C("OldHelm", Charm.CharmKind.FlagTwo, 0, Color.grey);
            p.EquippedCharms = new[] { C("Guard0", Charm.CharmKind.FlagEight, 0, green), null, null, null };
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
        var cell = new Vector2(100, 100);
        var slotPrefab = PlaceUI<Slot>("Slot", Vector2.zero, cell, LoggingSlot, prefabs.transform);
        var charmPrefab = PlaceUI<CharmUI>("CharmItem", Vector2.zero, new Vector2(80, 80), c => c.iconImage = c.gameObject.AddComponent<Image>(), prefabs.transform);
        var powerPrefab = PlaceUI<PowerUI>("PowerItem", Vector2.zero, new Vector2(80, 80), p =>
        {
            p.IconImage = p.gameObject.AddComponent<Image>();
            p.NameLabel = PlaceUI<Text>("Name", Vector2.zero, new Vector2(80, 20), t => t.raycastTarget = false, p.transform);
        }, prefabs.transform);

        var equip = PlaceUI<EquipScreen>("EquipScreen", Vector2.zero, Vector2.zero, e => { e.Owner = player; e.ItemPrefab = charmPrefab; });
        Slot S(string name, int i) => PlaceUI<Slot>(name, new Vector2(100 + i * 130, 1750), cell, LoggingSlot, equip.transform);
        equip.HelmetSlot = S("HelmetSlot", 0); equip.WeaponSlot = S("WeaponSlot", 1); equip.ShieldSlot = S("ShieldSlot", 2);
        equip.BootsSlot = S("BootsSlot", 3); equip.AmuletSlot = S("AmuletSlot", 4); equip.GloveSlot = S("GloveSlot", 5);
        equip.RingSlot = S("RingSlot", 6);

        Text Label(string name, float y) => PlaceUI<Text>(name, new Vector2(800, y), new Vector2(300, 40), t => t.raycastTarget = false);
        Row<CharmsArrayUI>("EquippedRow", 1550, 4, slotPrefab, charmPrefab, r =>
        {
            r.Owner = player; r.SlotKey = Player.SlotKind.Equipped;
            r.AcceptedKinds = Charm.CharmKind.AllFlags & ~Charm.CharmKind.Standard; // body kinds only
            r.DescriptionLabel = Label("EquippedLabel", 1500);
        });
        Row<CharmsArrayUI>("StoredRow", 1400, 10, slotPrefab, charmPrefab, r =>
        {
            r.Owner = player; r.SlotKey = Player.SlotKind.Stored;
            r.DescriptionLabel = Label("StoredLabel", 1130);
        });
        Row<PowerSetUI>("PowerSetRow", 950, 5, slotPrefab, powerPrefab, r => r.SourceSet = spells);
        Row<PowersUI>("PlayerPowers", 800, 5, slotPrefab, powerPrefab, r => r.ActivePlayer = player);
    }

    /// <summary>A slot's image, and its events logged, so the host shows each drop's answer.</summary>
    static void LoggingSlot(Slot s)
    {
        s.gameObject.AddComponent<Image>();
        s.OnAccepted.AddListener(() => Debug.Log("Slot: drop accepted"));
        s.OnRejected.AddListener(() => Debug.Log("Slot: drop refused"));
    }

    /// <summary>A container whose slots a grid lays out from its top-left corner at (50, y), cells of 100 with a gap of 10.</summary>
    static T Row<T>(string name, float y, int perRow, Slot slotPrefab, Draggable itemPrefab, System.Action<T> setup) where T : ObjectContainer =>
        PlaceUI<T>(name, new Vector2(50, y), Vector2.zero, r =>
        {
            var grid = r.gameObject.AddComponent<GridLayoutGroup>();
            grid.constraintCount = perRow; grid.spacing = new Vector2(10, 10);
            r.SlotPrefab = slotPrefab; r.ItemPrefab = itemPrefab;
            setup(r);
        });
}
