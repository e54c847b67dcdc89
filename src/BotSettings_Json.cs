/*
 * Holds the bot's settings under a single settings object, with every value kept as a string.
 */
namespace WinBot
{
    public class BotSetting_Json
    {
        public Settings_Json settings { get; set; }
        public BotSetting_Json() { settings = new Settings_Json(); }
    }

    public class Settings_Json
    {
        public string request_details { get; set; }
        public string display_birthdays { get; set; }
        public string number_of_days { get; set; }
        public string display_lines { get; set; }
        public string language { get; set; }

        /// <summary>
        /// Each setting starts as an empty string rather than null, so a caller that parses
        /// number_of_days must handle the empty case.
        /// </summary>
        public Settings_Json()
        {
            request_details = string.Empty;
            display_birthdays = string.Empty;
            number_of_days = string.Empty;
            display_lines = string.Empty;
            language = string.Empty;
        }
    }
}
