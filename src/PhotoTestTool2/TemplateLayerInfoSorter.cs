/*
 * Orders template layers first by kind and then by Photoshop layer index, both in descending
 * order, with nulls first.
 */
using PhotoTestTool2.TemplateExport;
using System.Collections;
using System.Collections.Generic;

namespace PhotoTestTool2
{
	public class TemplateLayerInfoSorter : IComparer<TemplateLayerInfoBase>, IComparer
	{
		/// <summary>
		/// The numbers set the order: IMAGE (4) before SPRITE (3) before FACE_WARP (2) before
		/// NORMAL (0), because Compare negates the comparison.
		/// </summary>
		protected enum ComparableLayerType
		{
			NORMAL = 0,
			FACE_WARP = 2,
			SPRITE = 3,
			IMAGE = 4,
		}

		public int Compare(TemplateLayerInfoBase layer1, TemplateLayerInfoBase layer2)
		{
			if (layer1 == layer2)
				return 0;

			if (layer1 == null)
				return -1;

			if (layer2 == null)
				return 1;

			var layerType1 = GetLayerType(layer1);
			var layerType2 = GetLayerType(layer2);

			var result = -Comparer<int>.Default.Compare((int)layerType1, (int)layerType2);
			if (result != 0)
				return result;

			var layerIndexPriority1 = GetLayerIndexPriority(layer1);
			var layerIndexPriority2 = GetLayerIndexPriority(layer2);

			return -Comparer<double>.Default.Compare(layerIndexPriority1, layerIndexPriority2);
		}

		/// <summary>
		/// Objects that are not template layers become null and so sort first.
		/// </summary>
		public int Compare(object x, object y) => Compare(x as TemplateLayerInfoBase, y as TemplateLayerInfoBase);

		protected ComparableLayerType GetLayerType(TemplateLayerInfoBase layerInfo)
		{
			if (layerInfo.LayerType == TemplateLayerType.SPRITE)
				return ComparableLayerType.SPRITE;

			if (layerInfo.LayerType == TemplateLayerType.FACE_WARP_MESH)
				return ComparableLayerType.FACE_WARP;

			if (layerInfo.LayerType == TemplateLayerType.IMAGE)
				return ComparableLayerType.IMAGE;

			return ComparableLayerType.NORMAL;
		}

		/// <summary>
		/// Subtracts a small offset. For layers of the same kind at index 5, a plain layer (5.0)
		/// sorts before a mask (4.9), which sorts before a displacement map (4.8).
		/// </summary>
		protected double GetLayerIndexPriority(TemplateLayerInfoBase layerInfo)
		{
			double priority = layerInfo.PsLayerIndex;
			if (layerInfo is TemplateMaskInfo)
				priority -= 0.1;
			else if (layerInfo is TemplateDisplacementMapInfo)
				priority -= 0.2;

			return priority;
		}
	}
}
