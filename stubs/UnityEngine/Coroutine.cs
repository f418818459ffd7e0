// Stand-in for Unity's engine (UnityEngine): coroutines and the yield instructions they wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		float resumeAt = -1;
		Coroutine waitFor;
		WWW waitWww;
		int startedFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
			startedFrame = Engine.frameCount;
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready()
		{
			if (done) return false;
			if (!owner || !owner.gameObject.activeInHierarchy) { Stop(); return false; }
			if (startedFrame >= Engine.frameCount) return false;
			if (waitFor != null) return waitFor.done;
			if (waitWww != null) return waitWww.isDone;
			if (resumeAt >= 0) return Time.time >= resumeAt - 1e-5f;
			return true;
		}

		internal void Step()
		{
			waitFor = null; waitWww = null; resumeAt = -1;
			startedFrame = Engine.frameCount;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); if (done) return; continue; }
				if (done) return;
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) { waitFor = (Coroutine)y; if (waitFor.done) continue; }
				else if (y is WWW) waitWww = (WWW)y;
				return;
			}
			Stop();
		}
	}
}
