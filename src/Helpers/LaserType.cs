/*
 * Two laser shapes numbered from 1, so the zero default matches neither member.
 */
namespace Soccer.Helpers
{
	public enum LaserType
	{
		Long = 1,
		Round = 2,
	}
}
