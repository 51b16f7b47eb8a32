// Scene `CafeScene`: one day in the cafe. GameController with Tutorial, a machine per MachineType, the table, six layer
// stacks, bin, shelves, item and stick stacks, clock, customer zone, the customer and food prefabs held by ResourceConfig
// and Prices (built in code), the furniture, the `UI` object with the day stats and loading windows, and the
// registered TutorialWindow prefab. Machines' work clips end with CompleteWork a moment after `animationState` is set.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds every object of the cafe scene in code. The order matters: each later step hands
    /// objects and prefabs made earlier to the components that use them. All wiring goes through
    /// Kit.Add and Kit.Set, which set members by name.
    /// </summary>
    public static class CafeScene
    {
        /// <summary>
        /// Passed as the time argument of every CompleteWork clip event added below, both the
        /// common one in Machine&lt;T&gt; and the two extra ones on cream machines, so every
        /// machine uses the same 1.5 seconds.
        /// </summary>
        const float WorkTime = 1.5f;

        public static void Build()
        {
            // One Prices instance is built here and shared: the same object goes to the bin and to
            // the customer prefab's OrderConstructor, so a price changed here changes for both.
            var prices = ScriptableObject.CreateInstance<Prices>();
            prices.cakePrice = 10; prices.creamCakePrice = 3; prices.iceCreamPrice = 7; prices.creamIceCreamPrice = 2;
            prices.coffeePrice = 5; prices.sodaPrice = 4; prices.popcornPrice = 6; prices.candyflossPrice = 8;
            // The config must exist before the table, layer stacks, machines, item stack and
            // customer are built, since all of them read its prefabs and sprites.
            var config = BuildResourceConfig();
            // The window prefab is stored under the name TutorialWindow; nothing in this scene
            // keeps a direct reference to it.
            RegisterTutorialWindow();

            // The clock comes first so that its Start has taken its Animator before GameController.Start sets the time.
            var clock = Kit.Add<Clock>(Kit.SpriteObj("Clock", null, "clock"));
            // Kit.Add returns the Animator the clock object already has, if any, so this never
            // adds a second one.
            Kit.Add<Animator>(clock.gameObject);

            var tableObject = Kit.SpriteObj("Table", null, "table");
            // The collider gives the table its taps; the cake bar's own collider is switched off
            // below.
            Kit.Add<Collider2D>(tableObject);
            // The silhouette child takes its sprite name from the table object's name, so "Table"
            // gives table_silhouette, and it starts inactive.
            var table = Kit.Add<Table>(tableObject, ("cakePrefab", config.cakePrefab.gameObject), ("cakePosition", new Vector3(0, 0.3f, 0)),
                ("silouette", Silhouette(tableObject, "Silhouette").GetComponent<SpriteRenderer>()));

            // Each stack uses the same sprite name that Layer gives the matching prefab as its
            // layerName in BuildResourceConfig. Renaming one side without the other breaks that
            // match.
            LayerStack("WaffleCrackers", config.waffleCrackerPrefab, "cracker_waffle");
            LayerStack("FancyCrackers", config.fancyCrackerPrefab, "cracker_fancy");
            LayerStack("ChocolateCrackers", config.chocolateCrackerPrefab, "cracker_chocolate");
            LayerStack("GreenJelly", config.greenJellyPrefab, "jelly_green");
            LayerStack("PinkJelly", config.pinkJellyPrefab, "jelly_pink");
            LayerStack("RedJelly", config.redJellyPrefab, "jelly_red");

            // Machine<T> appends each machine here in creation order; the local Find and
            // GameController both read this list.
            var machines = new List<Machine>();
            var cakeBar = Machine<CakeBar>(MachineType.CakeBar, "cake", machines, ("table", table));
            // The bar itself takes no taps (the layer stacks and the table do): its collider is off.
            cakeBar.GetComponent<Collider2D>().enabled = false;
            // Kit.Set matches the field names in these tuples against the component's members
            // exactly, spelling included. Names such as cofeeTexture or silouette must stay as the
            // members are named, or Build throws MissingMemberException.
            Machine<CandyflossMachine>(MachineType.CandyflossMachine, "candyfloss", machines, ("position", new Vector3(0, 0.5f, 0)),
                ("prefab", config.candyflossPrefab), ("candyflossTexture", config.candyfloss), ("type", CandyflossType.Pink));
            Machine<CofeeMachine>(MachineType.CoffeeMachineBlack, "coffee", machines, ("position", new Vector3(0, 0.4f, 0)),
                ("coffee", CoffeeType.BlackCofee), ("cofeeTexture", config.blackCoffeeSprite));
            Machine<CofeeMachine>(MachineType.CoffeeMachineMilk, "coffee", machines, ("position", new Vector3(0, 0.4f, 0)),
                ("coffee", CoffeeType.MilkCofee), ("cofeeTexture", config.milkCoffeeSprite));
            // The three soda machines differ only by MachineType, SodaType and sprite; they share
            // the soda sound name.
            Machine<SodaMachine>(MachineType.SodaMachineCoke, "soda", machines, ("position", new Vector3(0, 0.4f, 0)),
                ("soda", SodaType.Coke), ("sodaTexture", config.sodaCoke));
            Machine<SodaMachine>(MachineType.FantaMachineCoke, "soda", machines, ("position", new Vector3(0, 0.4f, 0)),
                ("soda", SodaType.Fanta), ("sodaTexture", config.sodaFanta));
            Machine<SodaMachine>(MachineType.SpriteMachineCoke, "soda", machines, ("position", new Vector3(0, 0.4f, 0)),
                ("soda", SodaType.Sprite), ("sodaTexture", config.sodaSprite));
            Machine<PopcornMachine>(MachineType.PopcornMachineYellow, "popcorn", machines, ("position", new Vector3(0, 0.4f, 0)),
                ("popcorn", PopcornType.Yellow), ("popcornTexture", config.cornYellow));
            Machine<PopcornMachine>(MachineType.PopcornPink, "popcorn", machines, ("position", new Vector3(0, 0.4f, 0)),
                ("popcorn", PopcornType.Pink), ("popcornTexture", config.cornPink));
            // CreamMachine wraps Machine<CreamMachine> and adds the cream fields, an ice cream
            // silhouette and two more clip events.
            CreamMachine(MachineType.CreamMachineYellow, CreamType.Yellow, config, machines);
            CreamMachine(MachineType.CreamMachineChocolate, CreamType.Chocolate, config, machines);
            CreamMachine(MachineType.CreamMachinePink, CreamType.Pink, config, machines);
            // Ice cream machines are given iceCreamPosition rather than the position member the
            // other machines get.
            Machine<IceCreamMachine>(MachineType.IceCreamMachineChocolate, "ice_cream", machines, ("iceCreamPosition", new Vector3(0, 0.4f, 0)),
                ("iceCreamType", IceCreamType.Chocolate), ("iceCreamTexture", config.chocolateIceCreamSprite));
            Machine<IceCreamMachine>(MachineType.IceCreamMachinePink, "ice_cream", machines, ("iceCreamPosition", new Vector3(0, 0.4f, 0)),
                ("iceCreamType", IceCreamType.Pink), ("iceCreamTexture", config.pinkIceCreamSprite));
            Machine<IceCreamMachine>(MachineType.IceCreamMachineWhite, "ice_cream", machines, ("iceCreamPosition", new Vector3(0, 0.4f, 0)),
                ("iceCreamType", IceCreamType.White), ("iceCreamTexture", config.whiteIceCreamSprite));
            // Returns the first machine of the given type, or null if there is none. Each type is
            // created once above, so each lookup finds exactly one. Calls must come after all
            // machines are built, as the shelves and stick stack below do.
            Machine Find(MachineType type) => machines.Find(m => m.machineType == type);

            // The UI canvas: money, the thrown-money texts, tutorial hints (placed first under it) and the windows.
            var ui = Kit.Ui("UI", null, "UI");
            // The text starts at $0 and is handed to GameController at the end of Build.
            var moneyText = Kit.Text("MoneyText", ui.transform, "$0");
            // Parent for the money texts the bin spawns, placed under the UI canvas.
            var thrownMoney = Kit.Ui("ThrownMoney", ui.transform);

            var bin = Kit.SpriteObj("Bin", null, "bin");
            Kit.Add<Animator>(bin);
            Kit.Add<Collider2D>(bin);
            // The money text template is built once and deactivated, so it is never shown itself.
            // The bin receives it as a TMP_Text, which TextMeshProUGUI derives from.
            var binMoney = EngineHost.Prefab("ThrownMoneyText");
            Kit.Add<TextMeshProUGUI>(binMoney);
            Kit.Add<AnimationTypes>(binMoney);
            binMoney.SetActive(false);
            // The bin's silhouette names its sprite bin_silhouette directly instead of going
            // through Silhouette; like the others, it starts inactive.
            Kit.Add<Bin>(bin, ("prices", prices), ("moneyTextPrefab", binMoney.GetComponent<TMP_Text>()), ("moneyTextParent", thrownMoney.transform),
                ("silouette", Kit.SpriteObj("Silhouette", bin.transform, "bin_silhouette", false).GetComponent<SpriteRenderer>()));

            // Three slots along y = 2 at x = -3, 0 and 3, the same count as the customerCount of 3
            // given to GameController.
            var zone = Kit.Add<CustomerZone>(Kit.Obj("CustomerZone"),
                ("customerPositions", Kit.List(new Vector3(-3, 2, 0), new Vector3(0, 2, 0), new Vector3(3, 2, 0))),
                ("customers", new List<Customer>()));

            // Furniture, all tagged `furniture`; GameController.SetFurniture shows the pieces the owned machines need.
            Kit.SpriteObj("palm", null, "palm", true, "furniture");
            Kit.SpriteObj("picture1", null, "picture1", true, "furniture");
            Kit.SpriteObj("picture2", null, "picture2", true, "furniture");
            // The cups shelf is the parent of three shelves: cups for both coffee machines,
            // glasses for the three soda machines, and popcorn cups for the two popcorn machines.
            var cupsShelf = Kit.SpriteObj("shelve_cups", null, "shelve_cups", true, "furniture");
            Shelf<Coffee>("cups", cupsShelf.transform, "cup", Find(MachineType.CoffeeMachineBlack), Find(MachineType.CoffeeMachineMilk));
            Shelf<Soda>("glasses", cupsShelf.transform, "glass", Find(MachineType.SodaMachineCoke), Find(MachineType.FantaMachineCoke), Find(MachineType.SpriteMachineCoke));
            Shelf<PopcornCup>("popcorn", cupsShelf.transform, "popcorn_cup", Find(MachineType.PopcornMachineYellow), Find(MachineType.PopcornPink));
            // The ice cream shelf holds the cones for the three ice cream machines and the cone
            // stack that hands out ice creams.
            var iceShelf = Kit.SpriteObj("shelve_ice_cream", null, "shelve_ice_cream", true, "furniture");
            Shelf<IceCream>("cones", iceShelf.transform, "cone", Find(MachineType.IceCreamMachineChocolate), Find(MachineType.IceCreamMachinePink), Find(MachineType.IceCreamMachineWhite));
            // The cone stack sits under the tagged shelf but carries no tag itself.
            var itemStack = Kit.SpriteObj("IceCreamStack", iceShelf.transform, "cone_stack");
            Kit.Add<Collider2D>(itemStack);
            Kit.Add<ItemStack>(itemStack, ("iceCreamPrefab", config.iceCreamPrefab.gameObject), ("iceCreamPosition", new Vector3(0, 0.3f, 0)));
            // Five stick children tagged stick go under this object; StickStack is then given the
            // candyfloss machine and an empty layers list.
            var sticks = Kit.SpriteObj("stick_stack", null, "stick_stack", true, "furniture");
            for (int i = 1; i <= 5; i++)
                Kit.SpriteObj("stick" + i, sticks.transform, "stick", true, "stick");
            Kit.Add<StickStack>(sticks, ("machine", Find(MachineType.CandyflossMachine)), ("layers", new List<GameObject>()));

            var controller = Kit.Obj("GameController");
            // GameController receives the filled machine list, the config, the clock, the customer
            // zone, the customer prefab built here, an empty customerInfo list, three customers, a
            // minimum wait of 5 and the money text.
            Kit.Add<GameController>(controller,
                ("machines", machines), ("resourceConfig", config), ("clock", clock), ("customerZone", zone),
                ("customerPrefab", BuildCustomer(config, prices)), ("customerInfo", new List<CustomerObject>()),
                ("customerCount", 3), ("customerWaitMinTime", 5f), ("moneyText", moneyText));
            // Tutorial goes on the same object as GameController and starts disabled.
            Kit.Add<Tutorial>(controller, ("table", table)).enabled = false;

            // The windows come last, under the UI object created above.
            BuildWindows(ui.transform);
        }

        static void LayerStack(string name, CakeLayer layer, string sprite)
        {
            // A layer stack is a tappable object with a particle system and three layer children
            // that all show the same sprite.
            var stack = Kit.Obj(name);
            Kit.Add<Collider2D>(stack);
            Kit.Add<ParticleSystem>(stack);
            for (int i = 1; i <= 3; i++)
                Kit.Add<AnimationTypes>(Kit.SpriteObj("Layer" + i, stack.transform, sprite));
            // The appearLayerTime of 0.3 is the same for all six stacks.
            Kit.Add<LayerStack>(stack, ("layer", layer), ("appearLayerTime", 0.3f));
        }

        static T Machine<T>(MachineType type, string sound, List<Machine> machines, params (string, object)[] fields) where T : Machine
        {
            // The object is named after the enum value and its sprite is machine_ plus that name,
            // so CakeBar gives machine_CakeBar. It starts inactive and tagged Machine.
            var go = Kit.SpriteObj(type.ToString(), null, "machine_" + type, false, "Machine");
            var anim = Kit.Add<Animator>(go);
            Kit.Add<Collider2D>(go);
            // Caller fields are set when T is added, before the common members below. A caller
            // value for anim, machineName, machineType, smokePuffPlaced or silouette would
            // therefore be overwritten.
            var machine = Kit.Add<T>(go, fields);
            Kit.Set(machine, "anim", anim);
            Kit.Set(machine, "machineName", sound);
            Kit.Set(machine, "machineType", type);
            // The smoke particle system sits on its own Smoke child of the machine.
            Kit.Set(machine, "smokePuffPlaced", Kit.Add<ParticleSystem>(Kit.Obj("Smoke", go.transform)));
            Kit.Set(machine, "silouette", Kit.SpriteObj("Silhouette", go.transform, "machine_silhouette", false).GetComponent<SpriteRenderer>());
            // Every machine gets this event for state value 1.
            anim.AddClipEvent("animationState", 1, WorkTime, "CompleteWork");
            machines.Add(machine);
            return machine;
        }

        static void CreamMachine(MachineType type, CreamType cream, ResourceConfig config, List<Machine> machines)
        {
            // The cake and ice cream cream layers are looked up by cream type in the config lists.
            // BuildResourceConfig adds each of the three types, so both Find calls return a layer.
            var machine = Machine<CreamMachine>(type, "cream", machines,
                ("pointerPosition", new Vector3(0, 1.2f, 0)), ("type", cream),
                ("creamLayer", config.cakeCreamLayersPrefabs.Find(x => x.type == cream)),
                ("iceCreamLayer", config.iceCreamLayersPrefabs.Find(x => x.type == cream)),
                ("cakePosition", new Vector3(0, 0.3f, 0)), ("icePosition", new Vector3(0, 0.5f, 0)));
            // Set on the public field directly, after the generic helper has already set the
            // common silhouette.
            machine.silouetteIceCream = Kit.SpriteObj("IceCreamSilhouette", machine.transform, "ice_cream_silhouette", false).GetComponent<SpriteRenderer>();
            // State values 11 and 12 also end with CompleteWork at WorkTime, in addition to the
            // event for 1 that Machine<T> added.
            machine.anim.AddClipEvent("animationState", 11, WorkTime, "CompleteWork");
            machine.anim.AddClipEvent("animationState", 12, WorkTime, "CompleteWork");
        }

        /// <summary>A shelf whose three items (each a food piece with its own sprite) fade one per use of its machines.</summary>
        static void Shelf<T>(string name, Transform parent, string sprite, params Machine[] targets) where T : FoodItem
        {
            // The shelf is a furniture-tagged child of the given parent.
            var shelf = Kit.Obj(name, parent, "furniture");
            for (int i = 1; i <= 3; i++)
            {
                // Items are named from the sprite plus a number, so cup gives cup1, cup2 and cup3,
                // all drawn with the cup sprite.
                var item = Kit.SpriteObj(sprite + i, shelf.transform, sprite);
                Kit.Add<AnimationTypes>(item);
                Kit.Add<T>(item);
                // The food item's sprite member points at its own object.
                Kit.Set(item.GetComponent<T>(), "sprite", item);
            }
            // The targets array is copied into a new list.
            Kit.Add<Shelf>(shelf, ("layers", new List<GameObject>()), ("targetMachines", new List<Machine>(targets)));
        }

        // ---- assets: food, layers, creams, the customer and the tutorial hint ----

        static ResourceConfig BuildResourceConfig()
        {
            // Builds a ResourceConfig in code: sprites by name, the food prefabs with their
            // silhouettes, six cake layer prefabs, and a cake and an ice cream cream layer for
            // each cream type.
            var c = ScriptableObject.CreateInstance<ResourceConfig>();
            c.blackCoffeeSprite = Kit.Sprite("coffee_black"); c.milkCoffeeSprite = Kit.Sprite("coffee_milk");
            c.pinkIceCreamSprite = Kit.Sprite("ice_cream_pink"); c.whiteIceCreamSprite = Kit.Sprite("ice_cream_white");
            c.chocolateIceCreamSprite = Kit.Sprite("ice_cream_chocolate");
            c.sodaCoke = Kit.Sprite("soda_coke"); c.sodaFanta = Kit.Sprite("soda_orange"); c.sodaSprite = Kit.Sprite("soda_lemon");
            c.cornYellow = Kit.Sprite("popcorn_yellow"); c.cornPink = Kit.Sprite("popcorn_pink");
            c.candyfloss = Kit.Sprite("candyfloss_pink");
            c.moodAngry = Kit.Sprite("mood_angry"); c.moodNormal = Kit.Sprite("mood_normal"); c.moodPerfect = Kit.Sprite("mood_perfect");

            c.cofeePrefab = Food<Coffee>("Coffee", FoodType.Coffee, "cup_empty");
            var iceCream = c.iceCreamPrefab = Food<IceCream>("IceCream", FoodType.IceCream, "cone_empty");
            // Both silhouettes take their sprite name from the prefab name, so each one becomes
            // icecream_silhouette.
            iceCream.preparedSilouette = Silhouette(iceCream.gameObject, "PreparedSilhouette");
            iceCream.creamedSilouette = Silhouette(iceCream.gameObject, "CreamedSilhouette");
            iceCream.creamLayerPosition = new Vector3(0, 0.5f, 0);
            c.sodaPrefab = Food<Soda>("Soda", FoodType.Soda, "glass_empty");
            c.cornPrefab = Food<PopcornCup>("PopcornCup", FoodType.Popcorn, "popcorn_cup_empty");
            c.cornPrefab.preparedSilouette = Silhouette(c.cornPrefab.gameObject, "PreparedSilhouette");
            c.candyflossPrefab = Food<Candyfloss>("Candyfloss", FoodType.Candyfloss, "stick");
            // A null sprite makes Food skip the Sprite child, so the cake's sprite member is not
            // set here.
            var cake = c.cakePrefab = Food<Cake>("Cake", FoodType.Cake, null);
            // The three layer silhouettes and the creamed one all use cake_silhouette.
            cake.layerSilouettes = new[] { Silhouette(cake.gameObject, "LayerSilhouette1"), Silhouette(cake.gameObject, "LayerSilhouette2"), Silhouette(cake.gameObject, "LayerSilhouette3") };
            cake.creamedCakeSilouette = Silhouette(cake.gameObject, "CreamedSilhouette");
            cake.creamLayerPosition = new Vector3(0, 0.6f, 0);

            c.waffleCrackerPrefab = Layer<Cracker>("CrackerWaffle", "cracker_waffle", CakeLayerType.Cracker, CrackerType.Waffle);
            c.fancyCrackerPrefab = Layer<Cracker>("CrackerFancy", "cracker_fancy", CakeLayerType.Cracker, CrackerType.Fancy);
            c.chocolateCrackerPrefab = Layer<Cracker>("CrackerChocolate", "cracker_chocolate", CakeLayerType.Cracker, CrackerType.Chocolate);
            c.greenJellyPrefab = Layer<Jelly>("JellyGreen", "jelly_green", CakeLayerType.Jelly, JellyType.Green);
            c.pinkJellyPrefab = Layer<Jelly>("JellyPink", "jelly_pink", CakeLayerType.Jelly, JellyType.Pink);
            c.redJellyPrefab = Layer<Jelly>("JellyRed", "jelly_red", CakeLayerType.Jelly, JellyType.Red);

            // Both lists are filled in the order Pink, Yellow, Chocolate; CreamMachine finds its
            // entries by type, not by index.
            c.cakeCreamLayersPrefabs = new List<CreamLayer>();
            c.iceCreamLayersPrefabs = new List<CreamLayer>();
            foreach (var cream in new[] { CreamType.Pink, CreamType.Yellow, CreamType.Chocolate })
            {
                // Names join the kind and the enum value, as in CakeCreamPink or
                // IceCreamCreamChocolate.
                c.cakeCreamLayersPrefabs.Add(Cream("CakeCream" + cream, CreamLayerType.Cake, cream));
                c.iceCreamLayersPrefabs.Add(Cream("IceCreamCream" + cream, CreamLayerType.IceCream, cream));
            }
            return c;
        }

        /// <summary>A food prefab: DragableItem, Collider2D, ScaleAnimation, its silhouette, and the sprite child its Awake reads.</summary>
        static T Food<T>(string name, FoodType type, string sprite) where T : FoodItem
        {
            // The shared components are added first. T is added last and given its FoodType and a
            // silhouette named from the prefab, so Coffee gets coffee_silhouette.
            var prefab = EngineHost.Prefab(name);
            Kit.Add<Collider2D>(prefab);
            Kit.Add<ScaleAnimation>(prefab);
            Kit.Add<DragableItem>(prefab);
            var food = Kit.Add<T>(prefab, ("type", type), ("silouette", Silhouette(prefab, "Silhouette")));
            // Only prefabs given a sprite get the Sprite child with AnimationTypes.
            if (sprite != null)
            {
                var child = Kit.SpriteObj("Sprite", prefab.transform, sprite);
                Kit.Add<AnimationTypes>(child);
                Kit.Set(food, "sprite", child);
            }
            return food;
        }

        static GameObject Silhouette(GameObject parent, string name)
        {
            // The sprite name is the parent's name in lower case plus _silhouette, so PopcornCup
            // gives popcorncup_silhouette; the object starts inactive.
            return Kit.SpriteObj(name, parent.transform, parent.name.ToLowerInvariant() + "_silhouette", false);
        }

        static T Layer<T>(string name, string sprite, CakeLayerType layerType, object type) where T : CakeLayer
        {
            var prefab = EngineHost.Prefab(name);
            // Unlike Food, a layer draws its sprite on the prefab itself rather than on a child.
            Kit.Add<SpriteRenderer>(prefab).sprite = Kit.Sprite(sprite);
            Kit.Add<AnimationTypes>(prefab);
            // layerName is set to the sprite name.
            var layer = Kit.Add<T>(prefab, ("layerName", sprite), ("layerType", layerType));
            // type is taken as object because crackers and jellies use different enums. The boxed
            // value must match the member's type, or the reflective set fails.
            Kit.Set(layer, "type", type);
            return layer;
        }

        static CreamLayer Cream(string name, CreamLayerType layerType, CreamType type)
        {
            var prefab = EngineHost.Prefab(name);
            // The sprite name joins the kind and the lowercased cream, so Cake with Chocolate
            // gives cream_cake_chocolate and IceCream with Pink gives cream_ice_cream_pink.
            Kit.Add<SpriteRenderer>(prefab).sprite = Kit.Sprite((layerType == CreamLayerType.Cake ? "cream_cake_" : "cream_ice_cream_") + type.ToString().ToLowerInvariant());
            Kit.Add<AnimationTypes>(prefab);
            // creamType receives the CreamLayerType and type receives the CreamType.
            return Kit.Add<CreamLayer>(prefab, ("creamType", layerType), ("type", type));
        }

        /// <summary>The customer prefab: body, mood icon and ring, and the order cloud with its cells and result texts.</summary>
        static Customer BuildCustomer(ResourceConfig config, Prices prices)
        {
            // The prefab gets its renderer, animation and particles first. The cloud and mood
            // objects are built next, and the components that reference them are added last.
            var prefab = EngineHost.Prefab("Customer");
            Kit.Add<SpriteRenderer>(prefab);
            Kit.Add<AnimationTypes>(prefab);
            Kit.Add<ParticleSystem>(prefab);

            // The cloud is tagged Clouds and placed two units above the customer.
            var cloudObject = Kit.SpriteObj("Cloud", prefab.transform, "cloud", true, "Clouds");
            cloudObject.transform.localPosition = new Vector3(0, 2, 0);
            Kit.Add<AnimationTypes>(cloudObject);
            Kit.Add<Collider2D>(cloudObject);
            var panel = Kit.Obj("OrderPanel", cloudObject.transform);
            var cells = new List<Transform>();
            for (int i = 1; i <= 3; i++)
            {
                var cell = Kit.SpriteObj("Cell" + i, panel.transform, "order_done");
                cell.GetComponent<SpriteRenderer>().enabled = false;
                // i - 2 places the three cells at x = -1, 0 and 1; their renderers start disabled.
                cell.transform.localPosition = new Vector3(i - 2, 0, 0);
                Kit.Add<AnimationTypes>(cell);
                Kit.Add<ParticleSystem>(cell);
                cells.Add(cell.transform);
            }
            // The service, tip and order money texts start inactive and empty.
            var service = Kit.Text("ServiceText", cloudObject.transform, "", false);
            Kit.Add<AnimationTypes>(service.gameObject);
            var tip = Kit.Text("TipText", cloudObject.transform, "", false);
            Kit.Add<AnimationTypes>(tip.gameObject);
            var money = Kit.Text("OrderMoneyText", cloudObject.transform, "", false);
            Kit.Add<AnimationTypes>(money.gameObject);
            Kit.Add<ScaleAnimation>(money.gameObject);
            Kit.Add<OrderMoney>(money.gameObject);
            // The cloud is given its half scale, the three cells, an empty children list, the
            // panel and the three texts.
            var cloud = Kit.Add<Cloud>(cloudObject, ("scale", new Vector3(0.5f, 0.5f, 1f)), ("cells", cells), ("children", new List<GameObject>()),
                ("orderPanel", panel), ("serviceText", service), ("tipText", tip), ("moneyText", money));

            // The mood icon starts with the mood_perfect sprite.
            var icon = Kit.SpriteObj("mood_icon", prefab.transform, "mood_perfect");
            Kit.Add<ScaleAnimation>(icon);
            var ring = Kit.SpriteObj("progress_ring", prefab.transform, "mood_ring");
            Kit.Add<AnimationTypes>(ring);

            // OrderConstructor and Customer share the same Cloud; OrderConstructor also gets the
            // shared prices and config.
            Kit.Add<OrderConstructor>(prefab, ("prices", prices), ("resourceConfig", config), ("cloud", cloud));
            Kit.Add<MoodController>(prefab, ("moodIcon", icon.GetComponent<SpriteRenderer>()), ("moodRing", ring.GetComponent<SpriteRenderer>()));
            return Kit.Add<Customer>(prefab, ("cloud", cloud), ("fadeTime", 0.5f));
        }

        static void RegisterTutorialWindow()
        {
            // The step text is plain UI Text; the tap text gets its content from the
            // tutorial/tap_to_continue text node.
            var prefab = EngineHost.Prefab("TutorialWindow");
            var step = Kit.Add<Text>(Kit.Ui("StepText", prefab.transform));
            var tap = Kit.Add<Text>(Kit.Ui("TapToContinue", prefab.transform));
            Kit.Add<TextNode>(tap.gameObject, ("node", "tutorial/tap_to_continue"));
            // The arrow starts inactive.
            var arrow = Kit.Image("Arrow", prefab.transform, "tutorial_arrow", false);
            Kit.Add<TutorialWindow>(prefab, ("stepText", step), ("tapToContinueText", tap),
                ("positionStepText", new Vector3(0, 40, 0)), ("sizeStepText", new Vector2(600, 160)), ("arrow", arrow.transform));
            // Registered only after all its parts and fields are set.
            EngineHost.RegisterResource("TutorialWindow", prefab);
        }

        // ---- windows ----

        static void BuildWindows(Transform ui)
        {
            // A windows manager under the UI object holds a dim image, the day stats window and
            // the loading window; both windows start inactive.
            var managerObject = Kit.Ui("UIWindowsManager", ui);
            // The dim image, named Malevich, starts inactive and is handed to the manager as
            // _malevich.
            var dim = Kit.Image("Malevich", managerObject.transform, "dim", false);

            var stats = Kit.Ui("DayStatsWindow", managerObject.transform, null, false);
            // Titles take their text from day_complete nodes, while the value texts start empty.
            Kit.Label("Title", stats.transform, "day_complete/title");
            var salesTitle = Kit.Label("SalesTitle", stats.transform, "day_complete/sales");
            var salesValue = Kit.Text("SalesValue", stats.transform);
            var tipsTitle = Kit.Label("TipsTitle", stats.transform, "day_complete/tips");
            var tipsValue = Kit.Text("TipsValue", stats.transform);
            var totalTitle = Kit.Label("TotalTitle", stats.transform, "day_complete/total");
            var totalValue = Kit.Text("TotalValue", stats.transform);
            // The particle objects sit under the total and customers value texts.
            Kit.Add<ParticleSystem>(Kit.Obj("Coins", totalValue.transform));
            var serviceValue = Kit.Text("ServiceValue", stats.transform);
            Kit.Label("CustomersTitle", stats.transform, "day_complete/customers");
            var customersValue = Kit.Text("CustomersValue", stats.transform);
            Kit.Add<ParticleSystem>(Kit.Obj("Stars", customersValue.transform));
            Kit.Add<AudioSource>(stats);
            var window = Kit.Add<DayStatsWindowUI>(stats, ("_salesTitle", salesTitle), ("_salesValue", salesValue),
                ("_tipsTitle", tipsTitle), ("_tipsValue", tipsValue), ("_totalTitle", totalTitle), ("_totalValue", totalValue),
                ("_serviceValue", serviceValue), ("_customersValue", customersValue));
            // The continue button calls CloseWindow on the window component built just above, so
            // it has to be created after that component.
            Kit.Button("ContinueButton", stats.transform, window.CloseWindow, "button_continue");

            var loading = Kit.Ui("LoadingWindow", managerObject.transform, null, false);
            // The loading bar is tagged LoadingBar and its fill starts empty.
            Kit.LoadingBar(loading.transform);
            Kit.Add<LoadingWindowUI>(loading);

            // Both manager events are new, and no listeners are added here.
            Kit.Add<UIWindowsManager>(managerObject, ("_malevich", dim.gameObject),
                ("AnyWindowOpened", new UnityEvent()), ("AllWindowsClosed", new UnityEvent()));
        }
    }
}
