using UnityEngine;

/// <summary>
/// Every Unity callback here is empty, so attaching this component changes nothing.
/// </summary>
public class ARManager : MonoBehaviour
{
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
}
