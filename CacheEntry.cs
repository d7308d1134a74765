using System;
using System.Collections;

/// <summary>
/// One entry of a licence's shared cache: its items and when they were last used.
/// </summary>
internal class CacheEntry
{
	internal DateTime LastUsed = DateTime.UtcNow;
	internal Hashtable Items = new Hashtable();
}
