/*
 * Maps a frame number to an integer value along an easing curve between a start value and an end
 * value. tween converts frames into elapsed time t, start b, change c and duration d. getFormula
 * evaluates the curve chosen by the enum and truncates the result toward zero.
 */
using System;

namespace ShootinGallery
{
    public class Tween
    {
        #region Tween Type enum

        public enum TWEENTYPE
        {
            linear,
            easeinquad,
            easeoutquad,
            easeinoutquad,
            easeincubic,
            easeoutcubic,
            easeinoutcubic,
            easeinquart,
            easeinexpo,
            easeoutexpo
        };

        #endregion Tween Type enum

        #region Public Methods

        /// <summary>
        /// Results are not clamped, so frames past frameDest continue the curve. Example: frames 0
        /// to 10 with values 0 to 100 at frame 5 give 50 for linear and 25 for easeinquad.
        /// </summary>
        public static int tween(int frameStart, int frameDest, int startPos, int destPos, TWEENTYPE animType, int curFrame)
        {
            float t = ((float)curFrame) - frameStart;
            float b = startPos;
            float c = ((float)destPos) - startPos;
            float d = ((float)frameDest) - frameStart;

            // Arguments go in the order t, b, d, c, matching getFormula's parameter list.
            return getFormula(animType, t, b, d, c);
        }

        #endregion Public Methods

        #region Private Methods

        private static int getFormula(TWEENTYPE animType, float t, float b, float d, float c)
        {
            switch(animType)
            {
                case TWEENTYPE.linear:
                    return (int)((c * t / d) + b);
                case TWEENTYPE.easeinquad:
                    return (int)(c * (t /= d) * t + b);
                case TWEENTYPE.easeoutquad:
                    return (int)(-c * (t /= d) * (t - 2) + b);
                case TWEENTYPE.easeinoutquad:
                    // The in-out curves rescale t to half-durations. A value below 1 is the first
                    // half; otherwise t is shifted for the second half.
                    if ((t /= d / 2) < 1) return (int)(((c / 2) * t * t) + b);
                    return (int)((-c / 2) * (((--t) * (t - 2)) - 1) + b);
                case TWEENTYPE.easeincubic:
                    return (int)(c * (t /= d) * t * t + b);
                case TWEENTYPE.easeoutcubic:
                    return (int)(c * ((t = t / d - 1) * t * t + 1) + b);
                case TWEENTYPE.easeinoutcubic:
                    if ((t /= d / 2) < 1) return (int)(c / 2 * t * t * t + b);
                    return (int)(c / 2 * ((t -= 2) * t * t + 2) + b);
                case TWEENTYPE.easeinquart:
                    return (int)(c * (t /= d) * t * t * t + b);
                case TWEENTYPE.easeinexpo:
                    // t of 0 is special-cased because the formula would give b + c/1024. With b
                    // 1000 and c -1000 that truncates to 999 instead of 1000.
                    if (t == 0)
                        return (int)b;
                    else
                        return (int)(c * Math.Pow(2, 10 * (t / d - 1)) + b);
                case TWEENTYPE.easeoutexpo:
                    // Likewise the final frame returns b + c exactly, since the formula stops
                    // c/1024 short of it.
                    if (t == d)
                        return (int)(b + c);
                    else
                        return (int)(c * (-Math.Pow(2, -10 * t / d) + 1) + b);
                default:
                    // Reached only for a value outside the declared enum members.
                    return 0;
            }
        }

        #endregion Private Methods
    }
}
