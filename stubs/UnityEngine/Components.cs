// Stand-in for Unity's UnityEngine components the game reads or sets: Animator (keeps the state
// it was told to play and its bools, for the host's "show"), Camera, TextMesh, CanvasGroup,
// CanvasRenderer and AudioSource (Play/Stop/isPlaying). Nothing is animated, rendered or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Stand-in only: the last state Play was given and every bool set.
		[System.NonSerialized] public string CurrentState;
		[System.NonSerialized] public Dictionary<string, bool> Bools = new Dictionary<string, bool>();

		public float speed { get; set; } = 1f;

		public void Play(string stateName) { CurrentState = stateName; }

		public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }

		public void SetBool(string name, bool value) { Bools[name] = value; }

		public bool GetBool(string name) { bool v; return Bools.TryGetValue(name, out v) && v; }
	}

	public class Camera : Behaviour
	{
		[SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
	}

	public class TextMesh : Component
	{
		[SerializeField] string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value; } }
	}

	public class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;

		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
	}

	public sealed class CanvasRenderer : Component
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
