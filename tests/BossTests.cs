using System;
using UnityEngine;
using UnityStub;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests
{
    static Player Arena()
    {
        World.Load(1);
        Engine.Find("EnemySpawner").SetActive(false);
        return Object.FindObjectOfType<Player>();
    }

    static T Boss<T>(Vector3 at, Func<T, T> setup, string animator = "myAnimator") where T : BaseEnemy
    {
        T prefab = Scenes.Enemy<T>(typeof(T).Name, 10, 3f, Scenes.Bullet("BossBullet", "Player", 9f), Scenes.Effect("Hit"));
        prefab.isBoss = true;
        T boss = Object.Instantiate(setup(prefab.Set(animator, prefab.GetComponent<Animator>())), at, Quaternion.identity);
        Engine.Frame();
        return boss;
    }

    static GameObject Enemy(int index) => World.Get<GameObject[]>(World.Find<EnemySpawner>("EnemySpawner"), "enemyPrefab")[index];

    static ParticleSystem Particles => Scenes.Effect("Fx").GetComponent<ParticleSystem>();

    [Fact]
    public void BombBossKeepsItsRangeBandAndSpawnsUncountedBombers()
    {
        Arena().isInvincible = true;
        BombBoss boss = Boss<BombBoss>(new Vector3(0, 0, 20), b => b.Set("explosiveEnemy", Enemy(4)).Set("spawnPoint", b.transform));
        boss.myRB.isKinematic = true;
        Assert.True(boss.myRB.velocity.z < 0f);
        ExplosiveEnemy bomber = Object.FindObjectOfType<ExplosiveEnemy>();
        Assert.True(bomber.isSpawn);
        Engine.Frame();
        bomber.TakeDamage();
        Engine.Frame();
        Assert.True(bomber == null);
        Assert.Equal(0, World.Get<int>(World.Find<EventsManager>("EventsManager"), "enemyCount"));
        boss.transform.position = new Vector3(0, 0, 5);
        Engine.Frame();
        Assert.True(boss.myRB.velocity.z > 0f);
        boss.transform.position = new Vector3(0, 0, 9);
        Engine.Frame();
        Assert.True(boss.myRB.velocity == boss.transform.right * boss.moveSpeed);
        Engine.Run(3f);
        Assert.NotNull(Object.FindObjectOfType<ExplosiveEnemy>());
    }

    [Fact]
    public void RocketBossReadiesInRangeAndChargesIntoThePlayer()
    {
        Player player = Arena();
        RocketBoss boss = Boss<RocketBoss>(new Vector3(0, 0, 20), b => b.Set("range", 6f));
        boss.GetComponent<Collider>().isTrigger = true;
        Assert.True(boss.myRB.velocity.z < 0f);
        boss.transform.position = new Vector3(0, 0, 5);
        Engine.Frame();
        Assert.True(boss.GetComponent<Animator>().GetBool("ReadyLaunch"));
        boss.gameObject.SendMessage("FireRocket");
        Engine.Frame();
        Assert.Equal(-16f, boss.myRB.velocity.z, 3);
        Engine.Run(0.5f);
        Assert.Equal(player.maxHealth - 1, player.health);
    }

    [Fact]
    public void RunnerBossAttacksInRangeAndTheGloveHurts()
    {
        Player player = Arena();
        RunnerBoss boss = Boss<RunnerBoss>(new Vector3(0, 0, 10), b =>
        {
            Scenes.Make("Glove", b.transform).AddComponent<GloveAnmiation>().Set("runnerBoss", b);
            return b;
        }, "animator");
        Engine.Run(4f);
        Assert.True(boss.isAttacking);
        Assert.True(boss.myRB.velocity == Vector3.zero);
        Assert.Contains("ActivateAttack", boss.GetComponent<Animator>().triggers);
        Assert.Equal(player.maxHealth, player.health);
        Engine.Find("Glove").SendMessage("AttackDamage");
        Assert.Equal(player.maxHealth - 1, player.health);
        Assert.False(boss.isAttacking || boss.startedAttack);
    }

    [Fact]
    public void ShieldPiecesTakeHitsIntoTheShieldUntilItTurnsOff()
    {
        Player player = Arena();
        player.isInvincible = true;
        ShieldBoss shield = null;
        Engine.Build(() =>
        {
            GameObject boss = Scenes.Make("ShieldBoss", null, new Vector3(-0.3f, 0, 5));
            shield = boss.AddComponent<ShieldBoss>().Set("maxHealth", 3);
            GameObject piece = Scenes.Make("Piece", boss.transform);
            piece.tag = "Enemy";
            piece.AddComponent<Rigidbody>().isKinematic = true;
            piece.AddComponent<SphereCollider>();
            piece.AddComponent<ShieldIndividuals>().Set("shieldBoss", shield).Set("damageParticle", Scenes.Effect("Hit"));
        });
        Assert.Equal(3, shield.shieldHealth);
        Input.SetButton("Fire1", true);
        Engine.Run(0.6f);
        Assert.Equal(2, shield.shieldHealth);
        Engine.Run(0.6f);
        Assert.False(shield.gameObject.activeSelf);
        shield.gameObject.SetActive(true);
        Assert.Equal(3, shield.shieldHealth);
    }
}
