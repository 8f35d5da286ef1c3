/*
 * Describes one image insertion in a compiled template: a user photo, a graphic layer from the
 * layered source, or an invisible placeholder, each built by its own constructor. The two real
 * constructors share Init, which copies the name, PSD index, frame index, dynamic mask and
 * position sources, blending, ratio and orientation from the layer info. Each constructor then
 * adds its own fields and a Comment built from the Name that Init set. InsertPoints merges fixed
 * corners stored through SetInsertPoints with the dynamic-position mask names, and Clone copies
 * the node so that the copy's lists and method objects can be changed without touching the
 * original.
 */
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.Methods;
using PhotoTestTool2.TemplateExport.Ratio;
using PhotoTestTool2.TemplateExport.Xml;
using PhotoTestTool2.Xml;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    [System.Diagnostics.DebuggerDisplay("Id={Id}, Name={Name}, Orient = {Orientation}, Comment={Comment}")]
    class InsertImageNode
    {
        public uint Id;
        public string Name;
        /// <summary>
        /// Frame indexes this node is used in; every constructor adds just the starting frame, and
        /// Clone gives the copy its own set.
        /// </summary>
        public FrameIdxSet Indexes = new FrameIdxSet();
        public int OriginalFrameIndex;
        public TemplateOrientation Orientation = TemplateOrientation.Universal;
        public int PSDIndex;
        public bool IgnorePSDMask;
        public List<DynamicMaskNode> InputDynamicMasks;
        public List<DynamicMaskNode> DynamicPositionSourceMask;
        public DynamicPositionType DynamicPositionType;
        public BlendingModes Blending;
        public Ratio.Ratio Ratio;
        public string Comment;
        public string FilePath;
        /// <summary>
        /// Stays -1 unless the node comes from a user image, whose constructor sets it from the
        /// image's index.
        /// </summary>
        public short PhotoIndex = -1;
        public ImageLayouts Layout;
        public DynamicMaskCreationInfo MaskCreationInfo;
        public double Opacity = 100;
        public string LayerMaskPath;
        public string DisplacementMapPath;
        public uint MaskSourceOriginalId;
        public List<SQMethodBase> Methods = new List<SQMethodBase>();

        public string UniqueId => OutputDynamicMaskName;
        /// <summary>
        /// Set only by the placeholder constructor.
        /// </summary>
        public bool IsFakeLayer { get; }

        public string OutputDynamicMaskName { get; set; }
        public bool ShouldSerializeUniqueId { get; set; } = true;
        public bool ShouldSerializeOutputDynamicMaskName { get; set; } = true;
        public DynamicMaskType OutputDynamicMaskType;
        public bool IsolationOff { get; set; }
        /// <summary>
        /// Fixed corner points, kept apart from the dynamic-rect data so that the getter can merge
        /// the two.
        /// </summary>
        private InsertPosition insertPoints;

        public void SetInsertPoints(InsertPosition points)
        {
            this.insertPoints = points;
        }

        /// <summary>
        /// Builds a new InsertPosition on each read, so changing the returned object does not alter
        /// the node. Returns null only when no corners were stored and there are no
        /// dynamic-position masks. Otherwise DynamicRect is built from the mask list, and the
        /// stored corners, if any, are copied in. Example: a node with one position mask and no
        /// SetInsertPoints call gets a rect string and its type, but no copied corners.
        /// </summary>
        public InsertPosition InsertPoints
        {
            get
            {
                if (this.insertPoints == null)
                {
                    if (this.DynamicPositionSourceMask == null || this.DynamicPositionSourceMask.Count == 0 )
                    {
                        return null;
                    }
                }

                var insertPoints = new InsertPosition()
                {
                    DynamicRect = CompilerUtils.GetDynamicMasksXmlAttributeString(this.DynamicPositionSourceMask),
                    DynamicRectType = this.DynamicPositionType,
                };

                if (this.insertPoints != null)
                {
                    insertPoints.TopLeft = this.insertPoints.TopLeft;
                    insertPoints.TopRight = this.insertPoints.TopRight;
                    insertPoints.BottomLeft = this.insertPoints.BottomLeft;
                    insertPoints.BottomRight = this.insertPoints.BottomRight;
                }

                return insertPoints;
            }
        }

        public InsertImageNode(TemplateUserImageInfo userImageInfo, int frameIndex, Ratio.Ratio ratio, TemplateOrientation orientation)
        {
            this.Init(userImageInfo, frameIndex, ratio, orientation);
            this.PhotoIndex = userImageInfo.ImageIndex;
            this.Layout = userImageInfo.Layout;
            this.Opacity = userImageInfo.Opacity;
            // Only enabled methods are kept, and each is cloned, so changing the node's methods
            // does not reach the user image settings.
            this.Methods = userImageInfo.MethodsList.Where(x => x.Enabled).Select(x => x.Clone()).ToList();
            // DetectionInfo is read without a null check, so it must be set on every user image
            // passed in.
            this.MaskCreationInfo = userImageInfo.DetectionInfo.Clone();
            if (userImageInfo.Mask != null)
            {
                this.LayerMaskPath = userImageInfo.Mask.LayerPngPath;
            }
            if (userImageInfo.DisplacementMap != null)
            {
                this.DisplacementMapPath = userImageInfo.DisplacementMap.LayerPngPath;
            }

            // Name is set in Init, so this line must run after Init.
            this.Comment = "User image: " + this.Name;
        }

        public InsertImageNode(TemplateLayerInfo layerInfo, int frameIndex, Ratio.Ratio ratio, TemplateOrientation orientation)
        {
            this.Init(layerInfo, frameIndex, ratio, orientation);
            this.FilePath = layerInfo.LayerPngPath;
            this.Comment = "Graphic layer: " + this.Name;
        }

        /// <summary>
        /// Placeholder node with zero opacity and no name, masks or file paths; it only marks a
        /// frame and orientation.
        /// </summary>
        public InsertImageNode(int frameIndex, TemplateOrientation orientation, string fakeLayerComment)
        {
            this.Indexes.Add(frameIndex);
            this.OriginalFrameIndex = frameIndex;
            this.Orientation = orientation;
            this.Opacity = 0;
            this.Comment = fakeLayerComment;
            this.IsFakeLayer = true;
        }

        /// <summary>
        /// The constraint lets one body read the common layer fields plus DynamicMask and
        /// DynamicPosition from either layer type. DynamicMask, DynamicPosition and their mask
        /// lists must not be null, because they are read without checks.
        /// </summary>
        void Init<T>(T layerInfo, int frameIndex, Ratio.Ratio ratio, TemplateOrientation orientation) 
            where T: TemplateLayerInfoBase, IDynamicMaskTarget, IDynamicPositionTarget
        {
            List<DynamicMaskNode> getDynamicMaskNodes(List<DynamicMaskInfo> masks)
            {
                return masks.Select(x => new DynamicMaskNode(x)).ToList();
            }

            this.Name = layerInfo.Name;
            this.Indexes.Add(frameIndex);
            this.OriginalFrameIndex = frameIndex;
            this.PSDIndex = layerInfo.PsLayerIndex;
            this.IgnorePSDMask = layerInfo.DynamicMask.IgnorePSDMask;
            this.InputDynamicMasks = getDynamicMaskNodes(layerInfo.DynamicMask.DynamicMasks);
            this.DynamicPositionSourceMask = getDynamicMaskNodes(layerInfo.DynamicPosition.DynamicMasks);
            this.DynamicPositionType = layerInfo.DynamicPosition.PositionType;
            this.Blending = TemplateParser.GetBlending(layerInfo.BlendMode);
            this.Ratio = ratio;
            this.Orientation = orientation;
        }


        public InsertImageNode Clone()
        {
            // MemberwiseClone shares every reference field, including the stored corner points,
            // Ratio and the strings. The lines below replace the collections and method objects
            // with copies.
            var res = (InsertImageNode)this.MemberwiseClone();
            res.Indexes = this.Indexes.Clone();
            res.Methods = this.Methods.Select(x => x.Clone()).ToList();
            // These checks cover placeholder nodes, which never set these fields.
            if (this.MaskCreationInfo != null)
            {
                res.MaskCreationInfo = this.MaskCreationInfo.Clone();
            }
            if (this.InputDynamicMasks != null)
            {
                res.InputDynamicMasks = this.InputDynamicMasks.Select(x => x.Clone()).ToList();
            }
            if (this.DynamicPositionSourceMask != null)
            {
                res.DynamicPositionSourceMask = this.DynamicPositionSourceMask.Select(x => x.Clone()).ToList();
            }
            return res;
        }
    }
}
