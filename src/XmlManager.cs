/*
 * Loads the localized text document for one language from Resources and answers lookups by node
 * path. The static constructor picks the language once from the system language. Load reads the
 * asset synchronously and LoadAsync in the background. GetText triggers a synchronous load when no
 * document exists yet. A lookup returns the node's text attribute, or a diagnostic string when
 * something is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XmlLib = System.Xml;

public static class XmlManager
{
    public const string PLACEHOLDER = "***";
    public const string RESOURCE_PATH_PREFIX = "Texts/";

    public const SystemLanguage DEFAULT_LANGUAGE = SystemLanguage.English;

    /// <summary>
    /// Only these system languages are honoured; any other language falls back to English.
    /// </summary>
    private static readonly HashSet<SystemLanguage> supportedLanguages = new HashSet<SystemLanguage>()
    {
        SystemLanguage.English,
        SystemLanguage.Russian,
        SystemLanguage.Ukrainian,
        SystemLanguage.Belarusian
    };

    // Compatibility with deprecated languages
    private static readonly Dictionary<SystemLanguage, SystemLanguage> languageCompatibility = new Dictionary<SystemLanguage, SystemLanguage>()
    {
        { SystemLanguage.English, SystemLanguage.English },
        { SystemLanguage.Russian, SystemLanguage.Russian },
        { SystemLanguage.Ukrainian, SystemLanguage.Russian },
        { SystemLanguage.Belarusian, SystemLanguage.Russian },
    };

    static XmlManager()
    {
        SystemLanguage lang = Application.systemLanguage;
        // Ukrainian and Belarusian map to Russian, so a Belarusian system loads Texts/Russian.
        currentLanguage = IsSupportedLanguage(lang) ? languageCompatibility[lang] : DEFAULT_LANGUAGE;
    }

    private static XmlLib.XmlDocument textsXml;
    public static SystemLanguage currentLanguage { get; private set; }

    /// <summary>
    /// Appends the enum name, for example Texts/English.
    /// </summary>
    public static string GetResourcePath(SystemLanguage lang)
    {
        return RESOURCE_PATH_PREFIX + lang;
    }

    public static void Load()
    {
        // The document is created before loading. After a missing or invalid asset it stays empty,
        // and later lookups report "not found" instead of reloading.
        textsXml = new XmlLib.XmlDocument();
        // A null resolver stops the parser from fetching external resources such as a DTD.
        textsXml.XmlResolver = null;
        string resourcePath = GetResourcePath(currentLanguage);
        TextAsset textAsset = Resources.Load<TextAsset>(resourcePath);

        if (!textAsset)
        {
            Debug.LogErrorFormat("XML resource '{0}' not found.", resourcePath);
        }

        try
        {
            textsXml.LoadXml(textAsset.text);
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("XML resource '{0}' invalid: {1}", resourcePath, e);
        }
    }

    static bool _asyncLoadStarted = false;
    public static void LoadAsync()
    {
        // The flag blocks overlapping requests and is reset only in the completion callback.
        if (!_asyncLoadStarted)
        {
            _asyncLoadStarted = true;
            string resourcePath = GetResourcePath(currentLanguage);
            ResourceRequest request = Resources.LoadAsync<TextAsset>(resourcePath);
            // Unity raises completed on the main thread. textsXml is replaced only here, even when
            // parsing failed, so readers keep the previous document until then.
            request.completed += (AsyncOperation t) =>
            {
                ResourceRequest req = t as ResourceRequest;
                TextAsset loadedTextAsset = req?.asset as TextAsset;

                if (!loadedTextAsset)
                {
                    Debug.LogErrorFormat("XML resource '{0}' not found.", resourcePath);
                }

                XmlLib.XmlDocument resultDoc = new XmlLib.XmlDocument();
                resultDoc.XmlResolver = null;
                try
                {
                    resultDoc.LoadXml(loadedTextAsset.text);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("XML resource '{0}' invalid: {1}", resourcePath, e);
                }

                textsXml = resultDoc;
                _asyncLoadStarted = false;
            };
        }
    }

    /// <summary>
    /// Loads synchronously when no document exists. A running async load completes on a later
    /// frame of this same thread, so it is not waited for.
    /// </summary>
    public static void ForceLoad()
    {
        if (textsXml == null)
        {
            Load();
        }
    }

    public static string GetText(string node)
    {
        if (textsXml == null)
        {
            ForceLoad();
        }

        // An empty key, a missing node and a missing text attribute each return a message in place
        // of text, so callers still get a string to display.
        if (node == string.Empty)
        {
            Debug.Log("Node is empty!");
            return "Node is empty!";
        }
        // Keys are relative to the texts root: menu/start becomes texts/menu/start, while a key
        // already containing texts/ is used as given.
        if (node != null && !node.Contains("texts/"))
        {
            node = "texts/" + node;
        }

        XmlLib.XmlNode xNode = textsXml.SelectSingleNode(node);

        if (xNode == null)
        {
            Debug.Log("Node: '" + node + "' not found!");
            return "Node: '" + node + "' not found!";
        }

        XmlLib.XmlAttribute text = xNode.Attributes["text"];

        if (text == null)
        {
            Debug.Log("Node: '" + node + "' don't have 'text' field!");
            return "Node: '" + node + "' don't have 'text' field!";
        }

        return text.Value;
    }

    public static bool IsSupportedLanguage(SystemLanguage lang)
    {
        return supportedLanguages.Contains(lang);
    }
}
