using Microsoft.Xna.Framework;
using NLog;
using System;
using System.IO;
using System.Xml.Serialization;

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

        // The file lives in the user's data folder: ~/.local/share/Soccer on Linux
        private string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Soccer", _filename); }
        }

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

        /// <summary>
        /// Carries a pending save through: the user's data folder is the storage container.
        /// </summary>
        private void UpdateSaving()
        {
            if (_savingState == SavingState.ReadyToOpenStorageContainer)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                _savingState = SavingState.ReadyToSave;
            }
            if (_savingState == SavingState.ReadyToSave)
            {
                Save();
                _savingState = SavingState.NotSaving;
            }
        }

        private void DeleteExisting()
        {
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }

        /// <summary>
        /// Reads the saved game back, or returns a fresh GameSave when nothing has been saved.
        /// </summary>
        public GameSave LoadGame()
        {
            GameSave loadedData = new GameSave();

            if (File.Exists(FilePath))
                using (FileStream stream = File.OpenRead(FilePath))
                    loadedData = (GameSave)new XmlSerializer(typeof(GameSave)).Deserialize(stream);

            return loadedData;
        }

        private void Save()
        {
            DeleteExisting();
            using (FileStream stream = File.Create(FilePath))
                new XmlSerializer(typeof(GameSave)).Serialize(stream, _data);
        }
    }
}
