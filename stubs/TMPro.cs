// Stand-in for the TextMeshPro plug-in (TMPro); only the members the game calls.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected bool m_enableAutoSizing;

        /// <summary>
        /// Only stores the string; TextMeshPro would also regenerate the text mesh.
        /// </summary>
        public string text { get => m_text; set => m_text = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
