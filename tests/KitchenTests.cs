// Jobs 9, 10 and 12-16: the donut line, drinks, burgers and fries, the hot dog car, hands and
// trays, sound, and what the player looks at.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game only through the host's look, take, cut, trash and wait commands, then reads
/// back scene objects, GM state and PlayerPrefs money to check the kitchen: the donut line and the
/// help stages it advances, drink machines and the two serve points, burger stacking with fries and
/// its score, a full hot dog car order, where hands may put things, pooled positioned sounds, and
/// the glows and prompts that follow the gaze. Every test but the sound test starts in the game
/// through Play, so a client order is already open.
/// </summary>
public class KitchenTests : GameTest
{
    [Fact]
    public void DonutLineMovesTheHelpStages()
    {
        Play();
        var order = GM.Inst.BurgerOrder.ToList();
        // MakeDonut records GM.currentStage after each of its eight steps, three of them inside
        // DonutOnTray; the step that waits out the stove and then injects passes two stages at
        // once, so 6 never appears.
        Assert.Equal(new[] { 2, 3, 4, 5, 7, 8, 9, 10 }, MakeDonut());
        IngraCtrl donut = Item(Name(order[0]) + "(Clone)");
        Assert.True(donut.isCooked);
        // Each 1-based field is turned back into the enum by offset from the first value of its
        // group, for example curFilling 1 gives pozzy and curGrits 1 gives cunjut, and the three
        // must equal order items 1 to 3.
        Assert.Equal(order.Skip(1).Take(3), new[] { donut.curFilling - 1 + GM.ObjectType.pozzy, donut.curTopping - 1 + GM.ObjectType.chocolate_top, donut.curGrits - 1 + GM.ObjectType.cunjut });
        Assert.Equal("WorkTray", donut.transform.parent.parent.name);
        // The form and the injector go back to their holders once used, so both are free for the
        // next donut.
        Assert.Equal("form" + Size(order[0]), Find("Form" + Size(order[0])).transform.parent.name);
        Assert.Equal("injector_empty", Find("Injector").transform.parent.name);
        Do("call GM OpenHelp OrderWindowHotDog");
        // The hot dog window's help shows text and scheme 10, the same index as the last stage the
        // line reached.
        Assert.Equal(GM.Inst.HelpTexts[10], Find("ContainerHotDog").GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("scheme10", Find("ContainerHotDog").GetComponentInChildren<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void GlassBecomesItsDrinkAndServedDrinksJoinTheOrders()
    {
        Play();
        Buy("BuyGlass", "glass");
        // The machine's name is the drink's name with a capital D, as Drink builds it; the glass
        // turns into the drink after 4.5 s but by 5.5 s.
        Do("look Drink3", "take", "wait 4.5");
        Assert.DoesNotContain(EngineHost.SceneObjects, o => o.name == "drink3(Clone)");
        Do("wait 1");
        Assert.DoesNotContain(EngineHost.SceneObjects, o => o.name == "glass(Clone)");
        // Serving at DrinkServe adds to the donut window's final order, and DrinkServeHotDog below
        // adds to the car's.
        Do("look drink3", "take", "look DrinkServe", "take");
        Assert.Equal(new[] { GM.ObjectType.drink3 }, GM.Inst.BurgerFinalOrder);
        Drink(GM.ObjectType.drink4);
        Do("look DrinkServeHotDog", "take");
        Assert.Equal(new[] { GM.ObjectType.drink4 }, GM.Inst.HotDogFinalOrder);
    }

    [Fact]
    public void BurgerStacksLoafToLoafAndFriesAreScored()
    {
        Play();
        Do("call GM FreeCoins 100");
        Buy("BuyLoaf", "loaf");
        // A single wait of 10.5 s cooks the loaf, the cutlet, the fries and the salad in the sink
        // together.
        Do("look Stove", "take");
        Buy("BuyCutlet", "cutlet");
        Do("look Stove", "take");
        Buy("BuySalad", "salad");
        Do("look Sink", "take");
        Buy("BuyPotato", "potato");
        Do("look Fryer", "take", "look BuyTomato", "take", "look tomato", "cut", "wait 10.5");
        Assert.True(Item("salad(Clone)").isCooked);
        Do("look loaf", "take", "look Burger", "take");
        Do("look cutlet", "take", "look Burger", "take", "look salad", "take", "look Burger", "take");
        Do("look tomato_slice", "take", "look Burger", "take");
        // The first loaf lies in the burger; the new one is the second.
        Buy("BuyLoaf", "loaf 2");
        // With one loaf the burger is still unfinished; the cooked second loaf on top closes it.
        Assert.False(Find("Burger").GetComponent<Gamburger>().isFinished);
        Do("look Stove", "take", "wait 10.5", "look loaf 2", "take", "look Burger", "take");
        Assert.True(Find("Burger").GetComponent<Gamburger>().isFinished);
        // Five layers: loaf, cutlet, salad, tomato slice, loaf.
        Assert.Equal(5, Find("ingraSP").transform.childCount);
        Do("look ready_potato", "take", "look FinishPotato", "take");
        Drink(GM.Inst.BurgerOrder[4]);
        Do("look DrinkServe", "take");
        // The loaves are not listed, so only the fillings, the fries and the drink count as
        // served.
        var served = new[] { GM.ObjectType.cutlet, GM.ObjectType.salad, GM.ObjectType.tomato, GM.ObjectType.ready_potato, GM.Inst.BurgerOrder[4] };
        Assert.Equal(served, GM.Inst.BurgerFinalOrder);
        // Against the donut order only the drink matches: 50 + 10 - 4 * 10.
        Do("call BurgerBtn CheckOrder");
        // The 35 is everything bought in this test.
        Assert.Equal(100 - 35 + 20, Money);
    }

    [Fact]
    public void HotDogCarOrderIsBuiltServedAndTheNextCarComes()
    {
        Play();
        Do("call GM FreeCoins 100", "wait 2");
        // Two seconds into the game the car's window is open, its timer is running and a fresh bun
        // waits under Food.
        Assert.Equal("Open", Find("OrderWindowHotDog").GetComponent<Animator>().currentState);
        Assert.StartsWith("5:5", TextOf("HotdogTimer"));
        Assert.Equal("Food", Find("HotDog(Clone)").transform.parent.name);
        var order = GM.Inst.HotDogOrder.ToList();
        Buy("BuyLongLoaf", "long_Loaf");
        Do("look HotDog", "take");
        // What lies in the bun is older than the next one of its name.
        for (int n = 1; n <= order.Count(i => i == GM.ObjectType.sausage); n++)
        {
            Buy("BuySausage", "sausage " + n);
            Do("look Grill", "take", "wait 10.5", "look sausage " + n, "take", "look HotDog", "take");
        }
        for (int n = 1; n <= order.Count(i => i == GM.ObjectType.onion_circle); n++)
        {
            Do("look BuyOnion", "take", "look onion", "cut", "wait 1", "look onion_ring " + n, "take", "look HotDog", "take");
        }
        // Every order value up to sauce3 is taken as a sauce; its number picks the bottle, which
        // goes back to SauceTray each time so the next can be taken.
        foreach (GM.ObjectType item in order.Where(i => i <= GM.ObjectType.sauce3))
        {
            Do("look Sauce" + (item - GM.ObjectType.sauce1 + 1), "take", "look HotDog", "take", "look SauceTray", "take");
        }
        // The car order ends with its drink.
        Drink(order.Last());
        Do("look DrinkServeHotDog", "take");
        Assert.Equal(order.OrderBy(i => i), GM.Inst.HotDogFinalOrder.OrderBy(i => i));
        int before = Money;
        Do("call HotdogBtn CheckOrder", "wait 1");
        // A full match scores 15 plus 10 for each ordered item, so five items give 65.
        Assert.Equal(before + 15 + 10 * order.Count, Money);
        // Within a second the served hot dog goes, within 3 s more the car has left, and 4 s after
        // that a new car brings a new order and bun.
        Assert.DoesNotContain(EngineHost.SceneObjects, o => o.name == "HotDog(Clone)");
        Do("wait 3");
        Assert.DoesNotContain(EngineHost.SceneObjects, o => o.name == "Car");
        Do("wait 4");
        Assert.Equal("Car(Clone)", UnityEngine.Object.FindObjectOfType<CarController>().name);
        Assert.NotEmpty(GM.Inst.HotDogOrder);
        Assert.Equal("Food", Find("HotDog(Clone)").transform.parent.name);
    }

    [Fact]
    public void HandsPutItemsOnMatchingTraysAndTrashWhatIsHeld()
    {
        Play();
        // The shelf refuses a sauce and the trash refuses it too; it stays in the hand until the
        // sauce tray takes it.
        Do("look Sauce1", "take", "look Shelf", "take");
        Assert.Equal("Sauce1", Held.name);
        Do("look Trash", "trash");
        Assert.Equal("Sauce1", Held.name);
        Do("look SauceTray", "take");
        Assert.Equal("SP", Find("Sauce1").transform.parent.name);
        // Back on the tray it lies over Sauce2, yet `look` reaches it.
        Do("look Sauce1", "take");
        Assert.Equal("Sauce1", Held.name);
        Do("look SauceTray", "take");
        Buy("BuyGlass", "glass");
        // The shelf also refuses a glass but takes dough, and the form returns to its holder when
        // put on the tools tray.
        Do("look Shelf", "take");
        Assert.NotNull(Held);
        Do("look GlassTray", "take");
        Assert.Equal("GlassTray", Item("glass(Clone)").transform.parent.parent.name);
        Buy("BuyDough", "dough");
        Do("look Shelf", "take");
        Assert.Equal("Shelf", Item("dough(Clone)").transform.parent.parent.name);
        Do("look FormM", "take", "look ToolsTray", "take");
        Assert.Equal("formM", Find("FormM").transform.parent.name);
        Do("look dough", "take", "look Trash", "trash", "wait 0.1");
        Assert.Null(Held);
        Assert.DoesNotContain(EngineHost.SceneObjects, o => o.name == "dough(Clone)");
        DonutOnTray(GM.ObjectType.donutS_raw);
        Do("look WorkTray", "take");
        // Taking the work tray carries its whole group in the hand.
        Assert.Equal("Hand", Find("WorkTrayGroup").transform.parent.name);
        // A carried tray leaves objectInHand null: looking at these must not throw.
        Do("look Fryer", "look SauceTray", "look FinishPotato", "look HotDog");
        Do("look Trash", "trash", "wait 0.1");
        // Trashing while carrying the tray empties its SP, sets the group back on WorkTable and
        // turns its collider back on.
        Assert.Equal("WorkTable", Find("WorkTrayGroup").transform.parent.name);
        Assert.Equal(0, Find("WorkTray").transform.Find("SP").childCount);
        Assert.True(Find("WorkTray").GetComponent<Collider>().enabled);
    }

    [Fact]
    public void SoundsFollowStateAndActions()
    {
        // After 61 s in the menu the menu theme sounds again.
        Assert.Contains("[sound] menu_theme", Do("wait 61"));
        Assert.Contains("[sound] click", Do("call MM ClickSound"));
        Assert.Contains("[sound] game_theme", Play());
        // Serving at FinishDonut with nothing on the order tray plays the angry sound.
        Assert.Contains("[sound] angry", Do("look FinishDonut", "take"));
        // Positioned sounds take free pooled sources and follow their emitters; a full pool drops the rest.
        AudioManager audio = AudioManager.Instance;
        Transform emitter = Find("Stove").transform;
        var clip = new AudioClip("sizzle", 1f);
        string played = Do("wait 0.1") + Host.Capture(() =>
        {
            for (int i = 0; i < 4; i++)
            {
                audio.PlaySound(clip, emitter);
            }
        });
        // Four requests give three plays, so three sources were free at that moment.
        Assert.Equal(3, played.Split("[sound] sizzle").Length - 1);
        emitter.position = new Vector3(13f, 0f, 2f);
        Do("wait 0.1");
        // After one frame the source has moved to the emitter's new z.
        Assert.Equal(2f, Find("Source0").transform.position.z);
    }

    [Fact]
    public void LookingAtThingsGlowsAndShowsPrompts()
    {
        Play();
        // Five coins are enough for the dough and the tomato bought below.
        Do("call GM FreeCoins 5", "look Trash");
        Assert.True(Shown("TrashGlow"));
        Do("look Stove");
        // Looking away from the trash turns its glow off.
        Assert.False(Shown("TrashGlow"));
        Do("look BuyDough", "take", "look dough");
        Assert.True(Shown("HandGui"));
        Do("look BuyTomato", "take", "look tomato");
        // A cuttable item shows the knife prompt in place of the hand prompt.
        Assert.True(Shown("KnifeGui"));
        Assert.False(Shown("HandGui"));
        Do("look dough", "take", "look Trash");
        Assert.True(Shown("TrashGui"));
    }
}
