// The game's two scenes, "menu" and "game", built in code as the Unity editor holds them: the
// objects, the components of src/ and every inspector field the scripts read. Art is blank.
using UnityEngine;
using UnityEngine.UI;
using uCPf;

/// <summary>
/// Register gives Host one builder per scene name. Each builder creates every object of its scene
/// from nothing and wires every inspector field by plain assignment, so any object a script needs
/// must be both built and assigned here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The ground sphere uses layer 12 and the rocks use 13, and creatures raycast against layer 13
    /// only.
    /// </summary>
    public const int GroundLayer = 12;
    public const int ObstacleLayer = 13;

    /// <summary>
    /// Each name becomes a child of the Sounds object holding one AudioSource, named exactly as
    /// written here.
    /// </summary>
    static readonly string[] SoundNames =
    {
        "soundBearDie", "soundBoarAttack", "soundBoarDie", "soundEat", "soundFoxDie", "soundLvl",
        "soundMissionActive", "soundPlayerAttack", "soundPunch", "soundRespawn", "soundSnakeDie",
        "soundWin", "soundWolfDie"
    };

    /// <summary>
    /// Must run before Application.LoadLevel is asked for either name, which is why Program calls
    /// it first.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("menu", BuildMenu);
        Host.RegisterScene("game", BuildGame);
    }

    static GameObject Obj(string name, GameObject parent = null)
    {
        return Obj(name, parent, Vector3.zero);
    }

    /// <summary>
    /// SetParent with false keeps local values instead of the world pose, so localPosition is
    /// relative to the parent, or is the world position when there is no parent. Example: a head at
    /// (0, 0.3, 0.5) under an unrotated, unscaled creature at (20, 1, 25) ends at (20, 1.3, 25.5).
    /// </summary>
    static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = localPosition;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static Text Txt(string name, GameObject parent, string text)
    {
        Text t = Add<Text>(Obj(name, parent));
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent)
    {
        return Add<Image>(Obj(name, parent));
    }

    static Image Img(string name, GameObject parent, Color color)
    {
        Image image = Img(name, parent);
        image.color = color;
        return image;
    }

    /// <summary>
    /// Every button is an Image plus a Button. The active flag is applied last, so inactive buttons
    /// still carry both components.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent);
        Add<Image>(go);
        Add<Button>(go);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The cooldown overlay is a child named Cooldown holding btnCd with the skill's energy value.
    /// The button's active flag is applied only after that child exists, so an inactive skill
    /// button hides its overlay too.
    /// </summary>
    static GameObject SkillButton(string name, GameObject parent, int energy, bool active)
    {
        GameObject button = Btn(name, parent);
        btnCd cd = Add<btnCd>(Img("Cooldown", button).gameObject);
        cd.energy = energy;
        button.SetActive(active);
        return button;
    }

    /// <summary>
    /// A white image with alpha 0, so it starts invisible, carrying fadeStats.
    /// </summary>
    static fadeStats Flash(string name, GameObject parent)
    {
        return Add<fadeStats>(Img(name, parent, new Color(1, 1, 1, 0)).gameObject);
    }

    static FadeRed Fade(string name, GameObject parent, Color color, float intensity, float speed)
    {
        FadeRed fade = Add<FadeRed>(Img(name, parent, color).gameObject);
        fade.intensity = intensity;
        fade.speed = speed;
        return fade;
    }

    /// <summary>
    /// Builds a top-level object with a tag and a solid sphere collider. Callers that need a
    /// trigger, like the swamp, switch isTrigger afterwards.
    /// </summary>
    static GameObject Pickup(string name, string tag, Vector3 position, float radius)
    {
        GameObject go = Obj(name, null, position);
        go.tag = tag;
        Add<SphereCollider>(go).radius = radius;
        return go;
    }

    /// <summary>
    /// A trigger box 1 x 1 x 1.5 on the player. Centred 1.2 ahead, it covers local z from 0.45 to
    /// 1.95.
    /// </summary>
    static PlayerTriggerCollider FrontTrigger(string name, GameObject player, Vector3 localPosition)
    {
        GameObject go = Obj(name, player, localPosition);
        BoxCollider box = Add<BoxCollider>(go);
        box.isTrigger = true;
        box.size = new Vector3(1, 1, 1.5f);
        return Add<PlayerTriggerCollider>(go);
    }

    /// <summary>
    /// Shared by the creature prefabs (no parent, at the origin) and the placed bots: tag Animal,
    /// no gravity, a solid 0.5 sphere, the BotController settings, a head point and a health
    /// indicator with two bar children.
    /// </summary>
    static BotController Creature(string name, GameObject parent, Vector3 position, BotType type, float speed, float health)
    {
        GameObject go = Obj(name, parent, position);
        go.tag = "Animal";
        Add<Animation>(go);
        Add<Rigidbody>(go).useGravity = false;
        Add<SphereCollider>(go).radius = 0.5f;
        BotController bot = Add<BotController>(go);
        bot.botType = type;
        bot.speedAnimal = speed;
        bot.healthMax = health;
        // Default ranges are 25 to follow and 2 to attack; the boss below overwrites them after
        // this method returns.
        bot.distToFollow = 25;
        bot.distToAttack = 2;
        bot.TimeTextMax = 5;
        // 1 << 13 is 8192, a mask holding only the obstacle layer, so among the objects built here
        // only the rocks are in it.
        bot.raycastLayerMask = 1 << ObstacleLayer;
        bot.head = Obj("head", go, new Vector3(0, 0.3f, 0.5f));
        // The indicator sits 1.5 above the creature and is handed the BotController it belongs to.
        GameObject bar = Obj("HealthIndicator", go, new Vector3(0, 1.5f, 0));
        HealthIndicator indicator = Add<HealthIndicator>(bar);
        indicator.botc = bot;
        indicator.ind = Obj("ind", bar).transform;
        indicator.indb = Obj("indb", bar).transform;
        return bot;
    }

    /// <summary>
    /// Used for the placed neutral bee and for the BeeChild prefab. It gets tag neutral, no
    /// gravity, a trigger sphere of radius 8, a solid capsule, and allyScript settings that include
    /// both skin textures.
    /// </summary>
    static allyScript AllyBee(string name, Vector3 position, Texture[] skins)
    {
        GameObject go = Obj(name, null, position);
        go.tag = "neutral";
        Animation anim = Add<Animation>(go);
        Add<Rigidbody>(go).useGravity = false;
        SphereCollider sense = Add<SphereCollider>(go);
        sense.isTrigger = true;
        sense.radius = 8;
        // The radius-8 trigger is added disabled; only the capsule is enabled when built.
        sense.enabled = false;
        CapsuleCollider body = Add<CapsuleCollider>(go);
        body.radius = 0.8f;
        body.center = new Vector3(0, 0.86f, 0.27f);
        allyScript ally = Add<allyScript>(go);
        ally.anim = anim;
        ally.mat = Add<SkinnedMeshRenderer>(Obj("Body", go));
        ally.horseTexture = skins;
        ally.stayAnims = new string[] { "Up", "Down" };
        ally.plane = Obj("Plane", go, new Vector3(0, 2.5f, 0));
        ally.turnSpeed = 30;
        ally.damage = 5;
        ally.lvlNeed = 1;
        return ally;
    }

    /// <summary>
    /// The menu scene holds a tagged camera and a canvas with the mode buttons, ten level buttons
    /// and hidden loading and not-available texts. A MenuManager is given all of them.
    /// </summary>
    static void BuildMenu()
    {
        GameObject cam = Obj("Camera", null, new Vector3(0, 1, -10));
        cam.tag = "MainCamera";
        Add<Camera>(cam);

        GameObject canvas = Obj("Canvas");
        GameObject modes = Obj("Modes", canvas);
        Btn("BtnCampaign", modes);
        Btn("BtnSurvival", modes);
        Add<ButtonUrl>(Btn("BtnYouTube", modes));
        GameObject lvls = Obj("Levels", canvas);
        // Index i holds the Locked image of button Level(i + 1), so Program's locked[1] is level
        // 2.
        GameObject[] locked = new GameObject[10];
        for (int i = 0; i < locked.Length; i++)
        {
            GameObject level = Btn("Level" + (i + 1), lvls);
            Txt("Number", level, (i + 1).ToString());
            locked[i] = Img("Locked", level).gameObject;
        }
        // Only level 1 is built unlocked; the nine others start with their lock shown.
        locked[0].SetActive(false);
        GameObject loading = Txt("Loading", canvas, "Loading...").gameObject;
        loading.SetActive(false);
        GameObject not = Txt("NotAvailable", canvas, "Not available yet").gameObject;
        not.SetActive(false);

        MenuManager menu = Add<MenuManager>(Obj("MenuManager"));
        menu.textLoading = loading;
        menu.not = not;
        menu.modes = modes;
        menu.lvls = lvls;
        menu.locked = locked;
    }

    /// <summary>
    /// Order matters. Prefabs and the Flower resource come first, then the world, the player and
    /// the UI, and the wiring block at the end needs every object made above it.
    /// </summary>
    static void BuildGame()
    {
        RenderSettings.skybox = new Material();
        Material beeMaterial = new Material();
        Texture[] skins = { new Texture2D(), new Texture2D() };

        // Registered as a resource under Flower, the same name the last spawner entry gives
        // without a prefab.
        GameObject flower = Host.MakePrefab(Pickup("Flower", "food", Vector3.zero, 0.4f));
        Host.RegisterResource("Flower", flower);
        // These prefabs have the same speed and health as the placed bots of each kind: bee 0.5
        // and 60, spider 0.4 and 40, ant 0.3 and 100.
        GameObject beePrefab = Host.MakePrefab(Creature("BotBee", null, Vector3.zero, BotType.Bee, 0.5f, 60).gameObject);
        GameObject spiderPrefab = Host.MakePrefab(Creature("BotSpider", null, Vector3.zero, BotType.Spider, 0.4f, 40).gameObject);
        GameObject antPrefab = Host.MakePrefab(Creature("BotAnt", null, Vector3.zero, BotType.Ant, 0.3f, 100).gameObject);
        GameObject nektarParticles = Host.MakePrefab(Obj("NektarParticles"));
        // The nectar mark carries an Image, iAmYourMarck and lookatCam; the variable nektarMark is
        // what gm.nektarMark gets below.
        GameObject nektarMark = Obj("NektarMark");
        Add<Image>(nektarMark);
        Add<iAmYourMarck>(nektarMark);
        Add<lookatCam>(nektarMark);
        Host.MakePrefab(nektarMark);
        GameObject allyCanvas = Obj("AllyCanvas");
        Txt("Hint", allyCanvas, "Increase your herd points to recruit");
        Add<TutorSc>(Obj("Tip", allyCanvas)).iMustKillMyParent = true;
        Host.MakePrefab(allyCanvas);
        allyScript childPrefab = AllyBee("BeeChild", Vector3.zero, skins);
        Host.MakePrefab(childPrefab.gameObject);
        GameObject clouds = Host.MakePrefab(Obj("Clouds", null, new Vector3(0, 60, 0)));

        // This one GBNHZshow is shared: gm.gb and pc.lanridor both get it, and Program reads its
        // request count.
        GBNHZshow ads = Add<GBNHZshow>(Obj("GBNHZshow"));
        Add<LANRIDORFlurry>(Obj("LANRIDORFlurry"));
        Add<GBNFlurry>(Obj("GBNFlurry"));
        GameObject sounds = Obj("Sounds");
        foreach (string sound in SoundNames)
        {
            Add<AudioSource>(Obj(sound, sounds));
        }

        // A sphere of radius 10000.5 centred at y -10000 has its top at y 0.5. Near the origin it
        // acts as flat ground half a unit up, below the spawn height of 1.
        GameObject ground = Obj("Ground", null, new Vector3(0, -10000, 0));
        ground.layer = GroundLayer;
        Add<SphereCollider>(ground).radius = 10000.5f;
        Add<DayAndNight>(Obj("Sun", null, new Vector3(0, 100, 0)));
        Add<Init>(Obj("Init")).prefs = new GameObject[] { clouds };
        // Rocks of radius 1.5 on the obstacle layer are the only targets of the creatures' raycast
        // mask.
        Vector3[] rocks = { new Vector3(18, 1, 30), new Vector3(-28, 1, 12), new Vector3(8, 1, -32), new Vector3(-45, 1, 50) };
        foreach (Vector3 p in rocks)
        {
            GameObject rock = Obj("Rock", null, p);
            rock.layer = ObstacleLayer;
            Add<SphereCollider>(rock).radius = 1.5f;
        }
        // Trigger boxes tagged BotBorder stand 110 units out on each axis. Every box is 10 wide on
        // x and 2 deep on z, whichever side it is on.
        Vector3[] borders = { new Vector3(0, 1, 110), new Vector3(0, 1, -110), new Vector3(110, 1, 0), new Vector3(-110, 1, 0) };
        foreach (Vector3 p in borders)
        {
            GameObject border = Obj("BotBorder", null, p);
            border.tag = "BotBorder";
            BoxCollider box = Add<BoxCollider>(border);
            box.isTrigger = true;
            box.size = new Vector3(10, 4, 2);
        }
        // The swamp is the only Pickup turned into a trigger; the pond stays solid.
        GameObject swamp = Pickup("Swamp", "DeadForAnimal", new Vector3(-60, 0.5f, -60), 4);
        swamp.GetComponent<SphereCollider>().isTrigger = true;
        Pickup("Pond", "water", new Vector3(15, 0.5f, -15), 2);
        Pickup("NektarFlower", "Nektar", new Vector3(0, 1, 5), 0.5f);
        Pickup("NektarFlower", "Nektar", new Vector3(-30, 1, 40), 0.5f);
        Pickup("Flower", "food", new Vector3(6, 1, 10), 0.4f);
        Pickup("Flower", "food", new Vector3(-8, 1, 14), 0.4f);
        GameObject bear = Obj("BigBear", null, new Vector3(25, 1, 15));
        Add<Animation>(bear);
        Add<panpam>(bear).nameAnim = new string[] { "idle0", "brrrr", "kopito", "idle" };
        Add<BigBotController>(bear);

        // Start point and player share the position (0, 1, 0), and the start point becomes
        // pc.stPos.
        GameObject start = Obj("StartPoint", null, new Vector3(0, 1, 0));
        GameObject player = Obj("Player", null, new Vector3(0, 1, 0));
        player.tag = "Player";
        Add<Rigidbody>(player);
        Add<AddXP>(player).Healht = 100;
        // Every collider on the player is a trigger, this reach sphere of radius 2.5 included.
        SphereCollider reach = Add<SphereCollider>(player);
        reach.isTrigger = true;
        reach.radius = 2.5f;
        neutralToAlly recruit = Add<neutralToAlly>(player);
        // The bee model's Animation becomes pc.anim. Its renderer uses beeMaterial, the same
        // Material instance the shop tiles get as horseView.
        GameObject bee = Obj("Bee", player);
        Animation beeAnim = Add<Animation>(bee);
        Add<SkinnedMeshRenderer>(bee).material = beeMaterial;
        // Two triggers share the forward spot: the first supplies pc.trForward and the second is
        // pc.PTC. trback becomes pc.PTCBack.
        PlayerTriggerCollider ptcFly = FrontTrigger("trforward", player, new Vector3(0, 0, 1.2f));
        PlayerTriggerCollider ptcGround = FrontTrigger("trforwardGRD", player, new Vector3(0, 0, 1.2f));
        PlayerTriggerCollider ptcBack = FrontTrigger("trback", player, new Vector3(0, 0, -1.2f));
        // The feet sphere sits 0.5 below the player with radius 0.5. At the start height of 1 it
        // spans world y 0 to 1 and overlaps the ground top at 0.5.
        GameObject feet = Obj("airChecker", player, new Vector3(0, -0.5f, 0));
        SphereCollider feetCollider = Add<SphereCollider>(feet);
        feetCollider.isTrigger = true;
        feetCollider.radius = 0.5f;
        Add<airChecker>(feet);
        GameObject cam = Obj("Camera", player, new Vector3(0, 3, -6));
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Optimizer optimizer = Add<Optimizer>(cam);
        optimizer.on = true;
        optimizer.gtag = "food";
        optimizer.steps = 2;
        // 150 * 150 = 22500, the square of 150 units.
        optimizer.sqrDist = 150 * 150;

        // All four managers share one object. That lets Program reach MissionManager with
        // gm.GetComponent, and the same object is handed to recruit.plGm.
        GameObject gmo = Obj("GameManager");
        GameManager gm = Add<GameManager>(gmo);
        PlayerController pc = Add<PlayerController>(gmo);
        UpgradeManager um = Add<UpgradeManager>(gmo);
        MissionManager mm = Add<MissionManager>(gmo);
        Add<IfYouBuyItIGiveYouMoney>(gmo).enabled = false;

        GameObject canvas = Obj("Canvas");
        GameObject gameMenu = Obj("GameMenu", canvas);
        Btn("BtnPause", gameMenu);
        GameObject misBtn = Btn("BtnMissions", gameMenu);
        Btn("BtnSkills", gameMenu);
        GameObject hud = Obj("ScreenGame", canvas);
        Image barHealth = Img("BarHealth", hud);
        Image barEnergy = Img("BarEnergy", hud);
        Image barFood = Img("BarFood", hud);
        Image barFat = Img("BarFat", hud);
        Image xpBar = Img("BarXP", hud);
        Text level = Txt("Level", hud, "1");
        Text currency = Txt("Currency", hud, "0");
        // The food, gold and down buttons start hidden; Program prints btnFood's and btnDown's
        // state to see when the scripts show them.
        GameObject btnFood = Btn("BtnFood", hud, false);
        GameObject btnXP = Btn("BtnXP", hud);
        GameObject dew = Img("Dew", hud).gameObject;
        dew.SetActive(false);
        GameObject nektar = Img("Nektar", hud).gameObject;
        nektar.SetActive(false);
        GameObject bntGold = Btn("BtnGold", hud, false);
        GameObject flyButtons = Obj("FlyButtons", hud);
        Btn("BtnFlyUp", flyButtons);
        Btn("BtnFlyDown", flyButtons);
        flyButtons.SetActive(false);
        GameObject btnDown = Btn("BtnDown", hud, false);
        // Skill costs in energy are attack 0, heal 80, swipe 45, beck attack 25 and sting 0. Only
        // attack starts visible, and it also carries attackCd.
        GameObject btnAttack = SkillButton("BtnAttack", hud, 0, true);
        Add<attackCd>(btnAttack);
        GameObject btnHeal = SkillButton("BtnHeal", hud, 80, false);
        GameObject btnSwipe = SkillButton("BtnSwipe", hud, 45, false);
        GameObject btnBeck = SkillButton("BtnBeckAttack", hud, 25, false);
        GameObject btnSting = SkillButton("BtnSting", hud, 0, false);
        GameObject btnGetAlly = Btn("BtnGetAlly", hud, false);
        GameObject btnGetChild = Btn("BtnGetChild", hud, false);
        GameObject towerAttack = Txt("TextTowerAttack", hud, "Your tower is under attack!").gameObject;
        towerAttack.SetActive(false);
        Text textLvl = Txt("TextLvl", hud, "");
        Text stinged = Txt("StingedText", hud, "0");
        Text misText = Txt("MissionText", hud, "");
        Text misProgress = Txt("MissionProgress", hud, "?/?");
        Text misCount = Txt("MissionReward", hud, "0");
        Add<TutorSc>(Txt("TutorTip", hud, "Move with the joystick").gameObject);
        GameObject survival = Txt("SurvivalTimer", hud, "0:00").gameObject;
        Add<TextTimer>(survival);
        Add<iDontNeed>(survival).gm = gm;
        GameObject radarObj = Obj("Radar", hud);
        Radar radar = Add<Radar>(radarObj);
        radar.gr = new GameObject[10];
        for (int i = 0; i < radar.gr.Length; i++)
        {
            radar.gr[i] = Img("Blip" + i, radarObj).gameObject;
        }
        Add<Map_ArrowRotator>(Img("MapArrow", hud).gameObject);

        GameObject pause = Obj("ScreenPause", canvas);
        Image barHealthUp = Img("BarHealthUpgrade", pause);
        Image barWaterUp = Img("BarWaterUpgrade", pause);
        Image barAgilityUp = Img("BarAgilityUpgrade", pause);
        Image barFoodUp = Img("BarFoodUpgrade", pause);
        Text healthCost = Txt("HealthCost", pause, "");
        Text waterCost = Txt("WaterCost", pause, "");
        Text agilityCost = Txt("AgilityCost", pause, "");
        Text foodCost = Txt("FoodCost", pause, "");
        // Cost texts go in the order heal 1000, swipe 7000, search 3000, and um.SkillsCostTexts
        // gets this array unchanged.
        GameObject[] skillCosts =
        {
            Txt("HealSkillCost", pause, "1000").gameObject,
            Txt("SwipeSkillCost", pause, "7000").gameObject,
            Txt("SearchSkillCost", pause, "3000").gameObject
        };
        // The pause screen is hidden after its children are made. The closed and open skill
        // buttons added to it later stay hidden with it until it is shown.
        pause.SetActive(false);

        GameObject win = Obj("ScreenWin", canvas);
        Btn("BtnNext", win);
        Btn("BtnMenu", win);
        win.SetActive(false);
        GameObject lose = Obj("ScreenLose", canvas);
        Text totemMoney = Txt("NewLifeCost", lose, "0");
        Text loseMoney = Txt("LoseMoney", lose, "0");
        Btn("BtnNewLife", lose);
        Btn("BtnRestart", lose);
        lose.SetActive(false);

        // The tutorial panel is left active, so Program sees it shown on load and hides it through
        // gm.totObj.
        GameObject tutorial = Obj("Tutorial", canvas);
        Txt("TutorialText", tutorial, "Eat flowers, bank nectar, sting humans.");
        Btn("BtnCloseTutorial", tutorial);

        GameObject spWindow = Obj("UpgradeWindow", canvas);
        SP_upgradeMenu sp = Add<SP_upgradeMenu>(spWindow);
        sp.Text_AvailableSkillPoints = Txt("AvailableSP", spWindow, "");
        sp.Text_SpNeedDamage = Txt("SpNeedDamage", spWindow, "");
        sp.Text_SpNeedSpeed = Txt("SpNeedSpeed", spWindow, "");
        sp.Text_SpNeedDash = Txt("SpNeedDash", spWindow, "");
        sp.Text_SpNeedHerd = Txt("SpNeedHerd", spWindow, "");
        sp.HerdMaxAmount = Txt("HerdMaxAmount", spWindow, "");
        sp.Button_UpgradeDamage = Btn("BtnUpgradeDamage", spWindow).GetComponent<Button>();
        sp.Button_UpgradeSpeed = Btn("BtnUpgradeSpeed", spWindow).GetComponent<Button>();
        sp.Button_UpgradeDash = Btn("BtnUpgradeDash", spWindow).GetComponent<Button>();
        sp.Button_UpgradeHerd = Btn("BtnUpgradeHerd", spWindow).GetComponent<Button>();
        sp.Bar_Damage = Img("BarDamage", spWindow);
        sp.Bar_Speed = Img("BarSpeed", spWindow);
        sp.Bar_Dash = Img("BarDash", spWindow);
        sp.Bar_Herd = Img("BarHerd", spWindow);
        Btn("BtnBuyExp", spWindow);
        spWindow.SetActive(false);

        GameObject misWindow = Obj("MissionWindow", canvas);
        Btn("BtnKillMission", misWindow);
        Btn("BtnCollectMission", misWindow);
        misWindow.SetActive(false);

        GameObject shop = Obj("Shop", canvas);
        Add<imurroryou>(Txt("ShopCoins", shop, "0").gameObject).gm = gm;
        ColorPicker picker = Add<ColorPicker>(Obj("ColorPicker", shop));
        Image preview = Img("ColorPreview", shop);
        Sprite[] skinSprites = { new Sprite(), new Sprite() };
        // There is one tile per skin, two here. Every tile shares the sprite and texture arrays
        // and beeMaterial, and takes its own id, the prices 500 and 1500, a colour price of 300
        // and its own coin image.
        for (int i = 0; i < skins.Length; i++)
        {
            GameObject tile = Img("SkinTile" + i, shop).gameObject;
            viewBuy buy = Add<viewBuy>(tile);
            buy.spArray = skinSprites;
            buy.textureArray = skins;
            buy.horseView = beeMaterial;
            buy.textureCount = new int[] { 500, 1500 };
            buy.bought = new bool[2];
            buy.id = i;
            buy.colorPicker = preview;
            buy.colorCount = 300;
            buy.gm = gm;
            buy.cP = picker;
            buy.MyCoin = Img("Coin", tile).gameObject;
        }

        // Fades start at alpha 0. The numbers after the colour are intensity and speed: 0.6 and 2
        // for red, 1 and 0.5 for death, 0.8 and 0.5 for the pink one, whose Image is also
        // disabled.
        FadeRed fadeRed = Fade("FadeRed", canvas, new Color(1, 0, 0, 0), 0.6f, 2);
        FadeRed fadeDeath = Fade("FadeDeath", canvas, new Color(0, 0, 0, 0), 1, 0.5f);
        FadeRed fadeToSex = Fade("FadeToSex", canvas, new Color(1, 0.5f, 0.8f, 0), 0.8f, 0.5f);
        fadeToSex.GetComponent<Image>().enabled = false;
        GameObject loading = Txt("Loading", canvas, "Loading...").gameObject;
        loading.SetActive(false);
        GameObject death = Txt("TextDeath", canvas, "You died").gameObject;
        death.SetActive(false);

        StingBehaviour sting = Add<StingBehaviour>(Obj("StingBehaviour"));
        sting.stingButton = btnSting;
        sting.stingedText = stinged;
        // GetComponentInChildren with true also searches inactive objects. The sting button was
        // built inactive, so without true its btnCd would not be found.
        sting.coolDownButton = btnSting.GetComponentInChildren<btnCd>(true);

        GameObject touch = Obj("TouchControls");
        Add<ButtonControl>(Obj("TouchJump", touch)).buttonTexture = new Texture2D();
        RepeatButtonControl repeat = Add<RepeatButtonControl>(Obj("TouchAttack", touch));
        // Rects are computed from the screen size at build time. Example: on a 1920 by 1080 screen
        // the attack area starts at x 1700, y 860, and the fly area starts at y 640, directly
        // above it.
        repeat.ControlRect = new Rect(Screen.width - 220, Screen.height - 220, 200, 200);
        repeat.buttonTexture = new Texture2D();
        SmartButton smart = Add<SmartButton>(Obj("TouchFly", touch));
        smart.ControlRect = new Rect(Screen.width - 220, Screen.height - 440, 200, 200);
        smart.buttonTexture = new Texture2D();
        Slider slider = Add<Slider>(Obj("TouchHeight", touch));
        // The height slider runs vertically from 0 to 1 and starts at 0.5, in a 60 by 400 area
        // near the left edge.
        slider.ControlRect = new Rect(20, Screen.height - 420, 60, 400);
        slider.orientation = Slider.Orientation.Vertical;
        slider.minValue = 0;
        slider.maxValue = 1;
        slider.value = 0.5f;
        slider.sliderStyle = new GUIStyle();
        slider.thumbStyle = new GUIStyle();

        GameObject bots = Obj("_Bots");
        Creature("BotBee", bots, new Vector3(20, 1, 25), BotType.Bee, 0.5f, 60);
        Creature("BotSpider", bots, new Vector3(-25, 1, 8), BotType.Spider, 0.4f, 40);
        Creature("BotAnt", bots, new Vector3(10, 1, -28), BotType.Ant, 0.3f, 100);

        GameObject nest = Obj("BossNest", null, new Vector3(-40, 0, 48));
        // The boss is a bee built with Creature and then changed: five times a normal bee's
        // health, speed 1, a bigger body, a head further forward and ranges of 30 and 3. Its
        // SpawnPoint is the nest, 3 units further along z and 1 lower.
        BotController boss = Creature("BotBee", bots, new Vector3(-40, 1, 45), BotType.Bee, 1, 300);
        boss.GetComponent<SphereCollider>().radius = 1;
        boss.head.transform.localPosition = new Vector3(0, 0.5f, 1);
        boss.SpawnPoint = nest;
        boss.isBoss = true;
        boss.distToFollow = 30;
        boss.distToAttack = 3;
        GameObject bossMark = Obj("BossMark", boss.gameObject, new Vector3(0, 6, 0));
        Add<iAmYourMarck>(bossMark);
        Add<lookatCam>(bossMark);

        // Each human has an Animator on a Model child and a wasp trigger of radius 3 with its own
        // AudioSource and a fresh WaspTimer.
        foreach (Vector3 at in new[] { new Vector3(-15, 1, 20), new Vector3(25, 1, -15) })
        {
            BotController human = Creature("BotHuman", bots, at, BotType.Human, 0.5f, 50);
            Add<Animator>(Obj("Model", human.gameObject));
            GameObject wasp = Obj("WaspTrigger", human.gameObject);
            SphereCollider waspCollider = Add<SphereCollider>(wasp);
            waspCollider.isTrigger = true;
            waspCollider.radius = 3;
            Add<AudioSource>(wasp);
            Add<HumanWaspTrigger>(wasp).waspTimer = new WaspTimer();
        }

        AllyBee("NeutralBee", new Vector3(12, 0.2f, -10), skins);

        GameObject spawnObj = Obj("SpawnBots");
        SpawnBotInit spawner = Add<SpawnBotInit>(spawnObj);
        spawner.step = 2;
        spawner.dist = 120;
        // Only the Flower entry has no prefab assigned; its name matches the resource registered
        // at the top.
        spawner.botsToSpawn = new BotToSpawn[]
        {
            new BotToSpawn("BotBee", 3) { prefab = beePrefab },
            new BotToSpawn("BotSpider", 2) { prefab = spiderPrefab },
            new BotToSpawn("BotAnt", 1) { prefab = antPrefab },
            new BotToSpawn("Flower", 4, true)
        };
        Vector3[] points =
        {
            new Vector3(40, 1, 0), new Vector3(0, 1, 60), new Vector3(-70, 1, -20),
            new Vector3(30, 1, -90), new Vector3(-50, 1, 80), new Vector3(100, 1, 30)
        };
        // The six points lie up to about 104 units from the origin. Each is a child of the spawner
        // with MeshRenderer, MeshFilter and SpawnBot.
        for (int i = 0; i < points.Length; i++)
        {
            GameObject point = Obj("SpawnPoint" + i, spawnObj, points[i]);
            Add<MeshRenderer>(point);
            Add<MeshFilter>(point);
            Add<SpawnBot>(point);
        }

        gm.gb = ads;
        gm.adsDelay = 180;
        gm.screenGame = hud;
        gm.screenPause = pause;
        gm.screenWin = win;
        gm.screenLose = lose;
        gm.TextTowerAttack = towerAttack;
        gm.totemMoney = totemMoney;
        gm.bntGold = bntGold;
        gm.PL = player;
        gm.gameURL = "https://example.com/bee";
        gm.CurrentLoseMoney = loseMoney;
        gm.CurrencyText = currency;
        gm.xpBar = xpBar;
        gm.nektarMark = nektarMark;
        gm.totObj = tutorial;

        // trCenter and trJump are both the player root, and Damage starts equal to defaultDamage
        // at 10.
        pc.player = player;
        pc.playerType = PlayerType.Ground;
        pc.textLoading = loading;
        pc.runSpeed = 5;
        pc.turnSpeed = 2;
        pc.speedFocus = 1;
        pc.attackSpeed = 10;
        pc.Damage = 10;
        pc.defaultDamage = 10;
        pc.trForward = ptcFly.transform;
        pc.trCenter = player.transform;
        pc.trJump = player.transform;
        pc.jumpSpeed = 5;
        pc.textDeath = death;
        pc.barHealth = barHealth;
        pc.barEnergy = barEnergy;
        pc.barFood = barFood;
        pc.barFat = barFat;
        pc.counterLEVEL = level;
        pc.PTC = ptcGround;
        pc.PTCBack = ptcBack;
        pc.btnFood = btnFood;
        pc.btnXP = btnXP;
        pc.Dew = dew;
        pc.Nektar = nektar;
        pc.anim = beeAnim;
        // misText is the same Text object MissionManager gets as misText. TEXTINFO shares textLvl
        // with recruit.textLvl.
        pc.TEXTMISS = misText;
        pc.TEXTINFO = textLvl;
        pc.inHp = Flash("FlashHealth", hud);
        pc.ibEn = Flash("FlashEnergy", hud);
        pc.inFd = Flash("FlashFood", hud);
        pc.inWt = Flash("FlashWater", hud);
        pc.btnHeal = btnHeal.GetComponent<Button>();
        pc.btnSwipe = btnSwipe.GetComponent<Button>();
        pc.btnBeckAttack = btnBeck.GetComponent<Button>();
        pc.btnDown = btnDown;
        pc.stPos = start.transform;
        pc.lanridor = ads;
        pc.stayAnims = new string[] { "Fly", "Up" };
        pc.FadeDeath = fadeDeath.gameObject;
        pc.flyButtons = flyButtons;
        // The fader image is created here, after every other canvas child, so in Unity's UI draw
        // order it would cover them.
        pc.FaderImage = Img("Fader", canvas, new Color(0, 0, 0, 0));
        pc.nektarParticles = nektarParticles;

        um.barHealthUpgrade = barHealthUp;
        um.barWaterUpgrade = barWaterUp;
        um.barAgilityUpgrade = barAgilityUp;
        um.barFoodUpgrade = barFoodUp;
        um.healthCountText = healthCost;
        um.waterCountText = waterCost;
        um.agilityCountText = agilityCost;
        um.foodCountText = foodCost;
        um.btnHeal = btnHeal;
        um.btnSwipe = btnSwipe;
        um.btnSearch = btnBeck;
        um.btnHealClose = Btn("HealClosed", pause);
        um.btnSwipeClose = Btn("SwipeClosed", pause);
        um.btnSearchClose = Btn("SearchClosed", pause);
        um.btnHornClose = Btn("HornClosed", pause);
        um.btnHealOpen = Btn("HealOpen", pause, false);
        um.btnSwipeOpen = Btn("SwipeOpen", pause, false);
        um.btnSearchOpen = Btn("SearchOpen", pause, false);
        um.btnHornOpen = Btn("HornOpen", pause, false);
        um.SkillsCostTexts = skillCosts;

        mm.misText = misText;
        mm.misProgress = misProgress;
        mm.misCountText = misCount;
        mm.misWindow = misWindow;
        mm.misBtn = misBtn;

        // recruit.hChild is the BeeChild prefab's object, and recruit.textLvl is the same TextLvl
        // the player controller shows.
        recruit.btnGetAlly = btnGetAlly;
        recruit.btnGetChild = btnGetChild;
        recruit.plGm = gmo;
        recruit.hChild = childPrefab.gameObject;
        recruit.fadeToSex = fadeToSex;
        recruit.textLvl = textLvl.gameObject;
        recruit.allyConvas = allyCanvas;
    }
}
