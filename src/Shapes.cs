using System;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery
{
    /// <summary>
    /// Outlines for polygon geometry.
    /// </summary>
    class Shapes
    {
        /// <summary>
        /// segments points on a circle of radius pixels about the origin, converted to meters like
        /// Actor.getVertices. The angle grows from 0, which with y down winds the same way as
        /// getVertices (top-left, top-right, bottom-right, bottom-left).
        /// </summary>
        public static Vector2[] createCircle(float radius, int segments)
        {
            Vector2[] ret = new Vector2[segments];
            for (int i = 0; i < segments; i++)
            {
                float angle = 2 * (float)Math.PI * i / segments;
                ret[i] = PhysiVals.toMeters(new Vector2(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle)));
            }
            return ret;
        }
    }
}
