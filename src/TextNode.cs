/*
 * Fills a label with localized text from XmlManager on Start. It writes to the assigned Text field
 * first, else to a TMP_Text, else to a Text component on this object. If none exists, it logs a
 * message.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextNode : MonoBehaviour
{
    public Text text;

    public string node;

    void Start()
    {
        UpdateTextFromNode();
    }

    void UpdateTextFromNode()
    {
        if (text)
        {
            text.text = XmlManager.GetText(node);
        }
        else if (GetComponent<TMP_Text>())
        {
            GetComponent<TMP_Text>().text = XmlManager.GetText(node);
        }
        else if (GetComponent<Text>())
        {
            GetComponent<Text>().text = XmlManager.GetText(node);
        }
        else
        {
            Debug.Log("Object: " + name + "don't have text label!");
        }
    }
}
