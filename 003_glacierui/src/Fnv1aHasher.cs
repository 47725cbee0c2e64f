/// <summary>
/// Hashes each UTF-16 char of a string with 32-bit FNV-1a; null gives 0, empty gives the offset
/// basis.
/// </summary>
internal sealed class Fnv1aHasher
{
    internal static uint ComputeHash(string cbs)
    {
        uint result = 0u;
        if (cbs != null)
        {
            result = 2166136261u;
            for (int i = 0; i < cbs.Length; i++)
            {
                // XOR precedes the multiply, and uint multiplication wraps modulo 2^32.
                result = (cbs[i] ^ result) * 16777619u;
            }
        }
        return result;
    }
}
