/*
 * Declares a callback that returns a size for a TagCellLayout and tag index, plus three alignment
 * options.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace TestToolMac.CustomUI
{
    public interface ITagCellLayoutDelegate
    {
        CGSize TagCellLayoutTagSize(TagCellLayout layout, nint index);
    }

    public enum LayoutAlignment
    {
        Left,
        Center,
        Right
    }
}
