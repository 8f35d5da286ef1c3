/*
 * Declares the colour-range adjustment method with eight parameters, one per colour range, each a
 * Point3F. Every setter hands its own field by reference to ValidateAndSetValue, which passes the
 * three components to validate with the range -100 to 100 and then stores the value. The setters
 * differ only in the field they pass and the name given for reports.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// Changes hue, saturation and lightness of the tones of one colour range each: every range takes
    /// (hue, saturation, lightness) shifts, each from -100 to 100; (0,0,0) leaves the range as it is.
    /// </summary>
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjust))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustDesc))]
    public class SQMethodHSLAdjust : SQMethodBlendable
    {
        public const string MethodName = "hsl_adjust";

        private Point3F red = new Point3F();

        [MethodParameter("red")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustRedDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjustRed))]
        public Point3F Red
        {
            get => red;
            // nameof keeps the name given to validate in step with the property if the property is
            // renamed. The MethodParameter key is a separate string and does not follow such a
            // rename.
            set => ValidateAndSetValue(ref red, value, nameof(Red));
        }

        private Point3F orange = new Point3F();

        [MethodParameter("orange")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustOrangeDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjustOrange))]
        public Point3F Orange
        {
            get => orange;
            set => ValidateAndSetValue(ref orange, value, nameof(Orange));
        }

        private Point3F yellow = new Point3F();

        [MethodParameter("yellow")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustYellowDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjustYellow))]
        public Point3F Yellow
        {
            get => yellow;
            set => ValidateAndSetValue(ref yellow, value, nameof(Yellow));
        }

        private Point3F green = new Point3F();

        [MethodParameter("green")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustGreenDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjustGreen))]
        public Point3F Green
        {
            get => green;
            set => ValidateAndSetValue(ref green, value, nameof(Green));
        }

        private Point3F aqua = new Point3F();

        [MethodParameter("aqua")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustAquaDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjustAqua))]
        public Point3F Aqua
        {
            get => aqua;
            set => ValidateAndSetValue(ref aqua, value, nameof(Aqua));
        }

        private Point3F blue = new Point3F();

        [MethodParameter("blue")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustBlueDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjustBlue))]
        public Point3F Blue
        {
            get => blue;
            set => ValidateAndSetValue(ref blue, value, nameof(Blue));
        }

        private Point3F purple = new Point3F();

        [MethodParameter("purple")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustPurpleDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjustPurple))]
        public Point3F Purple
        {
            get => purple;
            set => ValidateAndSetValue(ref purple, value, nameof(Purple));
        }

        private Point3F magenta = new Point3F();

        [MethodParameter("magenta")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHSLAdjustMagentaDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHSLAdjustMagenta))]
        public Point3F Magenta
        {
            get => magenta;
            set => ValidateAndSetValue(ref magenta, value, nameof(Magenta));
        }

        /// <summary>
        /// Taking the field by ref lets one helper serve all eight properties. X, Y and Z, in the
        /// order of the class summary's shifts, are each checked against -100 to 100 under the
        /// property's name. For example, (10, -40, 0) passes, while (0, 150, 0) is out of range on
        /// Y. The field is written only after all three checks, so a check that throws leaves the
        /// old value in place.
        /// </summary>
        private void ValidateAndSetValue(ref Point3F storage, Point3F value, string name)
        {
            validate(value.X, -100f, 100f, name);
            validate(value.Y, -100f, 100f, name);
            validate(value.Z, -100f, 100f, name);
            storage = value;
        }
    }
}
