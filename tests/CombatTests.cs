using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    static Player Player => global::Player.Instance;
    static Vector3 At => Player.transform.position;
    static Momie Momie => Object.FindObjectOfType<Momie>();
    static float MomieHp => (float)typeof(Momie).GetField("Hp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Momie);
    static string Shown(string name) => Play.Find<Text>(name).text;
    static (float, float, float) Rgb(Color c) => (c.r, c.g, c.b);
    static Text[] Texts => Object.FindObjectsOfType<CombatText>().Select(t => t.GetComponent<Text>()).ToArray();

    static void Level(float x = -10)
    {
        Play.Level(x);
        Play.Frames(2);
    }

    [Fact]
    public void ASecondJumpInTheAirLiftsAgainButNotAThird()
    {
        Level();
        Play.Press(KeyCode.UpArrow);
        Play.Frames(40);
        Assert.True(Player.PlayerRigidBody.velocity.y < 0);
        Play.Press(KeyCode.UpArrow);
        Assert.True(Player.PlayerRigidBody.velocity.y > 0);
        Play.Frames(40);
        Play.Press(KeyCode.UpArrow);
        Assert.True(Player.PlayerRigidBody.velocity.y < 0);
    }

    [Fact]
    public void AnAttackHitsTheMomieInReachWithAFloatingText()
    {
        Level(1.4f);
        Play.Press(KeyCode.D);
        Play.Frames(5, KeyCode.RightArrow);
        Assert.True(Player.AttackRange.enabled);
        Assert.Equal(1.4f, At.x, 0.01f);
        Play.Frames(1, KeyCode.RightArrow);
        Assert.Equal(12.332f, MomieHp, 0.001f); // 20 - (9 - 2 / 2), and a first regeneration
        var text = Assert.Single(Texts);
        Assert.Equal("009", text.text);
        float y = text.transform.position.y;
        Play.Frames(20, KeyCode.RightArrow);
        Assert.False(Player.AttackRange.enabled);
        Assert.True(text.transform.position.y > y);
        Assert.True(text.color.a < 1);
        Assert.True(At.x > 1.45f);
        Play.Frames(40);
        Assert.Empty(Texts);
    }

    [Fact]
    public void LeavingHidingMakesTheNextHitCritical()
    {
        Level(1.4f);
        Play.Press(KeyCode.A);
        Play.Press(KeyCode.D);
        Play.Frames(10);
        Assert.Equal(3.332f, MomieHp, 0.001f);
        var text = Assert.Single(Texts);
        Assert.Equal("018", text.text);
        Assert.Equal(Rgb(Color.yellow), Rgb(text.color));
    }

    [Fact]
    public void HidingMakesThePlayerTranslucentSlowAndUnseen()
    {
        Level(0.3f);
        Assert.NotNull(Momie.Target);
        Play.Press(KeyCode.A);
        Assert.Equal(0.3f, Player.PlayerSprite.color.a);
        Assert.Null(Momie.Target);
        Assert.Equal("48 / 50", Shown("ValueMana"));
        Play.Frames(50, KeyCode.LeftArrow);
        Assert.Equal(0.3f - 50 * 0.02f * 2.05f, At.x, 0.05f);
        Play.Press(KeyCode.A);
        Assert.True(Player.Hidding);
        Play.Frames(50);
        Play.Press(KeyCode.A);
        Assert.False(Player.Hidding);
        Assert.Equal(1, Player.PlayerSprite.color.a);
    }

    [Fact]
    public void HidingEndsOnJumpAndWhenManaRunsShort()
    {
        Level();
        Play.Press(KeyCode.A);
        Play.Frames(110);
        Play.Press(KeyCode.UpArrow);
        Assert.False(Player.Hidding);
        Play.Frames(700);
        Play.Press(KeyCode.A);
        Assert.True(Player.Hidding);
        for (int i = 0; i < 4000 && Player.Hidding; i++) Play.Frames(1);
        Assert.Equal("0 / 50", Shown("ValueMana"));
        Assert.True(Play.Find<Image>("SandAttackDisable").enabled);
    }

    [Fact]
    public void TheSandAttackBlindsTheMomieItTouches()
    {
        Level(-1);
        Play.Frames(5, KeyCode.RightArrow);
        Play.Frames(1, KeyCode.RightArrow, KeyCode.E);
        Play.Frames(2);
        Assert.True(Player.PlayerRigidBody.isKinematic);
        Assert.Equal(0, Player.PlayerRigidBody.velocity.x);
        Play.Frames(10);
        var sand = GameObject.Find("SandAttack(Clone)").transform;
        float x = sand.position.x;
        Play.Frames(5);
        Assert.True(sand.position.x > x);
        Assert.Equal("42 / 50", Shown("ValueMana"));
        Play.Frames(30);
        Assert.Null(GameObject.Find("SandAttack(Clone)"));
        Assert.Equal(Color.black, Momie.GetComponent<SpriteRenderer>().color);
        Player.Dodamage(8);
        Player.transform.position = Momie.transform.position;
        Play.Frames(30);
        Assert.Equal("44 / 50", Shown("ValueHp")); // a blinded momie's blow does nothing
        Assert.True(Play.Find<Image>("SandAttackContent").fillAmount > 0.3f);
        Play.Frames(150);
        Assert.Equal(Color.white, Momie.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void TheBackslideMovesOneUnitBack()
    {
        Level();
        Play.Press(KeyCode.Z);
        Play.Frames(20);
        Assert.Equal(-11, At.x, 0.01f);
        Assert.Equal("46 / 50", Shown("ValueMana"));
        Assert.True(Play.Find<Image>("BackSlideContent").fillAmount > 0.3f);
    }

    [Fact]
    public void TheHudShowsHpManaAndCooldowns()
    {
        Level();
        Assert.Equal("50 / 50", Shown("ValueHp"));
        Play.Press(KeyCode.Z);
        Play.Frames(20);
        Assert.Equal("46 / 50", Shown("ValueMana"));
        Play.Frames(200);
        Assert.Equal("47 / 50", Shown("ValueMana"));
        Play.Frames(300);
        Assert.True(Play.Find<Image>("BackSlideContent").fillAmount < 0.05f);
        Assert.False(Play.Find<Image>("BackSlideDisable").enabled);
    }

    [Fact]
    public void AMomieChasesAndHitsThePlayerUntilTheLevelRestarts()
    {
        Level(0.3f);
        Play.Frames(60);
        Assert.Equal("44 / 50", Shown("ValueHp"));
        var text = Assert.Single(Texts);
        Assert.Equal("008", text.text);
        Assert.Equal(Rgb(Color.red), Rgb(text.color));
        Play.Frames(800);
        Assert.Equal(-10, At.x, 0.01f);
        Assert.Equal("50 / 50", Shown("ValueHp"));
    }

    [Fact]
    public void AMomieKeepsChasingWhenThePlayerLeavesAnotherMomiesSight()
    {
        Level(3);
        var momies = Object.FindObjectsOfType<Momie>();
        momies[1].transform.position = new Vector3(4, -2, 0);
        Play.Frames(30, KeyCode.LeftArrow);
        Assert.Null(momies[1].Target);
        Assert.NotNull(momies[0].Target);
    }

    [Theory]
    [InlineData(5.05f)] // walks into the edge
    [InlineData(5.3f)] // its sight already stands over the edge
    public void AMomieTurnsBackAtAnEdge(float x)
    {
        Level();
        Momie.transform.position = new Vector3(x, -2, 0);
        Momie.sideToMove = 1;
        Play.Frames(100);
        Assert.Equal(-1, Momie.sideToMove);
        Assert.True(Momie.transform.position.x < x - 0.1f);
    }

    [Fact]
    public void AMomieShowsItsHpBarRegeneratesAndDiesDroppingAHeal()
    {
        Level(1.4f);
        Assert.False(Play.Find<Image>("MomieHp").enabled);
        Play.Press(KeyCode.D);
        Play.Frames(20);
        Assert.True(Play.Find<Image>("MomieHp").enabled);
        float hp = MomieHp;
        Play.Frames(50);
        Assert.True(MomieHp > hp);
        var momie = Momie;
        for (int i = 0; i < 200 && momie; i++)
            if (i % 30 == 0) Play.Frames(1, KeyCode.D); else Play.Frames(1);
        Assert.False(momie);
        Assert.Single(Object.FindObjectsOfType<heal>());
    }

    [Fact]
    public void AHealPickupHealsOnTouchOrVanishes()
    {
        Level();
        Player.Dodamage(8);
        Object.Instantiate(Momie.HealEffect, At, Quaternion.identity);
        Object.Instantiate(Momie.HealEffect, new Vector3(-5, -2, 0), Quaternion.identity);
        Play.Frames(2);
        Assert.Equal("49 / 50", Shown("ValueHp"));
        Assert.Equal(Rgb(Color.green), Rgb(Texts.Last().color));
        Assert.Single(Object.FindObjectsOfType<heal>());
        Play.Frames(500);
        Assert.Empty(Object.FindObjectsOfType<heal>());
    }
}
