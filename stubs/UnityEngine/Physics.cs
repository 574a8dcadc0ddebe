// A plain stand-in for the Unity engine, not the engine: bodies, kinematic ones too, move by their
// velocity, and a dynamic one also falls and is pulled by its springs. There is no collision
// finding: the caller delivers a contact with gameObject.SendMessage("OnTriggerEnter2D", otherCollider).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// A kinematic body keeps its velocity and moves by it, but neither falls nor is pulled.
        /// </summary>
        public bool isKinematic;

        internal void Move(float seconds)
        {
            if (!isKinematic)
            {
                velocity.y -= 9.81f * seconds;
                foreach (SpringJoint2D spring in gameObject.components.OfType<SpringJoint2D>().Where(s => s.enabled && s.connectedBody != null))
                {
                    Vector2 toAnchor = (Vector2)spring.connectedBody.transform.position + spring.connectedAnchor - (Vector2)transform.position;
                    float length = toAnchor.magnitude, stiffness = (float)Math.Pow(2 * Math.PI * spring.frequency, 2);
                    if (length > 0)
                        velocity += toAnchor * ((length - spring.distance) / length * stiffness * seconds);
                }
            }
            transform.position += (Vector3)(velocity * seconds);
        }
    }

    public class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
        public float distance, frequency;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
    }
}
