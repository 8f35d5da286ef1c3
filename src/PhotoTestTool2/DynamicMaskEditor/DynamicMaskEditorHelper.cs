/*
 * Backs a dialog that edits the dynamic mask geometry of one template layer. A static factory
 * picks one of two concrete helpers from the edited value's runtime type, or from the property's
 * declared type when the value is null. The constructor opens a cancellation scope; layer changes
 * made while the dialog is open are committed or rolled back when the UI closes. The helper also
 * builds a copy-from menu over every frame, orders mask sources by PsLayerIndex from highest to
 * lowest, and turns selected UI items into a new geometry value. It decides which list actions are
 * enabled and runs the per-layer detection settings editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using MoreLinq;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.CustomUI.MenuDescriptor;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Xml;
using SysLib;
using SystemDialogs;

namespace PhotoTestTool2.DynamicMaskEditor;

public abstract class DynamicMaskEditorHelper<TUiItem>
	where TUiItem : IUiItem
{
	/// <summary>
	/// Records original property values during the dialog's life; EditorUiOnUiClosed either commits
	/// them or restores them.
	/// </summary>
	private readonly ICancellationService cancellationService;
	protected readonly IMaskEditorUI<TUiItem> editorUI;
	protected readonly DynamicMaskEditorValidator.IValidationActions validationActions;
	private readonly IServiceProvider serviceProvider;

	protected abstract string HelpLink { get; }

	protected abstract IEnumerable<TemplateLayerInfoBase> GetCopyFromLayers(TemplateOrientationInfo orientationInfo);
	protected abstract UIParameters<TUiItem> GetNewUIParameters(IEnumerable<TUiItem> dynamicMasks, TemplateLayerInfoBase src);
	protected abstract IEnumerable<DynamicMaskInfo> GetGeometry(TemplateLayerInfoBase src);
	protected abstract List<DynamicMaskInfo>? GetUsedDynamicMasks();

	public static DynamicMaskEditorHelper<TUiItem> Create(DynamicMaskGeometry value,
		[NotNull] ITypeDescriptorContext? context,
		IServiceProvider provider,
		IMaskEditorUI<TUiItem> editorUI,
		DynamicMaskEditorValidator.IValidationActions validationActions)
	{
		// Both checks are needed because the constructor casts context.Instance to
		// TemplateLayerInfoBase.
		ArgumentNullException.ThrowIfNull(context);
		ArgumentNullException.ThrowIfNull(context.Instance);

		return GetEditorMode(value, context) switch
		{
			EditorMode.DynamicMaskEditor => new DynamicMaskHelper<TUiItem>((DynamicMaskApplyInfo)value, context,
				provider, editorUI, validationActions),
			EditorMode.DynamicPositionEditor => new DynamicPositionHelper<TUiItem>((DynamicPositionMaskInfo)value, context,
				provider, editorUI, validationActions),
			_ => throw new ArgumentOutOfRangeException()
		};
	}

	private static EditorMode GetEditorMode(DynamicMaskGeometry value, ITypeDescriptorContext context)
	{
		// A null value falls back to the property's declared type, so an empty property typed
		// DynamicPositionMaskInfo still opens the position editor. Any other non-null subtype
		// throws.
		return value switch
		{
			DynamicMaskApplyInfo => EditorMode.DynamicMaskEditor,
			DynamicPositionMaskInfo => EditorMode.DynamicPositionEditor,
			null => (context.PropertyDescriptor ?? throw new ArgumentNullException(nameof(context.PropertyDescriptor))) switch
			{
				{ PropertyType: { } t } when t == typeof(DynamicMaskApplyInfo) => EditorMode.DynamicMaskEditor,
				{ PropertyType: { } t } when t == typeof(DynamicPositionMaskInfo) => EditorMode.DynamicPositionEditor,
				_ => throw new ArgumentOutOfRangeException()
			},
			_ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
		};
	}

	protected DynamicMaskEditorHelper(ITypeDescriptorContext context, IMaskEditorUI<TUiItem> editorUI, DynamicMaskEditorValidator.IValidationActions validationActions,
		EditorMode editorMode, IServiceProvider serviceProvider)
	{
		this.editorUI = editorUI;
		this.validationActions = validationActions;
		EditorMode = editorMode;
		this.serviceProvider = serviceProvider;

		// Falls back to a SimpleCancellationService when the provider has no ICancellationService
		// registered.
		cancellationService = this.serviceProvider.GetService<ICancellationService>()?.BeginScope() ?? new SimpleCancellationService();
		TargetLayer = (TemplateLayerInfoBase)context.Instance!;
		// Must come after TargetLayer is assigned, because building the menu reads TargetLayer's
		// frame and orientation.
		CopyMenuDescriptor = CreateCopyMenuDescriptor();
		editorUI.UiClosed += EditorUiOnUiClosed;
	}

	private void EditorUiOnUiClosed(object? sender, IMaskEditorUI<TUiItem>.UiCloseEventArgs uiCloseEventArgs)
	{
		// Only an OK response keeps the changes; every other response rolls back the values stored
		// through StoreOriginalValue.
		if (uiCloseEventArgs.Response == UserResponse.OK)
		{
			cancellationService.Commit();
		}
		else
		{
			cancellationService.RestoreOriginalValues();
		}
	}

	public EditorMode EditorMode { get; }
	public MenuDescriptor CopyMenuDescriptor { get; }
	public TemplateLayerInfoBase TargetLayer { get; }

	public void OpenHelpLink()
	{
		SystemUtils.OpenHyperlink(HelpLink);
	}

	public DynamicMaskGeometry CreateEditedValue(UIParameters<TUiItem> parameters)
	{
		// Only selected UI items become masks, and they keep their UI order. The second field
		// comes from the parameters according to the mode.
		return EditorMode switch
		{
			EditorMode.DynamicMaskEditor => new DynamicMaskApplyInfo
			{
				DynamicMasks = GetSelectedDynamicMasks(parameters),
				IgnorePSDMask = parameters.IgnorePsdMask
			},
			EditorMode.DynamicPositionEditor => new DynamicPositionMaskInfo
			{
				DynamicMasks = GetSelectedDynamicMasks(parameters),
				PositionType = parameters.PositionType
			},
			_ => throw new ArgumentOutOfRangeException(nameof(EditorMode))
		};
	}

	private static List<DynamicMaskInfo> GetSelectedDynamicMasks(UIParameters<TUiItem> parameters)
	{
		return parameters.UIItems
			.Where(x => x.IsSelected)
			.Select(x => x.MaskInfo)
			.ToList();
	}

	private MenuDescriptor CreateCopyMenuDescriptor()
	{
		var result = new MenuDescriptor();
		// Walks all frames of the template that owns the target layer, giving one top-level item
		// per frame. Each item lists that frame's candidate layers in the target's orientation.
		var targetInfo = TargetLayer.Parent.TemplateFrame.parent;
		var orientation = TargetLayer.Orientation;
		foreach (var templateFrameInfo in targetInfo.Frames)
		{
			var frameMenu = templateFrameInfo.orientations[orientation];
			// Frame indexes are zero-based, so index 0 is labelled with the number 1.
			var itemDescriptor = new MenuItemDescriptor(
				string.Format(
					StringResources.SpriteFormCopyPositionFrameNameFmt1,
					templateFrameInfo.index + 1))
			{
			};

			var layers = GetCopyFromLayers(frameMenu);

			foreach (var layer in layers)
			{
				var name = layer.Name;
				// The target layer itself appears in its own frame's list under a distinct label.
				if (layer == TargetLayer)
				{
					name = string.Format(StringResources.InitialValuesFmt1, name);
				}

				var subMenu = new MenuItemDescriptor
				{
					Name = name,
					Handler = CopyFromHandler,
					Tag = layer,
				};
				itemDescriptor.SubMenus.Add(subMenu);
			}

			// The negated comparison sorts by PsLayerIndex from highest to lowest, for example 7,
			// 3, 1.
			itemDescriptor.SubMenus.Sort(
				(MenuItemDescriptor x, MenuItemDescriptor y)
					=>
					-((TemplateLayerInfoBase)x.Tag).PsLayerIndex.CompareTo(((TemplateLayerInfoBase)y.Tag).PsLayerIndex)
			);
			result.Add(itemDescriptor);
		}

		// With a single frame, the frame level is dropped and its layers become the top-level
		// entries.
		if (result.Count == 1)
		{
			var oneFrameMenu = result[0].SubMenus;
			result.Clear();
			result.AddRange(oneFrameMenu);
		}

		// An empty menu is disabled.
		result.Enabled = result.Count > 0;
		return result;
	}

	private void CopyFromHandler(MenuItemDescriptor descriptor)
	{
		GA.FeatureEvent.Send(EditorMode.ToString(), "DynamicMaskSettingsCopy", null);
		var src = (TemplateLayerInfoBase)descriptor.Tag!;
		UIParameters<TUiItem> newUIParameters = GetNewUIParameters(src, out bool naturalOrder);
		editorUI.UpdateSettingsInUI(newUIParameters, naturalOrder);
	}

	private UIParameters<TUiItem> GetNewUIParameters(TemplateLayerInfoBase src, out bool naturalOrder)
	{
		// The source masks are first moved onto the current frame, then merged with the unused
		// layers, and finally wrapped by the subclass.
		var usedDynamicMasks = RemapToCurrentFrame(src);
		List<TUiItem> maskSources = GetSortedMaskSources(usedDynamicMasks, out naturalOrder);
		return GetNewUIParameters(maskSources, src);
	}

	public virtual bool IsResultValid(DynamicMaskGeometry result)
	{
		return DynamicMaskEditorValidator.ValidateResult(result, this.EditorMode, TargetLayer, validationActions);
	}

	private List<DynamicMaskInfo> RemapToCurrentFrame(TemplateLayerInfoBase src)
	{
		// Masks from the same frame are cloned. For another frame, each mask's user image is
		// swapped for the layer at the same place in the current frame, and the filter, invert,
		// blend and detection-error settings are carried over.
		int currentFrameIndex = TargetLayer.Parent.TemplateFrame.index;
		bool isSameFrame = currentFrameIndex == src.Parent.TemplateFrame.index;
		TemplateInfo templateInfo = TargetLayer.Parent.TemplateFrame.parent;

		DynamicMaskInfo SameFrameSelector(DynamicMaskInfo x)
		{
			return x.Clone();
		}

		var masksInOtherFrames =
			GetGeometry(src)
				.Select<DynamicMaskInfo, DynamicMaskInfo>(isSameFrame
					? (DynamicMaskInfo x) => SameFrameSelector(x)
					: (m) => new DynamicMaskInfo(
						TemplateParser.GetSameLayerInFrame(templateInfo, m.UserImageInfo, currentFrameIndex),
						m.FilterType, m.InvertMask, m.MaksBlendMode, m.IgnoreDetectionErrors));

		return masksInOtherFrames.ToList();
	}

	public UIParameters<TUiItem> CreateUiParametersFromUiItems(IEnumerable<TUiItem> items, bool ignorePsdMask, DynamicPositionType dynamicPositionType)
	{
		return new UIParameters<TUiItem>(items, ignorePsdMask, dynamicPositionType);
	}

	public IList<TUiItem> GetSortedMaskSources(out bool naturalOrder)
	{
		var usedDynamicMasks = GetUsedDynamicMasks() ?? new();
		return GetSortedMaskSources(usedDynamicMasks, out naturalOrder);
	}

	private List<TUiItem> GetSortedMaskSources(List<DynamicMaskInfo> usedDynamicMasks, out bool naturalOrder)
	{
		// Orders layers by PsLayerIndex from highest to lowest, matching the copy menu's order.
		var layerComparer = Comparer<TemplateUserImageInfo>.Create(
			(x, y) => -x.PsLayerIndex.CompareTo(y.PsLayerIndex));

		var itemComparer = Comparer<TUiItem>.Create((x, y) => layerComparer.Compare(x.UserImage, y.UserImage));

		// A parent with no UserImages yields no unused layers.
		var allLayers = TargetLayer.Parent.UserImages?.ToArray() ?? [];
		var usedLayers = usedDynamicMasks.Select(x => x.UserImageInfo).ToList();
		// These are the layers that no existing mask uses; they are sorted so they can be merged.
		var statusQuoSorted = allLayers.Except(usedLayers).Order(layerComparer).ToList();
		var otherMaskSources = usedDynamicMasks.Select(x => editorUI.CreateUiItem(x.Clone()));
		var untouchedMaskSources = statusQuoSorted.Select(x => editorUI.CreateUiItem(x));

		List<TUiItem> result;

		// If the used masks are already ordered, the two sorted sequences are merged. naturalOrder
		// is set only when the item count equals the layer count. For example, 5 layers with masks
		// on 2 distinct layers gives 2 + 3 = 5, which is true; if one layer is used twice, the
		// count is 6 and the result is false.
		if (usedLayers.IsOrdered(layerComparer))
		{
			result = otherMaskSources.SortedMerge(OrderByDirection.Ascending, itemComparer, untouchedMaskSources).ToList();
			naturalOrder = result.Count == allLayers.Length;
		}
		else
		{
			// When the used masks are out of order, their order is kept and the unused layers are
			// appended after them.
			result = otherMaskSources.Concat(untouchedMaskSources).ToList();
			naturalOrder = false;
		}

		return result;
	}

	/// <summary>
	/// Removal is allowed only when every selected item's layer appears more than once and at least
	/// one item per layer survives. For example, with 3 items on layer A, removing 2 is allowed but
	/// removing all 3 is not. An empty selection returns false.
	/// </summary>
	public bool CanRemove(IEnumerable<TUiItem> allItems, IEnumerable<TUiItem> selectedUiItems)
	{
		var elementsCountById =
			allItems
				.GroupBy(x => x.MaskInfo.UserImageInfo)
				.ToDictionary(x => x.Key, x => x.Count());

		var selectedIds = selectedUiItems.Select(x => x.MaskInfo.UserImageInfo).ToList();

		if (selectedIds.Count > 0 && selectedIds.All(id => elementsCountById[id] > 1))
		{
			return selectedIds
				.GroupBy(x => x)
				.All(g => g.Count() < elementsCountById[g.Key]);
		}

		return false;
	}

	public bool CanMoveUp(IEnumerable<TUiItem> selectedUiItems)
	{
		return CanMoveOrDuplicate(selectedUiItems);
	}

	public bool CanMoveDown(IEnumerable<TUiItem> selectedUiItems)
	{
		return CanMoveOrDuplicate(selectedUiItems);
	}

	public bool CanDuplicate(IEnumerable<TUiItem> selectedUiItems)
	{
		return CanMoveOrDuplicate(selectedUiItems);
	}

	public bool CanOpenSettings(IEnumerable<TUiItem> selectedUiItems)
	{
		// Settings edit one item at a time, so exactly one item must be selected.
		return selectedUiItems.Count() == 1;
	}

	private bool CanMoveOrDuplicate(IEnumerable<TUiItem> selectedUiItems)
	{
		return selectedUiItems.Any();
	}

	public void RunDetectionSettingsEditor(IEnumerable<TUiItem> selectedUiItems, UIParameters<TUiItem> uiParameters)
	{
		// Only the first selected item is edited.
		var item = selectedUiItems.FirstOrDefault();
		if (item is null) return;
		// The warning is shown until the user ticks the do-not-show option, and that choice is
		// saved to the application settings.
		if (!Settings.Default.DoNotShowDetectionEditorWarning)
		{
			editorUI.ShowDetectionSettingsWarning(out bool doNotShowAgain);
			Settings.Default.DoNotShowDetectionEditorWarning = doNotShowAgain;
			Settings.Default.Save();
		}

		var layer = item.UserImage;
		var editor = editorUI.CreatePropertyEditorRunner(layer, "DetectionInfo", serviceProvider);

		// Passes the current, not yet applied UI state, so the detection editor sees the geometry
		// as it stands in the dialog.
		var startupSettings = new DynamicMaskDetectionEditorStartupService()
		{
			LayerBeingEdited = TargetLayer,
			PendingSettings = CreateEditedValue(uiParameters)
		};
		// The mask kind is preset only for a selected item whose filter already has a kind other
		// than None.
		if (item.IsSelected && item.MaskInfo.FilterType.MaskKind != DynamicMaskKind.None)
		{
			startupSettings.MaskKind = item.MaskInfo.FilterType.MaskKind;
		}
		editor.AddService(typeof(IDynamicMaskDetectionEditorStartupService), startupSettings);
		var editedValue = (DynamicMaskCreationInfo)editor.Run();
		// The original DetectionInfo is stored before assignment, so a non-OK close of this dialog
		// restores it. Nothing is stored when the editor returns null or an equal value.
		if (editedValue is not null && editedValue != layer.DetectionInfo)
		{
			cancellationService.StoreOriginalValue(layer, nameof(TemplateUserImageInfo.DetectionInfo), layer.DetectionInfo);
			layer.DetectionInfo = editedValue;
		}
	}
}
