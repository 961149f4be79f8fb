/*
 * Turns a status text of a project into the message shown for it; the controller sets it.
 */
using System;

internal static class PlcNotifications
{
    public static Func<int, string, string, string> EvaluateStatus;
}
