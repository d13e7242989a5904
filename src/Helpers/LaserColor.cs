/*
 * Laser colors, with Random as the zero default ahead of seven named colors.
 */
namespace Soccer.Helpers
{
	public enum LaserColor
	{
		Random,
		Blue,
		Green,
		Orange,
		Pink,
		Purple,
		Red,
		Yellow,
	}
}
