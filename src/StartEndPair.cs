using System;

namespace GridPlanning
{
    /// <summary>
    /// A start and target cell of a path search; Pathfinding caches the pairs that had no path, so
    /// two pairs of the same cells are equal.
    /// </summary>
    public struct StartEndPair : IEquatable<StartEndPair>
    {
        GridCell start;
        GridCell end;

        public StartEndPair(GridCell start, GridCell end)
        {
            this.start = start;
            this.end = end;
        }

        public bool Equals(StartEndPair other)
        {
            return start == other.start && end == other.end;
        }

        public override bool Equals(object obj)
        {
            return obj is StartEndPair && Equals((StartEndPair)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(start, end);
        }
    }
}
