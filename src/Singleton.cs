using UnityEngine;

/// <summary>
/// Base of the game's managers: one instance of T, the cached one, else the one in the scene, else
/// a new GameObject carrying T. Subclasses declare their own Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<T>();
				if (m_instance == null)
				{
					m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Forgets the instance when it is this one, so the next Instance finds or creates another.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if ((object)m_instance == this)
		{
			m_instance = null;
		}
	}
}
