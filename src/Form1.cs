/*
 * Runs a touch-driven shooting gallery on Windows CE, drawing with OpenGL ES through an EGL
 * surface bound to this form and moving bodies with the Farseer physics engine. The constructor
 * gets the EGL display, falling back to moving a software GL library into place and retrying. It
 * then creates the surface and context, sets GL state, loads textures and fills a glyph table, and
 * Form1_Load sets the screen scale, the physics world and further GL state. timer1 fires every 30
 * ms and invalidates the form. Each Paint steps the STATE machine in UpdateState, then steps
 * physics and drawnActors unless paused, then swaps and clears the buffers. Menu items are
 * delegates that switch pages or set _state, and the next frame acts on the new state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;
using System.Threading;
using OpenGLES;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery
{
    /// <summary>
    /// The form owns the frame loop and the whole game flow. Its state lives in these fields and in
    /// the static PhysiVals and Settings classes that it reads and writes.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Used only by Snapshot to copy the form's on-screen pixels from its device context into a
        /// bitmap.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint="BitBlt")]
        public extern static int BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, 
           IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);

        /// <summary>
        /// GDI raster operation passed to BitBlt so that source pixels are copied unchanged.
        /// </summary>
        const int SRCCOPY = 0xCC0020;


        // WIDTH and HEIGHT are 480*640 by default, but change depending on the screen resolution
        public static int WIDTH = 480;
        /// <summary>
        /// Form1_Load overwrites WIDTH and HEIGHT from the client width. A 240-pixel-wide client
        /// gives scale 2, so WIDTH becomes 240 and HEIGHT 320.
        /// </summary>
        public static int HEIGHT = 640;

        /// <summary>
        /// Ratio of the 480-wide logical layout to the real client width. It is set once in
        /// Form1_Load.
        /// </summary>
        private float scale;

        private Point CENTER;

        /// <summary>
        /// Actors that live outside the state machine. updateObjects updates every active one on
        /// each unpaused frame and drops an inactive one in the same pass. The list is public and
        /// static so other code can add to it, as the reset-scores item does with a FadeActor.
        /// </summary>
        public static List<Actor> drawnActors = new List<Actor>(); // A list of all the actors that are in the game world

        // Game is the only active game
        private GameClass _game;

        // Menu is the general game menu
        private Menu menu;

        // Actions to do with the Menu
        private enum MAINMENUSTATE
        {
            /// <summary>
            /// These values are used as page indexes into the menu that CreateMainMenu builds: 0
            /// main, 1 options, 2 sound, 3 graphics, 4 game options, 5 game selection, 6 time, 7
            /// other. Their order must match the AddPage order there, or GotoPage and SetPage will
            /// reach the wrong page.
            /// </summary>
            MainMenu, OptionsMenu, SoundOptionsMenu, GraphicsOptionsMenu, GameOptionsMenu,
            GameMenu, TimeMenu1, OtherMenu
        };
        private enum PAUSEMENUSTATE
        {
            /// <summary>
            /// Page indexes for CreatePauseMenu. OptionsMenu is 1 here and in MAINMENUSTATE, which
            /// is why the sound, graphics and game-options pages can share a "Back" that goes to
            /// page 1 in both menus.
            /// </summary>
            MainMenu, OptionsMenu, SoundOptionsMenu, GraphicsOptionsMenu, GameOptionsMenu
        };

        // States
        private MovingBackground bg;
        /// <summary>
        /// logo, intro, credits and highScores are each non-null only while their state runs.
        /// UpdateState calls RemoveFromGame on one and nulls it when it reports done.
        /// </summary>
        private Logo logo;
        private Intro intro;
        private Credits credits;
        private HighScores highScores;
        private enum STATE
        {
            /// <summary>
            /// Each Start* state does one frame of setup and then moves to its matching steady
            /// state. Because StartLogo is the first member, it is also the default value of a
            /// STATE field.
            /// </summary>
            StartLogo, Logo, StartIntro, Intro, StartMenu, Menu, StartGame, ContinueGame, Game, StartScore, Score, StartPause, Pause, StartCredits, Credits, StartHighScores, HighScores,
            StartTutorial, Tutorial
        };
        /// <summary>
        /// Starts as StartLogo, the enum default. UpdateState, menu item delegates and the input
        /// handlers change it, and the change is acted on when UpdateState next runs.
        /// </summary>
        private STATE _state;
        /// <summary>
        /// While true, Form1_Paint skips the physics step and updateObjects, so drawnActors, the
        /// FPS text included, stop updating.
        /// </summary>
        private bool paused;

        // Game states
        private enum GAMESTATE
        {
            Logs, Targets
        };

        /// <summary>
        /// Drives the two-stage fade of StartGame and Game. A first FadeActor runs until it goes
        /// inactive, then a second one replaces it, and _game.StartGame is called only after the
        /// second one finishes and _fade is cleared.
        /// </summary>
        private FadeActor _fade;

        /// <summary>
        /// Created on the first updateObjects call and afterwards only given new text.
        /// </summary>
        private TextActor fpsText;

        /// <summary>
        /// Holds the four corners of a rectangle in texture space, built from its left, top, right
        /// and bottom edges.
        /// </summary>
        public struct GlyphTexCoords
        {
            public Vector2f BottomLeft, TopLeft, BottomRight, TopRight;
            /// <summary>
            /// The left and right edges set X on the two corners of each side, and top and bottom
            /// set Y. For example, (0, 0, 0.5, 0.25) gives TopLeft (0, 0) and BottomRight (0.5,
            /// 0.25).
            /// </summary>
            public GlyphTexCoords(float left, float top, float right, float bottom)
            {
                // Every field is assigned before its members are set, because C# requires a
                // struct's fields to be definitely assigned before they are accessed in its
                // constructor.
                BottomLeft = new Vector2f();
                TopRight = new Vector2f();
                TopLeft = new Vector2f();
                BottomRight = new Vector2f();

                TopLeft.X = BottomLeft.X = left;
                TopLeft.Y = TopRight.Y = top;
                TopRight.X = BottomRight.X = right;
                BottomLeft.Y = BottomRight.Y = bottom;
            }
        };

        /// <summary>
        /// The Object parameter lets this method serve as a WaitCallback. It hands itself to
        /// Sound.PlaySound as that callback, and each time the callback fires, the MusicOn check
        /// decides whether the track is started again.
        /// </summary>
        private void PlayMusic(Object o)
        {
            if (Settings.MusicOn)
            {
                // The track path is built from the executable's folder, held in _applicationPath.
                Sound.PlaySound(Form1._applicationPath + "\\takemehigher2.mp3",
                                            new WaitCallback(PlayMusic));
            }
        }

        private void StopMusic()
        {
            Sound.StopSounds();
        }

        // coredll.dll
        [DllImport("coredll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        /// <summary>
        /// Runs after the constructor. If the constructor could not get a GL display, gxBroken is
        /// set and the app exits here before any physics or GL call uses the missing context.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            Sounds.InitSounds();

            // Check gxBroken bool
            if (gxBroken)
            {
                // The return keeps the rest of the setup from running while the exit is processed.
                Application.Exit();
                return;
            }

            // Check for music
            Sound.TestMusic();
            PlayMusic(null);

            // All layout is done in a 480x640 logical space. A client width of 480 gives scale 1,
            // and 240 gives scale 2.
            scale = 480f / this.ClientSize.Width;
            WIDTH = (int)(480 / scale);
            HEIGHT = (int)(640 / scale);
            CENTER = new Point(WIDTH / 2, HEIGHT / 2);

            // Physics
            PhysiVals.frameTime = this.timer1.Interval / 1000f;
            // The narrow-phase collider is a static setting, so it is chosen before the simulator
            // is created.
            PhysicsSimulator.NarrowPhaseCollider = NarrowPhaseCollider.SAT;
            // The gravity vector (0, 300) is given in the game's pixel units and converted to
            // simulator units through PhysiVals.toMeters.
            PhysiVals.World = new PhysicsSimulator(PhysiVals.toMeters(new Vector2(0.0f, 300.0f)));
            // One solver iteration and one contact per collision limit the physics work done in
            // each 30 ms step.
            PhysiVals.World.Iterations = 1;
            PhysicsSimulator.MaxContactsToDetect = 1;

            // The tutorial image covers the whole 480x640 logical screen, centred at (240, 320).
            // TexNum 2 selects the third stream that InitGL loads, tutorial.png.
            tutorial.setArtActor(new Vector2(480f/2, 640f/2), Actor.getImageShapeArray(0, 0, 480, 640), Actor.getTexArray(0, 0, 32, 32));
            tutorial.getCostume().TexNum = 2;

            // OpenGL
            gl.EnableClientState(0x8074);   // GL_VERTEX_ARRAY
            gl.Enable(gl.BLEND);
            gl.Enable(gl.LIGHTING);
            gl.Enable(gl.LIGHT0);
            gl.EnableClientState(gl.TEXTURE_COORD_ARRAY);
            gl.Enable(gl.TEXTURE_2D);
            gl.ActiveTexture(gl.GL_TEXTURE0);
            gl.ClientActiveTexture(gl.GL_TEXTURE0);

        }

        /// <summary>
        /// Runs once per timer1 tick, because the tick invalidates the form. The order is
        /// orientation check, background, state step, then physics and actors, then swap and clear.
        /// Clearing straight after the swap leaves the back buffer empty for the next frame's
        /// drawing.
        /// </summary>
        private void Form1_Paint(object sender, PaintEventArgs e)
        {

            // Form1_Resize sets the flag when the screen leaves Angle0. The check is retried on
            // every frame until CheckOrientation succeeds.
            if (orientationChanged)
            {
                if (CheckOrientation())
                {
                    orientationChanged = false;
                }
            }

            // bg is null until StartLogo creates it on the first frame.
            if (bg != null) { bg.Update(); }
            UpdateState();

            // paused is true only from StartPause until ContinueGame or StartMenu clears it.
            if (!paused)
            {
                // The step uses the fixed timer interval of 0.03 s rather than measured time, so a
                // slow frame slows the simulation instead of making a longer step.
                PhysiVals.World.Update(this.timer1.Interval / 1000f);
                updateObjects();
            }

            egl.SwapBuffers(myDisplay, mySurface);
            gl.Clear(0x4000 | 0x0100); // GL_COLOR_BUFFER_BIT | GL_DEPTH_BUFFER_BIT
        }

        /// <summary>
        /// Advances the game flow by one step per frame. States set by menu delegates, which run
        /// inside menu.Update, or by input handlers take effect on the following frame.
        /// </summary>
        private void UpdateState()
        {
            switch (_state)
            {
                case (STATE.StartLogo): // Starts the logo and sets the state to Logo
                     // The background is kept once created and reused if the logo sequence runs
                     // again.
                     if (bg == null) { bg = new MovingBackground(true, true); }
                     logo = new Logo();
                     _state = STATE.Logo;
                     break;

                case (STATE.Logo): // Waits until the logo is finished to go to the next state
                     if(logo != null) {
                        logo.Update();
                        // done can also be set early by a tap in Form1_MouseDown, which skips the
                        // logo.
                        if (logo.done) {
                            logo.RemoveFromGame();
                            logo = null;
                            _state = STATE.StartIntro;
                        }
                     }
                     break;

                case (STATE.StartIntro): // Starts the intro and sets the state to it, ignoring whether or not it should
                     intro = new Intro();
                     _state = STATE.Intro;
                     break;

                case (STATE.Intro): // Waits until the intro is done, then changes the state
                     if (intro != null)
                     {
                         intro.Update();
                         if (intro.done)
                         {
                             intro.RemoveFromGame();
                             intro = null;
                             _state = STATE.StartMenu;
                         }
                     }
                     break;

                case (STATE.StartMenu): // The one menu. Starts the menu, sets the state to it, and makes sure that paused is false
                     // The menu is rebuilt each time it is entered, so item labels and the unlock
                     // rows on the time page reflect the current Settings and scores.
                     menu = CreateMainMenu();
                     _state = STATE.Menu;
                     // The pause page's "Main Menu" item arrives here while paused is still true,
                     // so the flag is cleared here.
                     paused = false;
                     break;

                case (STATE.Menu): // The main menu. Updates the menu until the state is changed.
                     menu.Update();
                     break;

                // _game must already be set, by the game selection page or "Try Again", before
                // this state runs. On the first frame a fade is created. It is updated while
                // active, and once it goes inactive a second fade replaces it and the state
                // becomes Game.
                case (STATE.StartGame): // Starts the game
                     if (menu != null) { menu = null; }
                     
                     if (_fade == null)
                     {
                         _fade = new FadeActor(3, false);
                     }
                     else if(_fade.Active)
                     {
                         _fade.updateNow();
                     }
                     else
                     {
                         _fade = new FadeActor(3, true);
                         _fade.updateNow();
                         _state = STATE.Game;
                     }
                     break;

                // Collects garbage while play is still stopped, then resumes the game and returns
                // to the Game state.
                case (STATE.ContinueGame): // Restarts the game from paused mode
                     if (menu != null) { menu = null; }
                     paused = false;
                     GC.Collect();
                     _game.Unpause();
                     _state = STATE.Game;
                     break;

                case (STATE.Game): // The main game loop. The game class updates until it ends, then starts
                                   // the score screen.
                     // Do fade first, otherwise you lag at the start
                     if (_fade != null)
                     {
                         // The second fade from StartGame is updated until it finishes.
                         if (_fade.Active)
                         {
                             _fade.updateNow();
                         }
                         else
                         {
                             // On the frame the fade ends, _fade is cleared and _game.StartGame
                             // runs, so it is called once per start. Later frames take the else
                             // branch.
                             _fade = null;
                             GC.Collect();
                             _game.StartGame();
                         }
                     }
                     else
                     {
                         _game.Update();
                         // SetHighScore runs before StartScore, which reads _game.HighScores and
                         // GetScore to build the score page.
                         if (_game.Done)
                         {
                             _game.SetHighScore();
                             _state = STATE.StartScore;
                         }
                     }
                     break;

                // Entered from Form1_KeyDown while a game is running.
                case (STATE.StartPause): // Starts the pause menu, sets the state, and pauses game
                     menu = CreatePauseMenu();
                     _state = STATE.Pause;
                     // Both the game and the physics step stop: _game.Pause pauses the game, and
                     // paused makes Form1_Paint skip physics.
                     _game.Pause();
                     paused = true;
                     break;

                case (STATE.Pause): // The pause menu
                     menu.Update();
                     break;

                case (STATE.StartScore): // Starts the score menu, closes the game and sets the state
                     // The scores are read before _game.Close is called.
                     menu = CreateHighScoreMenu(_game.HighScores, _game.GetScore());
                     _game.Close();
                     _state = STATE.Score;
                     break;

                case (STATE.Score): // The game score menu
                     menu.Update();
                     break;

                case (STATE.StartCredits): // Starts the game credits
                     credits = new Credits();
                     _state = STATE.Credits;
                     break;

                case (STATE.Credits): // Updates the game credits until it is finished
                     credits.Update();
                     if (credits.done)
                     {
                         credits.RemoveFromGame();
                         credits = null;
                         // Credits is opened from the main menu's Other page, so a menu normally
                         // still exists to return to. Without one, the main menu is rebuilt.
                         if (menu != null) { _state = STATE.Menu; }
                         else { _state = STATE.StartMenu; }
                     }
                     break;

                case (STATE.StartHighScores): // Starts the high score display
                     highScores = new HighScores();
                     _state = STATE.HighScores;
                     break;

                case (STATE.HighScores): // Updates the presentation of the high scores
                     // Snapshot saves the current screen, and FinishSnapshot receives its path, or
                     // null if both saves failed. updateObjects leaves out the FPS text while a
                     // snapshot is pending.
                     if (highScores.TakeSnapshot)
                     {
                         string newLoc = Snapshot();
                         highScores.FinishSnapshot(newLoc);
                     }
                     highScores.Update();
                     if (highScores.done)
                     {
                         highScores.RemoveFromGame();
                         highScores = null;
                         if (menu != null) { _state = STATE.Menu; }
                         else { _state = STATE.StartMenu; }
                     }
                    break;

                // No setup is needed here, because Form1_Load already built the tutorial image.
                case (STATE.StartTutorial):
                    _state = STATE.Tutorial;
                    break;

                case (STATE.Tutorial):
                    // The tutorial is updated every frame until a tap in Form1_MouseDown returns
                    // to Menu.
                    tutorial.updateNow();
                    break;
            }
        }

        /// <summary>
        /// Converts a logical screen point to simulator units and asks the world which geometry
        /// lies there. Only a geometry whose Tag is a LogActor is acted on, by splitting it.
        /// </summary>
        public void gameClick(int x, int y) {
            Geom g = PhysiVals.World.Collide(PhysiVals.toMeters(x), PhysiVals.toMeters(y)); 
            if(g != null && g.Tag is LogActor) {
                LogActor a = (LogActor)g.Tag;
                a.Split();
            }
        }

        /// <summary>
        /// Builds a perspective frustum from a vertical field of view. fovy * 3.1415963 / 360
        /// halves the angle and converts degrees to radians. With fovy 90, zNear 1 and aspect 0.75,
        /// ymax is about 1 and xmax about 0.75.
        /// </summary>
        private void gluPerspective(float fovy, float aspect, float zNear, float zFar)
        {
            float xmin, xmax, ymin, ymax;

            ymax = zNear * (float)Math.Tan(fovy * 3.1415963f / 360.0);
            ymin = -ymax;
            xmin = ymin * aspect;
            xmax = ymax * aspect;

            gl.Frustumf(xmin, xmax, ymin, ymax, zNear, zFar);
        }

        /// <summary>
        /// Resets the view and the matrix, then updates each active drawn actor and refreshes the
        /// FPS counter.
        /// </summary>
        private void updateObjects()
        {
            PhysiVals.setDefaultView(this.ClientRectangle);
            PhysiVals.loadIdentity();

            // Updates all the moving objects that aren't in the state machine
            for (int i = 0; i < drawnActors.Count; i++)
            {
                if (drawnActors[i].Active)
                {
                    drawnActors[i].updateNow();
                }
                else
                {
                    // i-- makes the loop visit the actor that shifted into slot i. For example,
                    // with [A, B, C] and A inactive, A is removed and B, now at index 0, is
                    // updated next instead of being skipped.
                    drawnActors.RemoveAt(i);
                    i--;
                }
            }

            // lastfps holds the tick count of the last full second, as stored by fpsTimer_Tick.
            string fpsTextString = lastfps.ToString();

            if (fpsText == null)
            {
                // Anchored at (480, 640), the bottom-right corner of the logical screen, with
                // right and bottom justification so the text grows leftward and upward.
                fpsText = new TextActor(new Vector2(480, 640), fpsTextString, 0.5f, TextActor.HJustified.Right, TextActor.VJustified.Bottom);
            }
            else
            {
                fpsText.SetText(fpsTextString);
            }

            if (Settings.FPSEnabled)
            {
                // The text is updated, and so drawn, only when the setting is on and no high-score
                // snapshot is pending.
                if (highScores == null || !highScores.TakeSnapshot) { fpsText.updateNow(); }
            }
        }

        // Menu class functions

        // CreateMainPage()
            // returns a Page with a costume and a list of items that starts the main menu
        private Page CreateMainPage()
        {
            // The main and option pages share this costume and these Page arguments. The selection
            // and time pages use a smaller frame.
            Page mainPage = new Page(new Costume(new Frame(Actor.getImageShapeArray(0, 0, 460.8f, 230.4f),
                                                            Actor.getTexArray(16, 4, 16, 8))),
                                                        2, 230.4f); // Costume

            mainPage.AddItem(new Item("New Game", Item.Icons.Play, new Item.actionDelegate(delegate(Item i)
            {
                // Index 5 is the game selection page, as set by the AddPage order in
                // CreateMainMenu.
                menu.GotoPage((int)MAINMENUSTATE.GameMenu);

            })));

            mainPage.AddItem(new Item("Options", Item.Icons.Options, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage((int)MAINMENUSTATE.OptionsMenu);

            })));

            mainPage.AddItem(new Item("Other", Item.Icons.Exclamation, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage((int)MAINMENUSTATE.OtherMenu);

            })));

            mainPage.AddItem(new Item("Quit", Item.Icons.Exit, new Item.actionDelegate(delegate(Item i)
            {
                // Music is stopped before exit only if it is enabled.
                if (Settings.MusicOn)
                {
                    StopMusic();
                }
                Application.Exit();

            })));

            return mainPage;
        }

        // CreateGameSelectionPage()
            // returns a Page with the demo game and pro game
        private Page CreateGameSelectionPage()
        {
            Page gamePage = new Page(new Costume(new Frame(Actor.getImageShapeArray(0, 0, 332.8f, 166.4f),
                                                            Actor.getTexArray(16, 12, 16, 8))),
                                                        1, 166.4f); // Costume

            gamePage.AddItem(new Item("Target Shootin' Lite", Item.Icons.Play, new Item.actionDelegate(delegate(Item i)
            {
                // The game object is created here, before the time page's items call SetTimer on
                // it.
                _game = new TargetsDemoGame();
                menu.GotoPage((int)MAINMENUSTATE.TimeMenu1);
            })));

            // These Lock rows do nothing when clicked and only show text.
            gamePage.AddItem(new Item("Want more? Support us", Item.Icons.Lock, new Item.actionDelegate(delegate(Item i)
            {
                return;
            })));

            gamePage.AddItem(new Item("and get the full game at", Item.Icons.Lock, new Item.actionDelegate(delegate(Item i)
            {
                return;
            })));

            gamePage.AddItem(new Item("   www.game-studio.example", Item.Icons.Lock, new Item.actionDelegate(delegate(Item i)
            {
                return;
            })));

            gamePage.AddItem(new Item("Back", Item.Icons.Back, new Item.actionDelegate(delegate(Item i)
            {
                // Page 0 is the main page.
                menu.GotoPage(0);
            })));

            return gamePage;
        }

        // CreateTimePage()
            // returns a Page with the timers for game 1
        private Page CreateTimePage(int gameNum, bool showTutorial)
        {
            // Only game number 1 is supported, and any other number throws. The two arrays hold
            // the best score of the 30-second and 60-second tables, and the score each table needs
            // to unlock the next length.
            int[] scores = new int[2];
            int[] times = new int[2];

            if(gameNum == 1)
            {
                // Entry 0 of each table is the value shown as "#1" on the score page.
                scores[0] = Settings.TargetsHS30[0];
                scores[1] = Settings.TargetsHS60[0];

                // The thresholds are multiplied by Settings.Difficulty. At difficulty 2, "1
                // Minute" unlocks when the best 30-second score exceeds 1200 and "3 Minutes" when
                // the best 60-second score exceeds 2000. The test is strictly greater, so exactly
                // 1200 stays locked.
                times[0] = 600;
                times[1] = 1000;
            }
            else
            {
                throw new Exception("GameSelectionPage game #" + gameNum + " not found!");
            }
            
            Page timePage = new Page(new Costume(new Frame(Actor.getImageShapeArray(0, 0, 332.8f, 166.4f),
                                                            Actor.getTexArray(16, 12, 16, 8))), 1, 166.4f); // Costume

            timePage.AddItem(new Item("30 Seconds", Item.Icons.Play, new Item.actionDelegate(delegate(Item i)
            {
                // Sets the length on the _game made by the selection page or by "Try Again", then
                // starts the fade sequence.
                _game.SetTimer(30);
                _state = STATE.StartGame;
            })));

            if (scores[0] > times[0] * Settings.Difficulty)
            {
                timePage.AddItem(new Item("1 Minute", Item.Icons.Play, new Item.actionDelegate(delegate(Item i)
                {
                    _game.SetTimer(60);
                    _state = STATE.StartGame;
                })));
            }
            else
            {
                timePage.AddItem(new Item("Get " + (times[0]*Settings.Difficulty) + " on 30sec Game", Item.Icons.Lock, new Item.actionDelegate(delegate(Item i)
                {
                    return;
                })));
            }

            if (scores[1] > times[1] * Settings.Difficulty)
            {
                timePage.AddItem(new Item("3 Minutes", Item.Icons.Play, new Item.actionDelegate(delegate(Item i)
                {
                    _game.SetTimer(180);
                    _state = STATE.StartGame;
                })));
            }
            else
            {
                timePage.AddItem(new Item("Get " + (times[1] * Settings.Difficulty) + " on 1min Game", Item.Icons.Lock, new Item.actionDelegate(delegate(Item i)
                {
                    return;
                })));
            }

            // Every call in this file passes true, so the "How To Play..." row is always shown.
            if (showTutorial)
            {
                timePage.AddItem(new Item("How To Play...", Item.Icons.Exclamation, new Item.actionDelegate(delegate(Item i)
                {
                    _state = STATE.StartTutorial;
                })));
            }

            timePage.AddItem(new Item("Back", Item.Icons.Back, new Item.actionDelegate(delegate(Item i)
            {
                // "Back" returns to page 5, the game selection page.
                menu.GotoPage((int)MAINMENUSTATE.GameMenu);
            })));

            return timePage;
        }

        // CreateSoundPage()
            // returns a Page with the sound/music options
        private Page CreateSoundPage()
        {
            Page soundPage = new Page(new Costume(new Frame(Actor.getImageShapeArray(0, 0, 460.8f, 230.4f),
                                                            Actor.getTexArray(16, 4, 16, 8))),
                                                            2, 230.4f); // Costume

            // Each toggle starts from the current setting and, on click, flips the setting and
            // rewrites its own Item text through the Item argument.
            soundPage.AddItem(new Item(Settings.SoundOn ? "Sound: On" : "Sound: Off", Item.Icons.Sound, new Item.actionDelegate(delegate(Item i)
            {
                if (Settings.SoundOn)
                {
                    Settings.SoundOn = false;
                    i.Text = "Sound: Off";
                }
                else
                {
                    Settings.SoundOn = true;
                    i.Text = "Sound: On";
                }
            })));

            soundPage.AddItem(new Item(Settings.MusicOn ? "Music: On" : "Music: Off", Item.Icons.Music, new Item.actionDelegate(delegate(Item i)
            {
                if (Settings.MusicOn)
                {
                    Settings.MusicOn = false;
                    i.Text = "Music: Off";
                    // A music change takes effect at once, stopping or starting playback, not only
                    // on the next start.
                    StopMusic();
                }
                else
                {
                    Settings.MusicOn = true;
                    i.Text = "Music: On";
                    PlayMusic(null);
                }
            })));

            soundPage.AddItem(new Item("Back", Item.Icons.Back, new Item.actionDelegate(delegate(Item i)
            {
                // Page 1 is the options page in both the main menu and the pause menu.
                menu.GotoPage(1);
            })));

            return soundPage;
        }

        // CreateGraphicsPage()
            // returns a Page with the graphics options
        private Page CreateGraphicsPage()
        {
            Page graphicsPage = new Page(new Costume(new Frame(
                                                        Actor.getImageShapeArray(0, 0, 460.8f, 230.4f),
                                                            Actor.getTexArray(16, 4, 16, 8))),
                                                            2, 230.4f); // Costume

            // These items only flip Settings flags, which other code reads. updateObjects, for
            // example, reads FPSEnabled.
            graphicsPage.AddItem(new Item(Settings.BGEnabled ? "Background: On" : "Background: Off", Item.Icons.Cloud, new Item.actionDelegate(delegate(Item i)
            {
                if (Settings.BGEnabled)
                {
                    Settings.BGEnabled = false;
                    i.Text = "Background: Off";
                }
                else
                {
                    Settings.BGEnabled = true;
                    i.Text = "Background: On";
                }
            })));

            graphicsPage.AddItem(new Item(Settings.ParticlesEnabled ? "Explosions: On" : "Explosions: Off", Item.Icons.Explosion, new Item.actionDelegate(delegate(Item i)
            {
                if (Settings.ParticlesEnabled)
                {
                    Settings.ParticlesEnabled = false;
                    i.Text = "Explosions: Off";
                }
                else
                {
                    Settings.ParticlesEnabled = true;
                    i.Text = "Explosions: On";
                }
            })));

            graphicsPage.AddItem(new Item(Settings.FPSEnabled ? "FPS Display: On" : "FPS Display: Off", Item.Icons.Monitor, new Item.actionDelegate(delegate(Item i)
            {
                if (Settings.FPSEnabled)
                {
                    Settings.FPSEnabled = false;
                    i.Text = "FPS Display: Off";
                }
                else
                {
                    Settings.FPSEnabled = true;
                    i.Text = "FPS Display: On";
                }
            })));

            graphicsPage.AddItem(new Item("Back", Item.Icons.Back, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage(1);
            })));

            return graphicsPage;
        }

        // CreateOtherMenuPage()
            // returns a Page with the other options
        private Page CreateOtherMenuPage()
        {
            Page otherPage = new Page(new Costume(new Frame(
                                                        Actor.getImageShapeArray(0, 0, 460.8f, 230.4f),
                                                            Actor.getTexArray(16, 4, 16, 8))),
                                                            2, 230.4f); // Costume

            // The menu is left in place, so the Credits and HighScores states return to it when
            // they finish.
            otherPage.AddItem(new Item("Credits", Item.Icons.Exclamation, new Item.actionDelegate(delegate(Item i)
            {
                _state = STATE.StartCredits;
            })));

            otherPage.AddItem(new Item("High Scores", Item.Icons.Joystick, new Item.actionDelegate(delegate(Item i)
            {
                this._state = STATE.StartHighScores;
            })));

            otherPage.AddItem(new Item("Back", Item.Icons.Back, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage(0);
            })));

            return otherPage;
        }

        // CreateGameOptionsPage()
        private Page CreateGameOptionsPage()
        {
            // Used by the pause menu, which has no selection or time pages at indexes 5 and 6.
            // With false, the difficulty item does not try to rebuild them.
            return CreateGameOptionsPage(false);
        }

        // CreateGameOptionsPage()
            // returns a Page with the game options
        private Page CreateGameOptionsPage(bool redoTimes)
        {
            Page gameOptionsPage = new Page(new Costume(new Frame(
                                                        Actor.getImageShapeArray(0, 0, 460.8f, 230.4f),
                                                            Actor.getTexArray(16, 4, 16, 8))),
                                                            2, 230.4f); // Costume

            // Difficulties 1 and 2 label as Easy and Medium, and any other value labels as Hard.
            gameOptionsPage.AddItem(new Item(Settings.Difficulty == 1 ? "Difficulty: Easy" : Settings.Difficulty == 2 ? "Difficulty: Medium" : "Difficulty: Hard",
                                                Item.Icons.Joystick, new Item.actionDelegate(delegate(Item i)
            {
                // Clicking cycles the difficulty 1 → 2 → 3 → 1 and throws on any other value.
                if (Settings.Difficulty == 1)
                {
                    Settings.Difficulty = 2;
                    i.Text = "Difficulty: Medium";
                }
                else if (Settings.Difficulty == 2)
                {
                    Settings.Difficulty = 3;
                    i.Text = "Difficulty: Hard";
                }
                else if (Settings.Difficulty == 3)
                {
                    Settings.Difficulty = 1;
                    i.Text = "Difficulty: Easy";
                }
                else
                {
                    throw new Exception("Difficulty Setting not found");
                }
                
                // In the main menu, the selection and time pages are replaced so the unlock
                // thresholds use the new difficulty.
                if (redoTimes)
                {
                    menu.SetPage((int)MAINMENUSTATE.GameMenu, CreateGameSelectionPage());
                    menu.SetPage((int)MAINMENUSTATE.TimeMenu1, CreateTimePage(1, true));
                }
            })));

            // Clears stored scores and, in the main menu, rebuilds the time page so its locks
            // reflect the empty tables. A FadeActor added to drawnActors runs on its own.
            gameOptionsPage.AddItem(new Item("Reset All Scores!", Item.Icons.Exclamation, new Item.actionDelegate(delegate(Item i)
            {
                Settings.ResetScores();
                if (redoTimes)
                    menu.SetPage((int)MAINMENUSTATE.TimeMenu1, CreateTimePage(1, true));
                drawnActors.Add(new FadeActor(5, false));
            })));

            gameOptionsPage.AddItem(new Item("Back", Item.Icons.Back, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage(1);
            })));

            return gameOptionsPage;
        }

        private Page CreateOptionsPage()
        {
            // The options page links to the three settings pages and back to page 0.
            Page optionsPage = new Page(new Costume(new Frame(
                                                        Actor.getImageShapeArray(0, 0, 460.8f, 230.4f), 
                                                        Actor.getTexArray(16, 4, 16, 8))),
                                                        2, 230.4f); // Costume

            optionsPage.AddItem(new Item("Audio", Item.Icons.Sound, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage((int)MAINMENUSTATE.SoundOptionsMenu);

            })));

            optionsPage.AddItem(new Item("Graphics", Item.Icons.Monitor, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage((int)MAINMENUSTATE.GraphicsOptionsMenu);

            })));

            optionsPage.AddItem(new Item("Game Options", Item.Icons.Options, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage((int)MAINMENUSTATE.GameOptionsMenu);

            })));

            optionsPage.AddItem(new Item("Back", Item.Icons.Back, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage(0);

            })));

            return optionsPage;
        }

        // Pause Menu Functions
        private Page CreatePauseMainPage()
        {
            // The pause menu's first page sits at the same index 0 as the main page, but resumes
            // or leaves the running game.
            Page mainPage = new Page(new Costume(new Frame(Actor.getImageShapeArray(0, 0, 460.8f, 230.4f),
                                                        Actor.getTexArray(16, 4, 16, 8))),
                                                    2, 230.4f); // Costume

            mainPage.AddItem(new Item("Resume", Item.Icons.Play, new Item.actionDelegate(delegate(Item i)
            {
                // ContinueGame unpauses the game and clears the paused flag.
                _state = STATE.ContinueGame;

            })));

            mainPage.AddItem(new Item("Options", Item.Icons.Options, new Item.actionDelegate(delegate(Item i)
            {
                menu.GotoPage((int)PAUSEMENUSTATE.OptionsMenu);

            })));

            mainPage.AddItem(new Item("Main Menu", Item.Icons.Back, new Item.actionDelegate(delegate(Item i)
            {
                // The game is closed here, and StartMenu then rebuilds the main menu and clears
                // paused.
                _game.Close();
                _state = STATE.StartMenu;

            })));

            mainPage.AddItem(new Item("Quit", Item.Icons.Exit, new Item.actionDelegate(delegate(Item i)
            {
                if (Settings.MusicOn)
                {
                    StopMusic();
                }
                Application.Exit();

            })));

            return mainPage;
        }

        /// <summary>
        /// Disposes the designer container, if one exists, and then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// timer1 runs at 30 ms and drives every frame. fpsTimer fires each second to sample the
        /// frame count, and sensorTimer is never enabled. The designer size of 240x320 is replaced
        /// because the window is maximized, so Form1_Load sees the real client size. Deactivate is
        /// wired to exit the app.
        /// </summary>
        private void InitializeComponent()
        {
            this.timer1 = new System.Windows.Forms.Timer();
            this.sensorTimer = new System.Windows.Forms.Timer();
            this.fpsTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 30;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // sensorTimer
            // 
            this.sensorTimer.Tick += new System.EventHandler(this.sensorTimer_Tick);
            // 
            // fpsTimer
            // 
            this.fpsTimer.Enabled = true;
            this.fpsTimer.Interval = 1000;
            this.fpsTimer.Tick += new System.EventHandler(this.fpsTimer_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.Form1_Deactivate);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            this.Click += new System.EventHandler(this.Form1_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.ResumeLayout(false);

        }

        private IContainer components;
        /// <summary>
        /// Frame timer, whose Interval is also the physics step length.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer sensorTimer;
        private System.Windows.Forms.Timer fpsTimer;
        /// <summary>
        /// EGL display, surface and context. They are created in the constructor and must be
        /// current before any gl call.
        /// </summary>
        private EGLDisplay myDisplay;
        private EGLSurface mySurface;
        private EGLContext myContext;
        /// <summary>
        /// Folder of the running executable, used to build the music path.
        /// </summary>
        private static string _applicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Set when no GL display could be obtained. Form1_Load checks it and exits.
        /// </summary>
        private bool gxBroken = false;

        /// <summary>
        /// Creates the tutorial actor and the components first, then sets up EGL. If the display
        /// cannot be obtained, the constructor returns early with gxBroken set and leaves all GL
        /// setup undone.
        /// </summary>
        public Form1()
        {
            this.tutorial = new ArtActor();
            this.rand = new Random();
            InitializeComponent();

            bool restartApp = false;
            #region Error Handling
            try
            {
                myDisplay = egl.GetDisplay(new EGLNativeDisplayType(this));
            }
            catch (Exception)
            {
                // If GetDisplay throws, the app looks for a bundled "gxDll" file. If it is
                // present, it is moved over libGLES_CM.dll and the display is requested once more.
                string dllSrc = PhysiVals.appPath + "\\gxDll";
                string dllDest = PhysiVals.appPath + "\\libGLES_CM.dll";

                if (!File.Exists(dllSrc))
                {
                    MessageBox.Show("Hardware acceleration not supported\r\n" +
                                    "and software acceleration DLL not found.\r\n" +
                                    "Please reinstall application.");
                    gxBroken = true;
                }
                else
                {
                    if (File.Exists(dllDest))
                    {
                        // File.Move throws when the destination exists, so any old copy is deleted
                        // first.
                        File.Delete(dllDest);
                    }
                    File.Move(dllSrc, PhysiVals.appPath + "\\libGLES_CM.dll");
                    restartApp = true;
                }
            }

            if (restartApp)
            {
                try
                {
                    myDisplay = egl.GetDisplay(new EGLNativeDisplayType(this));
                }
                catch (Exception)
                {
                    MessageBox.Show("Unable to start software graphics. Please restart phone and try again. If this does not work, " +
                                    "please email support@game-studio.example for assistance.");
                    gxBroken = true;
                }
            }

            // On failure, GL initialization, InitGL and the glyph table are all skipped.
            if (gxBroken)
            {
                return;
            }
            #endregion

            int majorVersion = 0;
            int minorVersion = 0;
            egl.Initialize(myDisplay, ref majorVersion, ref minorVersion);

            // The attribute list is made of key/value pairs ended by EGL_NONE. Up to 10 matching
            // configs are accepted, and the first one is used.
            EGLConfig[] configs = new EGLConfig[10];
            int[] attr = new int[] {
				0x3024, 5,      // EGL_RED_SIZE
				0x3023, 6,      // EGL_GREEN_SIZE
				0x3022, 5,      // EGL_BLUE_SIZE
				0x3025, 16,     // EGL_DEPTH_SIZE
				0x3033, 4,      // EGL_SURFACE_TYPE, EGL_WINDOW_BIT
				0x3026, -1,     // EGL_STENCIL_SIZE
				0x3038,         // EGL_NONE
				0x3038 };       // EGL_NONE
            int numConfigs = 0;
            // Construction fails if the call reports failure or no config matches.
            if ((!egl.ChooseConfig(myDisplay, attr, configs, configs.Length, ref numConfigs)) || (numConfigs < 1))
            {
                throw new InvalidOperationException("Unable to choose config.");
            }

            EGLConfig config = configs[0];
            mySurface = egl.CreateWindowSurface(myDisplay, config, this.Handle, null);
            myContext = egl.CreateContext(myDisplay, config, EGLContext.None, null);

            // The context must be current before ClearColor, InitGL and the texture loads below.
            if (!egl.MakeCurrent(myDisplay, mySurface, mySurface, myContext))
            {
                throw new InvalidOperationException("Unable to make current.");
            }

            // Each 0-255 channel is divided by 255 to give GL's 0-1 range. For example, 135
            // becomes about 0.53.
            gl.ClearColor(32f/255, 74f/255, 135f/255, 0.0f);
            InitGL();

            // A fixed glyph table stored in PhysiVals. Its entries are read by position, so their
            // order must be kept.
            PhysiVals.chars = new CharSprite[]
            {
                new CharSprite(20,  1,  0,  1.0f,   0.0f),
                new CharSprite(9,   45, 0,  27.0f,  47.0f),
                new CharSprite(20,  19, -26,40.0f,  21.0f),
                new CharSprite(47,  44, -1, 61.0f,  46.0f),
                new CharSprite(33,  57, 9,  110.0f, 56.0f),
                new CharSprite(42,  46, 0,  148.0f, 47.0f),
                new CharSprite(35,  45, 1,  191.0f, 48.0f),
                new CharSprite(8,   18, -26,234.0f, 21.0f),
                new CharSprite(19,  55, 10, 251.0f, 57.0f),
                new CharSprite(19,  55, 10, 271.0f, 57.0f),
                new CharSprite(27,  23, -22,290.0f, 25.0f),
                new CharSprite(26,  23, -7, 323.0f, 40.0f),
                new CharSprite(10,  14, 7,  358.0f, 55.0f),
                new CharSprite(22,  8,  -12,381.0f, 35.0f),
                new CharSprite(10,  8,  2,  416.0f, 49.0f),
                new CharSprite(26,  47, 1,  434.0f, 48.0f),
                new CharSprite(33,  44, 0,  461.0f, 47.0f),

                new CharSprite(19,  43, -1, 8,      101),
                new CharSprite(28,  42, -1, 38,     101),
                new CharSprite(27,  43, 0,  71,     102),
                new CharSprite(34,  44, -1, 101,    102),
                new CharSprite(30,  43, 0,  137,    102),
                new CharSprite(30,  45, 1,  170,    103),
                new CharSprite(33,  44, 1,  202,    103),
                new CharSprite(29,  43, 0,  237,    102),
                new CharSprite(31,  44, 1,  269,    103),
                new CharSprite(9,   28, -4, 309,    98),
                new CharSprite(13,  36, 4,  329,    106),
                new CharSprite(19,  24, -6, 355,    96),
                new CharSprite(23,  20, -9, 387,    93),
                new CharSprite(21,  26, -6, 423,    96),
                new CharSprite(27,  44, 1,  451,    103),
                new CharSprite(47,  49, 3,  3,      160),
                new CharSprite(35,  42, 0,  55,     157),
                new CharSprite(29,  44, 0,  96,     157),
                new CharSprite(32,  43, 0,  128,    157),
                new CharSprite(34,  45, 1,  164,    158),

                new CharSprite(30,  46, 1,  203,    158),
                new CharSprite(30,  46, 2,  236,    159),
                new CharSprite(37,  45, 1,  268,    158),
                new CharSprite(38,  45, 1,  307,    158),
                new CharSprite(29,  42, 0,  347,    157),
                new CharSprite(35,  45, 2,  377,    159),
                new CharSprite(30,  45, 2,  415,    159),
                new CharSprite(29,  44, 1,  447,    158),
                new CharSprite(46,  44, 1,  3,      213),
                new CharSprite(40,  45, 1,  52,     213),
                new CharSprite(43,  43, 0,  95,     212),
                new CharSprite(27,  43, -1, 139,    211),
                new CharSprite(48,  54, 11, 167,    223),
                new CharSprite(32,  43, 0,  217,    212),

                new CharSprite(36,  42, 1,  250,    213),
                new CharSprite(39,  42, -1, 287,    211),
                new CharSprite(36,  44, 1,  327,    213),
                new CharSprite(34,  44, 1,  367,    213),
                new CharSprite(55,  44, 1,  400,    213),
                new CharSprite(38,  44, 1,  459,    213),
                new CharSprite(35,  44, 1,  1,      268),
                new CharSprite(38,  43, 1,  36,     268),

                new CharSprite(17,  53, 10, 77,     277),
                new CharSprite(25,  46, 3,  98,     270),
                new CharSprite(17,  53, 10, 126,    277),
                new CharSprite(25,  15, -35,149,    236),
                new CharSprite(39,  5,  3,  176,    275),
                new CharSprite(14,  13, -33,219,    234),
                new CharSprite(28,  31, 1,  242,    268),
                new CharSprite(29,  44, 0,  273,    267),
                new CharSprite(26,  31, 1,  304,    268),
                new CharSprite(29,  44, 0,  333,    267),
                new CharSprite(27,  30, 0,  365,    267),
                new CharSprite(26,  48, 3,  395,    270),
                new CharSprite(28,  43, 14, 422,    281),
                new CharSprite(28,  46, 1,  453,    268),
                new CharSprite(10,  42, 0,  486,    267),
                new CharSprite(20,  57, 15, 0,      337),
                new CharSprite(27,  45, 0,  26,     322),
                new CharSprite(8,   45, 0,  56,     322),
                new CharSprite(40,  33, 2,  70,     324),
                new CharSprite(26,  32, 1,  112,    323),
                new CharSprite(26,  31, 1,  140,    323),
                new CharSprite(27,  46, 15, 169,    337),
                new CharSprite(26,  44, 14, 197,    336),

                new CharSprite(24,  31, 1,  227,    323),
                new CharSprite(24,  31, 1,  252,    323),
                new CharSprite(25,  40, 1,  276,    323),
                new CharSprite(25,  31, 1,  305,    323),
                new CharSprite(27,  30, 0,  332,    322),
                new CharSprite(37,  31, 1,  359,    323),
                new CharSprite(32,  31, 0,  396,    322),
                new CharSprite(30,  45, 15, 428,    337),
                new CharSprite(27,  31, 1,  459,    323),
                new CharSprite(22,  54, 9,  0,      394),
                new CharSprite(8,   57, 9,  29,     394),
                new CharSprite(22,  54, 9,  43,     394),
                new CharSprite(30,  14, -13,66,     372)
            };
        }
        private ArtActor tutorial;
        private Random rand;

        /// <summary>
        /// Sets the depth, blending and perspective state, sets the default view, and loads the
        /// three embedded textures as one MultiTexture. Their order fixes texture numbers 0 (Tex),
        /// 1 (font) and 2 (tutorial), and the tutorial costume's TexNum 2 relies on that order.
        /// </summary>
        private void InitGL()
        {
            gl.ShadeModel(0x1D01); // GL_SMOOTH

            //depth buffer setup
            gl.Enable(0x0B71); // GL_DEPTH_TEST

            //blending setup
            gl.BlendFunc(0x0302, 0x0303); // GL_SRC_ALPHA, GL_ONE_MINUS_SRC_ALPHA

            //select the type of depth test to perfrom
            gl.DepthFunc(0x0203); // GL_LEQUAL

            //what do we want from our perpective calculations
            gl.Hint(0x0C50, 0x1102); // GL_PERSPECTIVE_CORRECTION_HINT, GL_NICEST

            // Clears depth buffer correctly
            gl.ClearDepthf(1.0f);

            // Set up the view
            PhysiVals.setDefaultView(this.ClientRectangle);

            // loading the textures
            PhysiVals.MyTexture = MultiTexture.LoadStream(new Stream[] { Assembly.GetExecutingAssembly().GetManifestResourceStream("ShootinGallery.IMG.Tex.png"),
                                                                             Assembly.GetExecutingAssembly().GetManifestResourceStream("ShootinGallery.IMG.font.png"),
                                                                             Assembly.GetExecutingAssembly().GetManifestResourceStream("ShootinGallery.IMG.tutorial.png")});
            // Texture 0 starts as the active texture.
            PhysiVals.MyTexture.CurrentTex = 0;
        }

        /// <summary>
        /// Counts ticks, not finished paints, into fps, then invalidates the form so Paint draws
        /// the next frame.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            fps++;
            Invalidate();
        }

        private void sensorTimer_Tick(object sender, EventArgs e)
        {
        }

        private void Form1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each second, the tick count is stored for display and reset. With a 30 ms interval it
        /// can reach about 33.
        /// </summary>
        private void fpsTimer_Tick(object sender, EventArgs e)
        {
            lastfps = fps;
            fps = 0;
        }

        // Setting up MouseEvents

        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            // Converts the touch point into the 480x640 logical space, here kept as floats for the
            // high-score screen. With a 240-wide client, x = e.X * 2.
            float x = e.X / (this.ClientSize.Width / 480.0f);
            float y = e.Y / (this.ClientSize.Height / 640.0f);

            if (_state == STATE.Menu || _state == STATE.Pause || _state == STATE.Score)    // Menu State
            {
                if (menu != null)
                {
                    // The menu, score and game branches use the same mapping, truncated to whole
                    // logical pixels.
                    menu.Click(
                    new Vector2((int)((e.X * 480f) / (this.ClientSize.Width)),
                                           (int)((e.Y * 640f) / (this.ClientSize.Height))));
                }
            }
            else if (_state == STATE.Game)
            {
                if (_game != null)
                {
                    _game.Click((int)((e.X * 480f) / (this.ClientSize.Width)), (int)((e.Y * 640f) / (this.ClientSize.Height)));
                }
            }
            else if (_state == STATE.Logo)
            {
                if (logo != null)
                {
                    logo.done = true;
                }
            }
            else if (_state == STATE.Intro)
            {
                if (intro != null)
                {
                    intro.done = true;
                }
            }
            else if (_state == STATE.Credits)
            {
                if (credits != null)
                {
                    credits.Finish();
                }
            }
            else if (_state == STATE.Tutorial)
            {
                // A tap ends the tutorial and returns to Menu, using the menu that was active when
                // the tutorial started.
                _state = STATE.Menu;
            }
            else if (_state == STATE.HighScores)
            {
                if (highScores != null)
                {
                    highScores.Click(x, y);
                }
            }
        }

        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void Form1_MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Any key pressed during play pauses the game.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (_state == STATE.Game)
            {    // Game Mode
                _state = STATE.StartPause;
            }
            
        }

        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {
            // Only releasing Return or Down clears PhysiVals.keyPressed.
            if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                PhysiVals.keyPressed = false;
            }
        }


        /// <summary>
        /// fps counts timer ticks in the current second, and lastfps holds the previous second's
        /// count.
        /// </summary>
        int fps = 0;
        int lastfps = 0;

        #region screenorientation
        private bool orientationChanged = false;

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Only a move away from Angle0 is flagged. Form1_Paint then tries to restore it.
            if (SystemSettings.ScreenOrientation != Microsoft.WindowsCE.Forms.ScreenOrientation.Angle0) // != angle0
            {
                orientationChanged = true;
            }
        }


        /// <summary>
        /// Tries to force the screen back to Angle0. It returns false if the system refuses, so
        /// Form1_Paint retries on the next frame, and true otherwise.
        /// </summary>
        private bool CheckOrientation()
        {
            if (orientationChanged)
            {
                try
                {
                    SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle0; // == angle0
                    orientationChanged = false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        
        /// <summary>
        /// Copies the form's current pixels into a bitmap and saves it in the Personal folder as
        /// WSGLScore.jpg. If that fails it tries WSGLScore.bmp. It returns the saved path, or null
        /// when neither format can be written.
        /// </summary>
        private string Snapshot()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "WSGLScore");

            Rectangle bounds = this.Bounds;
            Graphics graph = this.CreateGraphics();
            Bitmap bmp = new Bitmap(bounds.Width, bounds.Height);
            Graphics newGraph = Graphics.FromImage(bmp);

            // The form's own device context is the copy source, and the bitmap's device context is
            // the destination.
            BitBlt(newGraph.GetHdc(), 0, 0, bounds.Width, bounds.Height,
                    graph.GetHdc(), bounds.Left, bounds.Top, SRCCOPY);

            string loc;

            try
            {
                bmp.Save(path + ".jpg", ImageFormat.Jpeg);
                loc = path + ".jpg";
            }
            catch (Exception)
            {
                try
                {
                    bmp.Save(path + ".bmp", ImageFormat.Bmp);
                    loc = path + ".bmp";
                }
                catch (Exception)
                {
                    loc = null;
                }
            }

            // The bitmap and both Graphics objects are disposed whichever save path was taken.
            bmp.Dispose();
            newGraph.Dispose();
            graph.Dispose();

            return loc;
        }

        #region ShapeArrayFunctions
        private float[] getSquareShapeArray(float size)
        {
            // A size-by-size shape at the origin, built through Actor.getImageShapeArray.
            return Actor.getImageShapeArray(0, 0, size, size);
        }
        #endregion

        #region Menu Behavior
        // CreateMainMenu()
            // returns a Menu that contains all the Pages of the Main Menu
        private Menu CreateMainMenu()
        {
            // The AddPage order defines the page indexes listed in MAINMENUSTATE and must stay in
            // step with it.
            Menu mainMenu = new Menu();

            mainMenu.AddPage(CreateMainPage());
            mainMenu.AddPage(CreateOptionsPage());
            mainMenu.AddPage(CreateSoundPage());
            mainMenu.AddPage(CreateGraphicsPage());
            // true lets the difficulty and reset items rebuild the selection and time pages, which
            // exist only in this menu.
            mainMenu.AddPage(CreateGameOptionsPage(true));
            mainMenu.AddPage(CreateGameSelectionPage());
            mainMenu.AddPage(CreateTimePage(1,true));
            mainMenu.AddPage(CreateOtherMenuPage());

            return mainMenu;
        }

        // CreatePauseMenu()
            // returns a Menu that contains all the pages within the pause menu
        private Menu CreatePauseMenu()
        {
            // The order matches PAUSEMENUSTATE. The options pages here are built without the
            // rebuild behaviour.
            Menu pauseMenu = new Menu();

            pauseMenu.AddPage(CreatePauseMainPage());
            pauseMenu.AddPage(CreateOptionsPage());
            pauseMenu.AddPage(CreateSoundPage());
            pauseMenu.AddPage(CreateGraphicsPage());
            pauseMenu.AddPage(CreateGameOptionsPage());

            return pauseMenu;
        }

        // CreateHighScoreMenu()
            // returns a Menu that contains the one page continaing high scores and status
        private Menu CreateHighScoreMenu(int[] scores, int curScore)
        {
            // Reads scores[0] to scores[2], so the array needs at least three entries. Row 0 shows
            // the current score, and rows 1 to 3 show the table.
            Menu scoreMenu = new Menu();

            Page highScoresPage = new Page(new Costume(new Frame(Actor.getImageShapeArray(0, 0, 384f, 83.2f),
                                                    Actor.getTexArray(16, 24, 16, 4))),
                                                    0, 83.2f); // Costume

            highScoresPage.AddItem(new Item("Score: " + curScore, Item.Icons.Exclamation, new Item.actionDelegate(delegate(Item a)
            {
                return;
            })));

            highScoresPage.AddItem(new Item("#1: " + scores[0], Item.Icons.Exclamation, new Item.actionDelegate(delegate(Item a)
            {
                return;
            })));

            highScoresPage.AddItem(new Item("#2: " + scores[1], Item.Icons.Exclamation, new Item.actionDelegate(delegate(Item a)
            {
                return;
            })));

            highScoresPage.AddItem(new Item("#3: " + scores[2], Item.Icons.Exclamation, new Item.actionDelegate(delegate(Item a)
            {
                return;
            })));

            highScoresPage.AddItem(new Item("Try Again", Item.Icons.Play, new Item.actionDelegate(delegate(Item a)
            {
                if (_game is TargetsDemoGame)
                {
                    // For TargetsDemoGame, a fresh game with the same length replaces the closed
                    // one before the start fade.
                    _game = new TargetsDemoGame(_game.NumSeconds);
                }
                _state = STATE.StartGame;
            })));

            highScoresPage.AddItem(new Item("Return", Item.Icons.Back, new Item.actionDelegate(delegate(Item a)
            {
                this._state = STATE.StartMenu;
            })));

            // Highlights the table row equal to the new score. Selected is i + 1 because row 0 is
            // the "Score:" line. If curScore equals scores[1], row 2 ("#2") is selected. When
            // several rows match, the last one wins, and when none match, Selected is not set.
            for (int i = 0; i < scores.Length; i++)
            {
                if (scores[i] == curScore)
                {
                    highScoresPage.Selected = i + 1;
                }
            }

            scoreMenu.AddPage(highScoresPage);

            return scoreMenu;
        }
        #endregion

        /// <summary>
        /// Skips the default background erase, leaving the window contents to the EGL surface.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Losing focus exits the application.
        /// </summary>
        private void Form1_Deactivate(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
