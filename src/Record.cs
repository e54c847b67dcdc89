/*
 * Holds one contact: a required name, phone and email lists, and single birthday, full name,
 * address and note values, each wrapped in its own type. Values arrive as dynamic arguments and
 * are routed by their runtime type name through the Get* helpers, which either keep a ready object
 * or build one from a string. The Action_* methods are the command entry points. They pull
 * parameters through the shared BotSetting singleton and either change fields in place or collect
 * new objects and pass them to Edit. View_record, GetRecord and Is_search read all seven fields
 * without null checks, and the constructor assigns every one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WinBot
{
    class Record
    {
        public Name Name_rec { get; set; }
        public Phones Phones_lst { get; set; }
        public Emails Emails_lst { get; set; }
        public Birthday Birthday_rec { get; set; }
        public FullName FullName_rec { get; set; }
        public Address Address_rec { get; set; }
        public Note Note_rec { get; set; }

        /// <summary>
        /// _Interface prints retry messages in the action methods. _botsetting is the shared
        /// BotSetting instance that supplies localized messages and fetches parameters.
        /// </summary>
        AbstractInterface _Interface;
        BotSetting _botsetting;
        /// <summary>
        /// The action methods read indexes 1 to 6 in this order: Phone, Birthday, eMail, FullName,
        /// Address, Note. Both edit and add loops depend on that order.
        /// </summary>
        private readonly string[] fields = {"Name", "Phone", "Birthday", "eMail", "FullName", "Address", "Note"};

        public Record(AbstractInterface _interface, dynamic name, dynamic phone = null, dynamic birthday = null, dynamic email = null, dynamic fullname = null, dynamic address = null, dynamic note = null)
        {
            _Interface = _interface;
            _botsetting = BotSetting.Instance;
            // Each construction overwrites the interface held by the shared singleton, so the most
            // recently built Record sets it for all records.
            _botsetting._Interface = _Interface;

            // The type is matched by a substring of its full name. For example, WinBot.Name
            // contains ".Name" and System.String contains ".String". Anything else, such as an
            // int, throws with the localized bad_type message naming the parameter.
            string Otype = name.GetType().ToString();
            if (Otype.Contains(".Name"))
            {
                Name_rec = name;
            }
            else if (Otype.Contains(".String"))
            {
                Name_rec = new Name(name);
            }
            else
            {
                throw new ArgumentException(_botsetting.Get_message("bad_type").Replace("{param}", "name"));
            }

            // Missing optional values become empty objects built from "", so later code can read
            // .Value and .Count without null checks.
            if (phone == null)
            {
                Phones_lst = new Phones(""); 
            }
            else
            {
                Phones_lst = GetPhones(phone);
            }

            if (email == null)
            {
                Emails_lst = new Emails("");
            }
            else
            {
                Emails_lst = GetEmails(email);
            }

            if (birthday == null)
            {
                Birthday_rec = new Birthday("");
            }
            else
            {
                Birthday_rec = GetBirthday(birthday);
            }

            if (fullname == null)
            {
                FullName_rec = new FullName("");
            }
            else
            {
                FullName_rec = GetFullName(fullname);
            }


            if (address == null)
            {
                Address_rec = new Address("");
            }
            else
            {
                Address_rec = GetAddress(address);
            }

            if (note == null)
            {
                Note_rec = new Note("");
            }
            else
            {
                Note_rec = GetNote(note);
            }
        }
    
        /// <summary>
        /// The ".Phones" test must stay before ".Phone", because WinBot.Phones also contains
        /// ".Phone". Reversing them would wrap an existing list in a new Phones instead of
        /// returning it. A Phones argument is returned itself, so the record then shares that list
        /// object with the caller.
        /// </summary>
        private Phones GetPhones(dynamic phone)
        {
            string Otype = phone.GetType().ToString();
            if (Otype.Contains(".Phones"))
            {
                return phone;
            }
            else if (Otype.Contains(".Phone"))
            {
                return new Phones(phone);
            }
            else if (Otype.Contains(".String"))
            {
                return new Phones(phone);
            }
            else
            {
                throw new ArgumentException(_botsetting.Get_message("bad_type").Replace("{param}", "phone"));
            }
        }

        /// <summary>
        /// Same routing as GetPhones. ".Emails" is tested before ".Email" because the plural type
        /// name also contains the singular.
        /// </summary>
        private Emails GetEmails(dynamic email)
        {
            string Otype = email.GetType().ToString();
            if (Otype.Contains(".Emails"))
            {
                return email;
            }
            else if (Otype.Contains(".Email"))
            {
                return new Emails(email);
            }
            else if (Otype.Contains(".String"))
            {
                return new Emails(email);
            }
            else
            {
                throw new ArgumentException(_botsetting.Get_message("bad_type").Replace("{param}", "email"));
            }
        }

        /// <summary>
        /// Single-value fields accept either their own type, returned as is, or a string, which
        /// that type's constructor handles. The same pattern repeats for full name, address and
        /// note.
        /// </summary>
        private Birthday GetBirthday(dynamic birthday)
        {
            string Otype = birthday.GetType().ToString();
            if (Otype.Contains(".Birthday"))
            {
                return birthday;
            }
            else if (Otype.Contains(".String"))
            {
                return new Birthday(birthday);
            }
            else
            {
                throw new ArgumentException(_botsetting.Get_message("bad_type").Replace("{param}", "birthday"));
            }
        }

        private FullName GetFullName(dynamic fullname)
        {
            string Otype = fullname.GetType().ToString();
            if (Otype.Contains(".FullName"))
            {
                return fullname;
            }
            else if (Otype.Contains(".String"))
            {
                return new FullName(fullname);
            }
            else
            {
                throw new ArgumentException(_botsetting.Get_message("bad_type").Replace("{param}", "fullname"));
            }
        }

        private Address GetAddress(dynamic address)
        {
            string Otype = address.GetType().ToString();
            if (Otype.Contains(".Address"))
            {
                return address;
            }
            else if (Otype.Contains(".String"))
            {
                return new Address(address);
            }
            else
            {
                throw new ArgumentException(_botsetting.Get_message("bad_type").Replace("{param}", "address"));
            }
        }

        private Note GetNote(dynamic note)
        {
            string Otype = note.GetType().ToString();
            if (Otype.Contains(".Note"))
            {
                return note;
            }
            else if (Otype.Contains(".String"))
            {
                return new Note(note);
            }
            else
            {
                throw new ArgumentException(_botsetting.Get_message("bad_type").Replace("{param}", "note"));
            }
        }
        /// <summary>
        /// Редактирование записи по данным пользователя
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="birthday"></param>
        public void Edit(dynamic phone = null, dynamic birthday = null, dynamic email = null, dynamic fullname = null, dynamic address = null, dynamic note = null)
        {
            // Null means "leave unchanged", so a field is emptied by passing an empty string
            // rather than null. Phones and emails are cleared and refilled in place, keeping the
            // same list objects. The scalar fields are replaced by new objects.
            if (phone != null)
            {
                Phones p = GetPhones(phone);
                Phones_lst.Clear();
                Phones_lst.AddRange(p);
            }

            if (email != null)
            {
                Emails e = GetEmails(email);
                Emails_lst.Clear();
                Emails_lst.AddRange(e);
            }

            if (birthday != null)
            {
                Birthday_rec = GetBirthday(birthday);
            }

            if (fullname != null)
            {
                FullName_rec = GetFullName(fullname);
            }

            if (address != null)
            {
                Address_rec = GetAddress(address);
            }

            if (note != null)
            {
                Note_rec = GetNote(note);
            }
        }

        /// <summary>
        /// Получить информацию о записи
        /// </summary>
        public string View_record(bool is_label = false, bool is_safe_phone = false)
        {
            string sep_line = "---------------------------------------------------------------";
            string result = "";
            // is_label puts a separator line before the text and is_safe_phone puts one after it.
            // With both false the result starts at the Contact line. For example, a contact with
            // only a name and one phone gives two lines: Contact and Phones.
            if (is_label)
                result = sep_line + "\n";
            result += "Contact: " + Name_rec.Value;
            int dtb = Birthday_rec.Days_to_Birthday();
            // A negative day count hides the birthday line; Days_to_Birthday gives -1 for an empty
            // birthday.
            if (dtb >= 0)
            {
                string bd_days = _botsetting.Get_message("bd_days").Replace("{dtb}", dtb.ToString());
                result += "\nBirthday: " + Birthday_rec.Value + " " + bd_days;
            }
            // Lists appear only when they hold at least one item, and scalar fields only when
            // their text is non-empty.
            if (Phones_lst.Count > 0)
            {
                result += "\nPhones: " + Phones_lst.Value;
            }
            if (Emails_lst.Count > 0)
            {
                result += "\nEmails: " + Emails_lst.Value;
            }
            if (FullName_rec.Value.Length > 0)
                result += "\nFullName: " + FullName_rec.Value;
            if (Address_rec.Value.Length > 0)
                result += "\nAddress: " + Address_rec.Value;
            if (Note_rec.Value.Length > 0)
                result += "\nNote: " + Note_rec.Value;
            if (is_safe_phone)
                result += "\n" + sep_line;
            return result;
        }

        /// <summary>
        /// Flattens each field to its Value string under a fixed lowercase key. Unlike View_record,
        /// empty fields still appear with empty values, so all seven keys are always present.
        /// </summary>
        public Dictionary<string, string> GetRecord()
        {
            return new Dictionary<string, string>(){
                { "name", Name_rec.Value},
                { "birthday", Birthday_rec.Value},
                { "phones", Phones_lst.Value},
                { "emails", Emails_lst.Value},
                { "fullname", FullName_rec.Value},
                { "address", Address_rec.Value},
                { "note", Note_rec.Value}
            };
        }


        /// <summary>
        /// Fields are tested in the order name, birthday, phones, emails, full name, address, note,
        /// stopping at the first match. The matching rule itself belongs to each field type.
        /// </summary>
        public bool Is_search(string mask)
        {
            if (Name_rec.Is_search(mask))
                return true;
            if (Birthday_rec.Is_search(mask))
                return true;
            if (Phones_lst.Is_search(mask))
                return true;
            if (Emails_lst.Is_search(mask))
                return true;
            if (FullName_rec.Is_search(mask))
                return true;
            if (Address_rec.Is_search(mask))
                return true;
            if (Note_rec.Is_search(mask))
                return true;
            return false;
        }

        public int Days_to_Birthday()
        {
            return Birthday_rec.Days_to_Birthday();
        }

        /// <summary>
        /// Both properties rebuild their result on every read, so they reflect the current fields.
        /// Value gives the plain view without separator lines.
        /// </summary>
        public string Value
        {
            get
            {
                return View_record();
            }
        }

        public Dictionary<string, string> ValueRec
        {
            get
            {
                return GetRecord();
            }
        }

        /// <summary>
        /// For key "contact", indexes 1 to 6 are walked in fields order, each mapped to a lowercase
        /// name; index 3 gives "email". Any other key handles only index 1 and uses the key itself
        /// to pick the field. Phones and emails are appended to, while the other fields are
        /// overwritten. A key that matches no branch sets nothing and still returns "Ok".
        /// </summary>
        public string Action_add(string key, string[] list_params)
        {
            int max_i = key == "contact" ? 6:1;
            int i = 1;
            while (true)
            {
                try
                {
                    // ToLower turns "eMail" into "email" and "FullName" into "fullname", which is
                    // why the branches below compare against lowercase names.
                    string kdata = key == "contact" ? fields[i].ToLower() : key;
                    string data = _botsetting.Get_param(list_params, i, fields[i], false);
                    if (kdata == "phone")
                    {
                        Phones_lst.Append(data);
                    }
                    else if (kdata == "birthday")
                    {
                        Birthday_rec.Value = data;
                    }
                    else if (kdata == "email")
                    {
                        Emails_lst.Append(data);
                    }
                    else if (kdata == "fullname")
                    {
                        FullName_rec.Value = data;
                    }
                    else if (kdata == "address")
                    {
                        Address_rec.Value = data;
                    }
                    else if (kdata == "note")
                    {
                        Note_rec.Value = data;
                    }
                    // i advances only after a value has been stored, so an index whose value was
                    // rejected is retried on the next pass.
                    i += 1;
                    if (i > max_i)
                        break;
                }
                // Выход из режима INPUT
                catch (CommandCancelException)
                {
                    // Cancelling stops the loop but keeps any values already stored, and the
                    // method still returns "Ok".
                    break;
                }
                catch (ArgumentException exc)
                {
                    // Конец списка параметров
                    if (i < list_params.Length)
                    {
                        return exc.Message;
                    }
                    // Последний параметр не верен, вывод ошибки
                    else
                    {
                        // Printing without returning leaves i unchanged, so the loop calls
                        // Get_param again for the same index.
                        _Interface.Print(exc.Message);
                    }
                }
                // Для остальных ошибок - выход с возвратом текст ошибки
                catch (Exception exc)
                {
                    return exc.Message;
                }
            }
            return "Ok";
        }
        /// <summary>
        /// Unlike Action_add, the contact branch stores nothing until all values are gathered, then
        /// applies them through Edit in one step. The first parameter is read before the key is
        /// checked and is reused by every branch.
        /// </summary>
        public string Action_edit(string key, string[] list_params)
        {
            Phone phone = null;
            Email email = null;
            // This first read sits outside any try, so an exception from it is not caught by
            // Action_edit.
            string data = _botsetting.Get_param(list_params, 1, fields[1], false); // Phone
            if (key == "contact")
            {
                Phones phones = null;
                Emails emails = null;
                Birthday birthday = null;
                FullName fullname = null;
                Address address = null;
                Note note = null;

                // Index order follows fields: 1 phone, 2 birthday, 3 email, 4 full name, 5
                // address, 6 note.
                int max_i = 6;
                int i = 1;
                while (true)
                {
                    try
                    {                     
                        // On the first pass data already holds index 1 from the read above. It is
                        // fetched here only after the catch reset it to null.
                        if (data == null)
                            data = _botsetting.Get_param(list_params, i, fields[i], false);
                        // Phones and emails come as comma lists, so each becomes a whole list.
                        if (i == 1)
                            phones = new Phones(data);
                        else if (i == 2)
                            birthday = new Birthday(data);
                        else if (i == 3)
                            emails = new Emails(data);
                        else if (i == 4)
                            fullname = new FullName(data);
                        else if (i == 5)
                            address = new Address(data);
                        else if (i == 6)
                            note = new Note(data);

                        i += 1;

                        if (i > max_i)
                            break;
                        // The next parameter is fetched only after the current one was built; a
                        // value rejected at the prompt is cleared in the catch below, so the same
                        // index is requested again.
                        data = _botsetting.Get_param(list_params, i, fields[i], false);
                    }
                    // Выход из режима INPUT
                    catch (CommandCancelException)
                    {
                        // After a cancel, values not yet reached stay null, and Edit below leaves
                        // those fields unchanged.
                        break;
                    }
                    catch (ArgumentException exc)
                    {
                        // Конец списка параметров
                        if (i < list_params.Length)
                        {
                            return exc.Message;
                        }
                        // Последний параметр не верен, вывод ошибки
                        else
                        {
                            _Interface.Print(exc.Message);
                            data = null;
                        }
                    }
                    // Для остальных ошибок - выход с возвратом текст ошибки
                    catch (Exception exc)
                    {
                        return exc.Message;
                    }
                }
                // Arguments follow Edit's positional order, which puts birthday second and email
                // third, matching the index order of the loop.
                Edit(phones, birthday, emails, fullname, address, note);
            }
            else if ("phone email".Contains(key)) 
            {
                // The new value follows the old one and is required.
                string data_new = _botsetting.Get_param(list_params, 2, key == "phone" ? fields[1] : fields[3],  true); // new phone/email
                // An empty old value means the whole list is replaced by the single new entry; the
                // whole stored list, as the window sends it, is replaced by the new list, each item
                // checked; otherwise only the matching entry is updated.
                if (String.IsNullOrEmpty(data))
                {
                    // Clearing first and then appending one item leaves the list holding exactly
                    // the new entry.
                    if (key == "phone")
                    {
                        phone = new Phone(data_new);
                        Phones_lst.Clear();
                        Phones_lst.Append(phone);
                    }
                    else
                    {
                        email = new Email(data_new);
                        Emails_lst.Clear();
                        Emails_lst.Append(email);
                    }
                }
                else if (data == (key == "phone" ? Phones_lst.Value : Emails_lst.Value))
                {
                    // Going through Edit clears the stored list and refills it from the newly
                    // built one, keeping the same list object on the record.
                    if (key == "phone")
                        Edit(phone: new Phones(data_new));
                    else
                        Edit(email: new Emails(data_new));
                }
                else
                {
                    // Update looks up data in the list and replaces it with data_new. How a
                    // matching entry is found is decided by the list type.
                    if (key == "phone")
                        Phones_lst.Update(data, data_new);
                    else
                        Emails_lst.Update(data, data_new);
                }
            }
            else if (key == "birthday")
            {
                // For scalar keys the first parameter is the new value itself, assigned through
                // the field's Value setter. A key that matches no branch changes nothing but still
                // returns "Ok".
                Birthday_rec.Value = data;
            }
            else if (key == "fullname")
            {
                FullName_rec.Value = data;
            }
            else if (key == "address")
            {
                Address_rec.Value = data;
            }
            else if (key == "note")
            {
                Note_rec.Value = data;
            }
            return "Ok";
        }

        /// <summary>
        /// Only the phone and email keys delete anything. The value is required and is removed from
        /// its list, and any other key returns "Ok" with the record untouched.
        /// </summary>
        public string Action_del(string key, string[] list_params)
        {
            if (key == "phone")
            {
                string data = _botsetting.Get_param(list_params, 1, fields[1],  true); // phone
                Phones_lst.Delete(data);
            }
            else if (key == "email")
            {
                string data = _botsetting.Get_param(list_params, 1, fields[3], true); // email
                Emails_lst.Delete(data);
            }
            return "Ok";
        }
    }
}
