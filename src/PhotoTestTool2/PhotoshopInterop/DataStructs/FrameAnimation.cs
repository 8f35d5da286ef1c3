/*
 * Keeps frames both in insertion order and by ID. AddFrame sets each frame's index to the list
 * count, so it matches its list position. A duplicate id throws from Dictionary.Add after the
 * frame is already in the list.
 */
using System.Collections.Generic;

namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
	public class FrameAnimation {
		public readonly IList<FrameInfo> ByIndex;
		public readonly IDictionary<int, FrameInfo> ByID;

		public void AddFrame(int id, int delay, FrameReplaceType dispose) {
			var frame = new FrameInfo(id, ByIndex.Count, delay, dispose);
			ByIndex.Add(frame);
			ByID.Add(frame.id, frame);
		}

		public void AddDefaultFrame() {
			AddFrame(-1, 1, FrameReplaceType.DISP);
		}

		public FrameAnimation() {
			ByIndex = new List<FrameInfo>();
			ByID = new Dictionary<int, FrameInfo>();
		}
	}
}
