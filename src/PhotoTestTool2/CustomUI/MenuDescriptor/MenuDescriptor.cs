/*
 * A menu as an ordered list of item descriptors, plus a flag for the whole menu.
 */
using System.Collections.Generic;

namespace PhotoTestTool2.CustomUI.MenuDescriptor
{
    public class MenuDescriptor : List<MenuItemDescriptor>
    {
        public bool Enabled { get; set; } = true;
    }
}
