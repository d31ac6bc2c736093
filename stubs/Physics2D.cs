// Stand-in for the Unity 4 engine API: 2D colliders and the point raycast used for touches.
using System;

namespace UnityEngine {

	public class Collider2D : Behaviour {
	}

	/// <summary>An axis-aligned box of size times |localScale|, centred on the object's position.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal Vector2 WorldSize() {
			Vector3 scale = transform.localScale;
			return new Vector2(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y));
		}

		internal bool Contains(Vector2 point) {
			Vector2 extent = WorldSize();
			Vector3 centre = transform.position;
			return Math.Abs(point.x - centre.x) * 2 <= extent.x && Math.Abs(point.y - centre.y) * 2 <= extent.y;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		/// <summary>
		/// Only the point test (zero direction): the newest live box containing the origin.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			if (direction.x != 0 || direction.y != 0) {
				throw new NotSupportedException("only a zero direction (a point test) is supported");
			}
			RaycastHit2D hit = new RaycastHit2D();
			foreach (GameObject go in Engine.Objects) {
				if (go.IsDying) {
					continue;
				}
				foreach (Component c in go.components) {
					BoxCollider2D box = c as BoxCollider2D;
					if (box != null && box.Contains(origin) && (hit.collider == null || box.serial > hit.collider.serial)) {
						hit.collider = box;
					}
				}
			}
			return hit;
		}
	}
}
