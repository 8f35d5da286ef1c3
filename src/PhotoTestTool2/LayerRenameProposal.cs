namespace PhotoTestTool2
{
	/// <summary>
	/// Что переименуем.
	/// </summary>
	public class LayerRenameProposal
	{
		/// <summary>
		/// Документ, в котором слой.
		/// </summary>
		public Photoshop.Document Document { get; }

		/// <summary>
		/// Переименуемый слой.
		/// </summary>
		public Photoshop.ArtLayer ArtLayer { get; }

		/// <summary>
		/// Переименуемая группа.
		/// </summary>
		public Photoshop.LayerSet LayerSet { get; }

		/// <summary>
		/// Его текущее имя.
		/// </summary>
		public string OriginalName { get; }

		/// <summary>
		/// Предлагаемое имя.
		/// </summary>
		public string ProposedName { get; }

		/// <summary>
		/// Это слой?
		/// </summary>
		public bool IsArtLayer => ArtLayer != null;

		/// <summary>
		/// Это группа?
		/// </summary>
		public bool IsLayerSet => LayerSet != null;

		/// <summary>
		/// Слой переименуется.
		/// </summary>
		public LayerRenameProposal(Photoshop.Document document, Photoshop.ArtLayer layer, string proposedName)
		{
			// Exactly one of ArtLayer and LayerSet is set, so IsArtLayer and IsLayerSet never both
			// hold.
			Document = document;
			ArtLayer = layer;
			LayerSet = null;
			// The name is read once here; later renames do not change OriginalName. A null layer
			// throws.
			OriginalName = layer.Name;
			ProposedName = proposedName;
		}

		/// <summary>
		/// Группа переименуется.
		/// </summary>
		public LayerRenameProposal(Photoshop.Document document, Photoshop.LayerSet layerSet, string proposedName)
		{
			Document = document;
			ArtLayer = null;
			LayerSet = layerSet;
			// The name is captured at construction, as for a layer. A null group throws.
			OriginalName = layerSet.Name;
			ProposedName = proposedName;
		}
	}
}
