/*
 * Holds one costume frame: a vertex array, a matching texture-coordinate array and a Blank flag.
 * The arrays are stored by reference, not copied, so later changes to a caller's array show up in
 * the frame.
 */
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery{
// Frames are actually just the shapes, rotations, and textures used in a Costume.

    public class Frame{
        private float[] _shape;
        private float[] _tex;
        private bool _blank;

        public float[] Shape{
            get {
                return _shape;
            }
        }

        public float[] Tex{
            get {
                return _tex;
            }
        }

        public bool Blank{
            get {
                return _blank;
            }
            set {
                _blank = value;
            }
        }

        public Frame(){
        }

        /// <summary>
        /// A blank frame leaves Shape and Tex null.
        /// </summary>
        public Frame(bool blank){
            _blank = blank;
        }

        public Frame(float[] shape, float[] tex){
            _shape = shape;
            _tex = tex;
        }

        /// <summary>
        /// Replaces both arrays, again by reference.
        /// </summary>
        public void setFrame(float[] shape, float[] tex){
            _shape = shape;
            _tex = tex;
        }

    }
}
