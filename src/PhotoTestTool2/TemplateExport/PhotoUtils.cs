/*
 * Wraps Photoshop's COM scripting interface and its Action Manager. Most helpers look up char or
 * string type IDs through the Application, fill ActionDescriptor and ActionReference objects made
 * by PS, and run them with ExecuteAction or read state back with ExecuteActionGet, nearly always
 * with dialogs suppressed. Higher-level helpers chain these primitives. Visible-pixel bounds come
 * from copying a layer or set, grouping and merging the copy, and reading the merged layer's
 * bounds. Embedding a file opens it as its own smart object document, gives it the active
 * document's color profile state, duplicates its layer into that document and closes it. Many
 * helpers act on whatever Photoshop has active (document, layer, selection, foreground color), so
 * callers must select the target first; layer persistent ids live in layer XMP, and
 * ZoomKeeper/ZoomOptimizer set zoom by briefly changing document resolution.
 */
using GeometryPrimitives;
using IOLib;
using PhotoTestTool2.Properties;
using PhotoTestTool2.PhotoshopInterop;
using Photoshop;
using SixLabors.ImageSharp.Metadata.Profiles.Icc;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using VectorAndPointExtensions = PhotoTestTool2.VectorAndPointExtensions;
namespace PhotoTestTool2.TemplateExport;

public static class PhotoUtils
{
    /// <summary>
    /// Bit flags for the trim edges. Each side has its own bit so sides combine with |; for example
    /// Top | Right is 0b1001, and All sets all four bits.
    /// </summary>
    [Flags]
    public enum TrimTransparentPixelsDirections
    {
        Top = 0b0001,
        Left = 0b0010,
        Bottom = 0b0100,
        Right = 0b1000,
        All = 0b1111
    }

    /// <summary>
    /// Snapshot of a smart object layer's warp settings, read once through the Action Manager by
    /// GetWarpData. Every property has a private setter, so the values do not change after the
    /// read.
    /// </summary>
    public class WarpData
    {
        /// <summary>
        /// The constructor is private, so GetWarpData is the only way to get an instance, and it
        /// always fills the fields from a live layer.
        /// </summary>
        private WarpData() { }

        public bool IsAdvancedWarp { get; private set; }
        public bool IsCustomWarp { get; private set; }
        public PsWarpStyle WarpStyle { get; private set; }

        /// <summary>
        /// Set only when the warp descriptor holds a custom envelope with a mesh point list;
        /// MeshPoints stays null otherwise.
        /// </summary>
        public bool MeshExists { get; private set; } = false;
        /// <summary>
        /// Indexed [i, j], where the first dimension has uOrder entries and the second has vOrder
        /// entries, both read from the warp descriptor.
        /// </summary>
        public Point2D[,]? MeshPoints { get; private set; } = null;

        /// <summary>
        /// Reads the layer's smartObjectMore descriptor and stops early for a quilt warp. Otherwise
        /// it maps the warp style enumeration and, if one is present, copies the custom envelope
        /// mesh. Throws ArgumentNullException for null and ArgumentOutOfRangeException for any
        /// layer kind other than a smart object.
        /// </summary>
        public static WarpData GetWarpData(ArtLayer layer)
        {
            if (layer == null)
            {
                throw new ArgumentNullException(nameof(layer));
            }
            if (layer.Kind != PsLayerKind.psSmartObjectLayer)
            {
                throw new ArgumentOutOfRangeException(nameof(layer), "layer expected to be a smart object layer");
            }
            Application app = layer.Application;
            WarpData data = new WarpData();

            // Type IDs are resolved from the running Application on every call. Most keys below
            // come from PsStringId and PsCharId member names through nameof, so renaming an enum
            // member changes the string sent to Photoshop.
            int layerKeyId = app.CharIDToTypeID("Lyr ");
            int smartObjectMoreKeyId = app.StringIDToTypeID(nameof(PsStringId.smartObjectMore));
            int warpKeyId = app.StringIDToTypeID(nameof(PsStringId.warp));
            int quiltWarpKeyId = app.StringIDToTypeID(nameof(PsStringId.quiltWarp));
            int warpStyleKeyId = app.StringIDToTypeID(nameof(PsStringId.warpStyle));
            int customEnvelopeWarpKeyId = app.StringIDToTypeID(nameof(PsStringId.customEnvelopeWarp));
            int meshPointsKeyId = app.StringIDToTypeID(nameof(PsStringId.meshPoints));
            int meshPointHorizontal = app.CharIDToTypeID(nameof(PsCharId.Hrzn));
            int meshPointVertical = app.CharIDToTypeID(nameof(PsCharId.Vrtc));
            int warpCustomId = app.StringIDToTypeID(nameof(PsStringId.warpCustom));
            // Maps the type ID that Photoshop returns for each named warp style back to the
            // PsWarpStyle value. It is built from app here because the IDs are only known at run
            // time.
            var PsWarpStyleInversionDictionary = new Dictionary<int, PsWarpStyle>()
            {
                {app.StringIDToTypeID(nameof(PsStringId.warpArc)), PsWarpStyle.psWarpArc },
                {app.StringIDToTypeID(nameof(PsStringId.warpArcLower)), PsWarpStyle.psWarpArcLower },
                {app.StringIDToTypeID(nameof(PsStringId.warpArcUpper)), PsWarpStyle.psWarpArcUpper },
                {app.StringIDToTypeID(nameof(PsStringId.warpArch)), PsWarpStyle.psWarpArch },
                {app.StringIDToTypeID(nameof(PsStringId.warpBulge)), PsWarpStyle.psWarpBulge },
                {app.StringIDToTypeID(nameof(PsStringId.warpShellLower)), PsWarpStyle.psWarpShellLower },
                {app.StringIDToTypeID(nameof(PsStringId.warpShellUpper)), PsWarpStyle.psWarpShellUpper },
                {app.StringIDToTypeID(nameof(PsStringId.warpFlag)), PsWarpStyle.psWarpFlag },
                {app.StringIDToTypeID(nameof(PsStringId.warpWave)), PsWarpStyle.psWarpWave },
                {app.StringIDToTypeID(nameof(PsStringId.warpFish)), PsWarpStyle.psWarpFish },
                {app.StringIDToTypeID(nameof(PsStringId.warpRise)), PsWarpStyle.psWarpRise },
                {app.StringIDToTypeID(nameof(PsStringId.warpFisheye)), PsWarpStyle.psWarpFisheye },
                {app.StringIDToTypeID(nameof(PsStringId.warpInflate)), PsWarpStyle.psWarpInflate },
                {app.StringIDToTypeID(nameof(PsStringId.warpSqueeze)), PsWarpStyle.psWarpSqueeze },
                {app.StringIDToTypeID(nameof(PsStringId.warpTwist)), PsWarpStyle.psWarpTwist },
                {app.StringIDToTypeID(nameof(PsStringId.warpNone)), PsWarpStyle.psWarpNone }
            };

            // The reference asks only for the smartObjectMore property of the layer with this id,
            // and that one object is pulled out of the returned descriptor.
            ActionReference actionReference = PS.CreateActionReference();
            actionReference.PutProperty(app.CharIDToTypeID("Prpr"), smartObjectMoreKeyId);
            actionReference.PutIdentifier(layerKeyId, layer.id);
            ActionDescriptor actionDescriptor = app.ExecuteActionGet(actionReference).GetObjectValue(smartObjectMoreKeyId);

            // A quilt warp key marks an advanced warp. The method returns at once, leaving
            // WarpStyle at its default, IsCustomWarp false and no mesh, and IsWarpApplied then
            // answers true from IsAdvancedWarp alone.
            if (actionDescriptor.HasKey(quiltWarpKeyId))
            {
                data.IsAdvancedWarp = true;
                return data;
            }

            ActionDescriptor warpDescriptor = actionDescriptor.GetObjectValue(warpKeyId);
            data.IsCustomWarp = false;

            // The style has three cases. The custom ID sets IsCustomWarp and WarpStyle 0. A known
            // ID is mapped through the dictionary. Any other value is cast straight to
            // PsWarpStyle, so an unknown ID becomes an undefined enum value rather than an error.
            int warpStyleValue = warpDescriptor.GetEnumerationValue(warpStyleKeyId);
            if (warpStyleValue == warpCustomId)
            {
                // custom wrap, special processing
                data.IsCustomWarp = true;
                data.WarpStyle = 0;
            }
            else if (PsWarpStyleInversionDictionary.ContainsKey(warpStyleValue))
            {
                data.WarpStyle = PsWarpStyleInversionDictionary[warpStyleValue];
            }
            else
            {
                data.WarpStyle = (PsWarpStyle)warpStyleValue;
            }

            // The mesh is read for every non-quilt warp that carries a custom envelope with mesh
            // points, not only for the custom style.
            if (warpDescriptor.HasKey(customEnvelopeWarpKeyId))
            {
                ActionDescriptor customEnvelopeWarpDescriptor = warpDescriptor.GetObjectValue(customEnvelopeWarpKeyId);
                if (customEnvelopeWarpDescriptor.HasKey(meshPointsKeyId))
                {
                    data.MeshExists = true;

                    ActionList meshList = customEnvelopeWarpDescriptor.GetList(meshPointsKeyId);
                    // The grid size is taken from uOrder and vOrder on the warp descriptor, not
                    // from the list length. The list must hold at least uOrder * vOrder points for
                    // the reads below to stay in range.
                    int meshWidth = warpDescriptor.GetInteger(app.StringIDToTypeID(nameof(PsStringId.uOrder)));
                    int meshHeight = warpDescriptor.GetInteger(app.StringIDToTypeID(nameof(PsStringId.vOrder)));
                    Point2D[,] mesh = new Point2D[meshWidth, meshHeight];
                    // k walks the flat point list while i and j walk the grid, with the second
                    // index changing fastest. Point k lands in mesh[k / vOrder, k % vOrder]; with
                    // vOrder 4, k = 6 goes to mesh[1, 2].
                    int k = 0;
                    for (int i = 0; i < meshWidth; i++)
                    {
                        for (int j = 0; j < meshHeight; j++, k++)
                        {
                            var point = meshList.GetObjectValue(k);
                            // Each list entry is a descriptor whose horizontal and vertical keys
                            // hold the point's coordinates as doubles.
                            double x = point.GetDouble(meshPointHorizontal);
                            double y = point.GetDouble(meshPointVertical);
                            mesh[i, j] = new Point2D(x, y);
                        }
                    }
                    data.MeshPoints = mesh;
                }
            }
            return data;
        }

        /// <summary>
        /// Decides whether the warp changes the layer. An advanced warp always counts and the none
        /// style never does. Any other named style always counts. A custom warp counts only when
        /// its mesh fails the axis-aligned grid tests below.
        /// </summary>
        public bool IsWarpApplied()
        {
            if (IsAdvancedWarp)
            {
                return true;
            }
            if (WarpStyle == PsWarpStyle.psWarpNone)
            {
                return false;
            }

            if (IsCustomWarp)
            {
                // For each first index i, every Y along the second index must equal the Y at j =
                // 0, and every step between neighbours must equal the first step; the first
                // mismatch returns true. The Y at j = 1 is read unconditionally, so both mesh
                // dimensions need at least two points.
                for (int i = 0; i < MeshPoints.GetLength(0); i++)
                {
                    double lastY = MeshPoints[i, 0].Y;
                    double lastYDiff = MeshPoints[i, 1].Y - MeshPoints[i, 0].Y;
                    for (int j = 1; j < MeshPoints.GetLength(1); j++)
                    {
                        if (!DoubleEquals(MeshPoints[i, j].Y, lastY))
                        {
                            return true;
                        }
                        if (!DoubleEquals(MeshPoints[i, j].Y - MeshPoints[i, j - 1].Y, lastYDiff))
                        {
                            return true;
                        }
                    }
                }
                // The same test on X with the roles swapped: for each second index j, X must stay
                // equal to the value at i = 0 along the first index. A 2×2 mesh with (0,0), (10,0)
                // at i = 0 and (0,10), (10,10) at i = 1 passes both loops, so the result is false.
                for (int j = 0; j < MeshPoints.GetLength(1); j++)
                {
                    double lastX = MeshPoints[0, j].X;
                    double lastXDiff = MeshPoints[1, j].X - MeshPoints[0, j].X;
                    for (int i = 1; i < MeshPoints.GetLength(0); i++)
                    {
                        if (!DoubleEquals(MeshPoints[i, j].X, lastX))
                        {
                            return true;
                        }
                        if (!DoubleEquals(MeshPoints[i, j].X - MeshPoints[i - 1, j].X, lastXDiff))
                        {
                            return true;
                        }
                    }
                }
                // Reached only when neither loop found a difference beyond the DoubleEquals
                // tolerance, so points that differ by tiny amounts still count as an unwarped
                // grid.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tolerant comparison. It uses an absolute test for zero inputs or near-identical values
        /// and a relative test otherwise, both against 1e-5.
        /// </summary>
        private bool DoubleEquals(double a, double b)
        {
            double absA = Math.Abs(a);
            double absB = Math.Abs(b);
            double diff = Math.Abs(a - b);
            double eps = 0.00001;

            // When either value is zero a relative error is meaningless, so the plain difference
            // is compared. For a = 0 and b = 0.000005 the difference is 5e-6 < 1e-5, so they count
            // as equal.
            if (a == 0 || b == 0 || diff < double.Epsilon)
            {
                return diff < eps;
            }
            else
            {
                // Relative test. For a = 1.0 and b = 1.000001 the difference 1e-6 divided by about
                // 2 is roughly 5e-7, below 1e-5, so they are equal. For a = 100 and b = 101 it is
                // 1/201, about 0.005, so they differ.
                return diff / (absA + absB) < eps;
            }
        }
    }

    /// <summary>
    /// Culture used to write and parse layer persistent ids, so the stored text does not depend on
    /// the user's locale settings.
    /// </summary>
    public readonly static CultureInfo INVARIANT_CULTURE = CultureInfo.InvariantCulture;

    /// <summary>
    /// Disposable scope that records a document's zoom percentage when created and restores it on
    /// Dispose, with ZoomTo changing the zoom in between. Use it in a using block so the restore
    /// also runs when the body throws.
    /// </summary>
    public class ZoomKeeper : IDisposable
    {
        /// <summary>
        /// Held in percent as returned by GetZoomLevel, the same unit SetZoomLevel takes when it is
        /// restored.
        /// </summary>
        private double originalZoomLevel;
        private Document doc;

        public ZoomKeeper(Document doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException();
            }
            this.doc = doc;
            // If reading the zoom throws, for example a COMException from ExecuteActionGet, the
            // constructor fails and there is nothing to restore.
            originalZoomLevel = GetZoomLevel(doc);
        }

        /// <summary>
        /// Returns false when SetZoomLevel signals that zoom cannot be changed. Other exceptions,
        /// such as a zoom of zero or less, still propagate.
        /// </summary>
        public bool ZoomTo(double zoom)
        {
            return TryZoom(doc, zoom);
        }

        /// <summary>
        /// Restores the zoom at most once; doc is set to null afterwards, so later Dispose calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (doc != null)
                {
                    // The restore runs inside an ActiveDocKeeper scope over doc, because
                    // SetZoomLevel's view change is an application-level action rather than a call
                    // on doc itself.
                    using (var _ = new ActiveDocKeeper(doc))
                    {
                        // The bool result is ignored, so a restore that fails with
                        // PlatformNotSupportedException passes silently.
                        TryZoom(doc, originalZoomLevel);
                    }
                    doc = null;
                }
            }
        }

        /// <summary>
        /// Turns the PlatformNotSupportedException that SetZoomLevel throws (unreadable screen
        /// resolution preference, or print-size view unavailable) into false; on success the zoom
        /// has been applied.
        /// </summary>
        public static bool TryZoom(Document doc, double zoomLevel)
        {
            try
            {
                SetZoomLevel(doc, zoomLevel);
                return true;
            }
            catch (PlatformNotSupportedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Standard dispose pattern. No finalizer is declared here, so SuppressFinalize only
        /// matters for subclasses that add one.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// A ZoomKeeper that, when the user setting allows it, drops the zoom to a tiny value on
    /// creation and brings it back on Dispose like its base.
    /// </summary>
    public class ZoomOptimizer : ZoomKeeper
    {
        public ZoomOptimizer(Document doc) : base(doc)
        {
            if (ZoomOptimizationEnabled)
            {
                // The value is 0.0001 percent, positive so it passes SetZoomLevel's check. With a
                // screen resolution of 144 the document resolution is briefly set to 2 / 0.000001,
                // that is 2,000,000. A failure here is ignored.
                ZoomTo(0.0001);
            }
        }

        /// <summary>
        /// Depends on user settings. Since the meaning of this property is players logic, not Photoshop logic, it's defined here.
        /// </summary>
        public static bool ZoomOptimizationEnabled
        {
            // Read from the application settings on each access, so a change made elsewhere in the
            // process is seen at once.
            get
            {
                return Settings.Default.ZoomOptimizationEnabled;
            }
            set
            {
                // Skipping an unchanged value avoids writing the settings file on every
                // assignment.
                if (value == Settings.Default.ZoomOptimizationEnabled)
                    return;

                Settings.Default.ZoomOptimizationEnabled = value;
                Settings.Default.Save();
            }
        }
    }

    /// <summary>
    /// Turns any string into a file name. URL path encoding turns spaces and other characters it
    /// escapes into %XX sequences, every '%' is then dropped, and any character still invalid in a
    /// file name becomes replacement. For example, "a b.txt" becomes "a%20b.txt" and then
    /// "a20b.txt".
    /// </summary>
    public static string EscapeFilename(string filename, char replacement = '_')
    {
        char[] invalidChars = Path.GetInvalidFileNameChars();
        // Dropping the percent signs keeps the hex digits of each escape in the name, so "a b" and
        // "a20b" both give "a20b".
        return new string(HttpUtility.UrlPathEncode(filename).Replace("%", "")
            .Select(c => invalidChars.Contains(c) ? replacement : c).ToArray());
    }

    /// <summary>
    /// Gets size of image IN PIXELS. User preferences are not used, but inner units are kept.
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static SizeD GetDocSizeInPixels(Document doc)
    {
        // Width and Height are read while a RulerUnitsKeeper set to psPixels is in scope. The
        // keeper is disposed only after the SizeD has been built, because a using block runs
        // Dispose after the return expression is evaluated.
        using (new RulerUnitsKeeper(doc.Application, PsUnits.psPixels))
        {
            return new SizeD(doc.Width, doc.Height);
        }
    }

    /// <summary>
    /// http://stackoverflow.com/a/1560510/7446310
    /// </summary>
    /// <param name="P"></param>
    /// <param name="Q"></param>
    /// <param name="R"></param>
    /// <returns>0 if PQR makes clockwise sequence, 1 if counterclockwise.</returns>
    public static int Orient(VectorD P, VectorD Q, VectorD R)
    {
        // Both edges start at the middle point Q, and the sign of their 2D cross product gives the
        // turn at Q. For P = (0,0), Q = (1,0) and R = (1,1): PQ = (-1,0), RQ = (0,1), cross = -1,
        // so the result is 1.
        VectorD PQ = P - Q;
        VectorD RQ = R - Q;
        double cross1 = PQ.X * RQ.Y - PQ.Y * RQ.X;
        // Only a strictly negative cross returns 1, so collinear points (cross 0) fall into the 0
        // case.
        return cross1 < 0 ? 1 : 0;
    }

    /// <summary>
    /// Rebuilds a quadrangle around the centre of the given corners from the two vectors u and v.
    /// Corner order is first brought to one turning direction, then four corners are formed as the
    /// centre plus or minus two parts a and b, and the output order is then matched to the input's
    /// turning direction.
    /// </summary>
    public static List<VectorD> GetOriginalQuadrangle(Quadrangle coords)
    {
        // Closing the path with a copy of the first corner lets the loop read path[i + 1] at the
        // last corner. With the four corners from ToPath2, the path has five entries and three
        // turns are summed.
        List<VectorD> path = coords.ToPath2();
        path.Add(new VectorD(path[0].X, path[0].Y));
        int orientationSum = 0;
        // Sums Orient at corners 1, 2 and 3 only, so orientationSum ranges from 0 to 3 and equals
        // 3 only when all three turns return 1.
        for (int i = 1; i < path.Count - 1; i++)
        {
            orientationSum += Orient(path[i - 1], path[i], path[i + 1]);
        }

        // Corners are named in path order. When orientationSum is below 3, B and D are swapped
        // just below so that the formulas always see the corners in one turning direction.
        var A = path[0];
        var B = path[1];
        var C = path[2];
        var D = path[3];
        // preserve virtual orientation
        if (orientationSum < 3)
        {
            (B, D) = (D, B);
        }

        // uv is the average of the four corners; u and v are quarter-sums of corner differences.
        // For A = (0,0), B = (2,0), C = (2,1), D = (0,1): uv = (1,0.5), u = (0,-0.5), v = (1,0).
        var uv = 0.25 * (A + B + C + D);
        var u = 0.25 * (A + B - (C + D));
        var v = 0.25 * (B + C - (D + A));

        // Normalize works in place, so copies are normalised and u and v keep their lengths for
        // the products below.
        var uNorm = new VectorD(u.X, u.Y);
        uNorm.Normalize();

        var vNorm = new VectorD(v.X, v.Y);
        vNorm.Normalize();

        // The sum of the two unit vectors points between u and v. Rotate45 with 1 and -1 turns it
        // in opposite directions to give the two axes of the result.
        var bisector = uNorm + vNorm;

        var alphaVector = VectorAndPointExtensions.Rotate45(bisector, 1);
        var betaVector = VectorAndPointExtensions.Rotate45(bisector, -1);

        alphaVector.Normalize();
        betaVector.Normalize();

        // a is built from u and alphaVector, and b from v and betaVector, through VectorD's *
        // operator. Each output corner is uv with a and b added or subtracted.
        VectorD a = u * alphaVector * alphaVector;
        VectorD b = v * betaVector * betaVector;

        // Corners are emitted as uv+a-b, uv+a+b, uv-a+b, uv-a-b. When the input was reordered,
        // entries 1 and 3 are swapped back below so the output turns the same way the input did.
        List<VectorD> res = new List<VectorD>(4);
        res.Add(uv + a - b);
        res.Add(uv + a + b);
        res.Add(uv -a + b);
        res.Add(uv-a - b);
        // preserve original orientation
        if (orientationSum < 3)
        {
            (res[1], res[3]) = (res[3], res[1]);
        }
        return res;
    }

    /// <summary>
    /// Color overload. Only R, G and B are passed on, so color's alpha is ignored.
    /// </summary>
    public static void SelectByColor(Application app, Color color)
    {
        SelectByColor(app, color.R, color.G, color.B);
    }

    /// <summary>
    /// Runs a color range selection whose minimum and maximum are both the given RGB value, with
    /// zero fuzziness, so the selection is limited to pixels matching that one color in the active
    /// document.
    /// </summary>
    public static void SelectByColor(Application app, byte red, byte green, byte blue)
    {
        int pmSelectId = app.CharIDToTypeID("ClrR");

        int fuzzinessKeyId = app.CharIDToTypeID("Fzns");
        int minimumKeyId = app.CharIDToTypeID("Mnm ");
        int redKeyId = app.CharIDToTypeID("Rd  ");
        int greenKeyId = app.CharIDToTypeID("Grn ");
        int blueKeyId = app.CharIDToTypeID("Bl  ");
        int colorKeyId = app.CharIDToTypeID("RGBC");
        int maximumKeyId = app.CharIDToTypeID("Mxm ");
        int colorModelKey = app.StringIDToTypeID("colorModel");

        ActionDescriptor rgbaDesc1 = PS.CreateActionDescriptor();
        // Minimum and maximum need separate descriptors, filled with identical channel values.
        ActionDescriptor rgbaDesc2 = PS.CreateActionDescriptor();

        rgbaDesc1.PutDouble(redKeyId, red);
        rgbaDesc1.PutDouble(greenKeyId, green);
        rgbaDesc1.PutDouble(blueKeyId, blue);

        rgbaDesc2.PutDouble(redKeyId, red);
        rgbaDesc2.PutDouble(greenKeyId, green);
        rgbaDesc2.PutDouble(blueKeyId, blue);

        ActionDescriptor desc = PS.CreateActionDescriptor();
        // Fuzziness 0 and colorModel 0 are sent as integers; the command runs with no dialogs.
        desc.PutInteger(fuzzinessKeyId, 0);
        desc.PutObject(minimumKeyId, colorKeyId, rgbaDesc1);
        desc.PutObject(maximumKeyId, colorKeyId, rgbaDesc2);
        desc.PutInteger(colorModelKey, 0);
        app.ExecuteAction(pmSelectId, desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Color range selection on midtones. It passes lowerLimit and upperLimit through unchanged
    /// with zero fuzziness, and since both are bytes each lies in 0 to 255.
    /// </summary>
    public static void SelectGreyMidtoneColors(Application app, byte lowerLimit, byte upperLimit)
    {
        ActionDescriptor desc = PS.CreateActionDescriptor();
        int clrs = app.CharIDToTypeID("Clrs");
        desc.PutEnumerated(clrs, clrs, app.CharIDToTypeID("Mdtn"));
        desc.PutInteger(app.StringIDToTypeID("midtonesFuzziness"), 0);
        desc.PutInteger(app.StringIDToTypeID("midtonesLowerLimit"), lowerLimit);
        desc.PutInteger(app.StringIDToTypeID("midtonesUpperLimit"), upperLimit);
        desc.PutInteger(app.StringIDToTypeID("colorModel"), 0);
        app.ExecuteAction(app.CharIDToTypeID("ClrR"), desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Builds the same minimum and maximum color range request as SelectByColor, but with grayscale
    /// descriptors that each carry a gray value of 0, zero fuzziness and colorModel 0.
    /// </summary>
    public static void SelectWhiteColor(Application app)
    {
        int pmSelectId = app.CharIDToTypeID("ClrR");
        int fuzzinessKeyId = app.CharIDToTypeID("Fzns");
        int minimumKeyId = app.CharIDToTypeID("Mnm ");
        int grayKeyId = app.CharIDToTypeID("Gry ");
        int grayscaleKeyId = app.CharIDToTypeID("Grsc");
        int maximumKeyId = app.CharIDToTypeID("Mxm ");
        int colorModelKey = app.StringIDToTypeID("colorModel");

        ActionDescriptor desc = PS.CreateActionDescriptor();
        desc.PutInteger(fuzzinessKeyId, 0);

        ActionDescriptor grayDesc1 = PS.CreateActionDescriptor();
        grayDesc1.PutDouble(grayKeyId, 0);
        desc.PutObject(minimumKeyId, grayscaleKeyId, grayDesc1);

        ActionDescriptor grayDesc2 = PS.CreateActionDescriptor();
        grayDesc2.PutDouble(grayKeyId, 0);
        desc.PutObject(maximumKeyId, grayscaleKeyId, grayDesc2);

        desc.PutInteger(colorModelKey, 0);
        app.ExecuteAction(pmSelectId, desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Targets the active layer's smart filter mask through an enumerated channel reference rather
    /// than a layer id, so the intended layer must already be active. select is sent as the
    /// make-visible flag.
    /// </summary>
    public static void SelectActiveLayerSmartFilterMask(Application app, bool select = true)
    {
        int selectId = app.CharIDToTypeID("slct");
        int nullId = app.CharIDToTypeID("null");
        int channelId = app.CharIDToTypeID("Chnl");
        int makeVisibleId = app.CharIDToTypeID("MkVs");
        int filterMaskId = app.StringIDToTypeID("filterMask");

        var reference = PS.CreateActionReference();
        reference.PutEnumerated(channelId, channelId, filterMaskId);
        ActionDescriptor actionDescriptor = PS.CreateActionDescriptor();
        actionDescriptor.PutReference(nullId, reference);
        actionDescriptor.PutBoolean(makeVisibleId, select);

        app.ExecuteAction(selectId, actionDescriptor, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Creates a new solid-color content layer whose shape is the given pixel rectangle. The color
    /// components go into the RGB descriptor as doubles on Photoshop's 0 to 255 scale.
    /// </summary>
    public static void DrawRectangle(Application app, double left, double top, double right, double bottom, double red, double green, double blue)
    {
        int makeID = app.CharIDToTypeID("Mk  ");
        int nullID = app.CharIDToTypeID("null");
        int contentLayerID = app.StringIDToTypeID("contentLayer");
        int usingID = app.CharIDToTypeID("Usng");
        int rgbID = app.CharIDToTypeID("Rd  ");
        int greenID = app.CharIDToTypeID("Grn ");
        int blueID = app.CharIDToTypeID("Bl  ");
        int colorID = app.CharIDToTypeID("RGBC");
        int clrID = app.CharIDToTypeID("Clr ");
        int typeID = app.CharIDToTypeID("Type");
        int solidColorLayerID = app.StringIDToTypeID("solidColorLayer");
        int topID = app.CharIDToTypeID("Top ");
        int leftID = app.CharIDToTypeID("Left");
        int botomID = app.CharIDToTypeID("Btom");
        int rghtID = app.CharIDToTypeID("Rght");
        int pxlID = app.CharIDToTypeID("#Pxl");
        int unitValueQuadVersionID = app.StringIDToTypeID("unitValueQuadVersion");
        int shpID = app.CharIDToTypeID("Shp ");
        int rctnID = app.CharIDToTypeID("Rctn");

        var contentLayerRef8 = PS.CreateActionReference();
        var desc67 = PS.CreateActionDescriptor();
        var desc68 = PS.CreateActionDescriptor();
        var desc69 = PS.CreateActionDescriptor();
        var desc70 = PS.CreateActionDescriptor();
        var desc71 = PS.CreateActionDescriptor();
        // unitValueQuadVersion 1 is set beside the four edges, each a pixel unit double.
        desc71.PutInteger(unitValueQuadVersionID, 1);
        desc71.PutUnitDouble(topID, pxlID, top);
        desc71.PutUnitDouble(leftID, pxlID, left);
        desc71.PutUnitDouble(botomID, pxlID, bottom);
        desc71.PutUnitDouble(rghtID, pxlID, right);
        desc70.PutDouble(rgbID, red);
        desc70.PutDouble(greenID, green);
        desc70.PutDouble(blueID, blue);
        // The request nests three levels. The edges sit in desc71, the color in desc70 inside
        // desc69, and both go into desc68, which becomes the Using object of the make command on
        // the contentLayer class.
        desc69.PutObject(clrID, colorID, desc70);
        desc68.PutObject(typeID, solidColorLayerID, desc69);
        desc68.PutObject(shpID, rctnID, desc71);
        contentLayerRef8.PutClass(contentLayerID);
        desc67.PutReference(nullID, contentLayerRef8);
        desc67.PutObject(usingID, contentLayerID, desc68);
        app.ExecuteAction(makeID, desc67, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Sets the color property referenced through Clr and FrgC to the given RGB values, with no
    /// picker dialog shown.
    /// </summary>
    public static void SetCurrentColor(Application app, double red, double green, double blue)
    {
        int rdId = app.CharIDToTypeID("Rd  ");
        int grnId = app.CharIDToTypeID("Grn ");
        int blId = app.CharIDToTypeID("Bl  ");
        int rgbc = app.CharIDToTypeID("RGBC");
        int setd = app.CharIDToTypeID("setd");
        int nullId = app.CharIDToTypeID("null");
        int clrId = app.CharIDToTypeID("Clr ");
        int frgc = app.CharIDToTypeID("FrgC");
        int t = app.CharIDToTypeID("T   ");
        int srceId = app.CharIDToTypeID("Srce");

        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        ActionReference reference1 = PS.CreateActionReference();
        reference1.PutProperty(clrId, frgc);
        descriptor1.PutReference(nullId, reference1);
        ActionDescriptor descriptor2 = PS.CreateActionDescriptor();
        descriptor2.PutDouble(rdId, red);
        descriptor2.PutDouble(grnId, green);
        descriptor2.PutDouble(blId, blue);
        descriptor1.PutObject(t, rgbc, descriptor2);
        descriptor1.PutString(srceId, "photoshopPicker");
        app.ExecuteAction(setd, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Sends a draw command with a pixel rectangle and anti-aliasing on, but carries no color of
    /// its own; the color comes from application state, for example from SetCurrentColor.
    /// </summary>
    public static void DrawRectangleAsPixelsWithCurrentColor(Application app, double left, double top, double right, double bottom)
    {
        int drawCharId = app.CharIDToTypeID("Draw");
        int shpCharId = app.CharIDToTypeID("Shp ");
        int unitValueQuadVersionString = app.StringIDToTypeID("unitValueQuadVersion");
        int topCharId= app.CharIDToTypeID("Top ");
        int pxlCharId = app.CharIDToTypeID("#Pxl");
        int leftCharId = app.CharIDToTypeID("Left");
        int btomCharId = app.CharIDToTypeID("Btom");
        int rghtCharId = app.CharIDToTypeID("Rght");
        int rctnCharId = app.CharIDToTypeID("Rctn");
        int antACharId = app.CharIDToTypeID("AntA");

        ActionDescriptor drawingRectDesc = PS.CreateActionDescriptor();
        ActionDescriptor shpDesc = PS.CreateActionDescriptor();
        shpDesc.PutInteger(unitValueQuadVersionString, 1);
        shpDesc.PutUnitDouble(topCharId, pxlCharId, top);
        shpDesc.PutUnitDouble(leftCharId, pxlCharId, left);
        shpDesc.PutUnitDouble(btomCharId, pxlCharId, bottom);
        shpDesc.PutUnitDouble(rghtCharId, pxlCharId, right);
        drawingRectDesc.PutObject(shpCharId, rctnCharId, shpDesc);
        drawingRectDesc.PutBoolean(antACharId, true);
        app.ExecuteAction(drawCharId, drawingRectDesc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Replaces the active document's selection with a four-corner polygon: top-left, top-right,
    /// bottom-right, bottom-left. The corners are nested object arrays because the COM Select
    /// method takes a variant array of [x, y] pairs.
    /// </summary>
    public static void SelectRectangle(Application app, double left, double top, double right, double bottom)
    {
        Selection selection = app.ActiveDocument.Selection;
        selection.Select(new Object[] {
                    new Object[] { left, top },
                    new Object[] { right, top },
                    new Object[] { right, bottom },
                    new Object[] { left, bottom } });
    }

    /// <summary>
    /// Magic wand selection at pixel (x, y) with tolerance 32 and anti-aliasing, set on the active
    /// document's selection channel.
    /// </summary>
    public static void MagicWand(Application app, double x, double y)
    {
        int setdCharId = app.CharIDToTypeID("setd");
        int nullCharId =app.CharIDToTypeID("null");
        int chnlCharId = app.CharIDToTypeID("Chnl");
        int fselCharId = app.CharIDToTypeID("fsel");
        int tCharId = app.CharIDToTypeID("T   ");
        int hrznCharId = app.CharIDToTypeID("Hrzn");
        int pxlCharId = app.CharIDToTypeID("#Pxl");
        int vrtcCharId = app.CharIDToTypeID("Vrtc");
        int pntCharId = app.CharIDToTypeID("Pnt ");
        int tlrnCharId = app.CharIDToTypeID("Tlrn");
        int antACharID = app.CharIDToTypeID("AntA");

        ActionDescriptor setFselReferenceActionDesc = PS.CreateActionDescriptor();
        ActionReference fslReference = PS.CreateActionReference();
        fslReference.PutProperty(chnlCharId, fselCharId);
        setFselReferenceActionDesc.PutReference(nullCharId, fslReference);

        ActionDescriptor clickPointActionDesc = PS.CreateActionDescriptor();
        clickPointActionDesc.PutUnitDouble(hrznCharId, pxlCharId, x);
        clickPointActionDesc.PutUnitDouble(vrtcCharId, pxlCharId, y);
        setFselReferenceActionDesc.PutObject(tCharId, pntCharId, clickPointActionDesc);

        setFselReferenceActionDesc.PutInteger(tlrnCharId, 32);
        setFselReferenceActionDesc.PutBoolean(antACharID, true);

        app.ExecuteAction(setdCharId, setFselReferenceActionDesc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Trims the active document based on transparent pixels. Each flag of trimDirections becomes
    /// one boolean, so Top | Left trims only those two edges.
    /// </summary>
    public static void TrimTransparentPixels(Application app, TrimTransparentPixelsDirections trimDirections)
    {
        int trimStringId = app.StringIDToTypeID("trim");
        int trimBasedOnStringId = app.StringIDToTypeID("trimBasedOn");
        int transparentPixelsCharId = app.CharIDToTypeID("Trns");
        int topCharId = app.CharIDToTypeID("Top ");
        int bottomCharId = app.CharIDToTypeID("Btom");
        int leftCharId = app.CharIDToTypeID("Left");
        int rightCharId = app.CharIDToTypeID("Rght");

        ActionDescriptor trimDesc = PS.CreateActionDescriptor();
        trimDesc.PutEnumerated(trimBasedOnStringId, trimBasedOnStringId, transparentPixelsCharId);
        trimDesc.PutBoolean(topCharId, trimDirections.HasFlag(TrimTransparentPixelsDirections.Top));
        trimDesc.PutBoolean(bottomCharId, trimDirections.HasFlag(TrimTransparentPixelsDirections.Bottom));
        trimDesc.PutBoolean(leftCharId, trimDirections.HasFlag(TrimTransparentPixelsDirections.Left));
        trimDesc.PutBoolean(rightCharId, trimDirections.HasFlag(TrimTransparentPixelsDirections.Right));
        app.ExecuteAction(trimStringId, trimDesc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Trims all four edges.
    /// </summary>
    public static void TrimTransparentPixels(Application app)
    {
        TrimTransparentPixels(app, TrimTransparentPixelsDirections.All);
    }

    /// <summary>
    /// Sends a crop command with only the delete flag set and no rectangle or angle.
    /// </summary>
    public static void Crop(Application app)
    {
        int cropCharId = app.CharIDToTypeID("Crop");
        int dltCharId = app.CharIDToTypeID("Dlt ");

        ActionDescriptor cropDesc = PS.CreateActionDescriptor();
        cropDesc.PutBoolean(dltCharId, true);

        app.ExecuteAction(cropCharId, cropDesc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Passes the rectangle's edges to the full overload as pixel values; angle defaults to 0.
    /// </summary>
    public static void Crop(Application app, RectangleD rect, double angle = 0)
    {
        Crop(app, rect.Left, rect.Top, rect.Right, rect.Bottom, angle);
    }

    /// <summary>
    /// Crops the active document to a pixel rectangle rotated by angle. Cropped pixels are deleted,
    /// the aspect ratio mode is pureAspectRatio and constrain proportions is off.
    /// </summary>
    public static void Crop(Application app, double left, double top, double right, double bottom, double angle)
    {
        int cropCharId = app.CharIDToTypeID("Crop");
        int tCharId = app.CharIDToTypeID("T   ");
        int topCharId = app.CharIDToTypeID("Top ");
        int pxlCharId = app.CharIDToTypeID("#Pxl");
        int leftCharId = app.CharIDToTypeID("Left");
        int btomCharId = app.CharIDToTypeID("Btom");
        int rghtCharId = app.CharIDToTypeID("Rght");
        int rctnCharId = app.CharIDToTypeID("Rctn");
        int anglCharId = app.CharIDToTypeID("Angl");
        int angCharId = app.CharIDToTypeID("#Ang");
        int dltCharId = app.CharIDToTypeID("Dlt ");
        int cropAspectRatioModeKeyId = app.StringIDToTypeID("cropAspectRatioModeKey");
        int cropAspectRatioModeClassID = app.StringIDToTypeID("cropAspectRatioModeClass");
        int pureAspectRatioID = app.StringIDToTypeID("pureAspectRatio");
        int cnspId  = app.CharIDToTypeID("CnsP");

        ActionDescriptor cropDesc = PS.CreateActionDescriptor();
        ActionDescriptor rctnDesc = PS.CreateActionDescriptor();
        rctnDesc.PutUnitDouble(topCharId, pxlCharId, top);
        rctnDesc.PutUnitDouble(leftCharId, pxlCharId, left);
        rctnDesc.PutUnitDouble(btomCharId, pxlCharId, bottom);
        rctnDesc.PutUnitDouble(rghtCharId, pxlCharId, right);
        cropDesc.PutObject(tCharId, rctnCharId, rctnDesc);
        cropDesc.PutUnitDouble(anglCharId, angCharId, angle);
        cropDesc.PutBoolean(dltCharId, true);
        cropDesc.PutEnumerated(cropAspectRatioModeKeyId, cropAspectRatioModeClassID, pureAspectRatioID);
        cropDesc.PutBoolean(cnspId, false);

        app.ExecuteAction(cropCharId, cropDesc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Sends a show command for one layer or set with the toggle flag set to true. The reference
    /// names both the layer id and its parent document id. Throws ArgumentNullException for null.
    /// </summary>
    public static void ToggleExclusiveVisibility(PsLayerOrSetWrapper layerOrLayerSet)
    {
        if (layerOrLayerSet == null)
        {
            throw new ArgumentNullException(nameof(layerOrLayerSet));
        }
        Application app = layerOrLayerSet.Application;
        // GetParentDocument climbs the parent chain, so this works for a layer nested at any
        // depth.
        Document parentDoc = GetParentDocument(layerOrLayerSet);

        int showLayer = app.CharIDToTypeID("Shw ");
        int nullId = app.CharIDToTypeID("null");
        int layerId = app.CharIDToTypeID("Lyr ");
        int documentId = app.CharIDToTypeID("Dcmn");
        int toggleVis = app.CharIDToTypeID("TglO");

        ActionDescriptor actionDescriptor = PS.CreateActionDescriptor();
        ActionList actionList = PS.CreateActionList();
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutIdentifier(layerId, layerOrLayerSet.id);
        actionReference.PutIdentifier(documentId, parentDoc.id);
        actionList.PutReference(actionReference);
        actionDescriptor.PutList(nullId, actionList);
        actionDescriptor.PutBoolean(toggleVis, true);
        app.ExecuteAction(showLayer, actionDescriptor, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Looks up a layer by id and dispatches to the ArtLayer or LayerSet overload. Throws
    /// ArgumentOutOfRangeException with the id and document name when no layer has that id.
    /// </summary>
    public static void ToggleExclusiveVisibility(Document doc, int layerId)
    {
        // If the lookup succeeds but the match is neither an ArtLayer nor a LayerSet, both outs
        // are null and the method returns without sending anything.
        if (FindLayerById(doc, layerId, out ArtLayer? layer, out LayerSet? layerSet))
        {
            if (layer != null)
            {
                ToggleExclusiveVisibility(layer);
                return;
            }
            if (layerSet != null)
            {
                ToggleExclusiveVisibility(layerSet);
                return;
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException(string.Format(StringResources.PUErNoLayerByIdFmt2, layerId, doc.Name));
        }
    }

    public static void ToggleExclusiveVisibility(ArtLayer layer)
    {
        ToggleExclusiveVisibility(layer.AsWrapper());
    }

    public static void ToggleExclusiveVisibility(LayerSet layerSet)
    {
        ToggleExclusiveVisibility(layerSet.AsWrapper());
    }

    /// <summary>
    /// Acts on the active layer of the active document, whatever its kind.
    /// </summary>
    public static void ToggleExclusiveVisibility(Application app)
    {
        ToggleExclusiveVisibility(PsLayerOrSetWrapper.FromObject(app.ActiveDocument.ActiveLayer));
    }

    /// <summary>
    /// Places a file through the place command, with horizontal and vertical pixel offsets x and y.
    /// </summary>
    [Obsolete("This method doesn't always keep image size and color space. Use EmbedSmartObjectFromFile.")]
    public static void EmbedSmartObjectFromFileOld(Application app, string filepath, double x = 0, double y = 0)
    {
        int nullID = app.CharIDToTypeID("null");
        int fTcsID = app.CharIDToTypeID("FTcs");
        int qCSt = app.CharIDToTypeID("QCSt");
        int Qcsa = app.CharIDToTypeID("Qcsa");
        int ofstID = app.CharIDToTypeID("Ofst");
        int pxlID = app.CharIDToTypeID("#Pxl");
        int hrznID = app.CharIDToTypeID("Hrzn");
        int vrtcID = app.CharIDToTypeID("Vrtc");
        int pltCLayerID = app.CharIDToTypeID("Plc ");

        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        descriptor1.PutPath(nullID, filepath);
        descriptor1.PutEnumerated(fTcsID, qCSt, Qcsa);

        var descriptor2 = PS.CreateActionDescriptor();
        descriptor2.PutUnitDouble(hrznID, pxlID, x);
        descriptor2.PutUnitDouble(vrtcID, pxlID, y);

        // The offset descriptor is stored under the Ofst key and uses that same ID as its class.
        descriptor1.PutObject(ofstID, ofstID, descriptor2);
        app.ExecuteAction(pltCLayerID, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Places the file with only its path, with no offset or other options.
    /// </summary>
    public static void EmbedFile(Application app, string filepath)
    {
        int pltCLayerID = app.CharIDToTypeID("Plc ");
        int nullId = app.CharIDToTypeID("null");

        ActionDescriptor actionDescriptor = PS.CreateActionDescriptor();
        actionDescriptor.PutPath(nullId, filepath);
        app.ExecuteAction(pltCLayerID, actionDescriptor, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Stretches the layer to the document's size on each axis separately, then moves its bounding
    /// box's top-left to (0, 0). Because the axes scale independently, the aspect ratio changes
    /// whenever the layer's shape differs from the document's. Throws ArgumentNullException for
    /// either null argument.
    /// </summary>
    public static void FitLayerSize(ArtLayer layer, Document doc)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(nameof(layer));
        }
        if (doc == null)
        {
            throw new ArgumentNullException(nameof(doc));
        }
        var layerBoundingPath = Quadrangle.FromPath(LayerUtils.GetNonAffineTransform(layer));
        double layerBoundingWidth = layerBoundingPath.Size.Width;
        double layerBoundingHeight = layerBoundingPath.Size.Height;
        double docWidth = doc.Width;
        double docHeight = doc.Height;
        // Percentages come from the bounding quadrangle's size. A 500×250 layer in a 1000×1000
        // document gets Resize(200, 400), anchored top-left.
        layer.Resize(100.0 * docWidth / layerBoundingWidth, 100.0 * docHeight / layerBoundingHeight, PsAnchorPosition.psTopLeft);
        // The bounds are read again after the resize, and the layer is moved by the negative of
        // the new top-left, so it ends at the origin wherever the resize left it.
        layerBoundingPath = Quadrangle.FromPath(LayerUtils.GetNonAffineTransform(layer));
        layer.Translate(0 - layerBoundingPath.TopLeft.X, 0 - layerBoundingPath.TopLeft.Y);
    }

    /// <summary>
    /// Rasterizes the target layer of the active document through an ordinal target reference, not
    /// by id.
    /// </summary>
    public static void RasterizeSelectedLayer(Application app)
    {
        int rasterizeLayerID = app.StringIDToTypeID("rasterizeLayer");
        int nullID = app.CharIDToTypeID("null");
        int lyrID = app.CharIDToTypeID("Lyr ");
        int ordnID = app.CharIDToTypeID("Ordn");
        int TrgtEnumID = app.CharIDToTypeID("Trgt");

        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        ActionReference reference1 = PS.CreateActionReference();
        reference1.PutEnumerated(lyrID, ordnID, TrgtEnumID);
        descriptor1.PutReference(nullID, reference1);
        app.ExecuteAction(rasterizeLayerID, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Embeds a file as a smart object layer in the active document and returns the new layer. The
    /// file is opened as its own smart object document, converted through PSD first unless forcePSD
    /// is false. That document gets the active document's color profile state, its active layer is
    /// duplicated to the end of the active document, and the temporary document is closed.
    /// </summary>
    public static ArtLayer EmbedSmartObjectFromFile(this Application app, string filepath, bool forcePSD = true)
    {
        // save active document
        Document oldActiveDoc = app.ActiveDocument;

        // create SO document
        Document smartDoc = forcePSD ?
            CreateSmartObjectPSDDocument(app, filepath) :
            CreateSmartObjectDocument(app, filepath);

        // store source document color profile state
        PsColorProfileInfoWrapper colorProfileState = new PsColorProfileInfoWrapper(oldActiveDoc);

        // apply it to SO document
        colorProfileState.RestoreTo(smartDoc);

        // The finally block closes the temporary document and reactivates the previous one even
        // when the channel reset or the duplicate throws.
        try
        {
            // unfortunately we need to reset active channel
            if (GetSelectedChannelIndex(oldActiveDoc) != -1)
            {
                // The code treats -1 from GetSelectedChannelIndex as no selected channel; any
                // other index leads to DeselectActiveChannel before the duplicate.
                DeselectActiveChannel(oldActiveDoc);
            }

            // copy layer
            return smartDoc.ActiveLayerAsArtLayer().DuplicateTyped(oldActiveDoc, PsElementPlacement.psPlaceAtEnd);
        } finally 
        {
            // close SO document
            smartDoc.Close(PsSaveOptions.psDoNotSaveChanges);

            // restore old active document
            app.ActiveDocument = oldActiveDoc;
        }
    }

    /// <summary>
    /// Opens the file with the smartObject flag and returns app.ActiveDocument, which relies on the
    /// open command making the new document active.
    /// </summary>
    private static Document CreateSmartObjectDocument(Application app, string filepath)
    {
        int pltCLayerID = app.CharIDToTypeID("Opn ");
        int nullId = app.CharIDToTypeID("null");
        int smartObjectId = app.StringIDToTypeID("smartObject");

        ActionDescriptor desc = PS.CreateActionDescriptor();
        desc.PutPath(nullId, filepath);
        desc.PutBoolean(smartObjectId, true);
        app.ExecuteAction(pltCLayerID, desc, PsDialogModes.psDisplayNoDialogs);
        return app.ActiveDocument;
    }

    /// <summary>
    /// Returns a smart object document backed by a PSD. .psd and .psb files, in any letter case,
    /// are opened directly. Other formats are opened, saved as PSD in a fresh temporary folder and
    /// reopened from there.
    /// </summary>
    private static Document CreateSmartObjectPSDDocument(Application app, string filepath)
    {
        string ext = Path.GetExtension(filepath);
        if (new string[] { ".psd", ".psb"}.Any((string x) => { return x.Equals(ext, StringComparison.InvariantCultureIgnoreCase); }))
        {
            // just use plain document
            return CreateSmartObjectDocument(app, filepath);
        }

        // ImageSharp decodes the whole image here to learn whether it carries an ICC profile. A
        // file ImageSharp cannot decode throws before Photoshop opens anything.
        using (SixLabors.ImageSharp.Image image = SixLabors.ImageSharp.Image.Load(filepath))
        {
            // convert to PSD document
            string tempDir = FilePathUtils.GetTempFilePath();
            bool noColorProfile = image.Metadata.IccProfile == null;
            IccProfile? profile  = image.Metadata.IccProfile;

            // The opened document is expected to be the active one, which is why
            // app.ActiveDocument receives the profile change and the SaveAs below.
            Document convertedDoc = OpenCorrected(app, filepath);

            if (noColorProfile)
            {
                // An image with no embedded ICC profile is marked as having none, so the PSD copy
                // is also written without one.
                app.ActiveDocument.ColorProfileType = PsColorProfileType.psNo;
            }
            Directory.CreateDirectory(tempDir);
            // The PSD keeps the source's base name: photo.jpg becomes photo.psd inside the
            // temporary folder.
            string fileTempFile = Path.Combine(tempDir, Path.GetFileName(Path.ChangeExtension(filepath, ".psd")));
            app.ActiveDocument.SaveAs(fileTempFile);
            // The smart object document is opened from the PSD copy before the converted document
            // is closed without saving.
            Document result = CreateSmartObjectDocument(app, fileTempFile);
            convertedDoc.Close(PsSaveOptions.psDoNotSaveChanges);
            try
            {
                // Removing the temporary folder is best effort. An IOException, for example while
                // a file in it is still held, is ignored and the folder stays behind.
                Directory.Delete(tempDir, true);
            }
            catch (IOException)
            { 
                // ignore
            }

            return result;
        }
    }

    /// <summary>
    /// Opens the document directly in Photoshop, wrapping out actual paths znd links issues.
    /// </summary>
    public static Document OpenCorrected(this Application app, string path, PsDialogModes dialogMode)
    {
        // Checks run in order (null app, blank path, then file existence), each with its own
        // exception type; the missing-file message ends with the path.
        if (app == null)
        {
            throw new ArgumentNullException(nameof(app));
        }

        if (String.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentException(StringResources.OpenCorrectedNotPathError);
        }

        if (!File.Exists(path))
        {
            throw new FileNotFoundException(StringResources.OpenCorrectedFileNotFound + path, path);
        }

        int open = app.CharIDToTypeID("Opn ");
        int nul = app.CharIDToTypeID("null");

        ActionDescriptor desc = PS.CreateActionDescriptor();
        desc.PutPath(nul, path);

        // Runs the open command with the caller's dialog mode. The returned descriptor may carry
        // the new document's id.
        var res = app.ExecuteAction(open, desc, dialogMode);

        int DocIKeyID = app.CharIDToTypeID("DocI");
        // With an id in the result, the document is found by id among the open documents and
        // returned.
        if (res.HasKey(DocIKeyID))
        {
            int docID = res.GetInteger(DocIKeyID);
            return FindDocumentById(app, docID);
        }

        // hopefully - never happens
        Document? doc = FindDocumentByPath(app, path);
        // Fallback when no id came back. One lookup by path happens before the loop, then up to
        // ten more, each after a 500 ms pause, for at most about 5 seconds of waiting.
        for (int i = 0; i < 10 && doc == null; doc = FindDocumentByPath(app, path), i++)
        {
            Thread.Sleep(500);
        }
        if (doc != null) 
        { 
            return doc;
        }

        // When an open document matches the path with .lnk appended, a hint naming it is added to
        // the message before InvalidOperationException is thrown.
        string message = StringResources.OpenCorrectedCantOpenFile + path;
        var possibleLinked = path + ".lnk";
        if (FindDocumentByPath(app, possibleLinked) != null)
        {
            message += string.Format(StringResources.OpenCorrectedLnkWarningFmt, possibleLinked);
        }
        throw new InvalidOperationException(message);
    }

    /// <summary>
    /// Same as the full overload but lets Photoshop show error dialogs, unlike most helpers here,
    /// which suppress all dialogs.
    /// </summary>
    public static Document OpenCorrected(this Application app, string path)
    {
        return OpenCorrected(app, path, PsDialogModes.psDisplayErrorDialogs);
    }

    /// <summary>
    /// Shows or hides several layers with one command. An empty sequence returns before any
    /// Photoshop call; ids is enumerated twice, once by Any and once by the loop.
    /// </summary>
    public static void SetLayersVisibilityByIds(Document doc, IEnumerable<int> ids, bool visible)
    {
        if (!ids.Any())
            return;

        Application app = doc.Application;

        // One show or hide event is chosen for the whole batch, so every listed layer gets the
        // same visibility.
        int id = visible ?
            app.CharIDToTypeID("Shw ") :
            app.CharIDToTypeID("Hd  ");

        ActionDescriptor desc = PS.CreateActionDescriptor();
        int nullID = app.CharIDToTypeID("null");
        ActionList actionList = PS.CreateActionList();
        ActionReference actionReference = PS.CreateActionReference();
        int lyrID = app.CharIDToTypeID("Lyr ");
        // Every id goes into the same reference, and that single reference is the only entry in
        // the list.
        foreach (int layerId in ids)
            actionReference.PutIdentifier(lyrID, layerId);
        actionList.PutReference(actionReference);
        desc.PutList(nullID, actionList);
        app.ExecuteAction(id, desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Clears the layer selection with the selectNoLayers event, using an ordinal target reference
    /// on layers.
    /// </summary>
    public static void DeselectAllLayers(Application app)
    {
        int clear = app.StringIDToTypeID("selectNoLayers");
        ActionDescriptor desc = PS.CreateActionDescriptor();
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutEnumerated(app.CharIDToTypeID("Lyr "), app.CharIDToTypeID("Ordn"), app.CharIDToTypeID("Trgt"));
        desc.PutReference(app.CharIDToTypeID("null"), actionReference);
        app.ExecuteAction(clear, desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Selects a layer by id within the document with docId. makeVisible is sent as the
    /// make-visible flag, and addToSelection adds the addToSelection modifier so the layer joins
    /// the current selection instead of replacing it.
    /// </summary>
    public static void SelectLayerById(Application app, int layerId, int docId, bool makeVisible = false, bool addToSelection = false)
    {
        int slct = app.CharIDToTypeID("slct");
        int nullid = app.CharIDToTypeID("null");
        int lyr = app.CharIDToTypeID("Lyr ");
        int dcmn = app.CharIDToTypeID("Dcmn");
        int mkvs = app.CharIDToTypeID("MkVs");
        ActionDescriptor desc = PS.CreateActionDescriptor();
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutIdentifier(lyr, layerId);
        actionReference.PutIdentifier(dcmn, docId);
        desc.PutReference(nullid, actionReference);
        desc.PutBoolean(mkvs, makeVisible);
        if (addToSelection)
        {
            desc.PutEnumerated(app.StringIDToTypeID("selectionModifier"), app.StringIDToTypeID("selectionModifierType"), app.StringIDToTypeID("addToSelection"));
        }
        app.ExecuteAction(slct, desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Like SelectLayerById, but the layer is matched by name, and there is no add-to-selection
    /// option.
    /// </summary>
    public static void SelectLayerByName(Application app, string layerName, int docId, bool makeVisible = false)
    {
        int slct = app.CharIDToTypeID("slct");
        int nullid = app.CharIDToTypeID("null");
        int lyr = app.CharIDToTypeID("Lyr ");
        int dcmn = app.CharIDToTypeID("Dcmn");
        int mkvs = app.CharIDToTypeID("MkVs");
        ActionDescriptor desc = PS.CreateActionDescriptor();
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutName(lyr, layerName);
        actionReference.PutIdentifier(dcmn, docId);
        desc.PutReference(nullid, actionReference);
        desc.PutBoolean(mkvs, makeVisible);
        app.ExecuteAction(slct, desc, PsDialogModes.psDisplayNoDialogs);
    }

    public static void SelectLayer(this ArtLayer layer, bool makeVisible = false)
    {
        SelectLayer(layer.AsWrapper(), makeVisible);
    }

    public static void SelectLayer(this LayerSet set, bool makeVisible = false)
    {
        SelectLayer(set.AsWrapper(), makeVisible);
    }

    /// <summary>
    /// Selects by id in the wrapper's parent document, found by walking up its parents.
    /// </summary>
    public static void SelectLayer(this PsLayerOrSetWrapper layerOrSet, bool makeVisible = false)
    {
        SelectLayerById(layerOrSet.Application, layerOrSet.id, PhotoUtils.GetParentDocument(layerOrSet).id, makeVisible);
    }

    /// <summary>
    /// Finds a layer or set by id by selecting it and reading back the document's active layer, all
    /// inside an ActiveLayerKeeper scope. layer is set when the match is an ArtLayer and layerSet
    /// when it is a LayerSet.
    /// </summary>
    public static bool FindLayerById(Document doc, int id, out ArtLayer? layer, out LayerSet? layerSet)
    {
        Application app = doc.Application;
        bool found = false;
        layer = null;
        layerSet = null;
        using (var _ = new ActiveLayerKeeper(doc))
        {
            SelectLayerById(app, id, doc.id);
            PsLayerOrSetWrapper actualLayerOrSet = PsLayerOrSetWrapper.FromObject(doc.ActiveLayer);
            // Comparing ids catches a select that left a different layer active; the result is
            // then false and both outs stay null.
            if (actualLayerOrSet.id == id)
            {
                found = true;
                layer = actualLayerOrSet.UnderlyingObject as ArtLayer;
                layerSet = actualLayerOrSet.UnderlyingObject as LayerSet;
            }
            return found;
        }
    }

    /// <summary>
    /// Desaturates in the active document; the command is sent with a null descriptor, so no
    /// options go with it.
    /// </summary>
    public static void Desaturate(Application app)
    {
        int desaturateID = app.CharIDToTypeID("Dstt");
        app.ExecuteAction(desaturateID, null, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Sets the active document's canvas to width × height pixels, centred on both axes, so added
    /// or removed area is split between opposite sides.
    /// </summary>
    public static void ResizeCanvas(Application app, double width, double height)
    {
        int imagesize = app.CharIDToTypeID("CnvS");
        int icanwidth = app.CharIDToTypeID("Wdth");
        int ipixels = app.CharIDToTypeID("#Pxl");
        int icanheight = app.CharIDToTypeID("Hght");
        int ianchor = app.CharIDToTypeID("Hrzn");
        int ileft = app.CharIDToTypeID("HrzL");
        int icentered = app.CharIDToTypeID("Cntr");
        int ianchor_v = app.CharIDToTypeID("Vrtc");
        int itop = app.CharIDToTypeID("VrtL");

        ActionDescriptor desc = PS.CreateActionDescriptor();
        desc.PutUnitDouble(icanwidth, ipixels, width);
        desc.PutUnitDouble(icanheight, ipixels, height);
        desc.PutEnumerated(ianchor, ileft, icentered);
        desc.PutEnumerated(ianchor_v, itop, icentered);
        app.ExecuteAction(imagesize, desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Scales the active image by percent on width with proportions constrained, so height follows;
    /// 50 halves both dimensions. Interpolation is left to automaticInterpolation.
    /// </summary>
    public static void ResizeImage(Application app, double percent)
    {
        int imgID = app.CharIDToTypeID("ImgS");
        int widthID = app.CharIDToTypeID("Wdth");
        int unitID = app.CharIDToTypeID("#Prc");
        int constrainID = app.CharIDToTypeID("CnsP");
        int intrID = app.CharIDToTypeID("Intr");
        int intpID = app.CharIDToTypeID("Intp");
        int autoInterpolation = app.StringIDToTypeID("automaticInterpolation");

        ActionDescriptor desc = PS.CreateActionDescriptor();
        desc.PutUnitDouble(widthID, unitID, percent);
        desc.PutBoolean(constrainID, true);
        desc.PutEnumerated(intrID, intpID, autoInterpolation);
        app.ExecuteAction(imgID, desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Bounds arrive as a COM object array of four boxed doubles (left, top, right, bottom); the
    /// first pair and the last pair become the rectangle's corners.
    /// </summary>
    private static RectangleD GetBoundsRectImpl(PsLayerOrSetWrapper layerOrSet)
    {
        var bounds = (layerOrSet.Bounds as object[]).Cast<Double>().ToArray();
        return new RectangleD(
            new Point2D(bounds[0], bounds[1]),
            new Point2D(bounds[2], bounds[3]));
    }

    /// <summary>
    /// Same conversion for a selection's Bounds.
    /// </summary>
    private static RectangleD GetBoundsRectImpl(Photoshop.Selection selection)
    {
        var bounds = (selection.Bounds as object[]).Cast<Double>().ToArray();
        return new RectangleD(
            new Point2D(bounds[0], bounds[1]),
            new Point2D(bounds[2], bounds[3]));
    }

    public static RectangleD GetBoundsRect(this Photoshop.Selection selection)
    {
        return GetBoundsRectImpl(selection);
    }

    public static RectangleD GetBoundsRect(this LayerSet set, bool onlyVisiblePixels = false)
    {
        return GetBoundsRect(set.AsWrapper(), onlyVisiblePixels);
    }

    public static RectangleD GetBoundsRect(this ArtLayer layer, bool onlyVisiblePixels = false)
    {
        return GetBoundsRect(layer.AsWrapper(), onlyVisiblePixels);
    }

    /// <summary>
    /// With onlyVisiblePixels false the layer's own Bounds property is used. With true, a copy is
    /// merged and the merged pixels are measured, which creates and removes extra layers or a whole
    /// document.
    /// </summary>
    public static RectangleD GetBoundsRect(this PsLayerOrSetWrapper layerOrSet, bool onlyVisiblePixels = false)
    {
        if (!onlyVisiblePixels)
        {
            return GetBoundsRectImpl(layerOrSet);
        }

        return GetBoundsWithMerge(layerOrSet);
    }

    /// <summary>
    /// A set counts as empty when it holds no art layers and every nested set is empty in turn; a
    /// set that contains only an empty subset is empty.
    /// </summary>
    public static bool IsEmpty(LayerSet set)
    {
        if (set.ArtLayers.Count == 0)
        {
            // The recursion goes as deep as the nesting, and All stops at the first nested set
            // that is not empty.
            if (set.LayerSets.Count == 0 || set.LayerSets.Cast<LayerSet>().All(x => IsEmpty(x)))
            { 
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Measures a set's visible pixels on a copy in a new document, leaving the source document's
    /// layers alone. An empty set gives a zero rectangle without creating anything.
    /// </summary>
    private static RectangleD GetBoundsWithMerge(LayerSet set)
    {
        if (IsEmpty(set))
        {
            return new RectangleD(0, 0, 0, 0);
        }

        // The application is needed to close app.ActiveDocument after measuring, which relies on
        // DuplicateInNewDocument leaving its new document active. The merged layer is not deleted
        // because the whole document is discarded.
        Application app = set.Application;

        // we get layer set copy as document for safety
        RectangleD result = MergeAndGetBounds(
            LayerUtils.DuplicateInNewDocument(set).AsWrapper(),
            false);

        // close the set
        app.ActiveDocument.Close(PsSaveOptions.psDoNotSaveChanges);

        return result;
    }

    /// <summary>
    /// A layer is measured on a copy made by DuplicateDoneRight, and MergeAndGetBounds deletes the
    /// merged copy afterwards.
    /// </summary>
    private static RectangleD GetBoundsWithMerge(ArtLayer layer)
    {
        return MergeAndGetBounds(
            LayerUtils.DuplicateDoneRight(layer).AsWrapper());
    }

    /// <summary>
    /// Dispatches on the wrapper subtype; any other subtype throws InvalidOperationException naming
    /// it.
    /// </summary>
    private static RectangleD GetBoundsWithMerge(PsLayerOrSetWrapper layerOrSet)
    {
        return layerOrSet switch
        {
            PsArtLayerWrapper artLayer => GetBoundsWithMerge(artLayer.Layer),
            PsLayerSetWrapper set => GetBoundsWithMerge(set.LayerSet),
            _ => throw new InvalidOperationException($"Unexpected {nameof(PsLayerOrSetWrapper)} subtype: {layerOrSet.GetType().Name}.")
        };
    }

    public static LayerSet MakeGroupFromLayer(this ArtLayer layer, string groupName)
    {
        return MakeGroupFromLayer(layer.AsWrapper(), groupName);
    }

    public static LayerSet MakeGroupFromLayer(this LayerSet layer, string groupName)
    {
        return MakeGroupFromLayer(layer.AsWrapper(), groupName);
    }

    /// <summary>
    /// Wraps the layer or set in a new group and returns its parent afterwards, which is the new
    /// group.
    /// </summary>
    public static LayerSet MakeGroupFromLayer(this PsLayerOrSetWrapper layerOrSet, string groupName)
    {
        MakeGroupFromLayer(layerOrSet.Application, layerOrSet.id, groupName);
        return layerOrSet.ParentAsLayerSet();
    }

    /// <summary>
    /// Creates a group from the layer with layerId, naming it groupName both inside the Using
    /// descriptor and at the top level of the request. The command's result descriptor is not read.
    /// </summary>
    public static void MakeGroupFromLayer(Application app, int layerId, string groupName)
    {
        int makeId = app.CharIDToTypeID("Mk  ");
        int nulllLId = app.CharIDToTypeID("null");
        int layerS_Id = app.StringIDToTypeID("layerSection");
        int formId = app.CharIDToTypeID("From");
        int lyrId = app.CharIDToTypeID("Lyr ");
        int nmId = app.CharIDToTypeID("Nm  ");
        int usingId = app.CharIDToTypeID("Usng");

        ActionDescriptor desc = PS.CreateActionDescriptor();
        ActionReference ref1 = PS.CreateActionReference();
        ActionReference ref2 = PS.CreateActionReference();
        ref1.PutClass(layerS_Id);
        desc.PutReference(nulllLId, ref1);
        ref2.PutIdentifier(lyrId, layerId);
        desc.PutReference(formId, ref2);
        ActionDescriptor desc2 = PS.CreateActionDescriptor();
        desc2.PutString(nmId, groupName);
        desc.PutObject(usingId, layerS_Id, desc2);
        desc.PutString(nmId, groupName);

        // result ignored
        app.ExecuteAction(makeId, desc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Measures visible-pixel bounds: the layer or set is made visible, wrapped in a temporary
    /// group, and that group is merged into one art layer whose bounds are read. The merged layer
    /// is deleted unless deleteMergedLayer is false. Pass a copy, because the merge consumes the
    /// argument.
    /// </summary>
    private static RectangleD MergeAndGetBounds(PsLayerOrSetWrapper layerOrSet, bool deleteMergedLayer = true)
    {
        // Made visible first so its content takes part in the merge.
        layerOrSet.Visible = true;
        ArtLayer after = PhotoUtils.MakeGroupFromLayer(layerOrSet, "__delete__me__")
            .Merge();
        RectangleD result = GetBoundsRectImpl(after.AsWrapper());
        if (deleteMergedLayer)
        {
            after.Delete();
        }
        return result;
    }

    /// <summary>
    /// True when rect lies inside the rectangle from (0, 0) to the document's width and height, in
    /// whatever units doc.Width and doc.Height report.
    /// </summary>
    public static bool IsRectContainedInCanvas(RectangleD rect, Document doc)
    {
        RectangleD curRect = new RectangleD(new Point2D(0, 0), new Point2D(doc.Width, doc.Height));
        return curRect.Contains(rect);
    }

    /// <summary>
    /// Moves the layer so the centre of its visible pixels lands on the document centre. With a
    /// 1000×800 document and visible bounds at (100, 50) sized 200×100, moveX = -100 + 500 - 100 =
    /// 300 and moveY = -50 + 400 - 50 = 300.
    /// </summary>
    public static void CenterLayer(Document doc, ArtLayer layer)
    {
        RectangleD visibleRect = GetBoundsRect(layer, true);
        double moveX = -visibleRect.X + (doc.Width / 2f) - (visibleRect.Width / 2f);
        double moveY = -visibleRect.Y + (doc.Height / 2f) - (visibleRect.Height / 2f);
        layer.Translate(moveX, moveY);
    }

    /// <summary>
    /// Converts the active layer to a smart object with newPlacedLayer, reads the resulting active
    /// layer and gives it the name the layer had before.
    /// </summary>
    public static ArtLayer ConvertActiveLayerToSmartObject(Application app)
    {
        // The name is read before the conversion because it is written back onto the new smart
        // object layer afterwards.
        string orgName = app.ActiveDocument.ActiveLayerAsWrapper().Name;

        int id1385 = app.StringIDToTypeID("newPlacedLayer");
        app.ExecuteAction(id1385, null, PsDialogModes.psDisplayNoDialogs);

        ArtLayer smartObjectLayer = app.ActiveDocument.ActiveLayerAsArtLayer();
        smartObjectLayer.Name = orgName;
        return smartObjectLayer;
    }

    /// <summary>
    /// Fills all of the layer with color. The layer is selected and made visible, any selection is
    /// dropped, then everything is selected and filled.
    /// </summary>
    public static void FillLayer(ArtLayer layer, Color color)
    {
        Document doc = GetParentDocument(layer);
        _ = doc.ActiveLayer;
        SelectLayer(layer, true);
        Photoshop.Selection sel = doc.Selection;
        sel.Deselect();
        sel.SelectAll();
        sel.Fill(VectorAndPointExtensions.ToPsRgbColor(color));
    }

    /// <summary>
    /// Adds a locked, barely visible gray layer as the bottom layer inside the smart object's
    /// document. The SmartObjectEditor is created with psSaveChanges. Throws ArgumentNullException
    /// for null.
    /// </summary>
    public static void AddCanvasBackgroundToSmartObject(ArtLayer smartObjectLayer)
    {
        if (smartObjectLayer == null)
        {
            throw new ArgumentNullException(nameof(smartObjectLayer));
        }
        using (new ActiveLayerKeeper(smartObjectLayer))
        {
            using (var so = new SmartObjectEditor(smartObjectLayer.Application, PsSaveOptions.psSaveChanges, false))
            {
                Document doc = so.doc;
                ArtLayer background = doc.ArtLayers.Add();
                background.Name = "background";
                // Opacity 1 on Photoshop's 0 to 100 scale, so the gray is barely visible.
                background.Opacity = 1;
                // Moving it to the end of the layer list puts it beneath all other layers.
                background.Move(doc, PsElementPlacement.psPlaceAtEnd);
                Photoshop.Selection sel = doc.Selection;
                sel.Deselect();
                sel.SelectAll();
                sel.Fill(VectorAndPointExtensions.ToPsRgbColor(Color.Gray));
                sel.Deselect();
                // Locked only after filling, because a fully locked layer cannot be filled.
                background.AllLocked = true;
            }
        }
    }

    /// <summary>
    /// Adds a layer at the bottom of doc, fills it black over the whole canvas, clears the
    /// selection and returns its id.
    /// </summary>
    public static int AddBlackLayerToTheEnd(Document doc)
    {
        ArtLayer layer = doc.ArtLayers.Add();
        layer.Move(doc, PsElementPlacement.psPlaceAtEnd);
        doc.Selection.SelectAll();
        var rgb  = PS.CreateRGBColor();
        rgb.Red = 0;
        rgb.Green = 0;
        rgb.Blue = 0;
        doc.Selection.Fill(rgb);
        doc.Selection.Deselect();
        return layer.id;
    }

    /// <summary>
    /// Adds a layer filled white inside the active smart object and returns its id. The editor is
    /// created with psSaveChanges.
    /// </summary>
    public static int AddWhiteLayerToActiveSmartObject(Application app)
    {
        using (var so = new SmartObjectEditor(app, PsSaveOptions.psSaveChanges, false))
        {
            var doc = so.doc;
            var layer = doc.ArtLayers.Add();
            doc.Selection.SelectAll();
            var rgb  = PS.CreateRGBColor();
            rgb.Red = 255;
            rgb.Green = 255;
            rgb.Blue = 255;
            doc.Selection.Fill(rgb);
            // The id is returned from inside the using block, so it is read before the editor is
            // disposed; the select-all selection is left in place.
            return layer.id;
        }
    }

    /// <summary>
    /// Removes an art layer by id from inside the active smart object; returns false when none
    /// matches.
    /// </summary>
    public static bool RemoveLayerFromActiveSmartObject(Application app, int layerId)
    {
        using (var so = new SmartObjectEditor(app, PsSaveOptions.psSaveChanges, false))
        {
            return RemoveLayerFromDocument(so.doc, layerId);
        }
    }

    public static bool RemoveLayerFromDocument(Document doc, int layerId)
    {
        // Only doc.ArtLayers is searched, so a layer nested inside a group is not found and the
        // result is false.
        var layer = doc.ArtLayers.Cast<ArtLayer>().FirstOrDefault((ArtLayer x) => { return x.id == layerId; });
        if (layer != null)
        {
            layer.Delete();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the ids of layers linked to the layer with id, in ascending order through the
    /// SortedSet, or an empty set when the descriptor has no linked-layers key.
    /// </summary>
    public static ISet<int> GetLinkedLayers(Application app, int id)
    {
        ActionReference actionReference1 = PS.CreateActionReference();
        actionReference1.PutIdentifier(app.CharIDToTypeID("Lyr "), id);
        ActionDescriptor actionDescriptor = app.ExecuteActionGet(actionReference1);
        int id647 = app.CharIDToTypeID("LnkL");
        SortedSet<int>  layerIds = new SortedSet<int>();
        if (actionDescriptor.HasKey(id647))
        {
            ActionList actionList = actionDescriptor.GetList(id647);
            int count = actionList.Count;
            for (int index = 0; index < count; ++index)
            {
                int linkedId = actionList.GetInteger(index);
                layerIds.Add(linkedId);
            }
        }
        return layerIds;
    }

    public static ISet<int> GetLinkedLayers(this LayerSet set)
    {
        return GetLinkedLayers(set.Application, set.id);
    }

    public static ISet<int> GetLinkedLayers(this ArtLayer layer)
    {
        return GetLinkedLayers(layer.Application, layer.id);
    }

    /// <summary>
    /// Options for ExportAsPng24. DEFAULT keeps transparency and leaves sRGB conversion to
    /// Photoshop, whereas a default-constructed struct has CONVERT and no transparency.
    /// </summary>
    public struct Png24ExportOptions
    {
        public enum sRGBConversionType
        {
            CONVERT,
            DO_NOT_CONVERT,
            USE_PS_DEFAULTS
        }

        public sRGBConversionType convertTosRGB;
        public bool exportTransparency;

        public static readonly Png24ExportOptions DEFAULT = new Png24ExportOptions
        {
            convertTosRGB = sRGBConversionType.USE_PS_DEFAULTS,
            exportTransparency = true
        };
    }

    /// <summary>
    /// Exports doc as PNG-24 through the SaveForWeb export, scaled by percentage on both axes, so
    /// 50 writes an image at half size.
    /// </summary>
    public static void ExportAsPng24(Document doc, Png24ExportOptions options, string targetFilePath, double percentage = 100)
    {
        Application app = doc.Application;

        int psStrS1862799456 = app.CharIDToTypeID("Op  ");
        int psStrS1864221344 = app.CharIDToTypeID("SWOp");
        int psStrS1866048800 = app.CharIDToTypeID("OpSa");
        int psStrS1984144487 = app.CharIDToTypeID("Fmt ");
        int psStrS1914014837 = app.CharIDToTypeID("IRFm");
        int psStrS1898160756 = app.CharIDToTypeID("PN24");
        int psStrS1466135407 = app.CharIDToTypeID("Intr");
        int psStrS1415297654 = app.CharIDToTypeID("Trns");
        int psStrS1298934314 = app.CharIDToTypeID("Mtt ");
        int psStrSHTM = app.CharIDToTypeID("SHTM");
        int psStrSImg = app.CharIDToTypeID("SImg");
        int psStrSSSO = app.CharIDToTypeID("SSSO");
        int psStrC1587327591 = app.CharIDToTypeID("SSLt");
        int psStrC1682594116 = app.CharIDToTypeID("DIDr");
        int psStrC1784875297 = app.CharIDToTypeID("In  ");
        int psStrC1383102068 = app.CharIDToTypeID("HScl");
        int psStrC1383102531 = app.CharIDToTypeID("VScl");
        int psStrC1349005921 = app.CharIDToTypeID("#Prc");

        ActionDescriptor desc577 = PS.CreateActionDescriptor();
        // The key variables are named after numbers; the values sent are fixed except
        // transparency, target path and the two scale percentages.
        desc577.PutEnumerated(psStrS1862799456, psStrS1864221344, psStrS1866048800);
        desc577.PutEnumerated(psStrS1984144487, psStrS1914014837, psStrS1898160756);
        desc577.PutBoolean(psStrS1466135407, false);
        desc577.PutBoolean(psStrS1415297654, options.exportTransparency);
        desc577.PutBoolean(psStrS1298934314, true);
        desc577.PutBoolean(psStrSHTM, false);
        desc577.PutBoolean(psStrSImg, true);
        desc577.PutBoolean(psStrSSSO, false);
        desc577.PutList(psStrC1587327591, PS.CreateActionList());
        desc577.PutBoolean(psStrC1682594116, false);
        desc577.PutPath(psStrC1784875297, targetFilePath);
        desc577.PutUnitDouble(psStrC1383102068, psStrC1349005921, percentage);
        desc577.PutUnitDouble(psStrC1383102531, psStrC1349005921, percentage);


        // With USE_PS_DEFAULTS the conversion key is left out entirely; CONVERT sends "CHsR" and
        // DO_NOT_CONVERT sends "CHDc".
        if (options.convertTosRGB != Png24ExportOptions.sRGBConversionType.USE_PS_DEFAULTS)
        {
            string chValue = options.convertTosRGB == Png24ExportOptions.sRGBConversionType.CONVERT ?
                "CHsR" : "CHDc";

            int prCHL123491 = app.CharIDToTypeID("SWch");
            int enumStr = app.CharIDToTypeID("STch");
            int enm12222 = app.CharIDToTypeID(chValue);
            desc577.PutEnumerated(prCHL123491, enumStr, enm12222);
        }

        ActionDescriptor desc195 = PS.CreateActionDescriptor();
        desc195.PutObject(app.CharIDToTypeID("Usng"), app.StringIDToTypeID("SaveForWeb"), desc577);
        app.ExecuteAction(app.CharIDToTypeID("Expr"), desc195, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Saves a PNG of doc to targetFilePath with the quick method and compression 4, naming the
    /// document by id. The copy flag leaves doc tied to its current file.
    /// </summary>
    public static void ExportAsPngFast(Document doc, string targetFilePath)
    {
        Application app = doc.Application;

        int saveId = app.CharIDToTypeID("save");
        int aSId = app.CharIDToTypeID("As  ");
        int mthdId = app.CharIDToTypeID("Mthd");
        int pNGMethodId = app.StringIDToTypeID("PNGMethod");
        int quickId = app.StringIDToTypeID("quick");
        int pGITId = app.CharIDToTypeID("PGIT");
        int pGINId = app.CharIDToTypeID("PGIN");
        int pNGfId = app.CharIDToTypeID("PNGf");
        int pGAdId = app.CharIDToTypeID("PGAd");
        int cmprId = app.CharIDToTypeID("Cmpr");
        int pNGFId = app.CharIDToTypeID("PNGF");
        int inId = app.CharIDToTypeID("In  ");
        int docIID = app.CharIDToTypeID("DocI");
        int cpyId = app.CharIDToTypeID("Cpy ");
        int saveStageTypeId = app.StringIDToTypeID("saveStageType");
        int saveSucceededId = app.StringIDToTypeID("saveSucceeded");
        int saveStageId = app.StringIDToTypeID("saveStage");

        ActionDescriptor saveDescriptor = PS.CreateActionDescriptor();
        ActionDescriptor pngDescriptor = PS.CreateActionDescriptor();
        pngDescriptor.PutEnumerated(mthdId, pNGMethodId, quickId);
        pngDescriptor.PutEnumerated(pGITId, pGITId, pGINId);
        pngDescriptor.PutEnumerated(pNGfId, pNGfId, pGAdId);
        pngDescriptor.PutInteger(cmprId, 4);
        saveDescriptor.PutObject(aSId, pNGFId, pngDescriptor);
        saveDescriptor.PutPath(inId, targetFilePath);
        saveDescriptor.PutInteger(docIID, doc.id);
        saveDescriptor.PutBoolean(cpyId, true);
        saveDescriptor.PutEnumerated(saveStageId, saveStageTypeId, saveSucceededId);
        app.ExecuteAction(saveId, saveDescriptor, PsDialogModes.psDisplayNoDialogs);
    }

    public static void ExportAsPngByGenerator(ArtLayer layer, string path, bool raw)
    {
        ExportAsPngByGenerator(layer.Application, layer.id, path, raw);
    }

    public static void ExportAsPngByGenerator(LayerSet set, string path, bool raw)
    {
        ExportAsPngByGenerator(set.Application, set.id, path, raw);
    }

    /// <summary>
    /// Asks Photoshop to write a PNG of one layer or set as base64 text to a temporary file, then
    /// waits for it. When raw is true the base64 file is moved to path as it is; otherwise it is
    /// decoded and written to path as binary PNG bytes.
    /// </summary>
    public static void ExportAsPngByGenerator(Application app, int layerOrSetId, string path, bool raw, bool thread = false)
    {
        const int format = 2; // PNG
        int rawPixmapFilePathId = app.StringIDToTypeID("rawPixmapFilePath");
        int formatId = app.StringIDToTypeID("format");
        int widthId = app.StringIDToTypeID("width");
        int heightId = app.StringIDToTypeID("height");
        int layerIdId = app.StringIDToTypeID("layerID");
        int sendLayerThumbnailToNetworkClientId = app.StringIDToTypeID("sendLayerThumbnailToNetworkClient");

        ActionDescriptor desc = PS.CreateActionDescriptor();
        // GetTempFileName creates an empty file, and its full path is sent to Photoshop; the code
        // then waits for that path with ".base64" appended.
        var temp = Path.GetFullPath(Path.GetTempFileName());
        var tempFile = temp + ".base64";

        desc.PutInteger(layerIdId, layerOrSetId);
        desc.PutString(rawPixmapFilePathId, temp);
        // "must be specified" is any case
        desc.PutBoolean(app.StringIDToTypeID("clipToDocumentBounds"), true);
        // Output is capped at 10000 × 10000 pixels, and clipToDocumentBounds is always true.
        desc.PutInteger(widthId, 10000);
        desc.PutInteger(heightId, 10000);
        if (thread)
        {
            desc.PutBoolean(app.StringIDToTypeID("thread"), true);
        }
        desc.PutInteger(formatId, format);
        app.ExecuteAction(sendLayerThumbnailToNetworkClientId, desc, PsDialogModes.psDisplayNoDialogs);

        // Polls up to 300 times at 200 ms intervals, about a minute, until the .base64 file exists
        // and is non-empty. After that the code continues either way, and if the file never
        // appeared, the move or read below throws.
        for (int i = 0; i < 300; i++)
        {
            if (File.Exists(tempFile) && new FileInfo(tempFile).Length > 0)
            {
                break;
            }
            Thread.Sleep(200);
        }
        // File.Move with overwrite true replaces any file at path, and what lands there is base64
        // text, not PNG bytes.
        if (raw)
        {
            File.Move(tempFile, path, true);
        } else
        {
            // The whole file is read into memory; text that is not valid base64 throws
            // FormatException before path is written.
            byte[] bytes = Convert.FromBase64String(File.ReadAllText(tempFile));
            File.WriteAllBytes(path, bytes);
            FilesystemUtils.DeleteFile(tempFile, false);
        }
        // The empty placeholder from GetTempFileName is removed in both branches.
        FilesystemUtils.DeleteFile(temp, false);
    }

    /// <summary>
    /// Exports doc as JPEG through the SaveForWeb export with the given quality, optimisation on
    /// and a white 255, 255, 255 matte.
    /// </summary>
    public static void ExportAsJpg(Document doc, string targetFilePath, byte quality)
    {
        Application app = doc.Application;

        var desc576 = PS.CreateActionDescriptor();
        desc576.PutEnumerated(app.CharIDToTypeID("Op  "), app.CharIDToTypeID("SWOp"), app.CharIDToTypeID("OpSa"));
        desc576.PutBoolean(app.CharIDToTypeID("DIDr"), false);
        desc576.PutPath(app.CharIDToTypeID("In  "), targetFilePath);
        desc576.PutEnumerated(app.CharIDToTypeID("Fmt "), app.CharIDToTypeID("IRFm"), app.CharIDToTypeID("JPEG"));
        desc576.PutBoolean(app.CharIDToTypeID("Intr"), false);
        desc576.PutInteger(app.CharIDToTypeID("Qlty"), quality);
        desc576.PutBoolean(app.CharIDToTypeID("Mtt "), true);
        desc576.PutBoolean(app.CharIDToTypeID("SHTM"), false);
        desc576.PutBoolean(app.CharIDToTypeID("SImg"), true);
        desc576.PutInteger(app.CharIDToTypeID("MttR"), 255);
        desc576.PutInteger(app.CharIDToTypeID("MttG"), 255);
        desc576.PutInteger(app.CharIDToTypeID("MttB"), 255);
        desc576.PutBoolean(app.CharIDToTypeID("Optm"), true);

        var desc579 = PS.CreateActionDescriptor();
        desc579.PutObject(app.CharIDToTypeID("Usng"), app.StringIDToTypeID("SaveForWeb"), desc576);
        app.ExecuteAction(app.CharIDToTypeID("Expr"), desc579, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Saves doc as a 24-bit Windows BMP without alpha channels or RLE. The third SaveAs argument
    /// true saves as a copy, so doc stays tied to its current file.
    /// </summary>
    public static void ExportAsBMP24(Document doc, string filepath)
    {
        BMPSaveOptions bmpOptions = PS.CreateBMPSaveOptions();
        bmpOptions.OSType = PsOperatingSystem.psWindows;
        bmpOptions.Depth = PsBMPDepthType.psBMP24Depth;
        bmpOptions.AlphaChannels = false;
        bmpOptions.RLECompression = false;
        doc.SaveAs(filepath, bmpOptions, true);
    }

    /// <summary>
    /// Copies doc into a new PSD in the temp folder and returns the copy together with its path;
    /// the caller must close that document and delete the file.
    /// </summary>
    public static Tuple<Document, string> SaveAsTemporaryCopy(Document doc)
    {
        string tempPath = FilePathUtils.GetTempFilePath(".psd");
        return new Tuple<Document, string>(SaveAsCopy(doc, tempPath), tempPath);
    }

    /// <summary>
    /// Duplicates doc under the name path and saves the duplicate there. The returned document is
    /// the new file, and doc itself is not saved.
    /// </summary>
    public static Document SaveAsCopy(Document doc, string path)
    {
        Document result = doc.Duplicate(path);
        result.SaveAs(path);
        return result;
    }

    public static bool HasLayerMask(this ArtLayer layer)
    {
        return HasLayerMask(layer.AsWrapper());
    }

    public static bool HasLayerMask(this LayerSet set)
    {
        return HasLayerMask(set.AsWrapper());
    }

    /// <summary>
    /// True when the layer descriptor read for the UsrM property contains that key; the reference
    /// names both the layer id and its document id.
    /// </summary>
    public static bool HasLayerMask(this PsLayerOrSetWrapper layerOrSet)
    {
        Document doc = GetParentDocument(layerOrSet);
        Application app = layerOrSet.Application;

        int usrMaskId = app.CharIDToTypeID("UsrM");
        int lyrId = app.CharIDToTypeID("Lyr ");
        int dcmnId = app.CharIDToTypeID("Dcmn");

        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutProperty(app.CharIDToTypeID("Prpr"), usrMaskId);
        actionReference.PutIdentifier(lyrId, layerOrSet.id);
        actionReference.PutIdentifier(dcmnId, doc.id);

        ActionDescriptor actionDescriptor = app.ExecuteActionGet(actionReference);
        return actionDescriptor.HasKey(usrMaskId);
    }

    public static bool IsLayerMaskLinked(ArtLayer layer)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(nameof(layer));
        }
        return IsLayerMaskLinked(layer.Application, layer.id);
    }

    public static bool IsLayerMaskLinked(LayerSet layerSet)
    {
        if (layerSet == null)
        {
            throw new ArgumentNullException(nameof(layerSet));
        }
        return IsLayerMaskLinked(layerSet.Application, layerSet.id);
    }

    public static bool IsLayerMaskLinked(PsLayerOrSetWrapper layerOrSet)
    {
        if (layerOrSet == null)
        {
            throw new ArgumentNullException(nameof(layerOrSet));
        }
        return IsLayerMaskLinked(layerOrSet.Application, layerOrSet.id);
    }

    /// <summary>
    /// Reads the Usrs boolean of the layer with this id. Only the layer id goes into the reference,
    /// unlike HasLayerMask, which also names the document. Throws ArgumentNullException for a null
    /// app.
    /// </summary>
    public static bool IsLayerMaskLinked(Application app, int layerOrSetId)
    {
        if (app == null)
        {
            throw new ArgumentNullException(nameof(app));
        }

        int usrsId = app.CharIDToTypeID("Usrs");
        int lyrId = app.CharIDToTypeID("Lyr ");

        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutProperty(app.CharIDToTypeID("Prpr"), usrsId);
        actionReference.PutIdentifier(lyrId, layerOrSetId);

        ActionDescriptor actionDescriptor = app.ExecuteActionGet(actionReference);
        return actionDescriptor.GetBoolean(usrsId);
    }

    public static void SetLayerMaskLinked(ArtLayer layer, bool linkMask)
    {
        SetLayerMaskLinked(layer.AsWrapper(), linkMask);
    }

    public static void SetLayerMaskLinked(LayerSet layerSet, bool linkMask)
    {
        SetLayerMaskLinked(layerSet.AsWrapper(), linkMask);
    }

    public static void SetLayerMaskLinked(PsLayerOrSetWrapper layerOrSet, bool linkMask)
    {
        if (layerOrSet == null)
        {
            throw new ArgumentNullException(nameof(layerOrSet));
        }

        SetLayerMaskLinked(layerOrSet.Application, layerOrSet.id, linkMask);
    }

    /// <summary>
    /// Writes the Usrs flag of the layer or set to linkMask with a set command that targets it by
    /// id. Throws ArgumentNullException for a null app.
    /// </summary>
    public static void SetLayerMaskLinked(Application app, int layerOrLayerSetId, bool linkMask)
    {
        if (app == null)
        {
            throw new ArgumentNullException(nameof(app));
        }

        int setdId = app.CharIDToTypeID("setd");
        int nullId = app.CharIDToTypeID("null");
        int incLayId = app.CharIDToTypeID("Lyr ");
        int tId = app.CharIDToTypeID("T   ");
        int usrsId = app.CharIDToTypeID("Usrs");

        ActionDescriptor actionDescriptor = PS.CreateActionDescriptor();

        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutIdentifier(incLayId, layerOrLayerSetId);
        actionDescriptor.PutReference(nullId, actionReference);

        ActionDescriptor actionDescriptor6 = PS.CreateActionDescriptor();
        actionDescriptor6.PutBoolean(usrsId, linkMask);
        actionDescriptor.PutObject(tId, incLayId, actionDescriptor6);
        app.ExecuteAction(setdId, actionDescriptor, PsDialogModes.psDisplayNoDialogs);
    }

    public static bool IsUserMaskEnabled(ArtLayer layer)
    {
        return IsUserMaskEnabled(layer.AsWrapper());
    }

    public static bool IsUserMaskEnabled(LayerSet set)
    {
        return IsUserMaskEnabled(set.AsWrapper());
    }

    /// <summary>
    /// Reads the UsrM boolean from the full layer descriptor. HasLayerMask tests the same key for
    /// presence, so call this only for layers that have a mask.
    /// </summary>
    public static bool IsUserMaskEnabled(PsLayerOrSetWrapper layerOrSetWrapper)
    {
        Document doc = GetParentDocument(layerOrSetWrapper);
        Application app = layerOrSetWrapper.Application;

        int usrMaskId = app.CharIDToTypeID("UsrM");
        int layerId = app.CharIDToTypeID("Lyr ");
        int documentId = app.CharIDToTypeID("Dcmn");

        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutIdentifier(layerId, layerOrSetWrapper.id);
        actionReference.PutIdentifier(documentId, doc.id);

        ActionDescriptor actionDescriptor = app.ExecuteActionGet(actionReference);
        return actionDescriptor.GetBoolean(usrMaskId);
    }

    public static void SelectLayerMask(ArtLayer layer, bool makeVisible = true)
    {
        SelectLayerMask(layer.AsWrapper(), makeVisible);
    }

    public static void SelectLayerMask(LayerSet set, bool makeVisible = true)
    {
        SelectLayerMask(set.AsWrapper(), makeVisible);
    }

    /// <summary>
    /// Makes the layer or set active in its parent document, then selects its mask channel, with
    /// makeVisible sent as the make-visible flag.
    /// </summary>
    public static void SelectLayerMask(PsLayerOrSetWrapper layerOrSet, bool makeVisible)
    {
        Application app = layerOrSet.Application;
        // The mask reference below is enumerated rather than tied to a layer id, so the layer must
        // be made active first.
        GetParentDocument(layerOrSet).ActiveLayer = layerOrSet.UnderlyingObject;
        int selectId = app.CharIDToTypeID("slct");
        int nullId = app.CharIDToTypeID("null");
        int channelId = app.CharIDToTypeID("Chnl");
        int filterMaskId = app.CharIDToTypeID("Msk ");
        int makeVisibleId = app.CharIDToTypeID("MkVs");

        ActionDescriptor actionDescriptor = PS.CreateActionDescriptor();
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutEnumerated(channelId, channelId, filterMaskId);
        actionDescriptor.PutReference(nullId, actionReference);
        actionDescriptor.PutBoolean(makeVisibleId, makeVisible);

        app.ExecuteAction(selectId, actionDescriptor, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Selects doc's target channel and layer through ordinal references with make-visible false.
    /// EmbedSmartObjectFromFile calls this before duplicating into doc whenever a channel index
    /// other than -1 is reported.
    /// </summary>
    public static void DeselectActiveChannel(Document doc)
    {
        Application app = doc.Application;
        int idslct = app.CharIDToTypeID("slct");
        int idnull = app.CharIDToTypeID("null");
        int idChnl = app.CharIDToTypeID("Chnl");
        int idOrdn = app.CharIDToTypeID("Ordn");
        int idTrgt = app.CharIDToTypeID("Trgt");
        int idLyr = app.CharIDToTypeID("Lyr ");
        int idDcmn = app.CharIDToTypeID("Dcmn");
        var descriptor = PS.CreateActionDescriptor();
        var reference = PS.CreateActionReference();
        reference.PutEnumerated(idChnl, idOrdn, idTrgt);
        reference.PutEnumerated(idLyr, idOrdn, idTrgt);
        reference.PutIdentifier(idDcmn, doc.id);
        descriptor.PutReference(idnull, reference);
        int idMkVs = app.CharIDToTypeID("MkVs");
        descriptor.PutBoolean(idMkVs, false);
        app.ExecuteAction(idslct, descriptor, PsDialogModes.psDisplayNoDialogs);
    }

    public static void SetLayerMaskEnabled(ArtLayer layer, bool maskEnabled)
    {
        SetLayerMaskEnabled(layer.AsWrapper(), maskEnabled);
    }

    public static void SetLayerMaskEnabled(LayerSet set, bool maskEnabled)
    {
        SetLayerMaskEnabled(set.AsWrapper(), maskEnabled);
    }

    /// <summary>
    /// Enables or disables an existing mask. A layer without a mask is left alone, so this never
    /// creates one.
    /// </summary>
    public static void SetLayerMaskEnabled(PsLayerOrSetWrapper layerOrSet, bool maskEnabled)
    {
        if (!HasLayerMask(layerOrSet))
        {
            return;
        }

        Document doc = GetParentDocument(layerOrSet);
        Application app = doc.Application;

        int idsetd = app.CharIDToTypeID("setd");
        int idnull = app.CharIDToTypeID("null");
        int idLyr = app.CharIDToTypeID("Lyr ");
        int idDcmn = app.CharIDToTypeID("Dcmn");
        int idT = app.CharIDToTypeID("T   ");
        int idUsrM = app.CharIDToTypeID("UsrM");

        ActionDescriptor actionDescriptor = PS.CreateActionDescriptor();

        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutIdentifier(idLyr, layerOrSet.id);
        actionReference.PutIdentifier(idDcmn, doc.id);
        actionDescriptor.PutReference(idnull, actionReference);

        ActionDescriptor actionDescriptor2 = PS.CreateActionDescriptor();
        actionDescriptor2.PutBoolean(idUsrM, maskEnabled);
        actionDescriptor.PutObject(idT, idLyr, actionDescriptor2);

        app.ExecuteAction(idsetd, actionDescriptor, PsDialogModes.psDisplayNoDialogs);
    }

    public static void ApplyLayerMask(ArtLayer layer)
    {
        ApplyLayerMask(layer.AsWrapper());
    }

    public static void ApplyLayerMask(LayerSet layerSet)
    {
        ApplyLayerMask(layerSet.AsWrapper());
    }

    /// <summary>
    /// Applies the mask into the layer's pixels by deleting the mask channel with the apply flag
    /// set; a layer without a mask is left alone.
    /// </summary>
    public static void ApplyLayerMask(PsLayerOrSetWrapper layerOrSet)
    {
        if (!HasLayerMask(layerOrSet))
        {
            return;
        }

        Application app = layerOrSet.Application;
        Document doc = GetParentDocument(layerOrSet);

        int di_id = app.CharIDToTypeID("Dlt ");
        int null_id = app.CharIDToTypeID("null");
        int Chnl_id = app.CharIDToTypeID("Chnl");
        int lyr_id = app.CharIDToTypeID("Lyr ");
        int dcmn_id = app.CharIDToTypeID("Dcmn");
        int msk_id = app.CharIDToTypeID("Msk ");
        int aply_id = app.CharIDToTypeID("Aply");

        ActionDescriptor descriptor = PS.CreateActionDescriptor();
        ActionReference reference = PS.CreateActionReference();
        reference.PutEnumerated(Chnl_id, Chnl_id, msk_id);
        reference.PutIdentifier(lyr_id, layerOrSet.id);
        reference.PutIdentifier(dcmn_id, doc.id);
        descriptor.PutReference(null_id, reference);
        descriptor.PutBoolean(aply_id, true);

        app.ExecuteAction(di_id, descriptor, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Reads the name of the layer at index, using Photoshop's own layer index numbering.
    /// </summary>
    public static string GetLayerNameByIndex(Application app, int index)
    {
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutProperty(app.CharIDToTypeID("Prpr"), app.CharIDToTypeID("Nm  "));
        actionReference.PutIndex(app.CharIDToTypeID("Lyr "), index);

        ActionDescriptor actionDescriptor = app.ExecuteActionGet(actionReference);
        return actionDescriptor.GetString(app.CharIDToTypeID("Nm  "));
    }

    /// <summary>
    /// Drops any selection in the active document by setting the selection channel to None.
    /// </summary>
    public static void ClearSelection(Application app)
    {
        int iCslt = app.CharIDToTypeID("setd");
        int typecNull = app.CharIDToTypeID("null");
        int idClannel = app.CharIDToTypeID("Chnl");
        int idsfel = app.CharIDToTypeID("fsel");
        int idT = app.CharIDToTypeID("T   ");
        int idOrdn = app.CharIDToTypeID("Ordn");
        int idNone = app.CharIDToTypeID("None");

        ActionDescriptor setFselReferenceActionDesc = PS.CreateActionDescriptor();
        ActionReference fslReference = PS.CreateActionReference();
        fslReference.PutProperty(idClannel, idsfel);
        setFselReferenceActionDesc.PutReference(typecNull, fslReference);
        setFselReferenceActionDesc.PutEnumerated(idT, idOrdn, idNone);
        app.ExecuteAction(iCslt, setFselReferenceActionDesc, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Shows or hides one layer by id in doc with make-visible false; unlike
    /// SetLayersVisibilityByIds, the reference also names the document.
    /// </summary>
    public static void SetLayerVisibilityById(Document doc, int layerId, bool visible)
    {
        Application app = doc.Application;
        ActionReference reference = PS.CreateActionReference();
        reference.PutIdentifier(app.CharIDToTypeID("Lyr "), layerId);
        reference.PutIdentifier(app.CharIDToTypeID("Dcmn"), doc.id);
        ActionDescriptor descriptor = PS.CreateActionDescriptor();
        descriptor.PutReference(app.CharIDToTypeID("null"), reference);
        descriptor.PutBoolean(app.CharIDToTypeID("MkVs"), false);
        int eventId = app.CharIDToTypeID(visible ? "Shw " : "Hd  ");
        app.ExecuteAction(eventId, descriptor, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Reads the visibility boolean of one layer by id in doc.
    /// </summary>
    public static bool GetLayerVisibilityById(Document doc, int layerId)
    {
        Application app = doc.Application;
        int idVsbl = app.CharIDToTypeID("Vsbl");
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutProperty(app.CharIDToTypeID("Prpr"), idVsbl);
        actionReference.PutIdentifier(app.CharIDToTypeID("Lyr "), layerId);
        actionReference.PutIdentifier(app.CharIDToTypeID("Dcmn"), doc.id);
        return app.ExecuteActionGet(actionReference).GetBoolean(idVsbl);
    }

    /// <summary>
    /// Replaces the layer's whole XMP text with data. SetLayerPersistentId stores a plain decimal
    /// number here, so any other XMP on the layer is overwritten.
    /// </summary>
    public static void SetLayerXmpData(Document doc, int layerId, string data)
    {
        Application app = doc.Application;
        int idXMPMetadataAsUTF8 = app.StringIDToTypeID("XMPMetadataAsUTF8");
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutProperty(app.CharIDToTypeID("Prpr"), idXMPMetadataAsUTF8);
        actionReference.PutIdentifier(app.CharIDToTypeID("Lyr "), layerId);
        actionReference.PutIdentifier(app.CharIDToTypeID("Dcmn"), doc.id);
        ActionDescriptor actionDescriptor1 = PS.CreateActionDescriptor();
        actionDescriptor1.PutReference(app.CharIDToTypeID("null"), actionReference);
        ActionDescriptor actionDescriptor2 = PS.CreateActionDescriptor();
        actionDescriptor2.PutString(idXMPMetadataAsUTF8, data);
        actionDescriptor1.PutObject(app.CharIDToTypeID("T   "), idXMPMetadataAsUTF8, actionDescriptor2);
        app.ExecuteAction(app.CharIDToTypeID("setd"), actionDescriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Returns the layer's XMP text, or an empty string when the descriptor lacks the key;
    /// GetLayerPersistentId reads an empty string as no id.
    /// </summary>
    public static string GetLayerXmpData(Document doc, int layerId)
    {
        Application app = doc.Application;
        int idXMPMetadataAsUTF8 = app.StringIDToTypeID("XMPMetadataAsUTF8");
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutProperty(app.CharIDToTypeID("Prpr"), idXMPMetadataAsUTF8);
        actionReference.PutIdentifier(app.CharIDToTypeID("Lyr "), layerId);
        actionReference.PutIdentifier(app.CharIDToTypeID("Dcmn"), doc.id);
        ActionDescriptor actionDescriptor = app.ExecuteActionGet(actionReference);
        if (!actionDescriptor.HasKey(idXMPMetadataAsUTF8))
            return string.Empty;
        return actionDescriptor.GetString(idXMPMetadataAsUTF8);
    }

    /// <summary>
    /// Sets the document's XMP raw data to an empty string.
    /// </summary>
    public static void RemoveDocumentXmpData(Document doc)
    {
        doc.XMPMetadata.RawData = "";
    }

    /// <summary>
    /// Builds the names from the outermost group down to the layer; a layer "L" in set "B" inside
    /// set "A" gives ["A", "B", "L"].
    /// </summary>
    public static List<string> GetLayerPath(this ArtLayer layer)
    {
        List<string> res = null;
            
        // The LayerSet overload already returns the parents' names outermost first, so the layer's
        // own name is appended last.
        if (layer.Parent is LayerSet parent)
        {
            res = GetLayerPath(parent);
        }
        else
        {
            res = new List<string>(1);
        }
        res.Add(layer.Name);
        return res;
    }

    public static List<string> GetLayerPath(this LayerSet layerSet)
    {
        List<string> res = new List<string>();
        res.Add(layerSet.Name);
        object? parent = layerSet.Parent;
        // Climbs while the parent is a LayerSet; the loop ends at the document, which is not one.
        while (parent is LayerSet parentSet)
        {
            res.Add(parentSet.Name);
            parent = parentSet.Parent;
        }
        // Names were collected innermost first, so reversing gives outermost-first order, matching
        // the ArtLayer overload.
        res.Reverse();
        return res;
    }

    /// <summary>
    /// Dispatches on the wrapper subtype; any other subtype throws ArgumentException.
    /// </summary>
    public static List<string> GetLayerPath(this PsLayerOrSetWrapper layerOrSet)
    {
        return layerOrSet switch
        {
            PsArtLayerWrapper artLayer => GetLayerPath(artLayer.Layer),
            PsLayerSetWrapper set => GetLayerPath(set.LayerSet),
            _ => throw new ArgumentException("layerOrSet should be either ArtLayer or LayerSet")
        };
    }

    /// <summary>
    /// Follows a list of set names, outermost first, down from the document's top-level sets and
    /// returns the set reached. Returns null when any name is not found or the path is empty.
    /// </summary>
    public static LayerSet? FindLayerSetByPath(Document document, IEnumerable<string> path)
    {
        LayerSet? current = null;
        LayerSets currentSets = document.LayerSets;
        foreach (string name in path)
        {
            current = null;
            // The COM indexer throws for an unknown name; every exception is swallowed and treated
            // as not found.
            try
            {
                current = currentSets[name];
            }
            catch { }
            if (current == null)
            {
                break;
            }
            currentSets = current.LayerSets;
        }
        return current;
    }

    public static Document GetParentDocument(this ArtLayer layer)
    {
        return GetParentDocument(layer.AsWrapper());
    }

    public static Document GetParentDocument(this LayerSet layerSet)
    {
        return GetParentDocument(layerSet.AsWrapper());
    }

    /// <summary>
    /// Climbs through parent sets until a Document is reached. A parent that is neither a Document
    /// nor a LayerSet makes the cast throw InvalidCastException.
    /// </summary>
    public static Document GetParentDocument(this PsLayerOrSetWrapper layerOrLayerSet)
    {
        var parent = layerOrLayerSet.Parent;
        Document? doc;
        while ((doc = parent as Document) == null)
        {
            parent = ((LayerSet)parent).Parent;
        }
        return doc;
    }

    /// <summary>
    /// Returns the open document whose FullName matches path according to
    /// FilePathUtils.ComparePaths; documents whose FullName throws a COMException are skipped. With
    /// several matches the one with the largest id wins, and with none the result is null.
    /// </summary>
    public static Document? FindDocumentByPath(this Application app, string path)
    {
        List<Document> docs = new List<Document>(1);
        foreach (Document checkDoc in app.Documents)
        {
            try
            {
                if (FilePathUtils.ComparePaths(path, checkDoc.FullName))
                {
                    docs.Add(checkDoc);
                }
            }
            catch (COMException)
            {
            }
        }
        if (docs.Count > 1)
        {
            // Sorting by id descending puts the largest id at docs[0].
            docs.Sort((Document d1, Document d2) => { return d2.id.CompareTo(d1.id); });
        }
        return docs.Count > 0 ? docs[0] : null;
    }

    /// <summary>
    /// Linear search over open documents; null when no document has that id.
    /// </summary>
    public static Document? FindDocumentById(Application app, int id)
    {
        foreach (Document doc in app.Documents)
        {
            if (doc.id == id)
            {
                return doc;
            }
        }
        return null;
    }

    public static void SetLayerPersistentId(LayerSet layer, ulong id)
    {
        SetLayerPersistentId(GetParentDocument(layer), layer.id, id);
    }

    public static void SetLayerPersistentId(ArtLayer layer, ulong id)
    {
        SetLayerPersistentId(GetParentDocument(layer), layer.id, id);
    }

    /// <summary>
    /// Stores id as an invariant-culture decimal string in the layer's XMP, so 42 becomes "42" and
    /// any XMP already there is replaced.
    /// </summary>
    public static void SetLayerPersistentId(Document doc, int layerId, ulong id)
    {
        SetLayerXmpData(doc, layerId, id.ToString(INVARIANT_CULTURE));
    }

    public static ulong? GetLayerPersistentId(this ArtLayer layer)
    {
        return GetLayerPersistentId(GetParentDocument(layer), layer.id);
    }

    public static ulong? GetLayerPersistentId(this LayerSet layerSet)
    {
        return GetLayerPersistentId(GetParentDocument(layerSet), layerSet.id);
    }

    /// <summary>
    /// Reads the XMP text and parses it back. An empty string, or text that is not an unsigned
    /// integer, gives null, so a layer carrying other XMP reports no id.
    /// </summary>
    public static ulong? GetLayerPersistentId(this Document doc, int layerId)
    {
        var data = GetLayerXmpData(doc, layerId);
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }

        // NumberStyles.Integer allows surrounding whitespace and a sign; a value above
        // ulong.MaxValue fails the parse and gives null.
        if (ulong.TryParse(data, NumberStyles.Integer, INVARIANT_CULTURE, out ulong res))
        {
            return res;
        }
        return null;
    }

    /// <summary>
    /// A layer counts as detached when reading its Parent throws a COMException; other exception
    /// types still propagate.
    /// </summary>
    public static bool IsLayerDetached(ArtLayer layer)
    {
        try
        {
            _ = layer.Parent;
            return false;
        } 
        catch (COMException)
        {
            return true;
        }
    }

    public static bool IsLayerDetached(LayerSet layerSet)
    {
        try
        {
            _ = layerSet.Parent;
            return false;
        }
        catch (COMException)
        {
            return true;
        }
    }

    /// <summary>
    /// Pastes the clipboard into the active document as pixels, with the anti-alias option set.
    /// </summary>
    public static void PasteImageFromClipboardAsLayer(Application app)
    {
        int pstId = app.CharIDToTypeID("past");
        int antAId = app.CharIDToTypeID("AntA");
        int anntId = app.CharIDToTypeID("Annt");
        int antoId = app.CharIDToTypeID("Anno");
        int asId = app.CharIDToTypeID("As  ");
        int plxId = app.CharIDToTypeID("Pxel");

        var desc3 = PS.CreateActionDescriptor();
        desc3.PutEnumerated(antAId, anntId, antoId);
        desc3.PutClass(asId, plxId);
        app.ExecuteAction(pstId, desc3, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Draws a linear gradient on the active layer from startPoint to endPoint in pixels, with
    /// custom color stops from startColor to endColor and full opacity at both ends; the alpha of
    /// both colors is ignored.
    /// </summary>
    public static void DrawLinearGradientInActiveLayer(Application app, Point startPoint, Point endPoint, Color startColor, Color endColor)
    {
        int gradClassId = app.CharIDToTypeID("Grdn");
        int fromId = app.CharIDToTypeID("From");
        int hrznId = app.CharIDToTypeID("Hrzn");
        int pxlId = app.CharIDToTypeID("#Pxl");
        int vrtcId = app.CharIDToTypeID("Vrtc");
        int pntId = app.CharIDToTypeID("Pnt ");
        int tId = app.CharIDToTypeID("T   ");
        int typeId = app.CharIDToTypeID("Type");
        int grdTId = app.CharIDToTypeID("GrdT");
        int lnrId = app.CharIDToTypeID("Lnr ");
        int usMsId = app.CharIDToTypeID("UsMs");
        int gradId = app.CharIDToTypeID("Grad");
        int grdfId = app.CharIDToTypeID("GrdF");
        int cstsId = app.CharIDToTypeID("CstS");
        int intrId = app.CharIDToTypeID("Intr");
        int clrsId = app.CharIDToTypeID("Clrs");
        int clrId = app.CharIDToTypeID("Clr ");
        int rdId = app.CharIDToTypeID("Rd  ");
        int grnId = app.CharIDToTypeID("Grn ");
        int blId = app.CharIDToTypeID("Bl  ");
        int rgbcId = app.CharIDToTypeID("RGBC");
        int clryId = app.CharIDToTypeID("Clry");
        int usrsId = app.CharIDToTypeID("UsrS");
        int lctnId = app.CharIDToTypeID("Lctn");
        int mdpnId = app.CharIDToTypeID("Mdpn");
        int opctId = app.CharIDToTypeID("Opct");
        int prcId = app.CharIDToTypeID("#Prc");
        int clrtId = app.CharIDToTypeID("Clrt");
        int trnsId = app.CharIDToTypeID("Trns");
        int trnSId = app.CharIDToTypeID("TrnS");

        ActionDescriptor gradDesc = PS.CreateActionDescriptor();
        ActionDescriptor fromDesc = PS.CreateActionDescriptor();
        fromDesc.PutUnitDouble(hrznId, pxlId, startPoint.X);
        fromDesc.PutUnitDouble(vrtcId, pxlId, startPoint.Y);
        gradDesc.PutObject(fromId, pntId, fromDesc);
        ActionDescriptor toDesc = PS.CreateActionDescriptor();
        toDesc.PutUnitDouble(hrznId, pxlId, endPoint.X);
        toDesc.PutUnitDouble(vrtcId, pxlId, endPoint.Y);
        gradDesc.PutObject(tId, pntId, toDesc);
        gradDesc.PutEnumerated(typeId, grdTId, lnrId);
        gradDesc.PutBoolean(usMsId, true);

        ActionDescriptor gradPartDesc = PS.CreateActionDescriptor();
        // A custom gradient form with interpolation 0, holding two color stops and two
        // transparency stops.
        gradPartDesc.PutEnumerated(grdfId, grdfId, cstsId);
        gradPartDesc.PutDouble(intrId, 0.0);

        ActionList colorStopList = PS.CreateActionList();

        {
            ActionDescriptor colorStopDesc1 = PS.CreateActionDescriptor();
            ActionDescriptor colorStopDesc2 = PS.CreateActionDescriptor();
            colorStopDesc2.PutDouble(rdId, startColor.R);
            colorStopDesc2.PutDouble(grnId, startColor.G);
            colorStopDesc2.PutDouble(blId, startColor.B);
            colorStopDesc1.PutObject(clrId, rgbcId, colorStopDesc2);
            colorStopDesc1.PutEnumerated(typeId, clryId, usrsId);
            // The first stop sits at location 0 and the second at 4096, the far end of the
            // location scale; both have midpoint 50.
            colorStopDesc1.PutInteger(lctnId, 0);
            colorStopDesc1.PutInteger(mdpnId, 50);

            colorStopList.PutObject(clrtId, colorStopDesc1);
        }
        {
            ActionDescriptor colorStopDesc1 = PS.CreateActionDescriptor();
            ActionDescriptor colorStopDesc2 = PS.CreateActionDescriptor();
            colorStopDesc2.PutDouble(rdId, endColor.R);
            colorStopDesc2.PutDouble(grnId, endColor.G);
            colorStopDesc2.PutDouble(blId, endColor.B);
            colorStopDesc1.PutObject(clrId, rgbcId, colorStopDesc2);
            colorStopDesc1.PutEnumerated(typeId, clryId, usrsId);
            colorStopDesc1.PutInteger(lctnId, 4096);
            colorStopDesc1.PutInteger(mdpnId, 50);

            colorStopList.PutObject(clrtId, colorStopDesc1);
        }
        gradPartDesc.PutList(clrsId, colorStopList);

        ActionList transparencyStopList = PS.CreateActionList();

        {
            ActionDescriptor transparencyStopDesc1 = PS.CreateActionDescriptor();
            // Both transparency stops are 100 percent opacity, so transparency does not vary along
            // the gradient.
            transparencyStopDesc1.PutUnitDouble(opctId, prcId, 100.0);
            transparencyStopDesc1.PutInteger(lctnId, 0);
            transparencyStopDesc1.PutInteger(mdpnId, 50);

            transparencyStopList.PutObject(trnSId, transparencyStopDesc1);
        }
        {
            ActionDescriptor transparencyStopDesc1 = PS.CreateActionDescriptor();
            transparencyStopDesc1.PutUnitDouble(opctId, prcId, 100.0);
            transparencyStopDesc1.PutInteger(lctnId, 4096);
            transparencyStopDesc1.PutInteger(mdpnId, 50);

            transparencyStopList.PutObject(trnSId, transparencyStopDesc1);
        }
        gradPartDesc.PutList(trnsId, transparencyStopList);
        gradDesc.PutObject(gradId, gradClassId, gradPartDesc);
        // The gradient class ID is also used as the event ID of the command.
        app.ExecuteAction(gradClassId, gradDesc, PsDialogModes.psDisplayNoDialogs);
    }

    public static RGBColor CreateFillColor(Color color)
    {
        return CreateFillColor(color.R, color.G, color.B);
    }

    /// <summary>
    /// Builds an RGBColor for fills and nudges each component strictly between 0 and 255 up by
    /// 0.001, per the note above. Exact 0 and 255 are left alone, so (0, 128, 255) becomes (0,
    /// 128.001, 255).
    /// </summary>
    public static RGBColor CreateFillColor(byte r, byte g, byte b)
    {
        var psColor = PS.CreateRGBColor();

        // Adobe Photoshop rounds at fill or its checking process
        //  to use exact value of 0 or 255, one needs to add a small value to it
        psColor.Red = r;
        psColor.Green = g;
        psColor.Blue = b;
        if (r > 0 && r < 255)
            psColor.Red += 0.001;
        if (g > 0 && g < 255)
            psColor.Green += 0.001;
        if (b > 0 && b < 255)
            psColor.Blue += 0.001;
        return psColor;
    }

    /// <summary>
    /// Converts back to System.Drawing.Color by rounding each component half away from zero, so
    /// 128.001 gives 128 and 127.5 gives 128. FromArgb with three values always sets alpha to 255
    /// and throws ArgumentException for a component outside 0 to 255.
    /// </summary>
    public static Color FromPSColor(RGBColor psColor)
    {
        double red = Math.Round(psColor.Red, MidpointRounding.AwayFromZero);
        double g = Math.Round(psColor.Green, MidpointRounding.AwayFromZero);
        double b = Math.Round(psColor.Blue, MidpointRounding.AwayFromZero);
        return Color.FromArgb((int)red, (int)g, (int)b);
    }

    /// <summary>
    /// Sets the application's RGB color management policy in colorSettings, turning the enum into
    /// Photoshop's type ID with GetPhotoshopTypeID.
    /// </summary>
    public static void SetRGBColorManagementPolicy(Application app, ColorManagementPolicy policy)
    {
        int main = app.CharIDToTypeID("setd");

        int idProp = app.CharIDToTypeID("Prpr");
        int Ordinal_T_E = app.CharIDToTypeID("Ordn");
        int Target_T_E = app.CharIDToTypeID("Trgt");
        int types = app.StringIDToTypeID("colorSettings");

        int idpolicyRGB = app.StringIDToTypeID("policyRGB");
        int idpolicy = app.StringIDToTypeID("policy");

        int typeNull = app.CharIDToTypeID("null");
        int t = app.CharIDToTypeID("T   ");
        int idcapp = app.CharIDToTypeID("capp");


        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        ActionReference reference1 = PS.CreateActionReference();
        reference1.PutProperty(idProp, types);
        reference1.PutEnumerated(idcapp, Ordinal_T_E, Target_T_E);

        descriptor1.PutReference(typeNull, reference1);
        ActionDescriptor descriptor2 = PS.CreateActionDescriptor();

        descriptor2.PutEnumerated(idpolicyRGB, idpolicy, policy.GetPhotoshopTypeID(app));
        descriptor1.PutObject(t, types, descriptor2);
        app.ExecuteAction(main, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Reads the RGB policy and compares its type ID with PRESERVE, OFF and CONVERT in that order.
    /// Any other value throws PsExportException with the raw value and its enumeration type name.
    /// </summary>
    public static ColorManagementPolicy GetRGBColorManagementPolicy(Application app)
    {
        int Prpr_id = app.CharIDToTypeID("Prpr");
        int T_Ordn_id = app.CharIDToTypeID("Ordn");
        int Trgt_id = app.CharIDToTypeID("Trgt");
        int types_id = app.StringIDToTypeID("colorSettings");
        int policyRGB_id = app.StringIDToTypeID("policyRGB");
        int capp_id = app.CharIDToTypeID("capp");

        ActionReference reference1 = PS.CreateActionReference();
        reference1.PutProperty(Prpr_id, types_id);
        reference1.PutEnumerated(capp_id, T_Ordn_id, Trgt_id);

        ActionDescriptor currentColorSettings = app.ExecuteActionGet(reference1).GetObjectValue(types_id);

        int value = currentColorSettings.GetEnumerationValue(policyRGB_id);

        if (value == ColorManagementPolicy.PRESERVE.GetPhotoshopTypeID(app))
            return ColorManagementPolicy.PRESERVE;

        if (value == ColorManagementPolicy.OFF.GetPhotoshopTypeID(app))
            return ColorManagementPolicy.OFF;
        
        if (value == ColorManagementPolicy.CONVERT.GetPhotoshopTypeID(app))
            return ColorManagementPolicy.CONVERT;

        throw new PsExportException("Unknown RGB color policy value {0} of type {1}", value, app.TypeIDToStringID(currentColorSettings.GetEnumerationType(policyRGB_id)));
    }

    /// <summary>
    /// Sets the working RGB profile in colorSettings to the given profile name.
    /// </summary>
    public static void SetWorkingRGBProfile(Application app, string colorProfileName)
    {
        int Prpr_id = app.CharIDToTypeID("Prpr");
        int T_Ordn_id = app.CharIDToTypeID("Ordn");
        int Trgt_id = app.CharIDToTypeID("Trgt");
        int types_id = app.StringIDToTypeID("colorSettings");
        int setd_id = app.CharIDToTypeID("setd");
        int idprofileMismatchRGB_id = app.StringIDToTypeID("workingRGB");
        int typeNull_id = app.CharIDToTypeID("null");
        int T_id = app.CharIDToTypeID("T   ");
        int capp_id = app.CharIDToTypeID("capp");

        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        ActionReference reference1 = PS.CreateActionReference();
        reference1.PutProperty(Prpr_id, types_id);
        reference1.PutEnumerated(capp_id, T_Ordn_id, Trgt_id);

        descriptor1.PutReference(typeNull_id, reference1);
        ActionDescriptor descriptor2 = PS.CreateActionDescriptor();

        descriptor2.PutString(idprofileMismatchRGB_id, colorProfileName);
        descriptor1.PutObject(T_id, types_id, descriptor2);
        app.ExecuteAction(setd_id, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Returns the working RGB profile, which colorSettings may report as a string or as an alias.
    /// Any other value type throws PsExportException.
    /// </summary>
    public static string GetWorkingRGBProfile(Application app)
    {
        int Prpr_id = app.CharIDToTypeID("Prpr");
        int T_Ordn_id = app.CharIDToTypeID("Ordn");
        int Trgt_id = app.CharIDToTypeID("Trgt");
        int types_id = app.StringIDToTypeID("colorSettings");
        int workingRGB_id = app.StringIDToTypeID("workingRGB");
        int capp_id = app.CharIDToTypeID("capp");

        ActionReference reference1 = PS.CreateActionReference();
        reference1.PutProperty(Prpr_id, types_id);
        reference1.PutEnumerated(capp_id, T_Ordn_id, Trgt_id);

        ActionDescriptor currentColorSettings = app.ExecuteActionGet(reference1).GetObjectValue(types_id);

        PsDescValueType profileType = currentColorSettings.GetType(workingRGB_id);

        if (profileType == PsDescValueType.psStringType)
        {
            return currentColorSettings.GetString(workingRGB_id);
        }

        if (profileType == PsDescValueType.psAliasType)
        {
            // The dynamic cast defers the GetData lookup to run time, and as string yields null
            // when the result is not a string.
            return ((dynamic)currentColorSettings).GetData(workingRGB_id) as string;
        }

        throw new PsExportException("Unexpected working color profile type {0}", profileType);
    }

    /// <summary>
    /// Counts smart filters on the layer. Returns 0 when the layer descriptor has no smartObject
    /// key or the smart object has no filterFX list, otherwise the list's length.
    /// </summary>
    public static int GetLayerSmartFiltersCount(this ArtLayer layer)
    {
        Application app = layer.Application;

        int smartObject_id = app.StringIDToTypeID("smartObject");
        int lyr_id = app.CharIDToTypeID("Lyr ");
        int filterFX_id = app.StringIDToTypeID("filterFX");

        ActionReference reference = PS.CreateActionReference();
        reference.PutIdentifier(lyr_id, layer.id);
        ActionDescriptor? text = app.ExecuteActionGet(reference);
        if (!text.HasKey(smartObject_id)) // not a smart object layer
        {
            return 0;
        }
        text = text.GetObjectValue(smartObject_id);
        if (!text.HasKey(filterFX_id))
        {
            return 0;
        }
        return text.GetList(filterFX_id).Count;
    }

    /// <summary>
    /// Shows or hides the layer's smart filters: with index, only the filter at that index; without
    /// one, the filterFX class as a whole.
    /// </summary>
    public static void SetLayerSmartFilterVisibility(ArtLayer layer, bool visible, int? index = null)
    {
        Application app = layer.Application;
        int visId = app.CharIDToTypeID(visible ? "Shw " : "Hd  ");
        int lyrId = app.CharIDToTypeID("Lyr ");
        int filterFx = app.StringIDToTypeID("filterFX");
        int nullId = app.CharIDToTypeID("null");

        ActionDescriptor descriptor = PS.CreateActionDescriptor();
        ActionReference actionReference = PS.CreateActionReference();
        if (index != null)
        {
            actionReference.PutIndex(filterFx, (int)index);
        } else
        {
            actionReference.PutClass(filterFx);
        }
        actionReference.PutIdentifier(lyrId, layer.id);
        descriptor.PutReference(nullId, actionReference);
        app.ExecuteAction(visId, descriptor, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Reads RGBBlendGamma from colorSettings. A boolean gives its value, a double counts as
    /// enabled, and any other type throws PsExportException.
    /// </summary>
    public static bool IsBlendingRGBColorsWithGammaEnabled(Application app)
    {
        int Prpr_id = app.CharIDToTypeID("Prpr");
        int T_Ordn_id = app.CharIDToTypeID("Ordn");
        int Trgt_id = app.CharIDToTypeID("Trgt");
        int types_id = app.StringIDToTypeID("colorSettings");
        int idRGBBlendGamma = app.StringIDToTypeID("RGBBlendGamma");
        int capp_id = app.CharIDToTypeID("capp");

        ActionReference reference1 = PS.CreateActionReference();
        reference1.PutProperty(Prpr_id, types_id);
        reference1.PutEnumerated(capp_id, T_Ordn_id, Trgt_id);

        ActionDescriptor currentColorSettings = app.ExecuteActionGet(reference1).GetObjectValue(types_id);

        PsDescValueType blendingType = currentColorSettings.GetType(idRGBBlendGamma);

        if (blendingType == PsDescValueType.psBooleanType)
        {
            return currentColorSettings.GetBoolean(idRGBBlendGamma);
        }

        if (blendingType == PsDescValueType.psDoubleType)
        {
            return true;
        }

        throw new PsExportException("Unexpected RGBBlendGamma value type {0}", blendingType);
    }

    /// <summary>
    /// Returns the smart object's Idnt string. Returns null when the layer has no smartObjectMore
    /// or no Idnt key, or when any exception occurs while reading them.
    /// </summary>
    public static string? GetSmartObjectDocumentId(ArtLayer layer)
    {
        Application app = layer.Application;
        ActionReference reference = PS.CreateActionReference();
        reference.PutIdentifier(app.CharIDToTypeID("Lyr "), layer.id);
        ActionDescriptor layerDescriptor = app.ExecuteActionGet(reference);
        string? documentId = null;
        try
        {
            int smartObjectMoreId = app.StringIDToTypeID("smartObjectMore");
            if (layerDescriptor.HasKey(smartObjectMoreId))
            {
                ActionDescriptor smartObjectDescriptor = layerDescriptor.GetObjectValue(smartObjectMoreId);
                int idntId = app.CharIDToTypeID("Idnt");
                if (smartObjectDescriptor.HasKey(idntId))
                {
                    documentId = smartObjectDescriptor.GetString(idntId);
                }
            }
        }
        catch (Exception)
        {
            documentId = null;
        }
        return documentId;
    }

    #region Smart wrappers

    public static int GetLayerOrSetIndex(this ArtLayer layer)
    {
        return GetLayerOrSetIndex(layer.AsWrapper()); 
    }

    public static int GetLayerOrSetIndex(this LayerSet layerSet)
    {
        return GetLayerOrSetIndex(layerSet.AsWrapper());
    }

    public static int GetLayerOrSetIndex(this PsLayerOrSetWrapper layerOrSet)
    {
        return GetLayerOrSetIndex(layerOrSet.Application, layerOrSet.id);
    }

    /// <summary>
    /// Reads the ItmI index of the layer with this id; returns -1 when the descriptor lacks that
    /// key.
    /// </summary>
    public static int GetLayerOrSetIndex(Application app, int layerOrSetId)
    {
        int index = -1;
        int idItmI = app.CharIDToTypeID("ItmI");
        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutProperty(app.CharIDToTypeID("Prpr"), idItmI);
        actionReference.PutIdentifier(app.CharIDToTypeID("Lyr "), layerOrSetId);
        ActionDescriptor actionDescriptor = app.ExecuteActionGet(actionReference);
        if (actionDescriptor.HasKey(idItmI))
            index = actionDescriptor.GetInteger(idItmI);
        return index;
    }

    #endregion

    /// <summary>
    /// Sets the move tool's Abbx option to show through a set command on the moveTool class.
    /// </summary>
    public static void SetTransformControlsState(Application app, bool show)
    {
        int setdStrId = app.StringIDToTypeID("set");
        var moveToolStrId = app.StringIDToTypeID("moveTool");
        var toStrId = app.StringIDToTypeID("to");
        var nullStrId = app.StringIDToTypeID("null");

        ActionDescriptor dsc = PS.CreateActionDescriptor();

        ActionReference toolrf = PS.CreateActionReference();
        toolrf.PutClass(moveToolStrId);
        dsc.PutReference(nullStrId, toolrf);

        ActionDescriptor tollsds = PS.CreateActionDescriptor();
        int abbxCharId = app.CharIDToTypeID("Abbx");
        tollsds.PutBoolean(abbxCharId, show);
        dsc.PutObject(toStrId, nullStrId, tollsds);

        app.ExecuteAction(setdStrId, dsc, PsDialogModes.psDisplayNoDialogs);
    }

    public static bool GetTransformControlsState(Application app)
    {
        int toolCharId = app.CharIDToTypeID("CrnT");
        int capp_id = app.CharIDToTypeID("capp");
        int abbxCharId = app.CharIDToTypeID("Abbx");
        int toolId = app.StringIDToTypeID("tool");
        int idOrdn = app.CharIDToTypeID("Ordn");
        int moveToolId = app.StringIDToTypeID("moveTool");
        int idTrgt = app.CharIDToTypeID("Trgt");

        ActionReference actionReference = PS.CreateActionReference();
        actionReference.PutEnumerated(capp_id, idOrdn, idTrgt);

        ActionDescriptor getDesc = app.ExecuteActionGet(actionReference);
        var toolClass = getDesc.GetEnumerationType(toolId);
        // True only when the current tool's enumeration type is moveTool and the Abbx option
        // inside the CrnT object is set.
        return toolClass == moveToolId && getDesc.GetObjectValue(toolCharId).GetBoolean(abbxCharId);
    }

    /// <summary>
    /// Groups the target layers into a new group named groupName. It uses the same make request as
    /// MakeGroupFromLayer, but with an ordinal target reference instead of an id.
    /// </summary>
    public static void GroupSellectedLayers(Application app, string groupName)
    {
        int makeId = app.CharIDToTypeID("Mk  ");
        int nullId = app.CharIDToTypeID("null");
        int usngID = app.CharIDToTypeID("Usng");
        int layerSetStrId = app.StringIDToTypeID("layerSection");
        int nmId = app.CharIDToTypeID("Nm  ");
        int targetEnumId = app.CharIDToTypeID("Trgt");
        int ordnId = app.CharIDToTypeID("Ordn");
        int lyrId = app.CharIDToTypeID("Lyr ");
        int fromId = app.CharIDToTypeID("From");

        ActionDescriptor descriptor305 = PS.CreateActionDescriptor();
        ActionReference reference79 = PS.CreateActionReference();
        reference79.PutClass(layerSetStrId);
        descriptor305.PutReference(nullId, reference79);

        ActionReference reference = PS.CreateActionReference();
        reference.PutEnumerated(lyrId, ordnId, targetEnumId);
        descriptor305.PutReference(fromId, reference);

        ActionDescriptor descriptor16 = PS.CreateActionDescriptor();
        descriptor16.PutString(nmId, groupName);
        descriptor305.PutObject(usngID, layerSetStrId, descriptor16);
        descriptor305.PutString(nmId, groupName);
        app.ExecuteAction(makeId, descriptor305, PsDialogModes.psDisplayNoDialogs);

    }

    /// <summary>
    /// Selects the set first, then sends the ungroup event for it by id.
    /// </summary>
    public static void Ungroup(this LayerSet set)
    {
        Application app = set.Application;
        SelectLayer(set);
        int ungroupStrId = app.StringIDToTypeID("ungroupLayersEvent");
        int nullId = app.CharIDToTypeID("null");
        int layerId = app.CharIDToTypeID("Lyr ");

        ActionDescriptor descriptor19 = PS.CreateActionDescriptor();
        ActionReference reference18 = PS.CreateActionReference();
        reference18.PutIdentifier(layerId, set.id);
        descriptor19.PutReference(nullId, reference18);
        app.ExecuteAction(ungroupStrId, descriptor19, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Flags for GetDocInfoJSON, one bit per request option. Basic is 2 | 4 | 8 = 14, and All
    /// (1023) sets all ten bits.
    /// </summary>
    [Flags]
    public enum JsonInfoMask
    {
        None = 0,
        CompInfo = 1,
        ImageInfo = 2,
        LayerInfo = 4,
        ExpandSmartObjects = 8,
        GetTextStyles = 16,
        GetFullTextStyles = 32,
        SelectedLayers = 64,
        GetCompLayerSettings = 128,
        GetDefaultLayerFX = 256,
        GetPathData = 512,
        Basic = ImageInfo | LayerInfo | ExpandSmartObjects,
        All = 1023
    }

    /// <summary>
    /// Requests the JSON description of the target document, sending each mask flag as one boolean.
    /// With Basic, imageInfo, layerInfo and expandSmartObjects are true and the rest false; the
    /// json string is read from the command's result.
    /// </summary>
    public static string GetDocInfoJSON(Application app, JsonInfoMask mask = JsonInfoMask.Basic)
    {
        int getdCharId = app.CharIDToTypeID("getd");
        int nullCharId = app.CharIDToTypeID("null");
        int jsonStrId = app.StringIDToTypeID("json");
        int propCharId = app.CharIDToTypeID("Prpr");
        int ordnCharId = app.CharIDToTypeID("Ordn");
        int trgtCharId = app.CharIDToTypeID("Trgt");
        int documentStrId = app.StringIDToTypeID("document");

        int compInfoStrId = app.StringIDToTypeID("compInfo");
        int imageInfoStrId = app.StringIDToTypeID("imageInfo");
        int layerInfoStrId = app.StringIDToTypeID("layerInfo");
        int expandSmartObjectsStrId = app.StringIDToTypeID("expandSmartObjects");
        int getTextStylesStrId = app.StringIDToTypeID("getTextStyles");
        int getFullTextStylesStrId = app.StringIDToTypeID("getFullTextStyles");
        int selectedLayersStrId = app.StringIDToTypeID("selectedLayers");
        int getCompLayerSettingsStrId = app.StringIDToTypeID("getCompLayerSettings");
        int getDefaultLayerFXStrId = app.StringIDToTypeID("getDefaultLayerFX");
        int getPathDataStrId = app.StringIDToTypeID("getPathData");

        ActionDescriptor descriptor323 = PS.CreateActionDescriptor();
        ActionReference refercnce288 = PS.CreateActionReference();
        refercnce288.PutProperty(propCharId, jsonStrId);
        refercnce288.PutEnumerated(documentStrId, ordnCharId, trgtCharId);

        descriptor323.PutReference(nullCharId, refercnce288);
        descriptor323.PutBoolean(compInfoStrId, mask.HasFlag(JsonInfoMask.CompInfo));
        descriptor323.PutBoolean(imageInfoStrId, mask.HasFlag(JsonInfoMask.ImageInfo));
        descriptor323.PutBoolean(layerInfoStrId, mask.HasFlag(JsonInfoMask.LayerInfo));
        descriptor323.PutBoolean(expandSmartObjectsStrId, mask.HasFlag(JsonInfoMask.ExpandSmartObjects));
        descriptor323.PutBoolean(getTextStylesStrId, mask.HasFlag(JsonInfoMask.GetTextStyles));
        descriptor323.PutBoolean(getFullTextStylesStrId, mask.HasFlag(JsonInfoMask.GetFullTextStyles));
        descriptor323.PutBoolean(selectedLayersStrId, mask.HasFlag(JsonInfoMask.SelectedLayers));
        descriptor323.PutBoolean(getCompLayerSettingsStrId, mask.HasFlag(JsonInfoMask.GetCompLayerSettings));
        descriptor323.PutBoolean(getDefaultLayerFXStrId, mask.HasFlag(JsonInfoMask.GetDefaultLayerFX));
        descriptor323.PutBoolean(getPathDataStrId, mask.HasFlag(JsonInfoMask.GetPathData));
        ActionDescriptor descriptor324 = app.ExecuteAction(getdCharId, descriptor323, PsDialogModes.psDisplayNoDialogs);

        return descriptor324.GetString(jsonStrId);
    }

    /// <summary>
    /// Extension form of WarpData.GetWarpData, with the same null and layer kind checks.
    /// </summary>
    public static WarpData GetWarpData(this ArtLayer layer)
    {
        return WarpData.GetWarpData(layer);
    }

    /// <summary>
    /// Converts the active smart object layer to an embedded one; no descriptor is sent.
    /// </summary>
    public static void ConvertActiveSmartObjectToEmbedded(Application app)
    {
        int convertStrId = app.StringIDToTypeID("placedLayerConvertToEmbedded");
        app.ExecuteAction(convertStrId, null, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Sets the action playback option under PbkO. A pause whose length is not 1 second is sent as
    /// an integer under the mode's key, so Pause with 3 sends 3. Every other mode, and a 1-second
    /// pause, sends an enumerated performance value.
    /// </summary>
    public static void SetActionsPlaybackMode(Application app, ActionsPlaybackMode mode)
    {
        int typeString = app.CharIDToTypeID("setd");
        int idProp = app.CharIDToTypeID("Prpr");
        int Ordinal_T_E = app.CharIDToTypeID("Ordn");
        int Target_T_E = app.CharIDToTypeID("Trgt");
        int typeNull = app.CharIDToTypeID("null");
        int t = app.CharIDToTypeID("T   ");
        int idcapp = app.CharIDToTypeID("capp");
        int pbko  = app.CharIDToTypeID("PbkO");
        int presetKind = app.StringIDToTypeID("performance");

        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        ActionReference reference1 = PS.CreateActionReference();
        reference1.PutProperty(idProp, pbko);
        reference1.PutEnumerated(idcapp, Ordinal_T_E, Target_T_E);
        descriptor1.PutReference(typeNull, reference1);

        ActionDescriptor descriptor2 = PS.CreateActionDescriptor();
        int psValue = app.StringIDToTypeID(mode.PlaybackModeType.GetPsStringId());
        if (mode.PlaybackModeType == ActionsPlaybackModeType.Pause && mode.PauseSeconds != 1)
        {
            descriptor2.PutInteger(psValue, mode.PauseSeconds);
        } else
        {
            descriptor2.PutEnumerated(presetKind, presetKind, psValue);
        }
        descriptor1.PutObject(t, pbko, descriptor2);
        app.ExecuteAction(typeString, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Returns ItmI for doc's target channel and target layer; EmbedSmartObjectFromFile treats -1
    /// as no channel selected.
    /// </summary>
    public static int GetSelectedChannelIndex(Document doc)
    {
        Application app = doc.Application;
        int ttargId = app.CharIDToTypeID("Trgt");
        int typeChannel = app.CharIDToTypeID("Chnl");
        int enumOrdinal = app.CharIDToTypeID("Ordn");
        int itmI = app.CharIDToTypeID("ItmI");
        int typeLayer = app.CharIDToTypeID("Lyr ");
        int dcmn = app.CharIDToTypeID("Dcmn");


        ActionReference reference = PS.CreateActionReference();
        reference.PutEnumerated(typeChannel, enumOrdinal, ttargId);
        reference.PutEnumerated(typeLayer, enumOrdinal, ttargId);
        reference.PutIdentifier(dcmn, doc.id);
        return app.ExecuteActionGet(reference).GetInteger(itmI);
    }

    /// <summary>
    /// Sets doc's zoom by changing its resolution without resampling, selecting the print-size
    /// view, then restoring the resolution in a finally block. Throws PlatformNotSupportedException
    /// when the screen resolution preference cannot be read, is 72 or less, or the view command
    /// fails; ZoomKeeper.TryZoom turns those into false.
    /// </summary>
    public static void SetZoomLevel(Document doc, double zoomPercent)
    {
        if (doc == null)
        {
            throw new ArgumentNullException(nameof(doc));
        }
        // Zero would divide by zero in the resolution formula below and a negative value would
        // give a negative resolution, so both are rejected first.
        if (zoomPercent <= 0)
        {
            throw new ArgumentOutOfRangeException("zoom", "Zoom should be positive.");
        }

        Application app = doc.Application;
        int images_11 = app.CharIDToTypeID("MnIt");
        int menuBarCharID = app.CharIDToTypeID("Mn  ");
        int printSize = app.CharIDToTypeID("PrnS");
        int select = app.CharIDToTypeID("slct");
        int nullCharId = app.CharIDToTypeID("null");
        int capp = app.CharIDToTypeID("capp");

        ActionReference referencePr = PS.CreateActionReference();
        referencePr.PutEnumerated(capp, app.CharIDToTypeID("Ordn"), app.CharIDToTypeID(nameof(PsCharId.Trgt)));
        double pt_to_px = 0; 
        try
        {
            var rulersSettings = app.ExecuteActionGet(referencePr);
            // newDocPresetScreenResolution from unitsPrefs is divided by 72, so a value of 144
            // gives pt_to_px = 2.
            pt_to_px = rulersSettings.GetObjectValue(app.StringIDToTypeID("unitsPrefs")).GetUnitDoubleValue(app.StringIDToTypeID("newDocPresetScreenResolution")) / 72;
        } catch (COMException ex)
        {
            throw new PlatformNotSupportedException("Can't get screen resolution preferences from PS.", ex);
        }
        if (pt_to_px <= 1)
        {
            throw new PlatformNotSupportedException("Unsupported newDocPresetScreenResolution value");
        }
        // all inner units are per-inch
        double oldResolution = doc.Resolution;
        // The new resolution is pt_to_px / (zoomPercent / 100); with pt_to_px 2 and zoom 50 it is
        // 4. psNoResampling keeps the pixel dimensions unchanged.
        doc.ResizeImage(Type.Missing, Type.Missing, pt_to_px / (zoomPercent / 100), PsResampleMethod.psNoResampling);
        try
        {
            ActionDescriptor descriptor = PS.CreateActionDescriptor();
            // The reference is replaced with one that names the print-size menu item for the
            // select command.
            referencePr = null;
            referencePr = PS.CreateActionReference();
            referencePr.PutEnumerated(menuBarCharID, images_11, printSize);
            descriptor.PutReference(nullCharId, referencePr);
            app.ExecuteAction(select, descriptor, PsDialogModes.psDisplayNoDialogs);
        } catch (COMException ex)
        {
            throw new PlatformNotSupportedException("Print size view in unavailable.", ex);
        } finally
        {
            // Runs whether or not the view command succeeded, setting doc back to its previous
            // resolution with its pixels untouched.
            doc.ResizeImage(Type.Missing, Type.Missing, oldResolution, PsResampleMethod.psNoResampling);
        }
    }

    /// <summary>
    /// Returns doc's zoom in percent; the value read is multiplied by 100, so 0.5 becomes 50.
    /// ZoomKeeper stores this value and passes it back to SetZoomLevel.
    /// </summary>
    public static double GetZoomLevel(Document doc)
    {
        if (doc == null)
        {
            throw new ArgumentNullException(nameof(doc));
        }
        Application app = doc.Application;
        int zoomKey = app.StringIDToTypeID("zoom");
        ActionReference referencePr = PS.CreateActionReference();
        referencePr.PutProperty(app.CharIDToTypeID("Prpr"), zoomKey);
        referencePr.PutIdentifier(app.CharIDToTypeID("Dcmn"), doc.id);
        return app.ExecuteActionGet(referencePr).GetDouble(zoomKey) * 100;
    }
}
