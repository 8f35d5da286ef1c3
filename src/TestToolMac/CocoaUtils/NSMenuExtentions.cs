/*
 * Menu helpers that dispose and remove either all items or those matching a predicate. Item
 * overloads act on the item's submenu, and another helper keeps a main-menu item's submenu title
 * in step with its own.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;

namespace TestToolMac.CocoaUtils;

public static class NSMenuExtention
{
    public static void Clear(this NSMenu menu)
    {
        foreach (var item in menu.Items)
        {
            item.Dispose();
        }
        menu.RemoveAllItems();
    }

    public static void Clear(this NSMenuItem menuItem)
    {
        // An item without a submenu is left unchanged.
        if (menuItem.Submenu is null) return;
        Clear(menuItem.Submenu);
    }

    public static void Clear(this NSMenu menu, Func<NSMenuItem, bool> shouldRemoveItem)
    {
        // ToArray snapshots the matches, so removing items does not alter the sequence being
        // enumerated.
        foreach (var item in menu.Items.Where(shouldRemoveItem).ToArray())
        {
            menu.RemoveItem(item);
            item.Dispose();
        }
    }

    public static void Clear(this NSMenuItem menuItem, Func<NSMenuItem, bool> shouldRemoveItem)
    {
        if (menuItem.Submenu is null) return;
        Clear(menuItem.Submenu, shouldRemoveItem);
    }

    public static void SetMainMenuItemTitle(this NSMenuItem menuItem, string name)
    {
        menuItem.Title = name;
        menuItem.UpdateMainMenuItemTitle();
    }

    public static void UpdateMainMenuItemTitle(this NSMenuItem menuItem)
    {
        if (menuItem.Submenu is not null)
            menuItem.Submenu.Title = menuItem.Title;
    }
}
