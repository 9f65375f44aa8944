// Stands in for the Unity engine: 2D box colliders, ray casts, point queries and layer masks.
using System;

namespace UnityEngine {

    public class Collider2D : Behaviour {
        static int _lastId;
        [NonSerialized] internal readonly int id = ++_lastId;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform { get { return collider ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public struct LayerMask {
        int _mask;

        public int value { get { return _mask; } set { _mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask._mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { _mask = mask }; }
    }

    public static class Physics2D {
        /// <summary>The first box along the ray within the distance on the layer mask.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            return EngineHost.Raycast(origin, direction, distance, layerMask);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point) { return EngineHost.OverlapPointAll(point); }
    }
}
