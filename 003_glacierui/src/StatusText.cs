/// <summary>
/// Maps each of five FilterMode values to its own localized string from StringResources; any other
/// value is logged together with its integer value, and a fallback resource string is returned
/// instead.
/// </summary>
public static class StatusText {
   public static string GetStatusText(FilterMode mode) {
      FilterMode value_8 = mode;
      if (value_8 == FilterMode.a) {
         return StringResources.GetString(16373);
      }
      if (value_8 == FilterMode.b) {
         return StringResources.GetString(16381);
      }
      if (value_8 == FilterMode.c) {
         return StringResources.GetString(16358);
      }
      if (value_8 == FilterMode.d) {
         return StringResources.GetString(18738);
      }
      if (value_8 != FilterMode.e) {
         Logger.Logger.j(StringResources.GetString(16366) + ((int)mode).ToString());
      }
      else {
         return StringResources.GetString(18719);
      }
      return StringResources.GetString(32695);
   }
}
