// Scene `MainMenu`: the menu and its windows under one UIWindowsManager (cafe stats with the story dialogue, shop with
// the mechanic, options, reset, high scores, exit, loading, game complete, remove ads), the sky with flying clouds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class MainMenuScene
    {
        public static void Build()
        {
            // The UIController object is created with no parent, apart from MenuUI, so
            // ShowMenuUI(false) does not deactivate it. Its Update can then keep passing Escape on
            // to the window manager while the menu is hidden.
            var controller = Kit.Obj("UIController", null, "UIController");

            var cloudPrefabs = new List<Transform>();
            // Three cloud prefabs, Cloud1 to Cloud3, each get the sprite cloud_1 to cloud_3 and a
            // CloudFly. Sky's Clouds component receives them as one array together with a
            // cloudsAmount of 4.
            for (int i = 1; i <= 3; i++)
            {
                var cloud = EngineHost.Prefab("Cloud" + i);
                Kit.Add<SpriteRenderer>(cloud, ("sprite", Kit.Sprite("cloud_" + i)));
                Kit.Add<CloudFly>(cloud);
                cloudPrefabs.Add(cloud.transform);
            }
            Kit.Add<Clouds>(Kit.Obj("Sky"), ("clouds", cloudPrefabs.ToArray()), ("cloudsAmount", 4));

            var menu = Kit.Ui("MenuUI");
            // MenuUI holds the dim and every window, so ShowMenuUI on the controller hides or
            // shows all of them at once.
            Kit.Add<UIController>(controller, ("_menuUI", menu));
            // The dim starts inactive and is handed to UIWindowsManager as _malevich at the end of
            // Build.
            var dim = Kit.Image("Dim", menu.transform, "dim", false).gameObject;
            var windows = Kit.Ui("Windows", menu.transform);

            // Only the main window is built active; every other Window call below leaves its
            // window inactive.
            var main = Window<MainMenuWindowUI>("MainMenuWindow", windows, true);
            var logo = Kit.Button("LogoButton", main.transform, main.OnClickLogoButton, "logo");
            Kit.Add<Elefuncheat>(logo.gameObject);
            // The five text buttons share a VerticalLayoutGroup, which the window also receives as
            // verticalLayout; the logo and the ads button sit outside it.
            var layout = Kit.Add<VerticalLayoutGroup>(Kit.Ui("MenuButtons", main.transform));
            Button("StartButton", layout.transform, main.OnClickStartButton, "main_menu/start");
            Button("OptionsButton", layout.transform, main.OnClickOptionsButton, "main_menu/options");
            Button("ScoresButton", layout.transform, main.OnClickScoresButton, "main_menu/scores");
            Button("ExitButton", layout.transform, main.OnClickExitButton, "main_menu/exit");
            // The Remove Ads button is kept in a variable so the same button can be handed to the
            // window as disableAdsButton.
            var removeAds = Button("RemoveAdsButton", layout.transform, main.OnClickDisableAdsButton, "main_menu/remove_ads");
            Kit.Button("AdsButton", main.transform, main.OnClickAdsButton, "button_ads");
            Kit.Set(main, "disableAdsButton", removeAds.gameObject);
            Kit.Set(main, "verticalLayout", layout);

            CafeStats(Window<CafeStatsWindowUI>("CafeStatsWindow", windows));
            Shop(Window<ShopWindowUI>("ShopWindow", windows));

            // The options window gets its two sliders and the version text by field name;
            // Program.Run sets Application.version before any scene is built.
            var options = Window<OptionsWindowUI>("OptionsWindow", windows);
            Kit.Label("OptionsTitle", options.transform, "options/title");
            Kit.Label("MusicLabel", options.transform, "options/music");
            var music = Kit.Add<Slider>(Kit.Ui("MusicSlider", options.transform));
            Kit.Label("SoundLabel", options.transform, "options/sound");
            var sound = Kit.Add<Slider>(Kit.Ui("SoundSlider", options.transform));
            Kit.Set(options, "_musicSlider", music);
            Kit.Set(options, "_soundSlider", sound);
            Kit.Set(options, "versionText", Kit.Text("VersionText", options.transform));
            Button("ResetButton", options.transform, options.OnClickResetButton, "options/reset");
            Kit.Button("BackButton", options.transform, options.CloseWindow, "button_back");

            var reset = Window<ResetProgressWindowUI>("ResetProgressWindow", windows);
            Kit.Label("ResetQuestion", reset.transform, "reset/question");
            Button("ResetYesButton", reset.transform, reset.OnClickResetButton, "reset/yes");
            Button("ResetNoButton", reset.transform, reset.CloseWindow, "reset/no");

            var scores = Window<HighScoresWindowUI>("HighScoresWindow", windows);
            Kit.Label("ScoresTitle", scores.transform, "high_scores/title");
            var scroll = Kit.Add<ScrollRect>(Kit.Ui("ScoresScroll", scores.transform));
            // Score lines go into a grid of 800 by 40 cells with 10 units between rows, inside a
            // ScrollRect.
            var lines = Kit.Add<GridLayoutGroup>(Kit.Ui("ScoreLines", scroll.transform),
                ("cellSize", new Vector2(800, 40)), ("spacing", new Vector2(0, 10)));
            // The single ScoreLine Text is empty and created inactive; it goes to the window as
            // _lineTemplate, with the scroll view and the grid beside it.
            var template = Kit.Text("ScoreLine", lines.transform, "", false);
            Kit.Set(scores, "_scrollRect", scroll);
            Kit.Set(scores, "_linesParent", lines);
            Kit.Set(scores, "_lineTemplate", template);
            Kit.Button("BackButton", scores.transform, scores.CloseWindow, "button_back");

            // The exit window also becomes the manager's _escapeWindowGO below, so it has to exist
            // before the manager is added.
            var exit = Window<MainExitWindowUI>("ExitWindow", windows);
            Kit.Label("ExitQuestion", exit.transform, "exit/question");
            Button("ExitYesButton", exit.transform, exit.Confirm, "exit/yes");
            Button("ExitNoButton", exit.transform, exit.CloseWindow, "exit/no");

            var loading = Window<LoadingWindowUI>("LoadingWindow", windows);
            Kit.Label("LoadingTitle", loading.transform, "loading/title");
            // The Loader scene calls the same Kit.LoadingBar helper with a null parent; here the
            // bar is placed inside the loading window.
            Kit.LoadingBar(loading.transform);

            var complete = Window<GameCompleteWindowUI>("GameCompleteWindow", windows);
            Kit.Label("GameCompleteTitle", complete.transform, "game_complete/title");
            Kit.Label("GameCompleteText", complete.transform, "game_complete/text");
            Kit.Button("CloseButton", complete.transform, complete.CloseWindow, "button_close");

            var iap = Window<IAPWindows>("IAPWindow", windows);
            Kit.Label("IAPTitle", iap.transform, "iap/title");
            Kit.Label("IAPText", iap.transform, "iap/description");
            Button("BuyNoAdsButton", iap.transform, iap.OnClickBuy, "iap/buy");
            Kit.Button("BackButton", iap.transform, iap.CloseWindow, "button_back");

            // The manager is added last, on the object that holds every window, once they all
            // exist. Its two events start empty, and UIController.Update calls its OnEscapePressed
            // when Escape goes down.
            Kit.Add<UIWindowsManager>(windows.gameObject,
                ("AnyWindowOpened", new UnityEvent()), ("AllWindowsClosed", new UnityEvent()),
                ("_escapeWindowGO", exit.gameObject), ("_malevich", dim));
        }

        /// <summary>
        /// Fills in the cafe stats window: each stat gets a localized label and a value Text or
        /// bar, all set on the window by field name.
        /// </summary>
        static void CafeStats(CafeStatsWindowUI window)
        {
            var t = window.transform;
            Kit.Label("DayLabel", t, "start_game/day");
            Kit.Set(window, "_dayValue", Kit.Text("DayValue", t));
            Kit.Label("MoneyLabel", t, "start_game/money");
            Kit.Set(window, "_moneyValue", Kit.Text("MoneyValue", t));

            Kit.Label("CafeClassLabel", t, "start_game/cafe_class");
            var stars = Kit.Ui("CafeClassStars", t);
            var starImages = new List<Image>();
            // Five star images make up a UIProgressBarStars. For an amount of 0.5 it computes 2.5
            // minus each index and clamps the result, so the fills are 1, 1, 0.5, 0 and 0.
            for (int i = 1; i <= 5; i++)
                starImages.Add(Kit.Image("Star" + i, stars.transform, "star"));
            // StarsFx is the only ParticleSystem under the stars object, which has none of its
            // own; it is what ShowFx's ChangeParticelsState call can find there.
            Kit.Add<ParticleSystem>(Kit.Obj("StarsFx", stars.transform));
            Kit.Set(window, "_machinesProgressBar", Kit.Add<UIProgressBarStars>(stars, ("_stars", starImages)));

            var qualification = Kit.Ui("Qualification", t);
            Kit.Label("QualificationLabel", qualification.transform, "start_game/qualification");
            Kit.Set(window, "_qualificationProgressBar", Bar("QualificationBar", qualification.transform));
            Kit.Set(window, "_qualificationValue", Kit.Text("QualificationValue", qualification.transform));
            Kit.Label("TipsLabel", qualification.transform, "start_game/tips");
            Kit.Set(window, "_tipsProgressBar", Bar("TipsBar", qualification.transform));
            Kit.Set(window, "_tipsValue", Kit.Text("TipsValue", qualification.transform));
            // QualificationMax starts inactive while Qualification is active; the window gets both
            // parents.
            var qualificationMax = Kit.Ui("QualificationMax", t, null, false);
            Kit.Label("QualificationMaxText", qualificationMax.transform, "start_game/max_qualification");
            Kit.Set(window, "_qualificationParent", qualification);
            Kit.Set(window, "_qualificationMaxParent", qualificationMax);

            Kit.Label("MoodLabel", t, "start_game/mood");
            Kit.Set(window, "_moodProgressBar", Bar("MoodBar", t));
            Kit.Set(window, "_moodValue", Kit.Text("MoodValue", t));
            Kit.Set(window, "gradientRYG", Kit.Gradient());

            // The cafe dialogue is between Girl and Student; the shop builds its own with Mechanic
            // and Girl.
            Kit.Set(window, "_dialogue", Kit.Dialogue("CafeDialogue", t, "Girl", "Student"));

            // Play, build and shop go through Highlighted, so each gets a Sparkles particle child
            // and a UIButtonTextColor; the back button gets neither.
            Kit.Set(window, "playButton", Highlighted("PlayButton", t, window.OnClickPlayButton, "start_game/play"));
            Kit.Set(window, "buildButton", Highlighted("BuildButton", t, window.OnClickBuildButton, "start_game/build"));
            Kit.Set(window, "fittingsButton", Highlighted("ShopButton", t, window.OnClickShopButton, "start_game/shop"));
            Kit.Set(window, "backButton", Kit.Button("BackButton", t, window.CloseWindow, "button_back"));
        }

        static void Shop(ShopWindowUI window)
        {
            var t = window.transform;
            Kit.Label("ShopTitle", t, "upgrade/title");
            Kit.Set(window, "_proview", Kit.Image("MachinePreview", t));
            Kit.Set(window, "_nameText", Kit.Text("MachineName", t));
            Kit.Set(window, "_descrText", Kit.Text("MachineDescription", t));
            Kit.Set(window, "_purchasedText", Kit.Label("PurchasedText", t, "upgrade/purchased"));
            Kit.Set(window, "_machineLevelText", Kit.Text("MachineLevelText", t));
            Kit.Set(window, "_priceText", Kit.Text("PriceText", t));
            Kit.Set(window, "_yourLevelText", Kit.Text("YourLevelText", t));
            // The three colors are opaque: a green for available, a red for unavailable and an
            // orange for the price.
            Kit.Set(window, "_avaliableColor", new Color(0.2f, 0.7f, 0.2f, 1f));
            Kit.Set(window, "_unavaliableColor", new Color(0.9f, 0.2f, 0.2f, 1f));
            Kit.Set(window, "_priceColor", new Color(1f, 0.6f, 0f, 1f));
            Kit.Set(window, "_buyButton", Button("BuyButton", t, window.OnClickPurchaseButton, "upgrade/buy"));
            Kit.Set(window, "_decButton", Kit.Button("PrevButton", t, window.OnClickPageDec, "button_prev"));
            Kit.Set(window, "_incButton", Kit.Button("NextButton", t, window.OnClickPageInc, "button_next"));
            Kit.Set(window, "_backButton", Kit.Button("BackButton", t, window.CloseWindow, "button_back"));
            Kit.Set(window, "_coinsBurst", Kit.Add<ParticleSystem>(Kit.Obj("CoinsBurst", t)));
            // The dialogue is built before the UIAutoHide below, because that component's _target
            // is the left character's text cloud.
            var dialogue = Kit.Dialogue("ShopDialogue", t, "Mechanic", "Girl");
            Kit.Set(window, "_dialogue", dialogue);
            // The mechanic's hint cloud hides a while after each page change.
            Kit.Add<UIAutoHide>(window.gameObject, ("_target", dialogue.characterLeft.textCloud));
        }

        /// <summary>
        /// Each window is a UI child of Windows carrying a component of type T. It is inactive
        /// unless active is true, and the component is returned so its fields can be filled in.
        /// </summary>
        static T Window<T>(string name, GameObject windows, bool active = false) where T : WindowUI =>
            Kit.Add<T>(Kit.Ui(name, windows.transform, null, active));

        /// <summary>
        /// Text buttons all use the shared button sprite and get a child label, named after the
        /// button plus Text, that shows the localized node. Calling Kit.Button directly gives a
        /// button with only its own sprite, as the back and arrow buttons do.
        /// </summary>
        static Button Button(string name, Transform parent, UnityAction onClick, string node)
        {
            var button = Kit.Button(name, parent, onClick, "button");
            Kit.Label(name + "Text", button.transform, node);
            return button;
        }

        /// <summary>A cafe stats button that can be highlighted with its particles.</summary>
        static Button Highlighted(string name, Transform parent, UnityAction onClick, string node)
        {
            var button = Button(name, parent, onClick, node);
            // The ActivateParticles setter of UIButtonTextColor calls ChangeParticelsState on the
            // button object, which holds no ParticleSystem; the Sparkles child below holds one.
            Kit.Add<UIButtonTextColor>(button.gameObject);
            Kit.Add<ParticleSystem>(Kit.Obj(name + "Sparkles", button.transform));
            return button;
        }

        /// <summary>
        /// A bar is a bar_back image with a bar_fill child. UIProgressBarSimple writes its clamped
        /// amount to the child's fillAmount, so SetProgress(1.3) gives 1 and SetProgress(-2) gives
        /// 0.
        /// </summary>
        static UIProgressBarSimple Bar(string name, Transform parent)
        {
            var bar = Kit.Image(name, parent, "bar_back");
            var fill = Kit.Image(name + "Fill", bar.transform, "bar_fill");
            Kit.Add<ParticleSystem>(Kit.Obj(name + "Fx", bar.transform));
            return Kit.Add<UIProgressBarSimple>(bar.gameObject, ("_targetImage", fill));
        }
    }
}
