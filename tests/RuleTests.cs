// The rules the jobs rest on: order scoring, full places and cooking.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the rules the jobs depend on: how CheckOrder scores matches, extras and missing items and
/// when it angers a client, that a donut order served with nothing scores zero in red and resets
/// the help stage, that the stove and grill refuse items once full, that the hot dog refuses an
/// item once it holds two sausages, and that a cutlet left on the stove burns.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void CheckOrderScoresExtrasMissingAndMatchesWithoutCarryingMistakes()
    {
        Play();
        var order = GM.Inst.BurgerOrder;
        // The served list is the order itself plus two extras, filled directly without cooking
        // anything.
        GM.Inst.BurgerFinalOrder.AddRange(order.Concat(new[] { GM.ObjectType.cutlet, GM.ObjectType.salad }));
        Do("call BurgerBtn CheckOrder", "wait 5");
        // Two extras cost 10 each and five matches add 10 each: 50 - 20 + 50 = 80.
        Assert.Equal(50 - 2 * 10 + 5 * 10, Money);
        int angry = GM.Inst.AngryClient;
        // Nothing served: each missing item costs 10 and five mistakes always anger.
        Do("call BurgerBtn CheckOrder", "wait 5");
        Assert.Equal(80, Money);
        Assert.Equal(angry + 1, GM.Inst.AngryClient);
        // A perfect order after a bad one angers nobody.
        GM.Inst.BurgerFinalOrder.AddRange(order);
        Do("call BurgerBtn CheckOrder");
        // A perfect order scores 50 + 5 * 10 = 100, giving 180.
        Assert.Equal(180, Money);
        Assert.Equal(angry + 1, GM.Inst.AngryClient);
    }

    [Fact]
    public void DonutOrderWithoutDonutOrDrinkScoresZeroInRed()
    {
        Play();
        string served = Do("look FinishDonut", "take", "wait 0.1");
        // The message is printed as output, the client is angered and the help stage goes back to
        // 0.
        Assert.Contains("Нет пончика!", served);
        Assert.Equal(0, Money);
        Assert.Equal(1, GM.Inst.AngryClient);
        var floating = Find("FloatingCanvas(Clone)").GetComponentInChildren<UnityEngine.UI.Text>();
        Assert.Equal("0", floating.text);
        Assert.Equal(Color.red, floating.color);
        Assert.Equal(0, GM.Inst.currentStage);
    }

    [Fact]
    public void FullPlacesRefuseMoreAndCookingBurns()
    {
        Play();
        Do("call GM FreeCoins 100");
        Buy("BuyCutlet", "cutlet");
        Do("look Stove", "take");
        Buy("BuyCutlet", "cutlet 2");
        Do("look Stove", "take");
        // The stove holds one cutlet, so the second stays in the hand and no hand prompt shows.
        Assert.Equal("cutlet(Clone)", Held.name);
        Assert.False(Shown("HandGui"));
        Do("look Trash", "trash");
        for (int n = 1; n <= 3; n++)
        {
            Buy("BuySausage", "sausage " + n);
            Do("look Grill", "take");
        }
        // The grill holds two sausages; the third stays in the hand.
        Assert.Equal("sausage(Clone)", Held.name);
        Do("look Trash", "trash", "wait 10.5");
        Buy("BuyLongLoaf", "long_Loaf");
        Do("look HotDog", "take");
        Do("look sausage 1", "take", "look HotDog", "take", "look sausage 2", "take", "look HotDog", "take");
        Buy("BuySausage", "sausage 3");
        Do("look Grill", "take", "wait 10.5", "look sausage 3", "take", "look HotDog", "take");
        // The hot dog already holds two sausages, so the third is refused and stays in the hand.
        Assert.Equal("sausage(Clone)", Held.name);
        Do("wait 10");
        // The first cutlet has been on the stove for over 30 s by now, and burning also swaps its
        // mesh.
        Assert.True(Item("cutlet(Clone)").isBurnt);
        Assert.Equal("cutlet_burnt", Item("cutlet(Clone)").GetComponent<MeshFilter>().mesh.name);
    }
}
