/*
 * Configures the mosaic step, which inherits blending from SQMethodBlendable. Four float
 * parameters route their setters through ValidateAndSetValue with fixed bounds: tile size 0.25 to
 * 4, tile height 2 to 20, spacing 0.25 to 4, and neatness 0.1 to 1. The constructor assigns
 * defaults through the properties, so those defaults pass the same bounds. The remaining
 * parameters are plain flags and the tile shape.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PhotoTestTool2.Methods
{
    [LocalizedDisplayName("MethodMosaic")]
    [LocalizedDescription("MethodMosaicDesc")]
    [Method(MethodName)]
    public class SQMethodMosaic : SQMethodBlendable
    {
        public const string MethodName = "mosaic";

        /// <summary>
        /// The backing fields start at 0, which is below each lower bound, until the constructor
        /// runs its setters.
        /// </summary>
        private float _tileSize;
        [MethodParameter("tile_size_koef")]
        [LocalizedDisplayName("MethodMosaicTileSize")]
        [LocalizedDescription("MethodMosaicTileSizeDesc")]
        public float TileSize
        {
            get { return _tileSize; }
            set { ValidateAndSetValue(ref _tileSize, value, 0.25f, 4f, nameof(TileSize)); }
        }

        private float _tileHeight;
        [MethodParameter("tile_height")]
        [LocalizedDisplayName("MethodMosaicTileHeight")]
        [LocalizedDescription("MethodMosaicTileHeightDesc")]
        public float TileHeight
        {
            get { return _tileHeight; }
            set { ValidateAndSetValue(ref _tileHeight, value, 2, 20, nameof(TileHeight)); }
        }

        private float _tileSpacing;
        [MethodParameter("tile_spacing_koef")]
        [LocalizedDisplayName("MethodMosaicTileSpacing")]
        [LocalizedDescription("MethodMosaicTileSpacingDesc")]
        public float TileSpacing
        {
            get { return _tileSpacing; }
            set { ValidateAndSetValue(ref _tileSpacing, value, 0.25f, 4f, nameof(TileSpacing)); }
        }

        private float _tileNeatness;
        [MethodParameter("tile_neatness")]
        [LocalizedDisplayName("MethodMosaicTileNeatness")]
        [LocalizedDescription("MethodMosaicTileNeatnessDesc")]
        public float TileNeatness
        {
            get { return _tileNeatness; }
            set { ValidateAndSetValue(ref _tileNeatness, value, 0.1f, 1, nameof(TileNeatness)); }
        }

        [MethodParameter("antialiasing")]
        [LocalizedDisplayName("MethodMosaicAntialiasing")]
        [LocalizedDescription("MethodMosaicAntialiasingDesc")]
        public bool Antialiasing { get; set; }

        [MethodParameter("color_averaging")]
        [LocalizedDisplayName("MethodMosaicColorAveraging")]
        [LocalizedDescription("MethodMosaicColorAveragingDesc")]
        public bool ColorAveraging { get; set; }

        /// <summary>
        /// The zero member is Quadrangle, but the constructor sets Octagon.
        /// </summary>
        public enum TileTypeEnum
        {
            [XmlEnum("quadrangle")]
            [LocalizedDescription("MethodMosaicTileTypeQuadrangle")]
            Quadrangle,
            [XmlEnum("hexagon")]
            [LocalizedDescription("MethodMosaicTileTypeHexagon")]
            Hexagon,
            [XmlEnum("octagon")]
            [LocalizedDescription("MethodMosaicTileTypeOctagon")]
            Octagon,
        }

        [MethodParameter("tile_type", true)]
        [TypeConverter(typeof(FriendlyEnumConverter))]
        [LocalizedDisplayName("MethodMosaicTileType")]
        [LocalizedDescription("MethodMosaicTileTypeDesc")]
        public TileTypeEnum TileType { get; set; }

        [MethodParameter("tile_surface")]
        [LocalizedDisplayName("MethodMosaicTileSurface")]
        [LocalizedDescription("MethodMosaicTileSurfaceDesc")]
        public bool TileSurface { get; set; }

        /// <summary>
        /// Each default lies inside its setter's bounds: 0.7 is within 0.25 to 4, 5 within 2 to 20,
        /// 1 within 0.25 to 4, and 0.85 within 0.1 to 1.
        /// </summary>
        public SQMethodMosaic()
        {
            TileSize = 0.7f;
            TileHeight = 5;
            TileSpacing = 1;
            TileNeatness = 0.85f;
            Antialiasing = true;
            ColorAveraging = true;
            TileType = TileTypeEnum.Octagon;
            TileSurface = false;
        }
    }
}
