/*
 * Drives the game's main form from tests without a message loop. Run builds a Form1 on its own
 * thread, hands it to a job, and rethrows any failure on the caller's thread. The job advances the
 * game by invoking the form's private Paint, mouse and key handlers through reflection. It reads
 * private fields, such as the state, the menu pages and the drawn actors, by searching up the type
 * hierarchy. Helpers build on each other: AtMenu taps past the opening screens, TapItem chooses
 * menu rows by label, and ToRound and FinishRound step frames until a state is reached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ShootinGallery;

namespace Shootin.Tests
{
    /// <summary>
    /// Runs one Form1 on its own thread, as Program starts it, and drives it through its own
    /// Paint, mouse and key handlers. Taps are given in the game's 480 x 640 design space.
    /// </summary>
    class GameHost
    {
        public Form1 Form;

        /// <summary>
        /// All work on the form happens on the one new thread, and the caller blocks in Join, so
        /// steps never overlap.
        /// </summary>
        public static void Run(Action<GameHost> job)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                GameHost host = new GameHost();
                try
                {
                    // drawnActors is static, so it is cleared before each new form; otherwise
                    // actors from an earlier run would still be in it.
                    Form1.drawnActors.Clear();
                    host.Form = new Form1();
                    host.Form.Show();
                    job(host);
                }
                catch (Exception e) { error = e; }
                finally
                {
                    // Runs even when the job throws. The null check covers a Form1 constructor
                    // that failed.
                    if (host.Form != null && !host.Form.IsDisposed) host.Form.Dispose();
                }
            });
            // Windows Forms controls expect a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Capture keeps the original stack trace when the exception is rethrown here.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Starts the game and steps it to the main menu.</summary>
        public static void AtMenu(Action<GameHost> job)
        {
            Run(h =>
            {
                // Each centre tap moves past one screen shown before the main menu, with frames
                // between so each screen is drawn first.
                h.Frames(1); h.Tap(240, 320); h.Frames(2); h.Tap(240, 320); h.Frames(2);
                job(h);
            });
        }

        public void Frames(int count)
        {
            // Each call to the Paint handler, with null event args, is one game frame.
            for (int i = 0; i < count; i++) Call("Form1_Paint", Form, null);
        }

        public void Tap(float x, float y)
        {
            // Scales design coordinates to client pixels. For example, x 240 on a 320-wide client
            // gives 240 * 320 / 480 = 160, and Ceiling rounds any fraction up.
            int cx = (int)Math.Ceiling(x * Form.ClientSize.Width / 480f);
            int cy = (int)Math.Ceiling(y * Form.ClientSize.Height / 640f);
            Call("Form1_MouseDown", Form, new MouseEventArgs(MouseButtons.Left, 1, cx, cy, 0));
        }

        public void Key()
        {
            Call("Form1_KeyDown", Form, new KeyEventArgs(Keys.Space));
        }

        /// <summary>
        /// Compared as a string, so tests check names such as "Game" and "Score".
        /// </summary>
        public string State { get { return Get(Form, "_state").ToString(); } }
        internal ShootinGallery.Menu Menu { get { return (ShootinGallery.Menu)Get(Form, "menu"); } }
        internal GameClass Game { get { return (GameClass)Get(Form, "_game"); } }
        public int PageNumber { get { return (int)Get(Menu, "_curPage"); } }
        internal Page Page { get { return ((List<Page>)Get(Menu, "_pages"))[PageNumber]; } }
        internal List<Item> Items { get { return (List<Item>)Get(Page, "_items"); } }

        public List<string> Labels
        {
            get { return Items.ConvertAll(i => i.Text); }
        }

        public List<string> LabelsOn(int page)
        {
            Page p = ((List<Page>)Get(Menu, "_pages"))[page];
            return ((List<Item>)Get(p, "_items")).ConvertAll(i => i.Text);
        }

        internal List<TargetActor> Targets
        {
            get { return Game.drawnActors.FindAll(a => a is TargetActor).ConvertAll(a => (TargetActor)a); }
        }

        /// <summary>From the main menu, starts a 30 second round of the Lite game.</summary>
        public void StartRound()
        {
            TapItem("New Game");
            TapItem("Target Shootin' Lite");
            TapItem("30 Seconds");
            ToRound();
        }

        /// <summary>Steps frames until the round's fade has run and the round has begun.</summary>
        public void ToRound()
        {
            // The 100-frame cap ends the loop even if the round never begins.
            for (int i = 0; i < 100 && !(State == "Game" && Get(Form, "_fade") == null && Targets.Count > 0); i++) Frames(1);
        }

        /// <summary>One tick of the round's one-second countdown.</summary>
        public void Tick()
        {
            typeof(GameClass).GetMethod("_gameTimer_Tick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Game, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Runs the countdown out and shoots every target left until the score menu shows.</summary>
        public void FinishRound()
        {
            // Calls the timer handler NumSeconds times, so the countdown runs out without waiting
            // real seconds.
            for (int i = 0; i < Game.NumSeconds; i++) Tick();
            // Targets are tapped only while in the Game state. The 50-frame cap stops the loop if
            // the score menu never shows.
            for (int i = 0; i < 50 && State != "Score"; i++)
            {
                if (State == "Game")
                    foreach (TargetActor t in Targets) TapAt(t);
                Frames(1);
            }
        }

        internal void TapAt(Actor a)
        {
            Tap(PhysiVals.toPixels(a.Body.Position.X), PhysiVals.toPixels(a.Body.Position.Y));
        }

        /// <summary>Taps the row of the current page whose label starts with the text, then steps a frame.</summary>
        public void TapItem(string label)
        {
            // A prefix is enough, and the first matching row wins.
            int row = Items.FindIndex(i => i.Text.StartsWith(label));
            if (row < 0) throw new ArgumentException(label + " is not on page " + PageNumber + ": " + string.Join(", ", Labels));
            // x 240 is the middle of the 480-wide design space, and the row's y comes from the
            // page.
            Tap(240, Page.GetItemCenter(row));
            Frames(1);
        }

        public static object Get(object target, string name)
        {
            return Find(target.GetType(), name).GetValue(target);
        }

        /// <summary>
        /// Walks up the base types because GetField does not return private fields declared on a
        /// base class.
        /// </summary>
        static FieldInfo Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }

        public void Call(string method, params object[] args)
        {
            try
            {
                // A TargetInvocationException is unwrapped so the handler's own exception, with
                // its stack, reaches the test.
                typeof(Form1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, args);
            }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
