/*
 * Holds one layer's animated properties and compares two sets at graded levels. Compare reports
 * whether the region can be copied, which needs the same bounds, transform points and visibility.
 * It also reports whether the image can be copied, which additionally needs equal opacities and
 * styles. Equals and the operators rely on Compare's equals flag.
 */
using GeometryPrimitives;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
	public class AnimatedProperties : System.IEquatable<AnimatedProperties> {
		public readonly RectangleD Bounds;
		public readonly IReadOnlyList<Point2D> NonAffineTransform;
		public readonly double FillOpacity;
		public readonly double Opacity;
		public readonly string Styles;
		public readonly bool Visible;

		public AnimatedProperties(RectangleD Bounds,
			List<Point2D> NonAffineTransform,
			double FillOpacity,
			double Opacity,
			string Styles,
			bool Visible) {
			this.Bounds = Bounds;
			this.NonAffineTransform = NonAffineTransform;
			this.FillOpacity = FillOpacity;
			this.Opacity = Opacity;
			this.Styles = Styles;
			this.Visible = Visible;
		}

		public ComparationResult Compare(AnimatedProperties obj) {
			// The default struct has every flag false, which is what a null argument gets.
			ComparationResult result = default;
			if (obj is null) {
				return result;
			}
			if (ReferenceEquals(this, obj)) {
				result.equals = result.canCopyImage = result.canCopyImageIgnoringMask = result.canCopyRegion = true;
				return result;
			}
			// SequenceEqual requires the same points in the same order.
			result.canCopyRegion = Bounds.ReallyEquals(obj.Bounds) &&
				NonAffineTransform.SequenceEqual(obj.NonAffineTransform) &&
				Visible.Equals(obj.Visible);
			result.canCopyImageIgnoringMask = result.canCopyRegion &&
				FillOpacity.Equals(obj.FillOpacity) &&
				Opacity.Equals(obj.Opacity) &&
				Styles.Equals(obj.Styles);
			// equals and canCopyImage both take the image-ignoring-mask result, which already
			// implies canCopyRegion.
			result.equals = result.canCopyImage = result.canCopyImageIgnoringMask;
			return result;
		}

		public struct ComparationResult {
			public bool equals;
			public bool canCopyRegion;
			public bool canCopyImageIgnoringMask;
			public bool canCopyImage;
			public bool canCopyMask;
		}

		public bool Equals(AnimatedProperties obj) {
			return Compare(obj).equals;
		}

		public override bool Equals(object obj) {
			if (obj is null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }

			// Requires the exact runtime type, so an instance of a derived type never equals a
			// base one.
			return obj.GetType() == GetType()
				? Equals(obj as AnimatedProperties)
				: false;
		}

		public static bool operator ==(AnimatedProperties obj1, AnimatedProperties obj2) {
			// Two nulls are equal; null against a non-null instance is not.
			return (obj1 is null)
				? obj2 is null
				: obj1.Equals(obj2);
		}

		public static bool operator !=(AnimatedProperties obj1, AnimatedProperties obj2) {
			return !(obj1 == obj2);
		}

		private int GetHash(double[] array) {
			var hash = array.Length;
			for (var i = 0; i < array.Length; ++i) {
				hash = hash * 314159 + array[i].GetHashCode();
			}
			return hash;
		}

		public override int GetHashCode() {
			return
				Bounds.GetHashCode() ^
				NonAffineTransform.GetHashCode() ^
				FillOpacity.GetHashCode() ^
				Opacity.GetHashCode() ^
				Styles.GetHashCode() ^
				Visible.GetHashCode();
		}
	}
}
