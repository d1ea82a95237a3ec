/*
 * Boots the app in a fixed order: activates every listed window on wake, waits one frame, loads
 * the config, then the locale texts from "xml/texts", and only then shows the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppLoader : MonoBehaviour {

    [SerializeField]
    private List<UIAnimatedWindow> windows;

    [SerializeField]
    private UIAnimatedWindow mainMenu;

	void Awake()
	{
        windows.ForEach(w => 
            { w.gameObject.SetActive(true); 
        });
	}

	// Use this for initialization
	IEnumerator Start () 
    {
        yield return new WaitForEndOfFrame();

        Config.OnCompleted += Config_OnCompleted;
        Config.LoadFromResources();
	}

    void Config_OnCompleted()
    {
        // Each handler detaches itself before starting the next step, so a repeated completion
        // event cannot restart the chain.
        Config.OnCompleted -= Config_OnCompleted;

        LocaleManager.OnTextLoaded += LocaleManager_OnTextLoaded;
        LocaleManager.LoadFromResources("xml/texts");
    }

    void LocaleManager_OnTextLoaded()
    {
        LocaleManager.OnTextLoaded -= LocaleManager_OnTextLoaded;
        mainMenu.Show();
    }
	
}
