// The host's part of the game: it builds each scene in code with the engine stand-in, as the
// engine would from the scene files, and registers it by name. Art is blank placeholders.
// An object that the scripts find by name carries that name; every other object is named after
// the field that holds it, an array's members with their index added.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Register adds the Resources prefabs and the four scene builders by name, and Program calls it
/// before loading "[SplashScene]". Each builder creates its objects and fills the scripts' public
/// fields, often through Bind, so the scripts find their references in place.
/// </summary>
public static class Scenes
{
	/// <summary>The server stand-in's default address.</summary>
	public static string ServerUrl = "127.0.0.1";
	/// <summary>
	/// Program replaces this and ServerUrl from --server before Register runs. The StartUp builder
	/// copies both into the Network object.
	/// </summary>
	public static int ServerPort = 8765;
	/// <summary>The build's version, which StartUp checks with the server.</summary>
	public static int Version = 1;

	/// <summary>Array sizes of the fields that Bind fills; three when not named here.</summary>
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
	{
		{ "LockFigure", 2 }, { "LockStage", 2 }, { "AnimatorController", 9 }, { "textBadgeNames", 5 },
		{ "imageCharacterSkills", 5 }, { "controllerCharacters", 5 }, { "btnSkillUpgrade", 10 },
		{ "txtSkillDes", 10 }, { "textUpgradeCoinCount", 10 }, { "textSkill", 10 },
	};

	/// <summary>
	/// These are the element types that an unnamed Bind creates for unset fields. A field of any
	/// other type is filled only when it is named.
	/// </summary>
	static readonly Type[] Controls = { typeof(Button), typeof(Text), typeof(Image), typeof(InputField), typeof(Toggle), typeof(ParticleSystem), typeof(Animator), typeof(Sprite), typeof(RuntimeAnimatorController) };

	/// <summary>Registers the scenes and the prefabs that the scripts load from Resources.</summary>
	public static void Register()
	{
		// The dialog prefab holds a Text child and a Button child, the button with an Image beside
		// it.
		GameObject dialog = Prefab("Panel Dialog", typeof(RectTransform), typeof(Image));
		Ui("Text", dialog.transform, typeof(Text));
		Ui("Button", dialog.transform, typeof(Image), typeof(Button));
		Resources.Add("prefab/ui/panel dialog", dialog);
		GameObject loading = Prefab("Panel Loading", typeof(RectTransform), typeof(Image));
		Ui("Text", loading.transform, typeof(Text)).GetComponent<Text>().text = "...";
		Resources.Add("prefab/ui/panel loading", loading);
		// Runs i from 1 to 3, registering "bullet 101" to "bullet 103" and "Feature Panel 1" to
		// "Feature Panel 3".
		for (int i = 1; i <= 3; i++)
		{
			Resources.Add("prefab/bullet/bullet 10" + i, Bullet("bullet 10" + i));
			Resources.Add("prefab/UI/Feature Panel " + i, Prefab("Feature Panel " + i, typeof(RectTransform), typeof(Image)));
		}
		// These bracketed names are the keys LoadScene takes; Program loads "[SplashScene]" first.
		SceneManager.AddScene("[SplashScene]", Splash);
		SceneManager.AddScene("[StartScene]", StartUp);
		SceneManager.AddScene("[IntroScene]", Intro);
		SceneManager.AddScene("[PlayScene]", Play);
	}

	static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// Passing false to SetParent keeps the object's local placement. A null parent leaves it
		// at the scene root.
		go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		// Puts RectTransform ahead of the given components. Ui("Button", t, typeof(Image),
		// typeof(Button)) adds RectTransform, Image and Button in that order.
		return Obj(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
	}

	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// Left unparented and marked as a prefab, for the fields that take prefabs.
		go.isPrefab = true;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Inactive(GameObject go)
	{
		// Returns the same object, so hiding can happen inside an assignment.
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Makes a control under parent for each named field of c, or for each unset control field when
	/// none is named, and sets the field to it; sprites and animator controllers are placeholders.
	/// </summary>
	static void Bind(Component c, Transform parent, params string[] names)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// With names, only those fields are bound, whatever their type. Without names, a field
			// is bound only when it is still null and its type is in Controls. So an unnamed Bind
			// skips fields already set by earlier named calls, which is why the scenes bind named
			// fields under their panels first and sweep the rest afterwards.
			if (names.Length > 0 ? !names.Contains(f.Name) : f.GetValue(c) != null || !Controls.Contains(t)) continue;
			if (!f.FieldType.IsArray)
			{
				f.SetValue(c, Make(t, f.Name, parent));
				continue;
			}
			// Arrays take their size from Sizes, or 3 by default. Members are named field plus
			// index, e.g. textSkill0 to textSkill9.
			Array a = Array.CreateInstance(t, Sizes.TryGetValue(f.Name, out int n) ? n : 3);
			for (int i = 0; i < a.Length; i++) a.SetValue(Make(t, f.Name + i, parent), i);
			f.SetValue(c, a);
		}
	}

	static object Make(Type t, string name, Transform parent)
	{
		// Types that are neither components nor GameObject, such as Sprite and
		// RuntimeAnimatorController, are loaded from Resources by the field's name instead of
		// being created.
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) return Resources.Load(name, t);
		GameObject go = Ui(name, parent);
		// A Button gets an Image on the same object.
		if (t == typeof(Button)) go.AddComponent<Image>();
		if (t == typeof(GameObject)) return go;
		// Transform and RectTransform fields take the object's own transform, which Ui already
		// added, rather than a second component.
		return t == typeof(RectTransform) || t == typeof(Transform) ? go.transform : go.AddComponent(t);
	}

	static Transform Canvas()
	{
		// Being parentless, it prints as a root in Host.Screen.
		return Ui("Canvas", null).transform;
	}

	static GameObject FadeImage(string name)
	{
		return Prefab(name, typeof(RectTransform), typeof(Image));
	}

	static void Splash()
	{
		// The splash scene is just this loader, given a canvas and a fade-in prefab.
		SpineAnimationLoadScene splash = Obj("SpineAnimationLoadScene", null).AddComponent<SpineAnimationLoadScene>();
		splash.canvas = Canvas();
		splash.fadeIn = FadeImage("Fade In");
	}

	static void StartUp()
	{
		Canvas();
		GameObject holder = Obj("StaticHolder", null);
		// Network and GameDataLoader sit under StaticHolder, which StartUp receives as
		// mStaticHolder.
		Network network = Obj("Network", holder.transform).AddComponent<Network>();
		network.mPublicAdress = new WebAdress { url = ServerUrl, port = ServerPort };
		// Both addresses point at ServerUrl and ServerPort.
		network.mLocalAdress = network.mPublicAdress;
		Obj("GameDataLoader", holder.transform, typeof(GameDataLoader));
		// global:: names the StartUp type, because inside Scenes the bare name StartUp means this
		// builder method. Missile and Enemy below need it for the same reason.
		global::StartUp startUp = Obj("StartUp", null).AddComponent<global::StartUp>();
		startUp.version = Version;
		startUp.mStaticHolder = holder;
	}

	/// <summary>The scene's AudioManager: effects by name, the loop source, and the music, if any, playing from the start.</summary>
	static void AudioManager(string music)
	{
		GameObject audio = Obj("AudioManager", null);
		AudioSource source = audio.AddComponent<AudioSource>();
		// With no music, no clip is loaded and playOnAwake stays false, so Intro's AudioManager
		// starts silent.
		source.clip = music == null ? null : Resources.Load<AudioClip>(music);
		source.playOnAwake = music != null;
		AudioManagerS manager = audio.AddComponent<AudioManagerS>();
		// This child source is the one AudioManagerS uses for looping effects. With playOnAwake
		// off, it stays silent until PlayLoopSFX gives it a clip.
		manager.mLoopSource = Obj("mLoopSource", audio.transform, typeof(AudioSource)).GetComponent<AudioSource>();
		manager.mLoopSource.playOnAwake = false;
	}

	/// <summary>The runner: Player_Move and Player_Get, its coin collector, shoot point and power effects.</summary>
	static GameObject Runner(bool kinematic)
	{
		GameObject p = Prefab("Basic_Player");
		p.tag = "Player";
		// Layer 11 is one of the layers Enemy ignores, as noted there. The coin collector shares
		// it.
		p.layer = 11;
		// Intro passes true, for a display-only runner. Play passes false, so physics moves the
		// runner.
		p.AddComponent<Rigidbody>().isKinematic = kinematic;
		p.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1.2f, 0.3f);
		Player_Move move = p.AddComponent<Player_Move>();
		move.Jump_Power = 6f;
		move.mRunEffect = Obj("fx_run", p.transform);
		move.mJumpEffect = Prefab("fx_jump");
		p.AddComponent<Player_Get>();
		GameObject collector = Obj("Coin_Collector", p.transform);
		collector.layer = 11;
		collector.AddComponent<Rigidbody>().isKinematic = true;
		// A trigger sphere on a kinematic Rigidbody reports overlaps without being pushed.
		collector.AddComponent<SphereCollider>().isTrigger = true;
		// The hero shoots ahead and down, so that bullets reach enemies on the ground.
		Transform shoot = Obj("Shoot Point", p.transform).transform;
		shoot.localPosition = new Vector3(0.6f, 0.3f, 0);
		shoot.localRotation = Quaternion.Euler(0, 0, -25);
		foreach (string fx in new[] { "fx_hudun", "fx_xishou", "fx_green_nengliang", "fx_red_nengliang", "fx_purple_nengliang" })
			Inactive(Obj(fx, p.transform));
		return p;
	}

	/// <summary>Hero models 101 to 105 in figures 1 to 3, and the follower models 101 to 103.</summary>
	static CharacterHolder Holder(GameObject go, bool kinematic)
	{
		CharacterHolder holder = go.AddComponent<CharacterHolder>();
		holder.mBasicPrefab = Runner(kinematic);
		// Index i maps to hero 101 + i / 3 in figure i % 3 + 1, the order CharacterHolder.GetHero
		// reads. Hero 102 figure 2 is i = 4, and GetHero computes (102 − 101) * 3 + 2 − 1 = 4.
		holder.mHeroModels = Enumerable.Range(0, 15).Select(i => Prefab("hero " + (101 + i / 3) + " figure " + (i % 3 + 1), typeof(Animator)).transform).ToArray();
		// Three followers, 101 to 103, the slots GetXiaodi chooses from.
		holder.mXiaodiModels = Enumerable.Range(0, 3).Select(i => Prefab("follower " + (101 + i), typeof(Animator)).transform).ToArray();
		return holder;
	}

	static void Intro()
	{
		Transform canvas = Canvas();
		AudioManager(null);
		Intro_Manager intro = Obj("Intro_Manager", null).AddComponent<Intro_Manager>();
		intro.canvas = canvas;
		// Each of the five panels starts inactive.
		intro.panelLogin = Inactive(Ui("Panel Login", canvas));
		intro.panelPhoneRegister = Inactive(Ui("Panel Phone Register", canvas));
		intro.panelMain = Inactive(Ui("Panel Main", canvas));
		intro.panelSetting = Inactive(Ui("Panel Setting", canvas));
		intro.panelCharacter = Inactive(Ui("Panel Character", canvas));
		intro.imgFadeIn = FadeImage("Fade In");
		intro.imgFadeOut = FadeImage("Fade Out");
		// Each named control is placed under its own panel, so Host can click it by a path such as
		// "Panel Login/btnGuestLogin".
		Bind(intro, intro.panelLogin.transform, "btnGuestLogin", "btnPhoneRegister");
		Bind(intro, intro.panelPhoneRegister.transform, "inputPhoneNumber", "inputVerifyCode", "btnGetVerifyCode", "imgGetCode", "txtCount", "btnConfirmMobile", "btnInputPhoneBack");
		Bind(intro, intro.panelMain.transform, "txtScore", "btnStart", "btnCharacter", "btnSetting");
		Bind(intro, intro.panelSetting.transform, "txtUid", "btnLogout", "btnSettingBack");

		// The three-hero screen listens on the canvas, an active parent of Panel Character.
		Transform heroes = intro.panelCharacter.transform;
		CharacterSelect2 select2 = canvas.gameObject.AddComponent<CharacterSelect2>();
		// A second CharacterHolder, with a kinematic runner, sits on the canvas beside
		// CharacterSelect2.
		Holder(canvas.gameObject, true);
		select2.panelMain = intro.panelMain;
		select2.panelCharacterSelect = intro.panelCharacter;
		Transform controls2 = Ui("CharacterSelect2", heroes).transform;
		select2.panelCoinStore = Inactive(Ui("panelCoinStore", controls2));
		// Every control CharacterSelect2 still lacks goes under its own CharacterSelect2 object
		// inside Panel Character.
		Bind(select2, controls2);

		// The five-hero screen, its toggles switching Character and Skill And Prop.
		CharacterSelect select = heroes.gameObject.AddComponent<CharacterSelect>();
		Holder(heroes.gameObject, true);
		select.panelMain = intro.panelMain;
		select.panelCharacterSelect = Inactive(Ui("Character", heroes));
		select.panelSkillAndProp = Inactive(Ui("Skill And Prop", heroes));
		Transform controls = Ui("CharacterSelect", select.panelCharacterSelect.transform).transform;
		select.panelHint = Inactive(Ui("panelHint", controls));
		// btnSure is bound under panelHint before the sweep below, which would otherwise put it
		// under controls.
		Bind(select, select.panelHint.transform, "btnSure");
		// These toggles sit under a second object named CharacterSelect directly under Panel
		// Character. The other controls sit under Character/CharacterSelect, so the two paths
		// differ.
		Bind(select, Ui("CharacterSelect", heroes).transform, "toggleCharacterSelect", "toggleSkillAndProp");
		ToggleGroup tabs = heroes.gameObject.AddComponent<ToggleGroup>();
		// One ToggleGroup holds both tabs, so turning one on turns the other off. The Character
		// tab starts on.
		select.toggleCharacterSelect.group = select.toggleSkillAndProp.group = tabs;
		select.toggleCharacterSelect.isOn = true;
		Bind(select, controls, "objCharacterSelect", "objStageSelect");
		Bind(select, controls);
		// imageCharacter comes from the sweep above, so the Animator can be added only after it.
		select.imageCharacter.gameObject.AddComponent<Animator>();

		SkillAndProp skills = select.panelSkillAndProp.AddComponent<SkillAndProp>();
		Transform controls3 = Ui("SkillAndProp", select.panelSkillAndProp.transform).transform;
		skills.panelHint = Inactive(Ui("panelHint", controls3));
		Bind(skills, skills.panelHint.transform, "btnSure");
		// Follows the same order as CharacterSelect: btnSure under the hint panel first, then the
		// rest under the SkillAndProp object.
		Bind(skills, controls3);

		GameObject fade = Ui("_fade", canvas, typeof(Image));
		// Fade reads the Image on its own object, so the Image must already be on this GameObject.
		intro._fade = fade.AddComponent<Fade>();

		IntroBGMManager bgm = Obj("IntroBGMManager", null).AddComponent<IntroBGMManager>();
		bgm.Intro = Obj("Intro", bgm.transform, typeof(AudioSource)).GetComponent<AudioSource>();
		bgm.Intro.clip = Resources.Load<AudioClip>("Audio/IntroBGM");
		bgm.Camp = Obj("Camp", bgm.transform, typeof(AudioSource)).GetComponent<AudioSource>();
		bgm.Camp.clip = Resources.Load<AudioClip>("Audio/CampBGM");
		// The Camp source gets its clip but starts disabled, while the Intro source stays enabled.
		bgm.Camp.enabled = false;
		bgm.CampUI = intro.panelCharacter;
	}

	static AnimationCurve Wave(float height, float seconds)
	{
		// Rises from 0 to height at half the period and returns to 0 at its end. Wave(0.5f, 1f)
		// peaks at 0.5 when t is 0.5.
		AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(seconds / 2, height), new Keyframe(seconds, 0));
		// Loop wrapping repeats the wave past its last key, which matters because the springs
		// evaluate it at Time.time.
		curve.preWrapMode = curve.postWrapMode = WrapMode.Loop;
		return curve;
	}

	static GameObject Effect(string name)
	{
		return Prefab(name, typeof(ParticleSystem), typeof(RecycleItem));
	}

	/// <summary>
	/// Adds a box collider of the given size after the listed components; most items are 4 deep in
	/// z.
	/// </summary>
	static GameObject Item(string name, string tag, Vector3 size, bool trigger, params Type[] components)
	{
		GameObject go = Prefab(name, components);
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static GameObject Bomb(string name, float size, params Type[] components)
	{
		// Bombs are square in x and y, tagged "bomb", and triggers. "bomb big" passes 1.4 where
		// the others pass 0.8.
		GameObject bomb = Item(name, "bomb", new Vector3(size, size, 4), true, components);
		Obj("zhandan_mx", bomb.transform);
		return bomb;
	}

	static GameObject Bullet(string name)
	{
		// Unlike the trigger pickups, bullets have solid colliders.
		GameObject bullet = Item(name, "hero bullet", new Vector3(0.3f, 0.3f, 0.3f), false, typeof(RecycleBullet));
		// Without gravity, a bullet keeps its line of flight.
		bullet.AddComponent<Rigidbody>().useGravity = false;
		GameObject trail = Obj("fx_jianshi_01", bullet.transform);
		Obj("lizi", trail.transform, typeof(ParticleSystem));
		Obj("jian_qiliu", trail.transform, typeof(ParticleSystem), typeof(TrailRenderer));
		return bullet;
	}

	static GameObject Missile()
	{
		GameObject missile = Prefab("missile", typeof(LineRenderer), typeof(global::Missile));
		missile.GetComponent<LineRenderer>().enabled = false;
		global::Missile m = missile.GetComponent<global::Missile>();
		// Gives a wave 0.3 units high with a 0.5-second period.
		m.curve = Wave(0.3f, 0.5f);
		m.mSign = Prefab("missile sign", typeof(RectTransform), typeof(Image), typeof(MissileSignPosition));
		// The warning zone lies 14 units behind the missile, so it fires while the missile is still ahead.
		BoxCollider zone = missile.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.center = new Vector3(-14, 0, 0);
		zone.size = new Vector3(2, 20, 4);
		// The moving part is this child, with a 12 horizontal and 1 vertical speed, the "missile"
		// tag, and a 1.2 by 0.5 trigger.
		GameObject body = Obj("body", missile.transform, typeof(Move2Left));
		body.tag = "missile";
		body.GetComponent<Move2Left>().mHorizontalSpeed = 12f;
		body.GetComponent<Move2Left>().mVerticalSpeed = 1f;
		BoxCollider hit = body.AddComponent<BoxCollider>();
		hit.isTrigger = true;
		hit.size = new Vector3(1.2f, 0.5f, 4);
		return missile;
	}

	static GameObject Enemy()
	{
		// The body takes bullets; the runners (layer 11) pass it, as Enemy ignores layers 11 and 12,
		// and meet the attack range on the root.
		GameObject enemy = Item("enemy 01", "enemy", new Vector3(1.6f, 1.6f, 4), true, typeof(global::Enemy));
		enemy.AddComponent<Rigidbody>().isKinematic = true;
		Obj("model", enemy.transform, typeof(Animator));
		GameObject body = Obj("body", enemy.transform);
		// Layer 12 is the second layer that Enemy ignores.
		body.layer = 12;
		body.AddComponent<BoxCollider>().size = new Vector3(1, 1.2f, 4);
		return enemy;
	}

	/// <summary>A stage piece, 20 units from its left end: ground, and item markers from x 12 on.</summary>
	static GameObject Stage(int index, params object[] items)
	{
		GameObject stage = Prefab("stage " + index);
		GameObject ground = Obj("ground", stage.transform);
		ground.tag = "ground";
		// Centred at x 10, the 20-wide ground spans 0 to 20 from the piece's left end, matching
		// Box_Loop's mStageLength of 20. Its top is at 1.46.
		ground.transform.localPosition = new Vector3(10, 0.96f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(20, 1, 4);
		// Items come in triples of type, x and y. Stage(3, ItemType.Enemy_01, 13f, 2.26f, ...)
		// puts an enemy marker at (13, 2.26). Each x and y must be a float such as 13f, because
		// the (float) cast unboxes only a boxed float.
		for (int i = 0; i < items.Length; i += 3)
		{
			GameObject marker = Obj("ItemPosition", stage.transform, typeof(ItemPosition));
			marker.GetComponent<ItemPosition>().itemType = (ItemType)items[i];
			marker.transform.localPosition = new Vector3((float)items[i + 1], (float)items[i + 2], 0);
		}
		return stage;
	}

	static void Play()
	{
		Transform canvas = Canvas();
		Obj("EventSystem", null, typeof(EventSystem));
		AudioManager("Audio/GameBGM");
		// This empty holder is given to both Game_Manager and the camera.
		GameObject players = Obj("PlayerHolder", null);

		ObjectHolder things = Obj("ObjectHolder", null).AddComponent<ObjectHolder>();
		things.pfbCoin = Item("coin", "coin", new Vector3(0.6f, 0.6f, 4), true, typeof(CoinCollector), typeof(RecycleCoin));
		things.pfbCoinSpring = Item("coin spring", "coin", new Vector3(0.6f, 0.6f, 4), true, typeof(CoinCollector), typeof(RecycleCoin), typeof(CoinSpring));
		things.pfbCoinSpring.GetComponent<CoinSpring>().mCurve = Wave(0.5f, 1f);
		foreach (string colour in new[] { "blue", "red", "purple" })
		{
			GameObject crystal = Item("crystal " + colour, "crystal", new Vector3(0.6f, 0.8f, 4), true, typeof(CrystalFall), typeof(RecycleItem));
			GameObject spring = Item("crystal " + colour + " spring", "crystal", new Vector3(0.6f, 0.8f, 4), true, typeof(CrystalFall), typeof(RecycleItem), typeof(CoinSpring));
			spring.GetComponent<CoinSpring>().mCurve = Wave(0.5f, 1f);
			string field = "pfbCrystal" + char.ToUpper(colour[0]) + colour.Substring(1);
			// Field names are built from the colour, so "blue" gives pfbCrystalBlue and
			// pfbCrystalBlueSpring.
			typeof(ObjectHolder).GetField(field).SetValue(things, crystal);
			typeof(ObjectHolder).GetField(field + "Spring").SetValue(things, spring);
		}
		things.pfbBomb = Bomb("bomb", 0.8f, typeof(RecycleBomb));
		things.pfbBombBig = Bomb("bomb big", 1.4f, typeof(RecycleBomb));
		things.pfbBombSpring = Bomb("bomb spring", 0.8f, typeof(BombSpring), typeof(RecycleBombSpring));
		things.pfbBombSpring.GetComponent<BombSpring>().mCurve = Wave(0.6f, 1.2f);
		things.pfbBox = Item("box", "box", new Vector3(1.2f, 1.2f, 4), false);
		things.pfbEnemy01 = Enemy();
		things.pfbTrapNail = Item("trap nail", "trap", new Vector3(1f, 0.4f, 4), true);
		things.pfbMissile = Missile();
		// Each ObjectHolder field whose name starts with "efx" gets an effect prefab of that name.
		foreach (FieldInfo f in typeof(ObjectHolder).GetFields().Where(f => f.Name.StartsWith("efx")))
			f.SetValue(things, Effect(f.Name));
		Obj("ObjectPoolMgr", null, typeof(ObjectPoolMgr));

		GameObject sky = Obj("01_Sky", null);
		for (int i = 0; i < 3; i++)
			Obj("sky " + i, sky.transform, typeof(Renderer), typeof(Scroll_Mapping)).GetComponent<Scroll_Mapping>().mSpeed = 0.02f * (i + 1);

		// The first piece ends where the runners stand, so that the first items are ahead of them.
		GameObject maker = Obj("02_Box_Maker", null, typeof(StageRateController), typeof(Box_Loop));
		// Box_Loop places the first piece at mLeftEdge, so it spans −14 to 6. With the default
		// mRightEdge of 40, it then adds pieces at 6 and 26, and stops because 26 + 20 is not
		// below 40. A piece is removed once its right end passes −14.
		maker.GetComponent<Box_Loop>().mLeftEdge = -14f;
		maker.GetComponent<Box_Loop>().mStagePrefabs = new[]
		{
			Stage(0, ItemType.Coin, 12f, 2.1f, ItemType.Coin, 13f, 2.1f, ItemType.Coin, 14f, 2.1f, ItemType.Coin_Spring, 16f, 3.4f, ItemType.Coin_Spring, 17f, 3.4f),
			Stage(1, ItemType.Crystal, 12f, 2.1f, ItemType.Box, 15f, 2.06f, ItemType.Coin, 15f, 3.4f, ItemType.Crystal_Spring, 18f, 2.6f),
			Stage(2, ItemType.Bomb, 12f, 1.86f, ItemType.Coin, 12f, 3.6f, ItemType.Bomb_Spring, 15f, 2.2f, ItemType.Bomb_Big, 18f, 2.16f),
			Stage(3, ItemType.Enemy_01, 13f, 2.26f, ItemType.Trap_Nail, 16f, 1.66f, ItemType.Missile, 19f, 2.06f),
		};
		foreach (GameObject piece in maker.GetComponent<Box_Loop>().mStagePrefabs)
			maker.GetComponent<StageRateController>().rateList.Add(new StageRateBean { mRate = 25, cRate = 25 });

		// Under the stage, across its whole width: a runner that falls off dies, as on the nail trap.
		GameObject fall = Obj("Fall Trap", null);
		fall.tag = "trap";
		// Centred at (10, −4) with size 80 by 4, the trap covers x −30 to 50 and y −6 to −2, below
		// the ground's bottom at 0.46.
		fall.transform.position = new Vector3(10, -4, 0);
		BoxCollider bottom = fall.AddComponent<BoxCollider>();
		bottom.size = new Vector3(80, 4, 4);
		bottom.isTrigger = true;

		GameObject camera = Obj("Main Camera", null, typeof(Camera), typeof(EnableCameraDepthInForward), typeof(ConstrainedCamera));
		camera.tag = "MainCamera";
		ConstrainedCamera follow = camera.GetComponent<ConstrainedCamera>();
		follow.target = players.transform;
		follow.offset = new Vector3(2, 1, -10);
		follow.min = new Vector3(0, 3, -20);
		follow.max = new Vector3(16, 5, 0);

		GameObject manager = Obj("Game_Manager", null);
		// Passing false makes this holder's runner non-kinematic.
		Holder(manager, false);
		Game_Manager game = manager.AddComponent<Game_Manager>();
		game.mPlayerHolder = players;
		game.mEfxGrow = Prefab("efx grow");
		game.mUiCanvasTrans = canvas;
		game.mFadeIn = FadeImage("Fade In");
		game.mFadeOut = FadeImage("Fade Out");
		game.panelPause = Inactive(Ui("panelPause", canvas));
		// Named controls are bound first, so the pause and result buttons land under their panels
		// before the sweep below.
		Bind(game, game.panelPause.transform, "btnContinue", "btnReplay", "btnMain");
		game.panelResult = Inactive(Ui("panelResult", canvas));
		Bind(game, game.panelResult.transform, "lableResultHistory", "labelResultCoin", "labelResultExtraCoin", "labelResultMeter", "labelResultCrystal", "btnReplay2", "btnMain2", "imgHighScore");
		Bind(game, canvas, "btnHeroPower", "imgOddsIcons", "mCoinEffectPos");
		// maskHeroPower goes under btnHeroPower, so btnHeroPower has to be bound in the line
		// before.
		Bind(game, game.btnHeroPower.transform, "maskHeroPower");
		Bind(game, game.imgOddsIcons.transform, "labelOdds");
		// mCoinEffectPos, bound above, parents three inactive coin effects, fx_jinbi1 to
		// fx_jinbi3.
		for (int i = 1; i <= 3; i++) Inactive(Ui("fx_jinbi" + i, game.mCoinEffectPos));
		// The sweep fills every control field still null, under the canvas.
		Bind(game, canvas);
		Inactive(game.imgHighScore.gameObject);
		Inactive(game.imgOddsIcons.gameObject);
		// imgXiaodiMax is created by the sweep, so hiding it has to follow the sweep.
		Inactive(game.imgXiaodiMax.gameObject);
		// Image and Fade share one object, as Fade needs.
		game._fade = Ui("_fade", canvas, typeof(Image), typeof(Fade)).GetComponent<Fade>();
	}
}
