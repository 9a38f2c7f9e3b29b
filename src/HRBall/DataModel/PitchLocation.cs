/*
 * Names the pitch zones and attaches to each a rectangle (x, y, width, height), which
 * PitchLocationUtils reads for hit-testing and random placement.
 */
using UnityEngine;

namespace HRBall.DataModel
{
    public enum PitchLocation
    {
        /// <summary>
        /// S0 to S8 form a 3 by 3 grid spanning x -0.3 to 0.3 and y 0.44 to 1.15, in rows of three
        /// from the top, with S0 at the positive-x end.
        /// </summary>
        [Rect(0.1f, 0.913f, 0.2f, 0.237f)]
        S0,

        [Rect(-0.1f, 0.913f, 0.2f, 0.237f)]
        S1,

        [Rect(-0.3f, 0.913f, 0.2f, 0.237f)]
        S2,

        [Rect(0.1f, 0.677f, 0.2f, 0.237f)]
        S3,

        [Rect(-0.1f, 0.677f, 0.2f, 0.237f)]
        S4,

        [Rect(-0.3f, 0.677f, 0.2f, 0.237f)]
        S5,

        [Rect(0.1f, 0.44f, 0.2f, 0.237f)]
        S6,

        [Rect(-0.1f, 0.44f, 0.2f, 0.237f)]
        S7,

        [Rect(-0.3f, 0.44f, 0.2f, 0.237f)]
        S8,

        /// <summary>
        /// B0 to B7 border the grid; B8 and B9 are 0.02-wide squares far outside it.
        /// </summary>
        [Rect(0.3f, 1.15f, 0.2f, 0.109f)]
        B0,

        //center
        [Rect(-0.3f, 1.15f, 0.6f, 0.109f)]
        B1,//-0.3 ~ 0.3

        [Rect(-0.5f, 1.15f, 0.2f, 0.109f)]
        B2,

        [Rect(0.3f, 0.44f, 0.2f, 0.71f)]
        B3,

        [Rect(-0.5f, 0.44f, 0.2f, 0.71f)]
        B4,

        [Rect(0.3f, 0.329f, 0.2f, 0.111f)]
        B5,

        [Rect(-0.3f, 0.329f, 0.6f, 0.111f)]
        B6,

        [Rect(-0.5f, 0.329f, 0.2f, 0.111f)]
        B7,

        [Rect(0.79f, 0.99f, 0.02f, 0.02f)]
        B8,

        [Rect(-0.81f, 0.99f, 0.02f, 0.02f)]
        B9
    }
}
