/*
 * Banner placement values, where TOP is 1 and BOTTOM follows as 2.
 */
using System.Runtime.CompilerServices;

public enum IronSourceBannerPosition
{
	TOP = 1,
	BOTTOM
}
