using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Xunit;

public class LevelTests
{
    static Player Level()
    {
        World.Load(1);
        return Object.FindObjectOfType<Player>();
    }

    [Fact]
    public void EnemyBulletReachesThePlayerAndCostsAPoint()
    {
        Player player = Level();
        World.Spawn<ShooterEnemy>(new Vector3(0, 0, 6));
        Engine.Run(2.5f);
        Assert.Equal(player.maxHealth - 1, player.health);
        Assert.Equal(player.health, player.healthSlider.value);
    }

    [Fact]
    public void PlayerMovesWithinClampsAndTheCameraFollows()
    {
        Player player = Level();
        player.isInvincible = true;
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(4f);
        Assert.Equal(player.xMaxClamp, player.transform.position.x, 3);
        Assert.True(player.transform.forward == Vector3.right);
        Transform camera = Engine.Find("MainCamera").transform;
        Assert.True(camera.position.x > 15f);
        Assert.Equal(14f, camera.position.y, 2);
        World.Find<EventsManager>("EventsManager").isEventing = true;
        Engine.Run(3f);
        Assert.True(camera.position.y > 17.5f);

        player.loseControl = true;
        player.myRB.velocity = Vector3.zero;
        Input.SetAxis("Horizontal", -1f);
        Engine.Run(1f);
        Assert.Equal(player.xMaxClamp, player.transform.position.x, 3);
    }

    [Fact]
    public void PlayerFiresFromItsFirstGunsAndBulletsHurtPierceAndExpire()
    {
        Player player = Level();
        player.isInvincible = true;
        player.piercingBullet = 2;
        BaseEnemy near = World.Spawn<BaseEnemy>(new Vector3(-0.3f, 0, 4)), far = World.Spawn<BaseEnemy>(new Vector3(-0.3f, 0, 7));
        Input.SetButton("Fire1", true);
        Engine.Run(0.3f);
        Input.SetButton("Fire1", false);
        Bullet bullet = Assert.Single(Object.FindObjectsOfType<Bullet>());
        Assert.True(bullet.direction == player.transform.forward);
        Engine.Run(1.2f);
        Assert.Equal(near.maxHealth - 1, near.health);
        Assert.Equal(far.maxHealth - 1, far.health);
        Assert.Equal(0, bullet.piercing);
        Assert.True(bullet != null);
        Engine.Run(1f);
        Assert.True(bullet == null);
    }

    [Fact]
    public void DamageUpdatesTheHealthUiAndZeroLosesUntilReload()
    {
        Player player = Level();
        GameplayCanvas canvas = World.Find<GameplayCanvas>("GameplayCanvas");
        Image[] icons = World.Get<Image[]>(canvas, "healthSprites");
        player.moveSpeed = 20f;
        player.TakeDamage();
        Assert.Equal(5, player.health);
        Assert.Equal(5f, player.healthSlider.value);
        Assert.Contains(icons[5].color, World.Get<Color[]>(canvas, "hurtColors"));
        Assert.Equal(Color.white, icons[4].color);
        Assert.Equal(Color.Lerp(Color.red, Color.green, 5f / 6f), World.Find<Image>("Fill").color);
        player.isInvincible = true;
        player.TakeDamage();
        Assert.Equal(5, player.health);

        player.isInvincible = false;
        while (player.health > 0) player.TakeDamage();
        Assert.True(player.loseControl);
        Assert.True(Engine.Find("LoseScreen").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        World.Find<UIButtons>("LoseScreen").ReloadLevel();
        Engine.Frame();
        Engine.Frame();
        Player again = Object.FindObjectOfType<Player>();
        Assert.NotSame(player, again);
        Assert.Equal(6, again.health);
        Assert.Equal(8f, again.moveSpeed);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SpecialFillsIsRefilledByThePickupAndShieldsOrExplodes()
    {
        Player player = Level();
        Engine.Run(1f);
        Assert.Equal(1f, player.special, 1);
        Assert.Equal(player.special, player.specialSlider[0].value);
        Assert.False(Engine.Find("SpecialReady").activeSelf);
        BaseEnemy near = World.Spawn<BaseEnemy>(new Vector3(2, 0, 0)), far = World.Spawn<BaseEnemy>(new Vector3(0, 0, 30));
        Object.Instantiate(World.Get<GameObject[]>(near, "dropItems")[0], player.transform.position, Quaternion.identity);
        Engine.Frame();
        Assert.Equal(player.maxSpecial, player.special);
        Assert.True(Engine.Find("SpecialReady").activeSelf);

        Input.SetButton("Jump", true);
        Engine.Frame();
        Assert.True(player.isInvincible && Engine.Find("Shield").activeSelf);
        player.TakeDamage();
        Assert.Equal(player.maxHealth, player.health);
        Input.SetButton("Jump", false);
        Engine.Run(3.1f);
        Assert.False(player.isInvincible || Engine.Find("Shield").activeSelf);

        player.Set("specialType", SpecialType.Explosive);
        near.transform.position = new Vector3(2, 0, 0);
        player.RecoverSpecial();
        Input.SetButton("Jump", true);
        Engine.Frame();
        Assert.Equal(near.maxHealth - 1, near.health);
        Assert.Equal(far.maxHealth, far.health);
        Assert.Equal(0f, player.special, 1);
    }

    [Fact]
    public void EachPowerUpChangesThePlayerAndClosesTheChoice()
    {
        Player player = Level();
        GameObject canvas = Engine.Find("PowerUpCanvas");
        string[] handlers = { "IncreaseSpeed", "IncreaseHealth", "ReduceSpecialCD", "IncreaseShootSpeed", "IncreaseGuns", "PiercingIncrease", "IncreaseDropChance" };
        foreach (string handler in handlers)
        {
            canvas.SetActive(true);
            canvas.GetComponent<PowerUpCanvas>().PlacePowerUps();
            Assert.Equal(0f, Time.timeScale);
            PowerUpButtons[] offered = Object.FindObjectsOfType<PowerUpButtons>();
            Assert.Equal(2, offered.Length);
            Assert.NotEqual(offered[0].name, offered[1].name);
            offered[0].gameObject.SendMessage(handler);
            Assert.False(canvas.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Engine.Frame();
            Assert.Empty(Object.FindObjectsOfType<PowerUpButtons>());
        }
        Assert.Equal(8.8f, player.moveSpeed, 3);
        Assert.Equal((7, 7, 7f), (player.maxHealth, player.health, player.healthSlider.maxValue));
        Assert.True(World.Get<Image[]>(World.Find<GameplayCanvas>("GameplayCanvas"), "healthSprites")[6].gameObject.activeSelf);
        Assert.Equal(8f, player.maxSpecial, 3);
        Assert.Equal(8f, player.specialSlider[1].maxValue, 3);
        Assert.Equal(0.25f / 1.1f, player.shootCooldown, 4);
        Assert.Equal((2, 1), (player.gunNumb, player.piercingBullet));
        Assert.Equal(0.07f, PlayerStats.instance.dropChance, 4);
        GameObject[] icons = World.Get<GameObject[]>(World.Find<GameplayCanvas>("GameplayCanvas"), "powerupImages");
        Assert.Equal("IncreaseSpeed", icons[0].GetComponent<Image>().sprite.name);
        Assert.True(icons[5].activeSelf);
        player.maxHealth = player.health = 12;
        canvas.SetActive(true);
        canvas.GetComponent<PowerUpCanvas>().PlacePowerUps();
        Object.FindObjectOfType<PowerUpButtons>().IncreaseHealth();
        Engine.Frame();
        Assert.Equal(13, player.health);

        player.GunChange();
        Assert.True(Engine.Find("FourGuns").activeSelf);
        Assert.False(Engine.Find("TwoGuns").activeSelf);
        player.GunChange();
        GameObject guns = World.Get<GameObject[]>(canvas.GetComponent<PowerUpCanvas>(), "powerupPrefabs")[4];
        Object.Instantiate(guns);
        canvas.GetComponent<PowerUpCanvas>().isFixedEvent = true;
        canvas.SetActive(true);
        canvas.GetComponent<PowerUpCanvas>().PlacePowerUps();
        Engine.Frame();
        Assert.Equal(4, Object.FindObjectsOfType<PowerUpButtons>().Length);
        Assert.Equal("Guns: no more", Object.FindObjectsOfType<CorrectionIncreaseGuns>()[0].GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void NextLevelCarriesTheStatsAndReturnDropsThem()
    {
        Player player = Level();
        Engine.RegisterScene(2, Scenes.Level);
        player.moveSpeed = 12f;
        player.maxHealth = 8;
        player.gunNumb = 3;
        player.piercingBullet = 2;
        player.TakeDamage();
        World.Find<UIButtons>("WinScreen").LoadNextLevel();
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(2, Engine.activeScene);
        Player next = Object.FindObjectOfType<Player>();
        Assert.Equal((12f, 8, 8, 3, 2), (next.moveSpeed, next.maxHealth, next.health, next.gunNumb, next.piercingBullet));
        Assert.True(Engine.Find("FourGuns").activeSelf);
        Assert.Equal("music2", AudioController.instance.bgAudioSource.clip.name);
        next.RecoverSpecial();
        Assert.True(Engine.Find("SpecialReady").activeSelf);
        Assert.Equal(next.special, Engine.Find("SpecialBarPlayer").GetComponent<Slider>().value);

        PlayerStats stats = PlayerStats.instance;
        World.Find<UIButtons>("WinScreen").ReturnButton();
        Engine.Frame();
        Assert.Equal(0, Engine.activeScene);
        Assert.NotSame(stats, PlayerStats.instance);
        Assert.False(PlayerStats.instance.transferStats);
        Assert.Equal("music0", AudioController.instance.bgAudioSource.clip.name);
    }

    [Fact]
    public void BulletsHurtOnlyCharactersWithTheirTargetTag()
    {
        Player player = Level();
        BaseEnemy enemy = World.Spawn<BaseEnemy>(new Vector3(0, 0, 30));
        Engine.Frame();
        enemy.myRB.isKinematic = true;
        Object.Instantiate(World.Get<GameObject>(enemy, "bulletPrefab"), enemy.transform.position, Quaternion.identity);
        Object.Instantiate(World.Get<GameObject>(player, "bulletPrefab"), player.transform.position, Quaternion.identity);
        Engine.Frame();
        Assert.Equal((player.maxHealth, enemy.maxHealth), (player.health, enemy.health));
        Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
    }
}
