/*
 * Holds eighteen process-wide static Hashtable slots. Each slot starts out null, and nothing in
 * this type assigns or locks them, so every reader must handle null and shared access.
 */
using System.Collections;

internal class KeyTableCache
{
    /// <summary>
    /// Each slot is independent, so setting one leaves the other seventeen unchanged.
    /// </summary>
    internal static Hashtable KeyTable01;
    internal static Hashtable KeyTable02;
    internal static Hashtable KeyTable03;
    internal static Hashtable KeyTable04;
    internal static Hashtable KeyTable05;
    internal static Hashtable KeyTable06;
    internal static Hashtable KeyTable07;
    internal static Hashtable KeyTable08;
    internal static Hashtable KeyTable09;
    internal static Hashtable KeyTable10;
    internal static Hashtable KeyTable11;
    internal static Hashtable KeyTable12;
    internal static Hashtable KeyTable13;
    internal static Hashtable KeyTable14;
    internal static Hashtable KeyTable15;
    internal static Hashtable KeyTable16;
    internal static Hashtable KeyTable17;
    internal static Hashtable KeyTable18;
}
