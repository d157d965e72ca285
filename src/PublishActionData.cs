/*
 * Pairs a date string with a flag marking whether an action is required.
 */
using UnityEngine;
public class PublishActionData
{
    public string date;
    public bool requiredAction;

    public PublishActionData(string d, bool b)
    {
        this.date = d;
        this.requiredAction = b;
    }
}
