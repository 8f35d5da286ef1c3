/*
 * Reports mask validation errors on the Mac. Plain errors go to the app's user-interaction
 * provider, while dependency errors open a modal alert whose first button ends the modal session
 * and then opens a graph window for the offending layer and any layers in the cycle.
 */
using AppKit;
using Foundation;
using PhotoTestTool2.DynamicMaskEditor;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using System;
using System.Collections.Generic;
using SystemDialogs;
using TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor
{
    /// <summary>
    /// Implementation of <see cref="DynamicMaskEditorValidator.IValidationActions"/>
    /// that shows error messages using a MessageBox.
    /// </summary>
    public class ValidationActionsMacImpl : NSObject, DynamicMaskEditorValidator.IValidationActions
    {
        public ValidationActionsMacImpl()
        {
        }

        private void ShowDependenciesGraph(NSObject sender, TemplateLayerInfoBase layer, DynamicMaskGeometry result, List<TemplateLayerInfoBase> cycleFound)
        {
            var graphForm = MaskDependenciesGraphController.CreatePositionDependencyGraphVisualizationForm(layer.Parent, layer, result, cycleFound);
            // The window is shown only if the controller reports that a graph was built; otherwise
            // the click has no visible effect.
            if (graphForm.GraphCreated)
            {
                graphForm.ShowWindow(sender);
            }
        }

        public void ShowMasksDependencyGraph(DynamicMaskGeometry result, TemplateLayerInfoBase layer, string message, List<TemplateLayerInfoBase> cycleFound)
        {
            using (var alert = new NSAlert())
            {
                alert.MessageText = StringResources.MBTitleError;
                alert.InformativeText = message;
                alert.AddButton(StringResources.ShowDependencyGraph);
                alert.Buttons[0].Tag = 1;
                // The modal session ends with code 1 before the graph opens, so RunModal returns
                // and the graph window is not blocked behind the alert.
                alert.Buttons[0].Activated += (s, e) => { NSApplication.SharedApplication.StopModalWithCode(1); ShowDependenciesGraph((NSObject)s, layer, result, cycleFound); };
                alert.AddButton(StringResources.ButtonCancel);
                alert.Buttons[1].Tag = 3;
                // The returned code is discarded, so Cancel just closes the alert and the graph
                // opens only from the button handler.
                alert.RunModal();
            }
        }

        public void ShowErrorMessage(string message)
        {
            // The message is shown as an error with an empty caption and a single OK button, and
            // the response is ignored.
            AppDelegate.UserInteractionProvider.Show(message, String.Empty, UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1, null);
        }
    }
}
