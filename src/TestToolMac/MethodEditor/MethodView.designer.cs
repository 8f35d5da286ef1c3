using AppKit;
using System;
using System.CodeDom.Compiler;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.MethodEditor
{
    [Register ("MethodView")]
    public class MethodView : NSCollectionViewItem
    {
        public MethodView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public MethodView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        public event EventHandler AfterMouseDown;

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);
            AfterMouseDown?.Invoke(this, EventArgs.Empty);
        }

        public override bool Selected
        {
            get => base.Selected;

            set
            {
                base.Selected = value;

                var vb = (NSBox)View;
                
                if (value)
                {
                    vb.BorderColor = NSColor.Black;
                    vb.FillColor = NSColor.SelectedControl;
                }
                else
                {
                    vb.BorderColor = NSColor.ControlBackground;
                    vb.FillColor = NSColor.ControlBackground;
                }
            }
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            var vb = (NSBox)View;

            vb.TitlePosition = NSTitlePosition.NoTitle;
            vb.BoxType = NSBoxType.Custom;
        }

        [Outlet]
        NSBox ViewBox { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (ViewBox != null)
            {
                ViewBox.Dispose();
                ViewBox = null;
            }
        }
    }
}
