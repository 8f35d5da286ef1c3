/*
 * Lets one Photoshop layer or layer set be seen alone. The constructor records the visibility of
 * layers and sets down to Depth levels and hides those that were visible. showLayerOrSet then
 * shows a target together with every enclosing set, after first hiding the previously shown chain.
 * Dispose hides the last chain and shows again everything recorded as visible, so a using block
 * around the work restores the document's visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photoshop;

namespace PhotoTestTool2.TemplateExport;

public class ExclusiveVisibility : IDisposable {
	public readonly Document doc;
	readonly Dictionary<int, bool> layersVisibilityState;
	PsLayerOrSetWrapper previousLayerOrSet;
	bool disposed;


	public int Depth { get; }

	public Document Document => doc;

	protected void saveVisibilityStateRecursive(ArtLayers layers, LayerSets sets, int currentDepth) {
		foreach (ArtLayer layer in layers) {
			var id = layer.id;
			bool isVisible = PhotoUtils.GetLayerVisibilityById(doc, id);
            
			// Dictionary.Add throws if an id is recorded twice.
			layersVisibilityState.Add(id, isVisible);
		}

		foreach (LayerSet set in sets) {
			var setId = set.id;
			bool isVisible = PhotoUtils.GetLayerVisibilityById(doc, setId);
			layersVisibilityState.Add(setId, isVisible);
            
			var layers2 = set.ArtLayers;
			var sets2 = set.LayerSets;

			// The top level counts as depth 1. With Depth 1, only top-level layers and sets are
			// recorded, and their children keep their state.
			if (currentDepth < Depth)
				saveVisibilityStateRecursive(layers2, sets2, currentDepth + 1);
		}
	}

	protected void saveVisibilityStateAndHide(ArtLayers layers, LayerSets sets) {
		saveVisibilityStateRecursive(layers, sets, 1);

		var idsToHide = layersVisibilityState.Where(x => x.Value).Select(x => x.Key);
		PhotoUtils.SetLayersVisibilityByIds(doc, idsToHide, false);
	}

	protected void EnableExclusiveVisibility2() {
		ArtLayers layers = doc.ArtLayers;
		LayerSets sets = doc.LayerSets;

		saveVisibilityStateAndHide(layers, sets);
	}

	public void showLayer(ArtLayer layer) {
		showLayerOrSet(layer.AsWrapper());
	}

	public void showSet(LayerSet set) {
		showLayerOrSet(set.AsWrapper());
	}

	protected void setVisibilityOfLayerAndItsParents(PsLayerOrSetWrapper layerOrSet, bool visible) {
		List<int> idsToChange = new List<int>();

		idsToChange.Add(layerOrSet.id);
		var parent = layerOrSet.Parent;
		// The walk stops at the first parent that is not a LayerSet.
		while (parent is LayerSet psSet) {
			idsToChange.Add(psSet.id);
			parent = psSet.Parent;
		}

		PhotoUtils.SetLayersVisibilityByIds(doc, idsToChange, visible);
	}

	public void showLayerOrSet(PsLayerOrSetWrapper layerOrSet) {
		// Wrappers are compared by UnderlyingObject, so showing the same layer through a new
		// wrapper does nothing.
		if (previousLayerOrSet != null && layerOrSet.UnderlyingObject == previousLayerOrSet.UnderlyingObject) {
			return;
		}
        
		if (previousLayerOrSet != null)
			setVisibilityOfLayerAndItsParents(previousLayerOrSet, false);
        
		previousLayerOrSet = layerOrSet;

		setVisibilityOfLayerAndItsParents(layerOrSet, true);
	}

	protected void DisableExclusiveVisibility2() {
		if (previousLayerOrSet != null)
			setVisibilityOfLayerAndItsParents(previousLayerOrSet, false);

		var idsToRestore = layersVisibilityState.Where(x => x.Value).Select(x => x.Key);
		PhotoUtils.SetLayersVisibilityByIds(doc, idsToRestore, true);
	}

	public bool WasVisible(ArtLayer layer) {
		int id = layer.id;
		// An id below the recorded depth counts as not visible.
		return layersVisibilityState.ContainsKey(id) && layersVisibilityState[id];
	}

	protected ExclusiveVisibility(Document doc, int depth) {
		Depth = depth;
		this.doc = doc;
		this.previousLayerOrSet = null;

		layersVisibilityState = new Dictionary<int, bool>();

		EnableExclusiveVisibility2();
	}

	public static ExclusiveVisibility Create(PsLayerOrSetWrapper layerOrSet) {
		// Depth is one plus the number of enclosing sets, so recording reaches the target's level;
		// for example, a layer in a set inside another set gives a depth of 3.
		int depth = 1;
		var parent = layerOrSet.Parent;
		while (parent is LayerSet psSet) {
			parent = psSet.Parent;
			depth++;
		}

		var res = new ExclusiveVisibility(PhotoUtils.GetParentDocument(layerOrSet), depth);
		res.showLayerOrSet(layerOrSet);
		return res;
	}

	public static ExclusiveVisibility Create(ArtLayer layer) {
		return Create(layer.AsWrapper());
	}

	public static ExclusiveVisibility Create(LayerSet set) {
		return Create(set.AsWrapper());
	}

	public static ExclusiveVisibility Create(Document psDoc, TemplateOrientationInfo orientationInfo) {
		// Universal-orientation templates record only the top level, while other templates record
		// two levels.
		int depth = 2;
		if (orientationInfo.Orientation == TemplateOrientation.Universal) {
			depth = 1;
		}

		return new ExclusiveVisibility(psDoc, depth);
	}

	public static ExclusiveVisibility Create(Document doc, int depth) {
		return new ExclusiveVisibility(doc, depth);
	}

	#region IDisposable implementation

	void Dispose(bool disposing) {
		// A second call to Dispose does nothing.
		if (disposed)
			return;

		if (disposing)
			DisableExclusiveVisibility2();

		disposed = true;
	}

	public void Dispose() {
		Dispose(true);
		// Suppress finalization.
		GC.SuppressFinalize(this);
	}

	#endregion
}
