/*
 * Holds the bot's runtime settings in one lazily created, lock-guarded instance, checks each
 * change, and saves or restores the settings as indented JSON. It also loads two language-keyed
 * dictionaries from data files: setting descriptions and message texts. Load_json fills those
 * dictionaries, selects the current language's entries and only then applies stored values, which
 * matters because Set_language checks against the description dictionary. Get_param reads a
 * command argument or prompts for it through _Interface. _Interface must be set before any prompt
 * or load error is printed.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Collections.Generic;

namespace WinBot
{
  public sealed class BotSetting
  {
    private static BotSetting instance = null;
    private static readonly object padlock = new object();

    private BotSetting()
    {
    }

    public static BotSetting Instance
    {
      get
      {
        // The lock makes the null check and the creation one step, so concurrent first calls still
        // get a single instance.
        lock (padlock)
        {
          if (instance == null)
          {
            instance = new BotSetting();
          }
          return instance;
        }
      }
    }

    // Abstract interface field used for output and input in run time
    // Need for use in a method Get_param()
    public AbstractInterface _Interface { get; set; }

    public string Get_param(string[] list_params, int index, string description, bool required)
    {
      string param = "";

      // A parameter at the given index is used when present; otherwise the user is asked until an
      // acceptable answer arrives.
      if (index < list_params.Length)
      {
        param = list_params[index];
      }
      else
      {
        bool boolIsContinue = true;

        while (boolIsContinue)
        {
          this._Interface.Print(this.Get_message("enter") + " " + description + " > ");

          param = this._Interface.Input("");

          if (required)
          {
            if (string.IsNullOrEmpty(param) || param.Length == 0)
            {
              this._Interface.Print(this.Get_message("param_req") + "!\n");
              // An empty answer to a required value repeats the prompt.
              continue;
            }
          }

          // The "/q" check comes after the required check, so it cancels both required and
          // optional prompts; an empty optional answer is returned as it is.
          if (param == "/q")
            throw new CommandCancelException(this.Get_message("com_cancel"));

          boolIsContinue = false;
        }
      }
      return param;
    }

    /// <summary>
    /// Stored as an int; the setters accept only "0" or "1" for this and for display_birthdays, so
    /// the enum cast below sees 0 (None) or 1 (Show).
    /// </summary>
    private int request_details = 1;

    public int Request_details
    {
      get { return request_details; }
    }

    // отображать дни рождения
    private int display_birthdays = 0;
    public enum Display_Birthdays { None, Show }
    public Display_Birthdays Display_birthdays
    {
      get { return (Display_Birthdays)display_birthdays; }
    }
    // количество дней для вывода для birthday
    private int number_of_days = 7;
    public int Number_of_days
    {
      get { return number_of_days; }
    }
    // количество строк отображаемых за раз. для всего вывода
    private int display_lines = 10;
    public int Display_lines
    {
      get { return display_lines; }
    }
    // язык
    private string language = "en";
    public string Language
    {
      get { return language; }
    }

    private Dictionary<string, Dictionary<string, string>> setting_dict = new Dictionary<string, Dictionary<string, string>>();
    private Dictionary<string, Dictionary<string, string>> message_dict = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// Entries for the current language, or null when a dictionary has none for it; Init_language
    /// refreshes them after a load or a language change.
    /// </summary>
    private Dictionary<string, string>? setting_lang = null;
    private Dictionary<string, string>? message_lang = null;

    private void Init_language()
    {
      setting_dict.TryGetValue(this.Language, out setting_lang);
      message_dict.TryGetValue(this.Language, out message_lang);
    }

    public string Get_message(string key)
    {
      string value;
      if (message_lang is not null && message_lang.TryGetValue(key, out value))
      {
        return value;
      }
      else
      {
        // A missing text shows as its key in dashes, e.g. "--- enter ---", so gaps in message_dict
        // stay visible instead of throwing.
        return "--- " + key + " ---";
      }
    }

    public void Set_request_details(string value)
    {
      if ((value != "0") && (value != "1"))
      {
        throw new System.ArgumentException((Get_message("bad_setting_value")).Replace("{value}", value).Replace("{key}", "request_details"));
      }
      request_details = System.Convert.ToInt32(value);
    }

    public void Set_display_birthdays(string value)
    {
      if ((value != "0") && (value != "1"))
      {
        throw new System.ArgumentException("Invalid value '" + value + "' for setting 'display_birthdays'");
      }
      display_birthdays = System.Convert.ToInt32(value);
    }

    public void Set_number_of_days(string value)
    {
      // IsDecimal is checked first and || short-circuits, so Convert.ToInt32 is never reached for
      // non-numeric text; the allowed range is 0 to 365 inclusive.
      if (!Utils.IsDecimal(value) || System.Convert.ToInt32(value) < 0 || System.Convert.ToInt32(value) > 365)
      {
        throw new System.ArgumentException((Get_message("bad_setting_value")).Replace("{value}", value).Replace("{key}", "number_of_days"));
      }
      number_of_days = System.Convert.ToInt32(value);
    }

    public void Set_display_lines(string value)
    {
      // The allowed range is 0 to 50; with 0, View_help_iter yields everything as one chunk.
      if (!Utils.IsDecimal(value) || System.Convert.ToInt32(value) < 0 || System.Convert.ToInt32(value) > 50)
      {
        throw new System.ArgumentException((Get_message("bad_setting_value")).Replace("{value}", value).Replace("{key}", "display_lines"));
      }
      display_lines = System.Convert.ToInt32(value);
    }

    public void Set_language(string value)
    {
      // Only languages present in setting_dict are accepted, so this fails until Load_setting_dict
      // has succeeded.
      if (!setting_dict.ContainsKey(value))
      {
        throw new System.ArgumentException((Get_message("bad_setting_value")).Replace("{value}", value).Replace("{key}", "language"));
      }
      language = value;

      // Switches the cached description and message entries, so later messages come out in the new
      // language.
      Init_language();
    }

    public string Set_setting(string command, string key, string[] list_params)
    {
      // The value comes from the first parameter or a required prompt; an invalid one surfaces as
      // the matching setter's ArgumentException, and "Ok" is returned only after the value is
      // stored.
      string value = Get_param(list_params, 0, "value", true);
      this.Set_Local_setting(key, value);

      return "Ok";
    }

    private void Set_Local_setting(string key, string value)
    {
      // Dispatches on the exact key; only the five names listed in GetNameSettings are accepted.
      if (key == "request_details")
        Set_request_details(value);
      else if (key == "display_birthdays")
        Set_display_birthdays(value);
      else if (key == "number_of_days")
        Set_number_of_days(value);
      else if (key == "display_lines")
        Set_display_lines(value);
      else if (key == "language")
        Set_language(value);
      else
        throw new ArgumentException(Get_message("bad_setting_key").Replace("{key}", key));
    }

    public string Get_setting(string key)
    {
      string result = "";

      if (key == "request_details")
      {
        result = System.Convert.ToString(request_details);
      }
      else if (key == "display_birthdays")
      {
        result = System.Convert.ToString(display_birthdays);
      }
      else if (key == "number_of_days")
      {
        result = System.Convert.ToString(number_of_days);
      }
      else if (key == "display_lines")
      {
        result = System.Convert.ToString(display_lines);
      }
      else if (key == "language")
      {
        result = language;
      }
      else
      {
        throw new ArgumentException(Get_message("bad_setting_key").Replace("{key}", key));
      }

      return result;
    }

    public string View_setting(string key = "")
    {
      string result = "";

      string delimiter = "----------------------------------------------------------------------------------------------------";

      if (key.Length > 0)
      {
        string nameSetting = "";

        // nameSetting becomes null when the key has no description, and string concatenation
        // prints null as empty.
        if (setting_lang is not null)
        {
          setting_lang.TryGetValue(key, out nameSetting);
        }

        result = key + " = " + this.Get_setting(key) + "  - " + nameSetting;
      }
      else
      {

        if (setting_lang is not null)
        {
          foreach (var item in setting_lang)
          {
            // A "header" entry replaces the text built so far with the header and a delimiter
            // line.
            if (item.Key == "header")
            {
              result = item.Value + delimiter + "\n";
              continue;
            }
            // Every other key goes through Get_setting, which throws unless the key is one of the
            // five setting names.
            string nameSetting = this.Get_setting(item.Key);
            result += item.Key + " = " + nameSetting + "  - " + item.Value + "\n";
          }
        }
        result += delimiter;
      }
      return result;
    }

    public string[] GetNameSettings()
    {
      List<string> listSetting = new()
      {
        "language",
        "request_details",
        "display_birthdays",
        "number_of_days",
        "display_lines"
      };

      return listSetting.ToArray();
    }

    public string[] GetSettingDesc(string key)
    {
      string[] result;

      if (key == "language")
      {
        // Each description holds the name, type, current value and allowed values: a comma list
        // for language, and min>max bounds for the rest.
        result = new string[4] { key, "str", this.Get_setting(key), "en,ru,uk" };
      }
      else if (key == "request_details")
      {
        result = new string[4] { key, "bool", this.Get_setting(key), "0>1" };
      }
      else if (key == "display_birthdays")
      {
        result = new string[4] { key, "bool", this.Get_setting(key), "0>1" };
      }
      else if (key == "number_of_days")
      {
        result = new string[4] { key, "int", this.Get_setting(key), "0>365" };
      }
      else if (key == "display_lines")
      {
        result = new string[4] { key, "int", this.Get_setting(key), "0>50" };
      }
      else
      {
        throw new ArgumentException(Get_message("bad_setting_key").Replace("{key}", key));
      }

      return result;
    }

    public string To_json()
    {
      BotSetting_Json botSett = new BotSetting_Json();

      botSett.settings.request_details = Get_setting("request_details");
      botSett.settings.display_birthdays = Get_setting("display_birthdays");
      botSett.settings.number_of_days = Get_setting("number_of_days");
      botSett.settings.display_lines = Get_setting("display_lines");
      botSett.settings.language = Get_setting("language");

      // Values are written as the strings Get_setting returns, so the file holds numbers as text.
      return JsonSerializer.Serialize(botSett, new JsonSerializerOptions() { WriteIndented = true });
    }

    public void Save_json(string filename)
    {
      // A bare filename has no directory part, so no directory is created and the file is written
      // relative to the working directory.
      if (Path.GetDirectoryName(filename) is var dirSetting && !string.IsNullOrEmpty(dirSetting))
      {
        var dirInfo = new DirectoryInfo(dirSetting);

        if (!dirInfo.Exists)
          dirInfo.Create();
      }

      string settingString = To_json();

      File.WriteAllText(filename, settingString, System.Text.Encoding.UTF8);
    }

    public bool Load_json(string filename)
    {
      // The dictionaries load before the file is looked for, so the texts are there on the first
      // start too, and before Set_language, which checks against them.
      Load_setting_dict();
      Load_message_dict();
      Init_language();

      if (!File.Exists(filename))
        return false;

      string jsonString = File.ReadAllText(filename, System.Text.Encoding.UTF8);

      // IncludeFields lets the serializer fill public fields as well as properties.
      BotSetting_Json? botSetting = JsonSerializer.Deserialize<BotSetting_Json>(jsonString, new JsonSerializerOptions
      {
        IncludeFields = true
      });

      if (botSetting == null)
        return false;

      // A bad stored value throws partway through, leaving the earlier settings already applied.
      Set_language(botSetting.settings.language);
      Set_request_details(botSetting.settings.request_details);
      Set_display_birthdays(botSetting.settings.display_birthdays);
      Set_number_of_days(botSetting.settings.number_of_days);
      Set_display_lines(botSetting.settings.display_lines);

      return true;
    }

    /// <summary>
    /// dynamic lets one reader fill either dictionary; both map a language to a key to a text.
    /// </summary>
    private bool Load_dict(dynamic dict, string fileName)
    {
      if (!File.Exists(fileName))
      {
        return false;
      }

      try
      {
        byte[] settingByte = File.ReadAllBytes(fileName);

        var reader = new Utf8JsonReader(settingByte);

        int level = 0;
        string language = "";
        string nameSetting = "";
        Dictionary<string, string> langMessage = new Dictionary<string, string>();

        // Cleared first, so a reload replaces the old entries rather than merging with them; a
        // failure midway leaves only what was read up to that point.
        dict.Clear();

        while (reader.Read())
        {
          switch (reader.TokenType)
          {
            case JsonTokenType.StartObject:
              level++;
              langMessage = new Dictionary<string, string>();
              break;

            case JsonTokenType.EndObject:
              if (level == 2)
                dict.Add(language, langMessage);
              level--;
              break;

            // Arrays are skipped, so strings inside one are stored under the last property name
            // like plain values.
            case JsonTokenType.StartArray:
            case JsonTokenType.EndArray:
              break;

            case JsonTokenType.PropertyName:
              if (level == 1) // язык
                language = reader.GetString() ?? "";
              else if (level == 2) // сообщение
                nameSetting = reader.GetString() ?? "";
              break;

            case JsonTokenType.String:
              string message = reader.GetString() ?? "";
              // Add throws on a repeated key within a language, and the catch below reports it.
              langMessage.Add(nameSetting, message);
              break;

            default:
              throw new ArgumentException("Invalid file structure! File \"" + fileName + "\".");
          } // switch
        } // while
      }
      catch (Exception expe)
      {
        // Failures are printed through _Interface rather than thrown, and the caller gets only
        // false.
        _Interface.Print(expe.Message);
        _Interface.Print("The bot cannot work.");

        return false;
      }
      return true;
    }

    public bool Load_setting_dict(string fileName = "data/setting_dict.json")
    {
      return Load_dict(setting_dict, fileName);
    }

    public bool Load_message_dict(string fileName = "data/message_dict.json")
    {
      return Load_dict(message_dict, fileName);
    }

  }// class BotSetting


  /// <summary>
  /// The settings array starts empty, so a Settings never holds a null array after construction.
  /// </summary>
  class Settings
  {
    public Settings_Rec[] settings { get; set; }

    public Settings()
    {
      settings = Array.Empty<Settings_Rec>();
    }
  }

  /// <summary>
  /// Every member starts empty rather than null.
  /// </summary>
  class Settings_Rec
  {
    public string name { get; set; }
    public string value { get; set; }
    public string type { get; set; }
    public int[] intvalue { get; set; }
    public string[] strvalue { get; set; }

    public Settings_Rec()
    {
      name = string.Empty;
      value = string.Empty;
      type = string.Empty;
      intvalue = Array.Empty<int>();
      strvalue = Array.Empty<string>();
    }
  }
} // namespace WinBot
