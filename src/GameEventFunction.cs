/*
 * Marker attribute with no members, permitted only on methods.
 */
using System;
[AttributeUsage(AttributeTargets.Method)]
public class GameEventFunction : Attribute
{
}
