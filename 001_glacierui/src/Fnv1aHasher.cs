/// <summary>
/// Hashes a string's UTF-16 chars into a 32-bit FNV-1a value; null yields zero.
/// </summary>
internal sealed class Fnv1aHasher
{
    internal static uint ComputeFnv1aHash(string value)
    {
        if (value == null)
        {
            return 0u;
        }

        uint num = 2166136261u;
        for (int i = 0; i < value.Length; i++)
        {
            // XOR before multiply; the product wraps modulo 2^32 in unchecked arithmetic.
            num = ((uint)value[i] ^ num) * 16777619u;
        }

        return num;
    }
}
