/*
 * One sprite layer of a template. It saves and restores its bounds through the project XML model,
 * keyed by the layer's persistent id. On refresh it checks the layer's Photoshop link set against
 * its sprite group: UpdateLayerInfo either confirms the existing membership or joins the first
 * group of the parent orientation whose linked ids fit. When links and groups disagree it throws a
 * PsExportException. GetBoundsFromPSD supplies the raw rectangle that the group's UpdateBounds
 * combines.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Photoshop;
using GeometryPrimitives;
using PhotoTestTool2.TemplateExport.DataSavers;

using PhotoTestTool2;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Properties;
using xmlp = PhotoTestTool2.Project.Xml;


namespace PhotoTestTool2.TemplateExport
{
	[DataContract]
	public class TemplateSpriteInfo : TemplateLayerSetInfoBase, ICustomData<xmlp.Sprite, UInt64>
	{
		public TemplateSpriteInfo(TemplateOrientationInfo parent, UInt32 id, LayerInfo layerInfo)
			: base(parent, id, layerInfo)
		{ }

		public TemplateSpriteInfo(TemplateOrientationInfo parent, UInt32 id, LayerSet layerSet)
			: base(parent, id, layerSet)
		{ }

		protected override string BaseName => "sprite";

		/// <summary>
		/// Set by TemplateSpriteGroupInfo.Add and cleared by Remove; null means the sprite belongs
		/// to no group.
		/// </summary>
		[DataMember]
		public TemplateSpriteGroupInfo group;

		[Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.RasterizationManagerForm, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[LocalizedDisplayName("RasterizationsEditor")]
		[LocalizedCategorySorted("LayerTypeNameSprite")]
		public object EditorRunnerField { get; set; }

		[Browsable(false)]
		public UInt64 Key => LayerPersistentId.Value;

		[DataMember]
		public RectangleD Bounds;

		public xmlp.Sprite GetProjectXmlModel()
			=> new xmlp.Sprite
			   {
				   LayerPersistentId = LayerPersistentId.Value,
				   Top = Bounds.Top,
				   Left = Bounds.Left,
				   Width = Bounds.Width,
				   Height = Bounds.Height
			   };

		public void RestoreFromProject(xmlp.Sprite spriteInfo)
			=> Bounds = new RectangleD(spriteInfo.Left, spriteInfo.Top, spriteInfo.Width, spriteInfo.Height);

		public override void UpdateLayerInfo(Document doc, bool preserveLayerIndex = false)
		{
			base.UpdateLayerInfo(doc, preserveLayerIndex);

			var layer = FindPsLayerSet(doc);
			var linkedIds = layer.GetLinkedLayers();
			// The layer's own id is added so the set covers the whole link chain; a count of 1
			// then means the layer has no other links.
			linkedIds.Add(layer.id);

			if (group != null)
			{
				if (linkedIds.Count == 1)
				{
					throw new PsExportException(StringResources.TemplateLayerStickerExNotInGroupFmt1, layer.Name);
				}
				else if (!linkedIds.SetEquals(group.LinkedIds))
				{
					throw new PsExportException(StringResources.TemplateLayerStickerExAnotherGroupFmt1, layer.Name);
				}
			}
			else if (linkedIds.Count > 1)
			{
				// This takes the first group whose ids all appear in the set. For example, layer 7
				// linked to 8 and 9 gives {7,8,9}, which a group {7,8,9} matches.
				var foundGroup = Parent.SpriteGroups.Find(x => x.LinkedIds.IsSubsetOf(linkedIds));
				if (foundGroup != null)
				{
					foundGroup.Add(this);
				}
				else
				{
					throw new PsExportException(StringResources.TemplateLayerStickerExNewGroupFmt1, layer.Name);
				}
			}
		}

		public RectangleD GetBoundsFromPSD(Document doc)
			=> GetBoundsFromPSD(FindPsLayerSet(doc), doc);

		public static RectangleD GetBoundsFromPSD(LayerSet set, Document doc = null)
		{
			var bounds = PhotoUtils.GetBoundsRect(set, true);
			if (doc == null)
			{
				doc = set.GetParentDocument();
			}

			// A zero width or height is replaced by the document's, so the returned rectangle
			// never has an empty side.
			if (bounds.Width == 0)
			{
				bounds.Width = doc.Width;
			}

			if (bounds.Height == 0)
			{
				bounds.Height = doc.Height;
			}

			return bounds;
		}

		public override TemplateLayerType LayerType => TemplateLayerType.SPRITE;

		public string GetNameWithBlending()
		{
			var nameWithBlend = Name;

			// Pass-through is left unmarked; any other mode adds its localized name in brackets on
			// a new line.
			if (BlendMode != PsBlendMode.PASSTHROUGH)
			{
				nameWithBlend += $"{Environment.NewLine}[{LocalizedBlendMode.GetLocalizedName(BlendMode)}]";
			}

			return nameWithBlend;
		}
	}
}
