// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_LastStepFrame = -1;
		internal bool m_Done;

		internal Coroutine() { }
	}
}
