/*
 * Supplies the shared behaviour the collection editor relies on for one user image's list of image
 * methods: which method types can be added, naming, the rules for deleting, copying and disabling,
 * documentation ids, opacity wrapping, validation and clipboard transfer. Each descriptor is bound
 * to the user image given to its constructor. Init stores the message box provider, and the
 * parameterless CopyFromClipboard needs it. Methods created silently or pasted from the clipboard
 * both pass through PrepareCreatedMethod, which checks compatibility, links type-specific
 * references to layers of the image's parent template, and assigns UserImage last. Wrap and Unwrap
 * convert between blendable methods and their blended-filter wrappers whenever an opacity is set.
 */
using PhotoTestTool2.CustomUI.CollectionEditor;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Methods.Insta;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// Реализует интерфейс IItemDescriptor с функциями по умолчанию, общими для всех методов.
    /// </summary>
    public abstract class MethodDescriptorBase : IItemDescriptor<SQMethodBase>
    {
        /// <summary>
        /// Types offered for adding new items, each wrapped in SQMethodsTypeDelegator.
        /// CreateNewItemTypes returns this same static array instance to every descriptor, so
        /// changing its contents would affect all descriptors.
        /// </summary>
        private static readonly Type[] types = new Type[] {
            new SQMethodsTypeDelegator(typeof(SQMethodRasterization)),
            new SQMethodsTypeDelegator(typeof(SQMethodAdjustments)),
            new SQMethodsTypeDelegator(typeof(SQMethodBlur)),
            new SQMethodsTypeDelegator(typeof(SQMethodBlurAdvanced)),
            new SQMethodsTypeDelegator(typeof(SQMethodDesaturation)),
            new SQMethodsTypeDelegator(typeof(SQMethodSepia)),
            new SQMethodsTypeDelegator(typeof(SQMethodPixelation)),
            new SQMethodsTypeDelegator(typeof(SQMethodChannelShift)),
            new SQMethodsTypeDelegator(typeof(SQMethodEdgeDetection)),
            new SQMethodsTypeDelegator(typeof(SQMethodEdgeDetectionGpu)),
            new SQMethodsTypeDelegator(typeof(SQMethodSaturation)),
            new SQMethodsTypeDelegator(typeof(SQMethodHue)),
            new SQMethodsTypeDelegator(typeof(SQMethodLuminosity)),
            new SQMethodsTypeDelegator(typeof(SQMethodVintage)),
            new SQMethodsTypeDelegator(typeof(SQMethodColorTemperature)),
            new SQMethodsTypeDelegator(typeof(SQMethodShadowHighlight)),
            new SQMethodsTypeDelegator(typeof(SQMethodSplitToning)),
            new SQMethodsTypeDelegator(typeof(SQMethodColorDominance)),
            new SQMethodsTypeDelegator(typeof(SQMethodOilPaint)),
            new SQMethodsTypeDelegator(typeof(SQMethodOilPaintNew)),
            new SQMethodsTypeDelegator(typeof(SQMethodHDR)),
            new SQMethodsTypeDelegator(typeof(SQMethodDaveHill)),
            new SQMethodsTypeDelegator(typeof(SQMethodChalkCharcoal)),
            new SQMethodsTypeDelegator(typeof(SQMethodInfrared)),
            new SQMethodsTypeDelegator(typeof(SQMethodHSLAdjust)),
            new SQMethodsTypeDelegator(typeof(SQMethodSketch)),
            new SQMethodsTypeDelegator(typeof(SQMethodGradientMap)),
            new SQMethodsTypeDelegator(typeof(SQMethodPortraitFilters)),
            new SQMethodsTypeDelegator(typeof(SQMethodPencilPaint)),
            new SQMethodsTypeDelegator(typeof(SQMethodVanGog)),
            new SQMethodsTypeDelegator(typeof(SQMethodMosaic)),
            new SQMethodsTypeDelegator(typeof(SQMethodSimplePaint)),
            new SQMethodsTypeDelegator(typeof(SQMethodSimplePaint2)),
            new SQMethodsTypeDelegator(typeof(SQMethodSimplePaint3)),
            new SQMethodsTypeDelegator(typeof(SQMethodSunnyColors)),
            new SQMethodsTypeDelegator(typeof(SQMethodLightArtist)),
            new SQMethodsTypeDelegator(typeof(SQMethodWarm)),
            new SQMethodsTypeDelegator(typeof(SQMethodPointilism)),
            new SQMethodsTypeDelegator(typeof(SQMethodPointilism2)),
            new SQMethodsTypeDelegator(typeof(SQMethodNeuroStylization)),
            new SQMethodsTypeDelegator(typeof(SQMethodFaceWarp)),
            new SQMethodsTypeDelegator(typeof(SQMethodInpaint)),
            new SQMethodsTypeDelegator(typeof(SQMethodEmotions)),
            new SQMethodsTypeDelegator(typeof(SQMethodAutoSaturation)),
            new SQMethodsTypeDelegator(typeof(SQMethodColorCorrection)),
            new SQMethodsTypeDelegator(typeof(SQMethodColorIsolation)),
            new SQMethodsTypeDelegator(typeof(SQMethodRedOnGrey)),
            new SQMethodsTypeDelegator(typeof(SQMethodDeblurring)),
            new SQMethodsTypeDelegator(typeof(SQMethodEyesHealing)),
            new SQMethodsTypeDelegator(typeof(SQMethodAutoEnhancement)),
            new SQMethodsTypeDelegator(typeof(SQMethodCleanShadowsOnMasks)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaAmaro)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaClarendon)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaCube)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaGingham)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaGinza)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaHelena)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaHudson)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaKelvin)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaLofi)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaMaven)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaMoon)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaNashville)),
            new SQMethodsTypeDelegator(typeof(SQMethodInstaValencia)),
            new SQMethodsTypeDelegator(typeof(SQMethodScribble)),
            new SQMethodsTypeDelegator(typeof(SQMethodDots)),
            new SQMethodsTypeDelegator(typeof(SQMethodTriangulate)),
            new SQMethodsTypeDelegator(typeof(SQMethodNeuroColorTransfer)),
            new SQMethodsTypeDelegator(typeof(SQMethodColorsGenerate)),
            new SQMethodsTypeDelegator(typeof(SQMethodInvert)),
            new SQMethodsTypeDelegator(typeof(SQMethodHighPass)),
            new SQMethodsTypeDelegator(typeof(SQMethodLightOnPlastic)),
        };

        /// <summary>
        /// Static, so one clipboard worker serves every descriptor instance. Copy, paste and the
        /// clipboard presence check all go through it.
        /// </summary>
        protected static IClipboardWorker clipboardWorker;

        /// <summary>
        /// The image whose methods are being edited. Its Parent supplies the sprites and layers
        /// that PrepareCreatedMethod links to, and its Name is reported as the item source.
        /// </summary>
        protected PhotoTestTool2.TemplateExport.TemplateUserImageInfo userImage;
        /// <summary>
        /// Stays null until Init runs. The parameterless CopyFromClipboard uses it to report errors
        /// and warnings.
        /// </summary>
        protected SystemDialogs.IMessageBoxProvider messageBoxProvider;

        public abstract SQMethodBase Create();

        protected MethodDescriptorBase(PhotoTestTool2.TemplateExport.TemplateUserImageInfo userImage)
        {
            this.userImage = userImage;
        }

        /// <summary>
        /// Only warns when the image is disabled. Editing is not blocked, and the provider is
        /// stored either way.
        /// </summary>
        public void Init(SystemDialogs.IMessageBoxProvider msgBoxProvider)
        {
            messageBoxProvider = msgBoxProvider;

            if (!userImage.Enabled)
                msgBoxProvider.Show(
                    StringResources.MethodCollectionEditorMBEditInactive,
                    StringResources.MBTitleWarning,
                    SystemDialogs.UserResponseOption.Ok,
                    SystemDialogs.MessageType.Warning,
                    SystemDialogs.MessageDefaultButton.ButtonA);
        }

        public string GetName(SQMethodBase item)
        {
            return item.FriendlyName;
        }
        /// <summary>
        /// Face insertion, figure insertion and local mask methods are protected here. CanCopy and
        /// CanDisable test the same three types.
        /// </summary>
        public bool CanDelete(SQMethodBase item)
        {
            return !(item is SQMethodFaceInsertion || item is SQMethodFigureInsertion || item is SQMethodLocalMask);
        }
        /// <summary>
        /// Создаёт новый экземпляр метода заданного типа и фильтрует неподходящие типы. Дополнительных вопросов о типах задать не может
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public SQMethodBase CreateSilent(Type type)
        {
            // Activator.CreateInstance needs a public parameterless constructor on the type. The
            // success flag from preparation is ignored, so types without a special case are
            // returned prepared as well.
            SQMethodBase method = Activator.CreateInstance(type) as SQMethodBase;
            PrepareCreatedMethod(ref method);
            return method;
        }
        /// <summary>
        /// Подготавливает уже существующий метод к последующим действиям, добавляя все необходимые зависимости
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        protected bool PrepareCreatedMethod(ref SQMethodBase method)
        {
            // The returned value is not kept, so this check influences preparation only through
            // any exception it raises. Such an exception is thrown before UserImage is assigned.
            MethodCompatibilityValidator.CanAddMethod(method, userImage);
            // Stays true only for the six types handled below. CopyFromClipboard reads the flag to
            // decide whether the user should be warned about the references reset or rebound here.
            bool success = true;
            switch (method)
            {
                // Both bitmap references are cleared, so the method starts with no reflection or
                // landscape image.
                case SQMethodLightArtist _:
                    ((SQMethodLightArtist)method).ReflectBitmapInfo = null;
                    ((SQMethodLightArtist)method).LandscapeBitmapInfo = null;
                    break;
                // Binds to the first sprite of the parent template. First() throws when the
                // template has no sprites, and a paste records that as an error for this method.
                case SQMethodRasterization _:
                    ((SQMethodRasterization)method).Sprite = userImage.Parent.Sprites.First();
                    break;
                // Uses the first image layer of the template as the style image. An empty layer
                // list makes First() throw.
                case SQMethodNeuroColorTransfer _:
                    ((SQMethodNeuroColorTransfer)method).StyleImageInfo = userImage.Parent.ImageLayers.First();
                    break;
                // The mask is bound to the first image layer, the same layer the colour-transfer
                // case picks.
                case SQMethodLocalMask _:
                    ((SQMethodLocalMask)method).MaskImageInfo = userImage.Parent.ImageLayers.First();
                    break;
                // Binds to the first face-warp mesh layer. First() throws when the template has
                // none.
                case SQMethodFaceWarp _:
                    ((SQMethodFaceWarp)method).MeshInfo = userImage.Parent.FaceWarpMeshLayers.First();
                    break;
                // Resets special positioning: the source image is cleared and the flag turned off.
                case SQMethodFaceInsertion _:
                    ((SQMethodFaceInsertion)method).SpecialPositionSourceUserImageInfo = null;
                    ((SQMethodFaceInsertion)method).SpecialPosition = false;
                    break;
                // Any other method type needs no relinking and reports false.
                default:
                    success = false;
                    break;
            }

            // Устанавливаем UserImage (ставим в *последнюю* очередь, так как установка его и установка значений по умолчанию содержат вызов выброса ошибочной ситуации)
            method?.UserImage = userImage;

            return success;
        }
        /// <summary>
        /// Возвращает идентификатор документации, соответствующий методу
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string DocumentationId(SQMethodBase item)
        {
            // Resolves the runtime type, so a subclass is looked up by its own attribute and not
            // by the declared parameter type.
            var itemType = item.GetType();
            return DocumentationId(itemType);
        }
        /// <summary>
        /// Возвращает идентификатор документации, соответствующий типу метода
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string DocumentationId(Type itemType)
        {
            // The inherit argument is false, so only a Method attribute declared directly on the
            // type counts. A type without one yields null.
            var methodAttribute = itemType.GetCustomAttribute<PhotoTestTool2.Methods.Reflection.MethodAttribute>(false);
            return methodAttribute?.Name;
        }
        public bool CanCopy(SQMethodBase item)
        {
            return !(item is SQMethodFaceInsertion || item is SQMethodFigureInsertion || item is SQMethodLocalMask);
        }
        public bool GetEnabled(SQMethodBase item)
        {
            return item.Enabled;
        }
        public virtual void SetEnabled(SQMethodBase item, bool state)
        {
            item.Enabled = state;
        }
        public bool CanDisable(SQMethodBase item)
        {
            return !(item is SQMethodFaceInsertion || item is SQMethodFigureInsertion || item is SQMethodLocalMask);
        }
        /// <summary>
        /// Returns the shared static list, not a copy.
        /// </summary>
        public Type[] CreateNewItemTypes()
        {
            return types;
        }
        /// <summary>
        /// Возвращает true, если объект требует оборачивания
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsWrapRequired(SQMethodBlendable item)
        {
            // A blendable method needs a wrapper exactly when it has an opacity value.
            return (item.Opacity != null);
        }
        /// <summary>
        /// Выполняет оборачивание объектов в нужные обёртки
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public IEnumerable<SQMethodBase> Wrap(IEnumerable<SQMethodBase> items)
        {
            // A lazy iterator: nothing is wrapped until the result is enumerated. Non-blendable
            // items and blendables without opacity pass through unchanged.
            foreach (var item in items)
            {
                if (item is SQMethodBlendable && IsWrapRequired(item as SQMethodBlendable))
                {
                    // An existing BlendedFilter is reused, so wrapping the same item again yields
                    // the same wrapper rather than a second one.
                    yield return ((item as SQMethodBlendable).BlendedFilter ?? new SQMethodBlendedFilter(item as SQMethodBlendable));
                }
                else
                    yield return item;
            }
        }
        /// <summary>
        /// Извлекает все объекты из перечисления из их обёрток
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public IEnumerable<SQMethodBase> Unwrap(IEnumerable<SQMethodBase> items)
        {
            // Flattens one level only: each BlendedFilter is replaced by its Methods in order, and
            // any wrapper nested inside those methods is left as it is.
            foreach (var item in items)
            {
                if (item is SQMethodBlendedFilter)
                {
                    foreach (var child in (item as SQMethodBlendedFilter).Methods)
                    {
                        yield return child;
                    }
                }
                else
                    yield return item;
            }
        }
        public string WrapActionName()
        {
            return StringResources.CollectionEditor_AddOpacity;
        }

        public string GetItemSourceName()
        {
            return userImage.Name;
        }
        public bool Validate(IEnumerable<SQMethodBase> items)
        {
            return MethodCompatibilityValidator.ValidateMethodCompatibility(items, userImage, true);
        }
        public virtual void CopyToClipboard(SQMethodBase[] items)
        {
            clipboardWorker.CopyToClipboard(items);
        }
        /// <summary>
        /// Pasted methods are bound to this image, and ToArray materialises them so each array slot
        /// can be passed by ref to preparation. Each method is prepared inside its own try block,
        /// so one failure does not stop the rest. A method that throws is left out of the result
        /// and listed in errors.
        /// </summary>
        public IEnumerable<SQMethodBase> CopyFromClipboard(out List<string> errors, out List<string> warnings)
        {
            var methods = clipboardWorker.PasteFromClipboard(userImage).ToArray();
            errors = new List<string>();
            warnings = new List<string>();
            var addedMethods = new List<SQMethodBase>();
            for (int i = 0, l = methods.Length; i < l; i++)
            {
                try
                {
                    var addToList = PrepareCreatedMethod(ref methods[i]);
                    // Reached only when preparation did not throw. Despite its name, addToList
                    // controls only whether a warning is chosen below, not whether the method is
                    // added.
                    addedMethods.Add(methods[i]);
                    if (addToList)
                    {
                        string warning = null;
                        // Picks the warning that matches the reset or rebound reference. Colour
                        // transfer and local mask share one formatted text that includes the
                        // method's name. Figure insertion has no case here, so it gets no warning.
                        switch (methods[i])
                        {
                            case SQMethodLightArtist _:
                                warning = StringResources.LightArtistInsertionWarning;
                                break;
                            case SQMethodRasterization _:
                                warning = StringResources.RasterizationInsertionWarning;
                                break;
                            case SQMethodNeuroColorTransfer _:
                            case SQMethodLocalMask _:
                                warning = string.Format(StringResources.ColorTransferInsertionWarningFmt, methods[i].FriendlyName);
                                break;
                            case SQMethodFaceWarp _:
                                warning = StringResources.FaceWarpInsertionWarning;
                                break;
                            case SQMethodFaceInsertion _:
                                warning = StringResources.FaceInsertionInsertionWarning;
                                break;
                        }
                        // Every case above assigns a resource string, so this check skips only a
                        // warning that is null or empty.
                        if (!string.IsNullOrEmpty(warning))
                            warnings.Add(warning);
                    }
                }
                catch (Exception ex)
                {
                    // Each error is formatted as "FriendlyName: message". For example, a
                    // rasterization pasted into a template without sprites reports the exception
                    // message from First().
                    errors.Add((methods[i].FriendlyName + ": " + ex.Message));
                }
            }
            return addedMethods;
        }
        /// <summary>
        /// Shows the errors and the warnings in separate message boxes, errors first, using the
        /// provider stored by Init.
        /// </summary>
        public virtual SQMethodBase[] CopyFromClipboard()
        {
            var methods = CopyFromClipboard(out var errors, out var warnings);
            if (errors.Count > 0)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // The header and a colon share one line, and each error follows on its own line.
                builder.Append(StringResources.OneOrMoreErrorsOccured);
                builder.AppendLine(":");
                errors.ForEach(x => { builder.AppendLine(x); });
                messageBoxProvider.Show(
                    builder.ToString(),
                    StringResources.MBTitleError,
                    SystemDialogs.UserResponseOption.Ok,
                    SystemDialogs.MessageType.Error,
                    SystemDialogs.MessageDefaultButton.ButtonA);
            }
            if (warnings.Any())
            {
                // Distinct collapses repeated texts: pasting two rasterizations produces a single
                // rasterization warning. Different warnings are separated by a blank line.
                var warning = string.Join("\n\n", warnings.Distinct());
                messageBoxProvider.Show(
                    warning,
                    StringResources.MBTitleWarning,
                    SystemDialogs.UserResponseOption.Ok,
                    SystemDialogs.MessageType.Warning,
                    SystemDialogs.MessageDefaultButton.ButtonA);
            }
            // The methods that prepared successfully are returned even when errors were shown.
            return methods.ToArray();
        }
        /// <summary>
        /// An ExternalException raised by the clipboard worker is reported as an empty clipboard,
        /// so callers get false instead of an exception.
        /// </summary>
        public virtual bool ClipboardHasItems()
        {
            try
            {
                return clipboardWorker.IsPresentedInClipboard();
            }
            catch (ExternalException)
            {
                return false;
            }
        }
    }
}
