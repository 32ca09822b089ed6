// Stand-in for Unity's UnityEngine.MonoBehaviour and its coroutines (Coroutine, YieldInstruction,
// WaitForSeconds): message methods (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy,
// OnApplicationFocus) are found by name, private ones too, and called by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_on, m_started;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Message(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name == name && mi.GetParameters().Length == (name == "OnApplicationFocus" ? 1 : 0)) { m = mi; break; }
				}
			}
			return s_methods[(type, name)] = m;
		}

		internal bool Has(string message) { return Message(GetType(), message) != null; }

		// Calls a message the way Unity does: an exception is logged and the frame goes on.
		internal void Send(string message, params object[] args)
		{
			var m = Message(GetType(), message);
			if (m == null) return;
			object result = null;
			try
			{
				result = m.Invoke(this, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			if (result is IEnumerator routine) StartCoroutine(routine);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			m_coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in m_coroutines) c.m_done = true;
			m_coroutines.Clear();
		}

		internal void RunCoroutines()
		{
			foreach (var c in m_coroutines.ToArray())
			{
				if (!gameObject.activeInHierarchy || m_destroyed) return;
				if (!c.m_done && c.Ready()) c.Advance();
			}
			m_coroutines.RemoveAll(c => c.m_done);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_owner;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		double m_until;
		int m_frame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		internal bool Ready()
		{
			switch (m_wait)
			{
				case WaitForSeconds _: return Time.s_time >= m_until - 1e-6;
				case WWW w: w.Wait(); return true;
				case Coroutine c: return c.m_done;
				case CustomYieldInstruction y: return !y.keepWaiting;
				default: return Time.s_frame > m_frame;
			}
		}

		// Runs the routine to its next yield; nested IEnumerators run inside it.
		internal void Advance()
		{
			while (!m_done)
			{
				var top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_done = true;
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0) m_done = true;
					continue;
				}
				m_wait = top.Current;
				if (m_wait is IEnumerator nested && !(m_wait is CustomYieldInstruction))
				{
					m_stack.Push(nested);
					continue;
				}
				if (m_wait is WaitForSeconds s) m_until = Time.s_time + s.m_Seconds;
				// yield return null resumes on the next frame, as in Unity.
				m_frame = Time.s_frame;
				return;
			}
		}
	}
}
