/*
 * The host's part: builds the game's scenes on the stand-in for the Unity engine, with placeholder
 * art, and plays them with commands typed one a line, printing a status line after each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10;
    const int Ground = 1 << GroundLayer, Players = 1 << PlayerLayer, Enemies = 1 << EnemyLayer;
    const string Usage = "usage: hold|release|press KEY | aim X Y | scroll N | wait N | click N | quit; KEY: a d w s left right up down space e escape 1 2 3 mouse0";

    public static Door Door;

    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["a"] = KeyCode.A, ["d"] = KeyCode.D, ["w"] = KeyCode.W, ["s"] = KeyCode.S,
        ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow,
        ["space"] = KeyCode.Space, ["e"] = KeyCode.E, ["escape"] = KeyCode.Escape,
        ["1"] = KeyCode.Alpha1, ["2"] = KeyCode.Alpha2, ["3"] = KeyCode.Alpha3, ["mouse0"] = KeyCode.Mouse0,
    };

    public static void Main()
    {
        Register();
        Engine.Load("Game");
        Engine.Frame();
        Console.WriteLine(Status());
        string line;
        while(!Engine.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) ? Status() : Usage);
        }
    }

    public static void Register()
    {
        Engine.Scenes["Game"] = BuildGame;
        Engine.Scenes["GameOverScene"] = BuildMenu;
        Engine.Scenes["Win_Scene"] = BuildMenu;
    }

    static bool Run(string[] w)
    {
        float x = 0, y = 0;
        int n = 0;
        bool key = w.Length == 2 && Keys.ContainsKey(w[1]), number = w.Length == 2 && int.TryParse(w[1], out n);
        switch(w.FirstOrDefault())
        {
            case "hold" when key:
            case "release" when key:
                Input.SetKey(Keys[w[1]], w[0] == "hold");
                Engine.Frame();
                return true;
            case "press" when key:
                Input.SetKey(Keys[w[1]], true);
                Engine.Frame();
                Input.SetKey(Keys[w[1]], false);
                Engine.Frame();
                return true;
            case "aim" when w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y) && Camera.main != null:
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y));
                return true;
            case "scroll" when number:
                Input.scrollWheel = n;
                Engine.Frame();
                return true;
            case "wait" when number && n >= 0:
                for(int i = 0; i < n; i++) Engine.Frame();
                return true;
            case "click" when number && n >= 1 && n <= Buttons().Count:
                Buttons()[n - 1].onClick.Invoke();
                Engine.Frame();
                return true;
        }
        return false;
    }

    static List<Button> Buttons() => Engine.Objects.Select(o => o.GetComponent<Button>()).Where(b => b != null && b.enabled).ToList();

    static string Status()
    {
        string s = $"[{Engine.Scene} t={Time.time:0.00}]";
        Player p = Player.Instance;
        if(Engine.Scene == "Game" && p)
        {
            UserInterface ui = UserInterface.Instance;
            object slot = typeof(Player).GetField("selectedItemIndex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p);
            s += $" player={(Vector2)p.transform.position} hp={p.Health} face={p.Controller.collisions.faceDir}"
                + $" items=[{string.Join(",", p.Inventory.GetItems())}] slot={(int)slot + 1} held={(p.SelectedItem ? p.SelectedItem.gameObject.name.Replace("(Clone)", "") : "none")}"
                + $" prompt={(ui.InteractivleInfoPanel.activeSelf ? "shown" : "hidden")} message=\"{(ui.MessagePanel.gameObject.activeSelf ? ui.MessageText.text : "")}\""
                + $" door={(Door.DoorCollider.activeSelf ? "closed" : "open")}";
            foreach(EnemySlime e in Engine.Objects.Select(o => o.GetComponent<EnemySlime>()).Where(e => e != null))
            {
                s += $" slime={(Vector2)e.transform.position} hp={e.Health}";
            }
        }
        List<Button> buttons = Buttons();
        for(int i = 0; i < buttons.Count; i++)
        {
            ItemSelectButton item = buttons[i].GetComponent<ItemSelectButton>();
            s += $" button{i + 1}={(item != null ? "slot" + (item.Slot + 1) : buttons[i].gameObject.name)}";
        }
        return s;
    }

    static GameObject Obj(string name, float x, float y, Transform parent, params Type[] types)
    {
        var o = new GameObject(name, types);
        o.transform.SetParent(parent, false);
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    static T Add<T>(string name, float x, float y, Transform parent = null) where T : Component => Obj(name, x, y, parent, typeof(T)).GetComponent<T>();

    static T Ui<T>(string name, float x, float y, Transform parent) where T : Component => Obj(name, x, y, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

    static GameObject Block(string name, float x, float y, float width, float height, float angle = 0, Transform parent = null)
    {
        var o = Obj(name, x, y, parent, typeof(SpriteRenderer));
        o.layer = GroundLayer;
        o.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        o.GetComponent<SpriteRenderer>().sprite = new Sprite(name, width, height);
        return o;
    }

    static GameObject Item<T>(string name, bool hasSprite, int damage, float cooldown) where T : Weapon
    {
        T item = Add<T>(name, 0, 0);
        Engine.Prefab(item.gameObject).AddComponent<AudioSource>();
        item.gameObject.AddComponent<SpriteRenderer>().sprite = hasSprite ? new Sprite(name, 0.8f, 0.2f) : null;
        item.HandTransform = Obj("Grip", -0.3f, 0, item.transform).transform;
        item.dR = Quaternion.identity;
        item.Damage = damage;
        item.Cooldown = cooldown;
        item.Sound = new AudioClip(name + " Sound");
        item.SoundVolume = 1;
        item.SoundPitchChange = 0.1f;
        return item.gameObject;
    }

    static GameObject Melee(string name, bool hasSprite, float range)
    {
        GameObject o = Item<WeaponMelee>(name, hasSprite, 10, 0.5f);
        o.GetComponent<WeaponMelee>().Range = range;
        o.GetComponent<WeaponMelee>().AttackLayermask = Enemies | Players;
        return o;
    }

    static GameObject Gun(string name, float accuracy)
    {
        GameObject o = Item<WeaponGun>(name, true, 20, 0.3f);
        WeaponGun gun = o.GetComponent<WeaponGun>();
        gun.Accuracy = accuracy;
        gun.BulletSpawnTransform = Obj("Muzzle", 0.4f, 0.05f, o.transform).transform;
        Projectile bullet = Add<Projectile>("Bullet", 0, 0);
        Engine.Prefab(bullet.gameObject).AddComponent<LineRenderer>().enabled = false;
        bullet.Seconds = 0.5f;
        bullet.InpenetretableMask = Ground;
        bullet.EntityLayerMask = Enemies | Players;
        gun.BulletPrefab = bullet.gameObject;
        return o;
    }

    static void BuildGame()
    {
        Camera camera = Add<Camera>("Main Camera", -6, 2);
        camera.transform.position = new Vector3(-6, 2, -10);
        CameraFollow follow = camera.gameObject.AddComponent<CameraFollow>();
        follow.focusAreaSize = new Vector2(3, 5);

        GameObject managers = Obj("Managers", 0, 0, null, typeof(InteractibleManager), typeof(ItemManager), typeof(CorpseSpawner));
        managers.GetComponent<ItemManager>().ItemPrefabs = new[] { Melee("Bare Hands", false, 0.6f), Melee("Sword", true, 1.2f), Gun("Pistol", 0.95f), Melee("Axe", true, 1), Gun("Rifle", 1) };
        managers.GetComponent<CorpseSpawner>().parts = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject part = Engine.Prefab(Obj("Debris " + i, 0, 0, null, typeof(Rigidbody2D), typeof(SpriteRenderer)));
            part.AddComponent<BoxCollider2D>().size = new Vector2(0.2f * i, 0.2f);
            part.GetComponent<SpriteRenderer>().sprite = new Sprite(part.name, 0.2f * i, 0.2f);
            return part;
        }).ToArray();

        // The UI comes before the player, whose Start hands the inventory renderer its inventory.
        Transform canvas = Obj("Canvas", 0, 0, null, typeof(RectTransform)).transform;
        UserInterface ui = canvas.gameObject.AddComponent<UserInterface>();
        ui.InteractivleInfoPanel = Ui<Text>("Interaction Prompt", 0, -250, canvas).gameObject;
        ui.InteractivleInfoPanel.GetComponent<Text>().text = "PRESS E";
        ui.MessagePanel = (RectTransform)Ui<Image>("Message Panel", 0, 200, canvas).transform;
        ui.MessagePanel.sizeDelta = new Vector2(100, 60);
        ui.MessagePanel.gameObject.SetActive(false);
        ui.MessageText = Ui<Text>("Message Text", 0, 0, ui.MessagePanel);
        ui.SacrificeMenu = Ui<SacrificeMenu>("Sacrifice Menu", 0, 0, canvas);
        ui.SacrificeMenu.gameObject.SetActive(false);
        ItemSelectButton select = Ui<ItemSelectButton>("Item Select", 0, 0, null);
        Engine.Prefab(select.gameObject).AddComponent<Button>();
        select.ItemImage = Ui<Image>("Item Image", 50, -50, select.transform);
        ui.SacrificeMenu.ItemSelectPrefab = select.gameObject;
        InventoryRenderer hud = Ui<InventoryRenderer>("Inventory", -390, 290, canvas);
        InventorySlotRenderer slot = Ui<InventorySlotRenderer>("Inventory Slot", 0, 0, null);
        Engine.Prefab(slot.gameObject);
        slot.itemPreviewImage = Ui<Image>("Item Preview", 50, -50, slot.transform);
        slot.itemPreviewImage.color = new Color(0, 0, 0, 0);
        slot.IndexText = Ui<Text>("Index", 10, -10, slot.transform);
        hud.InventorySlotRendererPrefab = slot.gameObject;

        // The level: floor, walls and roof, a low ceiling, a 30 degree ramp up to a platform, and a
        // 60 degree slope down from it.
        Block("Floor", 14, -1, 52, 2);
        Block("Left Wall", -10.5f, 4, 1, 8);
        Block("Right Wall", 39.5f, 4, 1, 8);
        Block("Roof", 14, 8.5f, 52, 1);
        Block("Low Ceiling", 3, 5.25f, 2, 5.5f);
        Block("Ramp", 7.982f, 0.567f, 4, 1, 30);
        Block("Platform", 11.232f, 1, 3.536f, 2);
        Block("Steep Slope", 13.144f, 0.75f, 2.309f, 1, -60);

        Player player = Add<PlayerInput>("Player", -6, 0.8f).GetComponent<Player>();
        player.gameObject.layer = PlayerLayer;
        player.gameObject.AddComponent<Animator>();
        player.gameObject.AddComponent<AudioSource>();
        player.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("Player", 0.8f, 1.6f);
        player.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
        player.GetComponent<Controller2D>().collisionMask = Ground;
        player.HurtSound = new AudioClip("Player Hurt");
        player.wallJumpClimb = new Vector2(7.5f, 16);
        player.wallJumpOff = new Vector2(8.5f, 7);
        player.wallLeap = new Vector2(18, 17);
        player.PlayerInventoryRenderer = hud;
        // The rig lies on its side, so flipping the root bone's y turns the hands to the other side.
        player.rootBone = Obj("Root Bone", 0, 0, player.transform).transform;
        player.rootBone.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
        player.HandBone_R = Obj("HandBone_R", 0, 0.4f, player.rootBone).transform;
        player.HandBone_L = Obj("HandBone_L", 0, -0.3f, player.rootBone).transform;
        player.HandBone_R.localRotation = player.HandBone_L.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
        follow.target = player.GetComponent<BoxCollider2D>();

        MessageTrigger message = Add<MessageTrigger>("Message Trigger", -3, 1);
        message.Distance = 1.5f;
        message.Message = "A CRATE AHEAD: PRESS E BY IT.";
        message.TextWidth = 600;
        ItemCrate crate = Add<ItemCrate>("Crate", 0, 0.5f);
        crate.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("Crate");
        crate.PreviewDistance = new Vector2(0, 1.2f);

        PressurePlate plate = Add<PressurePlate>("Pressure Plate", 17, 0.3f);
        plate.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("Pressure Plate", 1, 0.2f);
        Door = Obj("Door", 20, 4, null, typeof(SpriteRenderer), typeof(AudioSource), typeof(Door)).GetComponent<Door>();
        Door.GetComponent<AudioSource>().clip = new AudioClip("Door Sound");
        Door.PressurePlate = plate;
        Door.OpenSprite = new Sprite("Door Open", 1, 8);
        Door.GetComponent<SpriteRenderer>().sprite = Door.ClosedSprite = new Sprite("Door Closed", 1, 8);
        Door.DoorCollider = Block("Door Collider", 0, 0, 1, 8, 0, Door.transform);

        EnemySlime slime = Add<EnemySlime>("Slime", 25, 0.4f);
        slime.gameObject.layer = EnemyLayer;
        slime.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        slime.gameObject.AddComponent<Rigidbody2D>();
        slime.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.8f);
        slime.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("Slime", 1, 0.8f);
        slime.gameObject.AddComponent<AudioSource>();
        slime.gameObject.AddComponent<Animator>().events["Jump"] = ("OnJumpAnimationEvent", 0.1f);
        slime.MaxHealth = 30;
        slime.HurtSound = new AudioClip("Slime Hurt");
        slime.TargetLayermask = Players;
        slime.JumpVelocity = 5;
        slime.AttackAreaExtend = new Vector2(0.7f, 0.5f);
        OnGroundChecker ground = Add<OnGroundChecker>("Ground Check", 0, -0.4f, slime.transform);
        ground.CollisionMask = Ground;
        BoxCollider2D feet = ground.gameObject.AddComponent<BoxCollider2D>();
        feet.size = new Vector2(0.8f, 0.1f);
        feet.isTrigger = true;

        Spikes spikes = Add<Spikes>("Spikes", 30, 0.25f);
        spikes.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("Spikes", 2, 0.5f);
        spikes.AttackLayerMask = Players | Enemies;
        WinSpikes win = Add<WinSpikes>("Win Spikes", 36, 0.25f);
        win.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("Win Spikes", 2, 0.5f);
        win.AttackLayerMask = Players;

        TorchAnimator torch = Add<TorchAnimator>("Torch", -8, 3);
        Add<Light>("Torch Light", 0, 0.3f, torch.transform).color = new Color(1, 0.6f, 0.2f);
        SpriteTiling background = Add<SpriteTiling>("Background", 14, 4);
        background.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("Background", 52, 8);
        background.Tiling = new Vector2(26, 4);
        background.AnimationDirection = new Vector2(0.05f, 0);
    }

    static void BuildMenu()
    {
        GameOverMenu menu = Add<GameOverMenu>("Menu", 0, 0);
        Ui<Button>("Restart", 0, 50, menu.transform).onClick.AddListener(menu.OnRestartButtonPressed);
        Ui<Button>("Quit", 0, -50, menu.transform).onClick.AddListener(menu.OnQuitButtonPressed);
    }
}
