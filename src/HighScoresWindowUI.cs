/*
 * Shows the player's high scores in a scrolling window, with one text line per record cloned from
 * a hidden template. Opening the window rebuilds the lines from the global controller, resizes the
 * grid content to fit them and scrolls to the top. Closing destroys the lines, so they do not pile
 * up across openings.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HighScoresWindowUI : WindowUI
{
    [SerializeField]
    private ScrollRect _scrollRect;
    [SerializeField]
    private GridLayoutGroup _linesParent;
    [SerializeField]
    private TMP_Text _lineTemplate;

    private readonly List<TMP_Text> _lines = new List<TMP_Text>();

    public const string LINE_FMT_NODE = "high_scores/line_format";
    public const string NO_RECORDS_NODE = "high_scores/no_records";

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Removes any lines left from a previous opening before rebuilding.
        ClearLines();

        var ggc = GlobalGameController.instance;
        var scores = ggc.GetHighScores();

        if (scores.Count > 0)
        {
            string lineFormat = XmlManager.GetText(LINE_FMT_NODE);
            foreach (var s in scores)
                AddLine(string.Format(lineFormat, s.DateGameCompleted.ToShortDateString(), s.DaysCount));
        }
        else
        {
            // With no records, a single placeholder line is still added, so the height computed
            // below is one row.
            AddLine(XmlManager.GetText(NO_RECORDS_NODE));
        }

        var linesRect = _linesParent.transform as RectTransform;
        var size = linesRect.sizeDelta;
        // Each row takes the cell height plus the vertical spacing. For example, cells 40 tall
        // with spacing 10 and 3 lines give a height of 150.
        var height = _linesParent.cellSize.y + _linesParent.spacing.y;
        size.y = height * _lines.Count;
        linesRect.sizeDelta = size;

        // In Unity, a vertical position of 1 is the top of the scroll range.
        _scrollRect.verticalNormalizedPosition = 1.0f;
    }

    public override void CloseWindow()
    {
        ClearLines();
        base.CloseWindow();
    }

    private void AddLine(string text)
    {
        var go = Instantiate(_lineTemplate.gameObject, _lineTemplate.transform.parent);
        go.SetActive(true);
        var line = go.GetComponent<TMP_Text>();
        line.text = text;
        _lines.Add(line);
    }

    private void ClearLines()
    {
        if (_lines.Count > 0)
        {
            foreach (var l in _lines)
            {
                // Unity's overloaded bool check skips lines that were already destroyed elsewhere.
                if (l)
                    Destroy(l.gameObject);
            }
            _lines.Clear();
        }
    }
}
