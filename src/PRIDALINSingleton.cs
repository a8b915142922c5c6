using UnityEngine;

/// <summary>
/// Base of the framework's single components: Instance is the one in the scene, else a new one on an
/// object of its own, named after the type.
/// </summary>
public class PRIDALINSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
