/*
 * Seven power-up kinds numbered from zero in declaration order, with Life as the default.
 */
namespace Soccer.Helpers
{
	public enum PowerUpType
	{
		Life,
		Shield,
		Laser,
		Slowmo,
		Bomb,
		Burst,
		Magnet
	}
}
