using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One battle against the AI for all the weapon groups, started as the rank screen's play button starts it,
/// with the game's auto-play on; at its end the AI's animals fall and the game is back at the register screen.</summary>
public class WeaponBattle : IDisposable
{
    public WeaponBattle()
    {
        TestGame.LogIn();
        Player player = new Player(TextWriter.Null);
        player.Run("open UIID_RankMode");
        player.Run("tap UIRoot/UIL_Level0/UI_RankMode/tRight/BT_Play");
        Assert.True(TestGame.Await(() => GameManager.Instance != null && GameManager.Instance.GameState == GameState.WaitingForLeftInput), "no battle against the AI");
        player.Run("tap UIRoot/UIL_Level0/UI_BattleScene/BTN_TuoGuan");
        // No props this battle (the game's own switch, as an extra turn sets it): the shots stay the weapons thrown.
        GameManager.Instance._forceNotInsProp = 1000;
    }

    public void Dispose()
    {
        // The AI's animals fall before the player's shot (as BattleTests fells them); that turn's account ends the battle.
        TestGame.RunUntil(() => GameManager.Instance == null || GameManager.Instance.GameState == GameState.WaitingForLeftInput, 3000);
        if (GameManager.Instance != null)
        {
            foreach (GameObject a in GameManager.Instance._rightAnimalList) a.GetComponent<ATKAndDamage>().TakeDamage(100000f, DamageType.石头, true);
        }
        TestGame.RunUntil(() => GameManager.Instance == null || GameManager.Instance.GameState == GameState.Victory, 3000);
        TestGame.Await(() => TestGame.InMainScene);
        TestGame.ToRegisterScreen();
    }
}

/// <summary>Each weapon's behaviour when its animal throws it: at the AI's turn the AI's animals are of the weapon's
/// animal kind (ObjIndex type, weapon id and the weapon prefab GameManager builds for the kind) and the AI throws through
/// its own attack path at the player's tree (a shot that misses shows nothing: the AI throws again, at most three times; six for the fire).</summary>
public class WeaponTests : IClassFixture<WeaponBattle>
{
    static GameManager Gm
    {
        get { return GameManager.Instance; }
    }

    static IEnumerable<ATKAndDamage> Animals(bool left)
    {
        return (left ? Gm._leftAnimalList : Gm._rightAnimalList).Select(a => a.GetComponent<ATKAndDamage>()).Where(a => a.Hp > 0);
    }

    static float Hp(IEnumerable<ATKAndDamage> pieces)
    {
        return pieces.Sum(a => (float)a.Hp);
    }

    /// <summary>Runs to the AI's next turn, makes the AI's animals of the kind and the player's all of one kind, the
    /// plain stone thrower (living pieces healed, so that no earlier group's damage fells the tree, and none with a buff
    /// left), runs prepare, then the frames to the end of the AI's turn (during runs each frame).</summary>
    static void AIThrows(int aiKind, Action prepare = null, Action during = null)
    {
        Assert.True(TestGame.RunUntil(() => Gm.GameState == GameState.WaitingForRightInput, 3000), "no AI turn: " + Gm.GameState);
        foreach (GameObject a in Gm._leftAnimalList.Concat(Gm._rightAnimalList))
        {
            AnimalATKAndDamage atk = a.GetComponent<AnimalATKAndDamage>();
            int kind = Gm._rightAnimalList.Contains(a) ? aiKind : 10003;
            a.GetComponent<ObjIndex>().typeID = kind;
            atk.WeaponID = TableAnimals.Instance.GetData(kind).weapon_id;
            atk._weapon = Gm.GetWeaponPrefab(kind);
        }
        foreach (ATKAndDamage piece in Gm._leftList.Concat(Gm._rightList).SelectMany(g => g.GetComponentsInChildren<ATKAndDamage>()))
        {
            piece._continueDamageList.Clear();
            piece.RecoverHp(piece.InitialHp);
        }
        if (prepare != null) prepare();
        int turn = Gm.Turns;
        Assert.True(TestGame.RunUntil(() =>
        {
            if (during != null) during();
            return Gm.Turns > turn && Gm.GameState == GameState.WaitingForLeftInput;
        }, 3000), "the AI's turn does not end: " + Gm.GameState);
    }

    /// <summary>Fire: the baby dragon's shot bursts on the first animal it meets and sets it burning; the burn takes HP
    /// at the turns that follow, with no further hit.</summary>
    [Fact]
    public void FireBurnsTheTargetOverTheNextTurns()
    {
        List<ATKAndDamage> burning = new List<ATKAndDamage>();
        float hpAfterHit = 0;
        for (int i = 0; i < 6 && burning.Count == 0; i++) AIThrows(10026, null, () =>
        {
            if (burning.Count == 0 && Gm.GameState == GameState.StoneFlying)
            {
                burning.AddRange(Animals(true).Where(a => Gm.IsObjGetBuff(a.gameObject, BuffType.龙宝宝武器)));
                hpAfterHit = Hp(burning);
            }
        });
        Assert.NotEmpty(burning);
        Assert.True(TestGame.RunUntil(() => Hp(burning) < hpAfterHit, 1000), "no burn damage");
    }

    /// <summary>Ice and sleep: the penguin's ice block freezes the animal it hits, the koala's shot puts it to sleep;
    /// either way it has turns of the buff left and cannot attack.</summary>
    [Fact]
    public void IceAndSleepKeepTheTargetFromAttacking()
    {
        foreach (KeyValuePair<int, BuffType> k in new Dictionary<int, BuffType> { { 10007, BuffType.冰块 }, { 10020, BuffType.睡眠 } })
        {
            ATKAndDamage hit = null;
            for (int i = 0; i < 3 && hit == null; i++)
            {
                AIThrows(k.Key);
                hit = Animals(true).FirstOrDefault(a => Gm.IsObjGetBuff(a.gameObject, k.Value));
            }
            Assert.True(hit != null, "no " + k.Value + " from " + k.Key);
            Assert.True(Gm.GetBuffRest(hit.gameObject, k.Value) > 0);
            Assert.False(Gm.CanAniamlAttack(hit.gameObject));
        }
    }

    /// <summary>Poison: the snake's shot poisons the animal it hits and every living animal of its kind on that side;
    /// the poison, not the shot, takes their HP.</summary>
    [Fact]
    public void PoisonSpreadsToTheTargetsKindAndTakesHp()
    {
        float hp = 0;
        for (int i = 0; i < 3 && !Animals(true).Any(a => Gm.IsObjGetBuff(a.gameObject, BuffType.毒蛇武器)); i++) AIThrows(10021, () => hp = Hp(Animals(true)));
        Assert.All(Gm._leftAnimalList.Where(a => a.GetComponent<ATKAndDamage>().Hp > 0), a => Assert.True(Gm.IsObjGetBuff(a, BuffType.毒蛇武器), a.name + " not poisoned"));
        Assert.True(TestGame.RunUntil(() => Hp(Animals(true)) < hp, 1000), "no poison damage");
    }

    /// <summary>Area: the giraffe's shot blasts every piece around its point of impact, the rat's shot strikes a second
    /// animal of the side it hits: several pieces lose HP in the same frame (a shot may land where it meets only one
    /// piece: the AI throws again, at most ten times).</summary>
    [Fact]
    public void AreaShotsDamageSeveralPiecesAtOnce()
    {
        foreach (int kind in new int[] { 10015, 10008 })
        {
            Dictionary<ATKAndDamage, float> last = null;
            int most = 0;
            for (int i = 0; i < 10 && most < 2; i++) AIThrows(kind, () => last = Gm._leftList.SelectMany(g => g.GetComponentsInChildren<ATKAndDamage>()).Distinct().ToDictionary(a => a, a => (float)a.Hp), () =>
            {
                most = Math.Max(most, last.Count(p => p.Key.Hp < p.Value));
                foreach (ATKAndDamage a in last.Keys.ToList()) last[a] = a.Hp;
            });
            Assert.True(most >= 2, "pieces hit at once by " + kind + ": " + most);
        }
    }

    /// <summary>Homing: the lion's shot locks on the animal its thrower aims at (a shot aimed at a board or rope
    /// locks nothing: the AI throws again, at most three times) and steers to it: the first animal it hits is the
    /// locked one or one standing before it on its line.</summary>
    [Fact]
    public void LionShotHomesOnTheLockedAnimal()
    {
        Transform locked = null;
        Dictionary<ATKAndDamage, float> last = null;
        ATKAndDamage hit = null;
        for (int i = 0; i < 3 && locked == null; i++) AIThrows(10019, () =>
        {
            last = Animals(true).ToDictionary(a => a, a => (float)a.Hp);
            hit = null;
        }, () =>
        {
            ShiZiWeapon shot = Gm.CurrentWeapon == null ? null : Gm.CurrentWeapon.GetComponent<ShiZiWeapon>();
            if (locked == null && shot != null && shot.lastAttacker != null) locked = shot.lastAttacker.transform;
            if (hit == null) hit = last.Keys.FirstOrDefault(a => a.Hp < last[a]);
        });
        Assert.True(locked != null && Gm._leftAnimalList.Contains(locked.parent.gameObject), "no lock on the player's animals");
        Assert.True(hit != null && Mathf.Abs(hit.GetBodyTrans().position.y - locked.position.y) < 1f, "the shot does not reach the locked animal's line");
    }

    /// <summary>Meteor shower: a shot that meets the meteor-shower prop gives way to six meteors falling on the other
    /// side's tree; they hit several of its pieces.</summary>
    [Fact]
    public void MeteorShowerPropHitsSeveralPieces()
    {
        Dictionary<ATKAndDamage, float> hp = null;
        GameObject prop = null;
        int propID = (int)TableProps.Instance.GetMap().First(p => p.Value.type == (int)PropType.流星火雨).Key;
        AIThrows(10003, () => hp = Gm._leftList.SelectMany(g => g.GetComponentsInChildren<ATKAndDamage>()).Distinct().ToDictionary(a => a, a => (float)a.Hp), () =>
        {
            if (prop == null && Gm.GameState == GameState.StoneFlying && Gm.CurrentWeapon != null) prop = Gm.InstantiateProp(propID, false);
            if (prop != null && Gm.CurrentWeapon != null && Gm.CurrentWeapon.GetComponent<Stone>() != null) prop.transform.position = Gm.CurrentWeapon.transform.position;
        });
        Assert.True(hp.Count(p => p.Key.Hp < p.Value) >= 2, "pieces hit by the meteors: " + hp.Count(p => p.Key.Hp < p.Value));
    }

    /// <summary>Multi-copy: the panda's shot is followed by copies of itself, several in the air at once.</summary>
    [Fact]
    public void PandaThrowsSeveralCopies()
    {
        int most = 0;
        AIThrows(10023, null, () => most = Math.Max(most, UnityEngine.Object.FindObjectsOfType<XiongMaoWeapon>().Length));
        Assert.True(most >= 3, "copies in the air: " + most);
    }

    /// <summary>Rebound: the flamingo's shot hits, turns back to the weakest animal of its own side, and its second hit
    /// heals an animal of that side (a shot that misses does not turn back: the AI throws again, at most three times).</summary>
    [Fact]
    public void FlamingoShotReboundsAndHealsItsSide()
    {
        Dictionary<ATKAndDamage, float> least = new Dictionary<ATKAndDamage, float>();
        for (int i = 0; i < 3 && !least.Any(p => p.Key.Hp > p.Value); i++) AIThrows(10099, () =>
        {
            least.Clear();
            foreach (ATKAndDamage a in Animals(false)) a.TakeDamage(50f, DamageType.石头, true);
        }, () =>
        {
            foreach (ATKAndDamage a in Animals(false)) least[a] = least.ContainsKey(a) ? Math.Min(least[a], a.Hp) : a.Hp;
        });
        Assert.True(least.Any(p => p.Key.Hp > p.Value), "no heal from the rebound");
    }
}
