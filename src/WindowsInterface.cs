using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WinBot
{
    /// <summary>
    /// The window's front end: output goes to the form's ListBox, input comes from a small modal
    /// dialog placed at the point the form gives.
    /// </summary>
    public class WindowsInterface : AbstractInterface
    {
        private ListBox _listView;
        private Func<Point> _getLocation;
        private Func<bool> _setInVisible;

        public WindowsInterface(ListBox listView, Func<Point> getLocation, Func<bool> setInVisible)
        {
            _listView = listView;
            _getLocation = getLocation;
            _setInVisible = setInVisible;
        }

        /// <summary>
        /// Prints every page but the last, asking between pages whether to go on; "/q" stops and
        /// gives "". The last page is returned for the caller to print.
        /// </summary>
        public override string Display_chunks(Func<IEnumerable<string>> view)
        {
            _setInVisible();
            string page = "";
            bool is_first = true;
            foreach (string chunk in view())
            {
                if (!is_first)
                {
                    Print(page);
                    if (Input("Next page?") == "/q")
                        return "";
                }
                page = chunk;
                is_first = false;
            }
            return page;
        }

        public override string Display_contacns(object contacts, string command, string key = "contact", string[] _params = null)
        {
            dynamic book = contacts;
            if (command == "search")
                return book.Fn_search(key, _params);
            return book.Fun_show(key, _params);
        }

        public override string Display_notes(object notes, string command, string key = "note", string[] _params = null)
        {
            return Display_contacns(notes, command, key, _params);
        }

        public override string Display_setting(object settings, string command, string key = "", string[] _params = null)
        {
            return ((BotSetting)settings).View_setting(key);
        }

        public override string Display_help(object helps, string command, string key = "", string[] _param = null)
        {
            return ((BotHelp)helps).Fun_help(key, _param);
        }

        public override void Print(string args)
        {
            foreach (string line in args.Split('\n'))
            {
                _listView.Items.Add(line);
            }
            _listView.TopIndex = _listView.Items.Count - 1;
        }

        /// <summary>
        /// OK gives the typed text; Cancel or closing the dialog gives "/q", the cancel word of
        /// BotSetting.Get_param.
        /// </summary>
        public override string Input(string request = "")
        {
            using (Form dialog = new Form())
            {
                Label label = new Label() { Text = request, Location = new Point(8, 8), AutoSize = true };
                TextBox text = new TextBox() { Location = new Point(8, 32), Width = 304 };
                Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 64) };
                Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(236, 64) };
                dialog.Controls.AddRange(new Control[] { label, text, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.ClientSize = new Size(320, 100);
                dialog.StartPosition = FormStartPosition.Manual;
                dialog.Location = _getLocation();
                return dialog.ShowDialog() == DialogResult.OK ? text.Text : "/q";
            }
        }
    }
}
