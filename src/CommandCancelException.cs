/*
 * Exception that Get_param throws when the user answers a prompt with "/q"; it carries the
 * localized cancel message.
 */
using System;

namespace WinBot
{
  public class CommandCancelException : Exception
  {
    public CommandCancelException()
    {
    }

    public CommandCancelException(string message)
        : base(message)
    {
    }

    public CommandCancelException(string message, Exception inner)
        : base(message, inner)
    {
    }
  }
} // WinBot
