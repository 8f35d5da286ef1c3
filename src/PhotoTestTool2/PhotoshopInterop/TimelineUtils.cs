/*
 * Wraps Photoshop action-manager calls on the frame animation timeline of the active document.
 * Public frame indexes start at zero and are turned into one-based references (index + 1). When no
 * index is given, the "Ordn"/"Trgt" reference targets the current frame selection. Copy, paste,
 * tween and delete act on whatever frames are selected, so a selection call such as SelectFrames
 * must come first, as DuplicateAnimationFrames shows. Reading an animation goes through the
 * plug-in's animation command in PlugInUtils, and delays are converted between milliseconds and
 * the values Photoshop stores.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using PhotoTestTool2.TemplateExport;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop
{
    // try to use all frame and timeline operations from these class instead of performing them directly
    // being sure that active document is the right one
    public static class TimelineUtils
    {
        /// <summary>
        /// GetVideoFramesCount returns -1 both for frame animation and on any failure, so only a
        /// positive count means video. Otherwise, succeeding in selecting the first frame means
        /// frame animation, which leaves that frame selected.
        /// </summary>
        public static TimelineType GetTimelineType(Application app)
        {
            if (GetVideoFramesCount(app) > 0)
            {
                return TimelineType.VIDEO_TIMELINE;
            }

            bool firstFrameSelected = TrySelectFirstFrame(app);
            return firstFrameSelected ? TimelineType.FRAME_ANIMATION : TimelineType.NONE;
        }
        
        /// <summary>
        /// Example: index 0 becomes reference index 1, the first frame. Any failure comes out of
        /// ExecuteAction as an exception.
        /// </summary>
        public static void SelectFrameByIndex(Application app, int index)
        {
            var selectCommandDescriptor = PS.CreateActionDescriptor();
            var frameReference = PS.CreateActionReference();
            var animationFrameClassKey = app.StringIDToTypeID("animationFrameClass");
            var nullKey = app.CharIDToTypeID("null");
            var selectKey = app.CharIDToTypeID("slct");
            
            // frame existence is not checked, use this tactics for error handling
            frameReference.PutIndex(animationFrameClassKey, index + 1);
            selectCommandDescriptor.PutReference(nullKey, frameReference);
            app.ExecuteAction(selectKey, selectCommandDescriptor, PsDialogModes.psDisplayNoDialogs);
        }
        
        /// <summary>
        /// Only a COMException from the select action gives false; other exception types still
        /// propagate.
        /// </summary>
        public static bool TrySelectFrameByIndex(Application app, int index)
        {
            try
            {
                SelectFrameByIndex(app, index);
                return true;
            }
            catch (COMException e)
            {
                return false;
            }
        }

        public static void SelectFrame(Application app, FrameInfo frameInfo)
        {
            SelectFrameByIndex(app, frameInfo.index);
        }

        
        /// <summary>
        /// The value read is the double stored under animationFrameDelay, the same key
        /// SetFrameDelay writes with milliseconds divided by 1000.
        /// </summary>
        public static double GetFrameDelayByIndex(Application app, int index)
        {
            return GetFrameDelay(app, index);
        }
        
        public static double GetCurrentFrameDelay(Application app)
        {
            return GetFrameDelay(app);
        }
        
        public static FrameAnimation GetFrameAnimationFromCurrentDocumentState(Application app)
        {
            // The using declaration keeps the copy alive until GetFrameAnimationFromSavedState
            // returns and disposes it afterwards, even if that call throws.
            using var copy = new DocumentTemporaryCopy(app.ActiveDocument);
            return GetFrameAnimationFromSavedState(app);
        }
        
        /// <summary>
        /// Reads the plug-in's frame list under "FrIn". If that key is absent, as in the empty
        /// descriptor returned for missing animation resources, the result has no frames.
        /// </summary>
        public static FrameAnimation GetFrameAnimationFromSavedState(Application app)
        {
            var animationDescriptor = PlugInUtils.GetAnimationDescriptor(app);
            FrameAnimation frameAnimation = new FrameAnimation();
            var framesKey = app.CharIDToTypeID("FrIn");
            var layerIDKey = app.CharIDToTypeID("FrID");
            var frameDelayKey = app.CharIDToTypeID("FrDl");
            var disposeTypeKey = app.CharIDToTypeID("FrDs");
            var frameDurationKey = app.CharIDToTypeID("FrmD");
            var disposeNoneKey = app.CharIDToTypeID("None");
            var disposeDispKey = app.CharIDToTypeID("Disp");
            
            if (animationDescriptor.HasKey(framesKey))
            {
                var framesList = animationDescriptor.GetList(framesKey);
                
                for (int i = 0; i < framesList.Count; i++)
                {
                    // Defaults used when a frame descriptor lacks a key: layer ID -1, delay 0 ms
                    // and AUTO replace type.
                    int layerId = -1;
                    int delay = 0; // ms
                    FrameReplaceType replaceType = FrameReplaceType.AUTO;

                    var frameDescriptor = framesList.GetObjectValue(i);
                    if (frameDescriptor.HasKey(layerIDKey))
                    {
                        layerId = frameDescriptor.GetInteger(layerIDKey);
                    }

                    if (frameDescriptor.HasKey(frameDelayKey))
                    {
                        // Example: a stored value of 50 becomes 500 ms.
                        delay = frameDescriptor.GetInteger(frameDelayKey) * 10; // PS gives delay in 100th fraction of second
                    }

                    // Any dispose value other than "None" or "Disp" leaves the replace type at
                    // AUTO.
                    if (frameDescriptor.HasKey(disposeTypeKey))
                    {
                        var typeValue = frameDescriptor.GetEnumerationValue(disposeTypeKey);
                        if (typeValue == disposeNoneKey)
                        {
                            replaceType = FrameReplaceType.NONE;
                        }
                        else if (typeValue == disposeDispKey)
                        {
                            replaceType = FrameReplaceType.DISP;
                        }
                    }

                    frameAnimation.AddFrame(layerId, delay, replaceType);
                }
            }

            return frameAnimation;
        }

        public static void SetPropagateFirstFrame(Application app, bool enabled)
        {
            // The check only applies when the active layer is an ArtLayer; an active layer set
            // goes straight to the action.
            if (app.ActiveDocument.ActiveLayer is ArtLayer layer && layer.IsBackgroundLayer)
            {
                // Changing state of background layer leads to error on photoshop side
                // Error code is 0x0803006B.
                // LayerModify (Duplicate) Missing background layer
                throw new InvalidOperationException(
                    $"Operation can not be applied to the background layer. Can't change state of background layer.");
            }

            var setKey = app.CharIDToTypeID("setd");
            var backgroundKey = app.CharIDToTypeID("null");
            var layerKey = app.CharIDToTypeID("Lyr ");
            var typeKey = app.CharIDToTypeID("Ordn");
            var targetLayerKey = app.CharIDToTypeID("Trgt");
            var toKey = app.CharIDToTypeID("T   ");
            var firstFrameKey = app.StringIDToTypeID("animationPropagate");
            
            var actLayerDesc = PS.CreateActionDescriptor();
            var firstFrameDesc = PS.CreateActionDescriptor();
            var refLayer = PS.CreateActionReference();
            
            // Targets the current layer and sets a layer object under "T   " that carries only the
            // animationPropagate flag.
            refLayer.PutEnumerated(layerKey, typeKey, targetLayerKey);
            firstFrameDesc.PutBoolean(firstFrameKey, enabled);
            actLayerDesc.PutReference(backgroundKey, refLayer);
            actLayerDesc.PutObject(toKey, layerKey, firstFrameDesc);
            app.ExecuteAction(setKey, actLayerDesc, PsDialogModes.psDisplayNoDialogs);
        }
        
        public static void SetUnifyVisibility(Application app, bool enabled)
        {
            // Same guard and action as SetPropagateFirstFrame; only the flag written differs
            // (animationUnifyVisibility).
            if (app.ActiveDocument.ActiveLayer is ArtLayer layer && layer.IsBackgroundLayer)
            {
                // Changing state of background layer leads to error on photoshop side
                // Error code is 0x0803006B.
                // LayerModify (Duplicate) Missing background layer
                throw new InvalidOperationException(
                    $"Operation can not be applied to the background layer. Can't change state of background layer.");
            }

            var setKey = app.CharIDToTypeID("setd");
            var backgroundKey = app.CharIDToTypeID("null");
            var layerKey = app.CharIDToTypeID("Lyr ");
            var typeKey = app.CharIDToTypeID("Ordn");
            var targetLayerKey = app.CharIDToTypeID("Trgt");
            var toKey = app.CharIDToTypeID("T   ");
            var visibilityKey = app.StringIDToTypeID("animationUnifyVisibility");
            
            var actLayerDesc = PS.CreateActionDescriptor();
            var firstFrameDesc = PS.CreateActionDescriptor();
            var refLayer = PS.CreateActionReference();
            
            refLayer.PutEnumerated(layerKey, typeKey, targetLayerKey);
            firstFrameDesc.PutBoolean(visibilityKey, enabled);
            actLayerDesc.PutReference(backgroundKey, refLayer);
            actLayerDesc.PutObject(toKey, layerKey, firstFrameDesc);
            app.ExecuteAction(setKey, actLayerDesc, PsDialogModes.psDisplayNoDialogs);
        }
        
        public static AnimationProtection GetAnimationProtectionInfo(ArtLayer layer)
        {
            return GetAnimationProtectionInfoById(layer.Application, layer.id);
        }
        
        /// <summary>
        /// Fetches the whole layer descriptor by layer ID. GetObjectValue and GetBoolean throw
        /// through COM if the protection object or any of the four flags is missing.
        /// </summary>
        public static AnimationProtection GetAnimationProtectionInfoById(Application app, int layerId)
        {
            var layerKey = app.CharIDToTypeID("Lyr ");
            var layerReference = PS.CreateActionReference();
            layerReference.PutIdentifier(layerKey, layerId);
            
            var layerDescriptor = app.ExecuteActionGet(layerReference);
            var protectionKey = app.StringIDToTypeID("animationProtection");
            var unifyPositionKey = app.StringIDToTypeID("animationUnifyPosition");
            var unifyEffectsKey = app.StringIDToTypeID("animationUnifyEffects");
            var unifyVisibilityKey = app.StringIDToTypeID("animationUnifyVisibility");
            var propagateKey = app.StringIDToTypeID("animationPropagate");

            // protection group always should exist
            var protectionDescriptor = layerDescriptor.GetObjectValue(protectionKey);
            return new AnimationProtection()
            {
                unifyEffects = protectionDescriptor.GetBoolean(unifyEffectsKey),
                unifyPosition = protectionDescriptor.GetBoolean(unifyPositionKey),
                unifyVisibility = protectionDescriptor.GetBoolean(unifyVisibilityKey),
                propagateFirstFrame = protectionDescriptor.GetBoolean(propagateKey)
            };
        }
        
        /// <summary>
        /// The action takes no descriptor, hence Type.Missing.
        /// </summary>
        public static void CreateFrameAnimation(Application psApp)
        {
            // this operation is identical to "convert to frames" in timeline menu
            var makeFrameAnimationKey = psApp.StringIDToTypeID("makeFrameAnimation");
            psApp.ExecuteAction(makeFrameAnimationKey, Type.Missing, PsDialogModes.psDisplayNoDialogs);
        }

        public static void ExtendFrameSelectionToIndex(Application psApp, int index)
        {
            var extendSelectionDescriptor = PS.CreateActionDescriptor();

            // with contiguous flag every frame between current selected and index frame will be selected event if they were not selected yet
            // without contiguous flag only this index frame will be selected if it was not selected yet
            // if it was selected all frames between current selected and this index frame will be deselected
            // for reference see animationFrameExtendSelection, animationToFrame and  animationFramesContiguous keys in Photoshop.sdef file
            // animationFrameExtendSelection and animationFramesContiguous action names are undocumented

            extendSelectionDescriptor.PutInteger(psApp.StringIDToTypeID("animationToFrame"), index);
            extendSelectionDescriptor.PutBoolean(psApp.StringIDToTypeID("animationFramesContiguous"), true);
            psApp.ExecuteAction(psApp.StringIDToTypeID("animationFrameExtendSelection"), extendSelectionDescriptor, PsDialogModes.psDisplayNoDialogs);
        }
        
        public static void ExtendFrameSelection(Application psApp, FrameInfo frameInfo)
        {
            ExtendFrameSelectionToIndex(psApp, frameInfo.index);
        }
        
        public static void SelectFrames(Application psApp, int count)
        {
            SelectFrames(psApp, 0, count);
        }
        
        /// <summary>
        /// The count is checked before any action runs. Example: startIndex 2 and count 3 select
        /// frame 2 and then extend the selection to index 4, covering frames 2 to 4. A count of 1
        /// selects only the start frame.
        /// </summary>
        public static void SelectFrames(Application psApp, int startIndex, int count)
        {
            if (count < 1)
            {
                throw new ArgumentException("Frames count must be larger than zero ", nameof(count));
            }
            
            SelectFrameByIndex(psApp, startIndex);

            if (count > 1)
            {
                int index = startIndex + count - 1;
                ExtendFrameSelectionToIndex(psApp, index);
            }
        }

        public static void CopyAnimationFrame(Application app)
        {
            // this operation works for frame selection only
            // for each frame copy specific information is stored
            // for clipboard this data is transformed to common "copy" format allowing you to free your buffer
            var copyDescriptor = PS.CreateActionDescriptor();
            var framesReference = PS.CreateActionReference();
            
            var animationFrameClassKey = app.StringIDToTypeID("animationFrameClass");
            var typeKey = app.CharIDToTypeID("Ordn");
            var targetKey = app.CharIDToTypeID("Trgt");
            var nullKey = app.CharIDToTypeID("null");
            var copyKey = app.CharIDToTypeID("copy");

            // The reference targets the selected frames, so the selection must already be set.
            framesReference.PutEnumerated(animationFrameClassKey, typeKey, targetKey);
            copyDescriptor.PutReference(nullKey, framesReference);
            app.ExecuteAction(copyKey, copyDescriptor, PsDialogModes.psDisplayNoDialogs);
        }
        
        public static void PasteAnimationFramesOverSelection(Application psApp)
        {
            PasteAnimationFrames(psApp, AnimationPasteFramesMethod.OVER);
        }

        /// <summary>
        /// The reference names the frame class only, so the selected frames decide where the paste
        /// lands. Both the enum type and the key use animationPasteFramesMethod, with the value
        /// from the method's GetPhotoshopTypeID extension.
        /// </summary>
        public static void PasteAnimationFrames(Application psApp, AnimationPasteFramesMethod pasteMethod, bool linkPastedLayers = false)
        {
            // this operation works with frame selection only
            // if frames were copied with CopyAnimationFrame command, then pasting frames does not cause any new messages in log window
            // in other cases entry to log with (name = "newLayer", id = "LMdp") will be added

            var pasteKey = psApp.StringIDToTypeID("animationPasteFrames");
            var pasteDescriptor = PS.CreateActionDescriptor();
            var pasteTarget = PS.CreateActionReference();
            var animationFrameClassKey = psApp.StringIDToTypeID("animationFrameClass");
            var pasteMethodKey = psApp.StringIDToTypeID("animationPasteFramesMethod");
            var pasteLinkLayersKey = psApp.StringIDToTypeID("animationPasteFramesLink");
            var nullKey = psApp.CharIDToTypeID("null");
            
            pasteTarget.PutClass(animationFrameClassKey);
            pasteDescriptor.PutReference(nullKey, pasteTarget);
            pasteDescriptor.PutEnumerated(pasteMethodKey, pasteMethodKey, pasteMethod.GetPhotoshopTypeID(psApp));
            pasteDescriptor.PutBoolean(pasteLinkLayersKey, linkPastedLayers);
            psApp.ExecuteAction(pasteKey, pasteDescriptor, PsDialogModes.psDisplayNoDialogs);
        }

        // slower but slightly better compatible implementation of frame duplicate
        public static void DuplicateAnimationFrames(Application psApp, int startIndex, int count, AnimationPasteFramesMethod pasteMethod)
        {
            // The order is required: copy reads the selection set here, and paste then acts on
            // that same selection using pasteMethod.
            SelectFrames(psApp, startIndex, count);
            CopyAnimationFrame(psApp);
            PasteAnimationFrames(psApp, pasteMethod);
        }

        /// <summary>
        /// A null index targets the selected frames; otherwise the zero-based index becomes a
        /// one-based reference. The dispose type comes from the enum's GetPhotoshopTypeID
        /// extension.
        /// </summary>
        public static void SetFrameReplaceType(Application app, FrameReplaceType type, int? index = null)

        {
            var animationFrameClassKey = app.StringIDToTypeID("animationFrameClass");
            var frameReplaceClassKey = app.StringIDToTypeID("animationFrameReplace");
            var frameReplaceTypeKey = app.StringIDToTypeID("animationFrameReplaceType");
            var photoshopDisposeType = type.GetPhotoshopTypeID(app);
            var setKey = app.CharIDToTypeID("setd");
            var backgroundKey = app.CharIDToTypeID("null");
            var typeKey = app.CharIDToTypeID("Ordn");
            var targetKey = app.CharIDToTypeID("Trgt");
            var toKey = app.CharIDToTypeID("T   ");
            
            var descriptor = PS.CreateActionDescriptor();
            var replaceDescriptor = PS.CreateActionDescriptor();
            var frameReference = PS.CreateActionReference();

            if (index != null)
            {
                frameReference.PutIndex(animationFrameClassKey, index.Value + 1);
            }
            else
            {
                frameReference.PutEnumerated(animationFrameClassKey, typeKey, targetKey);
            }
            
            descriptor.PutReference(backgroundKey, frameReference);
            replaceDescriptor.PutEnumerated(frameReplaceClassKey, frameReplaceTypeKey, photoshopDisposeType);
            descriptor.PutObject(toKey, animationFrameClassKey, replaceDescriptor);

            app.ExecuteAction(setKey, descriptor, PsDialogModes.psDisplayNoDialogs);
        }
        
        // delay in ms
        public static void SetFrameDelay(Application app, int delay, int? index = null)
        {
            var animationFrameClassKey = app.StringIDToTypeID("animationFrameClass");
            var animationFrameDelayKey = app.StringIDToTypeID("animationFrameDelay");
            var setKey = app.CharIDToTypeID("setd");
            var backgroundKey = app.CharIDToTypeID("null");
            var typeKey = app.CharIDToTypeID("Ordn");
            var targetKey = app.CharIDToTypeID("Trgt");
            var toKey = app.CharIDToTypeID("T   ");
            
            var descriptor = PS.CreateActionDescriptor();
            var delayDescriptor = PS.CreateActionDescriptor();
            var frameReference = PS.CreateActionReference();

            if (index != null)
            {
                frameReference.PutIndex(animationFrameClassKey, index.Value + 1);
            }
            else
            {
                frameReference.PutEnumerated(animationFrameClassKey, typeKey, targetKey);
            }
            
            descriptor.PutReference(backgroundKey, frameReference);
            delayDescriptor.PutDouble(animationFrameDelayKey, delay / 1000.0);
            descriptor.PutObject(toKey, animationFrameClassKey, delayDescriptor);

            app.ExecuteAction(setKey, descriptor, PsDialogModes.psDisplayNoDialogs);
        }
        
        public static void DeleteFrameAnimation(Application app)
        {
            // convertAnimation action name is undocumented
            var convertAnimationKey = app.StringIDToTypeID("convertAnimation");
            var deleteTimelineKey = app.StringIDToTypeID("deleteTimeline");
            // The animation is converted first and the timeline deleted second, each with no
            // descriptor.
            app.ExecuteAction(convertAnimationKey, Type.Missing, PsDialogModes.psDisplayNoDialogs);
            app.ExecuteAction(deleteTimelineKey, Type.Missing, PsDialogModes.psDisplayNoDialogs);
        }
        
        public static void TweenSelectedFrames(Application app, TweenParams tweenParams)
        {
            // Invalid parameters throw before Photoshop is called, with the message from IsValid.
            if (!tweenParams.IsValid(out var validationErrorMessage))
            {
                throw new ArgumentException(validationErrorMessage, nameof(tweenParams));
            }
            
            var nullKey = app.CharIDToTypeID("null");
            var typeKey = app.CharIDToTypeID("Ordn");
            var targetKey = app.CharIDToTypeID("Trgt");
            var tweenKey = app.StringIDToTypeID("animationTween");
            var framesKey = app.StringIDToTypeID("animationFrameClass");
            
            // The selected-frame reference is added under "null" in the descriptor built by
            // TweenParams, so the tween acts on the current frame selection.
            var parametersDescriptor = tweenParams.ToDescriptor(app);
            var selectedFrames = PS.CreateActionReference();
            selectedFrames.PutEnumerated(framesKey, typeKey, targetKey);
            parametersDescriptor.PutReference(nullKey, selectedFrames);
            app.ExecuteAction(tweenKey, parametersDescriptor, PsDialogModes.psDisplayNoDialogs);
        }
        
        public static void DeleteSelectedFrame(Application app)
        {
            // Deletes whatever frames are currently selected through the "Dlt " action.
            var deleteCommandDescriptor = PS.CreateActionDescriptor();
            var frameReference = PS.CreateActionReference();
            var animationFrameClassKey = app.StringIDToTypeID("animationFrameClass");
            var nullKey = app.CharIDToTypeID("null");
            var typeKey = app.CharIDToTypeID("Ordn");
            var targetKey = app.CharIDToTypeID("Trgt");
            var deleteKey = app.CharIDToTypeID("Dlt ");
            
            frameReference.PutEnumerated(animationFrameClassKey, typeKey, targetKey);
            deleteCommandDescriptor.PutReference(nullKey, frameReference);
            app.ExecuteAction(deleteKey, deleteCommandDescriptor, PsDialogModes.psDisplayNoDialogs);
        }
        
        /// <summary>
        /// Any exception is turned into -1, so callers cannot tell a failure from a frame
        /// animation; GetTimelineType treats both as "not video".
        /// </summary>
        private static int GetVideoFramesCount(Application app)
        {
            // in case of "null" animation this operation returns an error
            // for frame animation (not video) this operation returns "-1"
            try
            {
                var actionReference = PS.CreateActionReference();
                var props = app.CharIDToTypeID("Prpr");
                var frameCountProp = app.StringIDToTypeID("frameCount");
                var timeline = app.StringIDToTypeID("timeline");
                actionReference.PutProperty(props, frameCountProp);
                actionReference.PutClass(timeline);

                var actionDescriptor = PS.CreateActionDescriptor();
                var referenceKey = app.CharIDToTypeID("null");
                var getActionKey = app.CharIDToTypeID("getd");
                actionDescriptor.PutReference(referenceKey, actionReference);

                return app.ExecuteAction(getActionKey, actionDescriptor, PsDialogModes.psDisplayNoDialogs)
                    .GetInteger(frameCountProp);
            }
            catch (Exception e)
            {
                return -1;
            }
        }
        
        /// <summary>
        /// Unlike TrySelectFrameByIndex, any exception type gives false. On success the first frame
        /// is left selected.
        /// </summary>
        private static bool TrySelectFirstFrame(Application app)
        {
            // animation has no frames or "null" animation
            try
            {
                SelectFrameByIndex(app, 0);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a property reference to animationFrameDelay on either the indexed frame (index +
        /// 1) or the targeted frame, runs "getd" and reads the double from the result.
        /// </summary>
        private static double GetFrameDelay(Application app, int? index = null)
        {
            var delayKey = app.StringIDToTypeID("animationFrameDelay");
            var framesKey = app.StringIDToTypeID("animationFrameClass");
            
            var delayReference = PS.CreateActionReference();
            delayReference.PutProperty(app.CharIDToTypeID("Prpr"), delayKey);
            if (index != null)
            {
                delayReference.PutIndex(framesKey, index.Value + 1);
            }
            else
            {
                delayReference.PutEnumerated(framesKey, app.CharIDToTypeID("Ordn"), app.CharIDToTypeID("Trgt"));
            }

            var descriptor = PS.CreateActionDescriptor();
            descriptor.PutReference(app.CharIDToTypeID("null"), delayReference);

            // PS.GetProperty() does not work here
            return app.ExecuteAction(app.CharIDToTypeID("getd"), descriptor, PsDialogModes.psDisplayNoDialogs)
                .GetDouble(delayKey);
        }
    }
}
