/*
 * Describes one menu entry: its label, tag, checked state, click handler and nested submenu items.
 */
using System;

namespace PhotoTestTool2.CustomUI.MenuDescriptor
{
    public class MenuItemDescriptor
    {
        /// <summary>
        /// A single shared instance: disabled with an empty name, so it is the same object wherever
        /// it is added to a menu.
        /// </summary>
        public static readonly MenuItemDescriptor Separator = new MenuItemDescriptor() { Enabled = false, Name = string.Empty };

        public bool Enabled { get; set; } = true;
        public string Name { get; set; }
        public object Tag { get; set; }
        public MenuDescriptor SubMenus { get; } = new MenuDescriptor();
        /// <summary>
        /// Null means the entry is not checkable; true or false gives its checked state.
        /// </summary>
        public bool? Checked { get; set; }
        public Action<MenuItemDescriptor>? Handler { get; set; }

        public MenuItemDescriptor()
        {
        }

        public MenuItemDescriptor(string name) : this()
        {
            Name = name;
        }
    }
}
