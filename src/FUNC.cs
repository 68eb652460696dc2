/*
 * Static overlap tests for axis-aligned rectangles and circles given by centre points; shapes that
 * only touch count as a hit.
 */
using System;

namespace cast_a_net
{
    class FUNC
    {
        public static bool HitCheckRR(double dＸ１, double dＹ１, int iサイズＸ１, int iサイズＹ１, double dＸ２, double dＹ２, int iサイズＸ２, int iサイズＹ２)
        {
            // Sizes are half-extents: X1=0, size 5 spans -5..5; X2=12, size 6 spans 6..18; 5 >= 6
            // fails, so no hit.
            if (dＸ１ - iサイズＸ１ <= dＸ２ + iサイズＸ２ && dＸ１ + iサイズＸ１ >= dＸ２ - iサイズＸ２ && dＹ１ - iサイズＹ１ <= dＹ２ + iサイズＹ２ && dＹ１ + iサイズＹ１ >= dＹ２ - iサイズＹ２)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool HitCheckCC(double dＸ１, double dＹ１, int i半径１, double dＸ２, double dＹ２, int i半径２)
        {
            // Compares squared distance with squared radius sum, avoiding a square root.
            if (Math.Pow(dＸ１ - dＸ２, 2) + Math.Pow(dＹ１ - dＹ２, 2) <= Math.Pow(i半径１ + i半径２, 2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
