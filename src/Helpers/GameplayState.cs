/*
 * Gameplay phases, from intro prompts and a warning through play, wave-end prompts and the shop to
 * game over.
 */
namespace Soccer.Helpers
{
	public enum GameplayState
	{
		ShowingIntroPrompts,
		ShowingWarning,
		Playing,
		ShowingOutroPrompts,
		FinishedShowingOutroPrompts,
		ShowingWaveEndPrompts,
		FinishedShowingWaveEndPrompts,
		WaitingForShipToExit,
		ReadyForShop,
		GameOver
	}
}
