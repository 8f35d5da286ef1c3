/*
 * Describes a tattoo method built from a list of rasterizations. Every worker parameter (file
 * paths, points, anchors, blend modes, scale) is a read-only projection rebuilt from that list on
 * each read. Each projection walks Rasterizations in the same order, so the same index in every
 * list refers to the same rasterization. Clone copies each rasterization, and the method reports
 * the face and refined face masks as related masks used for points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using Photoshop;
using SpriteLib;
using GeometryPrimitives;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    public sealed class SQMethodTattoo : SQMethodBase, IMaskRelated
    {
        public const string MethodName = "tattoo";

        public List<SQMethodRasterization> Rasterizations { get; } = new List<SQMethodRasterization>();

        [WorkerMethodParameter("filepath", false)]
        [Browsable(false)]
        public List<string> FilePaths
        {
            get { return Rasterizations.Select(r => r.SpriteFileName).ToList(); }
        }

        [WorkerMethodParameter("points", false)]
        [Browsable(false)]
        public List<List<PositionPoint>> Points
        {
            // Each rasterization's Position is copied into a new list, giving one point list per
            // rasterization.
            get { return Rasterizations.Select(r => r.Position.ToList()).ToList(); }
        }

        [WorkerMethodParameter("anchor", false)]
        [Browsable(false)]
        public List<Point2D> Anchors
        {
            get { return Rasterizations.Select(r => r.WorkerSpriteCenterOffset).ToList(); }
        }

        /// <summary>
        /// Flattens a rasterization's SpriteSize into the mode, face-point pair and rate that are
        /// sent in the "scale" parameter.
        /// </summary>
        public class ScaleParams
        {
            public Tuple<FacePoint, FacePoint> BetweenPoints { get; set; }
            public SQMethodRasterization.SizeMode Method { get; set; }
            public uint Rate { get; set; }            
            
            public ScaleParams(SQMethodRasterization.SpriteSize size)
            {
                Method = size.SizeMode;
                // With SizeMode NONE, the pair and rate are left unassigned, so BetweenPoints
                // stays null and Rate stays 0.
                if (Method != SQMethodRasterization.SizeMode.NONE)
                {
                    BetweenPoints = size.SizeBase;
                    Rate = size.Value;
                }
            }

            /// <summary>
            /// The parameterless form instead sets the pair to (0, 0), so its BetweenPoints differs
            /// from the null left by the NONE case above.
            /// </summary>
            public ScaleParams()
            {
                Method = SQMethodRasterization.SizeMode.NONE;
                BetweenPoints = Tuple.Create<FacePoint, FacePoint>(0, 0);
                Rate = 0;
            }
        }

        [WorkerMethodParameter("blending", false)]
        [Browsable(false)]
        public List<PsBlendMode> Blendings
        {
            get { return Rasterizations.Select(r => r.Blending).ToList(); }
        }

        [WorkerMethodParameter("scale", false)]
        [Browsable(false)]
        public List<ScaleParams> Scale
        {
            get { return Rasterizations.Select(r => new ScaleParams(r.Size)).ToList(); }
        }

        public SQMethodTattoo()
        {
        }

        public SQMethodTattoo(IEnumerable<SQMethodRasterization> rasterizations)
            : this()
        {
            // ToList copies the given sequence, so later changes to the caller's collection do not
            // reach this list; a null argument throws.
            Rasterizations = rasterizations.ToList();
        }

        public override SQMethodTattoo Clone()
        {
            var method = (SQMethodTattoo) base.Clone();
            // Each rasterization is cloned before it is appended to the copy's list.
            method.Rasterizations.AddRange(Rasterizations.Select(s => s.Clone()));
            return method;
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            yield return new RelatedMaskInfo(DynamicMaskKind.FACE, false, true, RelatedMaskUsage.Points);
            yield return new RelatedMaskInfo(DynamicMaskKind.FACE_REFINED, false, true, RelatedMaskUsage.Points);
        }
    }
}
