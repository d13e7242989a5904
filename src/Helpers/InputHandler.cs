/*
 * Turns keyboard and gamepad state into press, hold and release events, and answers press queries,
 * through tables that bind each action to one input. Update polls the keyboard and then each
 * listed, connected pad. It compares each new snapshot against the one kept from the last poll to
 * raise events, and then stores the new snapshot as the previous one. A second path serves direct
 * queries: UpdateBefore reads fresh state, PollActionPressed tests actions against it, and
 * UpdateAfter advances the previous snapshots. Both paths share the same current and previous
 * fields, so advancing state in one path changes what the other sees.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Soccer.GameManagement;
using System;
using System.Collections.Generic;

namespace Soccer.Helpers
{
    public class InputHandler
    {
        /// <summary>
        /// This pair of snapshots is compared to detect transitions. The previous one is advanced
        /// by PollKeyboard, by UpdateAfter and by any keyboard press query that succeeds.
        /// </summary>
        private KeyboardState _keyboardStateCurrent;
        private KeyboardState _keyboardStatePrevious;
        /// <summary>
        /// Each action maps to one key or button, but several actions may share an input, so one
        /// press can match more than one binding.
        /// </summary>
        private Dictionary<InputActions, Keys> _keyboardBindings;
        private Dictionary<InputActions, Buttons> _gamePadBindings;

        /// <summary>
        /// Both lists are indexed by (int)PlayerIndex, from slot 0 for player One to slot 3 for
        /// Four. The constructor fills all four slots in that order, and later code only overwrites
        /// them.
        /// </summary>
        private List<GamePadState> _gamePadStatesCurrent;
        private List<GamePadState> _gamePadStatesPrevious;

        private List<Dictionary<InputActions, Buttons>> _gamePadBindingsDict;

        /// <summary>
        /// The constructor and Update refresh this set from each index's IsConnected, checking only
        /// the indexes in _playerIndexes.
        /// </summary>
        public HashSet<PlayerIndex> ConnectedControllers;

        /// <summary>
        /// Decides which pads Update polls. It starts with all four indexes.
        /// </summary>
        private List<PlayerIndex> _playerIndexes;
        public List<PlayerIndex> PlayerIndexes
        {
            get { return _playerIndexes; }
        }

        /// <summary>
        /// These values are the keys of both binding tables. By default the Select and Movement
        /// actions sit on the same arrows and D-pad, so they match together.
        /// </summary>
        public enum InputActions
        {
            Enter = 1,
            Back = 2,
            Home = 3,
            SelectUp = 4,
            SelectDown = 5,
            SelectLeft = 6,
            SelectRight = 7,
            MovementUp = 8,
            MovementDown = 9,
            MovementLeft = 10,
            MovementRight = 11,
            ToggleSlowmo = 12,
            MovementJump = 14,
            NavigationBack = 15,
            DebugMode = 16,
            Action1 = 17,
            Action2 = 18
        }

        /// <summary>
        /// InputEvent carries only the player index. ThumbStickEvent also carries the stick's axis
        /// vector.
        /// </summary>
        public delegate void InputEvent(PlayerIndex index);
        public delegate void ThumbStickEvent(PlayerIndex index, Vector2 thumbAxis);

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised with no null check even
        /// when nothing has subscribed.
        /// </summary>
        public event InputEvent onMoveUpHold = delegate(PlayerIndex a) { };
        public event InputEvent onMoveDownHold = delegate(PlayerIndex a) { };
        public event InputEvent onMoveLeft = delegate(PlayerIndex a) { };
        public event InputEvent onMoveLeftHold = delegate(PlayerIndex a) { };
        public event InputEvent onMoveLeftRelease = delegate(PlayerIndex a) { };
        public event InputEvent onMoveRight = delegate(PlayerIndex a) { };
        public event InputEvent onMoveRightHold = delegate(PlayerIndex a) { };
        public event InputEvent onMoveRightRelease = delegate(PlayerIndex a) { };
        public event InputEvent onJump = delegate(PlayerIndex a) { };
        public event InputEvent onJumpHold = delegate(PlayerIndex a) { };
        public event InputEvent onJumpRelease = delegate(PlayerIndex a) { };
        public event InputEvent onNavigateBack = delegate(PlayerIndex a) { };
        public event InputEvent onAction1 = delegate(PlayerIndex a) { };
        public event InputEvent onAction2 = delegate(PlayerIndex a) { };
        public event InputEvent onToggleSlowmo = delegate(PlayerIndex a) { };
        public event InputEvent onDebug = delegate(PlayerIndex a) { };
        /// <summary>
        /// Both stick events are raised on every poll of a connected pad, even when the stick rests
        /// at zero.
        /// </summary>
        public event ThumbStickEvent onLeftThumbStick = delegate(PlayerIndex a, Vector2 b) { };
        public event ThumbStickEvent onRightThumbStick = delegate(PlayerIndex a, Vector2 b) { };

        /// <summary>
        /// Seeds the previous keyboard snapshot and both pad lists from real state. A key already
        /// held when the object is built therefore reports as held, not as newly pressed.
        /// </summary>
        public InputHandler()
        {
            ConnectedControllers = new HashSet<PlayerIndex>();
            _keyboardStatePrevious = Keyboard.GetState();
            _playerIndexes = new List<PlayerIndex>() { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };

            _gamePadStatesCurrent = new List<GamePadState>();
            _gamePadStatesPrevious = new List<GamePadState>();
            foreach (PlayerIndex index in _playerIndexes)
            {
                _gamePadStatesCurrent.Add(GamePad.GetState(index));
                _gamePadStatesPrevious.Add(GamePad.GetState(index));
            }

            // Both binding tables must exist before any poll reads them.
            ResetBindings();

            foreach (PlayerIndex index in _playerIndexes)
            {
                if (GamePad.GetState(index).IsConnected)
                {
                    if (!ConnectedControllers.Contains(index))
                        ConnectedControllers.Add(index);
                }
                else
                {
                    if (ConnectedControllers.Contains(index))
                        ConnectedControllers.Remove(index);
                }
            }
        }

        /// <summary>
        /// For each binding, down now and up before raises the press event, down in both raises the
        /// hold event, and up now and down before raises the release event. Keyboard input is
        /// always reported as PlayerIndex.One.
        /// </summary>
        private void PollKeyboard()
        {
            _keyboardStateCurrent = Keyboard.GetState();

            foreach (KeyValuePair<InputActions, Keys> binding in _keyboardBindings)
            {
                // Actions with no case here, such as Enter or the Select actions, raise nothing,
                // but PollActionPressed can still check them.
                if (_keyboardStateCurrent.IsKeyDown(binding.Value) && _keyboardStatePrevious.IsKeyUp(binding.Value))
                {
                    switch (binding.Key)
                    {
                        case InputActions.MovementLeft:
                            onMoveLeft(PlayerIndex.One);
                            break;
                        case InputActions.MovementRight:
                            onMoveRight(PlayerIndex.One);
                            break;
                        case InputActions.MovementJump:
                            onJump(PlayerIndex.One);
                            break;
                        case InputActions.NavigationBack:
                            onNavigateBack(PlayerIndex.One);
                            break;
                        case InputActions.Action1:
                            onAction1(PlayerIndex.One);
                            break;
                        case InputActions.ToggleSlowmo:
                            onToggleSlowmo(PlayerIndex.One);
                            break;
                        case InputActions.DebugMode:
                            onDebug(PlayerIndex.One);
                            break;
                    }
                }
                else if (_keyboardStateCurrent.IsKeyDown(binding.Value) && _keyboardStatePrevious.IsKeyDown(binding.Value))
                {
                    switch (binding.Key)
                    {
                        case InputActions.MovementUp:
                            onMoveUpHold(PlayerIndex.One);
                            break;
                        case InputActions.MovementDown:
                            onMoveDownHold(PlayerIndex.One);
                            break;
                        case InputActions.MovementLeft:
                            onMoveLeftHold(PlayerIndex.One);
                            break;
                        case InputActions.MovementRight:
                            onMoveRightHold(PlayerIndex.One);
                            break;
                        case InputActions.MovementJump:
                            onJumpHold(PlayerIndex.One);
                            break;
                    }
                }
                else if (_keyboardStateCurrent.IsKeyUp(binding.Value) && _keyboardStatePrevious.IsKeyDown(binding.Value))
                {
                    switch (binding.Key)
                    {
                        case InputActions.MovementLeft:
                            onMoveLeftRelease(PlayerIndex.One);
                            break;
                        case InputActions.MovementRight:
                            onMoveRightRelease(PlayerIndex.One);
                            break;
                        case InputActions.MovementJump:
                            onJumpRelease(PlayerIndex.One);
                            break;
                    }
                }
            }

            // Without this step the next call would compare against an old snapshot, and a held
            // key would keep reporting as a fresh press.
            _keyboardStatePrevious = _keyboardStateCurrent;
        }

        /// <summary>
        /// Works like PollKeyboard, but reports the pad's own index and raises both thumbstick
        /// events before checking the buttons.
        /// </summary>
        private void PollGamePad(PlayerIndex playerIndex)
        {
            // PlayerIndex One to Four cast to 0 to 3, which matches the list positions set in the
            // constructor.
            int slot = (int)playerIndex;
            _gamePadStatesCurrent[slot] = GamePad.GetState(playerIndex);

            Vector2 left = _gamePadStatesCurrent[slot].ThumbSticks.Left;
            onLeftThumbStick(playerIndex, left);
            Vector2 right = _gamePadStatesCurrent[slot].ThumbSticks.Right;
            onRightThumbStick(playerIndex, right);

            // In the default table Enter, Action2 and MovementJump all use A, so one press of A
            // raises both onJump and onAction2.
            foreach (KeyValuePair<InputActions, Buttons> binding in _gamePadBindings)
            {
                GamePadState current = _gamePadStatesCurrent[slot];
                GamePadState previous = _gamePadStatesPrevious[slot];

                if (current.IsButtonDown(binding.Value) && previous.IsButtonUp(binding.Value))
                {
                    switch (binding.Key)
                    {
                        case InputActions.MovementLeft:
                            onMoveLeft(playerIndex);
                            break;
                        case InputActions.MovementRight:
                            onMoveRight(playerIndex);
                            break;
                        case InputActions.MovementJump:
                            onJump(playerIndex);
                            break;
                        case InputActions.NavigationBack:
                            onNavigateBack(playerIndex);
                            break;
                        case InputActions.Action1:
                            onAction1(playerIndex);
                            break;
                        case InputActions.Action2:
                            onAction2(playerIndex);
                            break;
                        case InputActions.ToggleSlowmo:
                            onToggleSlowmo(playerIndex);
                            break;
                    }
                }
                else if (current.IsButtonDown(binding.Value) && previous.IsButtonDown(binding.Value))
                {
                    switch (binding.Key)
                    {
                        case InputActions.MovementUp:
                            onMoveUpHold(playerIndex);
                            break;
                        case InputActions.MovementDown:
                            onMoveDownHold(playerIndex);
                            break;
                        case InputActions.MovementLeft:
                            onMoveLeftHold(playerIndex);
                            break;
                        case InputActions.MovementRight:
                            onMoveRightHold(playerIndex);
                            break;
                        case InputActions.MovementJump:
                            onJumpHold(playerIndex);
                            break;
                    }
                }
                else if (current.IsButtonUp(binding.Value) && previous.IsButtonDown(binding.Value))
                {
                    switch (binding.Key)
                    {
                        case InputActions.MovementLeft:
                            onMoveLeftRelease(playerIndex);
                            break;
                        case InputActions.MovementRight:
                            onMoveRightRelease(playerIndex);
                            break;
                        case InputActions.MovementJump:
                            onJumpRelease(playerIndex);
                            break;
                    }
                }
            }

            // Stores this poll's state for the next comparison. A pad that goes unpolled keeps its
            // older snapshot.
            _gamePadStatesPrevious[slot] = _gamePadStatesCurrent[slot];
        }

        /// <summary>
        /// Reports a fresh press of the action on the keyboard or on player One's pad. The || stops
        /// at the keyboard when it matches, which leaves the pad's previous snapshot untouched.
        /// </summary>
        public bool PollActionPressed(InputActions action)
        {
            return PollActionPressedKeyboard(action) || PollActionPressedGamepad(action, PlayerIndex.One);
        }

        /// <summary>
        /// Reads the current snapshot as it stands, so UpdateBefore must have refreshed it this
        /// frame.
        /// </summary>
        private bool PollActionPressedKeyboard(InputActions action)
        {
            if (_keyboardBindings.ContainsKey(action))
            {
                Keys key = _keyboardBindings[action];
                if (_keyboardStateCurrent.IsKeyDown(key) && _keyboardStatePrevious.IsKeyUp(key))
                {
                    // On a match the whole previous snapshot becomes the current one, which
                    // consumes the press. A second query in the same frame, for this or any other
                    // action whose key is already down, then returns false.
                    _keyboardStatePrevious = _keyboardStateCurrent;
                    return true;
                }
            }
            return false;
        }

        private bool PollActionPressedGamepad(InputActions action, PlayerIndex playerIndex = PlayerIndex.One)
        {
            if (_gamePadBindings.ContainsKey(action))
            {
                int slot = (int)playerIndex;
                Buttons button = _gamePadBindings[action];
                if (_gamePadStatesCurrent[slot].IsButtonDown(button) && _gamePadStatesPrevious[slot].IsButtonUp(button))
                {
                    // Same consumption as for the keyboard, limited to this pad's slot.
                    _gamePadStatesPrevious[slot] = _gamePadStatesCurrent[slot];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the keyboard and all four pads by integer slot, connected or not. It leaves the
        /// previous snapshots alone and raises no events.
        /// </summary>
        public void UpdateBefore()
        {
            _keyboardStateCurrent = Keyboard.GetState();
            for (int i = 0; i < _gamePadStatesCurrent.Count; i++)
            {
                _gamePadStatesCurrent[i] = GamePad.GetState(i);
            }
        }

        /// <summary>
        /// After this runs, the next frame's presses are measured against the state read in this
        /// frame.
        /// </summary>
        public void UpdateAfter()
        {
            _keyboardStatePrevious = _keyboardStateCurrent;
            for (int i = 0; i < _gamePadStatesCurrent.Count; i++)
            {
                _gamePadStatesPrevious[i] = _gamePadStatesCurrent[i];
            }
        }

        /// <summary>
        /// Polls the keyboard first, then each index in _playerIndexes. A connected pad is added to
        /// ConnectedControllers and polled. A disconnected pad is removed and not polled, so on
        /// reconnect it is compared against its last stored snapshot.
        /// </summary>
        public void Update()
        {
            PollKeyboard();

            foreach (PlayerIndex index in _playerIndexes)
            {
                if (GamePad.GetState(index).IsConnected)
                {
                    if (!ConnectedControllers.Contains(index))
                        ConnectedControllers.Add(index);

                    PollGamePad(index);
                }
                else
                {
                    if (ConnectedControllers.Contains(index))
                        ConnectedControllers.Remove(index);
                }
            }
        }

        /// <summary>
        /// Adding an index that is already listed does nothing, so no pad is polled twice in one
        /// Update.
        /// </summary>
        public void AddPlayerIndex(PlayerIndex playerIndex)
        {
            if (!_playerIndexes.Contains(playerIndex))
                _playerIndexes.Add(playerIndex);
        }

        /// <summary>
        /// Once removed, an index is neither polled by Update nor updated in ConnectedControllers.
        /// </summary>
        public void RemovePlayerIndex(PlayerIndex playerIndex)
        {
            if (_playerIndexes.Contains(playerIndex))
                _playerIndexes.Remove(playerIndex);
        }

        /// <summary>
        /// Replaces both tables and discards any ChangeBinding edits. Tab serves both Back and
        /// Home. Action2 has no key, and DebugMode has no button.
        /// </summary>
        public void ResetBindings()
        {
            _keyboardBindings = new Dictionary<InputActions, Keys>()
            {
                { InputActions.Enter, Keys.Enter },
                { InputActions.Back, Keys.Tab },
                { InputActions.Home, Keys.Tab },
                { InputActions.SelectUp, Keys.Up },
                { InputActions.SelectDown, Keys.Down },
                { InputActions.SelectLeft, Keys.Left },
                { InputActions.SelectRight, Keys.Right },
                { InputActions.MovementUp, Keys.Up },
                { InputActions.MovementDown, Keys.Down },
                { InputActions.MovementLeft, Keys.Left },
                { InputActions.MovementRight, Keys.Right },
                { InputActions.ToggleSlowmo, Keys.LeftShift },
                { InputActions.Action1, Keys.Space },
                { InputActions.MovementJump, Keys.P },
                { InputActions.NavigationBack, Keys.Escape },
                { InputActions.DebugMode, Keys.F1 }
            };
            _gamePadBindings = new Dictionary<InputActions, Buttons>()
            {
                { InputActions.Enter, Buttons.A },
                { InputActions.Back, Buttons.B },
                { InputActions.Home, Buttons.Start },
                { InputActions.SelectUp, Buttons.DPadUp },
                { InputActions.SelectDown, Buttons.DPadDown },
                { InputActions.SelectLeft, Buttons.DPadLeft },
                { InputActions.SelectRight, Buttons.DPadRight },
                { InputActions.MovementUp, Buttons.DPadUp },
                { InputActions.MovementDown, Buttons.DPadDown },
                { InputActions.MovementLeft, Buttons.DPadLeft },
                { InputActions.MovementRight, Buttons.DPadRight },
                { InputActions.ToggleSlowmo, Buttons.Y },
                { InputActions.Action1, Buttons.LeftShoulder },
                { InputActions.Action2, Buttons.A },
                { InputActions.MovementJump, Buttons.A },
                { InputActions.NavigationBack, Buttons.Back }
            };
        }

        /// <summary>
        /// Only rebinds actions already in the table, so an action missing from it, such as Action2
        /// on the keyboard, stays unbound.
        /// </summary>
        public void ChangeBinding(InputActions inputAction, Keys key)
        {
            if (_keyboardBindings.ContainsKey(inputAction))
                _keyboardBindings[inputAction] = key;
        }

        public void ChangeBinding(InputActions inputAction, Buttons button)
        {
            if (_gamePadBindings.ContainsKey(inputAction))
                _gamePadBindings[inputAction] = button;
        }

        /// <summary>
        /// Applies the pairs in list order, so for a repeated action the last pair wins. Actions
        /// that are not in the table are skipped.
        /// </summary>
        public void ChangeBinding(List<KeyValuePair2<InputActions, Keys>> list)
        {
            foreach (KeyValuePair2<InputActions, Keys> binding in list)
            {
                if (_keyboardBindings.ContainsKey(binding.Key))
                    _keyboardBindings[binding.Key] = binding.Value;
            }
        }

        public void ChangeBinding(List<KeyValuePair2<InputActions, Buttons>> list)
        {
            foreach (KeyValuePair2<InputActions, Buttons> binding in list)
            {
                if (_gamePadBindings.ContainsKey(binding.Key))
                    _gamePadBindings[binding.Key] = binding.Value;
            }
        }

        /// <summary>
        /// Reads a fresh keyboard state that is separate from the snapshots. It returns the first
        /// held key in Enum.GetValues order, which sorts by value, so the lowest-valued held key
        /// wins. Keys.None means no key is held.
        /// </summary>
        public static Keys IsAnyKeyPressed()
        {
            KeyboardState state = Keyboard.GetState();
            Array values = Enum.GetValues(typeof(Keys));
            Keys pressed = Keys.None;

            foreach (object value in values)
            {
                Keys key = (Keys)value;
                if (key != Keys.None)
                {
                    if (state.IsKeyDown(key))
                    {
                        pressed = key;
                        break;
                    }
                }
            }
            return pressed;
        }

        /// <summary>
        /// Checks only player One's pad. Start is returned when no other button is down, so holding
        /// Start alone gives the same result as holding nothing.
        /// </summary>
        public static Buttons IsAnyButtonPressed()
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);
            Array values = Enum.GetValues(typeof(Buttons));
            Buttons pressed = Buttons.Start;

            foreach (object value in values)
            {
                Buttons button = (Buttons)value;
                if (button != Buttons.Start)
                {
                    if (state.IsButtonDown(button))
                    {
                        pressed = button;
                        break;
                    }
                }
            }
            return pressed;
        }
    }
}
