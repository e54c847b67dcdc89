/*
 * Wraps contact details as checked values. Field keeps a string that passes through Check_value on
 * every assignment and through Get_value on every read. Each subclass overrides these to check and
 * normalize its own kind of input, throwing an ArgumentException with a localized message on bad
 * input. Birthday keeps a DateTime alongside the string. ValueList is a list of fields whose
 * Append refuses a value that is already shown; it splits comma-separated text, builds elements
 * through Create_element and reports through Get_message, both of which Phones and Emails
 * override.
 */
using System;
using System.Collections.Generic;

namespace WinBot
{
  class Field
  {
    protected string _value = "";

    public Field(string value)
    {
      this.Value = value;
    }

    protected virtual string Get_value()
    {
      return _value;
    }

    /// <summary>
    /// The base hook stores the value unchanged.
    /// </summary>
    protected virtual string Check_value(string value)
    {
      return value;
    }

    public string Value
    {
      get { return Get_value(); }
      set { _value = Check_value(value); }
    }

    public bool Is_search(string mask)
    {
      string mask_low = mask.ToLower();

      // Case-insensitive substring match on the displayed value, so for a phone it matches the
      // formatted form.
      return Value.ToLower().Contains(mask_low);
    }
  }

  class Name : Field
  {
    private BotSetting _botsetting = BotSetting.Instance;

    public Name(string name) : base(name)
    {
    }

    /// <summary>
    /// This runs from the base constructor; _botsetting is set by its field initializer, which
    /// runs before the base constructor, so the error paths can read it.
    /// </summary>
    protected override string Check_value(string value)
    {
      if (string.IsNullOrEmpty(value))
      {
        throw new System.ArgumentException(_botsetting.Get_message("name_req"));
      }

      // The 30-character limit is checked on the raw text, before capitalization.
      if (value.Length > 30)
      {
        throw new System.ArgumentException(_botsetting.Get_message("name_30"));
      }

      return Utils.Capitalize(value);
    }
  }

  class Phone: Field
  {
    private BotSetting _botsetting = BotSetting.Instance;

    public Phone(string phone)
      : base(phone)
    {
    }

    /// <summary>
    /// The value is stored stripped and shown formatted; comparisons in ValueList use this
    /// formatted form.
    /// </summary>
    protected override string Get_value()
    {
      return Utils.Format_phone_number(_value);
    }

    protected override string Check_value(string value)
    {
      string strippedPhone = Utils.Sanitize_phone_number(value);

      // Accepts 10, 11 or 12 digits with an optional leading plus, matched against the whole
      // stripped value.
      System.Text.RegularExpressions.Regex validStripPhone = new System.Text.RegularExpressions.Regex(@"^\+?(\d{10}|\d{11}|\d{12})$");

      if (validStripPhone.IsMatch(strippedPhone))
      {
        return strippedPhone;
      }
      else
      {
        // The message shows the value as typed, not the stripped form.
        throw new System.ArgumentException(_botsetting.Get_message("bad_phone").Replace("{value}", value));
      }
    }
  }

  class Email : Field
  {
    private BotSetting _botsetting = BotSetting.Instance;

    public Email(string email)
      : base(email)
    {
    }

    protected override string Get_value()
    {
      if (!string.IsNullOrEmpty(_value))
        return _value;
      else
        return "";
    }

    protected override string Check_value(string value)
    {
      System.Text.RegularExpressions.Regex validEmail = new System.Text.RegularExpressions.Regex(@"(^[a-zA-Z0-9]{1,}[a-zA-Z0-9_.]{1,}@[a-zA-Z]+\.[a-zA-Z]{2,}$)");

      string strEmail = value.Trim();

      // Blank or whitespace-only input clears the email rather than failing; a valid email is
      // stored trimmed.
      if (string.IsNullOrEmpty(strEmail))
        return "";

      if (validEmail.IsMatch(strEmail))
        return strEmail;
      else
        throw new System.ArgumentException(_botsetting.Get_message("bad_email").Replace("{value}", value));
    }
  }

  class Birthday : Field
  {
    /// <summary>
    /// Marks a missing birthday; a date equal to it reads back as an empty string.
    /// </summary>
    static readonly DateTime nullDate = new DateTime(1800, 1, 1);
    private BotSetting _botsetting;
    protected DateTime _dvalue = nullDate;

    public Birthday(string birthday)
      : base("")
    {
      // The base constructor ran Field's own Check_value on "", because this class hides that
      // method rather than overriding it; the real parse happens on the next line, once
      // _botsetting is set for its error message.
      _botsetting = BotSetting.Instance;
      this.Value = birthday;
    }

    /// <summary>
    /// Hides Field.Value, so which property runs depends on the static type the caller holds.
    /// </summary>
    public new string Value
    {
      get { return Get_value(); }
      set { _dvalue = Check_value(value); }
    }

    protected string Get_value()
    {
      return _dvalue != nullDate ? _dvalue.ToString("yyyy-MM-dd") : "";
    }

    // настоящая дата рождения
    protected DateTime Check_value(string value)
    {
      DateTime dvalue = string.IsNullOrEmpty(value) ? nullDate : Get_date(value);

      // Keeps _value in step with _dvalue so the base Value and Is_search see the date as
      // yyyy-MM-dd; no birthday leaves "" there.
      _value = dvalue != nullDate ? dvalue.ToString("yyyy-MM-dd") : "";

      return dvalue;
    }

    private DateTime Get_date(string sdate)
    {
      // Formats are tried in order and the first that parses wins: "01022000" fails yyyyMMdd
      // because month 20 is invalid, and is read as ddMMyyyy, giving 1 February 2000.
      string[] formats = { "yyyyMMdd", "yyyy-MM-dd", "yyyy/MM/dd", "yyyy.MM.dd", "ddMMyyyy", "dd-MM-yyyy", "dd/MM/yyyy", "dd.MM.yyyy" };
      DateTime dvalue = nullDate;

      if (string.IsNullOrEmpty(sdate))
        return nullDate;

      foreach (string format in formats)
      {
        try
        {
          dvalue = DateTime.ParseExact(sdate, format, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          continue;
        }
        break;
      }
      // If the value is still nullDate, no format parsed.
      if (dvalue == nullDate)
      {
        throw new System.ArgumentException(_botsetting.Get_message("bad_date").Replace("{sdate}", sdate));
      }

      // .Date drops any time part.
      return dvalue.Date;
    }

    // количество дней до дня рождения на текущий год
    public int Days_to_Birthday()
    {
      int days = -1;
      // No birthday gives -1, and a birthday today gives 0.
      if (_dvalue > nullDate)
      {
        DateTime year0 = DateTime.Today;
        // A 29 February birthday counts as the 28th in non-leap years.
        int day = (_dvalue.Month == 2 && _dvalue.Day == 29 && !DateTime.IsLeapYear(year0.Year)) ? 28 : _dvalue.Day;
        DateTime dvalue = new DateTime(year0.Year, _dvalue.Month, day);
        // A birthday already past this year moves to next year: with today 10 March and a birthday
        // on 5 March, the date moves a year on.
        if (year0.DayOfYear > dvalue.DayOfYear)
        {
          dvalue = dvalue.AddYears(1);
        }
        days = (dvalue - year0).Days;
      }
      return days;
    }
  }

  class Address : Field
  {
    public Address(string value)
      : base(value)
    {
    }
  }

  class FullName : Field
  {
    private BotSetting _botsetting = BotSetting.Instance;

    public FullName(string value)
      : base(value)
    {
    }

    // Verify a valid name in Latin letters
    protected override string Check_value(string value)
    {
      // Allows only letters, whitespace and hyphens, at least two characters; the text is not
      // trimmed.
      System.Text.RegularExpressions.Regex validFullName = new System.Text.RegularExpressions.Regex(@"(^[a-zA-Z\s\-]{2,}$)");

      // An empty value means no full name and is allowed.
      if (string.IsNullOrEmpty(value))
        return "";

      if (validFullName.IsMatch(value))
        return value;
      else
      {
        throw new System.ArgumentException(_botsetting.Get_message("bad_fullname"));
      }
    }
  }

  class Note : Field
  {
    public Note(string value)
      : base(value)
    {
    }
  }

  /// <summary>
  /// Append checks for a duplicate before adding; the inherited List methods add without that
  /// check.
  /// </summary>
  class ValueList : List<Field>
  {
    public ValueList(Field value)
    {
      this.Append(value);
    }

    public ValueList(string value)
    {
      // An empty string gives an empty list.
      if (value.Length > 0)
      {
        this.Append(value);
      }
    }

    public virtual bool Is_search(string mask)
    {
      if (Count > 0)
      {
        foreach (Field record in this)
        {
          if (record.Is_search(mask))
            return true;
        }
      }
      return false;
    }

    public string Value
    {
      get { return Get_value(); }
      // Assigning appends, so Value = "x" adds items instead of replacing the list.
      set { this.Append(value); }
    }

    protected virtual string Get_value()
    {
      string result = "";

      string delimetr = "";

      if (Count > 0)
      {
        foreach (Field record in this)
        {
          result = result + delimetr + record.Value;
          // Items are joined with ", ", e.g. "a, b, c".
          delimetr = ", ";
        }
      }
      return result;
    }

    /// <summary>
    /// English fallback texts, which subclasses replace with localized ones.
    /// </summary>
    protected virtual string Get_message(string key, string value)
    {
      switch (key)
      {
        case "value_no":
          return ("Value {value} not found!").Replace("{value}", value);
        case "value_ex":
          return ("Value {value} alredy exists!").Replace("{value}", value);
        default:
          return ("Incorrect value {value}!").Replace("{value}", value);
      }
    }

    protected virtual Field Create_element(string values)
    {
      return new Field(values);
    }

    // returns the found element. if it is not empty and is_raise=1 then is assigned an exception
    // if it is empty and is_raise=-1 then an exception is assigned
    public virtual Field Exists(string values, int is_raise = 0)
    {
      if (Count > 0)
      {
        foreach (Field record in this)
        {
          // Matching compares each element's displayed Value exactly and case-sensitively.
          if (record.Value == values)
          {
            if (is_raise == 1)
            {
              throw new System.ArgumentException(Get_message("value_ex", values));
            }
            return record;
          }
        }
      }
      if (is_raise == -1)
      {
        throw new System.ArgumentException(Get_message("value_no", values));
      }

      // Returns null when the value is absent and is_raise is 0 or 1.
      return null;
    }

    public virtual Field Exists(Field values, int is_raise = 0)
    {
      return this.Exists(values.Value, is_raise);
    }

    public virtual void Append(Field values)
    {
      // Throws if an element with the same displayed value is already present, so nothing is
      // added.
      this.Exists(values.Value, 1);

      this.Add(values);
    }

    public virtual void Append(string values)
    {
      // An empty string adds nothing, as in the ValueList(string) constructor.
      if (values.Length == 0)
        return;

      // Spaces are removed before splitting, so "050 111 2233, 050 444 5566" gives two items.
      string[] values_ = values.Replace(" ", "").Split(',');
      
      foreach (string item in values_)
      {
        // Create_element normalizes the item first, so a phone written differently from an
        // existing one is still caught.
        this.Append(Create_element(item));
      }
    }

    public virtual Field Update(Field values, string values_new)
    {
      Field result = this.Exists(values, -1);
      // Building the new element checks it, and the existence check makes an update to an equal
      // value throw.
      this.Exists(Create_element(values_new), 1);

      if (result != null)
      {
        // Assigning through Value runs Check_value again, so the stored form is normalized as it
        // is on creation.
        result.Value = values_new;
      }

      return result;
    }

    public virtual Field Update(Field values, Field values_new)
    {
      return Update(values, values_new.Value);
    }

    public virtual Field Update(string values, string values_new)
    {
      // Looked up twice in a row, once here and again inside Update(Field, string); both throw
      // when the value is missing. The old value is normalized first, as in Append.
      Field updaterecord = this.Exists(Create_element(values), -1);

      return Update(updaterecord, values_new);
    }

    public virtual Field Update(string values, Field values_new)
    {
      return Update(values, values_new.Value);
    }

    public virtual void Delete(Field values)
    {
      Field deleterecord = this.Exists(values.Value, -1);
      this.Remove(deleterecord);
    }

    public virtual void Delete(string values)
    {
      // Each item, normalized as in Append (an empty one, which no phone is built from, as it is),
      // must exist or an exception stops the loop, leaving earlier items already deleted.
      string[] values_ = values.Replace(" ", "").Split(',');

      foreach (string item in values_)
      {
        Field deleterecord = this.Exists(item.Length > 0 ? Create_element(item).Value : item, -1);
        Remove(deleterecord);
      }
    }
  }

  class Phones : ValueList
  {
    private BotSetting _botsetting = BotSetting.Instance;
    public Phones(Field value)
      : base(value)
    {
    }

    public Phones(string value)
      : base(value)
    {
    }

    protected override string Get_message(string key, string value)
    {
      // Maps the generic keys to BotSetting message keys. A mapped key always takes the BotSetting
      // text, which falls back to "--- key ---" when missing. Only unmapped keys reach the English
      // default below.
      Dictionary<string, string> messageKeys = new Dictionary<string, string>
      {
        ["value_no"] = "phone_no",
        ["value_ex"] = "phone_ex",
        ["bad_value"] = "bad_phone"
      };

      string mesKey;
      if (messageKeys.TryGetValue(key, out mesKey))
        return _botsetting.Get_message(mesKey).Replace("{value}", value);

      switch (key)
      {
        case "value_no":
          return ("Phone \"{value}\" not found!").Replace("{value}", value);
        case "value_ex":
          return ("Phone \"{value}\" alredy exists!").Replace("{value}", value);
        default:
          return ("Incorrect phone number \"{value}\"!").Replace("{value}", value);
      }
    } // Get_message

    protected override Field Create_element(string values)
    {
      // Elements are Phone objects, so each item is checked and normalized on creation.
      return new Phone(values);
    }
  }

  class Emails : ValueList
  {
    private BotSetting _botsetting = BotSetting.Instance;
    public Emails(Field value)
      : base(value)
    {
    }

    public Emails(string value)
      : base(value)
    {
    }

    protected override string Get_message(string key, string value)
    {
      // Uses the same mapping as Phones, with email keys.
      Dictionary<string, string> messageKeys = new Dictionary<string, string>
      {
        ["value_no"] = "email_no",
        ["value_ex"] = "email_ex",
        ["bad_value"] = "bad_email"
      };

      string mesKey;
      if (messageKeys.TryGetValue(key, out mesKey))
        return _botsetting.Get_message(mesKey).Replace("{value}", value);
      
      switch (key)
      {
        case "value_no":
          return ("Email \"{value}\" not found!").Replace("{value}", value);
        case "value_ex":
          return ("Email \"{value}\" alredy exists!").Replace("{value}", value);
        default:
          return ("Incorrect email \"{value}\"!").Replace("{value}", value);
      }
    } // Get_message

    protected override Field Create_element(string values)
    {
      // Elements are Email objects, so each item is checked against the email pattern.
      return new Email(values);
    }
  }

}// namespace
