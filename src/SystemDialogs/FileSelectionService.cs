/*
 * Shows modal native open, save and folder panels and returns the chosen paths, or null on cancel.
 * Each public method holds an NSPanelRegionGuard for its whole run, so opening a second panel
 * while one is open throws. A filter string is parsed by ParseFilterString into extensions and
 * then into UTType content types. An optional ValidatePath delegate is wired through ValidateUrl
 * to check each URL.
 */
namespace SystemDialogs;

using AppKit;
using Foundation;
using UniformTypeIdentifiers;
using System;
using System.Linq;
using System.Collections.Generic;

public class FileSelectionService : IFileSelectionService
{
    public string[] SelectFileToRead(SelectFileToReadOptions? options = null)
    {
        // The guard is disposed when the block exits, even on an exception, which releases the
        // region for the next panel.
        using (new NSPanelRegionGuard())
        {
            options ??= new();

            using var panel = NSOpenPanel.OpenPanel;
            if (options.InitialDir is not null)
            {
                panel.DirectoryUrl = NSUrl.FromFilename(options.InitialDir);
            }
            if (options.FileName is not null)
            {
                panel.NameFieldStringValue = options.FileName;
            }

            panel.CanChooseFiles = true;
            panel.CanChooseDirectories = false;
            panel.AllowsMultipleSelection = options.MultiSelect;

            if (options.Filter is not null)
            {
                panel.AllowedContentTypes = this.GetAllowedContentTypes(options.Filter);
            }

            if (options.ValidatePath is not null)
            {
                // The lambda captures options, so ValidateUrl sees the same object the caller
                // passed, including its ValidatePath.
                panel.ValidateUrl = (panel, url, out error) => this.ValidateUrl(url, out error, options);
            }

            // Cancel yields null despite the non-nullable return type; URLs whose RelativePath is
            // null are dropped from the result.
            return panel.RunModal() == NSPanelButtonType.Ok
                ? [.. panel.Urls.Select(url => url.RelativePath).Where(x => x is not null).Select(x => x!)]
                : default!;
        }
    }

    /// <summary>
    /// Adapts ValidatePath to the panel's callback by passing the single path as a one-element
    /// array; a null RelativePath is accepted without asking the delegate.
    /// </summary>
    private bool ValidateUrl(NSUrl url, out NSError? outError, SelectFileOptionsBase? options)
    {
        outError = default;

        if (url.RelativePath is null)
        {
            return true;
        }

        if (!options!.ValidatePath!(options, [url.RelativePath], out var error))
        {
            // The delegate's message becomes the error's localized description, and returning
            // false with this error rejects the URL.
            var userInfoDictionary = new NSDictionary(NSError.LocalizedDescriptionKey, error);
            outError = NSError.FromDomain(NSError.OsStatusErrorDomain, (nint)(-1), userInfoDictionary)!;

            return false;
        }

        return true;
    }

    public string? SelectFileToWrite(SelectFileToWriteOptions? options = null)
    {
        using (new NSPanelRegionGuard())
        {
            options ??= new();

            using var panel = NSSavePanel.SavePanel;

            if (!string.IsNullOrEmpty(options.Filter))
            {
                panel.AllowedContentTypes = this.GetAllowedContentTypes(options.Filter);
            }

            // Adds a type for DefaultExtension only when no allowed type already prefers that
            // extension, compared case-insensitively; for example, filter "Text|*.txt" with
            // DefaultExtension "md" ends with both txt and md types.
            if (!string.IsNullOrWhiteSpace(options.DefaultExtension) &&
                !panel.AllowedContentTypes.Any(utType => string.Equals(utType.PreferredFilenameExtension, options.DefaultExtension, StringComparison.OrdinalIgnoreCase)))
            {
                var defaultExtensionUtType = UTType.CreateFromExtension(options.DefaultExtension);

                if (defaultExtensionUtType is not null)
                {
                    panel.AllowedContentTypes = [.. panel.AllowedContentTypes, defaultExtensionUtType];
                }
            }

            if (options.InitialDir is not null)
            {
                panel.DirectoryUrl = NSUrl.FromFilename(options.InitialDir);
            }

            if (!string.IsNullOrEmpty(options.FileName))
            {
                panel.NameFieldStringValue = options.FileName;
            }

            if (options.ValidatePath is not null)
            {
                panel.ValidateUrl = (panel, url, out error) => this.ValidateUrl(url, out error, options);
            }

            // Unlike the open panel, this returns the absolute Path of the single chosen URL.
            return panel.RunModal() == NSPanelButtonType.Ok
                ? panel.Url.Path
                : default;
        }
    }

    public string[]? SelectFolder(SelectFolderOptions? options = null)
    {
        using (new NSPanelRegionGuard())
        {
            options ??= new();

            using var panel = NSOpenPanel.OpenPanel;
            panel.CanChooseFiles = false;
            panel.CanChooseDirectories = true;
            panel.AllowsMultipleSelection = options.Multiselect;
            panel.CanCreateDirectories = options.ShowNewFolderButton;

            if (!string.IsNullOrEmpty(options.InitialDir))
            {
                panel.DirectoryUrl = NSUrl.FromFilename(options.InitialDir);
            }

            if (!string.IsNullOrEmpty(options.Description))
            {
                panel.Message = options.Description;
            }

            if (!string.IsNullOrEmpty(options.Title))
            {
                panel.Title = options.Title;
            }

            if (panel.RunModal() == NSPanelButtonType.Ok)
            {
                return [.. panel.Urls.Select(x => x.RelativePath!)];
            }

            return default;
        }
    }

    /// <summary>
    /// Turns pairs of description|patterns into a distinct list of bare extensions:
    /// "Images|*.png;*.jpg|All|*.*" splits into four parts, yields png and jpg from the first pair
    /// and nothing from *.*, giving [png, jpg].
    /// </summary>
    private List<string> ParseFilterString(string filter)
    {
        ArgumentNullException.ThrowIfNull(filter, nameof(filter));

        var parts = filter.Split('|');
        if (parts.Length == 0)
        {
            return [];
        }

        // should have even number of parts devided with vertical bar
        if (parts.Length % 2 != 0)
        {
            throw new FormatException("filter should have even number of parts devided with vertical bar (|).");
        }

        var list = new Dictionary<string, List<string>>();
        // Each step reads a description at i and its semicolon-separated patterns at i + 1,
        // trimming each pattern first.
        for (var i = 0; i < parts.Length; i += 2)
        {
            var mimeContentType = parts[i];
            var extensions = parts[i + 1].Split(';').Select(x => x.Trim());
            List<string> filteredExtensions = [];
            foreach (var extension in extensions)
            {
                // Every pattern must start with "*."; a pattern shorter than two characters makes
                // the range itself throw ArgumentOutOfRangeException.
                if (extension[..2] != @"*.")
                {
                    throw new FormatException($"{extension} is not a valid extension pattern.");
                }

                // The catch-all *.* adds no extension, so a filter made only of it yields an empty
                // list.
                if (extension == "*.*")
                {
                    continue;
                }

                filteredExtensions.Add(extension.Replace("*.", ""));
            }

            // A repeated description makes Dictionary.Add throw ArgumentException.
            list.Add(mimeContentType, filteredExtensions);
        }

        return list.Values.SelectMany(x => x).Distinct().ToList();
    }

    private UTType[] GetAllowedContentTypes(string filter)
    {
        // Extensions that CreateFromExtension cannot map are dropped, so the result may hold fewer
        // types than extensions.
        return [.. this.ParseFilterString(filter).Select(UTType.CreateFromExtension).Where(x => x is not null).Select(x => x!)];
    }
}
