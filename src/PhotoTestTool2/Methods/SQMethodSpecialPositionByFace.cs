/*
 * Describes a face-driven special position method whose UniqueId is sent as the worker parameter
 * "unique_index" and is derived from the chosen source user image. The method reports the face
 * mask as a related mask used for points.
 */
using System.Collections.Generic;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using SpriteLib;


namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    public class SQMethodSpecialPositionByFace : SQMethodBase, IMaskRelated
    {
        public const string MethodName = "special_position_by_face";

        private TemplateUserImageInfo _specialPositionSourceUserImageInfo;

        public TemplateUserImageInfo SpecialPositionSourceUserImageInfo
        {
            get => _specialPositionSourceUserImageInfo;
            set
            {
                // Setting the source also recomputes UniqueId from its dynamic mask name for
                // SPECIAL_FACE; a null source gives a null UniqueId through the ?. operator.
                _specialPositionSourceUserImageInfo = value;
                UniqueId = SpecialPositionSourceUserImageInfo?.CreateOutputDynamicMaskName(new DynamicMaskType(DynamicMaskKind.SPECIAL_FACE));
            }
        }

        [WorkerMethodParameter("unique_index", false)]
        public string UniqueId { get; set; }

        public override SQMethodSpecialPositionByFace Clone()
        {
            var method = (SQMethodSpecialPositionByFace) base.Clone();
            // Assigning through the property rather than the field reruns the setter, so the
            // copy's UniqueId is rebuilt from the same source info.
            method.SpecialPositionSourceUserImageInfo = SpecialPositionSourceUserImageInfo;
            return method;
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            yield return new RelatedMaskInfo(DynamicMaskKind.FACE, false, true, RelatedMaskUsage.Points);
        }
    }
}
