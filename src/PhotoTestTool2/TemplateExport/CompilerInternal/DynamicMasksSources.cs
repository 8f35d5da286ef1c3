/*
 * Tracks, for each user image that can feed dynamic masks, which mask types are needed and which
 * ones the image's own serialized node already outputs. It then emits hidden copies of that node
 * for the rest. Callers build it with the possible sources, record needs through RequestMask and
 * attach each source's serialized InsertImageNode through AddInfo; GetCopiedMaskSources is read
 * last. A mask left Requested gets a copy, while AddInfo marks the type the original node outputs
 * as Created. The order of RequestMask and AddInfo calls matters, because each one consults what
 * the other has already recorded.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PhotoTestTool2.Methods;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    internal class DynamicMasksSources
    {
        /// <summary>
        /// Per-source record: the template image, its serialized node once AddInfo has run, and the
        /// mask types tied to that source.
        /// </summary>
        [DebuggerDisplay("UserImage = {UserImageInfo.Name}, Serialized = {SerializedUserImage}")]
        private class MaskSourceData
        {
            public TemplateUserImageInfo UserImageInfo { get; }

            public InsertImageNode SerializedUserImage { get; set; }

            public Dictionary<DynamicMaskType, MaskData> ProducedMasks { get; } = new Dictionary<DynamicMaskType, MaskData>();

            public MaskSourceData(TemplateUserImageInfo userImageInfo, InsertImageNode serializedUserImage = null)
            {
                UserImageInfo = userImageInfo;
                SerializedUserImage = serializedUserImage;
            }
        }


        /// <summary>
        /// One mask type for one source. The type is fixed at creation; the state can move from
        /// Created back to Requested when a copy is forced.
        /// </summary>
        [DebuggerDisplay("MaskType = {MaskType}, State = {MaskState}")]
        private class MaskData
        {
            public DynamicMaskType MaskType { get; init; }

            public MaskState MaskState { get; set; }

            public MaskData(DynamicMaskType maskType, MaskState maskState)
            {
                MaskType = maskType;
                MaskState = maskState;
            }
        }


        /// <summary>
        /// Requested means a separate copy of the source node must output this mask; Created means
        /// the source node itself outputs it.
        /// </summary>
        private enum MaskState
        {
            Requested,
            Created
        }

        /// <summary>
        /// Holds exactly the sources passed to the constructor. Other methods index it directly, so
        /// a mask that names any other user image throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TemplateUserImageInfo, MaskSourceData> masks = new Dictionary<TemplateUserImageInfo, MaskSourceData>();

        /// <summary>
        /// Dictionary.Add throws if the same source is passed twice.
        /// </summary>
        public DynamicMasksSources(IEnumerable<TemplateUserImageInfo> availableMaskSources)
        {
            foreach (var source in availableMaskSources)
                masks.Add(source, new MaskSourceData(source));
        }

        public void RequestMask(IDynamicMaskTarget target)
        {
            ProcessMasksRequest(target.DynamicMask.DynamicMasks);
        }

        public void RequestMask(IDynamicPositionTarget target)
        {
            ProcessMasksRequest(target.GetEffectiveDynamicPosition().DynamicMasks);
        }

        /// <summary>
        /// Requests both the image's own mask dependencies and those of its dynamic position. The
        /// explicit casts throw if the instance lacks either interface.
        /// </summary>
        public void RequestMask(TemplateUserImageInfo target)
        {
            RequestMask((IDynamicMaskTarget) target);
            RequestMask((IDynamicPositionTarget) target);
        }

        private void ProcessMasksRequest(IEnumerable<DynamicMaskInfo> maskInfos, 
            bool forceCopy = false)
        {
            foreach (var maskInfo in maskInfos)
            {
                ProcessMasksRequest(maskInfo.UserImageInfo,
                    maskInfo.FilterType, forceCopy
                );
            }
        }

        private void ProcessMasksRequest(TemplateUserImageInfo maskSource,
            DynamicMaskType maskType, bool forceCopy = false)
        {
            RequestMask(maskSource, maskType, forceCopy);
        }

        /// <summary>
        /// If the source's dynamic position itself depends on masks, those masks are requested
        /// first, with forceCopy set. A new mask type is recorded as Requested. An existing one is
        /// left alone unless forceCopy is set; then it goes back to Requested, so
        /// GetCopiedMaskSources makes a copy for it, and the source node's OutputDynamicMaskName is
        /// cleared if AddInfo has already attached the node.
        /// </summary>
        private void RequestMask(TemplateUserImageInfo sourceImage, 
            DynamicMaskType maskType, bool forceCopy)
        {
            var dpSource = sourceImage as IDynamicPositionTarget;
            // если сами маска производится на основе динамической позиции, то надо и её
            // обработать.
            if (dpSource != null)
            {
                ProcessMasksRequest(dpSource.GetEffectiveDynamicPosition().DynamicMasks, true);
            }

            masks[sourceImage].ProducedMasks.TryGetValue(maskType, out var existingMask);
            if (existingMask == null)
            {
                masks[sourceImage].ProducedMasks.Add(maskType, new MaskData(maskType, MaskState.Requested));
            }
            else if (forceCopy)
            {
                existingMask.MaskState = MaskState.Requested;
                if (masks[sourceImage].SerializedUserImage != null)
                {
                    masks[sourceImage].SerializedUserImage.OutputDynamicMaskName = null;
                }
            }
        }

        private static readonly DynamicMaskType specialFaceMaskType = new DynamicMaskType(DynamicMaskKind.SPECIAL_FACE);

        /// <summary>
        /// Scans the whole sequence and returns the last masks-control method with the given mix
        /// mode, or null when there is none.
        /// </summary>
        internal static SQMethodMasksControl? GetLastMaskSetMethod(IEnumerable<SQMethodBase> methods, MaskMixMode mixMode)
        {
            return (SQMethodMasksControl?) methods.LastOrDefault(x => x is SQMethodMasksControl masksControl && masksControl.MixMode == mixMode);
        }

        /// <summary>
        /// Must run for every source named in a mask request before GetCopiedMaskSources is called,
        /// which throws otherwise. The node is stored before the early return, so a copy can still
        /// be cloned from it.
        /// </summary>
        public void AddInfo(TemplateUserImageInfo userImageInfo, InsertImageNode serializedUserImage)
        {
            masks[userImageInfo].SerializedUserImage = serializedUserImage;

            // Materialized because the method list is walked several times below.
            var translatedMethods = serializedUserImage.Methods.ToList();

            // в любом заказе от UI все маски сходятся к последнему Masks MixMode=SET
            SQMethodMasksControl? lastMaskSet = GetLastMaskSetMethod(translatedMethods, MaskMixMode.SET);

            // а также режимы CLEAR и INVISIBLE дают для маски CHANGEFACE
            var additionalChangeFaceMasks = new[] { MaskMixMode.CLEAR, MaskMixMode.INVISIBLE }
                .Select(mixMode => GetLastMaskSetMethod(translatedMethods.SkipWhile(x => x != lastMaskSet), mixMode));

            bool isZeroBased = false;
            // True when a rasterization method comes at or after the last SET.
            var lastRealMethod = translatedMethods.SkipWhile(m => m != lastMaskSet).OfType<SQMethodRasterization>().Any();

            if (userImageInfo.DynamicMask.DynamicMasks.Any())
            {
                // когда есть динамическая маска, не будем создавать
                // никакие новые для неё источники. Потому что мы все динамические маски вынесем за пределы всех групп.
                // Вероятно, может быть ситуация, когда на маску будет CHANGEFACE в группе, но сценарии такие стряпать не будем.
                return;
            }
            else if (lastMaskSet == null)
            {
                // если этот слой никак не маскируется, то берём special face 
                isZeroBased = true;
            }
            else if (additionalChangeFaceMasks.Any(x => x != null))
            {
                isZeroBased = true;
            }
            else if (lastRealMethod)
            {
                // если этот слой ч/б, то берём special face 
                isZeroBased = true;
            }
            else if (masks[userImageInfo].ProducedMasks.ContainsKey(lastMaskSet.MaskType))
            {
                // если существующих источников масок хватает, и никаких изменений не требуется.
                // в случае, когда сценарий содержит LOAD типа PHOTO -> PHOTO есть два способа извлечения настоящей маски:
                // одна - ссылка на тот же InsertImage, и другая - на image_i.MASK.
                // в этом случае надо выбрать вариант со ссылкой на тот же InsertImage, вместо клонирования его.
                // хотя клонирование тоже работает корректно.
                // поэтому при возникновении этой ситуации приходится немного подправить результат.
                isZeroBased = true;
            }
            // Zero-based sources output the special face mask. It is registered as Created, and
            // the output name is set, only if that type has no entry yet. An earlier request
            // therefore stays Requested and is still served by a copy.
            if (isZeroBased)
            {
                if (!masks[userImageInfo].ProducedMasks.ContainsKey(specialFaceMaskType))
                {
                    serializedUserImage.OutputDynamicMaskName =
                        userImageInfo.CreateOutputDynamicMaskName(specialFaceMaskType);
                    masks[userImageInfo].ProducedMasks.Add(specialFaceMaskType, new MaskData(specialFaceMaskType, MaskState.Created));
                }
            }
            else
            {
                // Reached only when the last SET's mask type has no entry yet, so the Add below
                // cannot hit a duplicate key.
                serializedUserImage.OutputDynamicMaskName =
                    userImageInfo.CreateOutputDynamicMaskName(lastMaskSet.MaskType);
                masks[userImageInfo].ProducedMasks.Add(lastMaskSet.MaskType, new MaskData(lastMaskSet.MaskType, MaskState.Created));
            }
        }

        /// <summary>
        /// Makes one copy per Requested mask across all sources, and throws PsExportException for a
        /// source with no serialized node. States are not changed, so a second call returns new
        /// copies of the same masks.
        /// </summary>
        public IEnumerable<InsertImageNode> GetCopiedMaskSources()
        {
            var infos = masks
                .SelectMany(x => x.Value.ProducedMasks
                    .Where(y => y.Value.MaskState == MaskState.Requested)
                    .Select(y => (userImage: x.Value.UserImageInfo, maskType: y.Value.MaskType,
                        serializedUserImage: x.Value.SerializedUserImage)))
                .ToList();
            var result = new List<InsertImageNode>(infos.Count);
            foreach (var info in infos)
            {
                if (info.serializedUserImage == null)
                    throw new PsExportException("Masks sources generator: serializedUserImage is null for " + info.userImage.Name);
                // Each copy starts from a clone of the source node. It loses its incoming masks
                // and its layer mask, gets opacity 0 and runs only the methods that produce this
                // mask type. Those methods are cloned one by one, so no two nodes share method
                // objects.
                var copy = info.serializedUserImage.Clone();
                copy.OutputDynamicMaskName = info.userImage.CreateOutputDynamicMaskName(info.maskType);
                copy.InputDynamicMasks = null;
                copy.LayerMaskPath = null;
                copy.Opacity = 0;
                copy.Methods = MethodsProcessor.MakeMaskSourceMethods(info.userImage, info.maskType)
                    .Select(x => x.Clone()).ToList();
                copy.Comment = $"Copy of \"{copy.Comment}\" for {info.maskType.MaskKind} mask";
                // Records the source image's Id and the mask type on the copy.
                copy.MaskSourceOriginalId = info.userImage.Id;
                copy.OutputDynamicMaskType = info.maskType;
                result.Add(copy);
            }

            return result;
        }
    }
}
