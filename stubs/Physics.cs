// Stand-in for the engine's physics, run in the fixed step: bodies under gravity, colliders as
// axis-aligned boxes around their object, solid colliders on the Ground layer holding bodies up,
// trigger enter messages, and a sphere cast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum ForceMode { Acceleration }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic;
    public bool useGravity = true;
    internal Vector3 mAcceleration;

    public void AddForce(float x, float y, float z, ForceMode mode) => mAcceleration += new Vector3(x, y, z);
    public void MoveRotation(Quaternion rot) => transform.rotation = rot;
}

public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
    public Vector3 center;

    internal virtual Vector3 Extents => Vector3.zero;
    internal Vector3 Min => transform.position + transform.rotation * center - Extents;
    internal Vector3 Max => transform.position + transform.rotation * center + Extents;

    public Vector3 ClosestPointOnBounds(Vector3 p) =>
        new Vector3(Math.Clamp(p.x, Min.x, Max.x), Math.Clamp(p.y, Min.y, Max.y), Math.Clamp(p.z, Min.z, Max.z));

    internal bool Overlaps(Collider o)
    {
        Vector3 min = Min, max = Max, oMin = o.Min, oMax = o.Max;
        return min.x < oMax.x && oMin.x < max.x && min.y < oMax.y && oMin.y < max.y && min.z < oMax.z && oMin.z < max.z;
    }
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;

    internal override Vector3 Extents => size * 0.5f;
}

public class CapsuleCollider : Collider
{
    public float radius = 0.5f, height = 2f;

    internal override Vector3 Extents => new Vector3(radius, height / 2f, radius);
}

public struct RaycastHit
{
    public float distance;
    public Vector3 point;
}

public struct LayerMask
{
    // The project's layers, as its tag manager holds them: the engine's own, then Ground.
    static readonly string[] sLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground" };

    public static int NameToLayer(string layerName) => Array.IndexOf(sLayers, layerName);
    public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
}

public static class Physics
{
    static readonly Vector3 sGravity = new Vector3(0, -9.81f, 0);
    internal static HashSet<(Collider, Collider)> sTouching = new HashSet<(Collider, Collider)>();

    static List<Collider> Colliders() => PlayerLoop.Live<Collider>().Where(c => c.enabled).ToList();

    // src/ casts only straight down, so the sphere drops from the origin until it first rests on
    // the top of a box of the mask; boxes that it starts inside or under are not hit.
    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = new RaycastHit { distance = float.MaxValue };
        foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            Vector3 top = c.ClosestPointOnBounds(new Vector3(origin.x, c.Max.y, origin.z));
            float across = Vector3.Distance(top, new Vector3(origin.x, top.y, origin.z));
            float distance = origin.y - MathF.Sqrt(radius * radius - across * across) - top.y;
            if (across <= radius && distance >= 0f && distance <= maxDistance && distance < hitInfo.distance)
            {
                hitInfo = new RaycastHit { distance = distance, point = top };
            }
        }
        return hitInfo.distance < float.MaxValue;
    }

    internal static void Simulate()
    {
        List<Collider> colliders = Colliders();
        List<Collider> ground = colliders.Where(c => !c.isTrigger && c.gameObject.layer == LayerMask.NameToLayer("Ground")).ToList();
        List<Rigidbody> bodies = PlayerLoop.Live<Rigidbody>();
        foreach (Rigidbody rb in bodies.Where(rb => !rb.isKinematic))
        {
            rb.velocity += ((rb.useGravity ? sGravity : Vector3.zero) + rb.mAcceleration) * Time.deltaTime;
            rb.transform.position += rb.velocity * Time.deltaTime;
            foreach (Collider body in colliders.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
            {
                ground.Where(g => g.gameObject != rb.gameObject && body.Overlaps(g)).ToList().ForEach(g => PushOut(rb, body, g));
            }
        }
        bodies.ForEach(rb => rb.mAcceleration = Vector3.zero);

        // A pair with a trigger that starts to overlap sends OnTriggerEnter to both objects' scripts.
        HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            foreach (Collider b in colliders.Skip(i + 1))
            {
                Collider a = colliders[i];
                if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b))
                {
                    touching.Add((a, b));
                }
            }
        }
        foreach ((Collider a, Collider b) in touching.Except(sTouching).ToList())
        {
            a.GetComponents<MonoBehaviour>().ToList().ForEach(m => PlayerLoop.Call(m, "OnTriggerEnter", b));
            b.GetComponents<MonoBehaviour>().ToList().ForEach(m => PlayerLoop.Call(m, "OnTriggerEnter", a));
        }
        sTouching = touching;
    }

    // Moves the body out along the shallower of x and y; resting on top, friction slows it.
    static void PushOut(Rigidbody rb, Collider body, Collider g)
    {
        float up = g.Max.y - body.Min.y, down = body.Max.y - g.Min.y, right = g.Max.x - body.Min.x, left = body.Max.x - g.Min.x;
        Vector3 v = rb.velocity;
        if (Math.Min(up, down) <= Math.Min(left, right))
        {
            if (up < down && v.y < 0f)
            {
                v.x = Math.Sign(v.x) * Math.Max(0f, Math.Abs(v.x) + 0.6f * v.y);
            }
            rb.transform.position += new Vector3(0, up < down ? up : -down, 0);
            v.y = 0f;
        }
        else
        {
            rb.transform.position += new Vector3(right < left ? right : -left, 0, 0);
            v.x = 0f;
        }
        rb.velocity = v;
    }
}
