/*
 * Ship colors, with Random as the zero default followed by nine named colors.
 */
namespace Soccer.Helpers
{
	public enum SpaceShipColor
	{
		Random,
		Green,
		Red,
		Blue,
		Yellow,
		Orange,
		Blue2,
		Green2,
		Purple,
		White,
	}
}
