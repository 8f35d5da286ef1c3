using System.Runtime.Serialization;

namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
	[DataContract]
	public struct FrameInfo {
		[DataMember]
		public readonly int id;
		[DataMember]
		public readonly int delay;
		[DataMember]
		public readonly int index;
		public readonly FrameReplaceType dispose;

		/// <summary>
		/// Argument order is id, index, delay, dispose; dispose has no DataMember, so contract
		/// serialization leaves it out.
		/// </summary>
		public FrameInfo(int id, int index, int delay, FrameReplaceType dispose) {
			this.id = id;
			this.index = index;
			this.delay = delay;
			this.dispose = dispose;
		}
	}
}
