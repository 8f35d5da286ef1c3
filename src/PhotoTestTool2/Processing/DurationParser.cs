/*
 * Converts between TimeSpan values and compact text such as "1h30m" or "250ms". ParseDuration runs
 * a Sprache grammar of optional hour, minute, second and millisecond parts. FormatDuration writes
 * the same parts back, so a non-negative duration in whole milliseconds formats to text that
 * parses to the same value.
 */
using System.Text;
using Sprache;
using static Sprache.Parse;

namespace PhotoTestTool2.Processing;

public static class DurationParser
{
    private static readonly Parser<int> Number = Parse.Number.Select(int.Parse);

    /// <summary>
    /// Matches a number followed by a run of letters that must equal unitName exactly. Many() takes
    /// every letter, so in "5ms" the unit read is "ms" and the minute parser fails rather than
    /// matching "5m". The value must lie in 0 to limit-1, and zero is rejected unless
    /// allowZeroValue is set.
    /// </summary>
    private static Parser<int> UnitsParser(string unitName, int limit = int.MaxValue, bool allowZeroValue = false)
    {
        var parser = from value in Number
                     from unit in Letter.Many().Text()
                     where unitName == unit
                     where value >= 0 && value < limit
                     select value;
        if (!allowZeroValue) parser = parser.Where(x => x != 0);
        return parser;
    }

    private static readonly Parser<int> HourParser = UnitsParser("h");
    private static readonly Parser<int> MinuteParser = UnitsParser("m", 60);
    private static readonly Parser<int> SecondParser = UnitsParser("s", 60);
    /// <summary>
    /// Only milliseconds accept zero, so "0ms" parses to TimeSpan.Zero, which is the text
    /// FormatDuration writes for an empty duration.
    /// </summary>
    private static readonly Parser<int> MillisecondParser = UnitsParser("ms", 1000, true);

    /// <summary>
    /// Parts must come in the order h, m, s, ms, each at most once. A failed Optional backtracks,
    /// so "1h45s" gives 1:00:45. Hours have no upper bound.
    /// </summary>
    private static readonly Parser<TimeSpan> RawDurationParser =
        from hours in HourParser.Optional()
        from minutes in MinuteParser.Optional()
        from seconds in SecondParser.Optional()
        from milliseconds in MillisecondParser.Optional()
        select new TimeSpan(0, hours.GetOrElse(0), minutes.GetOrElse(0), seconds.GetOrElse(0),
                            milliseconds.GetOrElse(0));

    private static readonly Parser<TimeSpan> TrimmedDurationParser = RawDurationParser.Token().End();

    public static TimeSpan? ParseDuration(string? input)
    {
        // Blank input returns null here because the grammar alone would accept it as zero, since
        // every part is optional; Token and End allow surrounding whitespace but reject trailing
        // text.
        if (string.IsNullOrWhiteSpace(input)) return null;
        var result = TrimmedDurationParser.TryParse(input);
        return result.WasSuccessful ? result.Value : null;
    }

    public static string FormatDuration(TimeSpan duration)
    {
        // Hours come from TotalHours, so whole days fold in: 1 day 2 h 5 s gives "26h5s". Parts
        // that are zero are skipped and sub-millisecond ticks are dropped.
        var hours = (int)Math.Floor(duration.TotalHours);
        var minutes = duration.Minutes;
        var seconds = duration.Seconds;
        var milliseconds = duration.Milliseconds;
        var message = new StringBuilder();
        if (hours > 0) message.Append($"{hours}h");
        if (minutes > 0) message.Append($"{minutes}m");
        if (seconds > 0) message.Append($"{seconds}s");
        if (milliseconds > 0) message.Append($"{milliseconds}ms");
        var res = message.ToString();
        return res == string.Empty ? "0ms" : res;
    }
}
