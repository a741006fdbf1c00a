using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	// the scene's T, found again once the one held is destroyed by a level load
	public static T Instance
	{
		get
		{
			if (!SingletonMonoBehaviour<T>.instance)
			{
				SingletonMonoBehaviour<T>.instance = Object.FindObjectOfType<T>();
			}
			return SingletonMonoBehaviour<T>.instance;
		}
	}
}
