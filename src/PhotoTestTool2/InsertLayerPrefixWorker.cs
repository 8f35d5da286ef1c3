/*
 * Drives a dialog field where the user names a layer. The name is kept consistent with a required
 * prefix or, when no prefix is required, away from the prefixes reserved for layers and user
 * images. The constructor normalises the initial name, and OnLayerNameChanged checks each edit and
 * reports through the showError and hideError callbacks. TrimAndFixName repairs the final text,
 * and CalculateSelection tells the text box which part after the prefix to select. All prefix
 * comparisons are case-insensitive starts-with checks.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PhotoTestTool2
{
    public class InsertLayerPrefixWorker
    {
        private readonly System.Action<string> showError;
        private readonly System.Action hideError;

        private readonly string noNameError = Properties.StringResources.InsertDlgEnterName;
        private readonly string missingPrefixErrorFmt = Properties.StringResources.InsertDlgStartFmt1;
        private readonly string forbiddenPrefixErrorFmt = Properties.StringResources.InsertDlgForbiddenPrefixErrFmt;

        public InsertLayerPrefixWorker(
            string initialName,
            string requiredPrefix,
            IEnumerable<string> alternatePrefixes,
            System.Action<string> showError,
            System.Action hideError
            )
        {
            // A null required prefix becomes empty, which turns the required-prefix check off.
            Prefix = requiredPrefix ?? string.Empty;
            AltPrefixes = alternatePrefixes;

            // This runs before ForbiddenPrefixes is assigned, so for the initial name FixLayerName
            // only adds the required prefix; its forbidden check sees null and changes nothing.
            LayerName = FixLayerName(initialName);

            this.showError = showError;
            this.hideError = hideError;

            // Reserved prefixes are enforced only when no required prefix is given; otherwise
            // ForbiddenPrefixes stays null.
            if (string.IsNullOrEmpty(requiredPrefix))
            {
                ForbiddenPrefixes = Entities.Layers.EnumerateAllLayersPrefixes().
                    Concat(Entities.UserImage.EnumerateAllUserImagePrefixes());
            }

            // Must follow the FixLayerName call, since it inspects the resulting LayerName.
            AddSpaceAfterPrefix();
        }

        public string Prefix { get; }
        public IEnumerable<string> AltPrefixes { get; }
        public IEnumerable<string> ForbiddenPrefixes { get; }
        public string LayerName { get; set; }

        private bool IsForbiddenPrefixPresent(string layerName, [NotNullWhen(true)] out string? forbiddenPrefixFound)
        {
            // The out value is never null: it is empty when nothing matches, and otherwise it is
            // the first matching reserved prefix.
            if (ForbiddenPrefixes is null)
            {
                forbiddenPrefixFound = string.Empty;
                return false;
            }

            forbiddenPrefixFound = ForbiddenPrefixes.FirstOrDefault(x => layerName.StartsWith(x, System.StringComparison.OrdinalIgnoreCase));
            if (forbiddenPrefixFound is null)
            {
                forbiddenPrefixFound = string.Empty;
                return false;
            }
            return true;
        }

        private bool IsRequiredPrefixMissing(string layerName)
        {
            // The prefix counts as missing only when one is required and the name starts with
            // neither it nor any alternate prefix; with prefix bg, both BG_sky and bgsky count as
            // prefixed.
            return Prefix.Length > 0 &&
                !layerName.StartsWith(Prefix, System.StringComparison.OrdinalIgnoreCase) &&
                (AltPrefixes is null || !AltPrefixes.Any(x => layerName.StartsWith(x, System.StringComparison.OrdinalIgnoreCase)));
        }

        private string FixLayerName(string enteredName)
        {
            if (string.IsNullOrWhiteSpace(enteredName))
                enteredName = string.Empty;
            else
                enteredName = enteredName.Trim();

            // With prefix bg, the name sky becomes bg_sky, and an empty name becomes just bg.
            if (IsRequiredPrefixMissing(enteredName))
            {
                if (enteredName.Length > 0)
                    enteredName = Prefix + "_" + enteredName;
                else
                    enteredName = Prefix;
            }

            // A name starting with a reserved prefix is escaped by prepending two underscores
            // rather than being rejected.
            if (IsForbiddenPrefixPresent(enteredName, out var forbiddenPrefixFound))
                enteredName = "__" + enteredName;

            return enteredName;
        }

        public void OnLayerNameChanged(string enteredText)
        {
            // The checks run in this order and the first failure wins. Every failure clears
            // LayerName, so an invalid entry is never kept.
            if (string.IsNullOrWhiteSpace(enteredText))
            {
                LayerName = string.Empty;
                showError(noNameError);
                return;
            }
            else if (IsRequiredPrefixMissing(enteredText))
            {
                LayerName = string.Empty;
                showError(string.Format(missingPrefixErrorFmt, Prefix));
                return;
            }
            else if (IsForbiddenPrefixPresent(enteredText, out var forbiddenPrefixFound))
            {
                LayerName = string.Empty;
                showError(string.Format(forbiddenPrefixErrorFmt, forbiddenPrefixFound));
                return;
            }
            else
            {
                hideError();
                // Valid text is stored exactly as typed, without trimming.
                LayerName = enteredText;
            }
        }

        public bool TrimAndFixName(string layerNameBoxText, out string fixedName)
        {
            string trimmedName;
            // With a required prefix, only trailing whitespace is cut here. FixLayerName then
            // trims both ends, so leading spaces also make the result differ.
            if (!string.IsNullOrEmpty(Prefix))
                trimmedName = layerNameBoxText.TrimEnd();
            else
                trimmedName = layerNameBoxText.Trim();

            fixedName = FixLayerName(trimmedName);
            // True means fixing changed the name, e.g. sky with prefix bg yields bg_sky and true;
            // the comparison is ordinal.
            return !fixedName.Equals(trimmedName);
        }

        private void AddSpaceAfterPrefix()
        {
            // When the name is exactly as long as the prefix, as after an empty initial name, a
            // space is appended so typing starts after the prefix: bg becomes bg followed by a
            // space.
            if (Prefix.Length > 0 && LayerName.Length == Prefix.Length)
            {
                LayerName += " ";
            }
        }
        public (int selectionStart, int selectionLength) CalculateSelection()
        {
            // The selection starts after Prefix.Length characters, whichever prefix the name
            // actually begins with, and skips one following space. For bg_sky it is (2, 4),
            // covering _sky; with no prefix, everything after at most one leading space is
            // selected.
            var selectionStart = Prefix.Length;

            if (selectionStart < LayerName.Length && LayerName[selectionStart] == ' ')
                selectionStart++;

            return (selectionStart, LayerName.Length - selectionStart);
        }
    }
}
