/*
 * Holds contacts as a dictionary from the Name-normalized contact name to its Record, and turns
 * text commands into edits and display text. Action routes a command, key and parameter list to
 * one of the Fn_/Fun_ handlers. Each handler resolves the contact through Record_exists and passes
 * field work to Record methods such as Action_add, Action_edit and Action_del. Messages and limits
 * come from the shared BotSetting object, which the constructor links to the given interface.
 * To_json and Save_json write the book as indented JSON; Load_json merges a file into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace WinBot
{

    internal class AddressBook : Dictionary<string, Record>
    {
        private AbstractInterface _Interface;
        private BotSetting _botsetting;
        /// <summary>
        /// Divider line used to frame the output of Search_records, View_records and
        /// View_birthdays.
        /// </summary>
        private readonly string sep = "---------------------------------------------------------------";


        /// <summary>
        /// The interface is written onto the object returned by BotSetting.Instance, so a later
        /// AddressBook built with another interface replaces it there as well.
        /// </summary>
        public AddressBook(AbstractInterface _interface)
        {
            _Interface = _interface;
             _botsetting = BotSetting.Instance;
            _botsetting._Interface = _Interface;
        }

        /// <summary>
        /// Picks the name by matching the runtime type name, testing ".Record" first, then ".Name",
        /// then ".String". A Record yields its Name_rec value, a Name its Value, and a plain string
        /// is passed through new Name(...). String input therefore gets the same normalization as
        /// stored keys. Any other type throws the bad_type message.
        /// </summary>
        private string GetName(
            dynamic rec_name)
        {
            string name;

            string type = rec_name.GetType().ToString();
            
            if (type.Contains(".Record"))
            {
                name = rec_name.Name_rec.Value;
            }
            else if (type.Contains(".Name"))
            {
                name = rec_name.Value;
            }
            else if (type.Contains(".String"))
            {
                name = new Name(rec_name).Value;
            }
            else
            {
                throw new ArgumentException(_botsetting.Get_message("bad_type")
                    .Replace("{param}", "rec_name"));
            }
            return name;

        }

        /// <summary>
        /// is_raise selects the mode. With 1 it throws when the name is already present, which is
        /// how the add methods reject duplicates. With -1 it throws when the name is absent. With 0
        /// it returns the Record or null. Keys are compared exactly with ==, after GetName has
        /// normalized the input.
        /// </summary>
        public Record Record_exists(
            dynamic rec_name,
            int is_raise = 0)
        {            
            string name = GetName(rec_name);
            if (this.Count > 0)
            {
                foreach (var aRecord in this)
                {
                    if (aRecord.Key == name)
                    {
                        if (is_raise == 1)
                        {
                            throw new ArgumentException(_botsetting.Get_message("record_ex")
                                .Replace("{vname}", name));
                        }
                        return aRecord.Value;
                    }                    
                }
            }
                
            if (is_raise == -1)
            {
                throw new ArgumentException(_botsetting.Get_message("record_no")
                    .Replace("{vname}", name));
            }
            return null;
        }

        /// <summary>
        /// The key is taken from the record's own Name_rec without GetName. The duplicate check
        /// raises the record_ex message before Dictionary.Add could throw its own exception.
        /// </summary>
        public Record Add_record(
            Record record)
        {
            string name = record.Name_rec.Value;
            
            this.Record_exists(name, is_raise: 1);

            this.Add(name, record);
            return record;
        }

        /// <summary>
        /// A Record passed as rec_name is stored as is, and anything else is wrapped in a new
        /// Record. The record is added to the dictionary before Edit runs. If Edit throws, the
        /// contact stays in the book with only its name.
        /// </summary>
        public Record Add_record(
            dynamic rec_name,
            dynamic phone = null,
            dynamic birthday = null,
            dynamic email = null,
            dynamic fullname = null,
            dynamic address = null,
            dynamic note = null)
        {
            string name = GetName(rec_name);
            this.Record_exists(name, is_raise: 1);

            Record aRecord;
            if (rec_name.GetType().ToString().Contains(".Record"))
            {
                aRecord = rec_name;
            }
            else
            {
                aRecord = new Record(_Interface, rec_name);
            }

            this.Add(name, aRecord);

            aRecord.Edit(phone, birthday, email, fullname, address, note);
            
            return aRecord;
        }

        public Record Delete_record(
            dynamic rec_name)
        {
            string name = GetName(rec_name);

            // With is_raise -1 a missing name throws here, so the Remove below always has a
            // record.
            Record aRecord = Record_exists(name, is_raise: -1);

            this.Remove(aRecord.Name_rec.Value);
            
            return aRecord;
        }

        /// <summary>
        /// Each matching record is rendered without labels and with is_safe_phone set, one per line
        /// after the header and a separator. With no matches the result is the header followed by
        /// two separator lines.
        /// </summary>
        public string Search_records(
            string mask)
        {
            string list_msg = $"{_botsetting.Get_message("con_list")} (search):\n";
            string last = "";

            foreach (var aRecord in this)
            {
                if (aRecord.Value.Is_search(mask))
                {
                    string txt = aRecord.Value.View_record(
                        is_label: false,
                        is_safe_phone: true);
                    last += $"\n{txt}";
                }
            }

            if (last.Length == 0)
            {
                last = $"{list_msg}{sep}\n{sep}";
            }
            else
            {
                last = $"{list_msg}{sep}{last}";

            }

            return last;
        }

        /// <summary>
        /// The search starts at startindex + 1, so each hit moves past the previous one. The
        /// counter starts at -1 and the first hit adds 2. For "a\nb\nc", hits at 1 and 3 give 1 and
        /// then 2, and the next search from 4 ends the loop. An empty string returns -1.
        /// </summary>
        public static int IndexCount(string str, string sr)
        {
            int cnt = -1;
            int startindex = 0;

            while (startindex >= 0 && startindex < str.Length)
            {
                startindex = str.IndexOf(sr, startindex + 1);
                if (startindex >= 0)
                {
                    cnt += cnt == -1 ? 2 : 1;
                }
            }

            return cnt;
        }

        /// <summary>
        /// This is a lazy iterator, so nothing runs until Display_chunks enumerates it. _index
        /// counts rendered lines starting at 1. When _index / _chunk_size reaches a new whole
        /// number, the text gathered so far is yielded and a new chunk starts. With a size of 10
        /// and _index going from 7 to 11, 11/10 = 1 differs from 0, so a chunk is emitted and
        /// _chunk_num becomes 1.
        /// </summary>
        public IEnumerable<string> View_records()
        {
            int _chunk_size = _botsetting.Display_lines;
            int _chunk_num = 0;

            string last = $"{_botsetting.Get_message("con_list")}:";
            int _index = 1;

            foreach (var aRecord in this)
            {
                // Only the first record carries field labels.
                bool is_label = _index == 1;
                string txt = aRecord.Value.View_record(
                    is_label,
                    is_safe_phone: true);
                _index += IndexCount(txt, "\n") + 1;

                last += $"\n{txt}";
                // A Display_lines of zero or less turns chunking off, and everything comes out in
                // the final yield.
                if (_chunk_size > 0)
                {
                    if (_index / _chunk_size != _chunk_num)
                    {
                        yield return last;
                        _chunk_num = _index / _chunk_size;
                        last = "";
                    }
                }

            }

            // An empty book leaves _index at 1, so the header is followed by two separator lines.
            if (_index == 1)
            {
                last += $"\n{sep}\n{sep}";
            }

            // After a chunk boundary on the last record, last is empty and no trailing empty chunk
            // is produced.
            if (last.Length > 0)
            {
                yield return last;
            }
        }

        /// <summary>
        /// A null name or an empty string lists every record, with labels on the first only. A Name
        /// or string is normalized through new Name(...) and must exist, otherwise the record_no
        /// message is thrown.
        /// </summary>
        public string[] List_records(
            dynamic name = null)
        {
            List<string> result = new List<string>();

            string search_name;

            if (name == null)
            {
                search_name = "";
            }
            else
            {
                string _type = name.GetType().ToString();

                if (_type.Contains(".Name"))
                {
                    search_name = name.Value;
                }
                else if (_type.Contains(".String"))
                {
                    search_name = name;
                }
                else
                {
                    throw new ArgumentException(_botsetting.Get_message("bad_type")
                        .Replace("{param}", "name"));
                }
            }

            if (search_name.Length > 0)
            {
                search_name = new Name(search_name).Value;
                Record rec = Record_exists(search_name, is_raise: -1);
                if (rec != null)
                {
                    result.Add(rec.View_record());
                }
            }
            else
            {
                bool is_label = true;
                foreach (var aRecord in this)
                {
                    result.Add(aRecord.Value.View_record(is_label: is_label));
                    is_label = false;
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Records with an empty birthday are skipped. The rest are included when
        /// Days_to_Birthday() is at most the limit. With days = 7, a contact whose birthday is 7
        /// days away is listed and one 8 days away is not.
        /// </summary>
        public string View_birthdays(
            int? days = null)
        {
            int _days = days ?? _botsetting.Number_of_days;
            string list_msg = _botsetting.Get_message("bd_list")
                .Replace("{days}", _days.ToString());

            string last = "";

            foreach (var aRecord in this)
            {
                if (!string.IsNullOrEmpty(aRecord.Value.Birthday_rec.Value))
                {
                    if (aRecord.Value.Days_to_Birthday() <= _days)
                    {
                        last += $"{aRecord.Value.View_record(is_label: false)}\n";
                    }
                }
            }

            if (last.Length > 0)
            {
                // Each matching record ends with a newline, so TrimEnd drops the final one.
                return $"{list_msg}\n{sep}\n{last.TrimEnd()}";
            }
            else
            {
                return _botsetting.Get_message("bd_no")
                    .Replace("{days}", _days.ToString());
            }
        }

        /// <summary>
        /// Returns a sorted copy of the keys, so the caller cannot change the dictionary through
        /// it. The order is that of the default string comparer.
        /// </summary>
        public string[] GetNameContacts()
        {
            List<string> lst = this.Keys.ToList();
            lst.Sort();
            return lst.ToArray(); 
        }

        /// <summary>
        /// Throws the record_no message for an unknown contact instead of returning null.
        /// </summary>
        public Dictionary<string, string> GetContactRec(
            dynamic rec_name)
        {
            string name = GetName(rec_name);
            return Record_exists(name, is_raise:-1).ValueRec;
        }

        public string Fn_add(
            string key, string[] list_params)
        {
            Record aRecord;
            // Parameter 0 always names the contact, and the whole list, including that name, is
            // passed on to the Record action.
            string select_name = _botsetting.Get_param(list_params, 0, "Contact Name", true);

            // The key "contact" creates the contact, failing if it already exists. Any other key
            // adds a field to a contact that must already exist.
            if (key == "contact")
            {
                aRecord = this.Add_record(rec_name: select_name);
            }
            else
            {
                aRecord = this.Record_exists(rec_name: select_name, is_raise:-1);
            }

            return aRecord.Action_add(key, list_params);
        }

        public string Fn_change(
            string key, 
            string[] list_params)
        {
            string select_name = _botsetting.Get_param(list_params, 0, "Contact Name", true);
            return Record_exists(select_name, is_raise:-1).Action_edit(key, list_params);            
        }

        public string Fn_delete(
            string key, 
            string[] list_params)
        {
            string last = "Ok";
            string select_name = _botsetting.Get_param(list_params, 0, "Contact Name", true);
            // This lookup runs for every key, so an unknown contact throws before either branch.
            // Deleting a whole contact returns "Ok".
            Record aRecord = Record_exists(select_name, is_raise: -1);

            if (key == "contact")
            {
                Delete_record(select_name);
            }
            else
            {
                last = aRecord.Action_del(key, list_params);
            }

            return last;
        }

        public string Fn_search(
            string key, 
            string[] list_params)
        {
            // The key is not used. Parameter 0 is the substring handed to Record.Is_search.
            string mask = _botsetting.Get_param(list_params, 0, "Substring", true);
            return Search_records(mask);
        }

        public string Fun_show(
            string key = "contact", 
            string[] list_params = null)
        {
            string last;

            // A name in parameter 0 shows that single contact in full. Without parameters the
            // whole book is passed as the View_records iterator, and the interface decides how to
            // show each chunk.
            if (key == "contact")
            {
                if (list_params != null && list_params.Length > 0)
                {
                    last = Utils.Join_List(this.List_records(list_params[0]), "\n");
                }
                else
                {
                    last = _Interface.Display_chunks(View_records);
                }
            }
            else if (key == "birthdays")
            {
                int days;
                // A non-numeric or missing day count falls back to Number_of_days. For example,
                // "14" gives 14.
                if (list_params != null && list_params.Length > 0 && Utils.IsDecimal(list_params[0]))
                {
                    days = Convert.ToInt32(list_params[0]);
                }
                else
                {
                    days = _botsetting.Number_of_days;
                }

                last = View_birthdays(days);
            }
            else
            {
                last = _botsetting.Get_message("bad_key_com")
                    .Replace("{key}", key)
                    .Replace("{command}", "show");
            }
            return last;
        }

        /// <summary>
        /// An unknown command returns the bad_command text instead of throwing. Exceptions from the
        /// handlers, such as a missing contact, reach the caller.
        /// </summary>
        public string Action(
            string command,
            string key,
            string[] list_params)
        {
            string result;

            if (command == "add")
            {
                result = Fn_add(key, list_params);
            }
            else if (command == "change")
            {
                result = Fn_change(key, list_params);
            }
            else if (command == "delete")
            {
                result = Fn_delete(key, list_params);
            }
            else if (command == "search")
            {
                result = Fn_search(key, list_params);
            }
            else if (command == "show")
            {
                result = Fun_show(key, list_params);
            }
            else
            {
                result = _botsetting.Get_message("bad_command")
                    .Replace("{command}", command);
            }

            return result;

        }

        public string To_json()
        {
            Addr_Book_Json ab_json = new Addr_Book_Json();

            List <Rec_Json> records = new List<Rec_Json> ();

            // Builds one Rec_Json per record in dictionary enumeration order, copying the stored
            // values of every field.
            foreach (var aRecord in this)
            {
                Rec_Json Rec_json = new Rec_Json();
                Rec_json.Set_values(
                    aRecord.Value.Name_rec.Value,
                    aRecord.Value.Phones_lst.Value,
                    aRecord.Value.Birthday_rec.Value,
                    aRecord.Value.Emails_lst.Value,
                    aRecord.Value.FullName_rec.Value,
                    aRecord.Value.Address_rec.Value,
                    aRecord.Value.Note_rec.Value);
                records.Add(Rec_json);
            }
            ab_json.records = records.ToArray();

            var options = new JsonSerializerOptions { WriteIndented = true };
            return JsonSerializer.Serialize(ab_json, options);
        }

        public void Save_json(
            string filename)
        {
            // GetDirectoryName gives an empty string for a bare file name, and then no folder is
            // created. An existing file is overwritten.
            string directory_name = System.IO.Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(directory_name))
            {
                System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(directory_name);
                if (!folder.Exists)
                {
                    folder.Create();
                }
            }
            string newJson = To_json();
            System.IO.File.WriteAllText(filename, newJson, Encoding.UTF8);
        }

        public bool Load_json(
            string filename)
        {
            // A missing file returns false and leaves the book unchanged.
            if (!System.IO.File.Exists(filename))
            {
                return false;
            }

            string jsonString = System.IO.File.ReadAllText(filename, Encoding.UTF8);
            // IncludeFields also reads public fields; Addr_Book_Json and Rec_Json hold their data
            // in properties such as records and name, which are read either way.
            var options = new JsonSerializerOptions { IncludeFields = true };

            Addr_Book_Json ab_json = JsonSerializer.Deserialize<Addr_Book_Json>(jsonString, options);

            // Deserialize returns null only for a JSON null literal. Malformed text throws instead
            // of reaching this check.
            if (ab_json == null)
            {
                return false;
            }

            foreach (var rec in ab_json.records)
            {
                // Loading merges into the current book. A name already present, after the same
                // normalization, keeps its current record, and the file entry is skipped. Phones
                // and emails are passed as the strings built by Phone_string and Email_string,
                // which Record.Edit then reads.
                if (this.Record_exists(rec.name) == null)
                {
                    this.Add_record(
                        rec.name,
                        rec.Phone_string(),
                        rec.birthday,
                        rec.Email_string(),
                        rec.fullname,
                        rec.address,
                        rec.note
                        );
                }
            }
            return true;
        }
    }
}
