/*
 * Serves localized strings from the StringResources resource manager to Cocoa key-value lookups,
 * such as bindings. It also copies a list of header names onto the segments of a segmented
 * control.
 */
using System;
using System.Collections.Generic;

using Foundation;

using PhotoTestTool2.Properties;

namespace CoreUI.CocoaUtils
{
    [Register("LocalizationHelper")]
    public class LocalizationHelper : NSObject
    {
        [Export("valueForKey:")]
        public override NSObject ValueForKey(NSString key)
        {
            // Lookup order is the resource string first, then the inherited key-value lookup; only
            // if both give null does it throw, naming the key.
            return (NSString?)StringResources.ResourceManager.GetString(key)
                ?? base.ValueForKey(key)
                ?? throw new InvalidOperationException($"unknown localization key: {key}");
        }

        public static void LocalizeSegmentedControl(AppKit.NSSegmentedControl segmentedControl, IReadOnlyList<string> headerNames)
        {
            int segmentCount = (int)segmentedControl.SegmentCount;
            // The loop runs over the control's segments, so headerNames needs at least
            // SegmentCount entries or indexing throws, and extra names are ignored.
            for (int i = 0; i < segmentCount; i++)
            {
                segmentedControl.SetLabel(headerNames[i], i);
            }
        }
    }
}
