/*
 * Models an address book as an array of records, each with a name, birthday, full name, address,
 * note and lists of phone and email entries. Set_values takes the phones and emails as
 * comma-separated strings and splits them through GetPhones and GetEmails. Phone_string and
 * Email_string join them back with ", ". Every constructor fills its properties with empty strings
 * or empty arrays, so a newly built object has no null members.
 */
using System.Collections.Generic;

namespace WinBot
{
    public class Addr_Book_Json  // "records"
    {
        public Rec_Json[] records { get; set; }
        /// <summary>
        /// Starts with a zero-length array, so records has a Length of 0 rather than being null.
        /// </summary>
        public Addr_Book_Json() { records = new Rec_Json[0]; }
    }

    public class Rec_Json
    {
        public string name { get; set; }
        public Phone_Json[] phones { get; set; }
        public string birthday { get; set; }
        public Email_Json[] emails { get; set; }
        public string fullname { get; set; }
        public string address { get; set; }
        public string note { get; set; }

        // Constructor
        public Rec_Json()
        {
            name = string.Empty;
            phones = new Phone_Json[0];
            birthday = string.Empty;
            emails = new Email_Json[0];
            fullname = string.Empty;
            address = string.Empty;
            note = string.Empty;
        }

        // Set member values
        public void Set_values(string _name, string _phones, string _birthday, string _emails, string _fullname, string _address, string _note)
        {
            this.name = _name;
            // Phones and emails each arrive as one string and are split into entries here, while
            // the other fields are stored unchanged.
            this.phones = GetPhones(_phones);
            this.birthday = _birthday;
            this.emails = GetEmails(_emails);
            this.fullname = _fullname;
            this.address = _address;
            this.note = _note;
        }

        // Get phone numbers as single string
        public string Phone_string()
        {
            string _phone = "";
            string _delim = "";
            if (this.phones.Length > 0)
            {
                foreach (Phone_Json phone in this.phones)
                {
                    // The delimiter is empty for the first entry and ", " after it, so the values
                    // "1" and "2" yield "1, 2" with no leading separator.
                    _phone += (_delim + phone.value);
                    _delim = ", ";
                }
            }
            return _phone;
        }

        // Get emails as single string
        public string Email_string()
        {
            string _email = "";
            string _delim = "";
            if (this.emails.Length > 0)
            {
                foreach (Email_Json email in this.emails)
                {
                    _email += (_delim + email.value);
                    _delim = ", ";
                }
            }
            return _email;
        }

        // Set Phone numbers
        static Phone_Json[] GetPhones(string _values)
        {
            // All spaces are removed before splitting on commas, so "050 1, 2" becomes the two
            // entries "0501" and "2". An empty input gives one entry with an empty value, not an
            // empty array.
            string[] _tel_arr = _values.Replace(" ", "").Split(',');
            List<Phone_Json> _phone = new List<Phone_Json>();
            foreach (string _tel in _tel_arr)
            {
                Phone_Json _new_phone = new Phone_Json();
                _new_phone.value = _tel;
                _phone.Add(_new_phone);
            }
            return _phone.ToArray();
        }

        // Set emails
        static Email_Json[] GetEmails(string _values)
        {
            // Works like the phone split: "a@x, b@y" becomes the two entries "a@x" and "b@y".
            string[] _email_arr = _values.Replace(" ", "").Split(',');
            List<Email_Json> _email = new List<Email_Json>();
            foreach (string _addr in _email_arr)
            {
                Email_Json _new_addr = new Email_Json();
                _new_addr.value = _addr;
                _email.Add(_new_addr);
            }
            return _email.ToArray();
        }

    }

    public class Phone_Json // "phones"
    {
        public string value { get; set; }
        public Phone_Json() { value = string.Empty;}
    }

    public class Email_Json // "emails"
    {
        public string value { get; set; }
        public Email_Json() { value = string.Empty; }
    }
}
