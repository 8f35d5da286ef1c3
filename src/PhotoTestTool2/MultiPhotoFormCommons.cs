/*
 * Holds the logic shared by multi-photo forms. It picks source images up to the template's photo
 * count and runs them through the tool's processing as a collage with up to two texts. The
 * produced file is copied to a temp path exposed as ResultPath. ResultIsVideo stays false until a
 * successful ProcessMultipleImagesAsync has set ResultPath, and after that it follows the
 * project's result format. ShowPreprocessWarning and ImagesLimit are computed once, when the
 * object is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IOLib;
using PhotoTestTool2.Core;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Project;

namespace PhotoTestTool2;

public class MultiPhotoFormCommons(TestTool tool, string[] texts)
{
    public TestTool Tool { get; } = tool;
    public Ptt2Project Project => Tool.Project;

    public enum MoveDirection
    {
        Up = -1,
        Down = 1
    }

    public int ImagesLimit { get; } = tool.Template.PhotoIndicesCount();
    public string? ResultPath { get; private set; }
    public bool ResultIsVideo => !string.IsNullOrWhiteSpace(ResultPath) && Project.GetResultFormat().IsVideo();
    public bool ShowPreprocessWarning { get; } = tool.Project.Preprocess.Rules.Count > 0 ||
                                                 tool.Project.Preprocess.LackingImagesStrategy is not LackingImagesStrategyKind.Skip;

    /// <summary>
    /// Returns -1 instead of asking the tool when no project is loaded.
    /// </summary>
    public int GetSubsize(int width, int height) =>
        (Project != null) ? Tool.GetSubsize(width, height) : -1;

    private readonly Random rnd = new();

    /// <summary>
    /// Returns random source images respecting number of photo required by the template.
    /// </summary>
    public IEnumerable<T> GetRandomItems<T>(IList<T> originalItems)
    {
        // Shuffles by sorting on random keys and keeps at most ImagesLimit items. The query is
        // lazy, so each enumeration draws a new order.
        var resultsImages = originalItems.OrderBy(_ => rnd.Next()).Take(ImagesLimit);

        // With fewer items than the limit, the gap is filled by picks that may repeat. For
        // example, a limit of 4 with 2 items gives both items shuffled plus 2 random repeats. The
        // Count > 0 test keeps an empty list from being indexed, so an empty list yields nothing.
        if (ImagesLimit > originalItems.Count && originalItems.Count > 0)
        {
            var moreImages = Enumerable.Range(0, ImagesLimit - originalItems.Count)
                .Select(_ => rnd.Next(originalItems.Count))
                .Select(idx => originalItems[idx]);

            resultsImages = resultsImages.Concat(moreImages);
        }

        return resultsImages;
    }

    public async Task<bool> ProcessMultipleImagesAsync(IEnumerable<string> images)
    {
        var collage = new CollageMethod();
        // Only the first two texts are used: index 0 fills Text and index 1 fills Text2.
        if (texts.Length > 0)
        {
            collage.Text = texts[0];
        }

        if (texts.Length > 1)
        {
            collage.Text2 = texts[1];
        }

        collage.Animation = Project!.IsAnimated;

        var cancellationToken = CancellationToken.None;

        // A false result from BeforeProcessing aborts before any image is processed and leaves
        // ResultPath unchanged.
        if (!Tool.Processing.BeforeProcessing(Tool.Template, this.Project, cancellationToken))
        {
            return false;
        }

        var resultWrapper = await Tool.Processing.ProcessImagesAsync(collage, images,
            this.Project.GetResultFormat(), cancellationToken).ConfigureAwait(false);

        if (resultWrapper.ResultPath == null)
        {
            return false;
        }

        // Copies the output into a new temp file with the same extension, and ResultPath names
        // that copy.
        ResultPath = FilePathUtils.GetTempFilePath(System.IO.Path.GetExtension((string)resultWrapper));
        System.IO.File.Copy((string)resultWrapper, ResultPath);

        return true;
    }

    public void ShowPreprocessWarningHelp()
    {
        var text = Properties.StringResources.MutiPhotoFormCommonsShowPreprocessWarningHelpMsg;
        var url = Properties.StringResources.MutiPhotoFormCommonsShowPreprocessWarningHelpMsgUrl;
        Tool.UserInteractionProvider.Show(text, Properties.StringResources.MBTitleInformation,
            SystemDialogs.UserResponseOption.OK,
            SystemDialogs.MessageType.Information, SystemDialogs.MessageDefaultButton.First, url);
    }
}
