using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The bot keeps its settings in one shared instance and the forms share one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinBot.Tests
{
    /// <summary>
    /// Each test starts with no saved files and fresh settings. HOME is a test folder, set by
    /// test.runsettings.
    /// </summary>
    public abstract class Fresh
    {
        protected static readonly string Save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "bot_assistant", "save");

        protected Fresh()
        {
            if (Directory.Exists(Save)) Directory.Delete(Save, true);
            Restart();
        }

        /// <summary>Drops the shared settings, as a new start of the program would.</summary>
        protected static void Restart()
        {
            typeof(BotSetting).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    /// <summary>
    /// The real Form1, shown, with its private controls and handlers reached by name.
    /// </summary>
    internal sealed class Window : IDisposable
    {
        public readonly Form1 Form = new Form1();

        public Window()
        {
            Form.Show();
        }

        public T Get<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Click(string handler)
        {
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { Form, EventArgs.Empty });
        }

        public Bot_Asistant Bot => Get<Bot_Asistant>("ba");

        public string[] Lines => Get<ListBox>("listView").Items.Cast<object>().Select(o => o.ToString()).ToArray();

        public void Set(string box, string text)
        {
            Get<Control>(box).Text = text;
        }

        public void Tick(string box)
        {
            Get<CheckBox>(box).Checked = true;
        }

        /// <summary>Opens a command's panel and picks its key.</summary>
        public void Open(string button, string key = "")
        {
            Click(button);
            Get<ComboBox>("cbKey").SelectedItem = key;
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }

    /// <summary>
    /// Answers every dialog that opens while it lives: types the next text into its box, if it has
    /// one (the last text again once they run out), and clicks the button.
    /// </summary>
    internal sealed class Answer : IDisposable
    {
        public int Count;
        private readonly Timer timer = new Timer() { Interval = 50 };

        public Answer(string button, params string[] texts)
        {
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                Count++;
                foreach (TextBox box in dialog.Controls.OfType<TextBox>()) box.Text = texts.Length > 0 ? texts[Math.Min(Count, texts.Length) - 1] : "";
                dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
