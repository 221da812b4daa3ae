/*
 * Hashes a string's UTF-8 bytes with SHA-256 into Base64, and builds random strings from
 * characters picked by indices drawn from one shared cryptographic generator.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

internal static class Sha256Base64Hasher {
    private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

    /// <summary>
    /// Draws are rejected at or above the largest multiple of the bound, so every index is equally
    /// likely; for bound 10, limit is 4294967290.
    /// </summary>
    private static int NextIndex(int maxExclusive) {
        if (maxExclusive < 0) {
            throw new ArgumentOutOfRangeException(nameof(maxExclusive));
        }
        // Bounds 0 and 1 need no draw.
        if (maxExclusive <= 1) {
            return 0;
        }
        byte[] buffer = new byte[4];
        uint bound = (uint)maxExclusive;
        uint limit = uint.MaxValue - (uint.MaxValue % bound);
        uint value;
        do {
            random.GetBytes(buffer);
            value = BitConverter.ToUInt32(buffer, 0);
        } while (value >= limit);
        return (int)(value % bound);
    }

    internal static string ComputeHash(string input) {
        using (SHA256Managed sha256 = new SHA256Managed()) {
            byte[] bytes = Encoding.UTF8.GetBytes(input);
            // The 32-byte digest always encodes to 44 Base64 characters.
            return Convert.ToBase64String(sha256.ComputeHash(bytes));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string GenerateRandomString(int length = 16) {
        string result = string.Empty;
        // A zero or negative length yields an empty string.
        for (int i = 0; i < length; i++) {
            int index = NextIndex(Module.p<string>(-765326961).Length);
            char c = Module.o<string>(19592238)[index];
            result += c.ToString();
        }
        return result;
    }
}

public class Placeholder {
    public Placeholder() {
    }
}
