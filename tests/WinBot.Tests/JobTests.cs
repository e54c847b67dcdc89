/*
 * Drives the real Form1 the way a user would, one job per test: Window opens a command's panel by
 * invoking its click handler and picking a key in cbKey, fills the private boxes by name and
 * submits, and the asserts read the ListBox lines or the contacts through the form's own bot.
 * Fresh's constructor runs before each test, so every test starts with no save folder and no
 * settings instance. Where a click opens a modal dialog, an Answer must be alive around it, since
 * ShowDialog blocks until the dialog closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WinBot.Tests
{
    /// <summary>
    /// One test a job of the window, driven through Form1's own controls and handlers.
    /// </summary>
    public class JobTests : Fresh
    {
        /// <summary>
        /// Fills the book straight through the bot, skipping the panels; each add array holds the
        /// command, name, phones, birthday, emails and full name, plus two trailing empty slots.
        /// Ann comes first and has no birthday; Bob's 0501234567 is stored as +38(050)123-4567, the
        /// form later asserts compare against.
        /// </summary>
        private static void AddContacts(Window w)
        {
            w.Bot.Parcer(new[] { "add", "Ann", "0631234567", "", "", "", "", "" });
            w.Bot.Parcer(new[] { "add", "Bob", "0501234567", "1990-05-17", "", "", "", "" });
        }

        [Fact]
        public void Start_greets_with_the_hello_text()
        {
            // The two greeting lines come from a start with default settings, since Fresh reset
            // them.
            using (var w = new Window())
                Assert.Equal(new[] { "Hello! I am your address book assistant.", "How can I help you?" }, w.Lines);
        }

        [Fact]
        public void Start_with_display_birthdays_lists_the_birthdays_due()
        {
            using (var w = new Window())
            {
                // Three days ahead and thirty years back: the year does not move the next
                // birthday, so Bob's falls in 3 days, inside the default window of 7 days that the
                // second window's heading names.
                string date = DateTime.Today.AddDays(3).AddYears(-30).ToString("yyyy-MM-dd");
                w.Bot.Parcer(new[] { "add", "Bob", "", date, "", "", "", "" });
                w.Bot.Parcer(new[] { "setting", "--display_birthdays", "1" });
                // Bob and the display_birthdays flag are saved before the first window is
                // disposed; the asserts then read the start-up lines of a second, new Form1.
                w.Bot.Parcer(new[] { "save" });
            }
            using (var w = new Window())
            {
                Assert.Contains("Birthdays within 7 days:", w.Lines);
                Assert.Contains("Contact: Bob", w.Lines);
            }
        }

        [Fact]
        public void Add_stores_a_contact_with_its_ticked_fields_only()
        {
            using (var w = new Window())
            {
                // With no key, Add stores only the fields whose check box is ticked; Ann, without
                // chBirthdate ticked, ends with an empty birthday even though the date picker
                // always holds a value.
                w.Open("btnAdd_Click");
                w.Set("tbName", "Bob");
                w.Tick("chPhones");
                w.Set("tbPhones", "0501234567");
                w.Tick("chBirthdate");
                w.Get<DateTimePicker>("dtBirthdate").Value = new DateTime(1990, 5, 17);
                w.Click("btnSubmit_Click");

                w.Open("btnAdd_Click");
                w.Set("tbName", "Ann");
                w.Tick("chPhones");
                w.Set("tbPhones", "0631234567");
                w.Click("btnSubmit_Click");

                var bob = w.Bot.GetContact("Bob");
                Assert.Equal("+38(050)123-4567", bob["phones"]);
                Assert.Equal("1990-05-17", bob["birthday"]);
                Assert.Equal("", w.Bot.GetContact("Ann")["birthday"]);
            }
        }

        [Fact]
        public void Add_with_a_key_adds_the_field_to_the_picked_contact()
        {
            using (var w = new Window())
            {
                AddContacts(w);
                // Ann is left in tbName, yet the asserts show the phone goes to Bob, picked in
                // cbName, and Ann's phone is unchanged.
                w.Set("tbName", "Ann");
                w.Open("btnAdd_Click", "phone");
                w.Get<ComboBox>("cbName").SelectedItem = "Bob";
                w.Set("tbPhones", "0671234567");
                w.Click("btnSubmit_Click");

                // Key phone appends: Bob's first phone stays and the new one follows, joined by ",
                // ".
                Assert.Equal("+38(050)123-4567, +38(067)123-4567", w.Bot.GetContact("Bob")["phones"]);
                Assert.Equal("+38(063)123-4567", w.Bot.GetContact("Ann")["phones"]);
            }
        }

        [Fact]
        public void Change_of_the_phones_or_emails_shown_replaces_them()
        {
            using (var w = new Window())
            {
                AddContacts(w);
                w.Bot.Parcer(new[] { "add", "--phone", "Bob", "0671112233" });
                w.Bot.Parcer(new[] { "add", "--email", "Bob", "ab@mail.com, cd@mail.com" });
                w.Open("btnChange_Click", "phone");
                w.Get<ComboBox>("cbName").SelectedItem = "Bob";
                w.Set("tbPhones", "+38(050)123-4567, 0669999999");
                w.Click("btnSubmit_Click");
                w.Open("btnChange_Click", "email");
                w.Get<ComboBox>("cbName").SelectedItem = "Bob";
                w.Set("tbEmails", "ab@mail.com, ef@mail.com");
                w.Click("btnSubmit_Click");

                var bob = w.Bot.GetContact("Bob");
                Assert.Equal("+38(050)123-4567, +38(066)999-9999", bob["phones"]);
                Assert.Equal("ab@mail.com, ef@mail.com", bob["emails"]);
            }
        }

        [Fact]
        public void Change_with_no_key_sets_the_ticked_field_and_keeps_the_others()
        {
            using (var w = new Window())
            {
                AddContacts(w);
                // No key: only the ticked chAddress is written, and the birthday and phone from
                // AddContacts must survive.
                w.Open("btnChange_Click");
                w.Get<ComboBox>("cbName").SelectedItem = "Bob";
                w.Tick("chAddress");
                w.Set("tbAddress", "Lviv");
                w.Click("btnSubmit_Click");

                var bob = w.Bot.GetContact("Bob");
                Assert.Equal("Lviv", bob["address"]);
                Assert.Equal("1990-05-17", bob["birthday"]);
                Assert.Equal("+38(050)123-4567", bob["phones"]);
            }
        }

        [Fact]
        public void Change_after_another_operation_loads_the_first_contact_shown()
        {
            using (var w = new Window())
            {
                w.Bot.Parcer(new[] { "add", "Ann", "0631234567", "", "ann@mail.com", "", "", "" });
                w.Bot.Parcer(new[] { "add", "Bob", "0501234567", "", "", "", "", "" });
                // Opening and cancelling Change and then Add leaves the form after another
                // operation; the Change panel opened next must still load the first contact shown,
                // Ann, whose phone box is checked.
                foreach (string button in new[] { "btnChange_Click", "btnAdd_Click" })
                {
                    w.Open(button);
                    w.Click("btnCancel_Click");
                }
                w.Open("btnChange_Click");
                Assert.Equal("+38(063)123-4567", w.Get<TextBox>("tbPhones").Text);
                w.Tick("chAddress");
                w.Set("tbAddress", "Lviv");
                // Only the address is ticked, so Ann's loaded phone and email must pass through
                // the submit unchanged.
                w.Click("btnSubmit_Click");

                var ann = w.Bot.GetContact("Ann");
                Assert.Equal("+38(063)123-4567", ann["phones"]);
                Assert.Equal("ann@mail.com", ann["emails"]);
                Assert.Equal("Lviv", ann["address"]);
            }
        }

        [Fact]
        public void Delete_removes_the_picked_contact()
        {
            using (var w = new Window())
            {
                AddContacts(w);
                w.Open("btnDelete_Click");
                w.Get<ComboBox>("cbName").SelectedItem = "Bob";
                w.Click("btnSubmit_Click");

                Assert.Equal(new[] { "Ann" }, w.Bot.GetNameContacts());
            }
        }

        [Fact]
        public void Change_delete_and_add_with_a_key_on_an_empty_book_answer_and_keep_running()
        {
            using (var w = new Window())
            {
                // On an empty book the name combo of Change and Delete is empty; submitting anyway
                // answers "Name is required!" and re-enables btnAdd, leaving the form ready for
                // the next command.
                foreach (string button in new[] { "btnChange_Click", "btnDelete_Click" })
                {
                    w.Open(button);
                    Assert.Empty(w.Get<ComboBox>("cbName").Items);
                    w.Click("btnSubmit_Click");
                    Assert.Equal("Name is required!", w.Lines.Last());
                    Assert.True(w.Get<Button>("btnAdd").Enabled);
                }

                w.Open("btnAdd_Click", "phone");
                // Add with key phone on an empty book opens exactly one modal dialog, answered OK
                // with an empty box, and btnSubmit stays enabled afterwards.
                using (var answer = new Answer("OK"))
                {
                    w.Click("btnSubmit_Click");
                    Assert.Equal(1, answer.Count);
                }
                Assert.True(w.Get<Button>("btnSubmit").Enabled);
            }
        }

        [Fact]
        public void Search_lists_the_matching_contacts()
        {
            using (var w = new Window())
            {
                AddContacts(w);
                // Search is clicked, not opened, so cbKey is left as it is. The mask (050) is
                // found in Bob's stored +38(050)123-4567 but not in Ann's (063) number.
                w.Click("btnSearch_Click");
                w.Set("tbSearchMask", "(050)");
                w.Click("btnSubmit_Click");

                Assert.Contains("Contact: Bob", w.Lines);
                Assert.DoesNotContain("Contact: Ann", w.Lines);
            }
        }

        [Fact]
        public void Show_lists_all_contacts_page_by_page()
        {
            using (var w = new Window())
            {
                AddContacts(w);
                w.Bot.Parcer(new[] { "add", "Cid", "", "", "", "", "", "" });
                // Two lines a page for three contacts gives more than one page; Display_chunks
                // prints each page but the last and asks "Next page?" between them. Answer clicks
                // OK with an empty box, which is not the "/q" stop word, so every page is printed;
                // the count is only checked as positive because the number of pages depends on how
                // many lines each contact takes.
                w.Bot.Parcer(new[] { "setting", "--display_lines", "2" });
                w.Open("btnShow_Click");
                using (var answer = new Answer("OK"))
                {
                    w.Click("btnSubmit_Click");
                    Assert.True(answer.Count > 0);
                }

                Assert.Contains("Contact: Ann", w.Lines);
                Assert.Contains("Contact: Bob", w.Lines);
                Assert.Contains("Contact: Cid", w.Lines);
            }
        }

        [Fact]
        public void Show_of_a_name_birthdays_or_setting_shows_just_that()
        {
            using (var w = new Window())
            {
                AddContacts(w);
                w.Open("btnShow_Click");
                w.Get<ComboBox>("cbName").SelectedItem = "Bob";
                w.Click("btnSubmit_Click");
                Assert.Contains("Contact: Bob", w.Lines);
                Assert.DoesNotContain("Contact: Ann", w.Lines);

                w.Open("btnShow_Click", "birthdays");
                // The days box sets the window of the birthdays view, which its heading echoes.
                w.Get<NumericUpDown>("nudDays").Value = 365;
                w.Click("btnSubmit_Click");
                Assert.Contains("Birthdays within 365 days:", w.Lines);

                w.Open("btnShow_Click", "setting");
                w.Click("btnSubmit_Click");
                // Fresh reset the settings, so display_lines shows its default 10.
                Assert.Contains("display_lines = 10  - lines on a page (0-50)", w.Lines);
            }
        }

        [Fact]
        public void Setting_changes_the_language_a_flag_and_a_number()
        {
            using (var w = new Window())
            {
                w.Open("btnSetting_Click", "language");
                // Set writes Control.Text, so the language is typed into the combo rather than
                // picked from its items; ticking chOnOff turns display_birthdays on.
                w.Set("cbName", "ru");
                w.Click("btnSubmit_Click");
                w.Open("btnSetting_Click", "display_birthdays");
                w.Tick("chOnOff");
                w.Click("btnSubmit_Click");

                Assert.StartsWith("Здравствуйте!", w.Bot.Parcer("hello"));
                Assert.Contains("language = ru  - язык (en, ru, uk)", w.Bot.Parcer("show --setting"));
                Assert.Equal(BotSetting.Display_Birthdays.Show, BotSetting.Instance.Display_birthdays);

                // number_of_days is set to 160 through the bot, then display_lines gets 5 through
                // the same days box. Reopening Show birthdays and the number_of_days setting must
                // load 160 again, proving the 5 went only to display_lines.
                w.Bot.Parcer(new[] { "setting", "--number_of_days", "160" });
                w.Open("btnSetting_Click", "display_lines");
                w.Get<NumericUpDown>("nudDays").Value = 5;
                w.Click("btnSubmit_Click");
                w.Open("btnShow_Click", "birthdays");
                Assert.Equal(160m, w.Get<NumericUpDown>("nudDays").Value);
                w.Open("btnSetting_Click", "display_lines");
                w.Open("btnSetting_Click", "number_of_days");
                Assert.Equal(160m, w.Get<NumericUpDown>("nudDays").Value);
                Assert.Equal(5, BotSetting.Instance.Display_lines);
            }
        }

        [Fact]
        public void Save_keeps_contacts_and_settings_for_the_next_start()
        {
            using (var w = new Window())
            {
                AddContacts(w);
                w.Bot.Parcer(new[] { "setting", "--language", "uk" });
                // Saving through its panel must leave the form usable: the Add panel opened next
                // shows its name box.
                w.Open("btnSave_Click");
                w.Click("btnSubmit_Click");
                w.Open("btnAdd_Click");
                Assert.True(w.Get<TextBox>("tbName").Visible);
            }
            Assert.True(File.Exists(Path.Combine(Save, "AddressBook.json")));
            // Restart drops the in-memory settings, so the Ukrainian greeting in the new window
            // must come from what was saved.
            Restart();
            using (var w = new Window())
            {
                Assert.Equal("Вітаю! Я ваш помічник з адресної книги.", w.Lines[0]);
                Assert.Equal(new[] { "Ann", "Bob" }, w.Bot.GetNameContacts());
                Assert.Equal("1990-05-17", w.Bot.GetContact("Bob")["birthday"]);
            }
        }

        [Fact]
        public void Help_shows_all_help_or_that_of_the_command_in_progress()
        {
            using (var w = new Window())
            {
                // With no command in progress Help prints the help of every command; the Answer
                // closes any page prompt the long help raises.
                using (var answer = new Answer("OK"))
                    w.Click("btnHelp_Click");
                Assert.Contains("hello - greets you; with display_birthdays 1 also lists the birthdays due", w.Lines);
                Assert.Contains("save [--contacts|--setting] - saves contacts and settings, or only one of them", w.Lines);

                w.Click("btnSearch_Click");
                w.Click("btnHelp_Click");
                // With Search in progress Help prints just the search line; blank lines are
                // filtered out because Print adds one item per '\n'-separated line, so a trailing
                // newline leaves an empty item last.
                Assert.Equal("search <mask> - lists the contacts that hold the mask in any field", w.Lines.Where(l => l != "").Last());
            }
        }

        [Fact]
        public void Cancel_resets_the_panel_and_exit_says_good_bye()
        {
            using (var w = new Window())
            {
                // Cancel prints "Cancel" and resets the buttons: btnAdd enabled, btnSubmit
                // disabled until a panel is opened again.
                w.Open("btnAdd_Click");
                w.Click("btnCancel_Click");
                Assert.Equal("Cancel", w.Lines.Last());
                Assert.True(w.Get<Button>("btnAdd").Enabled);
                Assert.False(w.Get<Button>("btnSubmit").Enabled);

                Assert.Equal("Good bye!", w.Bot.Parcer(new[] { "exit" }));
                Assert.False(w.Bot.interactive_mode);
            }
        }
    }
}
