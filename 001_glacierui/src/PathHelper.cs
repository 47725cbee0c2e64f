/*
 * Holds process-wide static state: the current account record, a base path, the active catalog and
 * the entries picked in a list view. It also has helpers that adjust path strings.
 * CaptureSelection fills the selection list, and SelectedItemsArray, FirstSelected, HasSelection
 * and HasMultipleSelection read it back. Setting Root empties that list, so a selection only
 * belongs to the record that was current when it was captured. The alias members near the end
 * forward to these same fields and helpers, so every name shares one state.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Web;


using Ionic.Zip;
using Ionic.Zlib;
using System.Management;

using System.Collections.Generic;
using Microsoft.Win32;
using System.Net.Sockets;


using System.Security.Cryptography;

using System.Runtime.CompilerServices;

using System.Management.Instrumentation;

using Newtonsoft.Json;



public static class PathHelper  {

  public const string Slash = "/" ;
  public const string ParentDirectory = ".." ;
  public const string Backslash = "\\" ;

  public static Catalog activeHandler = null ;

  /// <summary>
  /// 接続しているアカウント情報
  /// </summary>
  private static EntryRecord root = null ;

  /// <summary>
  /// 接続しているアカウント情報を設定する、実行中にリージョンを切り替える可能性があるので柔軟に設定とする
  /// </summary>
  public static EntryRecord Root {
    // Null is rejected with ArgumentNullException, but any other value clears the selection, even
    // the same record again, so the selection must be captured again after switching.
    set {
      if(null == value) {
        throw new ArgumentNullException(StringTable.a(57284)) ;
      }
      root = value ;
      selectedEntries.Clear() ;
    }
    get {
      return root ;
    }
  }

  public static System.String BasePath ;


  /// <summary>
  /// 複数アイテム取得時に操作対象となるドキュメント
  /// </summary>
  static List<CatalogEntry> selectedEntries = new List<CatalogEntry>() ;

  /// <summary>
  /// 複数アイテム取得時に挙動変更する為の文書数 チェック
  /// </summary>
  public static bool HasMultipleSelection {
    get {
      return selectedEntries.Count > 1 ;
    }
  }


  /// <summary>
  /// システム ドキュメント一覧表示上で選択したドキュメント情報を操作対象
  /// </summary>
  public static void CaptureSelection(ListView listView) {
    // Clearing first means that a null SelectedItems leaves an empty selection after the error is
    // logged, never the previous one.
    selectedEntries.Clear() ;
    if(null == listView.SelectedItems) {
      Logger.Instance.Error(StringTable.a(57125)) ;
      return ;
    }
    // Each Tag adds one entry or a whole array, and other tags are skipped; order follows
    // SelectedItems, so FirstSelected is the first one captured. Example: tags a and [b, c] give
    // three entries and HasMultipleSelection is true.
    foreach(ListViewItem item in listView.SelectedItems) {
      if(null != (item.Tag as CatalogEntry)) {
        selectedEntries.Add(item.Tag as CatalogEntry) ;
      }
      // A null Tag fails the is test, so it adds nothing.
      if(item.Tag is CatalogEntry[]) {
        selectedEntries.AddRange(item.Tag as CatalogEntry[]) ;
      }
    }
  }


  /// <summary>
  /// 複数アイテム時の操作対象参照
  /// </summary>
  public static CatalogEntry[] SelectedItemsArray {
    get {
      // ToArray builds a new array on each read, so a caller changing it does not touch the stored
      // list.
      return selectedEntries.ToArray();
    }
  }

  /// <summary>
  /// 単一アイテム時の操作対象参照
  /// </summary>
  public static CatalogEntry FirstSelected {
    get {
      if(selectedEntries.Count > 0) {
        return selectedEntries[0] ;
      }

      return null ;
    }
  }

  /// <summary>
  /// 単一アイテム選択判定
  /// </summary>
  public static bool HasSelection {
    get {
      return null != FirstSelected ;
    }
  }



  /// <summary>
  /// Null or empty input gives false.
  /// </summary>
  public static bool HasTrailingSlash(string path) {
    return
      ! string.IsNullOrEmpty(path) &&
      path.EndsWith(StringTable.a(22296)) ;
  }

  /// <summary>
  /// Null or empty input gets the suffix appended, and null concatenated with a string yields just
  /// the suffix.
  /// </summary>
  public static string EnsureTrailingSlash(string path) {
    if(
      ! string.IsNullOrEmpty(path) &&
      path.EndsWith(StringTable.a(22296))
    ) {
      return path ;
    }

    return path + StringTable.a(22296) ;
  }

  public static string EnsureTrailingBackslash(string path) {
    if(
      ! string.IsNullOrEmpty(path) &&
      path.EndsWith(StringTable.a(22294))
    ) {
      return path ;
    }

    return path + StringTable.a(22294) ;
  }

  public static string EnsureLeadingSlash(string path) {
    // There is no empty check here, so a null path throws NullReferenceException.
    if(path.StartsWith(StringTable.a(22296))) {
      return path ;
    }

    return path.Insert(0, StringTable.a(22296)) ;
  }


  /// <summary>
  /// % "<>和 HTML 元素文字
  /// </summary>
  public static string EscapeUrlPath(string path) {
    // Empty input gives null, not an empty string.
    if(string.IsNullOrEmpty(path)) {
      return null ;
    }

    // The three Replace calls run in order, each working on the output of the previous one after
    // EscapeUriString.
    return System.Uri.EscapeUriString(path).Replace(StringTable.a(22462), StringTable.a(57119)).Replace(StringTable.a(57187), StringTable.a(57185)).Replace(StringTable.a(57189), StringTable.a(57195));
  }

  #region Names the other parts call the selection by
  /// <summary>
  /// Setting Context or CurrentFolder goes through the Root setter, so it also clears the
  /// selection.
  /// </summary>
  public static EntryRecord Context { get { return Root; } set { Root = value; } }
  public static EntryRecord SelectedPage { get { return Root; } }
  public static EntryRecord CurrentFolder { get { return Root; } set { Root = value; } }
  public static string CurrentPath { get { return BasePath; } set { BasePath = value; } }
  public static string aup { get { return BasePath; } }
  public static Catalog Catalog { get { return activeHandler; } set { activeHandler = value; } }
  public static CatalogEntry[] SelectedItems { get { return SelectedItemsArray; } }
  public static bool HasItemSelection { get { return HasSelection; } }
  /// <summary>
  /// Only the backslash suffix from EnsureTrailingBackslash is added; nothing else in the path
  /// changes.
  /// </summary>
  public static string NormalizePath(string path) { return EnsureTrailingBackslash(path); }
  public static string c(string path) { return EnsureTrailingBackslash(path); }
  public static string f(string path) { return EscapeUrlPath(path); }
  public static void g(string path, string destination, string text) { SaveTextFile(path, destination, text); }
  #endregion

  /// <summary>
  /// The text is written at path, replacing any file there, and then moved to destination; if the
  /// write throws, no move is attempted.
  /// </summary>
  public static void SaveTextFile(string path, string destination, string text) {
    System.IO.File.WriteAllText(path, text);
    FileSystemHelper.MoveFile(path, destination);
    return;
  }

}
