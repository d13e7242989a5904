/*
 * Coin kinds with explicit integer values 1, 2, 5 and 15, usable when cast to int.
 */
namespace Soccer.Helpers
{
	public enum CoinType
	{
		Bronze = 1,
		Silver = 2,
		Gold = 5,
		Platinum = 15,
	}
}
