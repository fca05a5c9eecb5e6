/*
 * Name → command registry of the start-up framework. A name is bound to a command type; the
 * first dispatch of a name creates its command and later dispatches reuse that instance until
 * the binding is removed. Dispatching a name that is not bound (never, or no longer) does
 * nothing, and a command may remove its own binding while it runs.
 */
using System;
using System.Collections.Generic;
using BetaLog;

public static class CommandBinder
{
    private static readonly Dictionary<string, Type> m_Bindings = new Dictionary<string, Type>();
    private static readonly Dictionary<string, ICommand> m_Commands = new Dictionary<string, ICommand>();

    public static void AddBinding<T>(string name) where T : ICommand, new()
    {
        m_Bindings[name] = typeof(T);
        m_Commands.Remove(name);
    }

    public static void DispatchBinding(string name)
    {
        Type type;
        if (!m_Bindings.TryGetValue(name, out type))
        {
            Log.Info("CommandBinder: no binding for " + name);
            return;
        }
        ICommand command;
        if (!m_Commands.TryGetValue(name, out command))
        {
            command = (ICommand)Activator.CreateInstance(type);
            m_Commands[name] = command;
        }
        command.Execute();
    }

    public static void RemoveBinding(string name)
    {
        m_Bindings.Remove(name);
        m_Commands.Remove(name);
    }
}
