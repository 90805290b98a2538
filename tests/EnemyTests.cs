/*
 * Checks ordinary enemies, the spawner and the event cycle on level 1. Level loads the level, sets
 * whether the spawner runs and makes the player invincible unless a test turns that off. Kill
 * spawns a BaseEnemy at z -30, marks whether it counts for an event, gives it one frame and hits
 * it twice, which kills a BaseEnemy here. PrepareAndEnter uses six ordinary kills to raise an
 * event, accepts it and moves the player onto the event area for one frame.
 */
using System;
using UnityEngine;
using UnityStub;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests
{
    static Player Level(bool spawning = false)
    {
        World.Load(1);
        Engine.Find("EnemySpawner").SetActive(spawning);
        Player player = Object.FindObjectOfType<Player>();
        player.isInvincible = true;
        return player;
    }

    static BaseEnemy Kill(bool isEvent)
    {
        BaseEnemy enemy = World.Spawn<BaseEnemy>(new Vector3(0, 0, -30));
        enemy.isEvent = isEvent;
        Engine.Frame();
        enemy.TakeDamage();
        enemy.TakeDamage();
        return enemy;
    }

    static TerrainEvents PrepareAndEnter(Player player, EventsManager events)
    {
        for (int i = 0; i < 6; i++) Kill(false);
        TerrainEvents area = Object.FindObjectOfType<TerrainEvents>();
        World.Find<UIButtons>("LevelButtons").EventAccept();
        player.transform.position = area.transform.position;
        Engine.Frame();
        return area;
    }

    [Fact]
    public void KillsPrepareAnEventThatThePlayerStartsWinsOrFails()
    {
        Player player = Level();
        EventsManager events = World.Find<EventsManager>("EventsManager");
        // Five kills leave eventPrep false; the sixth raises it, shows EventScreen and pauses time
        // with timeScale 0.
        for (int i = 0; i < 5; i++) Kill(false);
        Assert.False(events.eventPrep);
        Kill(false);
        Assert.True(events.eventPrep && Engine.Find("EventScreen").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The event area sits on one of the manager's eventSpots, and the objective pointer shows
        // and points at it.
        TerrainEvents area = Object.FindObjectOfType<TerrainEvents>();
        ObjectivePointer pointer = World.Find<ObjectivePointer>("ObjectivePointer");
        Assert.True(pointer.gameObject.activeSelf);
        Assert.Same(area.transform, pointer.objective);
        Assert.Contains(World.Get<Transform[]>(events, "eventSpots"), s => s.position == area.transform.position);
        // Accepting resumes time at 1 and hides the screen; standing on the area for one frame
        // starts the event and hides the pointer.
        World.Find<UIButtons>("LevelButtons").EventAccept();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Engine.Find("EventScreen").activeSelf);
        player.transform.position = area.transform.position;
        Engine.Frame();
        Assert.True(events.isEventing);
        Assert.False(pointer.gameObject.activeSelf);
        // Three event kills win it: eventsCount 1, the event over, the area destroyed after the
        // next frame and a power-up choice of two buttons.
        for (int i = 0; i < 3; i++) Kill(true);
        Assert.Equal(1, events.eventsCount);
        Assert.False(events.isEventing);
        Engine.Frame();
        Assert.True(area == null);
        Assert.True(Engine.Find("PowerUpCanvas").activeSelf);
        Assert.Equal(2, Object.FindObjectsOfType<PowerUpButtons>().Length);
        Object.FindObjectOfType<PowerUpButtons>().IncreaseSpeed();

        // The second event is started, but six ordinary kills during it do not prepare another.
        area = PrepareAndEnter(player, events);
        Assert.True(events.isEventing);
        for (int i = 0; i < 6; i++) Kill(false);
        Assert.False(events.eventPrep);
        // Negating the position mirrors it through the origin, off the area, which fails the
        // event: it stops, the area goes and a later event kill leaves eventsCount at 1.
        player.transform.position = -area.transform.position;
        Engine.Frame();
        Assert.False(events.isEventing);
        Assert.True(area == null);
        Kill(true);
        Assert.Equal(1, events.eventsCount);

        // Four event kills finish the third event, the second won, which shows WinScreen instead
        // of power-ups.
        PrepareAndEnter(player, events);
        for (int i = 0; i < 4; i++) Kill(true);
        Assert.Equal(2, events.eventsCount);
        Assert.True(Engine.Find("WinScreen").activeSelf);
        Assert.False(Engine.Find("PowerUpCanvas").activeSelf);
    }

    [Fact]
    public void SpawnerPlacesEnemiesBesideThePlayerAndMarksEventEnemies()
    {
        Player player = Level(true);
        EventsManager events = World.Find<EventsManager>("EventsManager");
        // With an event running, the first spawn is marked isEvent.
        events.isEventing = true;
        while (Object.FindObjectsOfType<BaseEnemy>().Length == 0) Engine.Frame();
        BaseEnemy enemy = Object.FindObjectOfType<BaseEnemy>();
        Vector3 offset = enemy.transform.position - player.transform.position;
        // The first spawn is exactly 12 units to the left or right of the player and within 6
        // units in z, with Time.time then between 5 and 8.1.
        Assert.Equal(12f, Math.Abs(offset.x), 3);
        Assert.InRange(offset.z, -6f, 6f);
        Assert.True(enemy.isEvent);
        Assert.InRange(Time.time, 5f, 8.1f);
    }

    [Fact]
    public void SpawnerKeepsItsCapWavesAndPausesWhileAnEventIsPrepared()
    {
        Level(true);
        EventsManager events = World.Find<EventsManager>("EventsManager");
        // A minute with no events settles at four live enemies; with eventsCount 2 the number
        // reaches six.
        Engine.Run(60f);
        Assert.Equal(4, Object.FindObjectsOfType<BaseEnemy>().Length);
        events.eventsCount = 2;
        Engine.Run(30f);
        Assert.Equal(6, Object.FindObjectsOfType<BaseEnemy>().Length);

        // The level is loaded again and the manager looked up again before its flags are changed.
        Level(true);
        events = World.Find<EventsManager>("EventsManager");
        // While eventPrep is set nothing spawns for 20 s; in wave mode three enemies come within
        // 8.1 s and six within the next 16 s.
        events.eventPrep = true;
        Engine.Run(20f);
        Assert.Empty(Object.FindObjectsOfType<BaseEnemy>());
        events.eventPrep = false;
        World.Find<EnemySpawner>("EnemySpawner").isWave = true;
        Engine.Run(8.1f);
        Assert.Equal(3, Object.FindObjectsOfType<BaseEnemy>().Length);
        Engine.Run(16f);
        Assert.Equal(6, Object.FindObjectsOfType<BaseEnemy>().Length);
    }

    [Fact]
    public void EnemyChasesHurtsOnContactDiesDropsAndCountsItsKill()
    {
        Player player = Level();
        EventsManager events = World.Find<EventsManager>("EventsManager");
        // From z 20 the chaser runs at moveSpeed + 3 straight along -z; from z 10 at plain
        // moveSpeed.
        BaseEnemy chaser = World.Spawn<BaseEnemy>(new Vector3(0, 0, 20));
        Engine.Frame();
        Assert.Equal(chaser.moveSpeed + 3f, chaser.myRB.velocity.magnitude, 3);
        Assert.True(chaser.myRB.velocity.normalized == Vector3.forward * -1f);
        chaser.transform.position = new Vector3(0, 0, 10);
        Engine.Frame();
        Assert.Equal(chaser.moveSpeed, chaser.myRB.velocity.magnitude, 3);
        // Once vulnerable, four seconds of contact cost the player health.
        player.isInvincible = false;
        Engine.Run(4f);
        Assert.True(player.health < player.maxHealth);

        // With dropChance 1 the kill always drops; the death sound is effect5, special is at
        // maxSpecial by the next frame and the kill counts once in enemyCount.
        PlayerStats.instance.dropChance = 1f;
        chaser.TakeDamage();
        chaser.TakeDamage();
        Assert.Equal("effect5", AudioController.instance.sfxAudioSource.lastPlayed.name);
        Engine.Frame();
        Assert.True(chaser == null);
        Assert.Equal(player.maxSpecial, player.special);
        Assert.Equal(1, World.Get<int>(events, "enemyCount"));

        // From eventsCount 7 a new enemy with randomSpeed 0 gets 5 health and one more speed on
        // its first frame; speed is read before that frame.
        events.eventsCount = 7;
        BaseEnemy later = World.Spawn<BaseEnemy>(new Vector3(0, 0, 20)).Set("randomSpeed", 0f);
        float speed = later.moveSpeed;
        Engine.Frame();
        Assert.Equal((5, 5, speed + 1f), (later.maxHealth, later.health, later.moveSpeed));
    }

    [Fact]
    public void HazardLeavesStillShotsAndHealerHealsOthers()
    {
        Level();
        // The hazard enemy's bullet, found after 1.6 s, stays put for the next 0.3 s with zero
        // direction.
        HazardEnemy hazard = World.Spawn<HazardEnemy>(new Vector3(0, 0, 10));
        Engine.Run(1.6f);
        Bullet shot = Object.FindObjectOfType<Bullet>();
        Vector3 at = shot.transform.position;
        Engine.Run(0.3f);
        Assert.True(shot.transform.position == at && shot.direction == Vector3.zero);

        // Healer and hurt enemy are one unit apart and kinematic so they stay side by side; after
        // 2.1 s the other is at 2 while the healer, also at 1, is not healed.
        HealerEnemy healer = World.Spawn<HealerEnemy>(new Vector3(0, 0, -20));
        BaseEnemy hurt = World.Spawn<BaseEnemy>(new Vector3(1, 0, -20));
        Engine.Frame();
        healer.myRB.isKinematic = hurt.myRB.isKinematic = true;
        hurt.health = healer.health = 1;
        Engine.Run(2.1f);
        Assert.Equal((2, 1), (hurt.health, healer.health));
        // Two more seconds leave the hurt enemy at 2.
        Engine.Run(2f);
        Assert.Equal(2, hurt.health);
    }

    [Fact]
    public void ExplosiveAndRocketEnemiesBlowUpNearThePlayer()
    {
        Player player = Level();
        player.isInvincible = false;
        EventsManager events = World.Find<EventsManager>("EventsManager");
        // A bomber at z 1.8 stops and turns its box collider into a trigger within two frames,
        // then blows up within 1.1 s for one damage.
        ExplosiveEnemy bomber = World.Spawn<ExplosiveEnemy>(new Vector3(0, 0, 1.8f));
        Engine.Frame();
        Engine.Frame();
        Assert.True(bomber.GetComponent<BoxCollider>().isTrigger && bomber.myRB.velocity == Vector3.zero);
        Engine.Run(1.1f);
        Assert.True(bomber == null);
        Assert.Equal(player.maxHealth - 1, player.health);

        // Two hits on a rocket enemy set LaunchRocket instead of killing it at once; FireRocket
        // makes it a trigger flying at 15.
        RocketEnemy rocket = World.Spawn<RocketEnemy>(new Vector3(0, 0, 4));
        Engine.Frame();
        rocket.TakeDamage();
        rocket.TakeDamage();
        Assert.Contains("LaunchRocket", rocket.GetComponent<Animator>().triggers);
        rocket.gameObject.SendMessage("FireRocket");
        Engine.Frame();
        Assert.True(rocket.GetComponent<Collider>().isTrigger);
        Assert.Equal(15f, rocket.myRB.velocity.magnitude, 3);
        // Moved to z 2 and detonated, it is gone next frame and costs a second health; enemyCount
        // is 1 after both deaths.
        rocket.transform.position = new Vector3(0, 0, 2);
        rocket.gameObject.SendMessage("Detonate");
        Engine.Frame();
        Assert.True(rocket == null);
        Assert.Equal(player.maxHealth - 2, player.health);
        Assert.Equal(1, World.Get<int>(events, "enemyCount"));

        // An Animations effect is left in the scene; its RemoveAnimation event destroys it by the
        // next frame.
        Animations effect = Object.FindObjectOfType<Animations>();
        effect.gameObject.SendMessage("RemoveAnimation");
        Engine.Frame();
        Assert.True(effect == null);
    }
}
