// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent (runtime
// listeners only).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_calls.Remove(call); }
		public void RemoveAllListeners() { m_calls.Clear(); }

		// A copied object's event calls the copy's methods where the original called its own.
		internal void CopyFrom(UnityEvent from, Dictionary<Object, Object> map)
		{
			foreach (var call in from.m_calls)
			{
				Object target;
				m_calls.Add(call.Target is Object o && map.TryGetValue(o, out target)
					? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), target, call.Method)
					: call);
			}
		}

		public void Invoke()
		{
			foreach (var call in m_calls.ToArray()) call();
		}
	}
}
