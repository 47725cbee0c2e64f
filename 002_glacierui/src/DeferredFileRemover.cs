/*
 * Deletes files in the background: the first QueueForRemoval call starts one worker thread, which
 * retries every listed path each half second and drops a path once it no longer exists.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;


/// <summary>
/// 延迟删除文件
/// 后台线程反复尝试删除，文件不存在后移出列表
/// </summary>
public static class DeferredFileRemover
{
    private static object _s_lock = new object();
    private static Thread _s_thread;
    private static List<string> _s_dirs_list = new List<string>();

    /// <summary>
    /// 提交要删除的文件
    /// </summary>
    /// <param name="path"></param>
    public static void QueueForRemoval(string path)
    {
        lock (_s_lock)
        {
            // Created only once; as a background thread it does not keep the process alive at
            // exit.
            if (_s_thread == null)
            {
                _s_thread = new Thread(_ThreadProc);
                _s_thread.IsBackground = true;
                _s_thread.Start();
            }

            if (!_s_dirs_list.Contains(path))
                _s_dirs_list.Add(path);
        }
    }

    // 删除线程
    private static void _ThreadProc()
    {
        // Removed paths are gathered here and taken out after the loop, because the list cannot
        // change while it is enumerated.
        List<string> _remove_list = new List<string>();

        while (true)
        {
            lock (_s_lock)
            {
                if (_remove_list.Count > 0)
                    _remove_list.Clear();

                foreach (var item in _s_dirs_list)
                {
                    try
                    {
                        Diagnostics2.Instance.ErrorReporter("ScanDir: " + item);
                        FileHelper.DeleteFile(item);
                        // A file that still exists stays listed and is retried on the next pass.
                        if (!FileHelper.FileExists(item))
                            _remove_list.Add(item);
                    }
                    catch (IOException e)
                    {
                        Diagnostics2.Instance.ErrorReporter("ScanDirThread: " + e.Message);
                    }
                }

                foreach (var item in _remove_list)
                    _s_dirs_list.Remove(item);
            }

            // Sleeping outside the lock lets QueueForRemoval add paths between passes.
            Thread.Sleep(500);
        }
    }
}
