using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Soccer.ScreenManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Soccer.Tests
{
    /// <summary>
    /// Runs a real Game2 on its own thread (under Xvfb, with ALSOFT_DRIVERS=null) and plays it
    /// through real input: keys and mouse buttons from xdotool, the pointer through SDL, gamepads
    /// as SDL virtual pads. State is read on the game's thread between frames.
    /// </summary>
    public sealed class GameRunner : IDisposable
    {
        readonly ConcurrentQueue<Action> _actions = new ConcurrentQueue<Action>();
        readonly ConcurrentQueue<Action> _drawActions = new ConcurrentQueue<Action>();
        readonly ManualResetEventSlim _ended = new ManualResetEventSlim();

        /// <summary>
        /// MonoGame keeps the thread of its first game as its UI thread, so every game runs on this
        /// one thread, one after another.
        /// </summary>
        static readonly BlockingCollection<Action> GameThread = new BlockingCollection<Action>();
        static readonly ConcurrentBag<Game> Finished = new ConcurrentBag<Game>();
        readonly IntPtr[] _pads;
        Exception _error;
        int _frames;
        int _updates;
        volatile bool _exited;

        Game _game;
        public Game2 Game { get { return _game as Game2; } }
        public bool Exited { get { return _exited; } }

        static GameRunner()
        {
            new Thread(() =>
            {
                foreach (Action run in GameThread.GetConsumingEnumerable())
                    run();
            }) { IsBackground = true }.Start();
            NativeLibrary.SetDllImportResolver(typeof(GameRunner).Assembly, (name, assembly, path) =>
            {
                // The SDL that MonoGame loaded: its own copy where the package ships one, else the system's.
                string own = Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", name);
                return RuntimeInformation.ProcessArchitecture == Architecture.X64 && File.Exists(own)
                    ? NativeLibrary.Load(own) : IntPtr.Zero;
            });
        }

        /// <summary>
        /// Runs a Game2, or the game that create makes.
        /// </summary>
        public GameRunner(int pads = 0, Func<Game> create = null)
        {
            _pads = new IntPtr[pads];
            // Each game saves into a fresh folder of its own, not the user's.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("soccer-tests").FullName);
            var started = new ManualResetEventSlim();
            GameThread.Add(() =>
            {
                try
                {
                    _game = create != null ? create() : new Game2();
                    // SDL is up once the GraphicsDeviceManager exists; the pads show after the next event pump.
                    // SDL outlives a game, so an earlier game's pads go first.
                    while (SDL_NumJoysticks() > 0)
                        SDL_JoystickDetachVirtual(0);
                    for (int i = 0; i < pads; i++)
                    {
                        _pads[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
                        SDL_JoystickSetVirtualAxis(_pads[i], 4, short.MinValue);
                        SDL_JoystickSetVirtualAxis(_pads[i], 5, short.MinValue);
                    }
                    _game.Components.Add(new Driver(this));
                    started.Set();
                    // Neither disposed (Mesa then crashes on the next game's GL context) nor let go
                    // (finalizing its audio crashes the next game's music).
                    _game.Run();
                    Finished.Add(_game);
                }
                catch (Exception e)
                {
                    _error = e;
                }
                finally
                {
                    _exited = true;
                    started.Set();
                    _ended.Set();
                }
            });
            started.Wait();
            Frames(5);
        }

        /// <summary>
        /// Runs the queued reads between frames and counts the frames drawn: a frame pumps input
        /// once, however many updates it catches up on.
        /// </summary>
        sealed class Driver : DrawableGameComponent
        {
            readonly GameRunner _runner;
            public Driver(GameRunner runner) : base(runner._game) { _runner = runner; }

            public override void Update(GameTime gameTime)
            {
                while (_runner._actions.TryDequeue(out Action action))
                    action();
                Interlocked.Increment(ref _runner._updates);
            }

            /// <summary>
            /// The game draws its components last to first, so this one, added first, sees the
            /// whole frame.
            /// </summary>
            public override void Draw(GameTime gameTime)
            {
                while (_runner._drawActions.TryDequeue(out Action action))
                    action();
                Interlocked.Increment(ref _runner._frames);
            }
        }

        /// <summary>
        /// Waits until the game has drawn the given number of frames.
        /// </summary>
        public void Frames(int count)
        {
            WaitFor(ref _frames, count);
        }

        /// <summary>
        /// Waits for the given game time, in updates of a 60th of a second, and one frame more.
        /// </summary>
        public void Seconds(double seconds)
        {
            WaitFor(ref _updates, (int)(seconds * 60));
            Frames(1);
        }

        void WaitFor(ref int counter, int count)
        {
            int target = Volatile.Read(ref counter) + count;
            var clock = Stopwatch.StartNew();
            while (Volatile.Read(ref counter) < target && !_exited)
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(60))
                    throw new TimeoutException("the game stopped running");
                Thread.Sleep(2);
            }
            if (_error != null)
                throw new Exception("the game failed", _error);
        }

        /// <summary>
        /// Runs the function on the game's thread between two frames and returns its result.
        /// </summary>
        public T Read<T>(Func<Game2, T> read, bool whileDrawing = false)
        {
            T result = default(T);
            var done = new ManualResetEventSlim();
            Exception error = null;
            (whileDrawing ? _drawActions : _actions).Enqueue(() =>
            {
                try { result = read(Game); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            while (!done.Wait(10))
            {
                if (_exited)
                    throw new Exception("the game has ended", _error);
            }
            if (error != null)
                throw new Exception("reading the game failed", error);
            return result;
        }

        public void Do(Action<Game2> action)
        {
            Read<object>(g => { action(g); return null; });
        }

        static void XDoTool(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
                process.WaitForExit();
        }

        /// <summary>
        /// Holds a key (an X keysym such as Return, Tab, Left, F1) for a few frames and lets go.
        /// </summary>
        public void Press(string key)
        {
            XDoTool("keydown " + key);
            Frames(2);
            XDoTool("keyup " + key);
            Frames(2);
        }

        /// <summary>
        /// Moves the pointer to a point of the 1440x900 virtual screen, which the window shows 1:1.
        /// Through SDL's warp: under Xvfb, SDL does not see xdotool's moves in its global mouse state.
        /// </summary>
        public void MouseTo(Vector2 point)
        {
            Do(g => Mouse.SetPosition((int)point.X, (int)point.Y));
            Frames(3);
        }

        /// <summary>
        /// Unplugs a pad, by its number while no earlier pad has been unplugged.
        /// </summary>
        public void Unplug(int pad)
        {
            Do(g => SDL_JoystickDetachVirtual(pad));
            Frames(2);
        }

        public void MouseButton(int button, bool down)
        {
            XDoTool((down ? "mousedown " : "mouseup ") + button);
            Frames(3);
        }

        /// <summary>
        /// Sets a pad's stick, x and y from -1 to 1 with y up, as a gamepad reports it.
        /// </summary>
        public void Stick(int pad, bool right, float x, float y)
        {
            Do(g =>
            {
                SDL_JoystickSetVirtualAxis(_pads[pad], right ? 2 : 0, (short)(x * short.MaxValue));
                SDL_JoystickSetVirtualAxis(_pads[pad], right ? 3 : 1, (short)(-y * short.MaxValue));
            });
            Frames(2);
        }

        /// <summary>
        /// Presses a pad's button for a few frames: 0 A, 1 B, 2 X, 3 Y.
        /// </summary>
        public void PadButton(int pad, int button)
        {
            Do(g => SDL_JoystickSetVirtualButton(_pads[pad], button, 1));
            Frames(2);
            Do(g => SDL_JoystickSetVirtualButton(_pads[pad], button, 0));
            Frames(2);
        }

        /// <summary>
        /// The colour of a pixel of the frame being drawn, in the 1440x900 virtual screen.
        /// </summary>
        public Color Pixel(int x, int y)
        {
            var pixel = new Color[1];
            Read(g => { g.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1); return 0; }, true);
            return pixel[0];
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static GameScreen ActiveScreen(Game2 game)
        {
            return Field<GameScreen>(game, "activeScreen");
        }

        public static GameScreen Screen(Game2 game, string name)
        {
            return Field<GameScreen>(game, name);
        }

        public bool IsActive(string screen)
        {
            return Read(g => ActiveScreen(g) == Screen(g, screen) && ActiveScreen(g).Visible);
        }

        public static Level Level(Game2 game)
        {
            return ((GameplayScreen)Screen(game, "gameplayScreen")).level;
        }

        /// <summary>
        /// From the start screen, through level select, into a match on the given level.
        /// </summary>
        public void StartMatch(int level)
        {
            Press("Return");
            Seconds(0.6);
            Press("Left");
            Press("Left");
            for (int i = 0; i < level; i++)
                Press("Right");
            Press("Return");
            Seconds(0.6);
        }

        public void Dispose()
        {
            if (!_exited)
                _actions.Enqueue(() => _game.Exit());
            if (!_ended.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("the game did not end");
        }

        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_NumJoysticks();
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    }
}
