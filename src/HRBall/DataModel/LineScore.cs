/*
 * Keeps one team's line score: totals for runs, hits, errors and a counter b, plus runs per inning
 * in inningScores. SetInning sizes the inning list and AddR adds to both the total and the last
 * inning, so SetInning must have created at least one inning first.
 */
using Valvador.LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.DataModel
{
    public class LineScore
    {
        public int r;

        public int h;

        public int e;

        public int b;

        [JsonProperty("scores")]
        public List<int> inningScores = new List<int>();

        public LineScore()
        {
        }

        /// <summary>
        /// The inning is 1-based; null for an inning not reached yet.
        /// </summary>
        public int? GetInningScore(int inning)
        {
            if (inningScores.Count >= inning)
            {
                return inningScores[inning - 1];
            }
            return null;
        }

        public void SetInning(int inning)
        {
            // Grows with zero innings or cuts to length: SetInning(3) on [1,0] gives [1,0,0], and
            // SetInning(2) on [1,0,2] gives [1,0].
            while (inningScores.Count < inning)
            {
                inningScores.Add(0);
            }
            if (inningScores.Count > inning)
            {
                inningScores.RemoveRange(inning, inningScores.Count - inning);
            }
        }

        public int CurrentScore()
        {
            int sum = 0;
            foreach (int score in inningScores)
            {
                sum += score;
            }
            return sum;
        }

        public void AddR(int r)
        {
            if (r != 0)
            {
                this.r += r;
                inningScores[inningScores.Count - 1] += r;
            }
        }

        public void SetR(int r)
        {
            // Adds the difference to the total, so SetR(5) with r = 3 adds 2 to the current
            // inning.
            AddR(r - this.r);
        }

        public int GetR(int inning)
        {
            int sum = 0;
            // Innings beyond the list are ignored, and GetR(0) returns 0.
            inning = Math.Min(inning, inningScores.Count);
            for (int i = 0; i < inning; ++i)
            {
                sum += inningScores[i];
            }
            return sum;
        }

        public void AddH(int h = 1)
        {
            this.h += h;
        }

        public void AddE(int e = 1)
        {
            this.e += e;
        }

        public void AddB(int b = 1)
        {
            this.b += b;
        }
    }
}
