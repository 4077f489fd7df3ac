// The host's part: builds what the game's scenes hold (Load 0, Beehive 1, Boss 2, End 3), with the
// object names, tags and children that the scripts look up, the prefabs they instantiate, and blank
// placeholders for art.
using System;
using UnityEngine;

/// <summary>
/// Holds the scene builders and the prefab makers. Each prefab is made with Make, given its
/// components through With and passed to Engine.Prefab, and that result is what the script fields
/// hold.
/// </summary>
public static class Scenes {

	/// <summary>
	/// The order of both lists sets the order of allItems in BuildLoad: the 17 active items take
	/// indexes 0 to 16, and the 42 passive ones follow from 17. Each name becomes both the item
	/// object's name and its itemName.
	/// </summary>
	public static readonly string[] activeItems = {
		"Heal Self I", "Heal Self II", "Heal Self III", "Bomb", "Invincibility I", "Invincibility II", "Invincibility III",
		"Turret", "Shield I", "Shield II", "Shield III", "Clone I", "Clone II", "Clone III", "Stun I", "Stun II", "Stun III" };
	public static readonly string[] passiveItems = {
		"Minor Health Regeneration", "Major Health Regeneration", "Health Drop Strength I", "Health Drop Strength II",
		"Health Drop Chance I", "Health Drop Chance II", "Score Drops I", "Score Drops II", "Score Drop Chance I",
		"Score Drop Chance II", "Max Health I", "Max Health II", "Max Health III", "Movement Speed", "Shotsize I",
		"Shotsize II", "Shotsize III", "Bleeding DMG", "Fast Bleeding DMG", "Strong Bleeding DMG", "Shotspeed",
		"Minor Bee-Heal", "Major Bee-Heal", "Slower Reinfection I", "Slower Reinfection II", "No Reinfection",
		"Wings of Steel I", "Wings of Steel II", "Wings of Awe I", "Wings of Awe II", "Wings of Awe III", "Bomb DMG I",
		"Bomb DMG II", "Bomb DMG III", "Bomb Range I", "Bomb Range II", "Guard I", "Guard II", "Guard III",
		"Stun Chance I", "Stun Chance II", "Stun Chance III" };

	/// <summary>
	/// Ties each scene name to the method that fills that scene; these are the names that Program
	/// starts with and that the load command takes.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene("Load", BuildLoad);
		Engine.RegisterScene("Beehive", BuildBeehive);
		Engine.RegisterScene("Boss", BuildBoss);
		Engine.RegisterScene("End", BuildEnd);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent:
	/// Make("Door", "Untagged", exit) puts the door exactly on its exit spot.
	/// </summary>
	public static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var go = new GameObject(name);
		go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The name lets a texture be told apart in printed fields. Without sizes given, the texture is
	/// 64 by 64.
	/// </summary>
	public static Texture2D Tex(string name, int width = 64, int height = 64) {
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>
	/// Every call gives a new skin, so no two scripts share one.
	/// </summary>
	static GUISkin Skin() { return new GUISkin(); }

	/// <summary>
	/// fill runs on the component after it has been added, and the component is returned for
	/// further use.
	/// </summary>
	static T With<T>(GameObject go, Action<T> fill = null) where T : Component, new() {
		T c = go.AddComponent<T>();
		if (fill != null) fill(c);
		return c;
	}

	/// <summary>
	/// Passing enabled false leaves the collider in place but turned off, as for the exit spots and
	/// the player's shield.
	/// </summary>
	static void Sphere(GameObject go, float radius, bool trigger, bool enabled = true) {
		With<SphereCollider>(go, c => { c.radius = radius; c.isTrigger = trigger; c.enabled = enabled; });
	}

	/// <summary>
	/// Both components go on one object, which is then registered as a prefab with the given name
	/// and tag.
	/// </summary>
	static GameObject Particles(string name, string tag) {
		GameObject p = Make(name, tag);
		With<ParticleSystem>(p);
		With<ParticleSystemAutoDestroy>(p);
		return Engine.Prefab(p);
	}

	/// <summary>
	/// The height 2.41 is the one that scrMainCamera and scrMapCamera reset to. Turning 90 degrees
	/// about x makes the camera look straight down.
	/// </summary>
	static GameObject Camera(string name, string tag, float size) {
		GameObject cam = Make(name, tag, null, 0, 2.41f, 0);
		cam.transform.Rotate(90, 0, 0);
		With<Camera>(cam, c => c.orthographicSize = size);
		return cam;
	}

	/// <summary>
	/// The drop's name is also its tag, and its sphere is a trigger, so other objects pass through
	/// it and only raise trigger events.
	/// </summary>
	static GameObject Drop<T>(string name) where T : ADrop, new() {
		GameObject drop = Make(name, name);
		With<T>(drop);
		Sphere(drop, 0.05f, true);
		return Engine.Prefab(drop);
	}

	/// <summary>
	/// Every enemy gets its own damage-particle and score-drop prefabs. BuildLoad tags both kinds
	/// EnemySmall, which is the tag BulletScript checks to end a shot.
	/// </summary>
	static GameObject Enemy(string name, string tag, float health, float damage, float range, GameObject spit) {
		GameObject enemy = Make(name, tag);
		With<AEnemyTemplate>(enemy, e => {
			e.eFullHealth = health; e.eDamage = damage; e.eAttackRange = range; e.spitParticles = spit;
			e.damageParticles = Particles("EnemyDamage", "EnemyHead");
			e.scoreDrop = Drop<ScoreDrop>("ScoreDrop");
		});
		Sphere(enemy, 0.06f, true);
		return Engine.Prefab(enemy);
	}

	/// <summary>
	/// withScript is false only for the inventory's two templates, which carry no scrItem. Every
	/// other item gets an icon, an activeCooldown of 2 and its name in brackets as the description.
	/// </summary>
	static GameObject Item(string itemName, string tag, bool withScript) {
		GameObject item = Make(itemName, tag);
		if (withScript) With<scrItem>(item, i => { i.itemName = itemName; i.itemDescription = "(" + itemName + ")"; i.itemIcon = Tex(itemName); i.activeCooldown = 2; });
		With<MeshRenderer>(item);
		Sphere(item, 0.08f, true);
		// Each item holds an ItemMesh child whose own child, ItemMeshChild, carries the renderer.
		GameObject mesh = Make("ItemMesh", "Untagged", item);
		With<MeshRenderer>(Make("ItemMeshChild", "Untagged", mesh));
		return Engine.Prefab(item);
	}

	// Door spots sit 0.7 from the room's centre toward each of the six neighbours (1.73 away), so
	// facing spots of two neighbours are 0.33 apart and spots of one room 0.7. The room is turned
	// -90 degrees about x after it is made, so a floor point (x, z) is laid out at (x, -z, 0).
	static GameObject Hex() {
		GameObject room = Make("Hex", "HexRoom");
		With<scrRoom>(room);
		// Exit k+1 sits at an angle of k times 60 degrees, so exitHex1 is at (0.7, 0) and exitHex2
		// at (0.35, -0.606). Each exit starts with its collider and renderer off and a hidden Door
		// child.
		for (int k = 0; k < 6; k++) {
			float a = k * 60 * Mathf.Deg2Rad;
			GameObject exit = Make("exitHex" + (k + 1), "ExitHex", room, 0.7f * (float)Math.Cos(a), -0.7f * (float)Math.Sin(a));
			Sphere(exit, 0.1f, true, false);
			With<MeshRenderer>(exit, r => r.enabled = false);
			With<MeshRenderer>(Make("Door", "Untagged", exit), r => r.enabled = false);
		}
		Make("levelExitHex", "LevelExit", room, 0.35f, -0.2f);
		// miniHex0 is the centre. The other five sit 0.4 out at 90, 150, 210, 270 and 330 degrees,
		// so miniHex1 is at (0, -0.4).
		Make("miniHex0", "MiniHex", room);
		for (int k = 0; k < 5; k++) {
			float a = (90 + k * 60) * Mathf.Deg2Rad;
			Make("miniHex" + (k + 1), "MiniHex", room, 0.4f * (float)Math.Cos(a), -0.4f * (float)Math.Sin(a));
		}
		With<MeshRenderer>(Make("Ceiling", "Untagged", room));
		With<MeshRenderer>(Make("Floor", "TransparentFloor", room));
		return Engine.Prefab(room);
	}

	/// <summary>
	/// The player is scaled to 0.1 before its script is filled, so the turret made inside the fill
	/// copies that scale. The bullet, turret, bomb and clone prefabs are each built there as
	/// separate objects.
	/// </summary>
	static GameObject Player() {
		GameObject player = Make("Player", "Player");
		player.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		With<PlayerScript>(player, p => {
			GameObject bullet = Make("Bullet");
			With<BulletScript>(bullet);
			// The shot has a Rigidbody and a solid sphere, so it can enter enemy triggers and also
			// collide with solid objects; BulletScript removes it in either case.
			With<Rigidbody>(bullet);
			Sphere(bullet, 0.02f, false);
			p.bullet = Engine.Prefab(bullet);
			GameObject turret = Make("Turret");
			turret.transform.localScale = player.transform.localScale;
			Make("Head", "Untagged", turret);
			GameObject turretBullet = Make("TurretBullet");
			With<TurretBullet>(turretBullet);
			With<Rigidbody>(turretBullet);
			Sphere(turretBullet, 0.02f, false);
			With<Turret>(turret, t => t.turretBullet = Engine.Prefab(turretBullet));
			p.turret = Engine.Prefab(turret);
			GameObject bomb = Make("Bomb");
			With<Bomb>(bomb);
			p.bomb = Engine.Prefab(bomb);
			GameObject clone = Make("Clone");
			With<Clone>(clone);
			p.clone = Engine.Prefab(clone);
			p.damageParticles = Particles("PlayerDamage", "PlayerChest");
			p.defaultTexture = Tex("default");
			p.invincibleTexture = Tex("invincible");
			p.healthbar = Tex("healthbar");
			p.textLines = Tex("textLines");
			p.skin = Skin();
		});
		With<Rigidbody>(player);
		Sphere(player, 0.05f, false);
		GameObject mesh = Make("PlayerMesh", "Untagged", player);
		With<Animator>(mesh);
		With<MeshRenderer>(Make("bee", "Untagged", mesh));
		// The shield starts hidden with its 0.15 sphere turned off, three times the radius of the
		// player's 0.05.
		GameObject shield = Make("Shield", "Untagged", player);
		With<MeshRenderer>(shield, r => r.enabled = false);
		Sphere(shield, 0.15f, false, false);
		With<TrailRenderer>(Make("TrailL", "TrailL", player));
		With<TrailRenderer>(Make("TrailR", "TrailR", player));
		Make("Chest", "PlayerChest", player);
		return Engine.Prefab(player);
	}

	/// <summary>
	/// Load makes the objects that scripts look up by name (SoundObject, DontDestroyOnLoad and
	/// GameLogic) as well as the menu camera.
	/// </summary>
	static void BuildLoad() {
		GameObject sound = Make("SoundObject");
		// playOnAwake is off, so the effect source stays quiet until a clip is played through it.
		With<AudioSource>(sound, s => s.playOnAwake = false);
		With<AudioController>(sound, a => {
			a.shootClip = new AudioClip { name = "shoot" }; a.meleeClip = new AudioClip { name = "melee" };
			a.activePickupClip = new AudioClip { name = "pickupActive" }; a.passivePickupClip = new AudioClip { name = "pickupPassive" };
			a.buttonClip = new AudioClip { name = "button" }; a.doorClip = new AudioClip { name = "door" };
			a.gameOverClip = new AudioClip { name = "gameOver" };
		});
		// The four layer names match AudioController's list and its "<Layer>Layer" lookup. Each
		// layer loops at volume 0 until AdjustSoundLayer raises it.
		foreach (string layer in new[] { "Atmo", "Enemy", "Bee", "Health" }) {
			With<AudioSource>(Make(layer + "Layer", "Untagged", sound), s => { s.loop = true; s.volume = 0; s.clip = new AudioClip { name = layer }; });
		}

		GameObject stats = Make("DontDestroyOnLoad");
		With<scrStats>(stats);

		GameObject logic = Make("GameLogic");
		With<scrBeehive>(logic, b => {
			b.hex = Hex();
			// Health, damage and reach are 30, 5 and 0.12 for the melee parasite, and 20, 3 and
			// 0.5 for the ranged one, which also has spit particles.
			b.enemySmall = Enemy("EnemySmall", "EnemySmall", 30, 5, 0.12f, null);
			b.enemyRanged = Enemy("EnemyRanged", "EnemySmall", 20, 3, 0.5f, Particles("EnemySpit", "Untagged"));
			// The rock's sphere is solid, unlike the trigger spheres of drops, enemies, bees and
			// the level exit.
			GameObject rock = Make("Rock", "Levelcontent");
			Sphere(rock, 0.06f, false);
			b.rock = Engine.Prefab(rock);
			GameObject bee = Make("Bee", "Bee");
			With<Bee>(bee, s => {
				s.healthDrop = Drop<HealthDrop>("HealthDrop");
				s.healParticles = Particles("HealParticles", "Untagged");
				s.drainParticles = Particles("DrainParticles", "Untagged");
			});
			Sphere(bee, 0.1f, true);
			With<SpriteRenderer>(Make("BeeInfection", "Untagged", bee));
			With<SpriteRenderer>(Make("BeeInfectionBase", "Untagged", bee));
			With<Animator>(Make("BeeMesh", "Untagged", bee));
			b.bee = Engine.Prefab(bee);
			GameObject guiBee = Make("GuiBee");
			With<Animator>(Make("GuiBeeMesh", "Untagged", guiBee));
			b.guiBee = Engine.Prefab(guiBee);
			GameObject levelExit = Make("LevelExit", "Levelcontent");
			Sphere(levelExit, 0.1f, true);
			b.levelExit = Engine.Prefab(levelExit);
			b.allItems = new GameObject[activeItems.Length + passiveItems.Length];
			for (int i = 0; i < activeItems.Length; i++) b.allItems[i] = Item(activeItems[i], "ActiveItem", true);
			for (int i = 0; i < passiveItems.Length; i++) b.allItems[activeItems.Length + i] = Item(passiveItems[i], "PassiveItem", true);
			// These cameras are prefabs held by scrBeehive; BuildBeehive makes its scene cameras
			// separately.
			GameObject mainCam = Camera("Main Camera", "MainCamera", 1.2f);
			With<scrMainCamera>(mainCam);
			b.mainCamPrefab = Engine.Prefab(mainCam);
			GameObject mapCam = Camera("Map Camera", "Untagged", 1);
			With<scrMapCamera>(mapCam);
			b.mapCamPrefab = Engine.Prefab(mapCam);
			b.playerPrefab = Player();
			b.exitMat = new Material();
		});
		With<scrInventory>(logic, i => {
			// The inventory script starts disabled, and its two item templates below are made
			// without scrItem.
			i.enabled = false;
			i.cooldown1 = Tex("cooldown1"); i.cooldown2 = Tex("cooldown2"); i.cooldown3 = Tex("cooldown3");
			i.cooldown4 = Tex("cooldown4"); i.cooldown5 = Tex("cooldown5"); i.cooldown6 = Tex("cooldown6");
			i.cooldownDone = Tex("cooldownDone");
			i.skin = Skin();
			i.itemGOactive = Item("ItemActive", "ActiveItem", false);
			i.itemGOpassive = Item("ItemPassive", "PassiveItem", false);
		});
		With<scrMainGUI>(logic, g => {
			// The full-screen textures are 1280 by 720, the health bars 200 by 20 and the boss
			// bars 250 by 20.
			g.guiBase = Tex("guiBase", 1280, 720); g.pauseImage = Tex("pause", 1280, 720);
			g.skin = Skin(); g.menuskin = Skin();
			g.bgImage = Tex("healthBackground", 200, 20); g.fgImage = Tex("healthForeground", 200, 20);
			g.bgImageBoss = Tex("bossBackground", 250, 20); g.fgImageBoss = Tex("bossForeground", 250, 20);
			g.overMaxPlayerHealth = Tex("overMax");
			// These are render textures for the GUI bees (400 by 200) and the minimap (400 by
			// 400).
			g.guiBeeTexture = new RenderTexture(400, 200, 0) { name = "guiBees" };
			g.miniMapTexture = new RenderTexture(400, 400, 0) { name = "miniMap" };
		});

		GameObject menu = Make("MenuCamera");
		With<Camera>(menu);
		With<scrStart>(menu, s => {
			s.menuSkin = Skin(); s.introSkin = Skin(); s.introSkin2 = Skin();
			s.menuBase = Tex("menu", 1280, 720); s.aboutBase = Tex("about", 1280, 720);
			s.load3dgui = new RenderTexture(1280, 720, 0) { name = "load3d" };
			s.introOverlay = Tex("introOverlay", 1280, 720);
			// There are three intro render textures, one for each of the three intro texts below.
			s.allIntroImages = new RenderTexture[3];
			for (int i = 0; i < 3; i++) s.allIntroImages[i] = new RenderTexture(1280, 720, 0) { name = "intro" + (i + 1) };
			s.allIntroTexts = new[] {
				"The hive is sick: parasites have taken the rooms and infected the bees.",
				"Drain the parasites to heal the bees, and find the way down to the queen.",
				"WASD to move, click to shoot, right click to strike, E for doors, Q to heal." };
		});
	}

	static void BuildBeehive() {
		// The Beehive scene holds only these two cameras with their scripts. The map camera's size
		// of 1 equals scrMapCamera's default margin.
		With<scrMainCamera>(Camera("Main Camera", "MainCamera", 1.2f));
		With<scrMapCamera>(Camera("Map Camera", "Untagged", 1));
	}

	static void BuildBoss() {
		// The Boss scene's main camera gets no scrMainCamera, and BossHex has neither the HexRoom
		// tag nor any exit spots.
		Camera("Main Camera", "MainCamera", 1.2f);
		GameObject bossHex = Make("BossHex");
		With<scrRoom>(bossHex);
		With<MeshRenderer>(Make("Ceiling", "Untagged", bossHex));
		// The queen stands at (0.5, 0.37, 0) with 300 health, 10 damage and 0.2 reach. On death,
		// EnemyBossScript calls StageComplete on GameLogic instead of destroying itself.
		GameObject boss = Make("EnemyBoss", "EnemyBoss", null, 0.5f, 0.37f, 0);
		With<EnemyBossScript>(boss, e => {
			e.eFullHealth = 300; e.eDamage = 10; e.eAttackRange = 0.2f;
			e.damageParticles = Particles("EnemyDamage", "EnemyHead");
			e.scoreDrop = Drop<ScoreDrop>("ScoreDrop");
		});
		// Her trigger sphere of 0.15 is larger than the 0.06 of the other enemies.
		Sphere(boss, 0.15f, true);
	}

	static void BuildEnd() {
		// The End scene holds only this camera, with scrEnd's game-over texture, skin and render
		// texture.
		GameObject cam = Make("CameraEnd");
		With<Camera>(cam);
		With<scrEnd>(cam, e => {
			e.gameOverBase = Tex("gameOver", 1280, 720);
			e.menuSkin = Skin();
			e.end3dgui = new RenderTexture(1280, 720, 0) { name = "end3d" };
		});
	}
}
