/*
 * Adds letter spacing to shaped text one cluster at a time, then lets a line be measured and
 * wrapped with that spacing in mind. Apply widens the last glyph of each spaceable cluster in a
 * buffer. RemoveTerminalGap later takes that space back off the final non-break cluster of a line
 * and flags the run so it is not trimmed twice. CreateMetrics walks the runs in text order and
 * records, after every cluster, the position, the running advance and the advance without the
 * trailing gap. Metrics answers fit and measure questions from that list.
 */
using System;
using System.Collections.Generic;
using Avalonia.Utilities;

namespace Avalonia.Media.TextFormatting;

internal static class TextTracking
{
    /// <summary>
    /// Position is a text source index at a cluster edge; Advance is the summed width before it;
    /// Width is Advance minus the spacing trailing the last spaceable cluster, i.e. the width if
    /// the line ended here.
    /// </summary>
    internal readonly record struct Boundary(int Position, double Advance, double Width);
    internal sealed class Metrics
    {
        /// <summary>
        /// Boundaries are grouped into blocks of this size, each block being one leaf of the
        /// minimum tree.
        /// </summary>
        private const int BlockSize = 64;
        private readonly Boundary[] _boundaries;
        /// <summary>
        /// Heap-ordered tree: node 1 is the root, node n has children 2n and 2n+1, and block b's
        /// leaf is _leaves + b; each node holds the least Width in its blocks, or infinity where
        /// there are none.
        /// </summary>
        private readonly double[] _minimum;
        /// <summary>
        /// Block count rounded up to a power of two so every inner node splits evenly. Example: 100
        /// boundaries make 2 blocks and 2 leaves, so _minimum has 4 slots and boundary 70 lands in
        /// leaf 3.
        /// </summary>
        private readonly int _leaves;
        internal Metrics(Boundary[] boundaries)
        { _boundaries = boundaries; var blocks = (boundaries.Length + BlockSize - 1) / BlockSize;
             _leaves = 1; while (_leaves < blocks) _leaves *= 2; _minimum = new double[_leaves * 2]; Array.Fill(_minimum, double.PositiveInfinity);
             // Boundary 0 is the line start and is never a measure result, so it is left out of
             // the minimums.
             for (var i = 1; i < boundaries.Length; i++) { var leaf = _leaves + i / BlockSize; _minimum[leaf] = Math.Min(_minimum[leaf], boundaries[i].Width); }
             // Filled bottom up so both children are ready before their parent.
             for (var i = _leaves - 1; i > 0; i--) _minimum[i] = Math.Min(_minimum[i * 2], _minimum[i * 2 + 1]); }
        /// <summary>
        /// Returns false when start is not a boundary; otherwise length reaches the furthest
        /// boundary whose trimmed Width fits, or is 0 when not even one cluster fits.
        /// </summary>
        internal bool TryMeasure(int start, double width, out int length)
        { length = 0; var first = FindBoundary(start); if (first < 0) return false;
             // Widths are absolute from the line start, so the limit is shifted by the advance
             // used before start. Example: "ab" with 10-wide glyphs and spacing 2 gives (0,0,0),
             // (1,12,10), (2,24,22); width 22 from 0 yields length 2, width 21 only length 1.
             var limit = width + _boundaries[first].Advance;
             var last = FindLast(1, 0, _leaves, first + 1, limit); 
             if (last >= 0) length = _boundaries[last].Position - start; 
             return true; }
        /// <summary>
        /// Both start and end must be boundaries. Before wrap the full advance counts; at or past
        /// wrap the trailing gap is dropped because the line ends there.
        /// </summary>
        internal bool Fits(int start, int end, int wrap, double width)
        { var first = FindBoundary(start); var last = FindBoundary(end); if (first < 0 || last < first) return false;
             var measured = (end < wrap ? _boundaries[last].Advance : _boundaries[last].Width) - _boundaries[first].Advance;
             return !MathUtilities.GreaterThan(measured, width); }
        /// <summary>
        /// Binary search that relies on positions rising with index; -1 means the position is not a
        /// cluster edge of this line.
        /// </summary>
        private int FindBoundary(int position) { var left = 0; var right = _boundaries.Length - 1;
             while (left <= right) { var middle = left + (right - left) / 2; var current = _boundaries[middle].Position;
                 if (current < position) left = middle + 1; else if (current > position) right = middle - 1; else return middle; }
             return -1; }
        /// <summary>
        /// Returns the highest boundary index at or after firstBoundary whose Width is within
        /// limit, or -1. node covers blocks [firstBlock, firstBlock + blocks); it is skipped when
        /// all its boundaries precede firstBoundary or its minimum exceeds limit.
        /// </summary>
        private int FindLast(int node, int firstBlock, int blocks, int firstBoundary, double limit)
        { if ((firstBlock + blocks) * BlockSize <= firstBoundary || MathUtilities.GreaterThan(_minimum[node], limit)) return -1;
             // At a leaf the block is scanned from the top down, clipped to firstBoundary and to
             // the array end for a partial last block.
             if (blocks == 1) { var start = Math.Max(firstBoundary, firstBlock * BlockSize);
                 var end = Math.Min(_boundaries.Length, (firstBlock + 1) * BlockSize) - 1;
                 for (var i = end; i >= start; i--) if (!MathUtilities.GreaterThan(_boundaries[i].Width, limit)) return i; return -1; }
             // The right half is searched first so the first hit is the furthest boundary; the
             // left half is tried only when the right finds nothing.
             var half = blocks / 2; var right = FindLast(node * 2 + 1, firstBlock + half, half, firstBoundary, limit);
             return right >= 0 ? right : FindLast(node * 2, firstBlock, half, firstBoundary, limit); }
    }
    /// <summary>
    /// Works in place on runs of consecutive glyphs sharing a GlyphCluster; only each cluster's
    /// last glyph gets the extra advance, and in right-to-left buffers every glyph of the cluster
    /// is also offset by spacing.
    /// </summary>
    internal static void Apply(ShapedBuffer buffer, double spacing)
    {
        if (!double.IsFinite(spacing)) throw new ArgumentOutOfRangeException(nameof(spacing));
        // Zero spacing or an empty buffer leaves the glyphs untouched.
        if (spacing == 0 || buffer.Length == 0) return; var source = buffer.Text.Span;
        // The cluster value of the logically first glyph is the origin, so cluster minus it
        // indexes buffer.Text.
        var clusterStart = buffer[buffer.IsLeftToRight ? 0 : buffer.Length - 1].GlyphCluster;
        for (var index = 0; index < buffer.Length; )
        { var count = index + 1; while (count < buffer.Length && buffer[count].GlyphCluster == buffer[index].GlyphCluster) count++;
          var character = buffer[index].GlyphCluster - clusterStart; if (CanSpace(source, character))
          { for (var glyph = index; glyph < count; glyph++)
            { var info = buffer[glyph]; buffer[glyph] = new GlyphInfo(info.GlyphIndex, info.GlyphCluster, info.GlyphAdvance + (glyph == count - 1 ? spacing : 0),
                info.GlyphOffset + (buffer.IsLeftToRight ? default : new Vector(spacing, 0))); } }
          index = count; }
    }
    /// <summary>
    /// Returns null when no shaped run has cluster tracking with nonzero letter spacing, so such
    /// lines skip the boundary work.
    /// </summary>
    internal static Metrics? CreateMetrics(IReadOnlyList<TextRun> runs, int firstTextSourceIndex)
    {
        var enabled = false;
        foreach (var run in runs)
            if (run is ShapedTextRun { HasClusterTracking: true } shaped && shaped.Properties?.LetterSpacing is { } spacing && spacing != 0)
            {
                enabled = true;
                break;
            }

        if (!enabled)
            return null;

        var boundaries = new List<Boundary> { new(firstTextSourceIndex, 0, 0) };
        // width is the running advance; trailing is the spacing after the last counted cluster,
        // which each boundary's Width subtracts.
        double width = 0, trailing = 0;
        var position = firstTextSourceIndex;
        foreach (var run in runs)
        {
            if (run is not ShapedTextRun shaped)
            {
                // Drawable runs add their width and end any trailing gap; other non-shaped runs
                // only move the position.
                if (run is DrawableTextRun drawable)
                {
                    width += drawable.Size.Width;
                    trailing = 0;
                }

                position += run.Length;
                boundaries.Add(new(position, width, width - trailing));
                continue;
            }

            var buffer = shaped.ShapedBuffer;
            // An empty shaped run still gets a boundary so its text range can be stepped over.
            if (buffer.Length == 0)
            {
                position += run.Length;
                boundaries.Add(new(position, width, width - trailing));
                continue;
            }

            // Right-to-left buffers hold glyphs in reverse, so they are walked from the last index
            // back to follow text order.
            var step = buffer.IsLeftToRight ? 1 : -1;
            var localStart = buffer.IsLeftToRight ? 0 : buffer.Length - 1;
            var clusterStart = buffer[localStart].GlyphCluster;
            for (var index = localStart; index >= 0 && index < buffer.Length; )
            {
                var cluster = buffer[index].GlyphCluster;
                double advance = 0;
                // index ends on the next cluster's first glyph or just outside the buffer.
                do
                {
                    advance += buffer[index].GlyphAdvance;
                    index += step;
                } while (index >= 0 && index < buffer.Length && buffer[index].GlyphCluster == cluster);

                // The boundary sits at the next cluster's text offset, or at the run end after the
                // last cluster.
                var localNext = index >= 0 && index < buffer.Length ? buffer[index].GlyphCluster - clusterStart : run.Length;
                var relative = cluster - clusterStart;
                // Line breaks keep the previous character's trailing gap, so a line ending in a
                // newline still trims it. The cluster that RemoveTerminalGap already trimmed (only
                // line breaks follow it in the run) leaves no gap.
                if (!IsBreak(buffer.Text.Span, relative))
                    trailing = CanSpace(buffer.Text.Span, relative) && !(shaped.TerminalTrackingRemoved && !buffer.Text.Span[localNext..].ContainsAnyExcept("\n\r\u0085\u2028\u2029"))
                        && shaped.HasClusterTracking ? shaped.Properties.LetterSpacing ?? 0 : 0;

                width += advance;
                boundaries.Add(new(position + localNext, width, width - trailing));
            }

            position += run.Length;
        }

        return new Metrics([.. boundaries]);
    }
    /// <summary>
    /// Runs are scanned from the end; a drawable run stops the search, while other non-shaped runs
    /// and empty buffers are passed over.
    /// </summary>
    internal static void RemoveTerminalGap(TextRun[] runs)
    {
        for (var runIndex = runs.Length - 1; runIndex >= 0; runIndex--)
        {
            if (runs[runIndex] is not ShapedTextRun shaped)
            {
                if (runs[runIndex] is DrawableTextRun)
                    return;
                continue;
            }

            var buffer = shaped.ShapedBuffer;
            if (buffer.Length == 0)
                continue;
            var start = buffer.IsLeftToRight ? 0 : buffer.Length - 1;
            var step = buffer.IsLeftToRight ? -1 : 1;
            var clusterStart = buffer[start].GlyphCluster;
            // Glyphs are visited from the logical end: the last index for left-to-right, index 0
            // for right-to-left.
            for (var index = buffer.IsLeftToRight ? buffer.Length - 1 : 0;
                 index >= 0 && index < buffer.Length;
                 index += step)
            {
                var character = buffer[index].GlyphCluster - clusterStart;
                if (IsBreak(buffer.Text.Span, character))
                    continue;

                // The first non-break glyph decides: no tracking, an earlier trim, a tab or zero
                // spacing means nothing is removed.
                if (!shaped.HasClusterTracking
                    || shaped.TerminalTrackingRemoved
                    || !CanSpace(buffer.Text.Span, character)
                    || shaped.Properties.LetterSpacing is not { } spacing
                    || spacing == 0)
                {
                    return;
                }

                var cluster = buffer[index].GlyphCluster;
                // Glyphs are copied into a new buffer; the original run is disposed once replaced.
                var replacement = new ShapedBuffer(
                    buffer.Text,
                    buffer.Length,
                    buffer.GlyphTypeface,
                    buffer.FontRenderingEmSize,
                    buffer.BidiLevel);
                for (var glyph = 0; glyph < buffer.Length; glyph++)
                {
                    var info = buffer[glyph];
                    bool clusterGlyph = info.GlyphCluster == cluster;
                    // Same last-glyph-of-cluster rule Apply used, so exactly the spacing it added
                    // comes off and the right-to-left offset is undone.
                    bool clusterEnd = glyph + 1 == buffer.Length || buffer[glyph + 1].GlyphCluster != cluster;
                    replacement[glyph] = new GlyphInfo(info.GlyphIndex, info.GlyphCluster,
                        info.GlyphAdvance - (clusterGlyph && clusterEnd ? spacing : 0),
                        info.GlyphOffset - (clusterGlyph && !buffer.IsLeftToRight
                            ? new Vector(spacing, 0)
                            : default));
                }

                // The flag blocks a second trim and tells CreateMetrics this cluster leaves no
                // gap.
                runs[runIndex] = new ShapedTextRun(replacement, shaped.Properties)
                {
                    HasClusterTracking = true,
                    TerminalTrackingRemoved = true,
                };
                shaped.Dispose();
                return;
            }
        }
    }
    private static bool CanSpace(ReadOnlySpan<char> text, int character) =>
        character >= 0 && character < text.Length && text[character] != '\t' && !IsBreak(text, character);
    /// <summary>
    /// Index out of range is not a break; covers LF, CR, NEL, line separator and paragraph
    /// separator.
    /// </summary>
    private static bool IsBreak(ReadOnlySpan<char> text, int character) =>
        character >= 0 && character < text.Length && text[character] is '\n' or '\r' or '\u0085' or '\u2028' or '\u2029';
}
