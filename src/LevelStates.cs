/*
 * Lists level states, with Closed at 0, then Available and Passed.
 */
using System;

namespace MelsaVo
{
	[Serializable]
	public enum LevelStates
	{
		Closed,
		Available,
		Passed,
	}
}
