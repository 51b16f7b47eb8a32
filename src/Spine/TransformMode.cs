/*
 * Bit flags. OnlyTranslation (7) contains NoRotationOrReflection (1) and NoScale (2).
 */
using System;

namespace Spine
{
	[Flags]
	public enum TransformMode
	{
		Normal = 0,

		OnlyTranslation = (1 << 0) | (1 << 1) | (1 << 2),
		NoRotationOrReflection = 1,
		NoScale = 2,
		NoScaleOrReflection = (1 << 1) | (1 << 2),
	}
}
