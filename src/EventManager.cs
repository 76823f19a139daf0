/*
 * Keeps a process-wide table that maps each event code to a list of handlers, and calls every
 * handler registered for a code when that code is sent, passing the same argument array to each of
 * them.
 */
using System.Collections.Generic;
using System;

public static class EventManager
{
    private static Dictionary<int, List<Callback>> eventTable = new Dictionary<int, List<Callback>>();

    /// <summary>
    /// Duplicates are not checked, so registering one handler twice makes it run twice per send,
    /// and one removeEvent call undoes only one of those registrations.
    /// </summary>
    public static void addEvent(int eventCode, Callback handler)
    {
        if (eventTable.ContainsKey(eventCode))
        {
            eventTable[eventCode].Add(handler);
        }
        else
        {
            List<Callback> list = new List<Callback>();
            list.Add(handler);
            eventTable.Add(eventCode, list);
        }
    }

    public static void removeEvent(int eventCode, Callback handler)
    {
        List<Callback> list;
        if (eventTable.TryGetValue(eventCode, out list))
        {
            if (list.Contains(handler))
            {
                list.Remove(handler);
            }
            // Drops the code's entry once its last handler is gone, so the table never keeps an
            // empty list.
            if (list.Count == 0)
            {
                eventTable.Remove(eventCode);
            }
        }
    }

    public static void clearEvent(int eventCode)
    {
        eventTable.Remove(eventCode);
    }

    public static void sendEvent(int eventCode, object[] args)
    {
        List<Callback> list;
        eventTable.TryGetValue(eventCode, out list);
        if (list != null)
        {
            // Iterates a copy, so a handler that adds or removes for the same code during dispatch
            // changes the next send; this one runs the handlers registered when it began.
            foreach (Callback handler in list.ToArray())
            {
                // A handler that throws is logged with its event code, and the handlers after it
                // still run.
                try
                {
                    handler(args);
                }
                catch (Exception e)
                {
                    Debuger.LogError("EventCode=" + eventCode + "\n" + e.ToString());
                }
            }
        }
    }

    public static void sendEvent(int eventCode)
    {
        // Handlers receive null here rather than an empty array.
        sendEvent(eventCode, null);
    }
}
