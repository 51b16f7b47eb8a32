/*
 * Keeps tutorial state in statics shared by every scene: the running block, its steps sorted by
 * id, one completion flag per step, the target object and a step counter. CanShowTutorialBlock
 * picks the first block whose start condition holds, locks every UI button and shows the first
 * window; Tutorial then advances CurrentStep, and TutorialComplete unlocks the buttons.
 * CurrentStep is a step's id minus one and runs on across blocks, while TutorialIndex is the
 * position inside the current block.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System;

/// <summary>
/// Предоставляет методы, действующие на протяжении всего обучения.
/// </summary>
public static class TutorialManager
{
    #region Public Fields
    /// <summary>
    /// Префаб окна-подсказки.
    /// </summary>
	public static TutorialWindow prefab;

    /// <summary>
    /// Сообщает, приостановлено ли обучение.
    /// </summary>
    public static bool TutorialPaused = false;
    #endregion

    #region Private Fields
    private static List<TutorialStepObject> tutorialObjects;
    /// <summary>
    /// One flag per step of the current block, indexed by TutorialIndex and set by CompleteStep.
    /// </summary>
    public static List<bool> tutorialConditions;
    /// <summary>
    /// One start predicate per block; the list index is the block number.
    /// </summary>
    private readonly static List<Func<bool>> showTutorialBlockCondition;
    /// <summary>
    /// Block number to a function that finds the block's target; block 0 has no entry, so
    /// TutorialTarget is not set for it.
    /// </summary>
    private readonly static Dictionary<int, Func<GameObject>> tutorialTargets;
    private static int currentBlock = 0;
    public static bool tutorialMode = false;
    private static TutorialBlock tutorialBlock;
    #endregion

    #region Properties  
    /// <summary>
    /// Хранит шаг туториала на данный момент.
    /// </summary>
    public static int CurrentStep { get; set; }


    /// <summary>
    /// Индекс текущего шага внутри обучающего блока.
    /// </summary>
    public static int TutorialIndex
    {
        get
        {
            // Example: a block whose lowest id is 11 has StartIndex 10, so CurrentStep 12 is index
            // 2.
            return CurrentStep - StartIndex;
        }
    }


    /// <summary>
    /// Количество шагов туториала.
    /// </summary>
    public static int Count
    {
        get
        {
            // One past the block's last CurrentStep; with StartIndex 10 and 8 steps it is 18, the
            // value at which Tutorial finishes the block.
            return StartIndex + tutorialObjects.Count;
        }
    }

    /// <summary>
    ///  Хранит номер обучающего блока.
    /// </summary>
    public static int TutorialBlock
    {
        get
        {
            return currentBlock;
        }
    }
    /// <summary>
    /// Хранит ссылку на объект, с которым связано обучение.
    /// </summary>
    public static GameObject TutorialTarget { get; private set; }

    /// <summary>
    /// Хранит индекс первого шага туториала.
    /// </summary>
    private static int StartIndex { get; set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// Показать подсказку для туториала.
    /// </summary>
    /// <param name="id">Индекс подсказки в массиве.</param>
    public static TutorialWindow ShowTutorial(int id)
    {
        TutorialWindow window = UnityEngine.Object.Instantiate(prefab, GameObject.FindWithTag("UI").transform);
        // As the first child of the UI object the window is drawn behind the other UI elements.
        window.transform.SetAsFirstSibling();
        window.Show(GetInfo(id));

        return window;
    }

    /// <summary>
    /// Возвращает объект, описывающий подсказку по ее индексу.
    /// </summary>
    /// <param name="id">Индекс шага туториала.</param>
    /// <returns></returns>
    public static TutorialStepObject GetInfo(int id)
    {
        // CurrentStep is zero-based and ids are one-based; null comes back when no step in the
        // block has that id.
        return tutorialObjects.Find(x => x.id == id + 1);
    }

    /// <summary>
    /// Устанавливает текущий шаг выполненным.
    /// </summary>
    public static void CompleteStep()
    {
        tutorialConditions[TutorialIndex] = true;
    }

    private static bool CanGetTutorial(out int index)
    {
        index = -1;
        for (int i = 0; i < showTutorialBlockCondition.Count; i++)
        {
            var predicate = showTutorialBlockCondition[i];
            // The first predicate that holds wins, so list order sets block priority; index stays
            // -1 when none does.
            if (predicate())
            {
                index = i;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Запускает обучение.
    /// </summary>
    public static bool CanShowTutorialBlock(List<TutorialBlock> tutorials)
    {
        // The out argument writes currentBlock directly, so a failed check leaves it at -1.
        if (CanGetTutorial(out currentBlock))
        {
            if (tutorialTargets.Keys.Contains(currentBlock))
            {
                TutorialTarget = tutorialTargets[currentBlock]();
            }

            // Инициализация шагов
            tutorialObjects = new List<TutorialStepObject>(tutorials[currentBlock].tutorialSteps);
            // Sorting by id puts the lowest id first; CurrentStep becomes that id minus one and
            // StartIndex matches it, so TutorialIndex starts at 0.
            tutorialObjects.Sort((x1, x2) => x1.id - x2.id);
            CurrentStep = tutorialObjects[0].id - 1;
            StartIndex = CurrentStep;

            // Инициализация префаба
            prefab = Resources.Load<TutorialWindow>("TutorialWindow");

            // Every Button under the UI-tagged object is disabled until TutorialComplete
            // re-enables them.
            var buttons = new List<Button>(GameObject.FindGameObjectWithTag("UI").GetComponentsInChildren<Button>());

            foreach (var butt in buttons)
            {
                butt.interactable = false;
            }

            tutorialConditions = new List<bool>(new bool[tutorialObjects.Count]);

            // Показать первую подсказку
            TutorialWindow window = ShowTutorial(CurrentStep);

            // Установка условия для ее завершения
            window.SetCondition(() => Input.GetMouseButton(0));

            DevToDev.Analytics.Tutorial(CurrentStep + 1);

            return true;
        }
        else
        {
            return false;
        }
    }

    public static void TutorialComplete()
    {
        // Устанавливаем режим обучения в неактивное состояние
        tutorialMode = false;

        GlobalGameController.instance.CompleteTutorial();

        var buttons = new List<Button>(GameObject.FindGameObjectWithTag("UI").GetComponentsInChildren<Button>());

        foreach (var butt in buttons)
        {
            butt.interactable = true;
        }
    }
    #endregion

    static TutorialManager()
    {
        // Block 0 runs while it is not done and total days are at most 1; blocks 1 and 2 each need
        // the previous block done plus a black coffee machine or any cream item, and every block
        // stops matching once done.
        showTutorialBlockCondition = new List<Func<bool>>()
        {
            // _0
            {
                () => 
                    !GlobalGameController.instance.IsTutorialBlockComplete(0) &&
                    !(GlobalGameController.instance.GetTotalDays() > 1)
            },

            // _1
            {
                () =>
                    !GlobalGameController.instance.IsTutorialBlockComplete(1) &&
                    GlobalGameController.instance.IsTutorialBlockComplete(0) &&
                    GlobalGameController.instance.GetAvailbleMachines().Contains(MachineType.CoffeeMachineBlack)
            },

            // _2
            {
                () =>
                    !GlobalGameController.instance.IsTutorialBlockComplete(2) &&
                    GlobalGameController.instance.IsTutorialBlockComplete(1) && 
                    GlobalGameController.instance.GetAvailbleItems().cream.Count > 0
            }
        };

        // Targets are found only when a block starts; block 2 picks the machine for a random cream
        // type.
        tutorialTargets = new Dictionary<int, Func<GameObject>>()
        {
            { 
                1,
                () =>
                    GameController.Instance.GetMachine(FoodType.Coffee, (int)CoffeeType.BlackCofee)
            },

            { 
                2,
                () =>
                    GameController.Instance.GetMachine(FoodType.Cream, (int)GlobalGameController.instance.GetRandomCreamType())  
            },
        };
    }
}
