/*
 * Holds one Alice upgrade table as parallel masked arrays of points and costs, filled by Read.
 * MaxLv reports normalMaxLv in normal mode and the full table length in hard mode.
 */
using UnityEngine;
using System.Collections.Generic;

namespace StaticData
{
    public class iAlice
    {
        public int normalMaxLv = 0;
        public AntiHackInt[] Point = null;
        public AntiHackInt[] Cost = null;

        public AntiHackInt UnlockWave = new AntiHackInt();

        public void Read(List<int> point, List<int> cost)
        {
            Point = new AntiHackInt[point.Count];
            Cost = new AntiHackInt[cost.Count];
            // The loop runs to point.Count, so cost needs at least that many entries.
            for (int i = 0; i < point.Count; ++i)
            {
                Point[i] = new AntiHackInt();
                Cost[i] = new AntiHackInt();
                Point[i].Int = point[i];
                Cost[i].Int = cost[i];
            }
        }

        public int MaxLv
        {
            get
            {
                return define._hard == 0 ? normalMaxLv : Point.Length;
            }
        }
    }
}
