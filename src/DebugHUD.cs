using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DebugHUD : MonoBehaviour
{
    Text _output;

    static DebugHUD _instance;
    Hashtable _debugCategories;

    // Use these values to customize the HUDBox output.
    public bool showFps = true;
    public bool silent = false;
    public bool keepActive = true;
    public bool filter = false;
    public string[] filterCategories;

	// Use this for initialization
    void Awake()
    {
        if (keepActive)
            DontDestroyOnLoad(gameObject);

        _output = GetComponent<Text>();
        // Falls back to a Text on a child when this object has none.
        if(!_output) _output = GetComponentInChildren<Text>();
        if (_output == null)
        {
            Debug.LogError("DebugHUD > GuiText component not found");
            gameObject.SetActive(false);
            return;
        }

        // Removed before _instance is set, so the static Log calls do nothing.
        if(silent)
        {
            Destroy(_output.gameObject);
            Destroy(this);
            return;
        }

        if (showFps)
            this.gameObject.AddComponent(typeof(HUDFPS));

        // Set only after the Text is found, so Log ignores calls made before this point.
        _instance = this;
        _debugCategories = new Hashtable();
        _output.text = string.Empty;

    }

    // Shows the latest text of each category, a line each.
    void Update()
    {
        string text = string.Empty;
        foreach (DictionaryEntry entry in _debugCategories)
            text += entry.Key + ": " + entry.Value + "\n";
        _output.text = text;
    }
    
    // Log a string in the default debug category.
    public static void Log(string text)
    {
        if(_instance == null)
            return;

        Log("general", text);
    }

    // Log a string in the given category. The category will be created if it doesn't exists.
    public static void Log(string category, string text)
    {
        if (_instance == null)
            return;

        // An empty category list turns filtering off. Otherwise, unlisted categories are dropped.
        if (_instance.filter && _instance.filterCategories.Length > 0)
        {
            foreach (string cat in _instance.filterCategories)
            {
                if (cat == category)
                {
                    // Each category holds only its latest text; a later log replaces it.
                    _instance._debugCategories[category] = text;
                    break;
                }
            }
        }
        else
        {
            _instance._debugCategories[category] = text;
        }
    }
}
