/*
 * Horizontal shot direction with the values -1 for Left, 0 for None and 1 for Right.
 */
namespace Soccer.Helpers
{
	public enum ShootDirection
	{
		Left = -1,
		None,
		Right
	}
}
