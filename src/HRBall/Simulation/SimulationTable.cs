/*
 * Holds a weighted list of codes and draws one by walking cumulative weights, along with small
 * data types used by pitch and hit simulation. SimulationTable keeps items in insertion order and
 * merges the weights of equal codes. It offers Normalize and the resize methods, sampling through
 * Random and Select, and Subtable, Split and SplitUntil to copy or move weight into new tables.
 * PitchParameters reads a pitch row and maps a target x, y to a BallDirection by interpolating its
 * theta and phi tables. It mirrors the release point, direction and side spin for left-handed
 * pitchers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Simulation
{
    public class SimulationTable<T>
    {

        /// <summary>
        /// Items are mutable and referenced only within one table; methods that build other tables
        /// copy code and value through Add.
        /// </summary>
        public class Item
        {
            public T code;
            public float value;
        }

        protected List<Item> items = new System.Collections.Generic.List<Item>();

        protected float Sum(Func<Item, float> func)
        {
            float result = 0;
            foreach (var item in items)
            {
                result += func(item);
            }
            return result;
        }

        public float Total { get { return Sum(i => i.value); } }

        /// <summary>
        /// Draws uniformly in [0, Total] and maps the draw through Select, so each code's chance is
        /// its share of the total.
        /// </summary>
        public T Random { get { return Select(UnityEngine.Random.Range(0f, Total)); } }

        public void Normalize()
        {
            // Negative weights become 0 before scaling, so the result sums to 1; an all-zero table
            // gets 1 / count per item.
            items.FindAll(i => i.value < 0f).ForEach(i => i.value = 0f);
            ResizeTo(1f);
        }

        public void Resize(float delta)
        {
            ResizeTo(Total + delta);
        }

        public void ResizeTo(float size)
        {
            float total = Total;
            if (total != size)
            {
                // Scaling is proportional when there is positive weight: 0.2 and 0.3 resized to 1
                // become 0.4 and 0.6. Otherwise the difference is shared equally, and an empty
                // table is left as is.
                if (total > 0)
                {
                    Multiply(size / total);
                }
                else if (items.Count > 0)
                {
                    float add = (size - total) / (float)items.Count;
                    items.ForEach(i => i.value += add);
                }
            }
        }

        public void Multiply(float factor)
        {
            if (factor != 1f)
            {
                items.ForEach(i => i.value *= factor);
            }
        }

        public void Add(T code, float value)
        {
            // Codes are matched with Equals, so a repeated code adds to the existing weight
            // instead of adding a row.
            var item = items.Find(i => i.code.Equals(code));
            if (item == null)
            {
                items.Add(new Item { code = code, value = value });
            }
            else
            {
                item.value += value;
            }
        }

        /// <summary>
        /// Takes elements from an untyped Array such as Enum.GetValues output, casts each to T, and
        /// stops at the shorter of the two lengths.
        /// </summary>
        public void Add(Array codes, float[] values)
        {
            int count = codes.Length;
            int count2 = values.Length;
            for (int i = 0; i < count && i < count2; i++)
            {
                Add((T)codes.GetValue(i), values[i]);
            }
        }

        public void Add(T[] codes, float[] values)
        {
            int count = codes.Length;
            int count2 = values.Length;
            for (int i = 0; i < count && i < count2; i++)
            {
                Add(codes[i], values[i]);
            }
        }

        public void Add(SimulationTable<T> table)
        {
            foreach (var i in table.items)
            {
                Add(i.code, i.value);
            }
        }

        public float Subtract(T code, float value, bool removeIfZero = false)
        {
            var item = items.Find(i => i.code.Equals(code));
            if (item == null)
            {
                return 0;
            }

            // The amount is clamped to between 0 and the item's weight, and the return value is
            // what was actually removed; a missing code removes nothing.
            value = UnityEngine.Mathf.Clamp(value, 0, item.value);
            item.value -= value;

            // The comparison with 0 is exact, so the item is dropped only when this call drains it
            // fully.
            if (removeIfZero && item.value == 0) items.Remove(item);

            return value;
        }

        public T Select(float pos)
        {
            foreach (var item in items)
            {
                // E.g. weights A 0.2, B 0.5, C 0.3 with pos 0.6: passing A leaves 0.4, which is
                // below 0.5, so B is chosen. A pos at or beyond the total falls through to the
                // last item; an empty table throws.
                if (pos < item.value) return item.code;
                pos -= item.value;
            }
            return items[items.Count - 1].code;
        }

        /// <summary>
        /// Copies the listed codes in argument order and leaves this table unchanged; a code listed
        /// twice is added twice.
        /// </summary>
        public SimulationTable<T> Subtable(params T[] codes)
        {
            var table = new SimulationTable<T>();
            foreach (var code in codes)
            {
                var item = items.Find(i => i.code.Equals(code));
                if (item != null)
                {
                    table.Add(item.code, item.value);
                }
            }
            return table;
        }

        /// <summary>
        /// Works like Subtable, but moves the items out of this table.
        /// </summary>
        public SimulationTable<T> Split(params T[] codes)
        {
            var table = new SimulationTable<T>();
            foreach (var code in codes)
            {
                var item = items.Find(i => i.code.Equals(code));
                if (item != null)
                {
                    table.Add(item.code, item.value);
                    items.Remove(item);
                }
            }
            return table;
        }

        /// <summary>
        /// Drains the codes in order until the given total has been taken; e.g. total 0.5 with A
        /// 0.3 and B 0.4 takes all of A and 0.2 of B, leaving B at 0.2.
        /// </summary>
        public SimulationTable<T> SplitUntil(float total, params T[] codes)
        {
            var table = new SimulationTable<T>();
            foreach (var c in codes)
            {
                float v = Subtract(c, total, true);
                if (v > 0f)
                {
                    table.Add(c, v);
                    total -= v;
                    if (total <= 0f)
                    {
                        break;
                    }
                }
            }
            return table;
        }

        public virtual void Dump()
        {
            StringBuilder builder = new StringBuilder();

            foreach (var item in items)
            {
                builder.AppendFormat("{0}: {1:0.00}%\n", item.code, item.value * 100f);
            }
            builder.AppendFormat("[TOTAL] {0:0.000}\n", Total);
            Debug.Log(builder.ToString());
        }
    }

    public struct FenceHit
    {
        public float distance;
        public float height;
        public Vector3 normal;

        public FenceHit(TableReader reader)
        {
            this.distance = reader.NextFloat(0f);
            this.height = reader.NextFloat(0f);
            this.normal = reader.NextVector3();
        }

        /// <summary>
        /// Blends each field separately; the blended normal is not renormalized.
        /// </summary>
        public static FenceHit Lerp(FenceHit hit1, FenceHit hit2, float t)
        {
            return new FenceHit
            {
                distance = Mathf.Lerp(hit1.distance, hit2.distance, t),
                height = Mathf.Lerp(hit1.height, hit2.height, t),
                normal = Vector3.Lerp(hit1.normal, hit2.normal, t),
            };
        }
    }

    public struct BallDirection
    {
        public float theta;
        public float phi;

        /// <summary>
        /// theta is elevation and phi is azimuth, both in degrees; x and z are negated, so theta 0
        /// and phi 180 give (0, 0, 1).
        /// </summary>
        public Vector3 ToVector()
        {
            float thetaRad = theta * Mathf.Deg2Rad;
            float phiRad = phi * Mathf.Deg2Rad;

            var x = Mathf.Cos(thetaRad) * Mathf.Sin(phiRad);
            var z = Mathf.Cos(thetaRad) * Mathf.Cos(phiRad);
            var y = Mathf.Sin(thetaRad);
            return new Vector3(-x, y, -z);
        }
    }

    public struct BallSpin
    {
        public float wb;
        public float ws;
        public float wg;

        public BallSpin(float wb, float ws, float wg)
        {
            this.wb = wb;
            this.ws = ws;
            this.wg = wg;
        }

        public float Rpm
        {
            get { return Mathf.Sqrt(wb * wb + ws * ws + wg * wg); }
        }
    }

    public class PitchParameters
    {
        public PitchForm pitchForm;
        public PitchType pitchType;
        public PitchTimeDecision? decision;
        private Vector3 releasePoint;

        private float v0;
        private BallSpin pitchSpin;
        private float[] theta, phi;

        public PitchParameters(TableReader reader)
        {
            this.pitchForm = reader.NextEnum<PitchForm>();
            this.pitchType = reader.NextEnum<PitchType>();
            this.decision = reader.NextNullableEnum<PitchTimeDecision>();
            this.releasePoint = reader.NextVector3();
            this.v0 = reader.NextFloat(0f);
            this.pitchSpin.wb = reader.NextFloat(0f);
            this.pitchSpin.ws = reader.NextFloat(0f);
            this.pitchSpin.wg = reader.NextFloat(0f);
            // Fixed sizes of the theta and phi lookup tables that GetDirection indexes.
            this.theta = reader.NextFloatArray(31);
            this.phi = reader.NextFloatArray(41);
        }

        /// <summary>
        /// Treats value as a fractional index, clamped to the ends; e.g. 2.25 gives a[2] lerped a
        /// quarter of the way to a[3].
        /// </summary>
        public static float GetInterpolatated(float[] array, float value)
        {
            int index = Mathf.FloorToInt(value);
            float t = value - index;

            if (index < 0)
                return array[0];
            else if (index >= array.Length - 1)
                return array[array.Length - 1];
            else
                return Mathf.Lerp(array[index], array[index + 1], t);
        }

        public BallDirection GetDirection(PitchHand pitchHand, float x, float y)
        {
            // Scaling by 20 makes each table step 0.05 in x or y, so theta's 31 entries cover y
            // from 0 to 1.5.
            x *= 20f;
            y *= 20f;

            BallDirection dir;
            dir.theta = GetInterpolatated(theta, y);

            if (pitchHand == PitchHand.RIGHT)
            {
                // (phi.Length - 1) / 2 is 20 for 41 entries, so x = 0 maps to the middle entry and
                // x from -1 to 1 spans the table.
                dir.phi = GetInterpolatated(phi, x + (phi.Length - 1) / 2);
            }
            else
            {
                // Left-handers look up the mirrored x and reflect the resulting azimuth about 0
                // degrees.
                dir.phi = 360f - GetInterpolatated(phi, (phi.Length - 1) / 2 - x);
            }
            return dir;
        }

        public Vector3 GetVelocity(PitchHand pitchHand, Vector3 pos)
        {
            // v0 is divided by 3.6 to give the simulator's speed.
            return GetDirection(pitchHand, pos.x, pos.y).ToVector() * v0 / 3.6f;
        }

        public Vector3 GetReleasePoint(PitchHand pitchHand)
        {
            if (pitchHand == PitchHand.RIGHT)
            {
                return releasePoint;
            }
            else
            {
                return new Vector3(-releasePoint.x, releasePoint.y, releasePoint.z);
            }
        }

        public BallSpin GetPitchSpin(PitchHand pitchHand)
        {
            if (pitchHand == PitchHand.RIGHT)
            {
                return pitchSpin;
            }
            else
            {
                // Only the ws component changes sign for a left-handed pitcher.
                return new BallSpin(pitchSpin.wb, -pitchSpin.ws, pitchSpin.wg);
            }
        }
    }

    public class HomerunDerbyProperty
    {
        public float directionRange = 10f;
        public float velocityRange = 5f;
        public float perfectAngle = 27f;
        public float[] timings = new float[] { -1f, 0f, 1f };
        public float[] directions = new float[] { -50f, -15f, 50f };
        public float[] velocityPenalties = new float[] { -4f, 0f, -10f };
        public float[] angleRanges = new float[] { 50f, 10f, 50f };
        public float[] abilities = new float[] { -800f, 0f, 800f };
        public float[] velocities = new float[] { 151f, 161f, 171f };
        public float[] angleRangeFactors = new float[] { 1f, 0.8f, 0.6f };
        public float[] angles = new float[] { -40f, 0f, 80f };
        public float[] velocityAdjusts = new float[] { -110f, 10f, -20f };
    }
}
