// The engine's part that a scene file plays in the editor: every object that the scripts' fields point at,
// as plain placeholders, and the console that passes a player's taps, typing, touches and the server's
// events on to them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SocketIO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Names for the Panels array by index, so their count must match Sizes["Panels"]. Build picks
    /// panels by these indices: 0 is PlayerMenu and 13 is JoystickPanel.
    /// </summary>
    private static readonly string[] PanelNames =
    {
        "PlayerMenu", "SkillsMenu", "MatchMenu", "ShopMenu", "SocialMenu", "UpperBar", "CustomMenu", "NameSelection", "Loading", "EmailPanel",
        "PlayerFound", "Matching", "LeftMenu", "JoystickPanel", "MatchButtons", "MatchScore", "MatchIntro", "Goal", "EndMatch", "InviteMatch"
    };

    /// <summary>The array fields of GUIManager at the sizes that the scripts index.</summary>
    private static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        ["Panels"] = 20, ["SelectedHighlights"] = 7, ["MarketPurchaseScrollViews"] = 2, ["PlayerMenuButtons"] = 3,
        ["PlayerMenuPriceLabel"] = 2, ["UpgradeCharacterButtons"] = 2, ["SkillUpgradePriceLabel"] = 2, ["Skill1Buttons"] = 5,
        ["Skill2Buttons"] = 5, ["Skill3Buttons"] = 5, ["SkillButtonImages"] = 45, ["SelectedSkillsImages"] = 3,
        ["SkillScrollViews"] = 3, ["CustomCharacterButtons"] = 3, ["CustomCharacterPriceLabel"] = 2, ["CustomScrollViews"] = 2
    };

    /// <summary>
    /// The scene's objects in creation order, added by New during Build and handed to Engine.Load.
    /// That order sets the order of Awake, Start and Engine.Live, which tap's #n counts in.
    /// </summary>
    private static List<GameObject> objects;

    public static void Load()
    {
        Engine.Load(Build);
        // This frame runs right after Awake and Start, so each behaviour's first Update comes
        // before the first console line. The same goes for the open event that the socket queues
        // in its Start.
        Engine.Frame();
    }

    private static List<GameObject> Build()
    {
        objects = new List<GameObject>();

        var gui = New("GUIManager").AddComponent<GUIManager>();
        gui.FriendsParentContent = New("FriendsParentContent");
        gui.FriendsParentContent.AddComponent<RectTransform>();
        // The prefabs are made with inScene false, so Engine.Load gives their behaviours no Awake
        // or Start and they are not in Engine.Live.
        gui.FriendType0Prefab = Friend("FriendType0");
        gui.FriendType1Prefab = Friend("FriendType1");
        gui.FriendType3Prefab = Friend("FriendType3");
        // Fill skips fields that are already set, so the parent and prefabs above survive it.
        // Every other public reference field gets a new scene object.
        Fill(gui);
        foreach (GameObject panel in gui.Panels.Concat(gui.SelectedHighlights))
            panel.AddComponent<Animation>();
        foreach (int i in new[] { 10, 11, 13, 17, 18, 19 })
            gui.Panels[i].SetActive(false);
        // Each sprite takes its image's name, such as SkillButtonImages[7]. Engine.Load builds
        // silently, so setting it here prints nothing.
        foreach (GameObject image in gui.SkillButtonImages)
            image.AddComponent<Image>().sprite = new Sprite { name = image.name };
        gui.JoystickObject.transform.SetParent(gui.Panels[13].transform);
        // The name must be Joystick, which is the name the joystick command looks up. It is set
        // before Engine.Load calls Awake, where the stick registers under that name.
        gui.JoystickObject.AddComponent<UltimateJoystick>().joystickName = "Joystick";

        var custom = New("CustomizationManager").AddComponent<CustomizationManager>();
        Material uniform = new Material { name = "UniformMaterial" }, boots = new Material { name = "BootsMaterial" };
        Material awayUniform = new Material { name = "AwayUniformMaterial" }, awayBoots = new Material { name = "AwayBootsMaterial" };
        custom.CharactersCustomizePlayerMenu = new CharacterCustomize[3];
        for (int i = 0; i < 3; i++)
        {
            var character = custom.CharactersCustomizePlayerMenu[i] = New("Char" + i, gui.Panels[0].transform).AddComponent<CharacterCustomize>();
            character.PlayerName = "Player" + i;
            character.ProductID = "char" + i;
            character.PlayerSkill1 = "Speed " + i;
            character.PlayerSkill2 = "Shot " + i;
            character.PlayerSkill3 = "Pass " + i;
            character.PlayerSkill4 = "Stamina " + i;
            character.PlayerPrice = 100 * (i + 1);
            character.PlayerCurrency = i == 2 ? "c2" : "c1";
            character.SkillASet = new[] { 0, 1, 2, 1, 0 };
            character.SkillBSet = new[] { 2, 1, 0, 1, 2 };
            character.SkillCSet = new[] { 1, 2, 0, 2, 1 };
            // There is one Material of each kind, shared by all three characters and by the parts
            // Dressed gives them.
            character.UniformMaterial = uniform;
            character.BootsMaterial = boots;
            character.AwayUniformMaterial = awayUniform;
            character.AwayBootsMaterial = awayBoots;
            New("Model", character.transform).AddComponent<Animator>();
            character.UniformObject = Dressed("UniformObject", character, uniform);
            character.BootRObject = Dressed("BootRObject", character, boots);
            character.BootLObject = Dressed("BootLObject", character, boots);
            character.gameObject.SetActive(i == 0);
        }
        custom.SelectedPlayer = custom.CharactersCustomizePlayerMenu[0];
        custom.SkillSelected = new List<int>();
        custom.UnifTextures = Enumerable.Range(0, 3).Select(i => new Texture { name = "Unif" + i }).ToArray();
        custom.BootTextures = Enumerable.Range(0, 3).Select(i => new Texture { name = "Boot" + i }).ToArray();
        // Prices and currencies go with the textures by index: texture 0 is free, texture 1 costs
        // 200 in c1 and texture 2 costs 20 in c2.
        custom.UnifPrices = new[] { 0, 200, 20 };
        custom.BootPrices = new[] { 0, 150, 15 };
        custom.UnifCurrencies = custom.BootCurrencies = new[] { "c1", "c1", "c2" };

        var match = New("MatchManager").AddComponent<MatchManager>();
        match.MatchObjects = New("MatchObjects");
        match.PlayerHomeObject = New("PlayerHomeObject", match.MatchObjects.transform);
        match.PlayerHomeObject.AddComponent<PlayerManager>();
        match.PlayerHomeObject.AddComponent<Collider>();
        match.PlayerAwayObject = New("PlayerAwayObject", match.MatchObjects.transform);
        match.BallObject = New("BallObject", match.MatchObjects.transform);
        match.BallObject.AddComponent<Collider>();
        match.TargetShoot = New("TargetShoot", match.MatchObjects.transform).transform;
        match.TargetShoot.localPosition = new Vector3(0, 0, 15);
        // MatchObjects starts inactive, so the home player is not active in the hierarchy. Until
        // it is activated, the touch command only prints that the ball is not in play.
        match.MatchObjects.SetActive(false);

        New("AdsManager").AddComponent<AdsManager>();
        var store = New("StoreManager").AddComponent<StoreManager>();
        foreach (char pack in "abcd")
        {
            // For pack a this gives StoreButtonPackA with product id football_clash_pack_a, the
            // text that the buy command must match exactly.
            var button = New("StoreButtonPack" + char.ToUpper(pack)).AddComponent<IAPButton>();
            button.productId = "football_clash_pack_" + pack;
            // A purchase that goes through hands its Product to StoreManager.Fulfill. The stub
            // button only gets that far while IAPButton.Paid is set.
            button.onPurchaseComplete = store.Fulfill;
        }
        GameObject network = New("NetworkManager");
        network.AddComponent<SocketIOComponent>();
        network.AddComponent<NetworkManager>();
        return objects;
    }

    /// <summary>
    /// With inScene false, the object stays out of the list that Build returns, so Engine.Load does
    /// not wake its behaviours. A null parent leaves the object at the root.
    /// </summary>
    private static GameObject New(string name, Transform parent = null, bool inScene = true)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        if (inScene)
            objects.Add(obj);
        return obj;
    }

    private static GameObject Dressed(string name, CharacterCustomize character, Material material)
    {
        GameObject part = New(name, character.transform);
        part.AddComponent<Renderer>().material = material;
        return part;
    }

    /// <summary>A friend-list entry prefab, kept out of the scene.</summary>
    private static GameObject Friend(string name)
    {
        GameObject prefab = New(name, null, false);
        var entry = prefab.AddComponent<FriendsLabelManager>();
        entry.NickLabel = New("NickLabel", prefab.transform, false).AddComponent<Text>();
        entry.MailLabel = New("MailLabel", prefab.transform, false).AddComponent<Text>();
        entry.AvatarImg = New("AvatarImg", prefab.transform, false).AddComponent<Image>();
        entry.MatchButton = New("MatchButton", prefab.transform, false).AddComponent<Button>();
        return prefab;
    }

    /// <summary>Every unset object, component, array or list field gets its own plain object, named after the field.</summary>
    private static void Fill(Component target)
    {
        foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(target) != null || field.FieldType == typeof(string))
                continue;
            if (field.FieldType.IsArray)
            {
                Type type = field.FieldType.GetElementType();
                // An array field missing from Sizes throws KeyNotFoundException here, which ends
                // Build. SkillButtonImages, for one, gets 45 elements named SkillButtonImages[0]
                // to SkillButtonImages[44].
                var array = Array.CreateInstance(type, Sizes[field.Name]);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Make(type, field.Name == "Panels" ? PanelNames[i] : field.Name + "[" + i + "]"), i);
                field.SetValue(target, array);
            }
            else
                field.SetValue(target, field.FieldType.IsGenericType ? Activator.CreateInstance(field.FieldType) : Make(field.FieldType, field.Name));
        }
    }

    private static object Make(Type type, string name)
    {
        GameObject obj = New(name);
        // Each call adds one scene object named after the field. A GameObject field gets the
        // object itself, a Transform field gets its transform, and any other type gets a component
        // of that type added to it.
        return type == typeof(GameObject) ? obj : type == typeof(Transform) ? obj.transform : obj.AddComponent(type);
    }

    /// <summary>One console line, then one frame.</summary>
    public static void Run(string line)
    {
        bool understood;
        try
        {
            // Any exception from parsing or lookup, such as rest being null for a bare wait or
            // type, ends up as a line not understood. Exceptions thrown inside game methods are
            // printed by Engine.Call instead, and the line still counts as understood.
            understood = Do(line.Trim());
        }
        catch (Exception)
        {
            understood = false;
        }
        if (!understood)
            Console.WriteLine("can't understand: " + line);
        Engine.Frame();
    }

    private static bool Do(string line)
    {
        // The line is split at its first space into the command word and everything after it; the
        // rest is null when there is no space.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : null;
        string[] args = rest?.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "tap":
                return Tap(rest);
            case "type":
                // For type Field words, the first word names a public Text field of
                // GUIManager.instance. The rest, spaces kept, becomes its text, or the text is
                // emptied when there is no rest.
                string[] input = rest.Split(' ', 2);
                ((Text)typeof(GUIManager).GetField(input[0]).GetValue(GUIManager.instance)).text = input.Length > 1 ? input[1] : string.Empty;
                return true;
            case "recv":
                string[] message = rest.Split(' ', 2);
                // The event is only queued here; in the frame that Run calls next,
                // SocketIOComponent.Update hands it to its handlers. With no payload it carries an
                // empty JSON object.
                Engine.Live.OfType<SocketIOComponent>().First().Receive(message[0], new JSONObject(message.Length > 1 ? message[1] : "{}"));
                return true;
            case "joystick":
                if (args.Length != 2)
                    return false;
                UltimateJoystick.GetJoystick("Joystick").Touch(Number(args[0]), Number(args[1]));
                return true;
            case "touch":
                Touch(rest == null ? 1 : int.Parse(rest));
                return true;
            case "buy":
                // The product id must match exactly. First throws when no live button has it,
                // which Run reports as not understood.
                Engine.Live.OfType<IAPButton>().First(button => button.productId == rest).Purchase();
                return true;
            case "wait":
                // Engine.Wait rounds the frame count up, so wait 0.5 runs 30 frames, and Run's own
                // frame makes 31.
                Engine.Wait(Number(rest));
                return true;
        }
        return false;
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>tap Type[#n].Method [arg]: a button calls a public method of the n-th live component of that type.</summary>
    private static bool Tap(string rest)
    {
        // Group 1 is the type name, group 2 the optional index after #, group 3 the method name,
        // and group 4 all the text after the next space.
        Match tap = Regex.Match(rest, @"^(\w+)(?:#(\d+))?\.(\w+)(?: (.*))?$");
        if (!tap.Success)
            return false;
        // n counts from 1 in Engine.Live's order, so CharacterCustomize#2 is Char1, the second
        // character that Build made. #0, or a count past the end, throws and the line is not
        // understood.
        int n = tap.Groups[2].Success ? int.Parse(tap.Groups[2].Value) : 1;
        MonoBehaviour target = Engine.Live.Where(b => b.GetType().Name == tap.Groups[1].Value).ElementAt(n - 1);
        // Only public methods are found. An unknown name gives null and then an exception below,
        // and an overloaded name throws here; either way the line is not understood.
        MethodInfo method = target.GetType().GetMethod(tap.Groups[3].Value);
        // Every parameter gets the same argument text, converted to its type. With no argument, a
        // string parameter gets an empty string and an int parameter fails to convert.
        object[] args = method.GetParameters().Select(p => Convert.ChangeType(tap.Groups[4].Value, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        Engine.Call(target, method, args);
        return true;
    }

    /// <summary>The ball enters the home player's trigger, stays that many frames and leaves.</summary>
    private static void Touch(int frames)
    {
        MatchManager match = MatchManager.instance;
        if (!match.PlayerHomeObject.activeInHierarchy)
        {
            Console.WriteLine("the ball is not in play");
            return;
        }
        var player = match.PlayerHomeObject.GetComponent<PlayerManager>();
        var ball = match.BallObject.GetComponent<Collider>();
        // The ball enters once; then, for each frame, a Stay call is followed by that frame, and
        // Exit comes with no frame after it. For example, touch 2 gives Enter, Stay, frame, Stay,
        // frame, Exit, and then Run adds one more frame. Engine.Call finds each method by name,
        // private or public, and skips any that PlayerManager lacks.
        Engine.Call(player, "OnTriggerEnter", ball);
        for (int i = 0; i < frames; i++)
        {
            Engine.Call(player, "OnTriggerStay", ball);
            Engine.Frame();
        }
        Engine.Call(player, "OnTriggerExit", ball);
    }
}
