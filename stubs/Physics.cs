// Stand-in for the Unity engine, not the engine: 2D bodies and boxes on a plain step, no physics
// engine; the only response to a contact is that a dynamic body stops at a fixed box.
using System.Collections.Generic;

namespace UnityEngine;

public enum RigidbodyType2D
{
    Dynamic, Kinematic, Static
}

public enum ForceMode2D
{
    Force, Impulse
}

public class Rigidbody2D : Component
{
    private Vector2 _force;

    public Vector2 velocity { get; set; }
    public RigidbodyType2D bodyType { get; set; }
    public float mass { get; set; } = 1;

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
    {
        if (mode == ForceMode2D.Force)
        {
            _force += force;
        }
        else if (bodyType == RigidbodyType2D.Dynamic)
        {
            velocity += force / mass;
        }
    }

    /// <summary>
    /// No gravity acts here, while in Unity a dynamic body falls by default.
    /// </summary>
    internal void Move(float deltaTime)
    {
        if (bodyType == RigidbodyType2D.Dynamic)
        {
            velocity += _force / mass * deltaTime;
        }

        _force = default;
        if (bodyType != RigidbodyType2D.Static && (velocity.x != 0 || velocity.y != 0))
        {
            transform.position += (Vector3) (velocity * deltaTime);
        }
    }
}

public class Collider2D : Behaviour
{
    public bool isTrigger { get; set; }
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = new Vector2(1, 1);
}

public class Collision2D
{
    public GameObject gameObject { get; init; }
}

internal static class Physics2D
{
    private static HashSet<(BoxCollider2D, BoxCollider2D)> _touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

    internal static void Step(List<GameObject> objects)
    {
        List<BoxCollider2D> boxes = new List<BoxCollider2D>();
        foreach (GameObject go in objects)
        {
            go.GetComponent<Rigidbody2D>()?.Move(Time.deltaTime);
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            if (box != null && box.enabled)
            {
                boxes.Add(box);
            }
        }

        HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                BoxCollider2D a = boxes[i], b = boxes[j];
                if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a, b)
                    && touching.Add((a, b)) && !_touching.Contains((a, b)))
                {
                    Enter(a, b);
                    Enter(b, a);
                }
            }
        }

        _touching = touching;
    }

    private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
    {
        Vector3 distance = a.transform.position - b.transform.position;
        Vector3 scaleA = a.transform.localScale, scaleB = b.transform.localScale;
        // Boxes are compared as axis-aligned, ignoring rotation, while Unity turns colliders with
        // their transforms.
        return System.Math.Abs(distance.x) * 2 <= a.size.x * scaleA.x + b.size.x * scaleB.x
               && System.Math.Abs(distance.y) * 2 <= a.size.y * scaleA.y + b.size.y * scaleB.y;
    }

    // A dynamic body that begins to touch a fixed box stops; then the enter message goes out.
    private static void Enter(Collider2D self, Collider2D other)
    {
        Rigidbody2D body = self.GetComponent<Rigidbody2D>();
        if (body?.bodyType == RigidbodyType2D.Dynamic && !other.isTrigger && other.GetComponent<Rigidbody2D>()?.bodyType != RigidbodyType2D.Dynamic)
        {
            body.velocity = default;
        }

        bool trigger = self.isTrigger || other.isTrigger;
        // Only enter messages exist here, with no stay or exit messages as in Unity.
        Engine.SendAll(self.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
    }
}
