using UnityEngine;

/// <summary>
/// The game's hub: one persistent object that carries the managers, made on first use.
/// </summary>
public static class Manager
{
	private static GameObject managerObject;

	private static GameObject ManagerObject
	{
		get
		{
			if (managerObject == null)
			{
				managerObject = new GameObject("Manager");
				Object.DontDestroyOnLoad(managerObject);
				managerObject.AddComponent<SceneManager>();
			}
			return managerObject;
		}
	}

	public static SceneManager SceneManager
	{
		get { return ManagerObject.GetComponent<SceneManager>(); }
	}
}
