// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, Collision2D, Physics2D): bodies move by velocity and gravity each fixed step; axis-aligned boxes push apart and send the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public class Rigidbody2D : Component
    {
        const float AngularDrag = 0.05f;
        /// <summary>
        /// Mass is always 1 here because nothing sets it, while Unity's Rigidbody2D exposes a
        /// settable mass.
        /// </summary>
        float bodyMass = 1f;
        float gravityFactor = 1f;
        internal Vector2 force;
        internal float torque;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }

        public float gravityScale
        {
            get { return gravityFactor; }
            set { gravityFactor = value; }
        }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
                return;
            if (mode == ForceMode2D.Impulse)
                velocity += force / bodyMass;
            else
                this.force += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
                return;
            if (mode == ForceMode2D.Impulse)
                angularVelocity += torque / Inertia() * Mathf.Rad2Deg;
            else
                this.torque += torque;
        }

        // A box's moment about its centre; with no collider the body does not turn (as Box2D).
        internal float Inertia()
        {
            // Only the first box collider found on this body counts, while Unity sums all
            // colliders attached to the body.
            foreach (Collider2D c in Physics2D.colliders)
            {
                BoxCollider2D box = c as BoxCollider2D;
                if (box != null && c.Body() == this)
                {
                    Vector2 s = box.WorldSize();
                    float inertia = bodyMass * (s.x * s.x + s.y * s.y) / 12f;
                    return inertia > 0f ? inertia : float.PositiveInfinity;
                }
            }
            return float.PositiveInfinity;
        }

        internal bool Simulates()
        {
            return this != null && gameObject.activeInHierarchy;
        }

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Static)
                return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (Physics2D.gravity * gravityFactor + force / bodyMass) * dt;
                if (torque != 0f)
                    angularVelocity += torque / Inertia() * Mathf.Rad2Deg * dt;
                angularVelocity *= 1f / (1f + dt * AngularDrag);
            }
            force = Vector2.zero;
            torque = 0f;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (angularVelocity != 0f)
                transform.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * transform.rotation;
        }

        void Awake()
        {
            Physics2D.Hook();
            if (!Physics2D.bodies.Contains(this))
                Physics2D.bodies.Add(this);
        }

        void OnEnable()
        {
            Awake();
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal Rigidbody2D stepBody;

        // The body on this object or the nearest parent, as Unity attaches colliders to bodies.
        internal Rigidbody2D Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Rigidbody2D b in Physics2D.bodies)
                    if (b != null && b.transform == t)
                        return b;
            }
            return null;
        }

        internal bool Live()
        {
            return this != null && enabled && gameObject.activeInHierarchy;
        }

        internal virtual Vector2 WorldSize()
        {
            return Vector2.zero;
        }

        internal Vector2 WorldCenter()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
        }

        void OnEnable()
        {
            Physics2D.Hook();
            if (!Physics2D.colliders.Contains(this))
                Physics2D.colliders.Add(this);
        }

        // Contacts end at once; their exit messages go out at the next fixed step (Unity's callbacksOnDisable).
        void OnDisable()
        {
            Physics2D.Drop(this);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 boxSize = Vector2.one;

        public Vector2 size
        {
            get { return boxSize; }
            set { boxSize = value; }
        }

        /// <summary>
        /// Rotation is ignored, so the box stays axis-aligned in world space, while Unity's
        /// BoxCollider2D turns with its transform.
        /// </summary>
        internal override Vector2 WorldSize()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(boxSize.x * s.x), Math.Abs(boxSize.y * s.y));
        }
    }

    /// <summary>
    /// This carries only the other collider, while Unity's Collision2D also gives contact points,
    /// relative velocity and both bodies.
    /// </summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Physics2D
    {
        // Touching boxes keep their contact within this gap (Unity's default contact offset).
        const float ContactOffset = 0.01f;
        static readonly Vector2 gravityValue = new Vector2(0f, -9.81f);
        static bool hooked;
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Contact> contacts = new List<Contact>();
        static readonly List<Contact> pendingExits = new List<Contact>();

        /// <summary>
        /// Gravity is read-only here, fixed at (0, -9.81), while Unity's Physics2D.gravity can be
        /// set.
        /// </summary>
        public static Vector2 gravity
        {
            get { return gravityValue; }
        }

        class Contact
        {
            public Collider2D a;
            public Collider2D b;
            public bool trigger;

            public bool Same(Contact o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }
        }

        internal static void Hook()
        {
            if (hooked)
                return;
            hooked = true;
            Player.FixedStep += Step;
        }

        internal static void Drop(Collider2D c)
        {
            for (int i = contacts.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(contacts[i].a, c) || ReferenceEquals(contacts[i].b, c))
                {
                    pendingExits.Add(contacts[i]);
                    contacts.RemoveAt(i);
                }
            }
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            bodies.RemoveAll(b => b == null);
            colliders.RemoveAll(c => c == null);

            Contact[] dropped = pendingExits.ToArray();
            pendingExits.Clear();
            foreach (Contact c in dropped)
                Send(c, "Exit");

            foreach (Rigidbody2D b in bodies.ToArray())
                if (b.Simulates())
                    b.Integrate(dt);

            List<Collider2D> live = colliders.FindAll(c => c.Live());
            foreach (Collider2D c in live)
                c.stepBody = c.Body();
            Separate(live);

            List<Contact> now = new List<Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Contact c = Touching(live[i], live[j]);
                    if (c != null)
                        now.Add(c);
                }
            }

            List<Contact> before = new List<Contact>(contacts);
            contacts.Clear();
            List<Contact> entered = new List<Contact>();
            foreach (Contact c in now)
            {
                Contact old = before.Find(o => o.Same(c) && o.trigger == c.trigger);
                if (old != null)
                {
                    before.Remove(old);
                    contacts.Add(old);
                }
                else
                {
                    entered.Add(c);
                }
            }
            List<Contact> stayed = new List<Contact>(contacts);

            foreach (Contact c in before)
                Send(c, "Exit");
            foreach (Contact c in stayed)
                if (contacts.Contains(c) && c.a.Live() && c.b.Live())
                    Send(c, "Stay");
            foreach (Contact c in entered)
            {
                if (c.a.Live() && c.b.Live())
                {
                    contacts.Add(c);
                    Send(c, "Enter");
                }
            }
        }

        static void Send(Contact c, string phase)
        {
            string message = (c.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            SendTo(c.a, c.b, message, c.trigger);
            SendTo(c.b, c.a, message, c.trigger);
        }

        // To the collider's object and, when the body sits on a parent, to the body's object too.
        static void SendTo(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self == null || self.gameObject == null)
                return;
            object arg = trigger ? (object)other : new Collision2D(other);
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = self.Body();
            if (body != null && body.gameObject != go && body.gameObject != null)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Collider2D a, Collider2D b, float gap, out float ox, out float oy)
        {
            Vector2 ca = a.WorldCenter(), sa = a.WorldSize() / 2f;
            Vector2 cb = b.WorldCenter(), sb = b.WorldSize() / 2f;
            ox = Math.Min(ca.x + sa.x, cb.x + sb.x) - Math.Max(ca.x - sa.x, cb.x - sb.x);
            oy = Math.Min(ca.y + sa.y, cb.y + sb.y) - Math.Max(ca.y - sa.y, cb.y - sb.y);
            return ox > -gap && oy > -gap;
        }

        // Which pair meets: one side needs a body (a dynamic one for a collision); colliders of one body never meet.
        static Contact Touching(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.stepBody, rb = b.stepBody;
            if ((ra == null && rb == null) || ra == rb)
                return null;
            bool trigger = a.isTrigger || b.isTrigger;
            if (!trigger && !Dynamic(ra) && !Dynamic(rb))
                return null;
            float ox, oy;
            if (!Overlap(a, b, trigger ? 0f : ContactOffset, out ox, out oy))
                return null;
            return new Contact { a = a, b = b, trigger = trigger };
        }

        static bool Dynamic(Rigidbody2D b)
        {
            return b != null && b.bodyType == RigidbodyType2D.Dynamic;
        }

        // Overlapping solid boxes are pushed apart along the shallower axis, and the velocity into the contact is dropped.
        static void Separate(List<Collider2D> live)
        {
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (a.isTrigger || b.isTrigger)
                        continue;
                    Rigidbody2D ra = a.stepBody, rb = b.stepBody;
                    bool da = Dynamic(ra), db = Dynamic(rb);
                    float ox, oy;
                    if (ra == rb || (!da && !db) || !Overlap(a, b, 0f, out ox, out oy) || ox <= 0f || oy <= 0f)
                        continue;
                    Vector2 d = a.WorldCenter() - b.WorldCenter();
                    Vector2 push = ox < oy ? new Vector2(d.x >= 0f ? ox : -ox, 0f) : new Vector2(0f, d.y >= 0f ? oy : -oy);
                    float share = da && db ? 0.5f : 1f;
                    if (da)
                        Push(ra, push * share);
                    if (db)
                        Push(rb, -push * share);
                }
            }
        }

        /// <summary>
        /// Only the position and the velocity into the contact change, so there is no friction or
        /// bounce, while Unity applies the colliders' physics material.
        /// </summary>
        static void Push(Rigidbody2D body, Vector2 push)
        {
            Vector3 p = body.transform.position;
            body.transform.position = new Vector3(p.x + push.x, p.y + push.y, p.z);
            Vector2 v = body.velocity;
            if (push.x != 0f && v.x * push.x < 0f)
                v.x = 0f;
            if (push.y != 0f && v.y * push.y < 0f)
                v.y = 0f;
            body.velocity = v;
        }
    }
}
