/*
 * Holds two display flags and exposes the most recently awakened instance as a static singleton.
 */
using UnityEngine;

public class AppLogic : MonoBehaviour 
{	

    public bool keepBackButtons;
    public bool hideArrangeButtons;

	private static AppLogic instance;
	public static AppLogic Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}
}
