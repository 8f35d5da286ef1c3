using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
namespace Photoshop.Impl
{
/// <summary>
/// Preferences wrapper. It holds no values itself, and each access goes to the script object.
/// </summary>
public class JSPreferences : JSObjectWithAppAndParent ,Preferences
{
   internal JSPreferences(JSApplication app, string refId) : base(app, refId)
   {
   }
   
	/// <summary>
   /// 
   /// </summary>
   /// <value>A String object</value>
   
   public String AdditionalPluginFolder
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool AskBeforeSavingLayeredTIFF
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool AutoUpdateOpenDocuments
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool BeepWhenDone
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool ColorChannelsInColor
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsColorPicker object</value>
   
   public PsColorPicker ColorPicker
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Double object</value>
   
   public double ColumnGutter
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Double object</value>
   
   public double ColumnWidth
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool CreateFirstSnapshot
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool DynamicColorSliders
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsEditLogItemsType object</value>
   
   public PsEditLogItemsType EditLogItems
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool ExportClipboard
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsFontPreviewType object</value>
   
   public PsFontPreviewType FontPreviewSize
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Double object</value>
   
   public double GamutWarningOpacity
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsGridSize object</value>
   
   public PsGridSize GridSize
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsGridLineStyle object</value>
   
   public PsGridLineStyle GridStyle
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Int32 object</value>
   
   public int GridSubDivisions
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsGuideLineStyle object</value>
   
   public PsGuideLineStyle GuideStyle
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool ImageCacheForHistograms
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Int32 object</value>
   
   public int ImageCacheLevels
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsSaveBehavior object</value>
   
   public PsSaveBehavior ImagePreviews
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsResampleMethod object</value>
   
   public PsResampleMethod Interpolation
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool KeyboardZoomResizesWindows
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsQueryStateType object</value>
   
   public PsQueryStateType MaximizeCompatibility
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Int32 object</value>
   
   public int MaxRAMuse
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool NonLinearHistory
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Int32 object</value>
   
   public int NumberOfHistoryStates
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsOtherPaintingCursors object</value>
   
   public PsOtherPaintingCursors OtherCursors
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsPaintingCursors object</value>
   
   public PsPaintingCursors PaintingCursors
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool PixelDoubling
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsPointType object</value>
   
   public PsPointType PointSize
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Int32 object</value>
   
   public int RecentFileListLength
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsUnits object</value>
   
   public PsUnits RulerUnits
   {
	 // The script returns rulerUnits as a string, which EnumFromString maps to PsUnits.
	 get { return InteropUtils.EnumFromString<PsUnits>(ExecuteGetStringProperty("rulerUnits"));}
		 set {
			
			// This goes through StringFromEnum instead of MakeArgument. The setter and getter stay
			// symmetric only while StringFromEnum and EnumFromString are exact inverses for every
			// PsUnits value.
			string valueRepresenation =  InteropUtils.StringFromEnum(value);
			
			// The string form is passed directly as the assigned value, with no further
			// MakeArgument wrapping.
			ExecuteAssignProperty("rulerUnits", valueRepresenation); 
			}
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsSaveLogItemsType object</value>
   
   public PsSaveLogItemsType SaveLogItems
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A String object</value>
   
   public String SaveLogItemsFile
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool SavePaletteLocations
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool ShowAsianTextOptions
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool ShowEnglishFontNames
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool ShowSliceNumber
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool ShowToolTips
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool SmartQuotes
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsTypeUnits object</value>
   
   public PsTypeUnits TypeUnits
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool UseAdditionalPluginFolder
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool UseDiffusionDither
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool UseHistoryLog
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool UseLowerCaseExtension
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool UseShiftKeyForToolSwitch
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool UseVideoAlpha
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   
}   
}
