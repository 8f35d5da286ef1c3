/*
 * Lets a method list its related masks, and defines RelatedMaskUsage as bit flags: Mask is 1,
 * Points is 2 and All is their union, 3.
 */
using ControlLibrary;
using PhotoTestTool2.CustomUI.CollectionEditor;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using SpriteLib;
using System;
using System.Collections.Generic;

namespace PhotoTestTool2.Methods.Reflection {
    internal interface IMaskRelated {
        IEnumerable<RelatedMaskInfo> GetRelatedMasks();
    }

    /// <summary>
    /// Test a flag with a bitwise AND; HasFlag(None) is always true, because None is 0.
    /// </summary>
    [Flags]
    public enum RelatedMaskUsage {
        None = 0,
        Mask = 0b001,
        Points = 0b010,
        All = Mask | Points
    }
}
