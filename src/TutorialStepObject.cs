using UnityEngine;

/// <summary>
/// Содержит информацию о шаге обучения.
/// </summary>
[CreateAssetMenu(fileName = "New tutorial window", menuName = "Tutorial window")]
public class TutorialStepObject : ScriptableObject
{
    #region Public Fields
    /// <summary>
    /// 1-based global step number; the step index is id minus 1.
    /// </summary>
    public int id;

    /// <summary>
    /// Текст подсказки.
    /// </summary>
    public string textNode;

    /// <summary>
    /// Указывает, показана стрелочка или нет.
    /// </summary>
    public bool arrowIsNeeded;
    #endregion Public Fields

    #region TutorialWindow Position
    /// <summary>
    /// Местоположение на экране.
    /// </summary>
    public Vector2 position;
    #endregion

    #region Arrow Position
    /// <summary>
    /// Поворот стрелочки.
    /// </summary>
    public float arrowRotation;

    /// <summary>
    /// Местоположение стрелочки на экране.
    /// </summary>
    public Vector2 arrowPosition;
    #endregion

    #region Target Position
    /// <summary>
    /// Привязка цели к нефиксированному местоположению
    /// </summary>
    public bool nonFixedTarget;
    #endregion

}
