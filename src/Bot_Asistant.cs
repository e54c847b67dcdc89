/*
 * Turns text commands into responses for a contact-book assistant, using settings held in
 * BotSetting.Instance and an address book, both saved as JSON under the user profile's
 * bot_assistant/save folder. Parcer takes a raw string or a pre-split string array, picks the
 * command word, and handles hello and exit itself, while every other command goes to Fun_action.
 * Fun_action chooses a key, either an explicit "--key" argument or the command's default from
 * funcs_dict. It then looks up the handler delegate in keys_dict and invokes it. The com_key field
 * is shared along this path and is reset at the start of each Parcer call, and the address book
 * and help objects are created lazily on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace WinBot
{
    internal class Bot_Asistant
    {
        /// <summary>
        /// Set to true by Fun_hello and to false by Fun_exit, so the caller can tell whether the
        /// conversation is still open.
        /// </summary>
        public bool interactive_mode { get; set; }

        private AbstractInterface _Interface;
        /// <summary>
        /// Key chosen for the current command, written by Fun_action and cleared by Parcer before
        /// each non-empty command.
        /// </summary>
        private string com_key = "";
        private BotSetting _botsetting;
        private string _home_directory;

        private AddressBook addressbook;
        private BotHelp bothelp;
        /// <summary>
        /// Maps each known command word to its default key, which is used when no "--key" argument
        /// is given; an empty string means no default.
        /// </summary>
        private Dictionary<string, string> funcs_dict = new Dictionary<string, string>();
        /// <summary>
        /// Same words as the funcs_dict keys, kept as a list so Parcer can pass them to
        /// Utils.Get_matches for "maybe you meant" suggestions.
        /// </summary>
        private List<string> func_list = new List<string>();
        /// <summary>
        /// Two-level dispatch table, command then key, whose values are Func&lt;String, String,
        /// string[], String&gt; delegates stored as Object and invoked through dynamic in
        /// Fun_action.
        /// </summary>
        private Dictionary<string, Dictionary<string, Object>> keys_dict = new Dictionary<string, Dictionary<string, Object>>();

        public Bot_Asistant(AbstractInterface _interface)
        {
            _Interface = _interface;
            // Settings are a shared singleton, so the interface is attached to it here rather than
            // owned by this object.
            _botsetting = BotSetting.Instance;
            _botsetting._Interface = _Interface;
            _home_directory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
            _home_directory = System.IO.Path.Combine(_home_directory, "bot_assistant", "save");
            addressbook = null;
            bothelp = null;
            // Settings must be loaded before any message lookup; the two dispatch tables are
            // filled next, and Fun_action and Parcer depend on both.
            Load_setting();
            Set_funcs();
            Set_keys();
        }

        public void Load_setting()
        {
            _botsetting.Load_json(System.IO.Path.Combine(_home_directory, "Setting.json"));
        }

        public void Check_addressbook()
        {
            // The address book is created and loaded from disk only on first use, and every caller
            // that touches it runs this check first.
            if (addressbook == null) {
                addressbook = new AddressBook(_Interface);
                addressbook.Load_json(System.IO.Path.Combine(_home_directory, "AddressBook.json"));
            }
        }

        public void Check_bothelp()
        {
            if (bothelp == null) {
                bothelp = new BotHelp(_Interface);
            }
        }

        public void Save_classes()
        {
            Save_setting();
            Save_contacts();
        }

        public void Save_contacts()
        {
            // If the address book was never loaded, nothing is written, so the saved file is not
            // replaced by an empty book.
            if (addressbook != null) {
                addressbook.Save_json(Path.Combine(_home_directory, "AddressBook.json"));
            }
        }

        public void Save_setting()
        {
            if (_botsetting != null) {
                _botsetting.Save_json(Path.Combine(_home_directory, "Setting.json"));
            }
        }

        public String Fun_hello(String command, String[] list_params)
        {
            interactive_mode = true;
            // A hello message with at least two lines gives the greeting (line one) and the
            // closing prompt (line two); with fewer lines, both fall back to built-in English
            // text.
            String[] texts = Utils.Split(_botsetting.Get_message("hello"), "\n");
            string result = (texts.Length > 1) ? texts[0] + "\n" : "Hello!\n";
            // Upcoming birthdays are shown whenever the display setting is not None, looking ahead
            // by the configured number of days.
            if (_botsetting.Display_birthdays != BotSetting.Display_Birthdays.None) {
                Check_addressbook();
                result += addressbook.View_birthdays(_botsetting.Number_of_days) + "\n";
            }
            return result + ((texts.Length > 1) ? texts[1] : "How can I help you?");
        }

        public String Fun_exit(String command, String[] list_params)
        {
            interactive_mode = false;
            return _botsetting.Get_message("good_bye");
        }

        public String Fn_contact_action(String command, String key, String[] list_params)
        {
            String result = "";
            Check_addressbook();
            // This is a substring test on one string; of the commands routed here (add, change,
            // delete, search, show), only show and search match, so those go to the display path
            // and the rest go to the address book.
            if ("show search".Contains(command)) {
                result = _Interface.Display_contacns(addressbook, command, key, list_params);
            } else {
                result = addressbook.Action(command, key, list_params);
            }
            return result;
        }

        public String Fn_setting_action(String command, String key, String[] list_params)
        {
            // Reached both for "show --setting", where the first parameter becomes a display
            // filter, and for "setting --<name>", where the command is "setting" and the value is
            // applied.
            if (command == "show") {
                String s = (list_params.Length > 0) ? list_params[0] : "";
                return _Interface.Display_setting(_botsetting, command, s, list_params);
            }
            _botsetting.Set_setting(command, key, list_params);
            return "Ok";
        }

        public String Fn_save_action(String command, String key, String[] list_params)
        {
            // Any key other than contacts or setting, including the default "all", saves both.
            if (key == "contacts") Save_contacts();
            else if (key == "setting") Save_setting();
            else Save_classes();
            return "Ok";
        }

        public String Fn_help_action(String command, String key, String[] list_params)
        {
            Check_bothelp();
            return _Interface.Display_help(bothelp, command, key, list_params);
        }

        public String Fun_action(String command, String[] list_params)
        {
            String result;
            List<String> _params = new List<String>();
            String _k;
            // A first parameter starting with "--" is the key and is removed from the parameters.
            // For example, "add --phone John 123" gives key "phone" and params [John, 123], while
            // "add John" keeps [John] and marks the key as unset with "--".
            if (list_params.Length > 0)
            {
                _k = list_params[0];
                if (_k.StartsWith("--", StringComparison.Ordinal))
                {
                    _k = _k.Substring(2);
                    com_key = _k;
                    for (int i = 1; i < list_params.Length; i++) _params.Add(list_params[i]);
                }
                else
                {
                    _k = "--";
                    for (int i = 0; i < list_params.Length; i++) _params.Add(list_params[i]);
                }
            }
            else {
                _k = "--";                
            }

            // An unset key takes the command's default from funcs_dict, so "add John" resolves to
            // key "contact"; an explicit key skips this lookup.
            if ((_k == "--") && (funcs_dict.TryGetValue(command, out _k))) {
                com_key = _k;
            }
            
            // An unknown command or key returns the bad_key_com message with both filled in. This
            // includes a plain "setting", whose default key "" has no handler.
            if (!keys_dict.TryGetValue(command, out Dictionary<string, Object> keys) || !keys.TryGetValue(com_key, out Object fnNext))
            {
                return _botsetting.Get_message("bad_key_com").Replace("{key}", com_key).Replace("{command}", command);
            }
            
            try
            {
                result = (fnNext as dynamic).Invoke(command, com_key, _params.ToArray());
            }
            catch (Exception e)
            {
                // Exceptions thrown by a handler are returned as the response text, so one bad
                // command does not end the session.
                result = e.Message;
            }
            return result;
        }

        private void Set_funcs()
        {
            funcs_dict.Clear();
            // Dictionary.Add throws on a duplicate, so each command word may appear only once
            // here.
            funcs_dict.Add("hello", "");
            funcs_dict.Add("exit", "");
            funcs_dict.Add("add", "contact");
            funcs_dict.Add("change", "contact");
            funcs_dict.Add("delete", "contact");
            funcs_dict.Add("search", "contact");
            funcs_dict.Add("show", "contact");
            funcs_dict.Add("help", "all");
            funcs_dict.Add("setting", "");
            funcs_dict.Add("save", "all");
            func_list.Clear();
            foreach (String key in funcs_dict.Keys) {
                func_list.Add(key);
            }
        }

        private void Set_keys()
        {
            Dictionary<string, Object> kvp = new Dictionary<string, object>();

            // The local function captures the variable kvp rather than its current value, so each
            // later reassignment of kvp sends the next calls into a fresh dictionary. Reusing a
            // dictionary would make Add throw on a repeated key.
            void Set_dynamic(String key, Func<String, String, string[], String> fn_action) {
                kvp.Add(key, fn_action);
            }

            keys_dict.Clear();

            Set_dynamic("contact", Fn_contact_action);
            Set_dynamic("phone", Fn_contact_action);
            Set_dynamic("birthday", Fn_contact_action);
            Set_dynamic("email", Fn_contact_action);
            Set_dynamic("fullname", Fn_contact_action);
            Set_dynamic("address", Fn_contact_action);
            Set_dynamic("note", Fn_contact_action);

            keys_dict.Add("add", kvp);

            kvp = new Dictionary<string, object>();
            Set_dynamic("contact", Fn_contact_action);
            Set_dynamic("phone", Fn_contact_action);
            Set_dynamic("birthday", Fn_contact_action);
            Set_dynamic("email", Fn_contact_action);
            Set_dynamic("fullname", Fn_contact_action);
            Set_dynamic("address", Fn_contact_action);
            Set_dynamic("note", Fn_contact_action);

            keys_dict.Add("change", kvp);

            kvp = new Dictionary<string, object>();
            Set_dynamic("contact", Fn_contact_action);
            Set_dynamic("phone", Fn_contact_action);
            Set_dynamic("email", Fn_contact_action);

            keys_dict.Add("delete", kvp);

            kvp = new Dictionary<string, object>();
            Set_dynamic("contact", Fn_contact_action);

            keys_dict.Add("search", kvp);

            kvp = new Dictionary<string, object>();
            Set_dynamic("contact", Fn_contact_action);
            // "show --birthdays" goes to the contact handler, which displays it because the
            // command is show.
            Set_dynamic("birthdays", Fn_contact_action);
            Set_dynamic("setting", Fn_setting_action);

            keys_dict.Add("show", kvp);

            kvp = new Dictionary<string, object>();
            Set_dynamic("all", Fn_help_action);

            keys_dict.Add("help", kvp);

            kvp = new Dictionary<string, object>();
            Set_dynamic("request_details", Fn_setting_action);
            Set_dynamic("display_birthdays", Fn_setting_action);
            Set_dynamic("number_of_days", Fn_setting_action);
            Set_dynamic("display_lines", Fn_setting_action);
            Set_dynamic("language", Fn_setting_action);
  
            keys_dict.Add("setting", kvp);

            kvp = new Dictionary<string, object>();
            Set_dynamic("all", Fn_save_action);
            Set_dynamic("contacts", Fn_save_action);
            Set_dynamic("setting", Fn_save_action);

            keys_dict.Add("save", kvp);
        }

        /// <summary>
        /// Returns the non-default keys of a command, without "contact", or without "all" when
        /// "contact" is absent. For example, "show" gives [birthdays, setting], "save" gives
        /// [contacts, setting], and an unknown command gives an empty array.
        /// </summary>
        public String[] GetKeys(String command)
        {
            List<String> ls = new List<string>();
            if (keys_dict.TryGetValue(command, out Dictionary <string, Object> obj))
            {
                ls = obj.Keys.ToList();
                var ind = ls.IndexOf("contact");
                if (ind == -1) ind = ls.IndexOf("all");
                if (ind != -1) ls.RemoveAt(ind);
            }
            return ls.ToArray();
        }

        public String[] GetNameContacts()
        {
            Check_addressbook();
            return addressbook.GetNameContacts();
        }

        public Dictionary<string, string> GetContact(String name)
        {
            Check_addressbook();
            return addressbook.GetContactRec(name);
        }

        public String Parcer(dynamic command)
        {
            String[] list_command;
            List<String> list_params = new List<String>();
            String result;

            if (command.Length > 0)
            {
                com_key = "";
                // A String[] is used as it is; any other value is split by Utils.Split, so callers
                // may pass either form.
                if (command.GetType().ToString().Contains(".String[]")) list_command = (String[])command;
                else list_command = Utils.Split(command);
                String cm = list_command[0];
                if (!funcs_dict.ContainsKey(cm))
                {
                    // An unknown word gives the un_command message, which is replaced by a
                    // suggestion list whenever Utils.Get_matches finds similar command words.
                    result = _botsetting.Get_message("un_command").Replace("{command}", cm);
                    String[] matches = Utils.Get_matches(cm, func_list.ToArray());
                    if (matches.Length > 0) result = _botsetting.Get_message("maybe_meant").Replace("{maybe}", Utils.Join_List(matches, ", "));
                }
                else
                {
                    for (int i = 1; i < list_command.Length; i++) list_params.Add(list_command[i]);
                    try
                    {
                        // hello and exit have no key tables, so they are called directly instead
                        // of through Fun_action.
                        if (cm == "hello") result = Fun_hello(cm, list_params.ToArray());
                        else if (cm == "exit") result = Fun_exit(cm, list_params.ToArray());
                        else
                            result = Fun_action(cm, list_params.ToArray());
                    }
                    catch (Exception e)
                    {
                        result = e.Message;
                    }
                }
            }
            else  
                result = Fun_hello("hello", null);
            return result;
        }
    }
}
