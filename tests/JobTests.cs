/*
 * One test a job of ../shared/jobs.md, played on the "Game" scene as the example builds it, then
 * tests of the rules those jobs rest on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the game only through the simulated Input state and Engine.Frame, then reads
/// components back. xUnit builds a new instance for every test, so the constructor reloads "Game"
/// before each one.
/// </summary>
public class JobTests
{
    static Player P => Player.Instance;
    static UserInterface Ui => UserInterface.Instance;
    /// <summary>
    /// Null once no EnemySlime is left among the engine objects, which is how the death tests
    /// detect a killed slime.
    /// </summary>
    static EnemySlime Slime => Find<EnemySlime>().FirstOrDefault();

    public JobTests()
    {
        // Input is static, so every key is released first; otherwise a key left down by an earlier
        // test would still be held.
        foreach(KeyCode k in Enum.GetValues<KeyCode>()) Input.SetKey(k, false);
        Program.Register();
        Engine.Load("Game");
        // One frame lets the freshly loaded objects run before a test reads them.
        Frames(1);
    }

    /// <summary>
    /// Queries the engine's object list anew on each call and skips objects without a T, so results
    /// follow objects created or destroyed since.
    /// </summary>
    static IEnumerable<T> Find<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null);
    static void Frames(int n) { for(int i = 0; i < n; i++) Engine.Frame(); }
    /// <summary>
    /// The key keeps the given state after the frames have run.
    /// </summary>
    static void Key(KeyCode k, bool down, int frames = 1) { Input.SetKey(k, down); Frames(frames); }
    /// <summary>
    /// Takes two frames: one with the key held, one with it released.
    /// </summary>
    static void Press(KeyCode k) { Key(k, true); Key(k, false); }
    /// <summary>
    /// Runs two frames so collisions and triggers at the new spot take effect; y defaults to 0.8,
    /// the grounded height the tests expect after landing.
    /// </summary>
    static void Put(float x, float y = 0.8f) { P.transform.position = new Vector3(x, y); Frames(2); }
    static void Aim(float x, float y) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y));
    static string Held => P.SelectedItem.gameObject.name;
    static int Debris => Engine.Objects.Count(o => o.name.StartsWith("Debris"));
    /// <summary>
    /// Null when the animator has no such parameter; values come back boxed, so callers cast or
    /// compare with boxed literals.
    /// </summary>
    static object Param(Animator a, string name) => a.parameters.GetValueOrDefault(name);
    /// <summary>
    /// Null while the panel is hidden, so a test can assert that a message went away.
    /// </summary>
    static string Message => Ui.MessagePanel.gameObject.activeSelf ? Ui.MessageText.text : null;
    static bool DoorOpen => !Program.Door.DoorCollider.activeSelf;

    // Holds space for the given frames; returns the highest y the player reached in 1.5 s.
    static float Jump(int holdFrames)
    {
        float top = P.transform.position.y;
        Input.SetKey(KeyCode.Space, true);
        // top is refreshed in the loop's increment after each frame, so the position after the
        // last of the 90 frames also counts.
        for(int i = 0; i < 90; i++, top = Math.Max(top, P.transform.position.y))
        {
            Frames(1);
            // Release happens after frame holdFrames+1, so Jump(3) holds space for four frames and
            // Jump(40) for 41.
            if(i == holdFrames) Input.SetKey(KeyCode.Space, false);
        }
        return top;
    }

    [Fact]
    public void Job01_Start()
    {
        Assert.Equal(new[] { 0, 1, 2 }, P.Inventory.GetItems());
        Assert.Equal("Bare Hands(Clone)", Held);
        Assert.True(P.Controller.collisions.below);
        InventorySlotRenderer[] slots = Find<InventorySlotRenderer>().ToArray();
        Assert.Equal(new[] { "1", "2", "3" }, slots.Select(s => s.IndexText.text));
        // The first slot holds item 0, bare hands, which has no preview sprite.
        Assert.Equal(new[] { null, "Sword", "Pistol" }, slots.Select(s => s.itemPreviewImage.sprite?.name));
        Assert.Equal(P.transform.position.x, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void Job02_RunAndJump()
    {
        Key(KeyCode.D, true, 30);
        Assert.True(P.transform.position.x > -5);
        Assert.True((float)Param(P.Animator, "Speed") > 0);
        Key(KeyCode.D, false, 30);
        // The second jump starts where the first one ended after its 90 frames; releasing space
        // after four frames must give a lower apex than holding it for 41.
        float full = Jump(40), shortJump = Jump(3);
        Assert.InRange(full, 4.5f, 4.9f);
        Assert.InRange(shortJump, 1.5f, 3);
        Assert.Equal(0.8f, P.transform.position.y, 2);
        Put(3);
        // At x 3 the same 40-frame jump only reaches y 1.7, well below its open-air apex.
        Assert.Equal(2.5f - 0.8f, Jump(40), 2);
        Put(-9);
        Key(KeyCode.LeftArrow, true, 60);
        // The arrow key moves the player as A does, and the left wall stops it at x -9.6.
        Assert.Equal(-9.6f, P.transform.position.x, 2);
        P.transform.position = new Vector3(-5, 3);
        Frames(5);
        Assert.Equal(true, Param(P.Animator, "Falling"));
    }

    [Fact]
    public void Job03_Slopes()
    {
        Put(5);
        Key(KeyCode.D, true, 60);
        // Walking right from x 5 climbs a slope to above x 9.5 and y 2.7.
        Assert.True(P.transform.position.x > 9.5f && P.transform.position.y > 2.7f);
        Key(KeyCode.D, false);
        Put(8.5f, 2.6f);
        Key(KeyCode.A, true);
        // below is checked on each of 60 frames, so walking down the slope must never leave the
        // ground.
        for(int i = 0; i < 60; i++, Frames(1)) Assert.True(P.Controller.collisions.below);
        Assert.Equal(0.8f, P.transform.position.y, 2);
        Key(KeyCode.A, false);
        // At x 13.8 the player settles onto a slope it cannot stand on and slides right and down
        // by itself.
        Put(13.8f, 2.6f);
        Frames(5);
        Assert.True(P.Controller.collisions.slidingDownMaxSlope);
        Vector2 before = P.transform.position;
        Frames(1);
        Assert.True(P.transform.position.x > before.x && P.transform.position.y < before.y);
        Jump(1);
        Assert.True(P.transform.position.x > 16);
    }

    // Slides down the left wall, then jumps off it with the given key held; returns how far the
    // player got in 5 frames.
    static Vector2 WallJump(KeyCode input)
    {
        Put(-9.5f);
        // Twenty frames of A reach the wall; the player is then lifted to y 6 against it and held
        // there 30 frames so it is wall-sliding.
        Key(KeyCode.A, true, 20);
        P.transform.position = new Vector3(-9.6f, 6);
        Key(KeyCode.A, true, 30);
        Key(KeyCode.A, false);
        // KeyCode.None means no direction. The key stays held through Press and three more frames,
        // the five frames measured.
        Key(input, true);
        Vector2 start = P.transform.position;
        Press(KeyCode.Space);
        Frames(3);
        Key(input, false);
        return (Vector2)P.transform.position - start;
    }

    [Fact]
    public void Job04_WallSlideAndWallJump()
    {
        P.transform.position = new Vector3(-9.5f, 6);
        Key(KeyCode.A, true, 40);
        float y = P.transform.position.y;
        Frames(1);
        // After 40 frames of sliding, the drop in one frame must equal wallSlideSpeedMax/60,
        // treating a frame as 1/60 s.
        Assert.Equal(P.wallSlideSpeedMax / 60, y - P.transform.position.y, 3);
        Key(KeyCode.A, false);
        // Pushing away for 8 frames leaves the player stuck at x -9.6; only the longer push below
        // frees it.
        Key(KeyCode.D, true, 8);
        Assert.Equal(-9.6f, P.transform.position.x, 2);
        Key(KeyCode.D, true, 20);
        Key(KeyCode.D, false);
        Assert.True(P.transform.position.x > -9.3f);
        Vector2 climb = WallJump(KeyCode.A), off = WallJump(KeyCode.None), leap = WallJump(KeyCode.D);
        Assert.True(climb.y > off.y && leap.y > off.y);
        // All three jumps carry the player right, off the wall; toward the wall gives the least
        // sideways motion, away from it the most, and both beat no direction for height.
        Assert.True(leap.x > off.x && off.x > climb.x && climb.x > 0);
    }

    [Fact]
    public void Job05_SwitchItems()
    {
        Input.scrollWheel = 1;
        Frames(1);
        Assert.Equal("Sword(Clone)", Held);
        // Each iteration sets the wheel to -1 and runs a frame; two steps back from slot 1 pass
        // slot 0 and wrap round to slot 2, the pistol.
        for(int i = 0; i < 2; i++, Frames(1)) Input.scrollWheel = -1;
        Assert.Equal("Pistol(Clone)", Held);
        Press(KeyCode.Alpha1);
        Assert.Equal("Bare Hands(Clone)", Held);
        Press(KeyCode.Alpha3);
        Aim(P.transform.position.x + 3, P.transform.position.y + 3);
        Frames(1);
        Assert.Equal(true, Param(P.Animator, "Holding_Gun"));
        // Aimed 3 right and 3 up, the gun's right axis must lie along (1,1) within one degree.
        Assert.InRange(Vector2.Angle(P.SelectedItem.transform.right, new Vector2(1, 1)), 0, 1);
        // The grip point lies 0.05 along the right hand bone, and the item's HandTransform must
        // sit within 0.01 of it.
        Vector3 grip = P.HandBone_R.position + P.HandBone_R.right * 0.05f;
        Assert.InRange((P.SelectedItem.HandTransform.position - grip).magnitude, 0, 0.01f);
        Assert.True(grip.x > P.transform.position.x && !P.SelectedItem.SpriteRenderer.flipY);
        // Running left puts the hand behind the player's x and flips the gun sprite vertically.
        Key(KeyCode.A, true, 5);
        Assert.True(P.SelectedItem.HandTransform.position.x < P.transform.position.x && P.SelectedItem.SpriteRenderer.flipY);
    }

    [Fact]
    public void Job06_MeleeAttack()
    {
        Put(23.6f);
        Press(KeyCode.Alpha2);
        Key(KeyCode.Mouse0, true);
        Assert.Equal(20, Slime.Health);
        Assert.Equal(1, Param(P.Animator, "Swing"));
        // Damage lands after more than 21 and at most 36 frames of the swing, taking 10 health.
        Frames(20);
        Assert.Equal(20, Slime.Health);
        Frames(15);
        Assert.Equal(10, Slime.Health);
        Assert.Equal(100, P.Health);
    }

    [Fact]
    public void Job07_Gun()
    {
        Press(KeyCode.Alpha3);
        Put(18.2f);
        Aim(25, 0.4f);
        Key(KeyCode.Mouse0, true, 2);
        Key(KeyCode.Mouse0, false);
        Assert.Equal(30, Slime.Health);
        LineRenderer line = Find<LineRenderer>().Single();
        Assert.True(line.enabled);
        // The tracer's end point, x 19.5, is where the shot stopped.
        Assert.Equal(19.5f, line.positions[1].x, 2);
        Frames(10);
        // Ten frames on, the tracer has partly faded; 25 frames later it is destroyed.
        Assert.InRange(line.material.color.a, 0.1f, 0.9f);
        Frames(25);
        Assert.Empty(Find<LineRenderer>());
        Put(22);
        Aim(25, 0.4f);
        Key(KeyCode.Mouse0, true, 2);
        Assert.Equal(10, Slime.Health);
        Assert.Equal(100, P.Health);
        // Holding the button ten more frames fires nothing further.
        Frames(10);
        Assert.Equal(10, Slime.Health);
        Key(KeyCode.Mouse0, false, 20);
        // After 20 frames released, a shot aimed at x 20, behind the player, leaves the slime
        // untouched.
        Aim(20, 0.4f);
        Key(KeyCode.Mouse0, true, 2);
        Assert.Equal(10, Slime.Health);
    }

    [Fact]
    public void Job08_HurtAndDeath()
    {
        EnemySlime slime = Slime;
        Put(22);
        Press(KeyCode.Alpha3);
        Aim(25, 0.4f);
        Key(KeyCode.Mouse0, true, 3);
        Assert.Contains(slime.HurtSound, slime.AudioSource.played);
        // The hurt tint lowers green while red stays at 1.
        Assert.True(slime.SpriteRenderer.color.g < 1 && slime.SpriteRenderer.color.r == 1);
        Key(KeyCode.Mouse0, true, 20);
        Assert.Null(Slime);
        // The killed slime breaks into 3 or 4 debris pieces, which fall and are all removed within
        // 2400 more frames.
        Assert.InRange(Debris, 3, 4);
        float y = Engine.Objects.First(o => o.name.StartsWith("Debris")).transform.position.y;
        Frames(40);
        Assert.True(Engine.Objects.First(o => o.name.StartsWith("Debris")).transform.position.y < y);
        Frames(40 * 60);
        Assert.Equal(0, Debris);
        // Spikes at x 30 kill the player within Put's two frames: debris appears and the held item
        // goes.
        Put(30);
        Assert.Equal(0, P.Health);
        Assert.InRange(Debris, 3, 4);
        // The conditional uses the object's bool conversion, so a destroyed item that is not yet
        // null counts as null too.
        Assert.Null(P.SelectedItem ? P.SelectedItem : null);
        Key(KeyCode.A, true, 30);
        // A dead player ignores movement input; the game-over scene loads within 150 frames.
        Assert.Equal(30, P.transform.position.x, 2);
        Frames(150);
        Assert.Equal("GameOverScene", Engine.Scene);
    }

    [Fact]
    public void Job09_Slime()
    {
        Put(23);
        float x = Slime.transform.position.x;
        // Over 300 frames the slime walks left toward the player, turns to face left through scale
        // -1 and hurts it.
        Frames(300);
        Assert.True(Slime.transform.position.x < x);
        Assert.Equal(-1, Slime.transform.localScale.x);
        Assert.True(P.Health < 100);
        int health = P.Health;
        Frames(11);
        // Contact damage is limited: at most 10 health lost in the next 11 frames.
        Assert.InRange(health - P.Health, 0, 10);
    }

    [Fact]
    public void Job10_Crate()
    {
        ItemCrate crate = Find<ItemCrate>().Single();
        int id = crate.ItemIndex;
        Put(-1);
        Assert.True(Ui.InteractivleInfoPanel.activeSelf);
        // The preview is any object at (0, 1.7), where the crate shows its item.
        Func<bool> preview = () => Engine.Objects.Any(o => (o.transform.position - new Vector3(0, 1.7f)).magnitude < 0.01f);
        // EquipItem takes the item id, then the slot, as the GetItem checks below show; with item
        // 3 in slot 0 the crate refuses and keeps its preview.
        P.EquipItem(3, 0);
        Press(KeyCode.E);
        Assert.Equal("CANNOT EQUIP ITEM.", Message);
        Assert.True(preview());
        P.EquipItem(0, 0);
        Press(KeyCode.E);
        // With slot 0 empty, E moves the crate's item there, equips it and removes the preview.
        Assert.Equal(id, P.Inventory.GetItem(0));
        Assert.Equal(ItemManager.Instance.ItemPrefabs[id].name + "(Clone)", Held);
        Assert.False(preview());
        // An emptied crate hands out nothing more, and a destroyed one is out of reach.
        P.EquipItem(0, 1);
        Press(KeyCode.E);
        Assert.Equal(0, P.Inventory.GetItem(1));
        UnityEngine.Object.Destroy(crate.gameObject);
        Frames(2);
        Assert.False(Ui.InteractivleInfoPanel.activeSelf);
    }

    [Fact]
    public void Job11_PressurePlateAndDoor()
    {
        Put(17);
        Assert.True(DoorOpen);
        Assert.Equal(Program.Door.OpenSprite, Program.Door.GetComponent<SpriteRenderer>().sprite);
        // Standing on the plate at x 17 opens the door, swaps its sprite and plays exactly one
        // sound; stepping off at x 14 closes it.
        Assert.Single(Program.Door.GetComponent<AudioSource>().played);
        Put(14);
        Assert.False(DoorOpen);
        Assert.Equal(Program.Door.ClosedSprite, Program.Door.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void Job12_Sacrifice()
    {
        Put(17);
        // With slots 1 and 2 empty only bare hands remain, and they cannot be sacrificed.
        P.Inventory.SetItem(1, 0);
        P.Inventory.SetItem(2, 0);
        Press(KeyCode.E);
        Assert.Equal("YOU'VE GOT NOTHING TO SACRIFICE.", Message);
        P.Inventory.SetItem(1, 1);
        P.Inventory.SetItem(2, 2);
        Press(KeyCode.E);
        // One button per sacrificable slot, here 1 and 2, never slot 0.
        Assert.Equal(new[] { 1, 2 }, Find<ItemSelectButton>().Select(b => b.Slot));
        Press(KeyCode.Escape);
        Assert.False(Ui.SacrificeMenu.gameObject.activeSelf);
        Press(KeyCode.E);
        // Clicking the first button sacrifices slot 1's sword and closes the menu; the plate then
        // stays pressed, keeping the door open from x 10 and refusing another sacrifice.
        Find<ItemSelectButton>().First().GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.Equal(new[] { 0, 0, 2 }, P.Inventory.GetItems());
        Assert.False(Ui.SacrificeMenu.gameObject.activeSelf);
        Put(10);
        Assert.True(DoorOpen);
        Put(17);
        Press(KeyCode.E);
        Assert.Equal("PRESSURE PLATE IS ALREADY OCCUPIED.", Message);
    }

    [Fact]
    public void Job13_Messages()
    {
        Key(KeyCode.D, true, 30);
        Key(KeyCode.D, false);
        Assert.Equal("A CRATE AHEAD: PRESS E BY IT.", Message);
        Frames(200);
        // The hint hides by itself within 200 frames; leaving to x -6 and coming back to x -3
        // shows it again.
        Assert.Null(Message);
        Put(-6);
        Put(-3);
        Assert.Equal("A CRATE AHEAD: PRESS E BY IT.", Message);
    }

    [Fact]
    public void Job14_Spikes()
    {
        // Spikes at x 30 kill the slime as well, within two frames.
        Slime.transform.position = new Vector3(30, 0.4f);
        Frames(2);
        Assert.Null(Slime);
    }

    [Fact]
    public void Job15_WinSpikes()
    {
        Put(36);
        Assert.Equal(0, P.Health);
        // Spikes at x 36 kill the player but lead to the win scene, which loads between 110 and
        // 130 frames later.
        Frames(110);
        Assert.Equal("Game", Engine.Scene);
        Frames(20);
        Assert.Equal("Win_Scene", Engine.Scene);
    }

    [Fact]
    public void Job16_GameOverAndWinMenu()
    {
        Put(30);
        Frames(200);
        // Restart reloads the game with full health and the player back at x -6.
        Find<Button>().Single(b => b.gameObject.name == "Restart").onClick.Invoke();
        Frames(2);
        Assert.Equal("Game", Engine.Scene);
        Assert.Equal(100, P.Health);
        Assert.Equal(-6, P.transform.position.x, 2);
        Put(36);
        Frames(200);
        Find<Button>().Single(b => b.gameObject.name == "Quit").onClick.Invoke();
        // No frame runs after the click, so the button sets Engine.Quit directly.
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void Job17_Camera()
    {
        Transform camera = Camera.main.transform;
        float x = camera.position.x;
        Key(KeyCode.D, true, 5);
        // Five frames of running leave the camera still, since the player has not yet left its
        // focus area; after 60 more it trails the player by at most 1.5.
        Assert.Equal(x, camera.position.x);
        Key(KeyCode.D, true, 60);
        Assert.True(camera.position.x > x + 2);
        Assert.InRange(P.transform.position.x - camera.position.x, 0, 1.5f);
        Assert.Equal(-10, camera.position.z);
    }

    [Fact]
    public void Job18_Decor()
    {
        Light light = Find<Light>().Single();
        Color color = light.color;
        Material material = Find<SpriteTiling>().Single().GetComponent<Renderer>().sharedMaterial;
        Frames(60);
        // Over 60 frames the light's red channel changes while green stays fixed, and the tiled
        // material's offset scrolls.
        Assert.NotEqual(color.r, light.color.r);
        Assert.Equal(color.g, light.color.g);
        Assert.True(material.mainTextureOffset.x > 0);
        Assert.Equal(26, material.mainTextureScale.x);
    }

    [Fact]
    public void Job19_InventoryHud()
    {
        InventorySlotRenderer slot = Find<InventorySlotRenderer>().First();
        InventoryRenderer hud = Find<InventoryRenderer>().Single();
        P.Inventory.SetItem(0, 3);
        // No frame runs between SetItem and the checks, so the HUD updates as soon as the
        // inventory changes.
        Assert.Equal("Axe", slot.itemPreviewImage.sprite.name);
        P.Inventory.SetItem(0, 0);
        Assert.Null(slot.itemPreviewImage.sprite);
        // An empty slot has no sprite and a fully transparent image.
        Assert.Equal(0, slot.itemPreviewImage.color.a);
        hud.enabled = false;
        P.Inventory.SetItem(0, 4);
        // A disabled HUD shows no change; after re-enabling, the item is set again so the Rifle
        // appears.
        Assert.Null(slot.itemPreviewImage.sprite);
        hud.enabled = true;
        P.Inventory.SetItem(0, 4);
        Assert.Equal("Rifle", slot.itemPreviewImage.sprite.name);
    }

    [Fact]
    public void Controller2DTouchesTheWallItFacesWithoutMovingSideways()
    {
        Put(-9);
        Key(KeyCode.A, true, 30);
        Key(KeyCode.A, false, 30);
        // Resting against the wall, a zero move still reports the wall on the left but no ground,
        // and faceDir keeps -1.
        P.Controller.Move(Vector2.zero, Vector2.zero, false);
        Assert.True(P.Controller.collisions.left && !P.Controller.collisions.below);
        Assert.Equal(-1, P.Controller.collisions.faceDir);
        // A downward move reports ground and wall together and stores the requested move in
        // moveAmountOld.
        P.Controller.Move(new Vector2(0, -0.1f), Vector2.zero, false);
        Assert.True(P.Controller.collisions.below && P.Controller.collisions.left);
        Assert.Equal(new Vector2(0, -0.1f), P.Controller.collisions.moveAmountOld);
        P.transform.position = new Vector3(-5, 4);
        // With the third argument true, below is set even for a zero move, and the wall is no
        // longer reported.
        P.Controller.Move(Vector2.zero, Vector2.zero, true);
        Assert.True(P.Controller.collisions.below && !P.Controller.collisions.left);
    }

    [Fact]
    public void EquipInFreeSlotFillsTheFirstFreeSlotOfALivingPlayer()
    {
        // Bare hands, id 0, in slot 0 count as free, so item 3 goes there and is held; with slots
        // 1 and 2 full nothing else fits.
        Assert.True(P.EquipInFreeSlot(3));
        Assert.Equal("Axe(Clone)", Held);
        Assert.False(P.EquipInFreeSlot(4));
        Assert.Equal(new[] { 3, 1, 2 }, P.Inventory.GetItems());
        P.Inventory.SetItem(1, 0);
        P.SetHealth(0);
        // A dead player equips nothing, even with slot 1 freed.
        Assert.False(P.EquipInFreeSlot(4));
        Assert.Equal(0, P.Inventory.GetItem(1));
    }

    [Fact]
    public void SetHealthDiesOnlyOnTheDropToZero()
    {
        EnemySlime slime = Slime;
        slime.SetHealth(50);
        // SetHealth caps this slime at 30, and a drop that stays above zero spawns no debris.
        Assert.Equal(30, slime.Health);
        slime.SetHealth(5);
        Frames(1);
        Assert.Equal(0, Debris);
        // A negative value kills the player with 3 or 4 debris pieces; setting zero again on the
        // dead player adds none.
        P.SetHealth(-10);
        Frames(1);
        int debris = Debris;
        Assert.InRange(debris, 3, 4);
        P.SetHealth(0);
        Frames(1);
        Assert.Equal(debris, Debris);
    }

    [Fact]
    public void FocusAreaShiftsOnlyAsFarAsTheTargetLeavesIt()
    {
        Vector3 size = new Vector3(1, 2);
        // Target centred (0,1), size (1,2), area size (4,6): the area spans x -2..2, centred on
        // the target, and y 0..6, resting on its bottom.
        var area = new FocusArea(new Bounds(new Vector3(0, 1), size), new Vector2(4, 6));
        // Target x 0.5..1.5, y 2..4 lies inside, so nothing shifts.
        area.Update(new Bounds(new Vector3(1, 3), size));
        Assert.Equal(Vector2.zero, area.velocity);
        // Target right 3 passes 2 by 1 and top 7.5 passes 6 by 1.5; the area moves to x -1..3, y
        // 1.5..7.5.
        area.Update(new Bounds(new Vector3(2.5f, 6.5f), size));
        Assert.Equal(new Vector2(1, 1.5f), area.velocity);
        // Target left -3 is 2 past -1 and bottom -2 is 3.5 below 1.5; the area becomes x -3..1, y
        // -2..4, centred at (-1, 1).
        area.Update(new Bounds(new Vector3(-2.5f, -1), size));
        Assert.Equal(new Vector2(-2, -3.5f), area.velocity);
        Assert.Equal(new Vector2(-1, 1), area.center);
    }
}
