// GameAssets: the placeable items and their prefabs. A prefab's root carries the object's
// components and a box collider filling its cells (cell size 1, footprint gridSize, the longer side
// along x); children are what the components find or are given.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameAssets
{
    /// <summary>
    /// Every item NewItem creates is collected here in the order it was made; BuildItems copies the
    /// list into items at the end.
    /// </summary>
    List<Item> itemList = new List<Item>();

    /// <summary>An Item whose prefab gets a collider over its cells unless it has one (height 0: none).</summary>
    Item NewItem(string name, itemType type, int cost, GameObject prefab, float height = 1, int sizeX = 1, int sizeY = 1)
    {
        Item item = Asset<Item>(name);
        item.itemName = name;
        item.type = type;
        item.cost = cost;
        // gridSize keeps sizeX and sizeY as given, but the collider puts the longer side along x,
        // so 3 x 1 Stairs get a box 3 wide and 1 deep.
        item.gridSize = new Vector2Int(sizeX, sizeY);
        item.prefab = prefab;
        item.stats = new CellStats();
        // The image texture is the item name plus "Image", for example "TableImage".
        item.image = Tex(name + "Image");
        item.requiredCellType = itemType.None;
        // A height of 0 skips the collider: GrassPatch, Painting, Curtain and the cutting board
        // get none here, while Path at 0.05 gets a thin box.
        if (height > 0 && prefab.GetComponent<Collider>() == null)
            Box(prefab, Mathf.Max(sizeX, sizeY), height, Mathf.Min(sizeX, sizeY));
        itemList.Add(item);
        return item;
    }

    /// <summary>
    /// A one-cell item on a new prefab named after the item, carrying the given components.
    /// </summary>
    Item Plain(string name, itemType type, int cost, float height = 1, params Type[] components)
    {
        return NewItem(name, type, cost, Prefab(name, components), height);
    }

    Item CounterItem(string name, int cost, params Type[] more)
    {
        // Counter items are always itemType.Cabinet with Counter and Interactable; the extra
        // components are added afterwards.
        Item item = Plain(name, itemType.Cabinet, cost, 1, typeof(Counter), typeof(Interactable));
        foreach (Type type in more)
            item.prefab.AddComponent(type);
        // The plate pivot sits one unit up, on top of the counter's 1-high box.
        SetField(item.prefab.GetComponent<Counter>(), "platePivot", Child(item.prefab, "PlatePivot", new Vector3(0, 1, 0)).transform);
        return item;
    }

    /// <summary>
    /// Reads pan, dishItems, waiterPrefab and mafiaGuyPrefab, so these must already be built; more
    /// than nine dishItems would run past the equipment table below.
    /// </summary>
    void BuildItems()
    {
        pathItem = Plain("Path", itemType.Path, 5, 0.05f);
        treeItem = new Item[] { Plain("Tree", itemType.Tree, 0, 2) };
        flowerItem = Plain("Flower", itemType.Tree, 0, 0.3f);
        narsisItem = Plain("Narsis", itemType.Tree, 0, 0.3f);
        grassPatchItem = Plain("GrassPatch", itemType.IgnoreOccupied, 0, 0);

        table = Plain("Table", itemType.Table, 30);
        chair = Plain("Chair", itemType.Chair, 15);
        armchair = Plain("Armchair", itemType.Chair, 25);
        // Both bar counter meshes start as new, empty meshes.
        barCounter = Plain("BarCounter", itemType.BarCounter, 40, 1.2f, typeof(BarCounter), typeof(MeshFilter));
        BarCounter bar = barCounter.prefab.GetComponent<BarCounter>();
        bar.Default = new Mesh();
        bar.Two = new Mesh();
        barStool = Plain("BarStool", itemType.BarStool, 15);

        // Counters (itemType.Cabinet): plates are put down on the pivot. A cabinet is a counter that
        // also keeps crockery and pans as children of its root.
        counter = CounterItem("Counter", 30);
        cabinet = CounterItem("Cabinet", 50, typeof(Cabinet));
        // The cabinet prefab points to the pan prefab, which must exist when this line runs.
        cabinet.prefab.GetComponent<Cabinet>().pan = pan;

        // The cutting board sits on a cabinet cell; the board itself is carried while cutting.
        cuttingBoard = NewItem("CuttingBoard", itemType.None, 20, Prefab("CuttingBoard", typeof(CuttingBoard), typeof(Interactable)), 0);
        cuttingBoard.requiredCellType = itemType.Cabinet;
        // A 1 x 0.2 x 1 box centred at 1.1 spans 1.0 to 1.2, right on top of the 1-high cabinet it
        // stands on.
        Box(cuttingBoard.prefab, 1, 0.2f, 1).center = new Vector3(0, 1.1f, 0);
        CuttingBoard boardStation = cuttingBoard.prefab.GetComponent<CuttingBoard>();
        boardStation.knife = Child(cuttingBoard.prefab, "Knife", new Vector3(0.2f, 1.02f, 0));
        GameObject boardObject = Child(cuttingBoard.prefab, "Board", new Vector3(-0.214f, 1.02f, -0.017f), typeof(Board), typeof(CarrieableItem));
        boardObject.GetComponent<CarrieableItem>().type = CarrieableItemType.Other.CuttingBoard;
        Board board = boardObject.GetComponent<Board>();
        board.patatoe = Child(boardObject, "Patatoe");
        board.tomatoe = Child(boardObject, "Tomatoe");
        board.chicken = Child(boardObject, "Chicken");
        board.fries = Child(boardObject, "Fries");
        board.cutTomatoe = Child(boardObject, "CutTomatoe");
        board.nuggets = Child(boardObject, "Nuggets");
        boardStation.boardScript = board;
        // The station knows both the board's script and its carriable part.
        boardStation.board = boardObject.GetComponent<CarrieableItem>();

        // The stove is itemType.None; its pan pivot is also the ItemCarrier's parent, so a pan put
        // on the stove hangs from that point.
        stove = Plain("Stove", itemType.None, 60, 1, typeof(Stove), typeof(Interactable), typeof(ItemCarrier));
        stove.prefab.GetComponent<Stove>().pivot = Child(stove.prefab, "PanPivot", new Vector3(0, 1, 0)).transform;
        stove.prefab.GetComponent<ItemCarrier>().itemParent = stove.prefab.GetComponent<Stove>().pivot;

        deepFryer = Plain("DeepFryer", itemType.DeepFryer, 80);
        for (int i = 0; i < 2; i++)
        {
            // The two baskets sit at x = -0.2 and x = 0.2, each with a 10-unit frying time and a
            // "Food" child; the fryer root itself gets no script.
            GameObject basket = Child(deepFryer.prefab, "Basket" + i, new Vector3(i * 0.4f - 0.2f, 1, 0), typeof(Basket), typeof(Interactable));
            basket.GetComponent<Basket>().fryingTime = 10;
            Child(basket, "Food");
        }

        dishwasher = Plain("Dishwasher", itemType.Dishwasher, 100, 1, typeof(DishWasher));
        DishWasher washer = dishwasher.prefab.GetComponent<DishWasher>();
        washer.door = Child(dishwasher.prefab, "Door").transform;
        washer.platepivot = Child(dishwasher.prefab, "PlatePivot", new Vector3(0, 0.5f, 0)).transform;
        // The dishwasher's "Count" child holds a Text two units up.
        washer.text = Child(dishwasher.prefab, "Count", new Vector3(0, 2, 0), typeof(Text));
        washer.capacity = 8;
        washer.washingTime = 20;

        doughMixer = Plain("DoughMixer", itemType.DoughMixer, 70, 1, typeof(DoughMixer), typeof(Interactable));
        DoughMixer mixer = doughMixer.prefab.GetComponent<DoughMixer>();
        mixer.mixer = Child(doughMixer.prefab, "Mixer").transform;
        mixer.dough = Child(doughMixer.prefab, "Dough", new Vector3(0, 0.8f, 0)).transform;
        mixer.mixingTime = 10;
        mixer.mixingSpeed = 180;

        // Ovens are built from the Furnace script, with two door transforms and a cook time of 15.
        oven = Plain("Oven", itemType.Oven, 120, 1, typeof(Furnace), typeof(Interactable));
        Furnace furnace = oven.prefab.GetComponent<Furnace>();
        SetField(furnace, "platePivot", Child(oven.prefab, "PlatePivot", new Vector3(0, 0.5f, 0)).transform);
        furnace.doors = new Transform[] { Child(oven.prefab, "DoorLeft").transform, Child(oven.prefab, "DoorRight").transform };
        furnace.cookTime = 15;

        fridge = Plain("Fridge", itemType.Fridge, 90, 2, typeof(Fridge));

        // 3 x 3 x 2 = 18 spots, the capacity IngredientButton counts per shelf.
        shelf = Plain("Shelf", itemType.Shelf, 50, 2, typeof(StorageRack));
        StorageRack rack = shelf.prefab.GetComponent<StorageRack>();
        // count is set per axis, and rack positions are built from start and spacing.
        rack.count = new Vector3Int(3, 3, 2);
        rack.start = new Vector3(-0.3f, 0.3f, -0.15f);
        rack.spacing = new Vector3(0.3f, 0.5f, 0.3f);

        slotMachine = Plain("SlotMachine", itemType.Slotmachine, 150, 2, typeof(SlotMachine), typeof(Interactable));
        SlotMachine slot = slotMachine.prefab.GetComponent<SlotMachine>();
        slot.rotators = new Transform[4];
        for (int i = 0; i < 4; i++)
            slot.rotators[i] = Child(slotMachine.prefab, "Reel" + i, new Vector3(i * 0.2f - 0.3f, 1.2f, 0)).transform;
        slot.seatTransform = Child(slotMachine.prefab, "Seat", new Vector3(0, 0, 0.8f)).transform;

        toilet = Plain("Toilet", itemType.Toilet, 60, 1, typeof(Toilet), typeof(Interactable));
        // The toilet's poop child gets four meshes to pick from.
        Child(toilet.prefab, "Poop", new Vector3(0, 0.4f, 0), typeof(Poop), typeof(MeshFilter)).GetComponent<Poop>().poopies = Meshes(4);
        toilet.prefab.GetComponent<Toilet>().canvas = Child(toilet.prefab, "Canvas", new Vector3(0, 1.5f, 0)).transform;

        sink = Plain("Sink", itemType.None, 40, 1, typeof(Sink), typeof(Interactable));

        // Stairs take three cells in a row; the upper floor is reached over the last one.
        stairs = NewItem("Stairs", itemType.Stair, 200, Prefab("Stairs", typeof(Stairs)), 2, 3, 1);
        Stairs stairScript = stairs.prefab.GetComponent<Stairs>();
        stairScript.leftHandle = Child(stairs.prefab, "LeftHandle");
        stairScript.rightHandle = Child(stairs.prefab, "RightHandle");
        stairScript.rekje = Child(stairs.prefab, "Railing");

        desk = Plain("Desk", itemType.None, 60, 1, typeof(Desk), typeof(Interactable));
        desk.prefab.GetComponent<Desk>().seatPosition = Child(desk.prefab, "Seat", new Vector3(0, 0, -0.6f)).transform;

        ratTrap = Plain("RatTrap", itemType.RatTrap, 10, 0.2f);
        beerTap = Plain("BeerTap", itemType.BeerTap, 40, 1, typeof(BeerTap));
        // The waiter reuses the existing waiterPrefab instead of a new prefab.
        waiterItem = NewItem("Waiter", itemType.Waiter, 100, waiterPrefab);

        plant = Plain("Plant", itemType.None, 25);
        // Decor values are set on the item's own CellStats, created fresh in NewItem.
        plant.stats.Decor = 50;
        bench = Plain("Bench", itemType.None, 20);
        bench.outsideItem = true;
        wallDecoration = Plain("Painting", itemType.WallDecoration, 30, 0);
        wallDecoration.stats.Decor = 30;
        windowDecoration = Plain("Curtain", itemType.WindowDecoration, 20, 0);
        windowDecoration.stats.Decor = 20;

        // The array is taken once here, so an item made after this line would not be in items.
        items = itemList.ToArray();
        requiredItems = new Item[] { cabinet, shelf, dishwasher };
        // What the mafia guy may carry off: objects without behaviours of their own.
        mafiaGuyPrefab.GetComponent<MafiaGuy>().itemArray = new Item[] { plant, chair, table };

        // What the menu checks a dish's kitchen for (at most 3 each).
        Item[][] equipment = {
            new[] { deepFryer, cuttingBoard },
            new[] { doughMixer, oven, counter },
            new[] { stove },
            new[] { doughMixer, oven },
            new[] { doughMixer, oven, stove },
            new[] { deepFryer, cuttingBoard },
            new[] { stove },
            new[] { stove, cuttingBoard },
            new Item[0],
        };
        // Row i goes to dishItems[i], so the rows follow the dish order of BuildDishes: Fries gets
        // the fryer and cutting board, and Wine, last, gets nothing.
        for (int i = 0; i < dishItems.Length; i++)
            dishItems[i].equipment = equipment[i];

        // Progression's levels: every dish opens from the start, the desk at a monthly profit of 50.
        Level start = Asset<Level>("Start");
        start.unlockableItems = new Item[0];
        start.unlockableDishes = dishItems;
        Level research = Asset<Level>("Research");
        research.requiredProfit = 50;
        research.unlockableItems = new[] { desk };
        research.unlockableDishes = new DishItem[0];
        // Start comes first in levels, then Research.
        levels = new[] { start, research };
    }
}
