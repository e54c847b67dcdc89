/*
 * Checks the rules behind the window's jobs by calling Bot_Asistant.Parcer directly with argument
 * arrays, or with a raw command line, and comparing the answer strings. Each test gets a new bot
 * over a ListBox that is never shown, and Fresh has already cleared the save folder and the shared
 * settings, so defaults such as number_of_days 7 hold at the start. Prompts still open real modal
 * dialogs through Input, so tests that reach one wrap the call in an Answer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace WinBot.Tests
{
    /// <summary>
    /// The rules and error paths the jobs rest on, through Bot_Asistant.Parcer with the real
    /// WindowsInterface and the argument arrays that Form1 builds.
    /// </summary>
    public class RuleTests : Fresh
    {
        private readonly Bot_Asistant bot;

        public RuleTests()
        {
            // Dialogs from Input open at the screen's top-left corner, and the visibility callback
            // only returns true.
            bot = new Bot_Asistant(new WindowsInterface(new ListBox(), () => Point.Empty, () => true));
        }

        private string Run(params string[] args)
        {
            return bot.Parcer(args);
        }

        [Fact]
        public void Split_keeps_separators_out_of_words()
        {
            // Quotes keep "Bob Lee" as one word, and the double space yields no empty word.
            Assert.Equal(new[] { "add", "Bob Lee", "0501234567" }, Utils.Split("add \"Bob Lee\" 0501234567"));
            Assert.Equal(new[] { "show", "Bob" }, Utils.Split("show  Bob"));
        }

        [Theory]
        [InlineData("Incorrect phone number \"abc\"!", "Dan", "abc", "", "", "")]
        [InlineData("Incorrect email \"bad@\"!", "Dan", "", "", "bad@", "")]
        [InlineData("Incorrect date \"1990-13-01\"!", "Dan", "", "1990-13-01", "", "")]
        [InlineData("The full name takes Latin letters, spaces and hyphens only!", "Dan", "", "", "", "Dan 2")]
        [InlineData("The name must be 30 characters or fewer!", "Abcdefghijklmnopqrstuvwxyzabcde", "", "", "", "")]
        public void Add_answers_the_message_of_a_rejected_value(string message, string name, string phones, string birthday, string emails, string fullname)
        {
            // Each row breaks one field and expects its message: the name in the last row has 31
            // characters, one over the limit; 1990-13-01 has month 13; "Dan 2" holds a digit.
            Assert.Equal(message, Run("add", name, phones, birthday, emails, fullname, "", ""));
        }

        [Fact]
        public void Add_of_a_name_only_stores_no_empty_phone_or_email()
        {
            // A name-only contact shows as the single line "Contact: Ann", with no line for an
            // empty phone or email.
            Assert.Equal("Ok", Run("add", "Ann", "", "", "", "", "", ""));
            Assert.Equal("Contact: Ann", Run("show", "Ann"));
        }

        [Fact]
        public void Add_and_change_refuse_a_second_contact_or_phone_of_the_same_value()
        {
            // Names match regardless of case, so "bob" collides with Bob. Phones are compared in
            // stored form: 0501234567 repeats +38(050)123-4567, changing that number to 0631234567
            // repeats Bob's other phone, and one phone twice in a single add is refused too. No
            // refusal alters Bob.
            Run("add", "Bob", "0501234567, 0631234567", "", "", "", "", "");
            Assert.Equal("Contact Bob already exists!", Run("add", "bob", "", "", "", "", "", ""));
            Assert.Equal("Phone \"+38(050)123-4567\" already exists!", Run("add", "--phone", "Bob", "0501234567"));
            Assert.Equal("Phone \"+38(063)123-4567\" already exists!", Run("change", "--phone", "Bob", "+38(050)123-4567", "0631234567"));
            Assert.Equal("Phone \"+38(066)123-4567\" already exists!", Run("add", "Cid", "0661234567, 0661234567", "", "", "", "", ""));
            Assert.Equal("+38(050)123-4567, +38(063)123-4567", bot.GetContact("Bob")["phones"]);
        }

        [Fact]
        public void Days_to_a_birthday_count_from_today()
        {
            // Ann's next birthday is tomorrow and Bob's in 6 days, so a 5-day window lists Ann
            // only.
            Run("add", "Ann", "", DateTime.Today.AddDays(1).AddYears(-28).ToString("yyyy-MM-dd"), "", "", "", "");
            Run("add", "Bob", "", DateTime.Today.AddDays(6).AddYears(-28).ToString("yyyy-MM-dd"), "", "", "", "");
            Assert.Contains("(in 1 days)", Run("show", "Ann"));
            string due = Run("show", "--birthdays", "5");
            Assert.Contains("Contact: Ann", due);
            Assert.DoesNotContain("Contact: Bob", due);
        }

        [Fact]
        public void Search_finds_a_birth_year_but_not_a_missing_birthday()
        {
            Run("add", "Ann", "", "1990-05-17", "", "", "", "");
            Run("add", "Cara", "0631112233", "", "", "", "", "");
            // Cara has no birthday, and searching 180 must not match her; 1990 matches Ann through
            // her birth year.
            Assert.DoesNotContain("Cara", Run("search", "180"));
            Assert.Contains("Contact: Ann", Run("search", "1990"));
        }

        [Fact]
        public void Change_or_delete_of_a_phone_or_email_finds_the_old_value_as_typed()
        {
            Run("add", "Bob", "0501234567, 0631234567, 0671112233", "", "bob@mail.com", "", "", "");
            // Here the raw-line overload runs, and Split keeps the quoted old phone with its
            // parentheses as one word. An old value is found whether typed in stored form, raw or
            // with spaces; one not held answers "not found". Traced: 050 becomes 066, 063 becomes
            // 068, and 067 111 22 33 is deleted, leaving the two phones asserted.
            Assert.Equal("Ok", bot.Parcer("change --phone Bob \"+38(050)123-4567\" 0661234567"));
            Assert.Equal("Ok", bot.Parcer("change --email Bob bob@mail.com bob@post.com"));
            Assert.Equal("Phone \"+38(011)111-1111\" not found!", Run("change", "--phone", "Bob", "+38(011)111-1111", "0671234567"));
            Assert.Equal("Ok", Run("change", "--phone", "Bob", "0631234567", "0681234567"));
            Assert.Equal("Ok", Run("delete", "--phone", "Bob", "067 111 22 33"));

            var bob = bot.GetContact("Bob");
            Assert.Equal("+38(066)123-4567, +38(068)123-4567", bob["phones"]);
            Assert.Equal("bob@post.com", bob["emails"]);
        }

        [Fact]
        public void Change_with_no_key_keeps_lists_of_phones_and_emails()
        {
            Run("add", "Bob", "", "", "", "", "", "");
            // With no key, comma lists in the phone and email slots are stored as several values.
            Assert.Equal("Ok", Run("change", "Bob", "0501234567, 0631234567", "", "ab@mail.com, cd@mail.com", "", "", ""));

            var bob = bot.GetContact("Bob");
            Assert.Equal("+38(050)123-4567, +38(063)123-4567", bob["phones"]);
            Assert.Equal("ab@mail.com, cd@mail.com", bob["emails"]);
        }

        [Fact]
        public void Change_asks_again_for_a_rejected_typed_value()
        {
            Run("add", "Bob", "0501234567", "", "", "", "", "");
            // Change Bob with no values prompts for them. Answer types abc into the first prompt,
            // which is rejected and asked again, 0661234567 into the second and the cancel word /q
            // into the third: three dialogs, and the command still ends with Ok.
            using (var answer = new Answer("OK", "abc", "0661234567", "/q"))
            {
                Assert.Equal("Ok", Run("change", "Bob"));
                Assert.Equal(3, answer.Count);
            }
            Assert.Equal("+38(066)123-4567", bot.GetContact("Bob")["phones"]);
        }

        [Fact]
        public void A_missing_contact_or_unknown_command_or_key_answers_its_message()
        {
            // Bob is not found both on the empty book and on one holding only Ann; a near-miss
            // command gets a suggestion, and a key the command does not take is named in the
            // refusal.
            Assert.Equal("Contact Bob not found!", Run("delete", "Bob"));
            Run("add", "Ann", "", "", "", "", "", "");
            Assert.Equal("Contact Bob not found!", Run("change", "--note", "Bob", "x"));
            Assert.Equal("Maybe you meant: add?", Run("ad", "Bob"));
            Assert.Equal("Key \"birthday\" is not valid for the command \"delete\"!", Run("delete", "--birthday", "Bob"));
        }

        [Fact]
        public void Setting_refuses_values_out_of_range_and_unknown_languages()
        {
            // 400 lies outside 0-365 and de is not among en, ru, uk; the shown setting proves
            // number_of_days kept its default 7.
            Assert.Equal("Invalid value \"400\" for the setting \"number_of_days\"!", Run("setting", "--number_of_days", "400"));
            Assert.Equal("Invalid value \"de\" for the setting \"language\"!", Run("setting", "--language", "de"));
            Assert.Equal("number_of_days = 7  - days ahead for birthdays (0-365)", Run("show", "--setting", "number_of_days"));
        }

        [Fact]
        public void Cancel_at_a_page_or_a_prompt_ends_the_command()
        {
            Run("add", "Ann", "0631234567", "", "", "", "", "");
            Run("add", "Bob", "", "", "", "", "", "");
            Run("add", "Cid", "", "", "", "", "", "");
            Run("setting", "--display_lines", "2");
            // Cancel makes Input return "/q". With two lines a page and three contacts, the first
            // "Next page?" is cancelled, so Display_chunks returns "" after one dialog; the phone
            // delete without a value is then cancelled at its prompt, and Ann keeps her phone.
            using (var answer = new Answer("Cancel"))
            {
                Assert.Equal("", Run("show"));
                Assert.Equal(1, answer.Count);
                Assert.Equal("Command cancelled.", Run("delete", "--phone", "Ann"));
            }
            Assert.Equal("+38(063)123-4567", bot.GetContact("Ann")["phones"]);
        }
    }
}
