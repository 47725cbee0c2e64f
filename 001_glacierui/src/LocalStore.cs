/*
 * Lazily creates one shared LocalStore, rooted at a path under the settings folder, using
 * double-checked locking.
 */
using System.IO;
using System.Threading;

public class LocalStore : PatternHost {
   private LocalStore()
      : base(Path.Combine(PersistentSettings.SettingsFolder, StringTable.a(29513)))
   {
   }

   public static LocalStore Instance
   {
      get
      {
         if (LocalStore.instance == null) {
            object obj = LocalStore.syncRoot;
            bool lockTaken = false;
            try {
               Monitor.Enter(obj, ref lockTaken);
               // Rechecking under the lock stops two threads that both saw null from each
               // constructing a store.
               if (LocalStore.instance == null)
                  LocalStore.instance = new LocalStore();
            }
            finally {
               if (lockTaken)
                  Monitor.Exit(obj);
            }
         }
         return LocalStore.instance;
      }
   }

   /// <summary>
   /// Volatile lets threads reading outside the lock see the fully assigned instance.
   /// </summary>
   private static volatile LocalStore instance = (LocalStore)null;
   private static object syncRoot = new object();
}
