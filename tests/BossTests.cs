/*
 * Drives each boss through its states and checks its movement, attacks, minions, damage rules and
 * what happens when it dies. Arena loads level 1 with the enemy spawner switched off, and Boss
 * builds a boss prefab, lets each test fill its private fields through Set, clones it and runs one
 * frame. Tests then advance time with Engine.Frame and Engine.Run, force states and read private
 * fields through Set and World.Get, and fire animation events by name with SendMessage.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests
{
    /// <summary>
    /// Every test calls this first; with the spawner inactive, the only enemies are the boss, what
    /// the test itself makes and what the boss summons.
    /// </summary>
    static Player Arena()
    {
        World.Load(1);
        Engine.Find("EnemySpawner").SetActive(false);
        return Object.FindObjectOfType<Player>();
    }

    /// <summary>
    /// Builds a boss of type T named after the type, with a bullet prefab whose target is "Player"
    /// and a hit effect; setup gets the prefab and returns what is to be cloned, and animator names
    /// the field that should hold the prefab's Animator.
    /// </summary>
    static T Boss<T>(Vector3 at, Func<T, T> setup, string animator = "myAnimator") where T : BaseEnemy
    {
        T prefab = Scenes.Enemy<T>(typeof(T).Name, 10, 3f, Scenes.Bullet("BossBullet", "Player", 9f), Scenes.Effect("Hit"));
        prefab.isBoss = true;
        // Null skips this wiring, as the crown boss does; the runner boss keeps its Animator in a
        // field named animator instead of myAnimator.
        if (animator != null) prefab.Set(animator, prefab.GetComponent<Animator>());
        // The clone is placed at the given point with no rotation, so its right and forward are
        // world x and z until a test turns it.
        T boss = Object.Instantiate(setup(prefab), at, Quaternion.identity);
        // One frame lets the new boss act once, so callers can assert its first velocity or state
        // straight away.
        Engine.Frame();
        return boss;
    }

    /// <summary>
    /// Reads the level spawner's private enemyPrefab array; index 4 serves as the bomb boss's
    /// explosive minion, and index 0 as a summon and as dragon terrain.
    /// </summary>
    static GameObject Enemy(int index) => World.Get<GameObject[]>(World.Find<EnemySpawner>("EnemySpawner"), "enemyPrefab")[index];

    /// <summary>
    /// Each read makes a new Fx effect and returns its ParticleSystem, so a boss given it twice
    /// holds two separate systems.
    /// </summary>
    static ParticleSystem Particles => Scenes.Effect("Fx").GetComponent<ParticleSystem>();

    [Fact]
    public void BombBossKeepsItsRangeBandAndSpawnsUncountedBombers()
    {
        // The player is made invincible so the boss's fire cannot end or alter the run; this test
        // checks movement and spawning only.
        Arena().isInvincible = true;
        BombBoss boss = Boss<BombBoss>(new Vector3(0, 0, 20), b => b.Set("explosiveEnemy", Enemy(4)).Set("spawnPoint", b.transform));
        // Made kinematic after the first frame, the body is skipped by the physics step, so
        // positions the test writes stay put while its velocity is still set and read.
        boss.myRB.isKinematic = true;
        // Placed at z 20, the boss is closing in with negative z velocity.
        Assert.True(boss.myRB.velocity.z < 0f);
        ExplosiveEnemy bomber = Object.FindObjectOfType<ExplosiveEnemy>();
        // The first frame has already spawned a bomber from the explosiveEnemy prefab, and it is
        // flagged as a spawn.
        Assert.True(bomber.isSpawn);
        Engine.Frame();
        bomber.TakeDamage();
        Engine.Frame();
        // The overloaded == makes a destroyed object equal null, so the kill took effect by the
        // end of the frame, and killing a spawned minion leaves enemyCount at 0.
        Assert.True(bomber == null);
        Assert.Equal(0, World.Get<int>(World.Find<EventsManager>("EventsManager"), "enemyCount"));
        // At z 5 the boss backs away: positive z velocity at exactly moveSpeed, compared to three
        // decimal places.
        boss.transform.position = new Vector3(0, 0, 5);
        Engine.Frame();
        Assert.True(boss.myRB.velocity.z > 0f);
        Assert.Equal(boss.moveSpeed, boss.myRB.velocity.magnitude, 3);
        // At z 9, where it neither closed in as at 20 nor backed off as at 5, it strafes along its
        // own right at moveSpeed.
        boss.transform.position = new Vector3(0, 0, 9);
        Engine.Frame();
        Assert.True(boss.myRB.velocity == boss.transform.right * boss.moveSpeed);
        // Three seconds later a bomber exists again, since the first one was killed.
        Engine.Run(3f);
        Assert.NotNull(Object.FindObjectOfType<ExplosiveEnemy>());
    }

    [Fact]
    public void RocketBossReadiesInRangeAndChargesIntoThePlayer()
    {
        Player player = Arena();
        // range is set to 6 so the move to z 5 below falls inside it and sets the ReadyLaunch
        // bool.
        RocketBoss boss = Boss<RocketBoss>(new Vector3(0, 0, 20), b => b.Set("range", 6f));
        // A trigger collider makes the boss's contact with the player arrive as OnTriggerEnter
        // rather than OnCollisionEnter.
        boss.GetComponent<Collider>().isTrigger = true;
        Assert.True(boss.myRB.velocity.z < 0f);
        boss.transform.position = new Vector3(0, 0, 5);
        Engine.Frame();
        Assert.True(boss.GetComponent<Animator>().GetBool("ReadyLaunch"));
        // SendMessage calls FireRocket on every behaviour of the boss, as an animation event
        // would; the next frame shows a charge at z velocity -16.
        boss.gameObject.SendMessage("FireRocket");
        Engine.Frame();
        Assert.Equal(-16f, boss.myRB.velocity.z, 3);
        // Half a second of charging is enough for the boss to hit the player once, costing exactly
        // one health.
        Engine.Run(0.5f);
        Assert.Equal(player.maxHealth - 1, player.health);
    }

    [Fact]
    public void RunnerBossAttacksInRangeAndTheGloveHurts()
    {
        Player player = Arena();
        // A child Glove carries GloveAnmiation linked back to the boss; the runner's Animator goes
        // in the field named animator.
        RunnerBoss boss = Boss<RunnerBoss>(new Vector3(0, 0, 10), b =>
        {
            Scenes.Make("Glove", b.transform).AddComponent<GloveAnmiation>().Set("runnerBoss", b);
            return b;
        }, "animator");
        // After four seconds from z 10 the boss is attacking: it stands still, has set the
        // ActivateAttack trigger and has not yet hurt the player.
        Engine.Run(4f);
        Assert.True(boss.isAttacking);
        Assert.True(boss.myRB.velocity == Vector3.zero);
        Assert.Contains("ActivateAttack", boss.GetComponent<Animator>().triggers);
        Assert.Equal(player.maxHealth, player.health);
        // Damage lands only through the glove's AttackDamage event, which also ends the attack,
        // clearing both isAttacking and startedAttack.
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
        // The shield piece is a child tagged Enemy with a kinematic body, so it stays where it is
        // placed, and a sphere collider to be hit.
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
        // shieldHealth starts at the maxHealth of 3 set on the boss.
        Assert.Equal(3, shield.shieldHealth);
        // Holding Fire1 makes the player shoot; hits on the piece come off the shield boss's
        // shieldHealth.
        Input.SetButton("Fire1", true);
        Engine.Run(0.6f);
        Assert.Equal(2, shield.shieldHealth);
        Engine.Run(0.6f);
        // With its shieldHealth spent the shield boss turns its own object off; turning it on
        // again refills shieldHealth to 3.
        Assert.False(shield.gameObject.activeSelf);
        shield.gameObject.SetActive(true);
        Assert.Equal(3, shield.shieldHealth);
    }

    [Fact]
    public void CrownBossShootsSummonsExplodesShieldsAndHandsOverAtZero()
    {
        Player player = Arena();
        // The shield and the next boss start inactive, so the asserts below can see the crown boss
        // turn them on.
        GameObject shield = Scenes.Make("CrownShield", null, default, false), next = Scenes.Make("NextBoss", null, default, false);
        // The Blast prefab gets Explosions, so the explosions the crown places can be counted
        // below.
        GameObject blast = Engine.Prefab("Blast");
        blast.AddComponent<Explosions>();
        // Among the fields: health 10, guns on a child, one spawner at the boss itself,
        // summonsToEnd 2 with summonCD 0.5, explosionNumber 2 with explosionCD 0.5, shieldCD 5 and
        // shootDuration 30, longer than any stretch the test spends shooting.
        CrownBoss crown = Boss<CrownBoss>(new Vector3(0, 0, 10), c => c.Set("health", 10).Set("playerPos", player.transform)
            .Set("guns", Scenes.Make("Guns", c.transform)).Set("spawners", new[] { c.transform }).Set("enemiesToSummon", new[] { Enemy(0) })
            .Set("summonsToEnd", 2).Set("summonCD", 0.5f).Set("explosionPrefab", blast).Set("explosionNumber", 2).Set("explosionCD", 0.5f)
            .Set("shield", shield).Set("shieldCD", 5f).Set("defeatParticles", Particles).Set("transitionParticles", Particles)
            .Set("nextBoss", next).Set("shootDuration", 30f), null);
        // After 1.6 s there is a bullet aimed at the player, and the gun child has turned to a yaw
        // of 24 degrees, compared to whole degrees.
        Engine.Run(1.6f);
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.target == "Player");
        Assert.Equal(24f, Engine.Find("Guns").transform.eulerAngles.y, 0);

        // With the summon state forced, 1.1 s later there are the crown plus two summoned enemies,
        // all flagged as spawns, and stateTimer has been reset to between 0 and 0.2 s.
        crown.Set("currentState", CrownState.Summon);
        Engine.Run(1.1f);
        Assert.Equal(3, Object.FindObjectsOfType<BaseEnemy>().Length);
        Assert.All(Object.FindObjectsOfType<BaseEnemy>(), e => Assert.True(e == crown || e.isSpawn));
        Assert.InRange(World.Get<float>(crown, "stateTimer"), 0f, 0.2f);
        // Forcing the explosion state gives six Explosions objects within 1.1 s, after which the
        // crown is back in Shooting.
        crown.Set("currentState", CrownState.Explosion);
        Engine.Run(1.1f);
        Assert.Equal(6, Object.FindObjectsOfType<Explosions>().Length);
        Assert.Equal(CrownState.Shooting, World.Get<CrownState>(crown, "currentState"));
        // Invincibility covers the next 2.5 s, so nothing in that span lowers the player's health
        // before the later checks.
        player.isInvincible = true;
        Engine.Run(2.5f);
        player.isInvincible = false;

        // Health 5 of 10 leaves the shield off; at 4 it comes on, and after the test turns it off
        // it is back once the 5 s shieldCD has passed.
        crown.health = 5;
        Engine.Frame();
        Assert.False(shield.activeSelf);
        crown.health = 4;
        Engine.Frame();
        Assert.True(shield.activeSelf);
        shield.SetActive(false);
        Engine.Run(5.1f);
        Assert.True(shield.activeSelf);

        // The player is hurt first so the later full-health assert shows the hand-over heals; the
        // killing blow from health 1 at once takes the player's control and makes the player
        // invincible.
        player.TakeDamage();
        crown.health = 1;
        crown.TakeDamage();
        Assert.True(player.loseControl && player.isInvincible);
        Engine.Frame();
        // One frame later the crown is the only BaseEnemy left, so its summons are gone.
        Assert.Single(Object.FindObjectsOfType<BaseEnemy>());
        Engine.Run(2.1f);
        // After 2.1 s the next boss is on, the crown destroyed, control and vulnerability
        // restored, health full and the background clip is music5.
        Assert.True(next.activeSelf && crown == null);
        Assert.False(player.loseControl || player.isInvincible);
        Assert.Equal(player.maxHealth, player.health);
        Assert.Equal("music5", AudioController.instance.bgAudioSource.clip.name);
    }

    [Fact]
    public void MageBossLevitatesWalksCastsTeleportsAtHalfAndHandsOverAtZero()
    {
        Player player = Arena();
        // Tornado is a prefab with a trigger collider and a TornadoBoss aimed at the player, with
        // delay 0.3 and bulletSpeed 15.
        GameObject next = Scenes.Make("NextBoss", null, default, false), tornado = Engine.Prefab("Tornado");
        tornado.AddComponent<SphereCollider>().isTrigger = true;
        tornado.AddComponent<TornadoBoss>().Set("target", "Player").Set("delay", 0.3f).Set("bulletSpeed", 15f);
        // Two movement points, five units to either side at z 10, level with the mage.
        Transform[] points = { Scenes.Make("P1", null, new Vector3(5, 0, 10)).transform, Scenes.Make("P2", null, new Vector3(-5, 0, 10)).transform };
        // Among the fields, the main camera is put in boss mode, and three tornado spawners sit at
        // the mage's own origin.
        MageBoss mage = Boss<MageBoss>(new Vector3(0, 0, 10), m => m.Set("movementPoints", points).Set("meteorPrefab", Scenes.Effect("Meteor"))
            .Set("mainCamera", World.Find<CameraMovement>("MainCamera").Set("isBossCamera", true)).Set("tornadoPrefab", tornado).Set("nextBoss", next)
            .Set("tornadoSpawners", new[] { 1, 2, 3 }.Select(i => Scenes.Make("Spawner", m.transform, Vector3.zero).transform).ToArray())
            .Set("defeatParticles", Particles).Set("transitionParticles", Particles).Set("shootingDuration", 30f));
        Transform point = World.Get<Transform>(mage, "currentPoint");
        // The first frame has picked a current point and set the velocity straight toward it at
        // moveSpeed.
        Assert.True(mage.myRB.velocity == (point.position - mage.transform.position).normalized * mage.moveSpeed);
        Engine.Run(1.6f);
        // After 1.6 s the mage has left y 0 and has fired at the player.
        Assert.NotEqual(0f, mage.transform.position.y);
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.target == "Player");

        // Forcing the meteor state with meteorTimer 2 drops a meteor in the next frame, within one
        // unit of x 0.
        mage.Set("currentState", MageState.Meteor).Set("stateTimer", 0f).Set("meteorTimer", 2f);
        Engine.Frame();
        Assert.InRange(Engine.Find("Meteor(Clone)").transform.position.x, -1f, 1f);
        // Facing yaw 180, the forced tornado state makes exactly one tornado whose direction is
        // the mage's forward, world -z.
        mage.Set("currentState", MageState.Tornado).Set("stateTimer", 0f);
        mage.transform.rotation = Quaternion.Euler(0, 180, 0);
        Engine.Frame();
        TornadoBoss spun = Assert.Single(Object.FindObjectsOfType<TornadoBoss>());
        Assert.True(spun.direction == Vector3.forward * -1f);
        // Within 1.5 s the tornado reaches the player for one damage.
        Engine.Run(1.5f);
        Assert.Equal(player.maxHealth - 1, player.health);

        // Teleporting starts at health 5 but not at 6.
        mage.health = 6;
        Engine.Frame();
        Assert.False(World.Get<bool>(mage, "isTeleporting"));
        mage.health = 5;
        Engine.Frame();
        Assert.True(World.Get<bool>(mage, "isTeleporting"));

        // The killing blow from 1 hands over within 2.1 s: the next boss active, the mage
        // destroyed, the player's x clamp -24 to 6, camera offset 25 and full health.
        mage.health = 1;
        mage.TakeDamage();
        Engine.Run(2.1f);
        Assert.True(next.activeSelf && mage == null);
        Assert.Equal((-24f, 6f, 25f), (player.xMinClamp, player.xMaxClamp, World.Find<CameraMovement>("MainCamera").cameraOffset));
        Assert.Equal(player.maxHealth, player.health);
    }

    [Fact]
    public void DragonBossSweepsBreathesSmashesAndIsInvulnerableUntilItsCrystalsAreGone()
    {
        Player player = Arena();
        // The win canvas starts off so its activation can be seen at the end.
        GameObject win = Scenes.Make("DragonWin", null, default, false);
        DragonCrystal[] crystals = new DragonCrystal[2];
        // Two inactive crystals at x 10 and 13, tagged Enemy with one health each, are handed to
        // the dragon as its crystalPrefabs.
        Engine.Build(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                GameObject crystal = Scenes.Make("Crystal", null, new Vector3(10 + i * 3, 0, 10), false);
                crystal.tag = "Enemy";
                crystals[i] = crystal.AddComponent<DragonCrystal>();
                crystals[i].health = 1;
            }
        });
        DragonBoss dragon = Boss<DragonBoss>(new Vector3(0, 0, 6), d =>
        {
            // The breath area is an inactive child at local z -5, so world z 1 for a dragon at z
            // 6, a trigger sphere of radius 3 with a BreathCollider.
            GameObject area = Scenes.Make("Breath", d.transform, new Vector3(0, 0, -5), false);
            area.AddComponent<SphereCollider>().Set("isTrigger", true).Set("radius", 3f);
            area.AddComponent<BreathCollider>();
            // The gun child turns at rotateSpeed 90, and winDelay 1 is why the end waits 1.1 s.
            return d.Set("gun", Scenes.Make("DragonGun", d.transform)).Set("rotateSpeed", 90f).Set("triggerArea", area)
                .Set("breathAttack", Particles).Set("terrainPrefab", Enemy(0)).Set("terrainNum", 2).Set("crystalPrefabs", crystals.Select(c => c.gameObject).ToArray())
                .Set("defeatParticles", Scenes.Effect("Fx")).Set("winDelay", 1f).Set("winCanvas", win).Set("currentStateDuration", 30f);
        });
        // Tracks the gun's extreme yaw over 100 frames; DeltaAngle turns eulerAngles.y, which runs
        // 0 to 360, into a signed angle, so 319 reads as -41; both start at 0 and only widen.
        float low = 0, high = 0;
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame();
            float angle = Mathf.DeltaAngle(0f, Engine.Find("DragonGun").transform.eulerAngles.y);
            low = Math.Min(low, angle);
            high = Math.Max(high, angle);
        }
        // Both ends land between 40 and 42 degrees, so the sweep is symmetric about the start.
        Assert.InRange(high, 40f, 42f);
        Assert.InRange(low, -42f, -40f);

        // Forcing the breath state sets the BreathFire trigger; the two events then start the fire
        // and switch on the trigger area.
        dragon.Set("currentState", DragonState.Breath);
        Engine.Frame();
        Assert.Contains("BreathFire", dragon.GetComponent<Animator>().triggers);
        dragon.gameObject.SendMessage("BreathFireOn");
        dragon.gameObject.SendMessage("ActivateBreathTrigger");
        // One damage within 1 s and a second within another 0.6 s show the area keeps hurting
        // while it overlaps; 1.5 s later it has switched itself off.
        Engine.Run(1f);
        Assert.Equal(player.maxHealth - 1, player.health);
        Engine.Run(0.6f);
        Assert.Equal(player.maxHealth - 2, player.health);
        Engine.Run(1.5f);
        Assert.False(Engine.Find("Breath").activeSelf);
        dragon.gameObject.SendMessage("ReturnShootState");
        // DetonateTerrain adds three enemies to the count taken just before it.
        int before = Object.FindObjectsOfType<BaseEnemy>().Length;
        dragon.gameObject.SendMessage("DetonateTerrain");
        Assert.Equal(before + 3, Object.FindObjectsOfType<BaseEnemy>().Length);

        // At health 4 the crystal objects themselves are switched on, and while any is alive
        // TakeDamage leaves the dragon at 4.
        dragon.health = 4;
        Engine.Frame();
        Assert.True(crystals[0].gameObject.activeSelf && crystals[1].gameObject.activeSelf);
        dragon.TakeDamage();
        Assert.Equal(4, dragon.health);
        // Each one-health crystal dies to one hit; two frames pass before the dragon is hit again,
        // and only after both are gone does a hit lower it to 3.
        crystals[0].TakeDamage();
        Engine.Frame();
        Engine.Frame();
        dragon.TakeDamage();
        Assert.Equal(4, dragon.health);
        crystals[1].TakeDamage();
        Engine.Frame();
        Engine.Frame();
        dragon.TakeDamage();
        Assert.Equal(3, dragon.health);

        // The killing blow leads, after winDelay 1, to the win canvas, the player losing control
        // and music7.
        dragon.health = 1;
        dragon.TakeDamage();
        Engine.Run(1.1f);
        Assert.True(win.activeSelf && player.loseControl);
        Assert.Equal("music7", AudioController.instance.bgAudioSource.clip.name);
    }
}
