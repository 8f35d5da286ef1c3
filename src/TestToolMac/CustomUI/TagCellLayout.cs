/*
 * Lays out the tag cells of section 0 of an NSCollectionView as rows that wrap, taking each cell
 * size from the delegate. PrepareLayout clears the cached LayoutInfo list and rebuilds it. A loop
 * places each tag to the right of the previous one, or at the start of a new row below it if it
 * would pass the view's width. It counts the tags in each row and stores each finished row's
 * leftover width as whiteSpace. For any alignment other than Left, a last pass shifts every frame
 * right by that whiteSpace, and the query overrides and content size read only the cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;

namespace TestToolMac.CustomUI
{
	public class TagCellLayout : NSCollectionViewLayout
	{
		readonly LayoutAlignment alignment;
		/// <summary>
		/// Count of tags placed so far in the row being filled; ApplyWhiteSpace uses it to find
		/// where that row begins.
		/// </summary>
		nint numberOfTagsInCurrentRow;
		/// <summary>
		/// Loop cursor shared by the placement helpers; CurrentTagFrame reads the tag just before
		/// it.
		/// </summary>
		nint currentTagIndex;
		readonly List<LayoutInfo> layoutInfoList = new List<LayoutInfo>();

		public TagCellLayout() : base() { }

		public ITagCellLayoutDelegate Delegate { get; set; }

		public TagCellLayout(LayoutAlignment alignment = LayoutAlignment.Left, ITagCellLayoutDelegate @delegate = null) : base()
		{
			Delegate = @delegate;
			this.alignment = alignment;
		}

		/// <summary>
		/// A layout made from an archive has no delegate, so PrepareLayout leaves the list empty
		/// until Delegate is set.
		/// </summary>
		public TagCellLayout(NSCoder coder) : base(coder)
		{
			alignment = LayoutAlignment.Left;
		}

		public override void PrepareLayout()
		{
			ResetLayoutState();
			SetupTagCellLayout();
		}

		public override NSCollectionViewLayoutAttributes GetLayoutAttributesForItem(NSIndexPath indexPath)
		{
			if (layoutInfoList.Count > indexPath.Item)
			{
				return layoutInfoList[(int)indexPath.Item].layoutAttribute;
			}
			return null;
		}

		public override NSCollectionViewLayoutAttributes[] GetLayoutAttributesForElements(CGRect rect)
		{
			// With an empty cache, for example when there is no delegate, this returns null rather
			// than an empty array.
			if (layoutInfoList.Count == 0)
			{
				return null;
			}
			return layoutInfoList
				.Select(x => x.layoutAttribute)
				.Where(x => rect.IntersectsWith(x.Frame)).ToArray();
		}

		public override CGSize CollectionViewContentSize
		{
			get
			{
				var totalContentWidth = CollectionViewWidth;
				// The height adds up the height of the first tag in each row, so each row counts
				// as tall as its first tag.
				var totalContempHeight = layoutInfoList
					.Where(x => x.isFirstElementInARow)
					.Aggregate(seed: (nfloat)0, func: (acc, layoutInfo) => acc + layoutInfo.layoutAttribute.Frame.Height);

				return new CGSize(
					totalContentWidth,
					totalContempHeight
				);
			}
		}

		private CGRect CurrentTagFrame
		{
			get
			{
				// Gives the slot right after the previous tag: its frame moved right by its own
				// width but keeping its size, whose height TagCellLayoutInfo uses as the row step
				// when wrapping.
				var tagInfo = CurrentTagLayoutInfo?.layoutAttribute;
				if (tagInfo == null) return CGRect.Empty;
				var frame = tagInfo.Frame;
				frame.Location = new CGPoint(frame.Location.X + tagInfo.Size.Width, frame.Location.Y);
				return frame;
			}
		}

		private LayoutInfo? CurrentTagLayoutInfo
		{
			get
			{
				// Index 0 clamps to itself; before tag 0 exists the list is empty, the frame is
				// CGRect.Empty, and tag 0 lands at the origin.
				nint adjacentIndex = Math.Max(0, currentTagIndex - 1);
				if (layoutInfoList.Count > adjacentIndex) return layoutInfoList[(int)adjacentIndex];
				return null;
			}
		}


		nint TagsCount => CollectionView?.GetNumberOfItems(0) ?? 0;

		private nfloat CollectionViewWidth => CollectionView?.Frame.Size.Width ?? (nfloat)0;

		private bool IsLastRow => currentTagIndex == TagsCount - 1;

		private void SetupTagCellLayout()
		{
			if (Delegate == null || CollectionView == null)
			{
				HandleErrorState();
				return;
			}
			BasicLayoutSetup();
			HandleTagAlignment();
		}

		private void BasicLayoutSetup()
		{
			currentTagIndex = 0;

			// Example with width 100 and tags 40, 40 and 30 wide: tag 1 goes at x 40; tag 2 would
			// end at 110, so it wraps to x 0 one row down; row one then gets whitespace 100 - 80 =
			// 20 and, since tag 2 is last, row two gets 70.
			while (currentTagIndex < TagsCount)
			{
				CreateLayoutAttributes();
				ConfigureWhiteSpace();
				ConfigurePositionForNextTag();
				HandleWhiteSpaceForLastRow();
				currentTagIndex++;
			}
		}

		private void CreateLayoutAttributes()
		{
			var cellSize = Delegate.TagCellLayoutTagSize(this, currentTagIndex);
			var layoutInfo = TagCellLayoutInfo(currentTagIndex, cellSize);
			layoutInfoList.Add(layoutInfo);
		}

		private LayoutInfo TagCellLayoutInfo(nint tagIndex, CGSize tagSize)
		{
			var isFirstElementInARow = tagIndex == 0;

			var frame = CurrentTagFrame;
			frame.Size = tagSize;

			if (ShouldMoveTagToNextRow(tagSize.Width))
			{
				// A wrapped tag goes to x 0, one previous-tag height lower, and starts a row.
				frame.Location = new CGPoint(0, frame.Location.Y + CurrentTagFrame.Height);
				isFirstElementInARow = true;
			}

			var attribute = LayoutAttribute(tagIndex, frame);
			return new LayoutInfo(attribute) { isFirstElementInARow = isFirstElementInARow };
		}

		private bool ShouldMoveTagToNextRow(nfloat tagWidth) => CurrentTagFrame.Location.X + tagWidth > CollectionViewWidth;

		private NSCollectionViewLayoutAttributes LayoutAttribute(nint tagIndex, CGRect tagFrame)
		{
			var attribute = NSCollectionViewLayoutAttributes.CreateForItem(NSIndexPath.FromItemSection(tagIndex, 0));
			attribute.Frame = tagFrame;
			return attribute;
		}

		private void ConfigureWhiteSpace()
		{
			var tagWidth = layoutInfoList[(int)currentTagIndex].layoutAttribute.Frame.Size.Width;
			// Repeats the wrap test for the tag just placed, since the helper still reads the
			// previous tag; on a wrap the row ending at the previous tag is complete and gets its
			// whitespace.
			if (ShouldMoveTagToNextRow(tagWidth)) ApplyWhiteSpace(currentTagIndex - 1);
		}

		private void ApplyWhiteSpace(nint startingIndex)
		{
			// The row is the numberOfTagsInCurrentRow tags ending at startingIndex; for tag 0,
			// startingIndex is -1 and the loop runs zero times.
			nint tagIndex = startingIndex - numberOfTagsInCurrentRow;
			var whiteSpace = CalculateWhiteSpace(startingIndex);
			for (var index = tagIndex + 1; index < (startingIndex + 1); index++)
			{
				InsertWhiteSpace(index, whiteSpace);
			}
		}

		private nfloat CalculateWhiteSpace(nint tagIndex)
		{
			var tagFame = TagFrameForIndex(tagIndex);
			return CollectionViewWidth - (tagFame.Location.X + tagFame.Size.Width);
		}

		private void InsertWhiteSpace(nint tagIndex, nfloat whiteSpace)
		{
			var layoutInfo = layoutInfoList[(int)tagIndex];
			nfloat distributionFactor = alignment.DistributionDivisionFactor();
			// LayoutInfo is a struct, so the changed copy must be written back to the list.
			layoutInfo.whiteSpace = whiteSpace / distributionFactor;
			layoutInfoList[(int)tagIndex] = layoutInfo;
		}

		private CGRect TagFrameForIndex(nint tagIndex)
		{
			if (tagIndex <= -1) return CGRect.Empty;
			return layoutInfoList[(int)tagIndex].layoutAttribute.Frame;
		}

		private void ConfigurePositionForNextTag()
		{
			var tagAttributes = layoutInfoList[(int)currentTagIndex].layoutAttribute;
			// Runs after ConfigureWhiteSpace, so ApplyWhiteSpace still saw the finished row's
			// count; a wrapped tag restarts the count at 1.
			numberOfTagsInCurrentRow = !ShouldMoveTagToNextRow(tagAttributes.Frame.Size.Width) ? numberOfTagsInCurrentRow + 1 : 1;
		}

		private void HandleTagAlignment()
		{
			if (alignment == LayoutAlignment.Left) return;
			nint count = CollectionView.GetNumberOfItems(0);

			for (int i = 0; i < count; i++)
			{
				var frame = layoutInfoList[i].layoutAttribute.Frame;
				var whiteSpace = layoutInfoList[i].whiteSpace;
				frame.Location = new CGPoint(frame.Location.X + whiteSpace, frame.Location.Y);
				// A new attributes object replaces the old one instead of changing its frame in
				// place.
				var attribute = LayoutAttribute(i, frame);
				var layout = layoutInfoList[i];
				layout.layoutAttribute = attribute;
				layoutInfoList[i] = layout;
			}
		}

		private void HandleWhiteSpaceForLastRow()
		{
			// True only for the last item; the final row has no later wrap to give it whitespace.
			if (IsLastRow) ApplyWhiteSpace(TagsCount - 1);
		}

		private void HandleErrorState()
		{
		}

		private void ResetLayoutState()
		{
			layoutInfoList.Clear();
			numberOfTagsInCurrentRow = 0;
		}

		struct LayoutInfo
		{
			public NSCollectionViewLayoutAttributes layoutAttribute;
			public nfloat whiteSpace = 0;
			public bool isFirstElementInARow = false;

			public LayoutInfo(NSCollectionViewLayoutAttributes layoutAttribute)
			{
				this.layoutAttribute = layoutAttribute;
			}
		}
	}
}
