/*
 * Attaches a LineupPosition to enum fields and reads it back by reflection. GetLineupPosition
 * finds the field named by the value's ToString and returns its attribute's position, or null when
 * that field carries none.
 */
using System;

namespace HRBall.DataModel
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LineupPositionAttribute : Attribute
    {
        public LineupPosition Position { get; private set; }

        public LineupPositionAttribute(LineupPosition position)
        {
            Position = position;
        }

        public static LineupPosition? GetLineupPosition<T>(T enumValue)
        {
            // A value with no matching named field makes GetField return null, which
            // GetCustomAttribute rejects with an exception.
            LineupPositionAttribute lineupPositionAttribute = Attribute.GetCustomAttribute(typeof(T).GetField(enumValue.ToString()), typeof(LineupPositionAttribute)) as LineupPositionAttribute;
            return (lineupPositionAttribute != null) ? new LineupPosition?(lineupPositionAttribute.Position) : default(LineupPosition?);
        }
    }
}
