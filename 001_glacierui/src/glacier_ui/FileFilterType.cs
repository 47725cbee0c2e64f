/*
 * Five file filter targets, numbered 0–4; the default value is Name.
 */
namespace glacier_ui
{
    public enum FileFilterType
    {
        Name,
        Size,
        Attributes,
        CreationTime,
        ModificationTime
    }
}
