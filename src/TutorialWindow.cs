using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Управляет подсказкой для туториала.
/// </summary>
public class TutorialWindow : MonoBehaviour
{
    #region Events
    public delegate void Action(GameObject reporter);
    public static event Action OnComplete;
    #endregion

    #region Public Fields
    /// <summary>
    /// Ссылка на текст.
    /// </summary>
    public Text stepText;

    /// <summary>
    /// Ссылка на инструкцию.
    /// </summary>
    public Text tapToContinueText;

    /// <summary>
    /// Координаты текста подсказки.
    /// </summary>
    public Vector3 positionStepText;

    /// <summary>
    /// Размеры текста подсказки.
    /// </summary>
    public Vector2 sizeStepText;

    /// <summary>
    /// Ссылка на стрелочку.
    /// </summary>
    public Transform arrow;
    #endregion

    #region Private Fields
    private Func<bool> condition;
    #endregion

    #region Public Methods
    /// <summary>
    /// Отображает подсказку для туториала.
    /// </summary>
    /// <param name="info">Объект, содержащий информацию об обучении.</param>
    public void Show(TutorialStepObject info)
    {
        stepText.text = XmlManager.GetText(info.textNode); // Ссылка на текст подсказки
        transform.localPosition = info.position; // Передвижение по экрану для выбора позиции

        // Отображение стрелочки
        if (info.arrowIsNeeded)
        {
            arrow.gameObject.SetActive(true); // Отображение стрелочки
            tapToContinueText.gameObject.SetActive(false); // Скрытие инструкции
            stepText.transform.localPosition = positionStepText; // Изменение позиции текста обучения
            stepText.rectTransform.sizeDelta = sizeStepText; // Изменение размера текста обучения
            arrow.localPosition = info.arrowPosition; // Позиция стрелочки
            arrow.transform.eulerAngles = new Vector3(0, 0, info.arrowRotation);

            if (info.nonFixedTarget)
            {
                // For a moving target the arrow follows its DropZone pointer, overriding
                // arrowPosition; the target needs a DropZone.
                arrow.localPosition = TutorialManager.TutorialTarget.GetComponent<DropZone>().PointerPosition;
            }
        }
    }

    /// <summary>
    /// Устанавливает условия выполнения.
    /// </summary>
    /// <param name="expression">Условие для выполнения.</param>
    public void SetCondition(Func<bool> expression)
    {
        condition = expression;
    }
    #endregion

    #region MonoBehaviour Methods
    /// <summary>
    /// Если условие выполняется, то подсказка закрывается.
    /// </summary>
    public void Update()
    {
        // Conditions are not checked while the game is paused.
        if (condition != null && !GameController.IsPaused)
        {
            if (condition.Invoke())
            {
                if (OnComplete != null)
                {
                    // Fires every frame while the condition stays true, so a listener must remove
                    // or destroy this window to avoid repeats.
                    OnComplete(gameObject);
                }
            }
        }
    }
    #endregion
}
