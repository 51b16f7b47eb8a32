/*
 * Advances a tutorial block one step at a time: when a window reports completion it is destroyed,
 * TutorialManager.CurrentStep grows by one, and the next window is shown with the condition that
 * will close it, until the step reaches TutorialManager.Count and the level starts. Steps 12 and
 * 21 wait for the target machine to finish its work, step 4 is passed without a window, and steps
 * 9 and 14 close on a mouse press. Update keeps a tutorial customer present and gates the table
 * item on specific steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
    #region Private Fields
    private GameController gameController;
    private TutorialWindow window;

    [SerializeField]
    private Table table;
    #endregion

    #region Public Fields
    public List<TutorialStepObject> tutorialSteps;
    #endregion

    #region MonoBehaviour Callbacks

    void Awake()
    {
        // Ссылка на контроллер уровня
        gameController = GetComponent<GameController>();

        // Подписка на событие "Выполнение действия"
        TutorialWindow.OnComplete += TutorialWindow_OnComplete;

        // Инициализация начального шага
        TutorialManager.CurrentStep = 0;
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Шаг был выполнен.
    /// </summary>
    /// <param name="reporter">Окно, выполнившее действие.</param>
    void TutorialWindow_OnComplete(GameObject reporter)
    {
        // Уничтожить окно
        Destroy(reporter.gameObject);

        // Перейти к следующему шагу
        TutorialManager.CurrentStep++;
        // Analytics gets the one-based step number, as CanShowTutorialBlock sends for the first
        // window.
        DevToDev.Analytics.Tutorial(TutorialManager.CurrentStep + 1);
        Debug.Log("STEP - " + TutorialManager.CurrentStep);
        if (TutorialManager.CurrentStep < TutorialManager.Count)
        {
            // Ожидание завершения работы машины
            if (TutorialManager.CurrentStep == 12 || TutorialManager.CurrentStep == 21)
            {
                TutorialManager.TutorialPaused = true;
                // The pause lasts until the target's machine reports work done;
                // Tutorial_OnWorkComplete then shows this step's window.
                TutorialManager.TutorialTarget.GetComponent<Machine>()
                    .OnWorkComplete += Tutorial_OnWorkComplete;
            }
            else if (TutorialManager.CurrentStep == 4)
            {
                // Re-entering the handler with the window that just reported advances straight to
                // step 5, so step 4 never gets a window.
                TutorialWindow_OnComplete(window.gameObject);
            }
            else
            {
                window = TutorialManager.ShowTutorial(TutorialManager.CurrentStep);

            // Обработка условий
                if (TutorialManager.CurrentStep == 9 || TutorialManager.CurrentStep == 14)
                {
                    window.SetCondition(() => Input.GetMouseButton(0)); // Окно завершит обучение, когда условие вернет true
                }
                else
                {
                    // Closes when TutorialManager.CompleteStep has set the flag for this step's
                    // index within the block.
                    window.SetCondition(() => TutorialManager.tutorialConditions[TutorialManager.TutorialIndex]); // Окно завершит обучение, когда условие вернет true
                }
            }

        }
        // Обучение завершилось
        else
        {
            TutorialManager.TutorialComplete();

            if(table.child != null)
            {
                table.child.EnableItem(true);
            }

            gameController.StartLevel();
        }
    }

    private void Tutorial_OnWorkComplete()
    {
        TutorialManager.TutorialPaused = false;
        window = TutorialManager.ShowTutorial(TutorialManager.CurrentStep);
        window.SetCondition(() => TutorialManager.tutorialConditions[TutorialManager.TutorialIndex]);
        // Unsubscribing keeps later work completions from reopening a window.
        TutorialManager.TutorialTarget.GetComponent<Machine>()
           .OnWorkComplete -= Tutorial_OnWorkComplete;
    }

    void Update()
    {
        // A tutorial customer is pushed on any frame of these steps with no customers, so one is
        // always available.
        if (TutorialManager.CurrentStep == 1 || TutorialManager.CurrentStep == 10 || TutorialManager.CurrentStep == 16)
        {
            if (!gameController.HasCustomers())
            {
                gameController.PushTutorialCustomer();
            }
        }

        // While tutorial mode is on, the table item is usable only on these four steps.
        if (table.child != null && TutorialManager.tutorialMode)
        {
            if (TutorialManager.CurrentStep == 4 || TutorialManager.CurrentStep == 7 || TutorialManager.CurrentStep == 9 || TutorialManager.CurrentStep == 19)
            {
                table.child.EnableItem(true);
            }
            else
            {
                table.child.EnableItem(false);
            }
        }

    }

    void OnDestroy()
    {
        // Отписка от событий
        TutorialWindow.OnComplete -= TutorialWindow_OnComplete;
    }

    #endregion
}
