using System;
using System.Collections.Generic;
using System.Runtime;

/// <summary>
/// Defines which ranges of file have been transfered and which have not 
/// </summary>
public class UploadSession
{
    /// <summary>
    /// Result id of the session, empty until it is set.
    /// </summary>
    public string ResultId;

    public bool IsConfirmed;

    /// <summary>
    /// let's throw up the finish line.
    /// </summary>
    private long totalSize;

    /// <summary>
    /// Tasks that can be cancelled with the session
    /// </summary>
    private ChunkedUploadTask[] tasks;
    /// <summary>
    /// Range of blocks that have already been handled
    /// </summary>
    private List<FileEntry2> blocks = new List<FileEntry2>();

    public int LastIndex = -1;


    public UploadSession(ChunkedUploadTask[] cancelables, long totalSize)
    {
        this.tasks = cancelables;
        this.totalSize = totalSize;
    }

    /// <summary>
    /// Adds a new range to the session.  Guaranteed to be atomic.
    /// </summary>
    /// <param name="newBlock">New block.</param>
    public void AddBlock(FileEntry2 newBlock)
    {
        // ExistsAlready takes the same lock; Monitor locks are reentrant, so the nested lock on
        // this thread does not block.
        lock (this.blocks)
        {
            // Only an exact start and length match counts as a duplicate. Overlapping ranges with
            // other bounds are both kept, and both count toward the total in Done.
            if (!this.ExistsAlready(newBlock.Start, newBlock.Length))
                this.blocks.Add(newBlock);
        }
    }

    /// <summary>
    /// Does this session already know about the specified chunk of transferred data?
    /// </summary>
    public bool ExistsAlready(long start, long length)
    {
        lock (this.blocks)
        {
            foreach (FileEntry2 blk in this.blocks)
            {
                // If they have the same start and the same length, then we know about it already!
                if (start == blk.Start && length == blk.Length)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Is this session finished yet
    /// </summary>
    /// <value><c>true</c> if done; otherwise, <c>false</c>.</value>
    public bool Done
    {
        get
        {
            lock (this.blocks)
            {
                // sum up the values
                long len = 0;

                // The summed lengths must equal totalSize exactly. For a total of 10, ranges of 5
                // and 5 are done, and a sum that overshoots never is. With a total of 0 and no
                // blocks the session counts as done at once.
                foreach (FileEntry2 blk in this.blocks)
                {
                    len += blk.Length;
                }

                // If it balances then we are done!
                return len == totalSize;
            }
        }
    }

    /// <summary>
    /// True once a result id has been set
    /// </summary>
    /// <summary>
    /// The parts recorded so far.
    /// </summary>
    public FileEntry2[] Blocks
    {
        get
        {
            lock (this.blocks)
            {
                return this.blocks.ToArray();
            }
        }
    }

    public bool Had
    {
        get
        {
            return !string.IsNullOrEmpty(ResultId);
        }
    }

    /// <summary>
    /// Cancel all the tasks of the session and forget them
    /// </summary>
    #region Names the other parts call these by
    public string czc { get { return ResultId; } set { ResultId = value; } }
    public string ank { get { return ResultId; } set { ResultId = value; } }
    public string UploadId { get { return ResultId; } set { ResultId = value; } }
    public string aej { get { return ResultId; } set { ResultId = value; } }
    public string Label { get { return ResultId; } set { ResultId = value; } }
    public bool HasLabel { get { return Had; } }
    public bool cs_ { get { return Had; } }
    public bool dm_ { get { return Had; } }
    public bool anl { get { return IsConfirmed; } set { IsConfirmed = value; } }
    public void a(FileEntry2 newBlock) { AddBlock(newBlock); }
    public bool b(long start, long length) { return ExistsAlready(start, length); }
    public void Close() { Cancel(); }
    #endregion

    public void Cancel()
    {
        if (tasks != null)
        {
            lock (tasks)
            {
                foreach (ChunkedUploadTask task in tasks)
                    task.Cancel();

                // Dropping the tasks makes any later Cancel call do nothing.
                tasks = null;
            }
        }
    }
}
