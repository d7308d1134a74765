using System.Runtime.CompilerServices;

internal static class StringDecoder
{
    internal static string DecodeText(string s)
    {
        char[] array = s.ToCharArray();
        char[] array2 = array;
        int num = array.Length;
        // Walks indices from the last one down to zero, rewriting the copied array in place; empty
        // input goes straight to the return.
        for (;;)
        {
            if (num <= 0)
            {
                return string.Intern(new string(array));
            }
            int num2 = num - 1;
            int num3 = num2;
            // Subtracts 5225 from each char code; results below zero wrap modulo 65536 on the
            // cast, so 5226 becomes 1.
            array[num2] = (char)((int)array2[num3] - 5225);
            array = array2;
            num = num3;
        }
    }
}
