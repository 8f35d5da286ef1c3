/*
 * Declares the gradient map method and its one parameter, the list of colour stops. Each stop's
 * location is passed to validate with the range 0 to 100 whenever a whole list is assigned. A new
 * instance starts with two stops, black at 0 and white at 100, set through that same checking
 * setter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// Re-paints the image by its levels along a gradient of colour stops (as Photoshop's gradient map does).
    /// </summary>
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodGradientMap))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodGradientMapDesc))]
    public partial class SQMethodGradientMap : SQMethodBlendable
    {
        public const string MethodName = "gradient_map";

        private List<ColorPoint> colorPoints;

        [Editor("TestToolMac.GradientColorEditor.GradientColorEditorRunner, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [MethodParameter("color_points")]
        [TypeConverter(typeof(ClickToEditTypeConverter))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.SQMethodGradientMapColorPoints))]
        [LocalizedDescription(nameof(SQStringResourcesTable.SQMethodGradientMapColorPointsDesc))]
        public List<ColorPoint> ColorPoints
        {
            get => colorPoints;
            set
            {
                // A null list stops here with a NullReferenceException before anything is stored.
                // Only the list as assigned is checked, so stops added to it or moved later are
                // not.
                foreach (var point in value)
                {
                    validate(point.Location, 0, 100, nameof(ColorPoints));
                }
                colorPoints = value;
            }
        }

        public SQMethodGradientMap()
        {
            ColorPoints = new List<ColorPoint>
            {
                new ColorPoint(Color.Black, 0),
                new ColorPoint(Color.White, 100),
            };
        }
    }
}
