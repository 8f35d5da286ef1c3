/*
 * Wraps an enum value with value equality, so two wrappers are equal when their enum values are
 * equal. Hash codes come from the wrapped value, so equal wrappers hash alike.
 */
using Foundation;

namespace MacPropertyGrid.VisualDesign.Wrappers
{
	[Register ("VDEnumWrapper")]
	public class VDEnumWrapper : ObjectWrapper<System.Enum>
	{
		public VDEnumWrapper (System.Enum obj) : base (obj)
		{
		}

		public bool Equals (VDEnumWrapper obj)
		{
			// The cast to object makes this a reference check instead of a call back into the
			// overloaded == operator.
			if (obj == (object)null) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			return WrappedObject.Equals(obj.WrappedObject);
		}
		public override bool Equals (object obj)
		{
			var wrapper = obj as VDEnumWrapper;
			if (wrapper == null) {
				return false;
			}
			return this.Equals(wrapper);
		}
		public override int GetHashCode ()
		{
			return WrappedObject.GetHashCode ();
		}
		public static bool operator == (VDEnumWrapper a, VDEnumWrapper b)
		{
			// Two nulls compare equal, and a null never equals a non-null wrapper.
			return (a is null) ?
				b is null :
				a.Equals(b);
		}
		public static bool operator != (VDEnumWrapper a, VDEnumWrapper b)
		{
			return !(a == b);
		}
	}
}
