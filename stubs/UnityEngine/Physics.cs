// Stand-in for the Unity engine: plain rigid bodies and sphere colliders that report their touches, with no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag = 0, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic = false;
		Vector3 force, torque;

		public Quaternion rotation {
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) velocity += f / mass;
			else force += f;
		}

		public void AddTorque(Vector3 t) { torque += t; }
		public void AddRelativeTorque(Vector3 t) { torque += transform.rotation * t; }

		// Applies the forces, then moves and turns the body by its velocities.
		internal void Step(float dt)
		{
			if (!isKinematic) {
				velocity += (force / mass + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * dt;
				velocity *= Mathf.Clamp01(1 - drag * dt);
				angularVelocity += torque / mass * dt;
				angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
				transform.position += velocity * dt;
				float w = angularVelocity.magnitude;
				if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			force = torque = Vector3.zero;
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float worldRadius {
			get { Vector3 s = transform.localScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	internal static class Physics
	{
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

		internal static void Step(GameObject[] scene)
		{
			GameObject[] active = scene.Where(o => o.activeInHierarchy && !o.destroyed).ToArray();
			foreach (Rigidbody r in active.SelectMany(o => o.components.OfType<Rigidbody>()).ToArray()) r.Step(Time.fixedDeltaTime);
			SphereCollider[] all = active.SelectMany(o => o.components.OfType<SphereCollider>()).Where(c => c.enabled).ToArray();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					SphereCollider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject) continue;
					float reach = a.worldRadius + b.worldRadius;
					if ((a.transform.position - b.transform.position).sqrMagnitude >= reach * reach) continue;
					bool was = touching.Contains((a, b));
					now.Add((a, b));
					// Trigger messages are sent with no Rigidbody on either side, unlike Unity,
					// which needs one on at least one of the pair.
					if (a.isTrigger || b.isTrigger) {
						string message = was ? "OnTriggerStay" : "OnTriggerEnter";
						Send(a, message, b);
						Send(b, message, a);
					} else if (!was) {
						// Solid contacts get only OnCollisionEnter; Unity also sends
						// OnCollisionStay and OnCollisionExit, which this stub never does.
						Send(a, "OnCollisionEnter", Hit(a, b));
						Send(b, "OnCollisionEnter", Hit(b, a));
					}
				}
			}
			// Pairs that parted while both stay in the scene; a destroyed or disabled collider leaves silently.
			var present = new HashSet<SphereCollider>(all);
			foreach (var (a, b) in touching) {
				if (!now.Contains((a, b)) && present.Contains(a) && present.Contains(b) && (a.isTrigger || b.isTrigger)) {
					Send(a, "OnTriggerExit", b);
					Send(b, "OnTriggerExit", a);
				}
			}
			touching = now;
		}

		// The contact lies on the other's surface; its normal points from the other toward the receiver.
		static Collision Hit(SphereCollider receiver, SphereCollider other)
		{
			Vector3 normal = (receiver.transform.position - other.transform.position).normalized;
			var contact = new ContactPoint { point = other.transform.position + normal * other.worldRadius, normal = normal };
			return new Collision { gameObject = other.gameObject, contacts = new[] { contact } };
		}

		static void Send(Collider receiver, string message, object value)
		{
			foreach (MonoBehaviour m in receiver.gameObject.components.OfType<MonoBehaviour>().ToArray()) m.Call(message, value);
		}
	}
}
