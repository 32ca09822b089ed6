using UnityEngine;

/// <summary>
/// One customer's patience for the current order. It runs only between StartTimer and the end of the
/// patience, and not while stopped (pause or time freeze); when it runs out the customer leaves.
/// </summary>
public class CustomerTimer : MonoBehaviour
{
	private const float PATIENCE_SECONDS = 20f;

	private float m_timeLeft = PATIENCE_SECONDS;
	private bool m_running;
	private bool m_stopped;
	private Animator m_anim;

	/// <summary>
	/// Patience left, from 1 (just arrived) to 0 (gone).
	/// </summary>
	internal float Patience
	{
		get
		{
			return m_timeLeft / PATIENCE_SECONDS;
		}
	}

	#region MONOBEHAVIOURS
	private void Awake()
	{
		m_anim = GetComponent<Animator>();
	}

	private void Update()
	{
		if (!m_running || m_stopped)
		{
			return;
		}

		m_timeLeft -= Time.deltaTime;

		if (m_timeLeft <= 0f)
		{
			m_timeLeft = 0f;
			m_running = false;
			Play("CustomerTimerAngry");
			Singleton<LevelGenerator>.Instance.CustomerLeft();
		}
	}
	#endregion

	internal void StartTimer()
	{
		m_timeLeft = PATIENCE_SECONDS;
		m_running = true;
		m_stopped = false;
		Play("CustomerTimerStart");
	}

	internal void StopTimer()
	{
		m_stopped = true;
	}

	internal void Continue()
	{
		m_stopped = false;
	}

	internal void ResetTimer()
	{
		m_timeLeft = PATIENCE_SECONDS;
		m_running = false;
		Play("New State");
	}

	internal void Play(string anim)
	{
		m_anim.Play(anim);
	}
}
