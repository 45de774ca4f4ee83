/*
 * Lists axis combinations: three single axes, then three pairs, then all three.
 */
using System;

namespace MelsaVo {
	[Serializable]
	public enum DependenceTypes
	{
		X,
		Y,
		Z,
		XY,
		XZ,
		YZ,
		XYZ
	}
}
