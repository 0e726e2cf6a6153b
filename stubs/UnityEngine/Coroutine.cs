// Stand-in for Unity's coroutines: Coroutine, YieldInstruction and WaitForSeconds. A coroutine
// runs to its first yield when started and then once a frame after Update, as in Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool KeepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		private readonly float _seconds;
		private float _until = -1f;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}

		internal override bool KeepWaiting
		{
			get
			{
				if (_until < 0f)
					_until = Time.time + _seconds;
				return Time.time + 1e-5f < _until;
			}
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour _owner;
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private object _current;
		internal readonly IEnumerator Root;
		internal string MethodName;
		internal bool Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			Root = routine;
			_stack.Push(routine);
		}

		internal override bool KeepWaiting { get { return !Done; } }

		internal void Stop()
		{
			Done = true;
			_owner.Coroutines.Remove(this);
		}

		internal void Step()
		{
			if (Done || Waiting(_current))
				return;
			while (_stack.Count > 0)
			{
				var top = _stack.Peek();
				if (!top.MoveNext())
				{
					_stack.Pop();
					_current = null;
					continue;
				}
				if (Done)
					return;
				_current = top.Current;
				var nested = _current as IEnumerator;
				if (nested != null)
				{
					_stack.Push(nested);
					_current = null;
					continue;
				}
				return;
			}
			Stop();
		}

		private static bool Waiting(object current)
		{
			var instruction = current as YieldInstruction;
			if (instruction != null)
				return instruction.KeepWaiting;
			var waitable = current as IWaitable;
			return waitable != null && !waitable.IsDone;
		}
	}

	/// <summary>What a coroutine may wait on until it is done, such as a WWW.</summary>
	public interface IWaitable
	{
		bool IsDone { get; }
	}
}
