using GeometryPrimitives;
using Photoshop;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// The region a user photo is inserted in, read from the smart object that stands for it in the PSD:
    /// the four corners of the smart object's transform, which must be a plain (non-warped, unfiltered)
    /// convex quadrangle.
    /// </summary>
    public static class FrameExport
    {
        public static Quadrangle GetUserPhotoRegionFromActiveLayer(Document doc)
        {
            return GetQuadrangleFromActiveSmartObject(doc);
        }

        /// <summary>
        /// Reads the active layer. Throws PsExportException if the layer has smart filters, any
        /// warp, or corners that do not form a convex quadrangle.
        /// </summary>
        public static Quadrangle GetQuadrangleFromActiveSmartObject(Document doc)
        {
            ArtLayer layer = doc.ActiveLayerAsArtLayer();

            if (PhotoUtils.GetLayerSmartFiltersCount(layer) > 0)
                throw new PsExportException(StringResources.FrameExport_GetQuadrangleFromActiveSmartObject_SmartFiltersFoundExceptionMessage);

            PhotoUtils.WarpData warp = PhotoUtils.WarpData.GetWarpData(layer);
            if (warp.IsAdvancedWarp || warp.IsCustomWarp || warp.WarpStyle != PsWarpStyle.psWarpNone)
                throw new PsExportException(StringResources.FrameExport_GetQuadrangleFromActiveSmartObject_FreeTransformDeformationFoundExceptionMessage);

            // The corners keep the order the transform gives them, and IsConvex walks them in that
            // order.
            List<Point2D> corners = LayerUtils.GetNonAffineTransform(layer);
            var quadrangle = new Quadrangle(corners[0], corners[1], corners[2], corners[3]);

            if (!IsConvex(quadrangle))
                throw new PsExportException(StringResources.FrameExport_GetQuadrangleFromActiveSmartObject_NotConvexQuadrangleExceptionMessage);

            return quadrangle;
        }

        /// <summary>All turns along the corners go the same way.</summary>
        private static bool IsConvex(Quadrangle quadrangle)
        {
            List<Point2D> path = quadrangle.ToPath();
            int sign = 0;
            for (int i = 0; i < path.Count; i++)
            {
                Point2D a = path[i];
                Point2D b = path[(i + 1) % path.Count];
                Point2D c = path[(i + 2) % path.Count];
                // This is the cross product of edges a to b and b to c; its sign is the turn at b.
                // For the square (0,0), (1,0), (1,1), (0,1) every turn gives +1.
                double cross = (b.X - a.X) * (c.Y - b.Y) - (b.Y - a.Y) * (c.X - b.X);
                // A near-zero turn, where three corners lie on a line or two coincide, counts as
                // not convex, so degenerate quadrangles are rejected.
                if (Math.Abs(cross) < 1e-9)
                    return false;

                int turn = Math.Sign(cross);
                // The first turn sets the direction, so either winding passes. A turn in the other
                // direction, as in a self-crossing shape, fails.
                if (sign != 0 && turn != sign)
                    return false;
                sign = turn;
            }
            return true;
        }
    }
}
