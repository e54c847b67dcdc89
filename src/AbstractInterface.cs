/*
 * Declares the abstract console-style front end: each display method turns a data object and
 * command into a returned string, while Print outputs text and Input reads a reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WinBot
{
    public abstract class AbstractInterface
    {
        /// <summary>
        /// Takes a factory rather than a sequence, so the implementation decides when, or whether,
        /// to enumerate the strings.
        /// </summary>
        public abstract string Display_chunks(Func<IEnumerable<string>> view);
        /// <summary>
        /// Data arrives as plain object, so implementations must cast it themselves.
        /// </summary>
        public abstract string Display_contacns(object contacts, string command, string key = "contact", string[] _params = null);
        public abstract string Display_notes(object notes, string command, string key = "note", string[] _params = null);
        public abstract string Display_setting(object settings, string command, string key = "", string[] _params = null);
        public abstract string Display_help(object helps, string command, string key = "", string[] _param = null);

        public abstract void Print(string args);
        public abstract string Input(string request = "");
    }
}
