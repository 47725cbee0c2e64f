/*
 * Records which byte ranges of a known total length have been collected and can cancel a set of
 * handles once. Add, Overlaps and IsComplete all lock the segment list, so ranges may be added
 * from several threads while completeness is checked.
 */
using System;
using System.Collections.Generic;

public class SegmentTracker
{
    public string Caption;
    public bool Flagged;
    private long _totalLength;
    private CancelHandle[] _cancelHandles;
    private List<ByteRange> _segments = new List<ByteRange>();
    public int Index = -1;

    public SegmentTracker(CancelHandle[] cancelHandles, long totalLength)
    {
        _cancelHandles = cancelHandles;
        _totalLength = totalLength;
    }

    public void Add(ByteRange range)
    {
        lock (_segments)
        {
            // Only an exact repeat of start and length counts as a duplicate; partly overlapping
            // ranges are both kept and both counted.
            if (!this.Overlaps(range.Start, range.Length))
            {
                _segments.Add(range);
            }
        }
    }

    public bool Overlaps(long start, long length)
    {
        lock (_segments)
        {
            foreach (ByteRange segment in _segments)
            {
                if (start == segment.Start && length == segment.Length)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsComplete
    {
        get
        {
            lock (_segments)
            {
                long total = 0;
                foreach (ByteRange segment in _segments)
                {
                    total += segment.Length;
                }
                // Completion means the summed lengths equal the total exactly, e.g. lengths 100
                // and 50 complete a total of 150.
                return total == _totalLength;
            }
        }
    }

    public bool HasCaption
    {
        get
        {
            return !String.IsNullOrEmpty(Caption);
        }
    }

    public void CancelAll()
    {
        CancelHandle[] handles = _cancelHandles;
        if (handles == null)
        {
            return;
        }
        lock (handles)
        {
            // The field is checked again under the lock and cleared after cancelling, so each
            // handle is cancelled only once even when CancelAll is called repeatedly or
            // concurrently.
            if (_cancelHandles == null)
            {
                return;
            }
            CancelHandle[] current = _cancelHandles;
            for (int i = 0; i < current.Length; i++)
            {
                current[i].Cancel();
            }
            _cancelHandles = null;
        }
    }
}
