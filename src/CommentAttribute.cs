/*
 * Property attribute that carries one read-only text string, set once when it is constructed.
 */
using UnityEngine;

public class CommentAttribute : PropertyAttribute
{
    public readonly string comment;

    public CommentAttribute(string comment)
    {
        this.comment = comment;
    }
}
