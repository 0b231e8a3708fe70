/*
 * Computes 32-bit string hashes in three ways. Each loop mixes character codes into int
 * accumulators that wrap on overflow under the default unchecked context. Null gives 0 in the
 * first two methods.
 */
namespace Symenex.IQ.Build
{
    public static class StringExtensions
    {
        public static int GetFNV1aHashCode(this string s)
        {
            if(s == null)
            {
                return 0;
            }
            // FNV-1a: XOR each character code in, then multiply by the prime. An empty string
            // returns the starting offset unchanged.
            int hash = unchecked((int) 2166136261);
            for (var i = 0; i != s.Length; ++i)
            {
                hash ^= s[i];
                hash *= 16777619;
            }
            return hash;
        }


        public static int GetHashCode32(this string s)
        {
            if(s == null)
            {
                return 0;
            }
            var chars = s.ToCharArray();
            var len32 = chars.Length - 1;

            var hash32 = (5381 << 16) + 5381;
            var hash32_2 = hash32;

            // Each pass takes up to four characters: the first pair is packed high and low into
            // hash32, the second pair into hash32_2, and a missing last partner counts as '\0'.
            // For example, "abc" puts 'a' and 'b' into hash32, and 'c' with '\0' into hash32_2.
            var i = 0;
            while (i <= len32)
            {
                var i0 = chars[i];
                var i1 = (++i > len32) ? '\0' : chars[i];
                hash32 = ((hash32 << 5) + hash32 + (hash32 >> 27)) ^ ((i1 << 16) | i0);
                if (++i > len32)
                    break;
                i0 = chars[i];
                i1 = (++i > len32) ? '\0' : chars[i++];
                hash32_2 = ((hash32_2 << 5) + hash32_2 + (hash32_2 >> 27)) ^ ((i1 << 16) | i0);
            }

            return hash32 + (hash32_2 * 1566083941);
        }
        
        /// <summary>
        /// Has no null check, so null throws. Even-indexed characters feed hash64 and odd-indexed
        /// ones feed hash64_2. Hashing stops at the first '\0', so "ab\0c" hashes the same as "ab".
        /// </summary>
        public static int GetHashCode64(this string s)
        {
            var chars = s.ToCharArray();
            var len64 = chars.Length - 1;

            var hash64 = 5381;
            var hash64_2 = hash64;

            for (var i = 0; i <= len64 && chars[i] != 0; i += 2)
            {
                var i0 = chars[i];
                hash64 = ((hash64 << 5) + hash64) ^ i0;
                if (i + 1 > len64)
                    break;
                var i1 = chars[i + 1];
                if (i1 == 0)
                    break;
                hash64_2 = ((hash64_2 << 5) + hash64_2) ^ i1;
            }
            return hash64 + (hash64_2 * 1566083941);
        }
    }
}
