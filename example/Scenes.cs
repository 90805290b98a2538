/*
 * Builds the game's two scenes in code: Register hands the menu builder and the level builder to
 * the engine under indexes 0 and 1, and each builder runs when its scene loads. Make creates every
 * object, and chained Set calls fill the components' fields by their names. Both builders call
 * Persistent first. The level builder wires the player, HUD, event manager and spawner to each
 * other through these fields, and makes bullets, effects, enemies and power-ups as prefabs with
 * Engine.Prefab.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;

/// <summary>
/// The scenes, built in code on the engine stand-in as Unity's scene files would hold them: scene 0 the menu,
/// scene 1 a level. Blank placeholders (named clips and sprites) stand for the art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Only stores the builders; Program calls this before Engine.LoadScene(0), and a scene index
    /// with no builder registered has nothing to build.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, Menu);
        Engine.RegisterScene(1, Level);
    }

    /// <summary>
    /// The position is set as localPosition after SetParent(parent, false), so it is relative to
    /// the parent when there is one and in world space when parent is null.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, Vector3 position = default, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    /// <summary>The objects that keep themselves across scene loads; every scene holds them, and the first ones stay.</summary>
    public static void Persistent()
    {
        // The AudioController gets one child source for music and one for effects, plus eight
        // music clips and six effect clips named by their index.
        GameObject audio = Make("AudioController");
        audio.AddComponent<AudioController>()
            .Set("bgAudioSource", Make("Music", audio.transform).AddComponent<AudioSource>())
            .Set("sfxAudioSource", Make("Effects", audio.transform).AddComponent<AudioSource>())
            .Set("musicClips", Enumerable.Range(0, 8).Select(i => new AudioClip("music" + i)).ToArray())
            .Set("soundEffects", Enumerable.Range(0, 6).Select(i => new AudioClip("effect" + i)).ToArray());
        Make("Configurations").AddComponent<Configurations>();
        Make("SpecialSingleton").AddComponent<SpecialSingleton>();
        Make("PlayerStats").AddComponent<PlayerStats>();
    }

    /// <summary>
    /// The English string goes on the text component and the Portuguese one on a TranslationUI on
    /// the same object.
    /// </summary>
    static TextMeshProUGUI Text(string name, Transform parent, string english, string portuguese)
    {
        TextMeshProUGUI text = Make(name, parent).AddComponent<TextMeshProUGUI>();
        text.text = english;
        text.gameObject.AddComponent<TranslationUI>().Set("portugueseText", portuguese);
        return text;
    }

    public static void Menu()
    {
        Persistent();
        GameObject canvas = Make("MenuCanvas");
        GameObject main = Make("MainMenu", canvas.transform);
        Text("Title", main.transform, "Start", "Iniciar");
        // Only MainMenu starts active; the instruction, config, credits and alternate instruction
        // panels start hidden, and UIButtons receives references to all of them.
        GameObject instructions = Make("Instructions", canvas.transform, active: false);
        Text("HowTo", instructions.transform, "Move, shoot, fill the special", "Mova, atire, encha o especial");
        GameObject config = Make("Config", canvas.transform, active: false);
        // Makes two sliders: MusicVolume with isBGM true and EffectsVolume with isBGM false.
        foreach (bool music in new[] { true, false })
        {
            GameObject slider = Make(music ? "MusicVolume" : "EffectsVolume", config.transform);
            slider.AddComponent<AudioSliders>().Set("isBGM", music).Set("slider", slider.AddComponent<Slider>());
        }
        canvas.AddComponent<UIButtons>().Set("mainMenu", main).Set("instructionMenu", instructions).Set("configMenu", config)
            .Set("creditsCanvas", Make("Credits", canvas.transform, active: false))
            .Set("altInstructionMenu", Make("AltInstructions", canvas.transform, active: false));

        GameObject garage = Make("VehicleSelection", canvas.transform);
        string[] vehicles = { "Turtle", "Plane", "Cat" };
        // Only index 0 of the models and of the specials starts active, so the Turtle model and
        // special are shown before any button is used.
        GameObject[] models = vehicles.Select((v, i) => Make(v + "Model", garage.transform, active: i == 0)).ToArray();
        GameObject[] specials = vehicles.Select((v, i) => Make(v + "Special", garage.transform, active: i == 0)).ToArray();
        foreach (SpecialType type in new[] { SpecialType.Shield, SpecialType.Line, SpecialType.Explosive })
        {
            // The button's name is the enum name plus "Button", e.g. "ExplosiveButton", and
            // Program finds the chosen button by exactly that name. Every button holds all three
            // models and all three specials.
            Make(type + "Button", garage.transform).AddComponent<PlayerSelection>().Set("specialType", type)
                .Set("turtleModel", models[0]).Set("planeModel", models[1]).Set("catModel", models[2])
                .Set("turtleSpecial", specials[0]).Set("planeSpecial", specials[1]).Set("catSpecial", specials[2]);
        }
    }

    public static GameObject Bullet(string name, string target, float speed)
    {
        GameObject bullet = Engine.Prefab(name);
        // The collider is a trigger so that Bullet.OnTriggerEnter runs on contact, and bulletLife
        // 2 replaces the class default of 3 seconds.
        bullet.AddComponent<SphereCollider>().Set("isTrigger", true).Set("radius", 0.3f);
        bullet.AddComponent<Bullet>().Set("target", target).Set("bulletSpeed", speed).Set("bulletLife", 2f);
        return bullet;
    }

    /// <summary>An effect: a particle system whose animation ends by calling Animations.RemoveAnimation.</summary>
    public static GameObject Effect(string name)
    {
        GameObject effect = Engine.Prefab(name);
        // Program's Animate sends RemoveAnimation to each Animations object one second after it
        // first finds it.
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<Animations>();
        return effect;
    }

    public static T Enemy<T>(string name, int health, float speed, GameObject bullet, GameObject effect) where T : BaseEnemy
    {
        GameObject prefab = Engine.Prefab(name);
        // The "Enemy" tag is what player bullets target and what the Explosive special checks with
        // CompareTag.
        prefab.tag = "Enemy";
        prefab.AddComponent<Rigidbody>();
        // Only ExplosiveEnemy gets a BoxCollider; every other type gets a SphereCollider.
        if (typeof(T) == typeof(ExplosiveEnemy)) prefab.AddComponent<BoxCollider>();
        else prefab.AddComponent<SphereCollider>();
        prefab.AddComponent<Animator>();
        // The single gun sits 0.9 ahead of the body, so Character.FireBullet spawns bullets in
        // front of the enemy along its forward axis.
        Transform gun = Make("Gun", prefab.transform, new Vector3(0, 0, 0.9f)).transform;
        // Each enemy prefab gets its own SpecialPickup prefab as its drop item.
        GameObject pickup = Engine.Prefab("SpecialPickup");
        pickup.AddComponent<SphereCollider>().Set("isTrigger", true);
        pickup.AddComponent<SpecialPickup>();
        return prefab.AddComponent<T>().Set("maxHealth", health).Set("moveSpeed", speed).Set("shootCooldown", 1.5f)
            .Set("gunTransform", new[] { gun }).Set("bulletPrefab", bullet).Set("damageParticle", effect)
            .Set("particleRange", 1f).Set("dropItems", new[] { pickup });
    }

    public static GameObject[] Enemies(GameObject bullet, GameObject effect)
    {
        // Bomber and Rocket share this one Explosion effect; every enemy shares the hit effect and
        // bullet passed in.
        GameObject blast = Effect("Explosion");
        return new BaseEnemy[]
        {
            Enemy<BaseEnemy>("Chaser", 2, 3f, bullet, effect),
            Enemy<ShooterEnemy>("Shooter", 2, 3f, bullet, effect),
            Enemy<HazardEnemy>("Hazard", 2, 3f, bullet, effect).Set("randomXZ", 4f),
            Enemy<HealerEnemy>("Healer", 2, 3f, bullet, effect).Set("healAnimation", effect),
            Enemy<ExplosiveEnemy>("Bomber", 1, 4f, bullet, effect).Set("detonationRange", 2f).Set("explosionDelay", 1f)
                .Set("explosionRadius", 2.5f).Set("explosionEffect", blast.GetComponent<ParticleSystem>()),
            Enemy<RocketEnemy>("Rocket", 2, 3f, bullet, effect).Set("explosionEffect", blast.GetComponent<ParticleSystem>()),
        }.Select(e =>
        {
            // Only the RocketEnemy gets its own Animator and Collider assigned; the Animator is
            // the one added above, which Program's Animate scans for new triggers.
            if (e is RocketEnemy rocket) rocket.Set("myAnimator", e.GetComponent<Animator>()).Set("myCollider", e.GetComponent<Collider>());
            return e.gameObject;
        }).ToArray();
    }

    static GameObject PowerUp(string handler)
    {
        // The prefab is named after the handler because Program strips "(Clone)" from the instance
        // name and calls SendMessage with what remains, so this name must match a method that
        // takes the choice.
        GameObject prefab = Engine.Prefab(handler);
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<PowerUpButtons>().Set("powerUpSprite", new Sprite(handler));
        GameObject label = Make("Label", prefab.transform);
        label.AddComponent<TextMeshProUGUI>().text = handler;
        // The IncreaseGuns label gets CorrectionIncreaseGuns with a second set of texts; every
        // other label gets a plain TranslationUI with the handler name plus " (pt)".
        if (handler == "IncreaseGuns")
        {
            label.AddComponent<CorrectionIncreaseGuns>().Set("newText", "Guns: no more").Set("portugueseText", "Armas: +1")
                .Set("newPortugueseText", "Armas: no maximo");
        }
        else
        {
            label.AddComponent<TranslationUI>().Set("portugueseText", handler + " (pt)");
        }
        return prefab;
    }

    public static void Level()
    {
        Persistent();
        GameObject hud = Make("HUD");
        Slider healthBar = Make("HealthBar", hud.transform).AddComponent<Slider>();
        // Player.Start sets maxValue on each of these bars from maxSpecial, and UpdateSpecial
        // fills them all with the same charge.
        Slider[] specialBars = { Make("SpecialBar", hud.transform).AddComponent<Slider>(), Make("SpecialBarPlayer", hud.transform).AddComponent<Slider>() };
        // Player.TakeDamage shows LoseScreen at zero health, EventsManager shows WinScreen, and
        // Program finds both by name to end its run.
        GameObject lose = Make("LoseScreen", hud.transform, active: false);
        lose.AddComponent<UIButtons>();
        GameObject win = Make("WinScreen", hud.transform, active: false);
        win.AddComponent<UIButtons>();
        Make("Arrows", hud.transform).AddComponent<ArrowInstructions>();

        GameObject player = Make("Player");
        // The "Player" tag matches the target of the enemy bullets made at the end of this method.
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        GameObject twoGuns = Make("TwoGuns", player.transform);
        // The four-gun model starts hidden. gunNumb starts at 1, so at first one of the two guns
        // fires; at gunNumb 3, ReplaceGun switches to the four-gun array and three of its four
        // guns fire.
        GameObject fourGuns = Make("FourGuns", player.transform, active: false);
        // With maxHealth 6, UpdateColors sets the health fill to Lerp(red, green, 3/6), halfway
        // between the two, when health is 3.
        player.AddComponent<Player>().Set("maxHealth", 6).Set("moveSpeed", 8f).Set("shootCooldown", 0.25f)
            .Set("gunTransform", new[] { -0.3f, 0.3f }.Select(x => Make("Gun", twoGuns.transform, new Vector3(x, 0, 0.9f)).transform).ToArray())
            .Set("secondGunTransform", new[] { -0.6f, -0.2f, 0.2f, 0.6f }.Select(x => Make("Gun", fourGuns.transform, new Vector3(x, 0, 0.9f)).transform).ToArray())
            .Set("firstGunModel", twoGuns).Set("secondGunModel", fourGuns)
            .Set("bulletPrefab", Bullet("PlayerBullet", "Enemy", 20f)).Set("damageParticle", Effect("PlayerHit"))
            .Set("shieldObject", Make("Shield", player.transform, active: false))
            .Set("specialSlider", specialBars).Set("specialIcon", Make("SpecialReady", hud.transform, active: false))
            .Set("healthSlider", healthBar).Set("healthFill", Make("Fill", healthBar.transform).AddComponent<Image>()).Set("loseCanvas", lose);

        // Built after the Player, so that the Player's Start restores carried stats before the icons are laid out.
        GameObject gameplay = Make("GameplayCanvas", hud.transform);
        // Thirteen icons with a rotation speed of 45 each; healthColors copies each icon's current
        // color.
        Image[] icons = Enumerable.Range(0, 13).Select(i => Make("Health", gameplay.transform).AddComponent<Image>()).ToArray();
        gameplay.AddComponent<GameplayCanvas>().Set("healthSprites", icons).Set("healthColors", icons.Select(i => i.color).ToArray())
            .Set("rotationSpeed", Enumerable.Repeat(45f, 13).ToArray())
            .Set("hurtColors", new[] { new Color(0.2f, 0.2f, 0.2f), new Color(0.4f, 0, 0) })
            .Set("powerupImages", Enumerable.Range(0, 6).Select(i =>
            {
                GameObject icon = Make("PowerUpIcon", gameplay.transform, active: false);
                icon.AddComponent<Image>();
                return icon;
            }).ToArray());

        // Starts hidden; EventsManager activates it and calls PlacePowerUps after each event won
        // that doesn't end the level.
        GameObject powerUps = Make("PowerUpCanvas", hud.transform, active: false);
        string[] handlers = { "IncreaseSpeed", "IncreaseHealth", "ReduceSpecialCD", "IncreaseShootSpeed", "IncreaseGuns", "PiercingIncrease", "IncreaseDropChance" };
        powerUps.AddComponent<PowerUpCanvas>().Set("powerupPrefabs", handlers.Select(PowerUp).ToArray())
            .Set("panel1", Make("Panel1", powerUps.transform)).Set("panel2", Make("Panel2", powerUps.transform))
            .Set("panel3", Make("Panel3", powerUps.transform));

        GameObject area = Engine.Prefab("EventArea");
        // The inner trigger of radius 3 holds TerrainEvents and the radius 9 Border around it.
        // EventsManager spawns the area at one of the three event spots.
        area.AddComponent<SphereCollider>().Set("isTrigger", true).Set("radius", 3f);
        area.AddComponent<TerrainEvents>();
        GameObject border = Make("Border", area.transform);
        border.AddComponent<SphereCollider>().Set("isTrigger", true).Set("radius", 9f);
        border.AddComponent<Border>();
        // A child of the player that EventsManager shows while an event waits and hides when the
        // event starts.
        GameObject pointer = Make("ObjectivePointer", player.transform, active: false);
        pointer.AddComponent<ObjectivePointer>();
        GameObject eventScreen = Make("EventScreen", hud.transform, active: false);
        Text("EventText", eventScreen.transform, "An event is ready: reach the area", "Um evento está pronto: vá até a area");
        // With these numbers six kills prepare an event. The first event needs 3 kills (3 + 0 won)
        // and the second needs 4 (3 + 1), and winning it reaches eventsToWin 2, so WinScreen shows
        // instead of the power-ups.
        EventsManager events = Make("EventsManager").AddComponent<EventsManager>().Set("killsToEvent", 6).Set("eventEnemies", 3)
            .Set("eventsToWin", 2).Set("terrainPrefab", area).Set("objectivePointer", pointer).Set("eventUI", eventScreen)
            .Set("winUI", win).Set("powerUpCanvas", powerUps.GetComponent<PowerUpCanvas>())
            .Set("eventSpots", new[] { new Vector3(-12, 0, 6), new Vector3(12, 0, -6), new Vector3(0, 0, 8) }
                .Select(p => Make("EventSpot", null, p).transform).ToArray());
        // Program finds this object by the name LevelButtons to call EventAccept when the event
        // screen shows.
        Make("LevelButtons", hud.transform).AddComponent<UIButtons>().Set("eventUI", eventScreen).Set("powerUpUI", powerUps);

        Make("MainCamera", null, new Vector3(0, 14, 0)).AddComponent<CameraMovement>().Set("eventsManager", events);
        // Enemy bullets target the "Player" tag at speed 9. The spawner holds up to 4 enemies
        // within 12 on X and 6 on Z, with 3 enemies per wave.
        Make("EnemySpawner").AddComponent<EnemySpawner>()
            .Set("enemyPrefab", Enemies(Bullet("EnemyBullet", "Player", 9f), Effect("EnemyHit")))
            .Set("maxEnemies", 4).Set("player", player).Set("spawnRangeX", 12f).Set("spawnRangeZ", 6f)
            .Set("enemiesInWave", 3).Set("eventsManager", events);
    }
}
