using UnityEngine;

namespace GridPlanning
{
    /// <summary>
    /// The two ends of a staircase, one on each floor.
    /// </summary>
    public struct StairPositions
    {
        Vector3 position1;
        Vector3 position2;

        public StairPositions(Vector3 position1, Vector3 position2)
        {
            this.position1 = position1;
            this.position2 = position2;
        }

        /// <summary>
        /// Returns the end on the same floor as position: the one nearest to it in height.
        /// </summary>
        public Vector3 GetStairPosition(Vector3 position)
        {
            if (Mathf.Abs(position.y - position1.y) <= Mathf.Abs(position.y - position2.y))
                return position1;

            return position2;
        }
    }
}
