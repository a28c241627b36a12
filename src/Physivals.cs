using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics;
using OpenGLES;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery {
	//Statics that I need around everywhere
	class PhysiVals {
		//Every 20 pixels is one meter in the world
		public const float RATIO = 20f;

		//These colors are verry basic
		public const uint YELLOW = 4294764879;
		public const uint RED = 4293863721;
		public const uint BLUE = 4285702095;
		public const uint BLACK = 4281218102;




		private static PhysicsSimulator _world;
		private static MultiTexture _myTexture; //Pixeltexture. Not important to your ways?
		public static bool DEBUGDRAW = false;
		public static float frameTime = 0;
		public static int points = 0;
		public static Body defaultBody = BodyFactory.Instance.CreateBody(1.0f, 1.0f);
		//Not used anywhere, but I need there to be one around, in case I mess up that system
		public static Geom defaultGeom = GeomFactory.Instance.CreateRectangleGeom(defaultBody, 1f, 1f);
		//Not used anywhere, but null costumes give me errors
		public static Costume defaultCostume = new Costume();

		public static bool keyPressed = false; //Used by debug things that shouldnt have debug enabled

		/// <summary>
		/// A single Random is shared by every caller in the game.
		/// </summary>
		public static Random rand = new Random();
		public static string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

		public static PhysicsSimulator World {
			set { _world = value; }
			get { return _world; }
		}

		public static MultiTexture MyTexture {
			set { _myTexture = value; }
			get { return _myTexture; }
		}

		public static CharSprite[] chars;

		//	Points to physics units(meters) and vice versa
		public static float toMeters(float pixels) { return pixels / RATIO; }
		/// <summary>
		/// With RATIO at 20, 300 pixels become 15 meters and 2 meters become 40 pixels.
		/// </summary>
		public static float toPixels(float meters) { return meters * RATIO; }

		//	Points to physics units(meters) and vice versa
		public static Vector2 toMeters(Vector2 pixels) { return new Vector2(toMeters(pixels.X), toMeters(pixels.Y)); }
		public static Vector2 toPixels(Vector2 meters) { return new Vector2(toPixels(meters.X), toPixels(meters.Y)); }

		//	Convert between degrees and radians
		public static float toRadians(float degrees) { return degrees / 57f; }
		/// <summary>
		/// Uses 57 degrees per radian, so 90 degrees gives about 1.579 radians. toRadians divides
		/// by the same 57, so the two round-trip.
		/// </summary>
		public static float toDegrees(float radians) { return radians * 57f; }

		//	Establish default projection and modelview matrices
		public static void setDefaultView(Rectangle ClientRectangle) {
			//	Viewport takes the form
			//	(
			//		int	x	(GLint - form	parameter	x, pixel	left	edge	of	viewport),
			//		int	y	(GLint - form	parameter	y, pixel	bottom edge	of viewport),
			//		int	width	(GLsizei -	form	parameter	width,	width	of viewport,	in	pixels),
			//		int	height	(GLsizei - form	parameter	height,	height	of viewport,	in pixels)
			//	);

			gl.Viewport(
				ClientRectangle.Left,
				ClientRectangle.Top,
				ClientRectangle.Width,
				ClientRectangle.Height
			);

			//	Set the matrices
			//	gl (float	left,	float	right,	float	bottom,	float	top,	float	near,	float	far)
			//	is a form of glOrthof/glOrtho

			gl.MatrixMode(gl.PROJECTION);
			gl.LoadIdentity();
			// With top at 0 and bottom at 640, y grows downward like screen coordinates. The scene
			// is always 480 by 640 units, whatever the client rectangle's size.
			gl.Orthof(0, 480, 640, 0, 1, 100);

			gl.MatrixMode(gl.MODELVIEW);
			// Ends in MODELVIEW mode, so loadIdentity resets the modelview matrix unless another
			// mode is set later.
			gl.LoadIdentity();
		}
		//Loads the i'dentity
		public static void loadIdentity() {
			gl.LoadIdentity();
		}

		//Converts a list of Vector2s(used in Vertices), and converts them to floats
		public static float[] toFloat(FarseerGames.FarseerPhysics.Collisions.Vertices verts) {
			// Interleaves x and y and converts meters to pixels, so n vertices give 2n floats. For
			// example, a vertex at (1, 2) m gives 20 and 40.
			float[] result = new float[verts.Count * 2];
			for (int i = 0; i < verts.Count; i++) {
				result[i * 2] = toPixels(verts[i].X);
				result[i * 2 + 1] = toPixels(verts[i].Y);
			}
			return result;
		}
	}
}
