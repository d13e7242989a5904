using Microsoft.Xna.Framework;
using NLog;
using System;

namespace Soccer.GameManagement
{
    public class GameSaver
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private GameSave _data;

        // For synchronizing StorageContainer method calls
        private IAsyncResult _resultForSave;
        private IAsyncResult _resultForLoad;

        // Is saving in progress?
        private SavingState _savingState = SavingState.NotSaving;

        // device on which to display the save or load UI
        private PlayerIndex _playerIndex = PlayerIndex.One;

        // filename to use
        private string _filename = "savegame.sav";

        public GameSaver()
        {
        }

        /// <summary>
        /// Attempt to initiate a save game operation.
        /// </summary>
        public void SaveGame(GameSave dataToSave)
        {
            // A null argument leaves the previously stored data in place rather than clearing it.
            if (dataToSave != null)
                _data = dataToSave;

            // A call made while a save is already under way keeps that state, so the new data is
            // only picked up by the pending save.
            if (_savingState == SavingState.NotSaving)
                _savingState = SavingState.ReadyToOpenStorageContainer;
        }

        public void Update()
        {
            UpdateSaving();
        }

        private void UpdateSaving()
        {
        }

        private void DeleteExisting()
        {
        }

        /// <summary>
        /// Always returns a freshly constructed GameSave; nothing is read from storage here.
        /// </summary>
        public GameSave LoadGame()
        {
            GameSave loadedData = new GameSave();

            return loadedData;
        }

        private void Save()
        {

        }
    }
}
