/*
 * Rectangle collision kinds. NoCollision is -1, so the zero default is Corner, not NoCollision.
 */
namespace Soccer.Helpers
{
	public enum RectangleCollision
	{
		NoCollision = -1,
		Corner,
		XAxis,
		YAxis,
	}
}
