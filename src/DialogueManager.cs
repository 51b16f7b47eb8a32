/*
 * Holds the dialogue assets, the per-id completion flags for the whole game, and the show
 * conditions for the menu, shop and house displays. Init copies the assets and flags and gives the
 * menu and shop displays their tables; HouseBuildInit gives the house display its table, but only
 * after Init. Each condition reads the shared flags, the active scene and game state, and
 * DialogueDisplay writes completions back into dialogueComplete. Dialogue 24 has no scene or
 * own-completion test and holds whenever money is below the final target after one of 15/26 and
 * one of 16/27.
 */
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public static class DialogueManager
{
    /// <summary>
    /// Set by Init; HouseBuildInit checks it before wiring the house display.
    /// </summary>
    public static bool IsInitilized = false;

    private static List<DialogueObject> dialogues;
    /// <summary>
    /// Indexed by dialogue id, so it must be long enough for every id used below; a shorter list
    /// makes the access throw ArgumentOutOfRangeException.
    /// </summary>
    public static List<bool> dialogueComplete;

    /// <summary>
    /// buildDialogue is set only by HouseBuildInit.
    /// </summary>
    private static DialogueDisplay menuDialogue, shopDialogue, buildDialogue;

    /// <summary>
    /// Main menu conditions. Dialogues 15/26 and 16/27 exclude each other through their completion
    /// flags, so only one of each pair is shown, and 24 follows either one of each pair.
    /// </summary>
    private static readonly Dictionary<int, Func<bool>> menuDialoguesConditions = new Dictionary<int, Func<bool>>
    {
        {1, () => !dialogueComplete[1]
            && SceneManager.GetActiveScene().name == GlobalGameController.mainMenuSceneName
            && UIWindowsManager.instance.GetCurrentWindow().GetType() == typeof(CafeStatsWindowUI) },
        {2, () => DefaultCondition(2, GlobalGameController.mainMenuSceneName) },
        {3, () => DefaultCondition(3, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.CanBuyAnyMachine() },
        {5, () => DefaultCondition(5, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetAvailibleMachinesCount() > 1 },
        {6, () => DefaultCondition(6, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetQualification() > 0},
        {7, () => DefaultCondition(7, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetMood() < 0.5f
            && GlobalGameController.instance.GetPossibleUpgrade() },
        {9, () => DefaultNoPlotCondition(9, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetCafeStarClass() == 1 },
        {10, () => DefaultNoPlotCondition(10, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetCafeStarClass() == 2 },
        {11, () => DefaultNoPlotCondition(11, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetCafeStarClass() == 3 },
        {12, () => DefaultNoPlotCondition(12, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetCafeStarClass() == 4 },
        {15, () => DefaultNoPlotCondition(15, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetCafeStarClass() == 5 
            && !GlobalGameController.instance.IsHouseBuilt()
            && !dialogueComplete[26]},
        {16, () => DefaultNoPlotCondition(16, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetCafeStarClass() == 5
            && GlobalGameController.instance.IsHouseBuilt()
            && !dialogueComplete[27]},
        {17, () => DefaultNoPlotCondition(17, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetQualification() == 2 },
        {18, () => DefaultNoPlotCondition(18, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetQualification() == 3 },
        {19, () => DefaultNoPlotCondition(19, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetQualification() == 6 },
        {20, () => DefaultNoPlotCondition(20, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetQualification() == 8 },
        {21, () => DefaultNoPlotCondition(21, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetQualification() == 11 },
        {22, () => DefaultNoPlotCondition(22, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.GetQualification() == 14 },
        {23, () => DefaultNoPlotCondition(23, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.IsSomethingBuilt() },
        {24, () => (dialogueComplete[15]
            || dialogueComplete[26])
            && (dialogueComplete[16]
            || dialogueComplete[27])
            && GlobalGameController.instance.GetMoney()
                < GlobalGameController.instance.GetFinalMoneyTarget() },
        {25, () => DefaultNoPlotCondition(25, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.IfGameComplete() },
        {26, () => DefaultNoPlotCondition(26, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.IsHouseBuilt()
            && GlobalGameController.instance.GetCafeStarClass() < 5
            && !dialogueComplete[15] },
        {27, () => DefaultNoPlotCondition(27, GlobalGameController.mainMenuSceneName)
            && GlobalGameController.instance.IsHouseBuilt()
            && GlobalGameController.instance.GetCafeStarClass() >= 5
            && !dialogueComplete[16] }
    };

    /// <summary>
    /// Dialogue 4 follows 3 and checks the main menu scene name, and it shows only while the shop
    /// window is the current one.
    /// </summary>
    private static readonly Dictionary<int, Func<bool>> shopDialoguesConditions = new Dictionary<int, Func<bool>>
    {
        {4, () => DefaultCondition(4, GlobalGameController.mainMenuSceneName)
            && UIWindowsManager.instance.GetCurrentWindow().GetType() == typeof(ShopWindowUI) }
    };

    /// <summary>
    /// Dialogue 8 needs 7 to be done and the house scene to be active; 13 needs the house to be
    /// built.
    /// </summary>
    private static readonly Dictionary<int, Func<bool>> buildDialogueConditions = new Dictionary<int, Func<bool>>
    {
        {8, () => DefaultCondition(8, GlobalGameController.houseSceneName)},
        {13, () => DefaultNoPlotCondition(13, GlobalGameController.houseSceneName)
            && GlobalGameController.instance.IsHouseBuilt() },
        {14, () => DefaultNoPlotCondition(14, GlobalGameController.houseSceneName) && false }
    };

    /// <summary>
    /// The flag list is copied, so completions go into the new list and not into the caller's. Both
    /// displays must be non-null, because their conditions are set at once.
    /// </summary>
    public static void Init(List<DialogueObject> list, List<bool> dialogueComplete, DialogueDisplay menuDialogue, DialogueDisplay shopDialogue)
    {
        IsInitilized = true;
        DialogueManager.dialogueComplete = new List<bool>(dialogueComplete);
        dialogues = new List<DialogueObject>(list);
        DialogueManager.menuDialogue = menuDialogue;
        DialogueManager.shopDialogue = shopDialogue;
        SetConditionsForDisplays();
    }

    private static void SetConditionsForDisplays()
    {
        menuDialogue.SetShowCondition(menuDialoguesConditions);
        // SetShowCondition copies each table, so each display gets its own dictionary.
        shopDialogue.SetShowCondition(shopDialoguesConditions);
    }

    public static void HouseBuildInit(DialogueDisplay houseDialogue)
    {
        // Before Init there are no flags for the conditions to read, so the house display is left
        // without any.
        if (IsInitilized)
        {
            buildDialogue = houseDialogue;
            buildDialogue.SetShowCondition(buildDialogueConditions);
        }
    }

    public static DialogueObject GetDialogue(int id)
    {
        // Find returns the first asset with the id, or null when none has it.
        return dialogues.Find(x => x.id == id);
    }

    private static bool DefaultCondition(int id, string scene)
    {
        // Chains dialogues: one opens only after the id just below it is done, for example 3 in
        // the main menu once 2 is complete and 3 is not.
        return !dialogueComplete[id]
            && dialogueComplete[id - 1]
            && SceneManager.GetActiveScene().name == scene;
    }

    private static bool DefaultNoPlotCondition(int id, string scene)
    {
        // The same test without the chain, for dialogues that may open in any order within their
        // scene.
        return !dialogueComplete[id]
            && SceneManager.GetActiveScene().name == scene;
    }
}
