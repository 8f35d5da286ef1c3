/*
 * Base controller for modal editor windows. Init stores the value, context and service provider
 * before the window is shown. A subclass then updates Value and calls Close with the user's
 * response, which records DialogResult and closes the window. DialogResult starts as Cancel, so a
 * window closed any other way reads as cancelled to the caller.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using AppKit;
using Foundation;
using ObjCRuntime;
using SystemDialogs;

namespace TestToolMac.CustomUI.ModalTypeEditor {
    public class NSModalEditorWindowController : CoreUI.GoogleAnalytics.NSGaTrackedWindowController {
        public UserResponse DialogResult { get; protected set; } = UserResponse.Cancel;
        public object Value { get; protected set; }
        public ITypeDescriptorContext Context { get; private set; }
        protected IServiceProvider ServiceProvider { get; private set; }

        public NSModalEditorWindowController ()
        {
        }

        public NSModalEditorWindowController (NSCoder coder) : base (coder)
        {
        }

        public NSModalEditorWindowController (NSWindow window) : base (window)
        {
        }

        public NSModalEditorWindowController (string windowNibName) : base (windowNibName)
        {
        }

        public NSModalEditorWindowController (string windowNibName, NSObject owner) : base (windowNibName, owner)
        {
        }

        protected NSModalEditorWindowController (NSObjectFlag t) : base (t)
        {
        }

        protected internal NSModalEditorWindowController (NativeHandle handle) : base (handle)
        {
        }

        /// <summary>
        /// An override that skips this base call leaves Value, Context and ServiceProvider unset.
        /// The attribute tells nullable analysis that ServiceProvider is assigned once Init
        /// returns.
        /// </summary>
        [MemberNotNull (nameof (ServiceProvider))]
        public virtual void Init (object value, ITypeDescriptorContext context, IServiceProvider provider)
        {
            ServiceProvider = provider;
            Value = value;
            Context = context;
        }

        protected virtual void Close (UserResponse result)
        {
            // The result is stored before the window closes, so the caller sees it as soon as the
            // modal run ends.
            DialogResult = result;
            Window.PerformClose (this);
        }
    }
}
