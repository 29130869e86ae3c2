// The game's two scenes and their prefabs, built in code as the engine's scene and prefab files
// would hold them. Art is a blank placeholder: a sprite is only a name.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>FightManager's order: fighter n is Characters[n - 1].</summary>
    public static readonly string[] Fighters = { "Gangster", "Mobster", "Agent", "Cowboy", "Samurai", "Pirate", "Ninja" };

    // The fight scene's effect prefabs, which every shot spawns.
    static GameObject dustFx, bloodFx, chopFx, reboundFx;

    /// <summary>Registers the scenes in the build's order: 0 the menu, 1 the fight.</summary>
    public static void Register()
    {
        // Clearing first keeps the build indices fixed when Register runs again: appending without
        // it would leave the menu at index 2 and the fight at 3.
        Engine.Scenes.Clear();
        Engine.Scenes.Add(MenuScene);
        Engine.Scenes.Add(FightScene);
    }

    static void MenuScene()
    {
        Menu menu = Make("Menu").AddComponent<Menu>();
        // The list is filled in Fighters order, so Characters[i] is the sprite named Fighters[i].
        foreach (string fighter in Fighters)
        {
            menu.Characters.Add(new Sprite(fighter));
        }
        menu.StartPanel = Make("StartPanel", 0, 0, "StartPanel");
        menu.SettingPanel = Make("SettingPanel", 0, 0, "SettingPanel");
        menu.Check1 = Make("Check1", -4, 2, "check");
        menu.Check2 = Make("Check2", 4, 2, "check");
        menu.Dot1 = Make("Dot1", 1, 1, "dot");
        menu.Dot2 = Make("Dot2", 1, -1, "dot");
        menu.dimmer = Make("dimmer", 0, 0, "dimmer");
        // P1SR and P2SR get a renderer with no sprite, so Screen skips them until something sets
        // one.
        menu.P1SR = Make("P1SR", -4, 0).AddComponent<SpriteRenderer>();
        menu.P2SR = Make("P2SR", 4, 0).AddComponent<SpriteRenderer>();
    }

    static void FightScene()
    {
        // These fields must be set before any Shot1 or Shot2 call, because each shot copies them
        // into its own fields; a shot built earlier would keep null. Engine.Load drops every
        // object on each load, so each fight load builds the effect prefabs anew.
        dustFx = Effect("dust", 0.2f);
        bloodFx = Effect("blood", 0.5f);
        chopFx = Effect("chop", 0.3f);
        reboundFx = Engine.Prefab(Make("rebound", 0, 0, "rebound"));
        rebound fragment = reboundFx.AddComponent<rebound>();
        fragment.hangtime = 0.5f;
        // spin gets the same body as the fragment; Instantiate points the copy's fields at the
        // copy's own parts, so each spawned fragment spins its own body.
        fragment.Rb = reboundFx.AddComponent<Rigidbody2D>();
        reboundFx.AddComponent<spin>().rb = fragment.Rb;

        FightManager fm = Make("Fight Manager").AddComponent<FightManager>();
        // The HUD objects are children of the canvas, and only the HpDisp and AmmoDisp objects
        // show text; the others show a sprite.
        GameObject canvas = Make("Canvas");
        fm.HpDisp1 = Make("HpDisp1", -6, 5, null, canvas).AddComponent<Text>();
        fm.HpDisp2 = Make("HpDisp2", 6, 5, null, canvas).AddComponent<Text>();
        fm.AmmoDisp1 = Make("AmmoDisp1", -6, 3, null, canvas).AddComponent<Text>();
        fm.AmmoDisp2 = Make("AmmoDisp2", 6, 3, null, canvas).AddComponent<Text>();
        fm.P1FocDisp = Make("P1FocDisp", -6, 4, "focus", canvas).transform;
        fm.P2FocDisp = Make("P2FocDisp", 6, 4, "focus", canvas).transform;
        fm.P1Particle = Make("P1Particle", -6, 4, "particle", canvas);
        fm.P2Particle = Make("P2Particle", 6, 4, "particle", canvas);
        fm.Reload1 = Make("Reload1", -6, 2, "reload", canvas);
        fm.Reload2 = Make("Reload2", 6, 2, "reload", canvas);
        Make("Timer1", -5, 2, "timer", canvas);
        Make("Timer2", 5, 2, "timer", canvas);
        // These two points have no sprite, so Screen never lists them; only their positions
        // matter.
        fm.P1Point = Make("P1Point", -5, 0).transform;
        fm.P2Point = Make("P2Point", 5, 0).transform;
        fm.death = Effect("death", 2f);
        fm.MoonRays = Make("MoonRays", 0, 4, "MoonRays");
        fm.LenF = Make("Main Camera").AddComponent<DirtyLensFlare>();
        // The order must match Fighters, because fighter n is Characters[n - 1]; passing false
        // builds the scene's Samurai rather than the keyboard backup.
        fm.Characters.AddRange(new[] { GangsterPrefab(), MobsterPrefab(), AgentPrefab(), CowboyPrefab(), SamuraiPrefab(false), PiratePrefab(), NinjaPrefab() });
        foreach (float x in new[] { -10f, 10f })
        {
            // Each wall is its own root, 1 wide and 40 tall at x -10 or 10, so its inner face is
            // at x -9.5 or 9.5; as a separate root, the physics pairs it with any shot's box.
            GameObject wall = Make("wall", x, 0);
            wall.tag = "wall";
            Box(wall, 1, 40);
        }
        // At x -12, this object sits outside the left wall.
        cloudManager clouds = Make("Clouds", -12, 3).AddComponent<cloudManager>();
        clouds.Rate = 4;
        // Components added after Prefab still belong to the prefab, and Instantiate copies them
        // with it.
        clouds.cloud = Engine.Prefab(Make("cloud", 0, 0, "cloud"));
        clouds.cloud.AddComponent<Animator>();
        clouds.cloud.AddComponent<Rigidbody2D>();
        clouds.cloud.AddComponent<cloud>();
    }

    static GameObject GangsterPrefab()
    {
        // Only the Gangster and the Agent keep the hit box; the other fighters discard it with out
        // _.
        GameObject fighter = Fighter("Gangster", "Gangster(idle)", out Animator anim, out BoxCollider2D hitBox);
        Gangster gangster = fighter.AddComponent<Gangster>();
        gangster.anim = anim;
        gangster.hitBox = hitBox;
        gangster.maxAmmo = 24;
        gangster.reload = fighter.AddComponent<AudioSource>();
        gangster.dodge = fighter.AddComponent<AudioSource>();
        // Each Shot1 call makes a separate prefab, so two fighters that both use "bullet" each get
        // their own.
        gangster.bullet1 = Shot1("bullet");
        gangster.bullet2 = Shot1("pellet");
        // A shoot point's world position is scaled by the fighter's x scale: at scale 1 it is 2
        // ahead, and at -1 the fighter is mirrored and the point sits at x -2, still in front.
        gangster.shootPoint = Point(fighter, 2, 0.3f);
        gangster.shootPoint2 = Point(fighter, 2, 0);
        return fighter;
    }

    static GameObject MobsterPrefab()
    {
        GameObject fighter = Fighter("Mobster", "Mobster(idle)", out Animator anim, out _);
        Mobster mobster = fighter.AddComponent<Mobster>();
        mobster.anim = anim;
        mobster.maxAmmo = 20;
        mobster.reload = fighter.AddComponent<AudioSource>();
        mobster.breath = fighter.AddComponent<AudioSource>();
        mobster.snap = fighter.AddComponent<AudioSource>();
        mobster.blockBox = Block(fighter, "sword");
        mobster.bullet1 = Shot1("bullet");
        mobster.bullet2 = Shot1("sniper");
        mobster.target = Effect("target", 2f);
        mobster.shootPoint = Point(fighter, 2, 0.3f);
        // High up: the sniper shot falls 15 for every 45 it travels, onto the opponent.
        mobster.shootPoint2 = Point(fighter, 2, 2.5f);
        // With the fighter at x -5 and scale 1, this point sits at world x 5, where P2Point is.
        mobster.targetPoint = Point(fighter, 10, 0);
        return fighter;
    }

    static GameObject AgentPrefab()
    {
        GameObject fighter = Fighter("Agent", "Agent(idle)", out Animator anim, out BoxCollider2D hitBox);
        Agent agent = fighter.AddComponent<Agent>();
        agent.anim = anim;
        agent.hitBox = hitBox;
        agent.maxAmmo = 30;
        agent.reload = fighter.AddComponent<AudioSource>();
        agent.dodge = fighter.AddComponent<AudioSource>();
        agent.bullet1 = Shot1("rifle");
        agent.bullet2 = Shot1("bullet");
        agent.bullet3 = Shot1("minigun");
        agent.shootPoint = Point(fighter, 2, 0.3f);
        agent.shootPoint2 = Point(fighter, 2, 0.5f);
        agent.shootPoint3 = Point(fighter, 2, -0.2f);
        return fighter;
    }

    static GameObject CowboyPrefab()
    {
        GameObject fighter = Fighter("Cowboy", "Cowboy(idle)", out Animator anim, out _);
        Cowboy cowboy = fighter.AddComponent<Cowboy>();
        cowboy.anim = anim;
        cowboy.maxAmmo = 6;
        cowboy.reload = fighter.AddComponent<AudioSource>();
        cowboy.block = fighter.AddComponent<AudioSource>();
        cowboy.whip = fighter.AddComponent<AudioSource>();
        cowboy.bullet1 = Shot1("bullet");
        cowboy.shootPoint1 = Point(fighter, 2, 0.3f);
        cowboy.shootPoint2 = Point(fighter, 2, 0);
        cowboy.blockBox = Block(fighter, "sword");
        // The whip's box is 3 wide at local x 2.5, so it spans local x 1 to 4. Because it shares
        // the fighter's root, the physics never pairs it with the fighter's own boxes.
        GameObject whip = Make("whip", 2.5f, 0, null, fighter);
        cowboy.whipBox = Box(whip, 3, 1);
        cowboy.whipEf = whip.AddComponent<AreaEffector2D>();
        return fighter;
    }

    /// <summary>
    /// The Samurai, or with keyboard the backup samurai on the keys, which no scene holds: put it in
    /// the fight scene with Instantiate and set its Player.
    /// </summary>
    public static GameObject SamuraiPrefab(bool keyboard)
    {
        GameObject fighter = Fighter(keyboard ? "backup" : "Samurai", "Samurai(idle)", out Animator anim, out _);
        // The cast gives both branches of the conditional one type. With dynamic, the assignments
        // below bind by name at run time to either class, so each field must exist under that name
        // on both, or the assignment throws.
        dynamic samurai = keyboard ? fighter.AddComponent<backup>() : (MonoBehaviour)fighter.AddComponent<Samurai>();
        samurai.anim = anim;
        samurai.breath = fighter.AddComponent<AudioSource>();
        samurai.block = fighter.AddComponent<AudioSource>();
        samurai.blockBox = Block(fighter, "sword");
        // The slash is the dangerous blade and the wave is not.
        samurai.bullet1 = Shot2("slash", true);
        samurai.bullet2 = Shot2("wave", false);
        samurai.bullet3 = Shot1("shuriken");
        samurai.shootPoint = Point(fighter, 2, 0);
        samurai.shootPoint2 = Point(fighter, 2, 0.5f);
        samurai.shootPoint3 = Point(fighter, 2, -0.5f);
        return fighter;
    }

    static GameObject PiratePrefab()
    {
        GameObject fighter = Fighter("Pirate", "pirate(idle)", out Animator anim, out _);
        Pirate pirate = fighter.AddComponent<Pirate>();
        pirate.anim = anim;
        pirate.maxAmmo = 5;
        pirate.reload = fighter.AddComponent<AudioSource>();
        pirate.block = fighter.AddComponent<AudioSource>();
        pirate.reflect = fighter.AddComponent<AudioSource>();
        pirate.drink = fighter.AddComponent<AudioSource>();
        pirate.blockBox = Block(fighter, "reflect");
        pirate.bullet1 = Shot1("bullet");
        pirate.bullet2 = Shot1("cannonball");
        // Low: the heavy shot rises at 5 or more.
        pirate.shootPoint1 = Point(fighter, 2, -2);
        pirate.shootPoint2 = Point(fighter, 2, 0.3f);
        return fighter;
    }

    static GameObject NinjaPrefab()
    {
        GameObject fighter = Fighter("Ninja", "ninja(idle)", out Animator anim, out _);
        Ninja ninja = fighter.AddComponent<Ninja>();
        ninja.anim = anim;
        ninja.breath = fighter.AddComponent<AudioSource>();
        ninja.block = fighter.AddComponent<AudioSource>();
        ninja.blockBox = Block(fighter, "sword");
        ninja.bullet1 = Shot2("blade", true);
        ninja.bullet2 = Shot1("slash");
        // The gust is a self-clearing effect with no box collider, so the physics never sends it
        // triggers.
        ninja.bullet3 = Effect("gust", 0.5f);
        ninja.bullet3.AddComponent<AreaEffector2D>();
        ninja.shootPoint = Point(fighter, 2, 0);
        return fighter;
    }

    /// <summary>A fighter prefab: its hit box on its own object, tagged "Player", and its animator in its idle state.</summary>
    static GameObject Fighter(string name, string idle, out Animator anim, out BoxCollider2D hitBox)
    {
        // The root gets a sprite named after the fighter. Because Prefab marks the root, every
        // child made later with this fighter as parent is out of the scene as well.
        GameObject fighter = Engine.Prefab(Make(name, 0, 0, name));
        fighter.tag = "Player";
        // The hit box sits on the root itself: 1 wide and 3 tall, so its front edge is at local x
        // 0.5.
        hitBox = Box(fighter, 1, 3);
        anim = fighter.AddComponent<Animator>();
        anim.Play(idle);
        return fighter;
    }

    /// <summary>A block box in front of the hit box; the fighter's Start turns it off until a move needs it.</summary>
    static BoxCollider2D Block(GameObject fighter, string tag)
    {
        // At local x 1.1 and 1 wide, the block spans x 0.6 to 1.6. At 3.4 tall it reaches 0.2
        // above and below the 3-tall hit box.
        GameObject block = Make("block", 1.1f, 0, null, fighter);
        block.tag = tag;
        return Box(block, 1, 3.4f);
    }

    /// <summary>A shoot point, in front of the hit box and the block box.</summary>
    static Transform Point(GameObject fighter, float x, float y)
    {
        // At x 2, a 0.3 shot spans 1.85 to 2.15, clear of the block's front edge at 1.6.
        return Make("shootPoint", x, y, null, fighter).transform;
    }

    static GameObject Shot1(string name)
    {
        GameObject shot = Engine.Prefab(Make(name, 0, 0, name));
        // The "bullet" tag and the 0.3 square box set plain shots apart from the "sword" blades
        // built by Shot2.
        shot.tag = "bullet";
        Box(shot, 0.3f, 0.3f);
        BulletType1 bullet = shot.AddComponent<BulletType1>();
        bullet.Rb = shot.AddComponent<Rigidbody2D>();
        bullet.dust = dustFx;
        bullet.blood = bloodFx;
        bullet.chop = chopFx;
        bullet.rebound = reboundFx;
        return shot;
    }

    /// <summary>A blade shot; only a dangerous one draws blood and trails dust.</summary>
    static GameObject Shot2(string name, bool danger)
    {
        GameObject shot = Engine.Prefab(Make(name, 0, 0, name));
        shot.tag = "sword";
        Box(shot, 0.4f, 1.5f);
        BulletType2 blade = shot.AddComponent<BulletType2>();
        blade.Rb = shot.AddComponent<Rigidbody2D>();
        // The blade's point is a child 0.2 ahead of its centre, so it moves and mirrors with the
        // blade.
        blade.point = Make("point", 0.2f, 0, null, shot).transform;
        blade.blood = bloodFx;
        blade.dust = dustFx;
        blade.danger = danger;
        return shot;
    }

    /// <summary>An effect prefab that clears itself after its hangtime.</summary>
    static GameObject Effect(string name, float hangtime)
    {
        GameObject effect = Engine.Prefab(Make(name, 0, 0, name));
        effect.AddComponent<dust>().hangtime = hangtime;
        return effect;
    }

    static BoxCollider2D Box(GameObject gameObject, float width, float height)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static GameObject Make(string name, float x = 0, float y = 0, string sprite = null, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        // Parenting comes before the local position, so x and y are relative to the parent. A null
        // parent makes a root whose local position is its world position.
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        if (sprite != null)
        {
            // The sprite is only a named placeholder; Screen prints this name in brackets.
            gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
        }
        return gameObject;
    }
}
