// The scenes "Menu" and "Game", built in code as their scene files would hold them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Each public method is a scene builder registered by name in Host. It creates every object in
/// code, fills component fields by reflection through Add and Set, and finally marks the objects
/// gathered by Prefab.
/// </summary>
public static class Scenes
{
    // What to do next at each help stage 0..10.
    static readonly string[] HelpTexts =
    {
        "Wait for the next client",
        "Buy dough and put it on the work tray",
        "Cut the dough with the knife",
        "Press a form into the dough",
        "Put the tray with the donut on the stove",
        "Let the donut cook for 10 s, then fill it with the injector",
        "Put the tray with the donut on the stove",
        "Dip the donut in a topping",
        "Put the donut back on the work tray",
        "Sprinkle the donut",
        "Serve the donut and a drink on the order tray"
    };

    // Prefabs made while a scene is built; marked when it is done.
    static readonly List<GameObject> prefabs = new List<GameObject>();

    public static void Menu()
    {
        // MM's loadingPanel and locationPrefab are filled further down through Set, once those
        // objects exist.
        MM mm = Add<MM>(Make("MM"));

        // The Location object is registered as a prefab and tagged. It carries one AudioSource of
        // its own plus three child sources, and its audio manager gets the menu and game music and
        // the click, apply and denied clips by field name.
        GameObject location = Prefab(Make("Location"));
        location.tag = "Location";
        Add<AudioSource>(location);
        Add<AudioManager>(location,
            ("menuMusic", new[] { new AudioClip("menu_theme", 60f) }),
            ("gameMusic", new[] { new AudioClip("game_theme1", 90f), new AudioClip("game_theme2", 120f) }),
            ("clickClip", new AudioClip("click", 0.2f)),
            ("applyClip", new AudioClip("apply", 0.5f)),
            ("deniedClip", new AudioClip("denied", 0.5f)));
        for (int i = 0; i < 3; i++)
        {
            Add<AudioSource>(Make("Source" + i, location.transform));
        }

        // The loading panel starts inactive. The same object goes to both MM and LoadingManager,
        // so both act on one panel.
        GameObject panel = Off(Label("LoadingPanel", null, "Loading...").gameObject);
        Set(mm, "loadingPanel", panel);
        Set(mm, "locationPrefab", location);
        Add<LoadingManager>(Make("LoadingManager"), ("loadingPanel", panel));

        // The play and rate buttons sit at x = -3 and x = 3 with sprites named after them.
        Resizer resizer = Add<Resizer>(Make("Resizer"));
        resizer.btn = new[] { Icon("PlayBtn", null, -3f, "btn_play"), Icon("RateBtn", null, 3f, "btn_rate") };
        resizer.w = 4f;
        resizer.h = 3f;

        // The rate panel starts off. Star i sits at x = i; its on version starts inactive and its
        // off version active, so at first all five show off.
        GameObject ratePanel = Off(Make("RatePanel"));
        RateAs rate = Add<RateAs>(ratePanel);
        rate.starsOn = new GameObject[5];
        rate.starsOff = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            rate.starsOn[i] = Off(Icon("StarOn" + i, ratePanel.transform, i, "star_on"));
            rate.starsOff[i] = Icon("StarOff" + i, ratePanel.transform, i, "star_off");
        }
        // ShowHide gets the rate panel as its menu and a close button at x = 4.
        ShowHide showHide = Add<ShowHide>(Make("ShowHide"));
        showHide.menu = new[] { ratePanel };
        showHide.btns = new[] { Icon("CloseBtn", null, 4f, "btn_close") };

        TapjoyPushNotificationInit tapjoy = Add<TapjoyPushNotificationInit>(Make("Tapjoy"));
        tapjoy.SDKKey = "cafe-sdk-key";
        // The reward event is created here, since Add only defaults arrays. Its listener calls
        // MM.FreeCoins.
        tapjoy.onShowReward = new TapjoyPushBalanceEvent();
        tapjoy.onShowReward.AddListener(mm.FreeCoins);

        // Only Location was passed to Prefab during the menu build, so it is the only object
        // marked.
        MarkPrefabs();
    }

    // Stations stand on y=0, z=0 at distinct x; what they hold sits 0.6 above. Clients and cars are at z >= 4.
    public static void Game()
    {
        // The camera first, so its PlayerController updates before the rest.
        GameObject cam = Make("Main Camera", null, 0f, 1f, -5f);
        // Unity's Camera.main finds the camera through this tag. Host's MainCamera, Player and
        // Look all go through Camera.main.
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        // The hand sits off the camera's forward ray, so what it holds never blocks the ray.
        Transform hand = Make("Hand", cam.transform, 0.5f, -0.5f, 0.5f).transform;
        // The three held-topping visuals hang under Hand and start inactive. The knife starts
        // inactive with an Animator, and the sensor sits at the camera's origin.
        PlayerController player = Add<PlayerController>(cam,
            ("handPosition", hand),
            ("candyGo", Off(Visual("Candy", hand))),
            ("cunjutGo", Off(Visual("Cunjut", hand))),
            ("nutsGo", Off(Visual("Nuts", hand))));
        player.knife = Off(Make("Knife", cam.transform));
        Add<Animator>(player.knife);
        player.sensor = Make("Sensor", cam.transform);
        player.clips = new[] { new AudioClip("kitchen_theme", 90f) };
        Add<AudioSource>(cam);

        // The game manager and the screen it writes to.
        GM gm = Add<GM>(Make("GM"));
        // The labels start with the texts a new game shows, e.g. `0 / 5` angry clients.
        gm.moneyTxt = Label("Money", null, "0");
        gm.angryClientsTxt = Label("AngryClients", null, "0 / 5");
        gm.burgerTimerTxt = Label("BurgerTimer", null, string.Empty);
        gm.hotdogTimertxt = Label("HotdogTimer", null, string.Empty);
        // Each order window has an Animator and holds its own order and drink containers. The hot
        // dog container also carries the help text and help image.
        gm.OrderWindowBurger = Ui("OrderWindowBurger", null);
        Add<Animator>(gm.OrderWindowBurger.gameObject);
        gm.containerBurger = Ui("ContainerBurger", gm.OrderWindowBurger);
        gm.containerBurgerDrink = Ui("ContainerBurgerDrink", gm.OrderWindowBurger);
        gm.OrderWindowHotDog = Ui("OrderWindowHotDog", null);
        Add<Animator>(gm.OrderWindowHotDog.gameObject);
        gm.containerHotDog = Ui("ContainerHotDog", gm.OrderWindowHotDog);
        Label("HelpText", gm.containerHotDog, string.Empty);
        Add<Image>(Make("HelpImage", gm.containerHotDog));
        gm.containerHotDogDrink = Ui("ContainerHotDogDrink", gm.OrderWindowHotDog);
        // Both finish buttons start hidden, and only the burger one has isBurger set. The hand,
        // knife and trash icons and the lose panel also start hidden.
        gm.burgerBtn = Off(Icon("BurgerBtn", null, 0f, "btn_burger"));
        Add<FinishOrder>(gm.burgerBtn).isBurger = true;
        gm.hotdogBtn = Off(Icon("HotdogBtn", null, 0f, "btn_hotdog"));
        Add<FinishOrder>(gm.hotdogBtn);
        gm.handGui = Off(Icon("HandGui", null, 0f, "hand"));
        gm.knifeGui = Off(Icon("KnifeGui", null, 0f, "knife"));
        gm.trashGui = Off(Icon("TrashGui", null, 0f, "trash"));
        gm.LosePnl = Off(Make("LosePanel"));
        Label("TextReason", Make("Background", gm.LosePnl.transform).transform, string.Empty);

        // The order pictures: one prefab per entry, named after it.
        string[] burger =
        {
            "pozzy", "milk", "jam", "chocolate_top", "glaze_top", "jam_top", "cunjut", "candy", "nuts",
            "donutS_raw", "donutM_raw", "donutL_raw"
        };
        // Types and images come from the same array, so entry i of StartBurgerIngras matches
        // picture i of StartBurgerImages. Enum.Parse throws on any name that is not exactly a
        // GM.ObjectType member.
        Set(gm, "StartBurgerIngras", Array.ConvertAll(burger, n => Enum.Parse<GM.ObjectType>(n)));
        Set(gm, "StartBurgerImages", Array.ConvertAll(burger, Picture));
        Set(gm, "StartHotdogImages", Array.ConvertAll(new[] { "onion_circle", "sausage", "sauce1", "sauce2", "sauce3", "long_Loaf" }, Picture));
        Set(gm, "StartdrinkImages", Array.ConvertAll(new[] { "drink1", "drink2", "drink3", "drink4", "drink5", "ready_potato" }, Picture));
        gm.HelpTexts = HelpTexts;
        // There is one scheme sprite per help stage: 11 sprites, scheme0 to scheme10.
        gm.Shemas = new Sprite[HelpTexts.Length];
        for (int i = 0; i < gm.Shemas.Length; i++)
        {
            gm.Shemas[i] = new Sprite("scheme" + i);
        }
        gm.zarka = new AudioClip("zarka", 1f);
        gm.moika = new AudioClip("moika", 1f);
        gm.happy = new AudioClip("happy", 1f);
        gm.angry = new AudioClip("angry", 1f);
        // The floating text prefab gets its speed, lifetime, alignment and a Text child to write
        // into.
        gm.floatingCanvasPrefab = Prefab(Make("FloatingCanvas"));
        FloatingText floating = Add<FloatingText>(gm.floatingCanvasPrefab);
        floating.speed = 1f;
        floating.lifetime = 2f;
        Add<CanvasAlign>(gm.floatingCanvasPrefab);
        Label("Text", gm.floatingCanvasPrefab.transform, string.Empty);

        // The street: clients walk from ClientWP1 through the doors to the counter at ClientWP0.
        Transform[] clientWp = { Make("ClientWP0", null, 35f, 0f, 4f).transform, Make("ClientWP1", null, 35f, 0f, 14f).transform };
        Texture[] skins = { new Texture("skin0"), new Texture("skin1") };
        // The inner call builds the prefab client, whose player is itself. The outer call builds
        // the scene client, which spawns from that prefab. Both start at ClientWP1 (z = 14).
        Client(clientWp, skins, Prefab(Client(clientWp, skins, null)));
        // The doors stand at z = 9, between the two client waypoints, with a trigger collider.
        GameObject doors = Make("Doors", null, 35f, 0f, 9f);
        Add<DoorsOpener>(doors);
        Add<Animator>(doors);
        Add<Collider>(doors).isTrigger = true;
        // Cars drive 21 units from CarWP0 to the window at CarWP1 (6 s), then leave to CarWP2.
        gm.carWp = new[]
        {
            Make("CarWP0", null, 69f, 0f, 6f).transform,
            Make("CarWP1", null, 48f, 0f, 6f).transform,
            Make("CarWP2", null, 40f, 0f, 6f).transform
        };
        // The car uses the same two-step build. Both cars start at CarWP0, 21 units from the
        // window at x = 48.
        Car(gm.carWp[0], Prefab(Car(gm.carWp[0], null)));

        // The trash station is tagged `trash`, and its glow visual starts hidden 0.3 above it.
        GameObject trash = Station("Trash", 45f);
        trash.tag = "trash";
        Add<Glower>(trash, ("glowObject", Off(Visual("TrashGlow", trash.transform, 0f, 0.3f))));

        // The items: prefabs that buyers, knives, forms, machines and the fryer make.
        GameObject[] donuts =
        {
            Donut("donutS_raw", GM.ObjectType.donutS_raw),
            Donut("donutM_raw", GM.ObjectType.donutM_raw),
            Donut("donutL_raw", GM.ObjectType.donutL_raw)
        };
        // The cutting chain is dough → dough_quad → one of three donut sizes. dough_quad is not
        // handable, while dough and the donuts are.
        IngraCtrl doughQuad = Prefab(Item("dough_quad", GM.ObjectType.dough_quad, false));
        doughQuad.SpawnObj = donuts;
        IngraCtrl dough = Prefab(Item("dough", GM.ObjectType.dough, true));
        dough.SpawnObj = new[] { doughQuad.gameObject };
        GameObject readyPotato = Prefab(Item("ready_potato", GM.ObjectType.ready_potato, true)).gameObject;
        GameObject[] drinks =
        {
            Prefab(Item("drink1", GM.ObjectType.drink1, true)).gameObject,
            Prefab(Item("drink2", GM.ObjectType.drink2, true)).gameObject,
            Prefab(Item("drink3", GM.ObjectType.drink3, true)).gameObject,
            Prefab(Item("drink4", GM.ObjectType.drink4, true)).gameObject,
            Prefab(Item("drink5", GM.ObjectType.drink5, true)).gameObject
        };

        // The jars: fillings, toppings (dipped at "Dip") and sprinkles.
        IngraCtrl milk = Jar("Milk", 18f, GM.ObjectType.milk, 2);
        Jar("Jam", 19f, GM.ObjectType.jam, 2);
        Jar("Pozzy", 20f, GM.ObjectType.pozzy, 2);
        string[] toppings = { "ChocolateTop", "GlazeTop", "JamTop" };
        GM.ObjectType[] toppingTypes = { GM.ObjectType.chocolate_top, GM.ObjectType.glaze_top, GM.ObjectType.jam_top };
        for (int i = 0; i < 3; i++)
        {
            // The topping jars stand at x = 21, 22 and 23. What they put out appears at their Dip
            // point, 0.6 above.
            IngraCtrl jar = Jar(toppings[i], 21f + i, toppingTypes[i], 2);
            jar.useToppingsInstead = true;
            jar.spawnPoint = Make("Dip", jar.transform, 0f, 0.6f).transform;
        }
        string[] sprinkles = { "CandyJar", "CunjutJar", "NutsJar" };
        GM.ObjectType[] sprinkleTypes = { GM.ObjectType.candy, GM.ObjectType.cunjut, GM.ObjectType.nuts };
        for (int i = 0; i < 3; i++)
        {
            // The sprinkle jars stand at x = 24 to 26 and start with a fill of 3. Jar still picks
            // mesh _2, since the index is capped at 2.
            IngraCtrl jar = Jar(sprinkles[i], 24f + i, sprinkleTypes[i], 3);
            // One visual per fill level; the full one shows.
            Set(jar, "grits", new[]
            {
                Off(Visual("Grits1", jar.transform, 0f, 0.3f)),
                Off(Visual("Grits2", jar.transform, 0f, 0.3f)),
                Visual("Grits3", jar.transform, 0f, 0.3f)
            });
        }

        // Buyers stand at x = 0 to 11 with their prices and wares.
        BuyerAt("BuyDough", 0f, 0, dough.gameObject);
        BuyerAt("BuyGlass", 1f, 0, Prefab(Item("glass", GM.ObjectType.glass, true)).gameObject);
        BuyerAt("BuyPotato", 2f, 5, Prefab(Item("potato", GM.ObjectType.potato, true)).gameObject);
        BuyerAt("BuyLoaf", 3f, 5, Prefab(Cooks(Item("loaf", GM.ObjectType.loaf, true))).gameObject);
        BuyerAt("BuyCutlet", 4f, 10, Prefab(Cooks(Item("cutlet", GM.ObjectType.cutlet, true))).gameObject);
        BuyerAt("BuySalad", 5f, 5, Prefab(Cooks(Item("salad", GM.ObjectType.salad, true))).gameObject);
        BuyerAt("BuyTomato", 6f, 5, Whole("tomato", GM.ObjectType.tomato, "tomato_slice"));
        BuyerAt("BuyCheese", 7f, 5, Whole("cheese", GM.ObjectType.cheese, "cheese_slice"));
        BuyerAt("BuyOnion", 8f, 5, Whole("onion", GM.ObjectType.onion_circle, "onion_ring"));
        BuyerAt("BuyLongLoaf", 9f, 5, Prefab(Item("long_Loaf", GM.ObjectType.long_Loaf, true)).gameObject);
        BuyerAt("BuySausage", 10f, 10, Prefab(Cooks(Item("sausage", GM.ObjectType.sausage, true))).gameObject);
        // BuyMilk gets no item, so it has no prefs or spawn point. Its ingra is the milk jar
        // instead.
        BuyerAt("BuyMilk", 11f, 10, null).ingra = milk;

        // The donut line.
        gm.workTableT = Make("WorkTable", null, 12f).transform;
        // The work tray is at local x 0 under WorkTable's group, so it sits at world x 12 with tag
        // `WorkTray`.
        TrayAt("WorkTray", 0f, "WorkTray", Make("WorkTrayGroup", gm.workTableT).transform);
        Stove stove = Add<Stove>(Station("Stove", 13f));
        // The stove has one cutlet place at x -0.25 and one loaf place at x +0.25, both 0.6 above.
        stove.cutletPlaces = Places(stove.transform, "CutletPlace", -0.25f, 1);
        stove.loafPlaces = Places(stove.transform, "LoafPlace", 0.25f, 1);
        Tray tools = TrayAt("ToolsTray", 15.5f, "ToolsTray");
        string[] holders = { "formS", "formM", "formL", "injector_empty", "injector_milk", "injector_jam", "injector_pozzy" };
        for (int i = 0; i < holders.Length; i++)
        {
            // The seven holders go from -1.5 to 1.5 in steps of 0.5 under the tray's SP. Tools are
            // put in the first four, and the other three stay empty.
            Make(holders[i], tools.SP, -1.5f + 0.5f * i);
        }
        gm.toolsContainer = tools.SP.GetChild(0);
        Tool("FormS", GM.ObjectType.formS, tools.SP.GetChild(0));
        Tool("FormM", GM.ObjectType.formM, tools.SP.GetChild(1));
        Tool("FormL", GM.ObjectType.formL, tools.SP.GetChild(2));
        IngraCtrl injector = Tool("Injector", GM.ObjectType.injector_empty, tools.SP.GetChild(3));
        // The injector has one mesh per filling state, starting from empty, and switches them on
        // its own MeshFilter.
        injector.conditions = new[] { new Mesh("injector_empty"), new Mesh("injector_milk"), new Mesh("injector_jam"), new Mesh("injector_pozzy") };
        injector.meshFilters = new[] { injector.GetComponent<MeshFilter>() };

        // Drinks: machines fill a glass; serving drinkers add a drink to an order.
        for (int i = 0; i < drinks.Length; i++)
        {
            // Machines Drink1 to Drink5 stand at x = 27 to 31, and each makes its matching drink
            // prefab. The serving drinkers follow at 32 (burger order) and 33 (hot dog order).
            Add<Drinker>(Receiver("Drink" + (i + 1), 27f + i)).spawnObject = drinks[i];
        }
        Drinker serve = Add<Drinker>(Receiver("DrinkServe", 32f));
        serve.isFinale = true;
        serve.isBurger = true;
        Add<Drinker>(Receiver("DrinkServeHotDog", 33f)).isFinale = true;

        Tray order = TrayAt("OrderTray", 34f, "OrderTray");
        // The order tray's SP moves to x -0.25 and the glass point is set at +0.25, so the food
        // and the drink sit side by side.
        order.SP.localPosition = new Vector3(-0.25f, 0.6f, 0f);
        order.SPGlass = Make("SPGlass", order.transform, 0.25f, 0.6f).transform;
        Add<FinishOrder>(Station("FinishDonut", 35f)).isBurger = true;
        // The floating point is above x = 35, the same x as FinishDonut and the client's counter
        // waypoint.
        gm.floatingSP = Make("FloatingSP", null, 35f, 1.2f).transform;

        // Burgers, fries and hot dogs.
        Sausager sink = Add<Sausager>(Station("Sink", 36f));
        // The sink and the grill each get two places, at x -0.25 and +0.25.
        sink.places = Places(sink.transform, "Place", -0.25f, 2);
        Sausager grill = Add<Sausager>(Station("Grill", 37f));
        grill.places = Places(grill.transform, "Place", -0.25f, 2);
        Gamburger burgerStand = Add<Gamburger>(Station("Burger", 38f));
        burgerStand.ingraSP = Make("ingraSP", burgerStand.transform, 0f, 0.6f).transform;
        Fryer fryer = Add<Fryer>(Station("Fryer", 39f));
        fryer.readyPotatoSP = Make("readyPotatoSP", fryer.transform, 0f, 0.6f).transform;
        fryer.unroastedPotato = Off(Visual("unroastedPotato", fryer.transform, 0f, 0.3f));
        fryer.readyPotato = readyPotato;
        // The fryer's countdown TextMesh is 1 above it. Its ready potato is the prefab made
        // earlier.
        fryer.textMesh = Add<TextMesh>(Make("Countdown", fryer.transform, 0f, 1f));
        Add<FinishPotato>(Receiver("FinishPotato", 40f));

        TrayAt("Shelf", 41f, null);
        // The glass tray is flagged with glass and the sauce tray with ketchup. The three sauce
        // bottles sit at -0.5, 0 and 0.5 on the sauce tray's SP.
        TrayAt("GlassTray", 42f, null).glass = true;
        Tray sauces = TrayAt("SauceTray", 43.5f, null);
        sauces.ketchup = true;
        Tool("Sauce1", GM.ObjectType.sauce1, sauces.SP, -0.5f);
        Tool("Sauce2", GM.ObjectType.sauce2, sauces.SP, 0f);
        Tool("Sauce3", GM.ObjectType.sauce3, sauces.SP, 0.5f);
        gm.foodContainer = Make("Food").transform;

        // The hot dog order's bun tray: it appears at x=48, under the car's window.
        GameObject hotdog = Prefab(Station("HotDog", 48f));
        hotdog.tag = "hotdogOrder";
        HotDog hd = Add<HotDog>(hotdog);
        hd.long_loaf = Off(Visual("LongLoaf", hotdog.transform, 0f, 0.6f));
        // Places relative to the tray: sausages at -1.75 and -1.25, onion at -0.75 to 0.25, sauce
        // at 0.75 to 1.75.
        hd.sausage = Places(hotdog.transform, "SausagePlace", -1.75f, 2);
        hd.onion = Places(hotdog.transform, "OnionPlace", -0.75f, 3);
        hd.ketchup = Places(hotdog.transform, "SaucePlace", 0.75f, 3);
        hd.sauceVisuals = new[]
        {
            Off(Visual("Sauce1Line", hotdog.transform, 0f, 0.7f)),
            Off(Visual("Sauce2Line", hotdog.transform, 0f, 0.7f)),
            Off(Visual("Sauce3Line", hotdog.transform, 0f, 0.7f))
        };
        gm.hotdogOrderPref = hotdog;

        // Every object passed to Prefab during this build is marked now, after all its fields are
        // set.
        MarkPrefabs();
    }

    // A client: the scene's one and the prefab FuckOffClient makes the next from. The prefab's
    // player is itself, so, as in Unity, each clone makes the next from itself.
    static GameObject Client(Transform[] wp, Texture[] skins, GameObject prefab)
    {
        // BaseMashMaterial gets the Body visual's GameObject. With prefab null, player is the
        // client itself.
        GameObject go = Make("Client");
        go.transform.position = wp[1].position;
        Add<NavMeshAgent>(go);
        Add<Animator>(go);
        Add<Collider>(go);
        Add<BotController>(go, ("skinsTextures", skins), ("BaseMashMaterial", Visual("Body", go.transform)), ("player", prefab ?? go)).WP = wp;
        return go;
    }

    static GameObject Car(Transform start, GameObject prefab)
    {
        GameObject go = Make("Car");
        go.transform.position = start.position;
        Add<NavMeshAgent>(go);
        // The player field is an array of one: the prefab, or the car itself.
        Add<CarController>(go, ("player", new[] { prefab ?? go }));
        return go;
    }

    // A buyer: its price shows on a Text child; what it sells appears at its spawn point.
    static Buyer BuyerAt(string name, float x, int price, GameObject item)
    {
        // The Price label is left empty. Only a buyer that gets an item has prefs and a spawn
        // point 0.6 above.
        GameObject go = Station(name, x);
        Label("Price", go.transform, string.Empty);
        Buyer buyer = Add<Buyer>(go);
        buyer.price = price;
        if (item != null)
        {
            buyer.prefs = new[] { item };
            buyer.spawnPoint = Make("SpawnPoint", go.transform, 0f, 0.6f).transform;
        }
        return buyer;
    }

    // An item: a body with a mesh and a collider.
    static IngraCtrl Item(string name, GM.ObjectType type, bool handable, Transform parent = null, float x = 0f)
    {
        // The visual is placed at x under parent, and the Rigidbody and collider are added on the
        // same object.
        GameObject go = Visual(name, parent, x);
        Add<Rigidbody>(go);
        Add<Collider>(go);
        IngraCtrl item = Add<IngraCtrl>(go);
        item.IngraType = type;
        item.isHandable = handable;
        return item;
    }

    // What cooks shows its countdown on a Text child and turns cooked, then burnt.
    static IngraCtrl Cooks(IngraCtrl item)
    {
        Label("Countdown", item.transform, string.Empty);
        // The meshes are named after the GameObject, e.g. loaf gets loaf_cooked and loaf_burnt.
        item.conditions = new[] { new Mesh(item.name + "_cooked"), new Mesh(item.name + "_burnt") };
        return item;
    }

    // Tools and sauce bottles: handable, never trashed.
    static IngraCtrl Tool(string name, GM.ObjectType type, Transform place, float x = 0f)
    {
        IngraCtrl tool = Item(name, type, true, place, x);
        tool.Undestroyable = true;
        return tool;
    }

    // A whole tomato, cheese or onion: cut into one slice.
    static GameObject Whole(string name, GM.ObjectType type, string slice)
    {
        // The slice keeps the whole's ObjectType and starts cooked. The whole is not handable but
        // cuttable, and it spawns the one slice.
        IngraCtrl piece = Prefab(Item(slice, type, true));
        piece.isCooked = true;
        IngraCtrl whole = Prefab(Item(name, type, false));
        whole.isCuttable = true;
        whole.SpawnObj = new[] { piece.gameObject };
        return whole.gameObject;
    }

    static GameObject Donut(string name, GM.ObjectType type)
    {
        // Each donut prefab swaps meshes on its own filter. It has one burnt material, four
        // filling meshes (plain, pozzy, milk, jam), and hidden topping and sprinkle visuals at
        // heights 0.1 and 0.15.
        IngraCtrl donut = Prefab(Cooks(Item(name, type, true)));
        Transform t = donut.transform;
        donut.meshFilters = new[] { donut.GetComponent<MeshFilter>() };
        donut.donutConditions = new[] { new Material("donut_burnt") };
        Set(donut, "fillings", new[] { new Mesh(name + "_plain"), new Mesh(name + "_pozzy"), new Mesh(name + "_milk"), new Mesh(name + "_jam") });
        // Topping codes 1..3 are chocolate, glaze and jam; sprinkle codes 1..3 are cunjut, candy and nuts.
        Set(donut, "toppingPozzy", new[] { Off(Visual("ChocolateTopping", t, 0f, 0.1f)) });
        Set(donut, "toppingMilk", new[] { Off(Visual("GlazeTopping", t, 0f, 0.1f)) });
        Set(donut, "toppingJam", new[] { Off(Visual("JamTopping", t, 0f, 0.1f)) });
        Set(donut, "gritsCunjut", new[] { Off(Visual("CunjutSprinkles", t, 0f, 0.15f)) });
        Set(donut, "gritsCandy", new[] { Off(Visual("CandySprinkles", t, 0f, 0.15f)) });
        Set(donut, "gritsNuts", new[] { Off(Visual("NutsSprinkles", t, 0f, 0.15f)) });
        return donut.gameObject;
    }

    // A jar: not handable, one mesh per fill level.
    static IngraCtrl Jar(string name, float x, GM.ObjectType type, int fill)
    {
        GameObject go = Station(name, x);
        IngraCtrl jar = Add<IngraCtrl>(go);
        jar.IngraType = type;
        jar.fillAmount = fill;
        jar.conditions = new[] { new Mesh(name + "_0"), new Mesh(name + "_1"), new Mesh(name + "_2") };
        // The fill picks the starting mesh, capped at index 2: a fill of 2 or 3 both show name_2.
        Add<MeshFilter>(go).mesh = jar.conditions[Math.Min(fill, 2)];
        Add<MeshRenderer>(go).material = new Material(name);
        return jar;
    }

    static Tray TrayAt(string name, float x, string tag, Transform parent = null)
    {
        GameObject go = Station(name, x, parent);
        if (tag != null)
        {
            go.tag = tag;
        }
        Tray tray = Add<Tray>(go);
        // Every tray holds its contents at an SP child 0.6 above itself.
        tray.SP = Make("SP", go.transform, 0f, 0.6f).transform;
        return tray;
    }

    // Places 0.6 above a station, 0.5 apart in x.
    static Transform[] Places(Transform station, string name, float x, int count)
    {
        // For example, x = -0.25 with count 2 gives places at -0.25 and 0.25.
        var places = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            places[i] = Make(name + i, station, x + 0.5f * i, 0.6f).transform;
        }
        return places;
    }

    static GameObject Station(string name, float x, Transform parent = null)
    {
        GameObject go = Make(name, parent, x);
        Add<Collider>(go);
        return go;
    }

    // A drinker or FinishPotato: what it takes sits at its origin, 0.6 above its collider.
    static GameObject Receiver(string name, float x)
    {
        // The object sits at y 0.6 and its collider is centred 0.6 lower, at station level y 0.
        // Host's Look aims at that centre, while what the receiver takes sits at the origin.
        GameObject go = Make(name, null, x, 0.6f);
        Add<Collider>(go).center = new Vector3(0f, -0.6f, 0f);
        return go;
    }

    // An order picture: an Image with the entry's sprite and a Text caption.
    static GameObject Picture(string name)
    {
        // The picture is a prefab. Its caption repeats the entry name.
        RectTransform picture = Ui(name, null);
        Add<Image>(picture.gameObject).sprite = new Sprite(name);
        Label("Caption", picture, name);
        return Prefab(picture.gameObject);
    }

    static GameObject Icon(string name, Transform parent, float x, string sprite)
    {
        GameObject go = Make(name, parent, x);
        Add<Image>(go).sprite = new Sprite(sprite);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(Make(name, parent));
        label.text = text;
        return label;
    }

    // A mesh and its renderer, no collider.
    static GameObject Visual(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject go = Make(name, parent, x, y);
        Add<MeshFilter>(go).mesh = new Mesh(name);
        Add<MeshRenderer>(go).material = new Material(name);
        return go;
    }

    static RectTransform Ui(string name, Transform parent)
    {
        // No position is set here, and parenting with false keeps the local values.
        RectTransform rect = new GameObject(name).AddComponent<RectTransform>();
        if (parent != null)
        {
            rect.SetParent(parent, false);
        }
        return rect;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        // The position is set after parenting, so x, y and z are relative to the parent when there
        // is one.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Prefab(GameObject go)
    {
        // The object is only recorded here; MarkPrefabs marks it when the builder finishes.
        prefabs.Add(go);
        return go;
    }

    static T Prefab<T>(T part) where T : Component
    {
        prefabs.Add(part.gameObject);
        return part;
    }

    static void MarkPrefabs()
    {
        foreach (GameObject go in prefabs)
        {
            EngineHost.MarkPrefab(go);
        }
        // Clearing the list lets the next scene build start empty.
        prefabs.Clear();
    }

    // AddComponent, then the serialized fields given by name (private ones too).
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        T part = go.AddComponent<T>();
        // Only the game's own component types get arrays defaulted. Engine types are left as
        // built.
        if (typeof(T).Assembly == typeof(GM).Assembly)
        {
            // As Unity's serialization does, arrays left unset are empty, not null.
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Only null arrays that are public or carry SerializeField become empty arrays of
                // their element type. Fields named in the call are set afterwards, so they
                // override this default.
                if (f.FieldType.IsArray && f.GetValue(part) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    f.SetValue(part, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
            }
        }
        foreach (var (field, value) in fields)
        {
            Set(part, field, value);
        }
        return part;
    }

    static void Set(object target, string field, object value)
    {
        // Lookup is by the runtime type and includes private fields. A private field declared on a
        // base class is not found this way. A wrong name throws MissingFieldException naming the
        // type and the field.
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (f == null)
        {
            throw new MissingFieldException(target.GetType().Name, field);
        }
        f.SetValue(target, value);
    }
}
