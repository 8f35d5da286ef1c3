/*
 * Immutable record of a panel's name, id, visible and obscured flags, set once in the constructor.
 */
namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
	public class PanelInfo {
		public readonly string name;
		public readonly string id;
		public readonly bool visible;
		public readonly bool obscured;

		public PanelInfo(string name, string id, bool visible, bool obscured) {
			this.name = name;
			this.id = id;
			this.visible = visible;
			this.obscured = obscured;
		}
	}
}
