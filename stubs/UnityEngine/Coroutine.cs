// Stand-in for Unity's coroutines: Coroutine, YieldInstruction and WaitForSeconds. A coroutine
// runs to its first yield when started and then once a frame after Update, as in Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool KeepWaiting { get { return false; } }

		internal virtual void Begin()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		private readonly float _seconds;
		private float _until;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}

		internal override void Begin()
		{
			_until = Time.time + _seconds;
		}

		internal override bool KeepWaiting
		{
			get { return Time.time + 1e-5f < _until; }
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
		private int _frame = -1;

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
			// What a coroutine yields is waited on from the next frame on, as in Unity.
			if (Done || _frame == Time.frameCount || Waiting(_current))
				return;
			_frame = Time.frameCount;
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
				var instruction = _current as YieldInstruction;
				if (instruction != null)
					instruction.Begin();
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
