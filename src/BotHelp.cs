/*
 * Loads localized help text from data/help_dict.json into a dictionary keyed by language and then
 * command, and renders it in one of several ways: whole, as notes, for one command, or in chunks
 * for paging. The language and the chunk size come from the shared BotSetting instance. The
 * constructor hands that instance this object's interface. When no command is given, the chunk
 * iterator is passed to the interface's Display_chunks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.Json;

namespace WinBot
{
  class BotHelp
  {
    /// <summary>
    /// Maps a language code to a command key to the help lines in file order; View_help picks out
    /// the keys ending in "_note" when key is "note".
    /// </summary>
    Dictionary<string, Dictionary<string, List<string>>> Help_dict = new Dictionary<string, Dictionary<string, List<string>>>();
    AbstractInterface _Interface;

    BotSetting _botsetting;

    public BotHelp(AbstractInterface _interface)
    {
      _Interface = _interface;
      _botsetting = BotSetting.Instance;
      _botsetting._Interface = _Interface;

      // The result is ignored: a missing or malformed file leaves Help_dict empty or partly
      // filled, and the views then return less text or none.
      this.Load_help("data/help_dict.json");
    }

    private bool Load_help(string fileName)
    {
      if (!File.Exists(fileName))
      {
        return false;
      }

      try
      {
        byte[] settingByte = File.ReadAllBytes(fileName);

        var reader = new Utf8JsonReader(settingByte);

        // Depth counter: 1 inside the root object, 2 inside a language object, 3 inside a
        // command's array, so property names at 1 are languages and at 2 are commands.
        int level = 0;
        string language = "";
        string command = "";
        Dictionary<string, List<string>> languageDict = new Dictionary<string, List<string>>();
        List<string> commandList = new List<string>();

        while (reader.Read())
        {
          switch (reader.TokenType)
          {
            case JsonTokenType.StartObject:
              level++;
              languageDict = new Dictionary<string, List<string>>();
              break;

            case JsonTokenType.EndObject:
              if (level == 2)
              {
                // Dictionary.Add throws on a repeated language or command, and the catch below
                // turns that into false.
                Help_dict.Add(language, languageDict);
              }
              level--;
              break;

            case JsonTokenType.StartArray:
              commandList = new List<string>();
              level++;
              break;

            case JsonTokenType.EndArray:
              level--;
              languageDict.Add(command, commandList);
              break;

            case JsonTokenType.PropertyName:
              if (level == 1) // язык
                language = reader.GetString() ?? "";
              else if (level == 2) // команда
                command = reader.GetString() ?? "";
              break;

            case JsonTokenType.String:
              string commandString = reader.GetString() ?? "";
              commandList.Add(commandString);
              break;

            // Any other token, such as a number, boolean or null, stops parsing with false but
            // keeps the entries already added.
            default:
              return false;
          }
        }
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    public string Fun_help(string key = "", string[] list_params = null)
    {
      string result = "";
      if (list_params is not null && list_params.Length > 0)
      {
        // Shows help for the first parameter only; key passes through, so "note" selects that
        // command's note.
        result = View_help(list_params[0], key);
      }
      else
      {
        result = _Interface.Display_chunks(View_help_iter);
      }

      return result;
    }

    public string View_help(string command = "", string key = "")
    {
      string result = "";

      string language = _botsetting.Language;
      // Falls back to English when the current language has no help; if English is missing too,
      // the result stays empty.
      if (!Help_dict.ContainsKey(language))
        language = "en";

      if (Help_dict.TryGetValue(language, out var commandDict))
      {
        if (command.Length == 0 && key.Length == 0)
        {
          foreach (var item in commandDict)
          {
            result += Utils.Join_List(item.Value.ToArray(), "\n") + "\n";
          }
        }
        else if (key == "note")
        {
          foreach (var item in commandDict)
          {
            if (item.Key.EndsWith("_note"))
            {
              if (command.Length == 0 || item.Key == command + "_note")
                result += Utils.Join_List(item.Value.ToArray(), "\n") + "\n";
            }
          }
        }
        else
        {
          if (!commandDict.ContainsKey(command))
          {
            result = _botsetting.Get_message("un_command").Replace("{command}", command);
            // An unknown command yields the localized warning followed by the general help entry.
            command = "help";
          }

          if (commandDict.TryGetValue(command, out var commandList))
          {
            result += Utils.Join_List(commandList.ToArray(), "\n") + "\n";
          }
        }
      }

      return result;
    }

    public IEnumerable<string> View_help_iter()
    {

      string language = _botsetting.Language;
      int _chunk_size = _botsetting.Display_lines;
      int _chunk_num = 0;
      // Starts at 1: with Display_lines 10 and entries of 4, 3 and 3 lines, _index goes 5, 8, 11,
      // so the first chunk is yielded after the third entry, when 11 / 10 moves the chunk number
      // from 0 to 1.
      int _index = 1;
      if (!Help_dict.ContainsKey(language))
        language = "en";

      if (Help_dict.TryGetValue(language, out var commandDict))
      {
        string part = "";
        foreach (var item in commandDict)
        {
          string itemCommand = Utils.Join_List(item.Value.ToArray(), "\n") + "\n";
          if (part.Length > 0)
            part += "\n" + itemCommand;
          else
            part = itemCommand;

          _index += item.Value.Count;
          // A Display_lines of 0 never splits, so everything comes out as one final chunk.
          if (_chunk_size > 0 && _index / _chunk_size != _chunk_num)
          {
            yield return part;
            _chunk_num = _index / _chunk_size;
            part = "";
          }
        }

        if (part.Length > 0)
          yield return part;
      }
    }
  } // class BotHelp
} // namespace WinBot
