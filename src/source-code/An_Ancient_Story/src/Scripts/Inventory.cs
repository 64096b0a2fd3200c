/*
 * Keeps the player's picked-up items as a vertical column of slot objects under this object, with
 * one Item per entry in the _items array. Add, Del and the timed-expiry coroutine each rebuild
 * that array through an ArrayList and then call Rearange, which restacks the slots so array order
 * is display order. Each Item builds its own slot and art from prefabs chosen by id, and wires
 * hover callbacks that show or hide a localized label panel through ShowPanel. Awake must run
 * before any Item is created, because Item reads everything through Inventory.instance.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Item's constructor reaches prefabs and the parent transform only through this
    /// static, so a second Inventory would take it over.
    /// </summary>
    [NonSerialized]
    public static Inventory instance;
    /// <summary>
    /// Base slot that every Item instantiates; it must carry a clickable component, since the art
    /// is attached under it and the clickable is read from the slot.
    /// </summary>
    public GameObject ItemPrefab = null;
    public GameObject timerPrefab = null;
    public GameObject ItemPosoh1Prefab = null;
    public GameObject ItemPosoh2Prefab = null;
    public GameObject ItemPosoh3Prefab = null;
    public GameObject ItemPosoh4Prefab = null;
    public GameObject ItemPosoh5Prefab = null;
    public GameObject ItemPotionPrefab = null;
    public GameObject ItemSeedPrefab = null;
    public GameObject ItemCrystallPrefab = null;
    public GameObject ItemEggPrefab = null;
    public GameObject ItemHandlePrefab = null;
    public GameObject ItemLavaPrefab = null;
    public GameObject Item_ScarecrowPunpkin_Prefab = null;
    public GameObject Item_ScarecrowRag_Prefab = null;
    public GameObject Item_ScarecrowRake_Prefab = null;
    public GameObject Item_Grass_Prefab = null;
    public GameObject ItemKeyPrefab = null;
    public GameObject ItemPotion2Prefab = null;
    public GameObject ItemGlass1;
    public GameObject ItemGlass2;
    public GameObject ItemGlassop;
    public GameObject ItemGlass;
    public GameObject ItemHummer;
    public GameObject ItemFakel;
    public GameObject ItemTea;
    public GameObject ItemGateKey;
    public GameObject ItemLeaf;
    public GameObject ItemLuten;
    public GameObject ItemStaff1;
    public GameObject ItemStaff2;
    public GameObject ItemStaff3;
    public GameObject ItemStaff;
    public GameObject ItemSpiderWeb;
    public GameObject ItemStuddedBush;
    public GameObject ItemSail;
    public GameObject ItemGrassTroll;
    public GameObject ItemZeppelinVint;
    public GameObject ItemAltarCrystall;
    public GameObject ItemSeaweed;
    public GameObject ItemSharpCorall;
    public GameObject ItemPearl;
    public GameObject ItemBlacksmithHummer;
    public GameObject ItemOre;
    public GameObject ItemAmuletFrame;
    public GameObject ItemCannonBullet;
    public GameObject ItemCrakenCrystall;
    public GameObject L01ceEquipment;
    public GameObject L06ceBerries;
    public GameObject L06cePunsh;
    public GameObject L07ceMap;
    public GameObject L08ceAmulet;
    /// <summary>
    /// Array order is display order: the entry at index k sits at local y = k*100 after Rearange.
    /// </summary>
    private Item[] _items;
    private bool tutorialPickup;
    
    public virtual void Awake()
    {
        instance = this;
        _items = new Item[0];
        
    }

    public virtual void Start()
    {

    }

    public virtual void Clear()
    {
        // Destroying each slot also destroys its art and any timer text, since both are children
        // of it.
        foreach (Item i in _items)
            Destroy(i.go);
        // Any running AddTimer sees its item missing from this fresh array on its next frame and
        // stops.
        _items = new Item[0];
        Rearange();
        tutorialPickup = false;
    }

    public virtual int GetItemsCount()
    {
        return _items.Length;
    }

    /// <summary>
    /// True as soon as any entry matches, so duplicates count once here; use GetCount for how many.
    /// </summary>
    public virtual bool Get(string id)
    {
        foreach (Item i in _items)
            if (id == i.id)
                return true;
        return false;
    }

    /// <summary>
    /// Counts every matching entry, e.g. two "seed" pickups give 2.
    /// </summary>
    public virtual int GetCount(string id)
    {
        int n = 0;
        foreach (Item i in _items)
            if (id == i.id) n++;
        return n;
    }
    
    /// <summary>
    /// Counts down on screen and removes the item when the time runs out. The timer text is a child
    /// of the slot at a fixed local offset, so it moves with the slot and dies with it.
    /// </summary>
    public virtual IEnumerator AddTimer(Item i, float timer)
    {
        GameObject ob = (GameObject)Instantiate(timerPrefab);
        ob.transform.parent = i.go.transform;
        ob.transform.localPosition = new Vector3(33, -37, -10);
        tk2dTextMesh txt = (tk2dTextMesh)ob.GetComponent(typeof(tk2dTextMesh));
        float tmr = 0;
        while (tmr < timer)
        {
            tmr += Time.deltaTime;
            // Shows whole seconds left, truncated: with timer 5 and 0.3 s elapsed, 4.7 becomes 4.
            int s = (int)(timer - tmr);
            txt.text = s.ToString();
            yield return null;
            // Checked after each frame so the coroutine ends quietly if Del or Clear removed the
            // item by other means.
            if (Array.IndexOf(_items, i) < 0) yield break;
        }
        ArrayList l = new ArrayList();
        l.AddRange(_items);
        Destroy(i.go);
        l.Remove(i);
        // Hides the info panel in case it was showing this slot's label.
        ItemOut();
        _items = (Item[])l.ToArray(typeof(Item));
        Rearange();
    }

    public virtual void Add(string id, float timer)
    {
        Add(id);
        // Relies on Add appending, so the new item is always the last element.
        StartCoroutine(AddTimer(_items[_items.Length - 1], timer));
    }

    /// <summary>
    /// Appends a new item; duplicates are allowed, and each gets its own slot.
    /// </summary>
    public virtual void Add(string id)
    {
        ArrayList l = new ArrayList();
        l.AddRange(_items);
        // Item's constructor runs before the array grows, so GetItemsCount still returns the old
        // count and the new slot starts at old count * 100, the same place Rearange will give it.
        l.Add(new Item(id));
        _items = (Item[])l.ToArray(typeof(Item));
        // In the L02 tutorial, picking up "staff" starts the next tutorial step.
        if (Tutorial.instance.show && LevelController.instance.LevelName=="L02" && id == "staff")
        {
            StartCoroutine(Tutorial.instance.ShowL02_4());
        }
        // Task events are keyed by the id, e.g. "PICKUP:seed".
        Tasks.instance.CheckEvent("PICKUP:" + id);
        Rearange();
    }

    /// <summary>
    /// Removes only the first entry with this id. If none matches, the array is rebuilt unchanged
    /// and ItemOut is not called.
    /// </summary>
    public virtual void Del(string id)
    {
        ArrayList l = new ArrayList();
        l.AddRange(_items);
        foreach (Item i in _items)
            if (id == (i as Item).id) { Destroy(i.go); l.Remove(i); ItemOut(); break; }
        _items = (Item[])l.ToArray(typeof(Item));
        Rearange();
    }

    /// <summary>
    /// Puts slot k at local y = k*100 and keeps x and z. With three items at 0, 100 and 200,
    /// deleting the middle one moves the last from 200 to 100.
    /// </summary>
    public virtual void Rearange()
    {
        int n = 0;
        foreach (Item i in _items)
            i.go.transform.localPosition = new Vector3(i.go.transform.localPosition.x, (n++) * 100, i.go.transform.localPosition.z);
    }

    /// <summary>
    /// An empty key hides the panel. Any other key shows the localized text next to pos.
    /// </summary>
    public virtual void ShowPanel(string s, Vector2 pos)
    {
        // Assumes a sibling named "itemInfo" under the inventory's parent, whose first child holds
        // the sliced background and whose grandchild holds the text mesh.
        Transform itemInfo = instance.transform.parent.FindChild("itemInfo");
        tk2dTextMesh label = (tk2dTextMesh)itemInfo.GetChild(0).GetChild(0).GetComponent(typeof(tk2dTextMesh));
        tk2dSlicedSprite sprite = (tk2dSlicedSprite)itemInfo.GetChild(0).GetComponent(typeof(tk2dSlicedSprite));
        itemInfo.gameObject.active = s!=string.Empty;
        if (itemInfo.gameObject.active)
        {
            label.text = LanguageManager_js.GetText(s);
            // Commit applies the new text before the bounds are read, so the width is measured for
            // this label.
            label.Commit();
            // Background width is the text width plus 30: an extent of 60 gives 60*2+30 = 150.
            float w = label.renderer.bounds.extents.x*2+30;
            Vector2 v = sprite.dimensions;
            v.x = w;
            sprite.dimensions = v;
            // Set in world space 50 units left of pos; z is then forced to -5 in local space.
            itemInfo.position = new Vector2(pos.x-50, pos.y);
            int z = -5;
            Vector3 lp = itemInfo.localPosition;
            lp.z = z;
            itemInfo.localPosition=lp;
        }
    }

    /// <summary>
    /// The command is the localization key set by Item's constructor. For ids with no key it is
    /// empty, so hovering hides the panel.
    /// </summary>
    public virtual void ItemIn(GameObject go)
    {
        ShowPanel(((clickable)go.GetComponent(typeof(clickable))).command, go.transform.position);
    }

    public virtual void ItemOut()
    {
        ShowPanel(string.Empty, Vector2.zero);
    }
}

[Serializable]
public class Item
{
    private string _id;
    private GameObject _go;

    /// <summary>
    /// Builds the slot from ItemPrefab, then puts the id-specific art under it at local z -1, and
    /// sets the hover label key where the switch gives one.
    /// </summary>
    public Item(string id)
    {
        _id = id;
        _go = (GameObject)UnityEngine.Object.Instantiate(Inventory.instance.ItemPrefab);
        _go.transform.parent = Inventory.instance.transform;
        _go.transform.localPosition = new Vector3(0, Inventory.instance.GetItemsCount() * 100, 0);
        _go.transform.localScale = new Vector3(1, 1, 1);
        GameObject prefab = null;
        string strcom = string.Empty;
        // Ids such as the posoh, potion, seed, crystall, handle, egg, lava, potion2 and key cases
        // set art but no label key, so hovering them hides the panel.
        switch (id)
        {
            case "posoh1": prefab = Inventory.instance.ItemPosoh1Prefab; break;
            case "posoh2": prefab = Inventory.instance.ItemPosoh2Prefab; break;
            case "posoh3": prefab = Inventory.instance.ItemPosoh3Prefab; break;
            case "posoh4": prefab = Inventory.instance.ItemPosoh4Prefab; break;
            case "posoh5": prefab = Inventory.instance.ItemPosoh5Prefab; break;
            case "potion": prefab = Inventory.instance.ItemPotionPrefab; break;
            case "seed": prefab = Inventory.instance.ItemSeedPrefab; break;
            case "crystall": prefab = Inventory.instance.ItemCrystallPrefab; break;
            case "handle": prefab = Inventory.instance.ItemHandlePrefab; break;
            case "egg": prefab = Inventory.instance.ItemEggPrefab; break;
            case "lava": prefab = Inventory.instance.ItemLavaPrefab; break;
            case "potion2": prefab = Inventory.instance.ItemPotion2Prefab; break;
            case "key": prefab = Inventory.instance.ItemKeyPrefab; break;
            case "scarecrow_pumpkin": prefab = Inventory.instance.Item_ScarecrowPunpkin_Prefab; strcom = "Item_Scarecrow_Pumpkin_header"; break;
            case "scarecrow_rag": prefab = Inventory.instance.Item_ScarecrowRag_Prefab; strcom = "Item_Scarecrow_Rag_header"; break;
            case "scarecrow_rake": prefab = Inventory.instance.Item_ScarecrowRake_Prefab; strcom = "Item_Scarecrow_Rake_header"; break;
            case "grass": prefab = Inventory.instance.Item_Grass_Prefab; strcom = "ItemGrass_header"; break;
            case "glasses_g1": prefab = Inventory.instance.ItemGlass1; strcom = "ItemGlassLens_header"; break;
            case "glasses_g2": prefab = Inventory.instance.ItemGlass2; strcom = "ItemGlassLens_header"; break;
            case "glasses_op": prefab = Inventory.instance.ItemGlassop; strcom = "ItemGlassOp_header"; break;
            case "glasses": prefab = Inventory.instance.ItemGlass; strcom = "ItemGlass_header"; break;
            case "hummer": prefab = Inventory.instance.ItemHummer; strcom = "ItemHummer_header"; break;
            case "fakel": prefab = Inventory.instance.ItemFakel; strcom = "ItemFakel_header"; break;
            case "tea": prefab = Inventory.instance.ItemTea; strcom = "ItemTea_header"; break;
            case "gatekey": prefab = Inventory.instance.ItemGateKey; strcom = "ItemGateKey_header"; break;
            case "leaf": prefab = Inventory.instance.ItemLeaf; strcom = "Item_Leaf_header"; break;
            case "luten": prefab = Inventory.instance.ItemLuten; strcom = "ItemLuten_header"; break;
            case "staff1": prefab = Inventory.instance.ItemStaff1; strcom = "ItemStaff1_header"; break;
            case "staff2": prefab = Inventory.instance.ItemStaff2; strcom = "ItemStaff2_header"; break;
            case "staff3": prefab = Inventory.instance.ItemStaff3; strcom = "ItemStaff3_header"; break;
            case "staff": prefab = Inventory.instance.ItemStaff; strcom = "ItemStaff_header"; break;
            case "spiderweb": prefab = Inventory.instance.ItemSpiderWeb; strcom = "ItemSpiderWeb_header"; break;
            case "studdedbush": prefab = Inventory.instance.ItemStuddedBush; strcom = "ItemStuddedBush_header"; break;
            case "sail": prefab = Inventory.instance.ItemSail; strcom = "ItemSail_header"; break;
            case "grasstroll": prefab = Inventory.instance.ItemGrassTroll; strcom = "ItemGrassTroll_header"; break;
            case "zeppelinvint": prefab = Inventory.instance.ItemZeppelinVint; strcom = "ItemZeppelinVint_header"; break;
            case "altarcrystall": prefab = Inventory.instance.ItemAltarCrystall; strcom = "ItemBalansCrystall_header"; break;
            case "seaweed": prefab = Inventory.instance.ItemSeaweed; strcom = "ItemSeaweed_header"; break;
            case "sharpcorall": prefab = Inventory.instance.ItemSharpCorall; strcom = "ItemSharpCorall_header"; break;
            case "pearl": prefab = Inventory.instance.ItemPearl; strcom = "ItemPearl_header"; break;
            case "blacksmithhummer": prefab = Inventory.instance.ItemBlacksmithHummer; strcom = "ItemBlacksmithHummer_header"; break;
            case "ore": prefab = Inventory.instance.ItemOre; strcom = "ItemOre_header"; break;
            case "amuletframe": prefab = Inventory.instance.ItemAmuletFrame; strcom = "ItemAmuletFrame_header"; break;
            case "cannonbullet": prefab = Inventory.instance.ItemCannonBullet; strcom = "ItemCannonBullet_header"; break;
            case "crakencrystall": prefab = Inventory.instance.ItemCrakenCrystall; strcom = "ItemCrakenCrystall_header"; break;
            case "L01ceEquipment": prefab = Inventory.instance.L01ceEquipment; strcom = "L01ceEquipment_header"; break;
            case "L06ceBerries": prefab = Inventory.instance.L06ceBerries; strcom = "L06ceBerries_header"; break;
            case "L06cePunsh": prefab = Inventory.instance.L06cePunsh; strcom = "L06cePunsh_header"; break;
            case "map": prefab = Inventory.instance.L07ceMap; strcom = "UI.Item_map"; break;
            case "amulet": prefab = Inventory.instance.L08ceAmulet; strcom = "UI.Item_amulet"; break;

        }
        // Unity objects test false when null, so an id not in the switch, or one whose prefab
        // field is unassigned, only logs. The slot then stays empty and has no hover callbacks.
        if (!prefab) Debug.Log("предмет не реализован : " + id);
        else
        {
            prefab = (GameObject)UnityEngine.Object.Instantiate(prefab);
            prefab.transform.parent = _go.transform;
            prefab.transform.localPosition = new Vector3(0, 0, -1);
            prefab.transform.localScale = new Vector3(1, 1, 1);
            // The clickable is taken from the slot, which is the art's parent, not from the art.
            clickable cl = (clickable)prefab.transform.parent.GetComponent(typeof(clickable));
            cl.command = strcom;
            cl.OnIn = Inventory.instance.ItemIn;
            // An anonymous method with no parameter list fits any delegate signature, so ItemOut
            // can be wired without taking the hovered object that ItemIn gets.
            cl.OnOut = delegate { Inventory.instance.ItemOut(); };
        }
    }

    /// <summary>
    /// The id is fixed at construction; Get, GetCount and Del compare against it.
    /// </summary>
    public virtual string id
    {
        get { return _id; }
    }
    public virtual GameObject go
    {
        get { return _go; }
    }
}
