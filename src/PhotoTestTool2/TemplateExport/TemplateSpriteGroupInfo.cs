/*
 * Sprites that share one set of linked layer ids are grouped, and the group keeps one bounding
 * rectangle for all of them. Add and Remove keep each sprite's group field pointing back to this
 * group. UpdateBounds is called once membership is settled; it takes the union of the members'
 * bounds and writes it back to every member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Photoshop;
using GeometryPrimitives;

namespace PhotoTestTool2.TemplateExport
{
	[DataContract]
	public class TemplateSpriteGroupInfo
	{
		public TemplateSpriteGroupInfo(ISet<int> linkedIds, int id)
		{
			Sprites = new List<TemplateSpriteInfo>();

			LinkedIds = linkedIds;
			Id = id;
		}

		[DataMember]
		public int Id { get; private set; }

		[DataMember]
		public List<TemplateSpriteInfo> Sprites { get; private set; }

		[DataMember]
		public ISet<int> LinkedIds { get; private set; }

		[DataMember]
		public RectangleD Bounds { get; private set; }

		[DataMember]
		public bool BoundsWereChanged = false;

		/// <summary>
		/// A sprite already in the list (compared with ==) is rejected, so the group never holds it
		/// twice; otherwise it is stored and linked back here.
		/// </summary>
		public bool Add(TemplateSpriteInfo spriteInfo)
		{
			if (Sprites.Find(x => x == spriteInfo) != null)
			{
				return false;
			}

			Sprites.Add(spriteInfo);
			spriteInfo.group = this;

			return true;
		}

		public bool Remove(TemplateSpriteInfo spriteInfo)
		{
			var result = Sprites.Remove(spriteInfo);
			if (result)
			{
				spriteInfo.group = null;
			}

			return result;
		}

		/// <summary>
		/// Each sprite's rectangle comes from the cache if present, or else from the document. For
		/// example, (0,0,10,10) and (5,5,10,10) give left 0, top 0, right 15 and bottom 15, so
		/// Bounds becomes (0,0,15,15).
		/// </summary>
		public bool UpdateBounds(Document doc, IReadOnlyDictionary<TemplateSpriteInfo, RectangleD> spritesBoundsCache = null)
		{
			var left = double.MaxValue;
			var top = double.MaxValue;
			var bottom = double.MinValue;
			var right = double.MinValue;

			foreach (var spriteInfo in Sprites)
			{
				RectangleD bounds;
				if (spritesBoundsCache == null || !spritesBoundsCache.TryGetValue(spriteInfo, out bounds))
				{
					bounds = spriteInfo.GetBoundsFromPSD(doc);
				}

				top = Math.Min(top, bounds.Top);
				left = Math.Min(left, bounds.Left);
				bottom = Math.Max(bottom, bounds.Bottom);
				right = Math.Max(right, bounds.Right);
			}

			Bounds = new RectangleD(left, top, right - left, bottom - top);

			// Despite its name, this ends true if any sprite held bounds different from the union
			// before they were overwritten.
			var notChangedYet = false;
			foreach (var spriteInfo in Sprites)
			{
				notChangedYet = notChangedYet || !spriteInfo.Bounds.ReallyEquals(Bounds);

				spriteInfo.Bounds = Bounds;
			}

			return notChangedYet;
		}
	}
}
