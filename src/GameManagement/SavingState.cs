/*
 * Save stages run from idle through choosing a storage device and opening its container to
 * ready-to-save.
 */
namespace Soccer.GameManagement
{
	public enum SavingState
	{
		NotSaving,

		ReadyToSelectStorageDevice,

		SelectingStorageDevice,

		ReadyToOpenStorageContainer,

		OpeningStorageContainer,

		ReadyToSave,
	}
}
