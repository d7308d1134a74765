/*
 * Stores a serializable product key together with its owner's name, company, contact details and a
 * comment.
 */
using System;

[Serializable]
internal struct ProductInfo2
{
    internal string Key;
    internal string Name;
    internal string Company;
    internal string Email;
    internal string Address;
    internal string Phone;
    internal string Comment;
}
