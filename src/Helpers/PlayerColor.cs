/*
 * Five player colors, with Orange first and therefore the zero default.
 */
namespace Soccer.Helpers
{
	public enum PlayerColor
	{
		Orange,
		Blue,
		Black,
		Green,
		White,
	}
}
