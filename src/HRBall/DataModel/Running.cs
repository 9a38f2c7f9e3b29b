/*
 * Records, in the array ab, one AdvanceBase code per index, where N marks an index with nothing
 * recorded. The properties scan ab: the last non-N entry gives the outcome checked by IsSB, IsCS,
 * IsTagUp and IsOut. The first non-N index gives Runner, and the last one, adjusted by its code,
 * gives Destination. The static helpers count set r and rbi flags and find an entry by its player
 * field, treating a null list as empty.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    public class Running
    {
        [JsonProperty("pid")]
        public long playerId;

        [JsonProperty("p")]
        public int player;

        public bool r;

        public bool rbi;

        public AdvanceBase[] ab;

        public bool IsSB => LastAdvanceBase == AdvanceBase.SB;

        public bool IsCS => LastAdvanceBase == AdvanceBase.CS;

        public bool IsTagUp
        {
            get
            {
                switch (LastAdvanceBase)
                {
                    case AdvanceBase.TU:
                    case AdvanceBase.TUO:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public AdvanceBase LastAdvanceBase
        {
            get
            {
                // Scans from the end so later indexes win, and an all-N or empty ab gives N; ab
                // must not be null. Example: ab = {N, SB, N} gives SB.
                for (int i = ab.Length - 1; 0 <= i; --i)
                {
                    if (AdvanceBase.N != ab[i])
                    {
                        return ab[i];
                    }
                }
                return AdvanceBase.N;
            }
        }

        public bool HasBaseRunning
        {
            get
            {
                // ET is treated like N, so an entry whose last code is ET reports no base running.
                AdvanceBase lastAdvanceBase = LastAdvanceBase;
                return AdvanceBase.N != lastAdvanceBase && AdvanceBase.ET != lastAdvanceBase;
            }
        }

        public int TotalAdvanceBase
        {
            get
            {
                int num = 0;
                AdvanceBase[] array = ab;
                // Each entry that AdvanceBaseUtils.IsAdvance accepts adds one, whatever its index.
                foreach (AdvanceBase baseCode in array)
                {
                    if (AdvanceBaseUtils.IsAdvance(baseCode))
                    {
                        num++;
                    }
                }
                return num;
            }
        }

        public bool IsOut => AdvanceBaseUtils.IsOut(LastAdvanceBase);

        public Runner? Runner
        {
            get
            {
                // The first non-N index is cast to Runner. For example, ab = {N, SB, N} gives
                // (Runner)1, and an all-N array gives null.
                for (int i = 0; i < ab.Length; i++)
                {
                    if (AdvanceBase.N != ab[i])
                    {
                        return (Runner)i;
                    }
                }
                return null;
            }
        }

        public Base Destination
        {
            get
            {
                // The last non-N entry decides: RT, RTO, RB and RBO map to their own index, and
                // any other code maps to the index plus one. Example: {N, SB, N} gives (Base)2,
                // {N, RB, N} gives (Base)1, and an all-N array gives Base.NONE.
                for (int num = ab.Length - 1; 0 <= num; num--)
                {
                    if (AdvanceBase.N != ab[num])
                    {
                        switch (ab[num])
                        {
                            case AdvanceBase.RT:
                            case AdvanceBase.RTO:
                            case AdvanceBase.RB:
                            case AdvanceBase.RBO:
                                return (Base)num;
                            default:
                                return (Base)(num + 1);
                        }
                    }
                }
                return Base.NONE;
            }
        }

        public static int CountR(List<Running> runnings)
        {
            int num = 0;
            if (runnings != null)
            {
                foreach (Running item in runnings)
                {
                    if (item.r)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        public static int CountRbi(List<Running> runnings)
        {
            int num = 0;
            if (runnings != null)
            {
                foreach (Running item in runnings)
                {
                    if (item.rbi)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Returns the first entry whose player field equals battingOrder, or null when none does
        /// or the list is null.
        /// </summary>
        public static Running FindRunning(List<Running> runnings, int battingOrder)
        {
            if (runnings != null)
            {
                foreach (Running item in runnings)
                {
                    if (item.player == battingOrder)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }
}
