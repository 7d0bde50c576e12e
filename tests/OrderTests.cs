// Jobs 6, 7, 8 and 11: clients, their donut orders, missing them, buying and serving.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Follows a client from the doors to the order window and checks the five-part order, its icons,
/// timer and help text; then runs out order timers until enough clients are angry to lose, checks
/// the frozen lose screen, restart and return to the menu; then checks what buying refuses and that
/// a matching donut with its drink scores 100 and brings the next order.
/// </summary>
public class OrderTests : GameTest
{
    [Fact]
    public void ClientWalksInThroughDoorsAndOrdersADonut()
    {
        Do("call LoadingManager LoadSceneAsync Game", "wait 1.4");
        // At 1.4 s the doors are open; by 3.1 s they have closed and the order window has opened.
        Assert.Equal("doorsOpen", Find("Doors").GetComponent<Animator>().currentState);
        Do("wait 1.7");
        Assert.Equal("doorsClose", Find("Doors").GetComponent<Animator>().currentState);
        Assert.Equal("Open", Find("OrderWindowBurger").GetComponent<Animator>().currentState);
        var order = GM.Inst.BurgerOrder;
        // The order holds size, filling, topping, grits and drink, each in its own range; four
        // icons show the donut and one the drink.
        Assert.Equal(5, order.Count);
        Assert.InRange(order[0], GM.ObjectType.donutS_raw, GM.ObjectType.donutL_raw);
        Assert.InRange(order[1], GM.ObjectType.pozzy, GM.ObjectType.jam);
        Assert.InRange(order[2], GM.ObjectType.chocolate_top, GM.ObjectType.jam_top);
        Assert.InRange(order[3], GM.ObjectType.cunjut, GM.ObjectType.nuts);
        Assert.Equal(4, Find("ContainerBurger").transform.childCount);
        Assert.Equal(1, Find("ContainerBurgerDrink").transform.childCount);
        Assert.Equal("5:59", TextOf("BurgerTimer"));
        Assert.Equal(GM.Inst.HelpTexts[1], TextOf("HelpText"));
    }

    [Fact]
    public void MissedOrdersAngerClientsUntilTheGameIsLost()
    {
        Play();
        // With the 5 s of Play, 364 s pass, past the order's 5:59, so one client is angry and the
        // timer is blank; 5 s later the next order opens.
        Do("wait 359");
        Assert.Equal("1 / 5", TextOf("AngryClients"));
        Assert.Equal(string.Empty, TextOf("BurgerTimer"));
        Do("wait 5");
        Assert.Equal("Open", Find("OrderWindowBurger").GetComponent<Animator>().currentState);
        string lost = Do("wait 740");
        Assert.Contains("[ad] lose", lost);
        Assert.Contains("[event] Lose Game", lost);
        Assert.Equal("5 / 5", TextOf("AngryClients"));
        // On losing, the counter goes back to 0 while the label keeps 5 / 5, and time scale 0
        // stops the timers.
        Assert.Equal(0, GM.Inst.AngryClient);
        Assert.Equal("Too many angry clients", TextOf("TextReason"));
        Assert.Equal(0f, Time.timeScale);
        string frozen = TextOf("HotdogTimer");
        Do("wait 5");
        Assert.Equal(frozen, TextOf("HotdogTimer"));
        Do("call GM Restart", "wait 1");
        // Restart brings time back and clears the lose panel and the count.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find("LosePanel").activeSelf);
        Assert.Equal("0 / 5", TextOf("AngryClients"));
        Do("call GM Menu", "wait 1");
        Assert.NotNull(Object.FindObjectOfType<MM>());
    }

    [Fact]
    public void BuyerSpawnsRefillsOrDenies()
    {
        Play();
        Do("call GM FreeCoins 20");
        string bought = Do("look BuyPotato", "take");
        Assert.Contains("[sound] apply", bought);
        // The potato cost 5 and lies on the buyer's spawn point; while it lies there another take
        // is denied and costs nothing.
        Assert.Equal(15, Money);
        Assert.Equal(1, Find("BuyPotato").transform.Find("SpawnPoint").childCount);
        Assert.Contains("[sound] denied", Do("take"));
        Assert.Equal(15, Money);
        // The milk jar is full, so buying milk is denied; two draws with the injector empty it,
        // and a refill costs 10 and sets the amount back to 2.
        Assert.Contains("[sound] denied", Do("look BuyMilk", "take"));
        Do("look Injector", "take", "look Milk", "take", "take", "look ToolsTray", "take");
        Assert.Equal(0, Find("Milk").GetComponent<IngraCtrl>().fillAmount);
        Do("look BuyMilk", "take");
        Assert.Equal(2, Find("Milk").GetComponent<IngraCtrl>().fillAmount);
        Assert.Equal(5, Money);
        // With 5 coins left a cutlet cannot be bought and nothing spawns.
        Assert.Contains("[sound] denied", Do("look BuyCutlet", "take"));
        Assert.Equal(5, Money);
        Assert.Equal(0, Find("BuyCutlet").transform.Find("SpawnPoint").childCount);
    }

    [Fact]
    public void ServedDonutMatchingTheOrderScoresHundred()
    {
        Play();
        var order = GM.Inst.BurgerOrder.ToList();
        MakeDonut();
        Do("look " + Name(order[0]), "take", "look OrderTray", "take");
        Drink(order[4]);
        Do("look OrderTray", "take");
        string served = Do("look FinishDonut", "take");
        Assert.Contains("[sound] happy", served);
        Assert.Equal(100, Money);
        Do("wait 0.1");
        var floating = Find("FloatingCanvas(Clone)").GetComponentInChildren<UnityEngine.UI.Text>();
        // The floating score shows the points in green for a good order.
        Assert.Equal("100", floating.text);
        Assert.Equal(Color.green, floating.color);
        Assert.Equal(0, GM.Inst.AngryClient);
        Assert.Equal("Close", Find("OrderWindowBurger").GetComponent<Animator>().currentState);
        Do("wait 5");
        // Within 5 s the order tray is cleared and the next order is open.
        Assert.Empty(Find("OrderTray").GetComponentsInChildren<IngraCtrl>());
        Assert.Equal("Open", Find("OrderWindowBurger").GetComponent<Animator>().currentState);
    }
}
