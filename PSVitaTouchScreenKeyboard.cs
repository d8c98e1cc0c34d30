using UnityEngine;
using Sony.Vita.Dialog.Messages;

public class PSVitaTouchScreenKeyboard : MonoBehaviour 
{
	// inputField only to shows it's generic and can be used on other input fields (for shortname) 
	public tk2dUITextInput inputField;
	
 	public string title = "Enter Text";
    public int maxTextLength = 128;
    /// <summary>
    /// Set in Start and cleared in OnDestroy. Instance is null before the first Start and after
    /// destruction, and the last started copy wins.
    /// </summary>
    private static PSVitaTouchScreenKeyboard _instance;

    public static PSVitaTouchScreenKeyboard Instance
    {
        get
        {
            return _instance;
        }
    }

    void Start() 
	{        
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;        
    }

    void Update()
    {
        // Nothing here
    }
      
    public void LaunchOnScreenKeyboard()
    {        
        // Native for PS Vita
    }

    void OnPSVitaTouchScreenKeyboardResult(PluginMessage msg) 
	{
    	// Native for PS Vita	
	}
}
