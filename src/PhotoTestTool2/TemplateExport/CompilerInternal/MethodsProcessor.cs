/*
 * Builds the ordered command lists that a template export writes out, then turns them into
 * numbered InsertMethod records. MakeNormalMethods and MakeMaskSourceMethods both drop disabled
 * commands and run the same chain of list passes: local masks move to the end, consecutive tattoo
 * rasterizations are grouped, transformable commands are expanded, redundant mask commands are
 * removed, and image-mask loads are moved next to the first cropped mask mix. The mask-source path
 * keeps only commands whose related masks are all writable. It then adds a mask command chosen by
 * the dynamic mask kind, with extra checks for stickers.
 */
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport.Xml;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.TemplateExport.CompilerInternal;

internal static class MethodsProcessor {
    /// <summary>
    /// Each pass takes the output of the one before, so elimination and hoisting only ever see
    /// commands that TransformMethods has already expanded.
    /// </summary>
    public static IEnumerable<SQMethodBase> MakeNormalMethods(IEnumerable<SQMethodBase> methods) {
        var normalMethods = methods
            .Where(x => x.Enabled)
            .LowerLocalMasks()
            .CollectTattoo()
            .TransformMethods()
            .EliminateNoSideEffectsMethods()
            .LoadImageMaskHoisting();
        return normalMethods;
    }

    /// <summary>
    /// Moves every SQMethodLocalMask to the end and keeps the relative order within both groups, so
    /// [L1, A, L2, B] becomes [A, B, L1, L2]. Except is a set operation, so a command object listed
    /// twice appears only once among the non-mask commands.
    /// </summary>
    private static IEnumerable<SQMethodBase> LowerLocalMasks(this IEnumerable<SQMethodBase> methods) {
        List<SQMethodBase> methodsList = methods.ToList();
        var localMasks = methodsList.OfType<SQMethodLocalMask>().ToList();
        return methodsList.Except(localMasks).Concat(localMasks);
    }

    /// <summary>
    /// Places all SQMethodLoadImageMask commands, in their original order, right after the first
    /// cropped SQMethodMasksControl. When no such control exists, FindIndex yields -1 and idx is 0,
    /// so the loads go to the front: [A, MC(cropped), B, L] becomes [A, MC, L, B], while [A, B, L]
    /// becomes [L, A, B].
    /// </summary>
    private static IEnumerable<SQMethodBase> LoadImageMaskHoisting(this IEnumerable<SQMethodBase> transformedMethods) {
        var methodsList = transformedMethods.ToList();
        var loadImageMaskMethods = methodsList.OfType<SQMethodLoadImageMask>().ToList();
        var withoutLoadMask = methodsList.Except(loadImageMaskMethods).ToList();
        var idx = withoutLoadMask.FindIndex(x => x is SQMethodMasksControl { IsCropped: true }) + 1;
        withoutLoadMask.InsertRange(idx, loadImageMaskMethods);
        return withoutLoadMask;
    }

    /// <summary>
    /// Replaces each run of consecutive rasterizations in Tattoo position mode with one
    /// SQMethodTattoo placed where the run was, so [R1, R2, X] becomes [Tattoo(R1, R2), X].
    /// </summary>
    private static IEnumerable<SQMethodBase> CollectTattoo(this IEnumerable<SQMethodBase> methods) {
        List<SQMethodBase> list = [];
        List<SQMethodRasterization>? tattooCandidates = null;
        foreach (var method in methods) {
            if (method is SQMethodRasterization { PositionMode: SQMethodRasterization.PositionModeEnum.Tattoo } rast) {
                tattooCandidates ??= [];
                tattooCandidates.Add(rast);
                continue;
            }
            if (tattooCandidates != null) {
                // The grouped command takes the UserImage of the command that ends the run, not
                // the UserImage of the rasterizations themselves.
                list.Add(new SQMethodTattoo(tattooCandidates) { UserImage = method.UserImage });
                tattooCandidates = null;
            }
            list.Add(method);
        }
        // A run at the very end has no following command, so its UserImage comes from the first
        // rasterization in the run.
        if (tattooCandidates != null)
            list.Add(new SQMethodTattoo(tattooCandidates) { UserImage = tattooCandidates[0].UserImage });
        return list;
    }

    /// <summary>
    /// Разворачивает преобразуемые команды в набор итоговых команд
    /// </summary>
    private static IEnumerable<SQMethodBase> TransformMethods(this IEnumerable<SQMethodBase> methodList) {
        // An empty input is returned as is rather than copied.
        if (!methodList.Any())
            return methodList;

        List<SQMethodBase> transformedList = [];

        foreach (var method in methodList) {
            transformedList.AddRange(TransformMethod(method));
        }

        return transformedList;
    }

    /// <summary>
    /// Разворачивает команду, пока все получившиеся команды не будут преобразованы
    /// </summary>
    private static IEnumerable<SQMethodBase> TransformMethod(SQMethodBase method) {
        // A command that is not transformable, or is already transformed, passes through as a
        // single-item sequence.
        if (method is not ITransformable transformable || transformable.Transformed)
            return method.EnumerableFromItem();

        List<SQMethodBase> transformedMethods = [method];

        // Each pass replaces every untransformed command with its expansion. Passes repeat because
        // an expansion may itself hold untransformed commands: if M expands to [A, B] and A
        // expands to [C], the passes give [A, B] and then [C, B].
        while (transformedMethods.OfType<ITransformable>().Any(m => !m.Transformed)) {
            // Walking from the end means that inserting after i and removing i only shifts items
            // already visited, so the lower indices still to be checked stay in place.
            for (int i = transformedMethods.Count - 1; i >= 0; i--) {
                if (transformedMethods[i] is not ITransformable { Transformed: false } untransformed)
                    continue;

                var transformedMethod = untransformed.TransformMethod();
                transformedMethods.InsertRange(i + 1, transformedMethod);
                transformedMethods.RemoveAt(i);
            }
        }

        return transformedMethods;
    }

    /// <summary>
    /// Удаляет из списка методов бесполезные команды, удаляет Mix-команду, создающую пустую маску, если все следующие за ней маски перезаписываются полностью
    /// </summary>
    private static IEnumerable<SQMethodBase> EliminateNoSideEffectsMethods(this IEnumerable<SQMethodBase> transformedMethodList) {
        List<SQMethodBase> retVal = [.. transformedMethodList];

        // предыдущее изменение маски с указанным типом (принимаются только типы с полным изменением маски)
        int tempSignificantMaskCreatorIndex = new[] {
            MaskMixMode.SET, MaskMixMode.CLEAR, MaskMixMode.INVISIBLE, MaskMixMode.KEEP
        }.Select(mode => retVal.FindLastIndex(m => m is SQMethodMasksControl m1 && m1.MixMode == mode))
         .Max();

        // FindLastIndex gives -1 for a mode that never occurs, so the maximum is -1 only when none
        // of the four overwriting modes appears at all.
        if (tempSignificantMaskCreatorIndex == -1) {
            // все существующие MaskControl влитя на маску, которая никогда не будет использована, т.к. эта маска даже не инициализирована перед ними
            retVal.RemoveAll(x => x is SQMethodMasksControl || x is SQMethodMaskContour);
            return retVal;
        }

        // The backward scan starts one step before the last overwriting control, and one more step
        // back when a contour sits directly before it, so that control and its contour are kept.
        int significantMaskCreatorIndex = tempSignificantMaskCreatorIndex - 1;  // тут будет лежать команда, которая будет создавать целевую маску (или рисование контура)
        if (significantMaskCreatorIndex >= 0 && retVal[significantMaskCreatorIndex] is SQMethodMaskContour)
            significantMaskCreatorIndex--;
        // Before that control, uncropped mask controls are dropped, and so are contours whose next
        // command is not a mask control; cropped controls survive. Removing from the end keeps
        // unvisited indices valid, and i + 1 stays in range because i is below the control's
        // index.
        for (int i = significantMaskCreatorIndex; i >= 0; i--) {
            if ((retVal[i] is SQMethodMasksControl m2 && !m2.IsCropped) || (retVal[i] is SQMethodMaskContour && retVal[i + 1] is not SQMethodMasksControl)) {
                retVal.RemoveAt(i);
            }
        }

        // удаление команд микса и контуров, которые выводят маску, влитую в предыдущую маску (они не имеют смысла)
        List<SQMethodBase> maskControlMethods = retVal.Where(x => x is SQMethodMasksControl or SQMethodMaskContour).ToList();
        List<(SQMethodMaskContour?, SQMethodMasksControl)> maskTasks = [];
        // Walks the mask commands from the end and pairs each SQMethodMasksControl with a contour
        // directly before it in this filtered list, skipping that contour. maskTasks therefore
        // holds the pairs from last to first, so [C1, MC1, MC2] becomes [(null, MC2), (C1, MC1)].
        for (int i = maskControlMethods.Count - 1; i >= 0; i--) {
            if (maskControlMethods[i] is not SQMethodMasksControl m)
                continue;
            SQMethodMaskContour? c = null;
            if (i - 1 >= 0) {
                c = maskControlMethods[i - 1] as SQMethodMaskContour;
                if (c != null)
                    i--;
            }
            maskTasks.Add((c, m));
        }
        var itemsToRemove = new List<SQMethodBase>();
        // Compares each pair of neighbours, where t1 is the earlier one in command order and t2
        // the later one. Two SET mixes with equal parameters and matching contours (both absent,
        // or equal) count as duplicates.
        for (int i = maskTasks.Count - 1; i > 0; i--) {
            var t1 = maskTasks[i];
            var t2 = maskTasks[i - 1];
            bool bothIsMix = t1.Item2.MixMode == MaskMixMode.SET && t2.Item2.MixMode == MaskMixMode.SET && t1.Item2.IsEqualParams(t2.Item2, false);
            bool bothHasNoContours = (t1.Item1 is null && t2.Item1 is null) || (t1.Item1 != null && t2.Item1 != null && t1.Item1.IsEqualParams(t2.Item1));
            if (bothIsMix && bothHasNoContours) {
                // If the later control is cropped, the earlier pair is dropped; otherwise, if only
                // the earlier one is cropped, the later pair is dropped; if neither is cropped,
                // both stay. The removal below matches by reference through Contains.
                if (t2.Item2.IsCropped) {
                    itemsToRemove.Add(t1.Item2);
                    if (t1.Item1 != null)
                        itemsToRemove.Add(t1.Item1);
                }
                else if (t1.Item2.IsCropped) {
                    itemsToRemove.Add(t2.Item2);
                    if (t2.Item1 != null)
                        itemsToRemove.Add(t2.Item1);
                }
            }
        }

        // actually remove
        retVal.RemoveAll(x => itemsToRemove.Contains(x));
        return retVal;
    }

    /// <summary>
    /// Numbers the commands from 1 in sequence order, so three commands get orders 1, 2 and 3, and
    /// stores each command's Name with GetParamsString(false).
    /// </summary>
    public static InsertMethod[] SerializeMethods(IEnumerable<SQMethodBase> methods) {
        return methods.Select((x, index) => SerializeMethod(x, index + 1)).ToArray();
    }

    private static InsertMethod SerializeMethod(SQMethodBase method, int order) {
        var methodName = method.Name;
        var paramsString = method.GetParamsString(false);

        return new InsertMethod(order, methodName, paramsString);
    }

    /// <summary> Процессинг команд для создания маски как источника для динамического объекта </summary>
    public static IEnumerable<SQMethodBase> MakeMaskSourceMethods(TemplateUserImageInfo imageInfo, DynamicMaskType maskType) {
        // Runs the same first passes as MakeNormalMethods but keeps only commands for which
        // IsMaskCanBeWrote holds.
        IEnumerable<SQMethodBase> methodsList = imageInfo.MethodsList
                                                         // command transformations
                                                         .Where(x => x.Enabled)
                                                         .LowerLocalMasks()
                                                         .CollectTattoo()
                                                         .TransformMethods()
                                                         .Where(IsMaskCanBeWrote)
                                                         .ToList();

        // Sticker masks insert the kind's mask control before the rasterizations, the special face
        // kind adds nothing, and every other kind appends its mask control at the end.
        if (maskType == DynamicMaskKind.STICKER) {
            SQMethodMasksControl methodToBeAdded = imageInfo.DetectionInfo.GetMaskControlByKind(maskType);
            methodsList = MakeStickerMaskSourceMethods(methodsList, methodToBeAdded);
        }
        else if (maskType == DynamicMaskKind.SPECIAL_FACE) {
            // nothing to do
        }
        else {
            SQMethodMasksControl maskControl = imageInfo.DetectionInfo.GetMaskControlByKind(maskType);

            if (maskType == DynamicMaskKind.LOCAL) {
                // A local mask source needs at least one image-mask load among the writable
                // commands; otherwise compilation fails with the combined message.
                if (!methodsList.OfType<SQMethodLoadImageMask>().Any())
                    throw new CompilerException(StringResources.LocalMaskNoMaskOnSourceErrorMessage + " " +
                                                StringResources.InvalidStickerMaskCheckAllLayersMessage);
            }
            else if (maskType == DynamicMaskKind.USERPHOTO) {
                // For user photos the filtered list is discarded and rebuilt from every enabled
                // command. It is expanded without local-mask lowering, tattoo grouping or the
                // writable-mask filter, and an SQMethodMasksGenerate is appended.
                methodsList = imageInfo.MethodsList.Where(x => x.Enabled).TransformMethods();
                //добавляем команды генерации из маски-заглушки, чтобы сгенерировать рандомную маску
                methodsList = methodsList.Append(new SQMethodMasksGenerate { UserImage = imageInfo });
            }

            // The appended control is cropped only for the FIGURE kind and only when some figure
            // insertion in the full command list is cropped; for every other kind IsCropped is set
            // to false on the object returned by GetMaskControlByKind.
            bool cropped = imageInfo.MethodsList.Any(x => x is SQMethodFigureInsertion { IsCropped: true });
            maskControl.IsCropped = cropped && maskType == DynamicMaskKind.FIGURE;
            methodsList = methodsList.Append(maskControl);
        }

        // A second TransformMethods expands the commands appended above before elimination and
        // hoisting run on the final list.
        methodsList = methodsList.TransformMethods().EliminateNoSideEffectsMethods().LoadImageMaskHoisting();
        return methodsList;
    }

    private static IEnumerable<SQMethodBase> MakeStickerMaskSourceMethods(IEnumerable<SQMethodBase> methods, SQMethodMasksControl masksControl) {
        List<SQMethodBase> methodList = methods.ToList();
        // A sticker source needs at least one rasterization or tattoo, which also means the
        // FindIndex below always finds one, since the removals only touch image-mask loads and
        // mask controls.
        if (!methodList.Any(x => x is SQMethodRasterization || x is SQMethodTattoo)) {
            throw new CompilerException(StringResources.InvalidStickerMaskNoRasterizations + " " +
                                        StringResources.InvalidStickerMaskCheckAllLayersMessage);
        }

        List<SQMethodMasksControl> masksControls = methodList.OfType<SQMethodMasksControl>().ToList();

        List<SQMethodLoadImageMask> loadImageMaskMethods = methodList.OfType<SQMethodLoadImageMask>().ToList();
        // Image-mask loads are removed together with every mask control whose SourceMaskName
        // matches a DstMaskName that some load writes.
        List<string> loadMaskDstNames = loadImageMaskMethods.Select(x => x.DstMaskName).ToList();

        // удаляем все команды загрузки масок и команды миксов, использующие эти маски
        loadImageMaskMethods.Concat<SQMethodBase>(
                                 loadMaskDstNames.SelectMany(x => masksControls.Where(m => m.SourceMaskName == x)))
                            .ToList()
                            .ForEach(m => methodList.Remove(m));

        // Scanning from the end, the flag turns true at the first command that is neither a
        // rasterization nor a tattoo, and any rasterization or tattoo found after that throws.
        // Rasterizations and tattoos must therefore form the tail of the list: [X, R1, T] passes,
        // while [R1, X, R2] throws.
        var rasterizationEncountered = false;

        // проверка на то, что никакие новые объекты на этот слой не накладываются
        foreach (var m in methodList.AsEnumerable().Reverse()) {
            if (!(m is SQMethodRasterization or SQMethodTattoo)) {
                rasterizationEncountered = true;
                continue;
            }

            if (rasterizationEncountered && m is SQMethodRasterization or SQMethodTattoo)
                throw new CompilerException(StringResources.InvalidStickerMaskMethods + " " + StringResources.InvalidStickerMaskCheckAllLayersMessage);
        }

        // The mask control goes directly before the first rasterization or tattoo, which is the
        // start of that tail.
        var idx = methodList.FindIndex(x => x is SQMethodRasterization or SQMethodTattoo);
        methodList.Insert(idx, masksControl);

        return methodList.AsEnumerable();
    }

    /// <summary>
    /// Returns true only when the command implements IMaskRelated, reports at least one related
    /// mask, and none of those masks is ReadOnly; commands with no related masks return false.
    /// </summary>
    internal static bool IsMaskCanBeWrote(SQMethodBase method) {
        var relatedMasks = (method as IMaskRelated)?.GetRelatedMasks();
        if (relatedMasks != null && relatedMasks.Any())
            return relatedMasks.All(attr => !attr.ReadOnly);
        return false;
    }
}
