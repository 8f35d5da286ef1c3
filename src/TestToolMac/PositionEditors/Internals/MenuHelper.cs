/*
 * Builds native menus from menu descriptor trees and dispatches their clicks.
 * UpdateMenuFromDescriptor clears the top item's submenu, then walks the descriptor tree with a
 * stack holding one entry per open level, adding a native item for each descriptor. Enabled leaves
 * carry their descriptor as RepresentedObject and the given selector with a nil target, so the
 * action travels the responder chain to code that calls MenuItemAction. Disposing the returned
 * object removes the built items again.
 */
using AppKit;
using PhotoTestTool2.CustomUI.MenuDescriptor;
using PhotoTestTool2.Properties;
using TestToolMac.CocoaUtils;
using System;
using System.Collections.Generic;
using Foundation;
using ObjCRuntime;
using System.Linq;
using MacPropertyGrid;

namespace TestToolMac.PositionEditors.Internals
{
	public static class MenuHelper
	{
		/// <summary>
		/// One open level of the walk: the collection being added, the native item whose submenu
		/// receives it, and pos, the index of the next child to add.
		/// </summary>
		private class TreeWalkState
		{
			public readonly MenuItemDescriptor descriptor;
			public readonly NSMenuItem menuLevelRoot;
			public readonly MenuDescriptor currentCollection;
			public int pos;

			public TreeWalkState(
				MenuItemDescriptor descriptor,
				NSMenuItem menuLevelRoot,
				MenuDescriptor currentCollection,
				int pos)
			{
				this.descriptor = descriptor;
				this.menuLevelRoot = menuLevelRoot;
				this.currentCollection = currentCollection;
				this.pos = pos;
			}
		}

		/// <summary>
		/// Runs the handler of the clicked item, passing it the descriptor, and ignores items
		/// without a wrapped descriptor. For checkable items the native check mark is flipped after
		/// the handler, without reading the descriptor's Checked value.
		/// </summary>
		public static void MenuItemAction(this NSMenuItem sender)
		{
			var wrapper = sender.RepresentedObject as ObjectWrapper<MenuItemDescriptor>;
			if (wrapper is not null)
			{
				var item = wrapper.WrappedObject;
				item.Handler(item);
				if (item.Checked.HasValue)
				{
					sender.State = sender.State == NSCellStateValue.Off
						? NSCellStateValue.On
						: NSCellStateValue.Off;
				}
			}
		}

		/// <summary>
		/// Disposing clears the built items and the top item's references; the flag makes any later
		/// Dispose call do nothing.
		/// </summary>
		sealed class MenuCleanup : IDisposable
		{
			NSMenuItem tw;

			public MenuCleanup(NSMenuItem topLevelMenu)
			{
				tw = topLevelMenu;
			}

			bool disposed;
			public void Dispose()
			{
				if (disposed)
					return;
				disposed = true;

				// Clean up the menu
				Clear(tw);
			}
		}

		public static IDisposable UpdateMenuFromDescriptor(this NSMenuItem topLevelMenu, MenuDescriptor menuDescriptor, Selector selector)
		{
			// Removes items from an earlier build so that repeated calls do not pile up
			// duplicates.
			ClearSubmenu(topLevelMenu);

			if (menuDescriptor is null)
			{
				topLevelMenu.Hidden = true;
				return new MenuCleanup(topLevelMenu);
			}

			topLevelMenu.Hidden = false;

			topLevelMenu.Enabled = menuDescriptor.Enabled;

			// An empty descriptor still gets a submenu holding one disabled placeholder item.
			if (menuDescriptor.Count == 0)
			{
				// Create empty menu
				var emptyMenu = new NSMenuItem(StringResources.MacEmptyMenuStubItemTitle)
				{
					Enabled = false,
				};
				if (topLevelMenu.Submenu is null)
					topLevelMenu.Submenu = new NSMenu();
				topLevelMenu.Submenu.AddItem(emptyMenu);

				// Clean up the menu
				return new MenuCleanup(topLevelMenu);
			}

			var stack = new Stack<TreeWalkState>();

			// This sets up a tree walk of the menu.
			stack.Push(new TreeWalkState(menuDescriptor[0], topLevelMenu, menuDescriptor, 0));

			while (stack.Count != 0)
			{
				TreeWalkState tw = stack.Peek();
				MenuDescriptor currentCollection = tw.currentCollection;
				NSMenuItem menuLevelRoot = tw.menuLevelRoot;

				// Adds items at this level until it reaches one with children. For root [A, B[C],
				// D]: A is added, B is added and its level pushed, C is added and that level
				// popped, raising root pos to 2, then D is added.
				while (tw.pos < currentCollection.Count)
				{
					MenuItemDescriptor mi = currentCollection[tw.pos];

					// Create a menu item. Either a separator menu item or a named menu item
					bool separator = mi == MenuItemDescriptor.Separator;
					var menuItem =
						!separator
						? new NSMenuItem(mi.Name)
						{
							Enabled = mi.Enabled,
						}
						: NSMenuItem.SeparatorItem;

					if (menuLevelRoot.Submenu is null)
						menuLevelRoot.Submenu = new NSMenu();

					// The parent's pos stays on this item until its child level is popped. Items
					// with children get no action or check state.
					if (mi.SubMenus.Count != 0)
					{
						// Descent case
						menuLevelRoot.Submenu.AddItem(menuItem);
						stack.Push(new TreeWalkState(mi.SubMenus.First(), menuItem, mi.SubMenus, 0));
						break;
					}
					else
					{
						// Only enabled, non-separator leaves are wired to the selector.
						if (mi.Enabled && !separator)
						{
							menuItem.RepresentedObject = new ObjectWrapper<MenuItemDescriptor>(mi);
							menuItem.Target = null;
							menuItem.Action = selector;
						}
						if (mi.Checked.HasValue)
						{
							menuItem.State =
								mi.Checked.Value
									? NSCellStateValue.On
									: NSCellStateValue.Off;
						}

						menuLevelRoot.Submenu.AddItem(menuItem);
						tw.pos++;
					}
				}

				// A finished level is popped, and its parent moves past the item that opened it.
				if (tw.pos == currentCollection.Count)
				{
					// LeafCase
					stack.Pop();
					if (stack.Count != 0)
						stack.Peek().pos++;
				}
			}

			// Clean up the menu
			return new MenuCleanup(topLevelMenu);
		}

		private static void Clear(NSMenuItem topLevelMenu)
		{
			ClearSubmenu(topLevelMenu);
			ClearMenuItemReferences(topLevelMenu);
		}

		/// <summary>
		/// Clears depth first. Iterating over a copied array keeps the removals from disturbing the
		/// enumeration.
		/// </summary>
		private static void ClearSubmenu(NSMenuItem menuItem)
		{
			if (menuItem.Submenu is null)
				return;

			foreach (var submenu in menuItem.Submenu.Items.ToArray())
			{
				ClearSubmenu(submenu);
				ClearMenuItemReferences(submenu);
				menuItem.Submenu.RemoveItem(submenu);
				submenu.Dispose();
			}
		}

		private static void ClearMenuItemReferences(NSMenuItem item)
		{
			item.RepresentedObject = Foundation.NSNull.Null;
			item.Target = null;
			item.Action = null;
		}
	}
}
