/*
 * Declares the pixelation method, which has a cell width and height, a palette size, and a flag
 * that switches the cell sizes between pixels and percents. The flag sets the bounds the cell-size
 * setters check against, and changing it adjusts the stored sizes to fit the new unit, so the cell
 * sizes only make sense together with the current mode.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(String.MethodPixelation))]
    [LocalizedDescription(nameof(String.MethodPixelationDesc))]
    public class SQMethodPixelation : SQMethodBase
    {
        public const string MethodName = "pixelation";

        private float cell_width;
        private float cell_height;
        private int palette_size;
        private bool use_percent_values;

        [MethodParameter("cell_width")]
        [LocalizedDescription(nameof(String.MethodPixelationCellWidthDesc))]
        [LocalizedDisplayName(nameof(String.MethodPixelationCellWidth))]
        public float CellWidth
        {
            get => cell_width;
            set
            {
                // Percent mode allows 0 to 100; pixel mode allows at least 1, with float.MaxValue
                // as the upper bound.
                float min = UsePercentValues ? 0f : 1f;
                float max = UsePercentValues ? 100f : float.MaxValue;
                ValidateAndSetValue(ref cell_width, value, min, max, nameof(CellWidth));
            }
        }

        [MethodParameter("cell_height")]
        [LocalizedDescription(nameof(String.MethodPixelationCellHeightDesc))]
        [LocalizedDisplayName(nameof(String.MethodPixelationCellHeight))]
        public float CellHeight
        {
            get => cell_height;
            set
            {
                float min = UsePercentValues ? 0f : 1f;
                float max = UsePercentValues ? 100f : float.MaxValue;
                ValidateAndSetValue(ref cell_height, value, min, max, nameof(CellHeight));
            }
        }

        [MethodParameter("palette_size")]
        [LocalizedDescription(nameof(String.MethodPixelationPaletteSizeDesc))]
        [LocalizedDisplayName(nameof(String.MethodPixelationPaletteSize))]
        public int PaletteSize
        {
            get => palette_size;
            set
            {
                // Bounds are 0 to int.MaxValue, so only negative sizes fall outside them; the
                // default is 0.
                ValidateAndSetValue(ref palette_size, value, 0, int.MaxValue, nameof(PaletteSize));
            }
        }

        /// <summary>
        /// ParsePriority gives this parameter its own parse order, which matters because the
        /// cell-size bounds depend on this flag.
        /// </summary>
        [MethodParameter("use_percent_values", ParsePriority = 100)]
        [LocalizedDisplayName(nameof(String.MethodPixelationUsePercentValues))]
        [LocalizedDescription(nameof(String.MethodPixelationUsePercentValuesDesc))]
        public bool UsePercentValues
        {
            get => use_percent_values;
            set
            {
                // The new mode is stored only at the end, so the property setters called below
                // still check against the old mode. Example: switching to pixels turns a cell
                // width of 0.5 percent into 1; switching to percents turns 250 pixels into 100.
                if (!value)
                {
                    // Percents -> Pixels
                    if (CellHeight < 1f)
                    {
                        CellHeight = 1f; // Not 0!!
                    }
                    if (CellWidth < 1f)
                    {
                        CellWidth = 1f; // Not 0!!
                    }
                }
                else
                {
                    // Pixels -> Percents
                    if (cell_height > 100f)
                    {
                        cell_height = 100f; // Can't cast pixels to percents -> default value.
                    }
                    if (cell_width > 100f)
                    {
                        cell_width = 100f; // Can't cast pixels to percents -> default value.
                    }
                }
                use_percent_values = value;
            }
        }

        public SQMethodPixelation() : this(4, 4, 0, false)
        {

        }

        /// <summary>
        /// The cell sizes are set while the flag is still false, so they are checked against pixel
        /// bounds, and the flag's own adjustment runs afterwards. The default arguments (4, 4, 0,
        /// false) leave both sizes at 4 pixels.
        /// </summary>
        public SQMethodPixelation(int cell_width, int cell_height, int palette_size, bool use_percent_values) : base()
        {
            CellWidth = cell_width;
            CellHeight = cell_height;
            PaletteSize = palette_size;
            UsePercentValues = use_percent_values;
        }
    }
}
