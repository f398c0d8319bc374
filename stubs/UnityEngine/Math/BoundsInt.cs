// Stand-in for Unity's UnityEngine.BoundsInt, not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct BoundsInt : IEquatable<BoundsInt>
    {
        private Vector3Int m_Position;
        private Vector3Int m_Size;

        public BoundsInt(Vector3Int position, Vector3Int size) { m_Position = position; m_Size = size; }

        public Vector3Int size => m_Size;
        /// <summary>
        /// min is the position even for a negative size; Unity takes the smaller of position and
        /// position + size on each axis, so with a negative size allPositionsWithin yields nothing
        /// here.
        /// </summary>
        public Vector3Int min => m_Position;
        public Vector3Int max => m_Position + m_Size;
        public int xMin => min.x;
        public int yMin => min.y;
        public int xMax => max.x;
        public int yMax => max.y;

        public PositionEnumerator allPositionsWithin => new PositionEnumerator(min, max);

        public static bool operator ==(BoundsInt a, BoundsInt b) => a.m_Position == b.m_Position && a.m_Size == b.m_Size;
        public static bool operator !=(BoundsInt a, BoundsInt b) => !(a == b);
        public bool Equals(BoundsInt other) => this == other;
        public override bool Equals(object other) => other is BoundsInt b && this == b;
        public override int GetHashCode() => HashCode.Combine(m_Position, m_Size);
        public override string ToString() => $"Position: {m_Position}, Size: {m_Size}";

        // Walks x fastest, then y, then z, from min up to (not including) max.
        public struct PositionEnumerator : IEnumerator<Vector3Int>
        {
            private readonly Vector3Int _min, _max;
            private Vector3Int _current;

            public PositionEnumerator(Vector3Int min, Vector3Int max)
            {
                _min = min;
                _max = max;
                _current = new Vector3Int(min.x - 1, min.y, min.z);
            }

            public PositionEnumerator GetEnumerator() => this;
            public Vector3Int Current => _current;
            object IEnumerator.Current => _current;

            public bool MoveNext()
            {
                if (_max.x <= _min.x || _max.y <= _min.y || _max.z <= _min.z) return false;
                if (_current.z >= _max.z) return false;
                _current.x++;
                if (_current.x >= _max.x) { _current.x = _min.x; _current.y++; }
                if (_current.y >= _max.y) { _current.y = _min.y; _current.z++; }
                return _current.z < _max.z;
            }

            public void Reset() => _current = new Vector3Int(_min.x - 1, _min.y, _min.z);
            public void Dispose() { }
        }
    }
}
