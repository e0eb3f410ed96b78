// Stand-in for the Unity engine, not the engine: bodies and colliders with no simulation. A
// Rigidbody keeps the velocity it is given (mass 1); CheckCapsule tests the active colliders' bounds.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    }

    public struct Bounds
    {
        public Vector3 center, min, max;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            min = center - size * 0.5f;
            max = center + size * 0.5f;
        }
    }

    public class Collider : Component
    {
        // The box that a plain collider fills, around its position.
        public Vector3 size;

        public virtual Bounds bounds => new Bounds(transform.position, size);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        public override Bounds bounds => new Bounds(transform.position, new Vector3(2, 2, 2) * radius);
    }

    public class Collision
    {
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public static class Physics
    {
        // Hits a collider on the mask whose box lies within radius of one of 21 points along the segment.
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask) =>
            Engine.Active<Collider>().Any(c => (layerMask >> c.gameObject.layer & 1) != 0 && Enumerable.Range(0, 21).Any(i =>
            {
                Vector3 point = start + (end - start) * (i / 20f), below = c.bounds.min - point, above = point - c.bounds.max;
                return new Vector3(Math.Max(0, Math.Max(below.x, above.x)), Math.Max(0, Math.Max(below.y, above.y)),
                    Math.Max(0, Math.Max(below.z, above.z))).magnitude <= radius;
            }));
    }
}
