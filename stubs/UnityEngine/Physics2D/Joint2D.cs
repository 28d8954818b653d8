// Stand-in for the Unity engine: the 2D joints. They hold their data; an enabled hinge or fixed joint keeps
// its body's anchor on the connected anchor (World2D.pin), which is as far as the plain physics goes.
using System;

namespace UnityEngine
{
    public abstract class Joint2D : Behaviour
    {
        Rigidbody2D connected;
        // Left out of Instantiate's copies (readonly), so a copy sets its anchors up where it is placed.
        internal sealed class Setup { public bool configured; }
        internal readonly Setup setup = new Setup();

        public bool enableCollision;

        public Rigidbody2D connectedBody { get { return connected; } set { connected = value; setup.configured = false; } }
        public Rigidbody2D attachedRigidbody { get { return World2D.bodyOf(go, false); } }

        internal override void attach(GameObject owner) { base.attach(owner); World2D.add(this); }
        internal bool live { get { return !destroyed && go != null && enabledFlag && go.activeInHierarchy; } }
    }

    public abstract class AnchoredJoint2D : Joint2D
    {
        Vector2 anchorL, connectedL;
        internal float refAngle;
        public bool autoConfigureConnectedAnchor = true;

        public Vector2 anchor { get { return anchorL; } set { anchorL = value; setup.configured = false; } }
        public Vector2 connectedAnchor { get { return connectedL; } set { connectedL = value; autoConfigureConnectedAnchor = false; } }

        internal Vector2 worldAnchor()
        {
            Vector3 p = transform.TransformPoint(new Vector3(anchorL.x, anchorL.y, 0f));
            return new Vector2(p.x, p.y);
        }
        internal Vector2 worldConnectedAnchor()
        {
            if (connectedBody == null) return connectedL;
            Vector3 p = connectedBody.transform.TransformPoint(new Vector3(connectedL.x, connectedL.y, 0f));
            return new Vector2(p.x, p.y);
        }
        /// <summary>With autoConfigureConnectedAnchor, the connected anchor is where the anchor stands now.</summary>
        internal void configure()
        {
            if (setup.configured) return;
            setup.configured = true;
            refAngle = relativeAngle();
            if (!autoConfigureConnectedAnchor) return;
            Vector2 w = worldAnchor();
            if (connectedBody == null) { connectedL = w; return; }
            Vector3 l = connectedBody.transform.InverseTransformPoint(new Vector3(w.x, w.y, 0f));
            connectedL = new Vector2(l.x, l.y);
        }
        internal float relativeAngle()
        {
            Rigidbody2D a = attachedRigidbody;
            float own = a != null ? a.rotation : transform.eulerAngles.z;
            return own - (connectedBody != null ? connectedBody.rotation : 0f);
        }
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public float referenceAngle { get { return refAngle; } }
    }

    public class FixedJoint2D : AnchoredJoint2D
    {
        public float referenceAngle { get { return refAngle; } }
    }
}
