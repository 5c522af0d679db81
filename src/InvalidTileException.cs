/*
 * Defines an ApplicationException subtype with the three usual constructors: none, a message, and
 * a message with an inner exception.
 */
using UnityEngine;

public class InvalidTileException : System.ApplicationException
{
    public InvalidTileException() { }
    public InvalidTileException(string s) : base(s) { }
    public InvalidTileException(string s, System.Exception ex) : base(s, ex) { }
}
