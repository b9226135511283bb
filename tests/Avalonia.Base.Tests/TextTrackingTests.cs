/*
 * Tests TextTracking, which adds letter spacing to shaped glyphs and builds line metrics from
 * tracked runs for measuring and wrapping. Buffers are built with one glyph per character and a
 * given advance for each. Runs are then tracked through Apply and flagged, in the same way the
 * text shaper does it. Metrics results are checked against hand-worked numbers and against a plain
 * prefix scan over random text.
 */
using System;
using System.Linq;
using Avalonia.Media;
using Avalonia.Media.TextFormatting;
using Xunit;

namespace Avalonia.Base.Tests;

public class TextTrackingTests
{
    /// <summary>
    /// A memberless typeface that only fills the slot ShapedBuffer requires.
    /// </summary>
    private sealed class Typeface : IGlyphTypeface;

    /// <summary>
    /// Glyph i takes the character's code as its glyph id, firstCluster plus the character index as
    /// its cluster, and that character's advance. The last argument sets bidi level 1 for right to
    /// left. For example, "a\tb" at cluster 7 right to left puts 'b' (cluster 9) first and 'a'
    /// (cluster 7) last.
    /// </summary>
    private static ShapedBuffer Buffer(string text, int firstCluster, double[] advances, bool leftToRight = true)
    {
        var buffer = new ShapedBuffer(text.AsMemory(), text.Length, new Typeface(), 12, (sbyte)(leftToRight ? 0 : 1));
        for (var i = 0; i < text.Length; i++)
        {
            // Right to left buffers hold their glyphs in visual order, the last character first.
            var character = leftToRight ? i : text.Length - 1 - i;
            buffer[i] = new GlyphInfo((ushort)text[character], firstCluster + character, advances[character], default);
        }
        return buffer;
    }

    // A run shaped and tracked the way the text shaper does it: one glyph per character, then Apply.
    private static ShapedTextRun Run(string text, int firstCluster, double spacing, double[]? advances = null)
    {
        // By default every character advances 10, except a newline, which advances 0.
        var buffer = Buffer(text, firstCluster, advances ?? text.Select(c => c == '\n' ? 0.0 : 10).ToArray());
        TextTracking.Apply(buffer, spacing);
        // HasClusterTracking marks the run's advances as already spaced by Apply. Without it,
        // CreateMetrics ignores the run's LetterSpacing.
        return new ShapedTextRun(buffer, new TextRunProperties { LetterSpacing = spacing }) { HasClusterTracking = true };
    }

    private static double[] Advances(ShapedBuffer buffer) => Enumerable.Range(0, buffer.Length).Select(i => buffer[i].GlyphAdvance).ToArray();

    [Fact]
    public void Apply_spaces_each_spaceable_cluster_after_its_last_glyph()
    {
        var buffer = new ShapedBuffer("ab\tc\n".AsMemory(), 6, new Typeface(), 12, 0);
        // The clusters offset from 3 read as 'a', 'b', 'b', tab, 'c', newline. Cluster 4 has two
        // glyphs.
        int[] clusters = [3, 4, 4, 5, 6, 7];
        for (var i = 0; i < 6; i++)
            buffer[i] = new GlyphInfo(1, clusters[i], 10, default);

        TextTracking.Apply(buffer, 2);

        // Only the last glyph of cluster 4 gets the gap. The tab and newline get none, so the
        // result is 12, 10, 12, 10, 12, 10.
        Assert.Equal([12, 10, 12, 10, 12, 10], Advances(buffer));
        Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(default, buffer[i].GlyphOffset));
        // Non-finite spacing is rejected before any advance is changed.
        Assert.Throws<ArgumentOutOfRangeException>(() => TextTracking.Apply(buffer, double.NaN));
        Assert.Throws<ArgumentOutOfRangeException>(() => TextTracking.Apply(buffer, double.PositiveInfinity));
    }

    [Fact]
    public void Apply_right_to_left_also_shifts_the_spaced_glyphs()
    {
        var buffer = Buffer("a\tb", 7, [10, 10, 10], leftToRight: false);

        TextTracking.Apply(buffer, 2);

        // Visual order: b, tab, a.
        Assert.Equal([12, 10, 12], Advances(buffer));
        // 'b' and 'a' each gain 2 of advance and a glyph offset of (2, 0) equal to the gap. The
        // tab is left unchanged.
        Assert.Equal([new Vector(2, 0), default, new Vector(2, 0)], Enumerable.Range(0, 3).Select(i => buffer[i].GlyphOffset));
    }

    [Fact]
    public void CreateMetrics_is_null_without_tracking()
    {
        // A run with LetterSpacing set but no HasClusterTracking counts as untracked, as does a
        // tracked run whose spacing is 0.
        var untracked = new ShapedTextRun(Buffer("ab", 0, [10, 10]), new TextRunProperties { LetterSpacing = 2 });

        Assert.Null(TextTracking.CreateMetrics([untracked, Run("cd", 2, 0)], 0));
        Assert.NotNull(TextTracking.CreateMetrics([untracked, Run("cd", 2, 2)], 0));
    }

    [Fact]
    public void TryMeasure_and_Fits_drop_the_trailing_gap_only_at_the_wrap()
    {
        // Each of "ab c" advances 12 (10 plus gap 2), from cluster 5 up to cluster 9 exclusive. A
        // width drops the last gap: 3 characters give 36 - 2 = 34, and 4 give 48 - 2 = 46.
        var metrics = TextTracking.CreateMetrics([Run("ab c", 5, 2)], 5)!;

        Assert.True(metrics.TryMeasure(5, 35, out var length) && length == 3);
        Assert.True(metrics.TryMeasure(5, 46, out length) && length == 4);
        // One character is 10 wide, which exceeds 9.9, so nothing fits. A start of 4 lies before
        // the run, so TryMeasure fails.
        Assert.True(metrics.TryMeasure(5, 9.9, out length) && length == 0);
        Assert.False(metrics.TryMeasure(4, 100, out _));
        // When the third argument equals the end, the line wraps there and the trailing gap is
        // dropped (46 fits 46). Passing 10 means the text continues, so the full 48 counts. An end
        // of 10 lies past the run.
        Assert.True(metrics.Fits(5, 9, 9, 46));
        Assert.False(metrics.Fits(5, 9, 10, 46));
        Assert.False(metrics.Fits(5, 10, 10, 100));
    }

    [Theory]
    [InlineData(2.5)]
    [InlineData(-1.5)]
    public void TryMeasure_and_Fits_agree_with_a_plain_scan(double spacing)
    {
        // The seed makes the 300 characters (letters, spaces, tabs, newlines), the advances from 5
        // to 15 and the 400 queries the same on every run.
        var random = new Random(7);
        var text = new string(Enumerable.Range(0, 300).Select(_ => "abc  \t\n"[random.Next(7)]).ToArray());
        var advances = text.Select(_ => 5 + random.NextDouble() * 10).ToArray();
        var metrics = TextTracking.CreateMetrics([Run(text, 20, spacing, advances)], 20)!;
        // Plain scan: advance and width (advance less the gap after the last spaceable character) at each position.
        var advance = new double[text.Length + 1];
        var width = new double[text.Length + 1];
        double trailing = 0;
        for (var i = 0; i < text.Length; i++)
        {
            // Tabs and newlines take no gap, matching Apply.
            var spaced = text[i] is not ('\t' or '\n');
            advance[i + 1] = advance[i] + advances[i] + (spaced ? spacing : 0);
            // A newline leaves the trailing gap as it was, so the preceding character's gap is
            // still dropped. A tab resets it to 0.
            if (text[i] != '\n')
                trailing = spaced ? spacing : 0;
            width[i + 1] = advance[i + 1] - trailing;
        }

        for (var query = 0; query < 400; query++)
        {
            int start = random.Next(text.Length), end = random.Next(start, text.Length + 1);
            var limit = random.NextDouble() * 900;
            // The expected length is the last end position whose gap-trimmed width from start fits
            // the limit, or no characters at all when none fits.
            var expected = Enumerable.Range(start + 1, text.Length - start).LastOrDefault(j => width[j] - advance[start] <= limit, start);

            Assert.True(metrics.TryMeasure(start + 20, limit, out var length));
            Assert.Equal(expected - start, length);
            // An equal wrap position compares the trimmed width. A position one past the end
            // compares the full advance.
            Assert.Equal(width[end] - advance[start] <= limit, metrics.Fits(start + 20, end + 20, end + 20, limit));
            Assert.Equal(advance[end] - advance[start] <= limit, metrics.Fits(start + 20, end + 20, end + 21, limit));
        }
    }

    [Fact]
    public void RemoveTerminalGap_takes_the_last_gap_off_once_and_metrics_follow()
    {
        var original = Run("ab\n", 0, 2);
        TextRun[] runs = [original];

        // The gap of 'b' is taken off even though a newline follows it. The run in the array is
        // replaced with a new run, and the original's buffer is left empty.
        TextTracking.RemoveTerminalGap(runs);
        var trimmed = Assert.IsType<ShapedTextRun>(runs[0]);
        // A second call finds TerminalTrackingRemoved set and leaves the same run in place.
        TextTracking.RemoveTerminalGap(runs);

        Assert.True(trimmed.TerminalTrackingRemoved);
        Assert.Equal([12, 10, 0], Advances(trimmed.ShapedBuffer));
        Assert.Equal(0, original.ShapedBuffer.Length);
        Assert.Same(trimmed, runs[0]);
        // The line is as wide as it is drawn: no gap is taken off a second time.
        var metrics = TextTracking.CreateMetrics(runs, 0)!;
        // The drawn width is 12 + 10 = 22. It fits 22 and not 21, so the metrics take no further
        // gap off.
        Assert.True(metrics.Fits(0, 3, 3, 22));
        Assert.False(metrics.Fits(0, 3, 3, 21));
    }
}
