/*
 * Restores text by subtracting one fixed offset from every character and returns an interned
 * string.
 */
using System.Runtime.CompilerServices;

internal class StringDecoder
{
    private StringDecoder()
    {
    }

    internal static string DecodeText(string value)
    {
        int length = value.Length;
        char[] chArray = value.ToCharArray();
        while (true)
        {
            int num2 = --length;
            if (length < 0)
            {
                return string.Intern(new string(chArray));
            }
            // The loop runs from the last character to the first. An empty input returns an empty
            // string at once.
            chArray[num2] = (char) (chArray[num2] - 0x1471);
        }
    }
}
